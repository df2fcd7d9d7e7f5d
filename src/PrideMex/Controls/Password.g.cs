#pragma warning disable 1591

namespace PrideMex.Controls
{
    public partial class Password : System.Windows.Controls.UserControl
    {
        internal global::Microsoft.Phone.Controls.PhoneTextBox tbPassword;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/PrideMex/Controls/Password.xaml", global::System.UriKind.Relative));
            this.tbPassword = ((global::Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("tbPassword")));
        }
    }
}

#pragma warning restore 1591
