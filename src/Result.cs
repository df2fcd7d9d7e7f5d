/// <summary>
/// Messages, state keys and service paths the pages use.
/// </summary>
public static class Result
{
    public const string ADD_NEW_ITEM = "new";
    public const string API_REGISTER = "/Register";
    public const string HTTP_OK = "ok";

    /// <summary>
    /// The SP_ values are state keys, not shown text. Changing one changes the key under which that
    /// state is kept and looked up.
    /// </summary>
    public const string SP_LOCK_PASSWORD_CONFIRMED = "LockPasswordConfirmed";
    public const string SP_SYNC_REQUESTED = "SyncRequested";

    /// <summary>
    /// Deleting a backup takes two confirmations, and the second warns that the backup cannot be
    /// restored.
    /// </summary>
    public const string DIALOG_CONFIRM_DELETE = "Delete this backup?";
    public const string DIALOG_CONFIRM_DELETE_AGAIN = "A deleted backup cannot be restored. Delete it?";
    public const string DIALOG_DELETE_TITLE = "Delete";
    public const string DIALOG_CONFIRM_RESTORE = "Replace the current data with this backup?";
    public const string DIALOG_RESTORE_TITLE = "Restore";

    /// <summary>
    /// These texts refuse to delete an item that bills still use. For members, Member.IsInUse tests
    /// that condition: any bill whose Category is the member's code.
    /// </summary>
    public const string ERROR_MEMBER_USING = "A bill uses this member, so it cannot be deleted.";
    public const string ERROR_BORROWER_USING = "A bill uses this borrower, so it cannot be deleted.";
    public const string ERROR_ACCOUNT_USING = "This account has bills, so it cannot be deleted.";
    public const string ERROR_EMAIL_NOT_INPUT = "Please enter your e-mail address.";
    public const string ERROR_EMAIL_PATTERN = "The e-mail address is not valid.";
    public const string ERROR_NETWORK = "The network is not available.";
    /// <summary>
    /// Despite its general name, this text is about the lock password not being set.
    /// </summary>
    public const string ERROR_NOT_EXISTS = "No lock password is set.";
    public const string ERROR_NOT_INPUT_USERNAME = "Please enter a user name.";
    public const string ERROR_NOT_INPUT_PASSWORD = "Please enter a password.";
    public const string ERROR_NOT_INPUT_ENSURE_PASSWORD = "Please enter the password again.";
    public const string ERROR_NOT_INPUT_OLD_PASSWORD = "Please enter the lock password.";
    public const string ERROR_OLD_PASSWORD_CONFIRM = "The lock password is wrong.";
    public const string ERROR_PASSWORD_CONFIRM = "The two passwords differ.";

    public const string FORM_TITLE_NO_SELECT = "(none)";
    /// <summary>
    /// A short token, unlike the full sentence shown to the user after it.
    /// </summary>
    public const string RESET_PASSWORD_AGAIN = "again";
    public const string LOCK_RESET_PASSWORD_AGAIN = "Enter the new password once more.";

    /// <summary>
    /// Confirmation texts, one for each finished lock-password, backup or registration action.
    /// </summary>
    public const string OK_CANCEL_LOCK_PASSWORD = "The lock password is cleared.";
    public const string OK_RESTORE = "The backup is restored.";
    public const string OK_DELETE = "Deleted.";
    public const string OK_OLD_PASSWORD_CONFIRM = "The lock password is right.";
    public const string OK_REGISTER = "You are registered.";
    public const string OK_RESET_PASSWORD = "The lock password is set.";
}
