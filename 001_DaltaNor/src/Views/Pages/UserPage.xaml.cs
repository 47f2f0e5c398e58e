/*
 * Builds the page from its XAML layout and turns off the navigation bar.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class UserPage : ContentPage
    {
        public UserPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
