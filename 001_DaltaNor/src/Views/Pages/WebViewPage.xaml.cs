/*
 * Creates the page's controls from XAML, then removes the navigation bar from view.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
