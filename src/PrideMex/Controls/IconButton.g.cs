#pragma warning disable 1591

namespace PrideMex.Controls
{
    public partial class IconButton : System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Image imgButtonIcon;
        internal global::System.Windows.Controls.TextBlock tbButtonText;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/PrideMex/Controls/IconButton.xaml", global::System.UriKind.Relative));
            this.imgButtonIcon = ((global::System.Windows.Controls.Image)(this.FindName("imgButtonIcon")));
            this.tbButtonText = ((global::System.Windows.Controls.TextBlock)(this.FindName("tbButtonText")));
        }
    }
}

#pragma warning restore 1591
