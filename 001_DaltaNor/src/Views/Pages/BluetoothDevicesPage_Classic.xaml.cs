/*
 * Builds the page from its XAML and then hides the NavigationPage bar above it.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class BluetoothDevicesPage_Classic : ContentPage
    {
        public BluetoothDevicesPage_Classic()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
