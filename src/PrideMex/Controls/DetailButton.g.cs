#pragma warning disable 1591

namespace PrideMex.Controls
{
    public partial class DetailButton : System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Image imgImage;
        internal global::System.Windows.Controls.TextBlock tbTitle;
        internal global::System.Windows.Controls.TextBlock tbDescription;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/PrideMex/Controls/DetailButton.xaml", global::System.UriKind.Relative));
            this.imgImage = ((global::System.Windows.Controls.Image)(this.FindName("imgImage")));
            this.tbTitle = ((global::System.Windows.Controls.TextBlock)(this.FindName("tbTitle")));
            this.tbDescription = ((global::System.Windows.Controls.TextBlock)(this.FindName("tbDescription")));
        }
    }
}

#pragma warning restore 1591
