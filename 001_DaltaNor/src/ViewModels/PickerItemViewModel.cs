/*
 * Presents an enumerated variable as a picker row. The enum descriptions are copied into a list at
 * construction, the current value is mapped to a list position for display, and a chosen position
 * is mapped back to its enum value when the edit is posted to the current menu.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using DaltaNor.FFcppEngine;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class PickerItemViewModel : BaseMenuItemViewModel
    {
        private readonly List<string> _items = new List<string>();

        public PickerItemViewModel(IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            ClickCommand = new Command(Click, CanClick);

            // Descriptions are added in EnumItem index order, so a list position equals the enum
            // index used by IndexFromVal and PostEdit.
            for (var i = 0; i < _mi.NumEnums; i++)
            {
                var e = _mi.EnumItem(i);
                _items.Add(e.Description);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => Item);
        }

        /// <summary>
        /// Here value is a list position, not an enum value, and it is turned into the enum's own
        /// value before posting; with enum values {5,7,9}, position 2 posts 9. PreEdit runs first,
        /// and any nonzero result returns without an alert.
        /// </summary>
        public override void PostEdit(uint value)
        {
            var ret = _deviceExploerServices.CurrentMenu.PreEdit(_mi.ExternalId); // Perform PreEdit
            if (CheckPreEdit(ret, false) != 0) return; // Bail if PreEdit Fails, without popping up an error
            var e = _mi.EnumItem((int)value);
            var enumValue = e.Value;
            _deviceExploerServices.CurrentMenu.PostEdit(_mi.ExternalId, enumValue);
        }

        public string Item
        {
            get
            {
                if (_items == null)
                    return string.Empty;
                // With values {5,7,9}, Val 7 maps to position 1 and shows that description, while
                // Val 8 matches nothing and falls back to position 0. With no enums the count is
                // zero, so the out-of-range text is shown.
                return IndexFromVal(Val) < _items.Count ? _items[IndexFromVal(Val)] : "Index out of Range";
            }
            // Assignments are discarded; the displayed text follows Val.
            set { /* Nothing Here */ }
        }

        public ICommand ClickCommand { get; private set; }

        public bool DropDownVisible
        {
            get
            {
                if (!_mi.IsReadOnly)
                {
                    return true;
                }
                return false; // do not show if read only
            }
        }

        public GridLength LabelWidth
        {
            get
            {
                // Star weights: tablets give 0.2 to the label and 0.6 to the data, and other
                // devices give 0.3 and 0.5.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.2, GridUnitType.Star);
                }

                return new GridLength(0.3, GridUnitType.Star);
            }
        }

        public GridLength DataWidth
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.6, GridUnitType.Star);
                }

                return new GridLength(0.5, GridUnitType.Star);
            }
        }

        private void Click()
        {
            // Passes the list position of the current value, together with the label and the
            // external id.
            _deviceExploerServices.DisplayPicker(_items, (uint)IndexFromVal(Val), LabelText, _mi.ExternalId);
        }

        private bool CanClick()
        {
            return IsEnabled;
        }

        /// <summary>
        /// This is a linear search over the enum values. It returns 0 when nothing matches, which
        /// looks the same as a match at position 0.
        /// </summary>
        private int IndexFromVal(uint val)
        {
            for (var i = 0; i < _mi.NumEnums; i++)
            {
                var e = _mi.EnumItem(i);
                if (e.Value == val)
                    return i;
            }
            return 0;
        }
    }
}
