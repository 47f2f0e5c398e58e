/*
 * Loads CalCheckListPage from its XAML markup and hides the navigation bar when hosted in a
 * NavigationPage.
 */
using DaltaNor.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaNor.Views.Pages
{
    public partial class CalCheckListPage : ContentPage
    {
        public CalCheckListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
