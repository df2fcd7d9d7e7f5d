/*
 * Drives the lock-password pages through the phone shell and checks what each typed line showed,
 * by its index in the split output. Setup needs a digit entry typed twice to match. Unlock checks
 * the entry against the password stored by an earlier run in the same store, then opens setup.
 */
using Xunit;

public class PasswordTests
{
    private const string Ok = "tap 确定";

    [Fact]
    public void SetupTakesTwoMatchingEntries()
    {
        // Index i is the screen after line i: s[4] shows "12" as two stars, backspace at s[5]
        // leaves one, the first Ok at s[7] clears the entry for the repeat, 14 against 13 fails at
        // s[10], and 13 matches at s[13].
        string[] s = Phone.Run(Phone.NewStore(), "tap lock password", Ok, "tap 1", "tap 2", "tap 退格", "tap 3", Ok, "tap 1", "tap 4", Ok, "tap 1", "tap 3", Ok);
        Assert.DoesNotContain("ClearButton", s[1]);
        Assert.Contains("toast: " + Result.ERROR_NOT_INPUT_PASSWORD, s[2]);
        Assert.Contains("  [**]", s[4]);
        Assert.Contains("  [*]", s[5]);
        Assert.Contains("toast: " + Result.LOCK_RESET_PASSWORD_AGAIN, s[7]);
        Assert.Contains("  []", s[7]);
        Assert.Contains("toast: " + Result.ERROR_PASSWORD_CONFIRM, s[10]);
        Assert.Contains("message: " + Result.OK_RESET_PASSWORD, s[13]);
        Assert.Contains("== HomePage", s[13]);
    }

    [Fact]
    public void UnlockChecksTheStoredPasswordAfterARestartAndLeadsToSetup()
    {
        string store = Phone.NewStore();
        Phone.Run(store, "tap lock password", "tap 4", "tap 2", Ok, "tap 4", "tap 2", Ok);

        // The first run stored 42. Here an empty Ok, then 9, are refused and the entry is emptied;
        // 42 opens setup, where the first clear cancels the lock and the second finds nothing to
        // remove.
        string[] s = Phone.Run(store, "tap unlock", Ok, "tap 9", Ok, "tap 4", "tap 2", Ok, "tap clear", "tap clear");
        Assert.Contains("toast: " + Result.ERROR_NOT_INPUT_OLD_PASSWORD, s[2]);
        Assert.Contains("toast: " + Result.ERROR_OLD_PASSWORD_CONFIRM, s[4]);
        Assert.Contains("  []", s[4]);
        Assert.Contains("toast: " + Result.OK_OLD_PASSWORD_CONFIRM, s[7]);
        Assert.Contains("== PasswordSetupPage", s[7]);
        Assert.Contains("ClearButton: (clear)", s[7]);
        Assert.Contains("toast: " + Result.OK_CANCEL_LOCK_PASSWORD, s[8]);
        Assert.Contains("toast: " + Result.ERROR_NOT_EXISTS, s[9]);
    }
}
