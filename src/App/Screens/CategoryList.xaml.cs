/*
 * Help page that binds to itself by setting DataContext before InitializeComponent builds the
 * XAML.
 */
namespace App.Screens
{
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;

    public sealed partial class HelpPage : PhoneApplicationPage
    {
        public HelpPage()
        {
            this.DataContext = this;
            this.InitializeComponent();
        }
    }
}
