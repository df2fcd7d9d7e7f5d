/*
 * A tappable icon with a caption that, when tapped, navigates the phone's root frame to its Url,
 * read as a relative address. Text writes straight into the caption block, and Image stores the
 * path and loads it as a relative bitmap, so a null path throws in the setter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using PrideMex;
using Microsoft.Phone.Controls;

namespace PrideMex.Controls
{
    public partial class IconButton : UserControl
    {
        private string _buttonIcon;

        public IconButton()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return this.tbButtonText.Text; }
            set { tbButtonText.Text = value; }
        }

        public string Url
        {
            get;
            set;
        }

        public string Image
        {
            get { return _buttonIcon; }
            set
            {
                _buttonIcon = value;
                BitmapImage source = new BitmapImage(new Uri(value, UriKind.Relative));
                this.imgButtonIcon.Source = source;
            }
        }

        private void Button_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // A null or empty Url makes the tap a no-op.
            if (!string.IsNullOrEmpty(Url))
            {
                PhoneApplicationFrame rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                rootFrame.Navigate(new Uri(Url, UriKind.Relative));
            }
        }
    }
}
