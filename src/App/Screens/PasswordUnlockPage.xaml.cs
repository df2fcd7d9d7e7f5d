/*
 * Checks an entered password against the stored lock password. On a match it sets
 * SP_LOCK_PASSWORD_CONFIRMED in the application state and opens the setup page; otherwise it
 * clears the input and shows a toast.
 */
using PrideMex.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace App.Screens
{
    /// <summary>
    /// 本地密码验证页
    /// </summary>
    public sealed partial class PasswordUnlockPage : PhoneApplicationPage
    {
        public PasswordUnlockPage()
        {
            InitializeComponent();

            this.PasswordInput.OkClick += new RoutedEventHandler(GoToNextPage);
        }

        private void GoToNextPage(object sender, RoutedEventArgs e)
        {
            string password = this.PasswordInput.PasswordValue;
            // Empty input is rejected before the comparison, so an empty stored password cannot be
            // matched by pressing OK with nothing typed.
            if (password.Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_OLD_PASSWORD);
                return;
            }

            if (password == AppSettings.Instance().GetLockPassword())
            {
                ToastNotifier.ShowToast(Result.OK_OLD_PASSWORD_CONFIRM);
                PhoneApplicationService.Current.State[Result.SP_LOCK_PASSWORD_CONFIRMED] = true;
                NavigationService.Navigate(new Uri("/App/Screens/PasswordSetupPage.xaml", UriKind.Relative));
                return;
            }

            // On a wrong password the user stays on this page with the input emptied.
            this.PasswordInput.Clear();
            ToastNotifier.ShowToast(Result.ERROR_OLD_PASSWORD_CONFIRM);
        }
    }
}
