/*
 * Backs a menu row whose value is shown as a hex button and edited through a list of enum entries.
 * Click builds one EnumItemViewModel per entry, each given the value remembered when the row was
 * first opened, and passes them with the current value to DisplayBitEnum. When an edit comes back,
 * PostEdit asks the current menu to allow it and then writes the value. Refresh then raises change
 * notices so the bound button re-reads its text and color.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class BitEnumItemViewModel : BaseMenuItemViewModel
    {
        // Save old selected value for each menu item with Window Okay/Cancel
        public static Dictionary<uint, uint> EnumSavedValues = new Dictionary<uint, uint>();
        public BitEnumItemViewModel(IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            ClickCommand = new Command(Click);
        }

        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => ButtonText);
            RaisePropertyChanged(() => ButtonTextColor);
        }
        public override void PostEdit(uint value)
        {
            int ret = _deviceExploerServices.CurrentMenu.PreEdit(_mi.ExternalId);
            // A non-zero result from CheckPreEdit stops the edit before PostEdit, so the value is
            // not written and Refresh is skipped.
            if (CheckPreEdit(ret, true) !=0)
                return;
            ret = _deviceExploerServices.CurrentMenu.PostEdit(_mi.ExternalId, value);
            CheckPostEdit(ret, true);
            Refresh();

        }

        public string ButtonText
        {
            get { return GetButtonText(); }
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

        public ICommand ClickCommand { get; private set; }

        public GridLength LabelWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.2, GridUnitType.Star) : new GridLength(0.3, GridUnitType.Star);
            }
        }

        public GridLength DataWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.6, GridUnitType.Star) : new GridLength(0.5, GridUnitType.Star);
            }
        }
        private void Click()
        {
            ObservableCollection<EnumItemViewModel> enumItems = new ObservableCollection<EnumItemViewModel>();
            if (!EnumSavedValues.ContainsKey(_mi.ExternalId))
                EnumSavedValues[_mi.ExternalId] = _mi.Val;
            uint origValue = EnumSavedValues[_mi.ExternalId];
            for (int n = 0; n < _mi.NumEnums; n++)
                enumItems.Add(new EnumItemViewModel(_mi, _mi.EnumItem(n), origValue));
            _deviceExploerServices.DisplayBitEnum(enumItems, _mi.Val, LabelText, _mi.ExternalId);
            
        }
        private string GetButtonText()
        {
            // Lowercase hex padded to at least four digits: a value of 26 gives "0x001a".
            return string.Format("0x{0:x4}", _mi.Val);
        }
    }
}
