/*
 * Backs a menu row shown as an On/Off button that flips its value between 0 and 1 on each click.
 * With a current menu, each click is wrapped in the menu's PreEdit and PostEdit calls, and
 * PostEdit is given the new value. Refresh raises change notices for the button's color,
 * background and text.
 */
using System.Windows.Input;
using Xamarin.Forms;
using DaltaNor.Style;

namespace DaltaNor.ViewModels
{
    public class BitItemViewModel : BaseMenuItemViewModel
    {
        public BitItemViewModel(FFcppEngine.IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            ClickCommand = new Command(Clicked);
        }
        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => ButtonBackground);
            RaisePropertyChanged(() => ButtonText);
        }
        public GridLength LabelWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.4, GridUnitType.Star);
            }
        }
        public GridLength DataWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.4, GridUnitType.Star) : new GridLength(0.3, GridUnitType.Star);
            }
        }
        public Color ButtonTextColor
        {
            get
            {
                if (!_mi.IsValid)
                    return ColorResources.NotValidText;
                if (_mi.HasChanged)
                    return ColorResources.BitItemHasChanged;
                if (_mi.IsReadOnly)
                    return ColorResources.BitItemNotChanged;
                return ColorResources.BitItemNotChanged;
            }
        }
        public Color ButtonBackground
        {
            get
            {
                return ColorResources.ButtonBackground;
            }
        }

        public string ButtonText
        {
            get
            {
                // Only exactly 1 reads as On; 0 and any other value show Off.
                return _mi.Val == 1 ? "On" : "Off";
            }
        }
        public ICommand ClickCommand { get; private set; }

        private void Clicked()
        {
            // The Method page has no device menu: as its text and date cells do, the value only
            // goes to the item.
            if (_deviceExploerServices.CurrentMenu == null)
            {
                // Flips through the Val property, instead of writing _mi.Val as the branch below
                // does.
                Val = _mi.Val == (uint)0 ? (uint)1 : (uint)0;
                return;
            }
            // PreEdit is called before the value changes and PostEdit after, receiving the new
            // value.
            _deviceExploerServices.CurrentMenu.PreEdit(ExternalId);
            // 0 becomes 1; any non-zero value, not just 1, becomes 0.
            _mi.Val = _mi.Val == (uint)0 ? (uint)1 : (uint)0;
            _deviceExploerServices.CurrentMenu.PostEdit(ExternalId, _mi.Val);
        }
    }
}
