/*
 * Builds the page from its XAML and then hides the NavigationPage bar above it.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class CalCheckCalibratorDetailPage : ContentPage
    {
        public CalCheckCalibratorDetailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
