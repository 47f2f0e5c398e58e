/*
 * Backs a menu row that edits the item's value as text, with the display value, keyboard and
 * length limit chosen by the item's field type. GetValue formats the raw value per type, and
 * GetKeyboard picks the keyboard and also updates DisableKeyboard. Refresh re-raises EditText
 * after the value changes.
 */
using DaltaNor.FFcppEngine;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class EditTextItemViewModel : BaseMenuItemViewModel
    {
        public EditTextItemViewModel(FFcppEngine.IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            DisableKeyboard = false;
        }

        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => EditText);
        }

        public string EditText
        {
            get { return GetValue(); }
        }
        public int MaxWidth
        {
            get
            {
                int ret;
                // A FormatMaxWidth of 0 falls back to 1024; any other value, such as 16, is used
                // as is.
                if( _mi.FormatMaxWidth == 0)
                    ret = 1024;
                else
                    ret = _mi.FormatMaxWidth;
                return ret;
            }
        }
        public bool IsPassword
        {
            get { return _mi.FormatType == FieldType.Password; }

        }
        public Keyboard Keyboard
        {
            get { return GetKeyboard(); }
        }
        // free the data type private member to limit the letters allowed to write
        public IDeviceExplorerServices VmDeviceExploerServices
		{
			get { return _deviceExploerServices; }
		}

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
		public bool DisableKeyboard { get; set; }

		// Private helpers

		private string GetValue()
        {
            // Strings are trimmed and passwords keep every character, spaces included. Numeric and
            // hex values lose all spaces, so " 1 234 " becomes "1234". Null or empty input gives
            // an empty string, as does an unlisted type.
            switch (_mi.FormatType)
            {
                case FieldType.String:
                    return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value.Trim();
                case FieldType.Password:
                    return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value;
                case FieldType.UnsignedInt:
                case FieldType.SignedInt:
                case FieldType.Float:
                case FieldType.Double:
                case FieldType.Hex:
                    return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value.Replace(" ", "");
                default:
                    return string.Empty;
            }
        }
        private Keyboard GetKeyboard()
        {
            // DisableKeyboard changes only when Keyboard is read, so a view that reads
            // DisableKeyboard first sees the earlier value, which is false after construction.
            if (_mi.WaoId != 0)
                DisableKeyboard = true;
            else
                DisableKeyboard = false;
            switch (_mi.FormatType)
            {
                case FieldType.String:
                case FieldType.Password:
                    return Keyboard.Default;
                case FieldType.UnsignedInt:
                case FieldType.SignedInt:
                case FieldType.Float:
                case FieldType.Double:
                    return Keyboard.Numeric;
                // Hex uses the default keyboard because hex digits include the letters a to f,
                // which a numeric keyboard lacks.
                case FieldType.Hex:
                    return Keyboard.Default;
                default:
                    // Unlike GetValue, which returns an empty string for an unlisted type, reading
                    // Keyboard throws for one.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
