using DaltaNor.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace DaltaNor.Views.Pages
{
    public partial class PickerPopup : PopupPage
    {
        public PickerPopup(PickerPopupViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm; // binding SelectedItem hands the initial Item back once, which the view model takes as its init
        }
    }
}
