/*
 * Loads the page's XAML-defined layout and hides the bar a NavigationPage would show.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class UserListPage : ContentPage
    {
        public UserListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
