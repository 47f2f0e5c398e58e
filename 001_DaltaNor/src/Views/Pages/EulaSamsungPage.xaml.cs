/*
 * Builds the page from its XAML, then hides the NavigationPage title bar.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Pages
{
    public partial class EulaSamsungPage : ContentPage
    {
        public EulaSamsungPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
