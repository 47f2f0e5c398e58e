/*
 * Builds the page from its XAML, then hides the NavigationPage title bar.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class GroupAdminPage : ContentPage
    {
        public GroupAdminPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
