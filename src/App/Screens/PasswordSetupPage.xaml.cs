/*
 * Sets a new lock password in two steps. The first OK keeps the entry in tmpPassword and asks
 * again. The second OK compares the two entries; on a match it saves the password through
 * AppSettings, sets SP_LOCK_PASSWORD_CONFIRMED in the application state, and goes back. The clear
 * button removes an existing password by saving an empty one; it is hidden on arrival when no
 * password is stored.
 */
using PrideMex.Controls;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace App.Screens
{
    public sealed partial class PasswordSetupPage : PhoneApplicationPage
    {
        /// <summary>
        /// Null means the first entry has not been taken yet. Once set, it stays set for the life
        /// of the page, so every later OK is handled as a confirmation.
        /// </summary>
        private string tmpPassword = null;
        
        public PasswordSetupPage()
        {
            InitializeComponent();
            this.PasswordInput.OkClick += new RoutedEventHandler(GoToNextPage);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // An empty stored password means no lock is set, so there is nothing to clear.
            if (AppSettings.Instance().GetLockPassword().Length == 0)
            {
                ClearButton.Visibility = Visibility.Collapsed;
            }
        }

        private void GoToNextPage(object sender, RoutedEventArgs e)
        {
            if (tmpPassword == null)
            {
                string password = this.PasswordInput.PasswordValue;
                // An empty first entry leaves tmpPassword null, so the next OK is again treated as
                // a first entry.
                if (password.Length > 0)
                {
                    tmpPassword = this.PasswordInput.PasswordValue;
                    this.PasswordInput.Clear();
                    this.PasswordInput.Hint = Result.RESET_PASSWORD_AGAIN;
                    ToastNotifier.ShowToast(Result.LOCK_RESET_PASSWORD_AGAIN);
                    return;
                }

                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_PASSWORD);
                return;
            }
            else 
            {
                string ensurePwd = this.PasswordInput.PasswordValue;
                if (ensurePwd.Length > 0)
                {
                    // On a mismatch only the input is cleared; tmpPassword keeps the first entry,
                    // so the user retries the confirmation, not the first entry.
                    if (ensurePwd != tmpPassword)
                    {
                        this.PasswordInput.Clear();
                        ToastNotifier.ShowToast(Result.ERROR_PASSWORD_CONFIRM);
                        return;
                    }

                    // The confirmed flag goes into the application state before the new password
                    // is saved and the page goes back.
                    PhoneApplicationService.Current.State[Result.SP_LOCK_PASSWORD_CONFIRMED] = true;
                    AppSettings.Instance().SetLockPassword(ensurePwd);
                    AppSettings.Instance().Save();

                    MessageBox.Show(Result.OK_RESET_PASSWORD);
                    NavigationService.GoBack();
                    return;
                }
                
                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_PASSWORD);
            }
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // The button stays visible after a successful clear, so a second tap reaches this
            // check and gets ERROR_NOT_EXISTS.
            if (AppSettings.Instance().GetLockPassword().Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_NOT_EXISTS);
                return;
            }

            AppSettings.Instance().SetLockPassword(string.Empty);
            AppSettings.Instance().Save();
            ToastNotifier.ShowToast(Result.OK_CANCEL_LOCK_PASSWORD);
        }
    }
}
