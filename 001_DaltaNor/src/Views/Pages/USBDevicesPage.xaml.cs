/*
 * Builds the page's controls from its XAML markup, then hides the navigation bar.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class USBDevicesPage : ContentPage
    {
        public USBDevicesPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
