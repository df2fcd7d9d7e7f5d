/*
 * Checks the registration form in the order username, email, password, confirmation, and stops at
 * the first failure with a toast. It then posts the three values through WebRequestClient to the
 * service URL plus API_REGISTER, disables the first app bar button and shows the progress overlay.
 * On a reply matching HTTP_OK it stores the username and password in AppSettings and goes back.
 * Any other reply, or a network failure, hides the overlay and re-enables the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace App.Screens
{
    public sealed partial class RegisterPage : PhoneApplicationPage
    {
        /// <summary>
        /// Kept as fields because the reply handler runs after the click handler returns, and saves
        /// these values.
        /// </summary>
        private string username;
        private string password;

        public RegisterPage()
        {
            InitializeComponent();
        }

        private void RegisterButton_Click(object sender, EventArgs e)
        {
            // Username and email are trimmed; passwords are used as typed, so surrounding spaces
            // count.
            username = UserNameBox.Text.Trim();
            string email = EmailBox.Text.Trim();
            password = PasswordBox.Password;

            if (username.Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_USERNAME);
                return;
            }

            if (email.Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_EMAIL_NOT_INPUT);
                return;
            }
            else if (!Utility.IsEmail(email))
            {
                ToastNotifier.ShowToast(Result.ERROR_EMAIL_PATTERN);
                return;
            }

            if (password.Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_PASSWORD);
                return;
            }

            string ensurePwd = ConfirmPasswordBox.Password;
            if (ensurePwd.Length == 0)
            {
                ToastNotifier.ShowToast(Result.ERROR_NOT_INPUT_ENSURE_PASSWORD);
                return;
            }
            else if (ensurePwd != password)
            {
                ToastNotifier.ShowToast(Result.ERROR_PASSWORD_CONFIRM);
                return;
            }

            WebRequestClient client = new WebRequestClient();
            // Two handlers are registered: the MessageEventArgs one handles a
            // server reply, the EventArgs one a network failure.
            client.AddCompleted(new EventHandler<MessageEventArgs>(OnRegisterReplied));
            client.AddFailed(new EventHandler<EventArgs>(OnRegisterFailed));

            client.GetFormData().Add("username", username);
            // The email value is sent under the form key "mobile".
            client.GetFormData().Add("mobile", email);
            client.GetFormData().Add("password", password);

            client.SendPost(LoanLookup.ServiceUrl() + Result.API_REGISTER);
            (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false;
            ProgressOverlay.Show();
        }

        private void OnRegisterFailed(object sender, EventArgs e)
        {
            ProgressOverlay.Hide();
            ToastNotifier.ShowToast(Result.ERROR_NETWORK);
            (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
        }

        private void OnRegisterReplied(object sender, MessageEventArgs e)
        {
            ProgressOverlay.Hide();

            // The reply is lowercased before the comparison, and any non-matching reply is shown
            // to the user verbatim as the toast text.
            if (!e.GetMessage().ToLower().Equals(Result.HTTP_OK))
            {
                ToastNotifier.ShowToast(e.GetMessage());
                (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
                return;
            }

            MessageBox.Show(Result.OK_REGISTER);
            // Credentials are stored only after the server accepts the registration.
            AppSettings.Instance().SetUserAccount(username);
            AppSettings.Instance().SetPassword(password);
            AppSettings.Instance().Save();

            NavigationService.GoBack();
        }
    }
}
