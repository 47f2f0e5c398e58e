/*
 * Loads its XAML only and leaves any navigation bar at its default.
 */
using Xamarin.Forms;

namespace DaltaNor.Views
{
    public partial class HomeMenuPage : ContentPage
    {
        public HomeMenuPage()
        {
            InitializeComponent();
        }
    }
}
