/*
 * Runs a SyncJob with a progress overlay. A sync starts on navigation if the page was created
 * while logged in (first visit only), or if another page set SP_SYNC_REQUESTED. It also starts
 * from the sync button, which instead sends the user to the login page when credentials are
 * missing. Every start requires a non-empty account and password, and the overlay stays up until
 * one of the job's callbacks hides it.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Windows;

namespace App.Screens
{
    public sealed partial class SyncPage : PhoneApplicationPage
    {
        public SyncPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The field initializer runs when the page is constructed, so the login state is read once
        /// per page instance.
        /// </summary>
        bool syncOnVisit = AppSettings.Instance().IsLoggedIn();
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // The state value is cast to bool. Both the field and the key are cleared before
            // syncing, so each request or first visit triggers a single sync.
            if (syncOnVisit ||
                (PhoneApplicationService.Current.State.ContainsKey(Result.SP_SYNC_REQUESTED)
                && (bool)PhoneApplicationService.Current.State[Result.SP_SYNC_REQUESTED]))
            {
                syncOnVisit = false;
                PhoneApplicationService.Current.State.Remove(Result.SP_SYNC_REQUESTED);

                StartSync();
            }
        }

        private void SyncButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Without a token or password the user is sent to the login page instead of syncing.
            if (AppSettings.Instance().GetUserAccount() == string.Empty || AppSettings.Instance().GetPassword() == string.Empty)
            {
                NavigationService.Navigate(new Uri("/PageLogin.xaml", UriKind.Relative));
                return;
            }

            StartSync();
        }

        private void StartSync()
        {
            // Repeated here because OnNavigatedTo calls StartSync without the tap handler's check;
            // without credentials it returns silently, before the overlay is shown.
            if (AppSettings.Instance().GetUserAccount() == string.Empty || AppSettings.Instance().GetPassword() == string.Empty)
            {
                return;
            }

            ProgressOverlay.Show();

            SyncJob job = new SyncJob();
            // OnNetworkError reports network failure and OnSyncFailed
            // shows the job's message; each hides the overlay.
            job.AddFinished(new EventHandler(OnNetworkError));
            job.AddFailed(new SyncErrorCallback(OnSyncFailed));

            job.StartSync();
        }

        private void OnSyncFailed(SyncError info)
        {
            ProgressOverlay.Hide();

            // The toast text comes from the SyncError passed by the job.
            ToastNotifier.ShowToast(info.GetMessage());
        }

        private void OnNetworkError(object sender, EventArgs e)
        {
            ProgressOverlay.Hide();
            ToastNotifier.ShowToast(Result.ERROR_NETWORK);
        }
    }
}
