/*
 * Code-behind for the update page that loads its XAML and hides the navigation bar.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class ProgramUpdatePage : ContentPage
    {
        public ProgramUpdatePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
