/*
 * A tappable tile that shows a title, a description and an image, and navigates the phone's root
 * frame to a relative page address when tapped. Title and Description read and write the named
 * text blocks directly, while Image keeps its path string and also loads it as a relative bitmap.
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
    public partial class DetailButton : UserControl
    {
        private string _icon;

        public DetailButton()
        {
            InitializeComponent();
            // Setting the control as its own data context lets bindings in its markup resolve
            // against these properties.
            this.DataContext = this;

        }

        public string Description
        {
            get { return tbDescription.Text; }
            set { tbDescription.Text = value; }
        }

        public string Title
        {
            get { return tbTitle.Text; }
            set { tbTitle.Text = value; }
        }

        public string Image
        {
            get { return _icon; }
            set
            {
                _icon = value;
                BitmapImage source = new BitmapImage(new Uri(value, UriKind.Relative));
                this.imgImage.Source = source;
            }
        }

        public string Url
        {
            get;
            set;
        }

        private void Button_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // With no Url set, a tap does nothing.
            if (!string.IsNullOrEmpty(Url)) 
            {
                PhoneApplicationFrame rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                rootFrame.Navigate(new Uri(Url, UriKind.Relative));
            }
        }
    }
}
