using DaltaNor.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace DaltaNor.Views.Pages
{
    public partial class EnumPopup : PopupPage
    {
        public EnumPopup(EnumPopupViewModel vm)
        {
            InitializeComponent();
            // The switches only set or clear their own bits, so the untouched bits start from the device value.
            vm.Value = vm.OriginalValue;
            BindingContext = vm;
        }
    }
}
