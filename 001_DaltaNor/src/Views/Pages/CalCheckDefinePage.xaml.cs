/*
 * Builds the page from its XAML, then hides the NavigationPage bar above it.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class CalCheckDefinePage : ContentPage
    {
        public CalCheckDefinePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
