/*
 * Presents one menu item as an editable text field: the item's raw value is normalized by its
 * format type for display, and the format type also picks the keyboard, password masking and
 * maximum length. Refresh raises EditText after the base refresh so the bound entry rereads the
 * value. Reading Keyboard also sets DisableKeyboard from the item's WaoId, so that flag is only
 * current after Keyboard has been read.
 */
using System;
using System.Windows.Input;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using DaltaNor.TextResources;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class StringItemViewModel : BaseMenuItemViewModel
    {
        #region Constructors

        public StringItemViewModel(IMenuItem mi, IDeviceExplorerServices deviceExploerServices) :
            base(mi, deviceExploerServices)
        {
            // Starts enabled; GetKeyboard overwrites it every time Keyboard is read.
            DisableKeyboard = false;
        }

        #endregion


        #region Methods

        public override void Refresh()
        {
            base.Refresh();
            // EditText is computed on each read, so bindings only see a changed item value when it
            // is announced here.
            RaisePropertyChanged(() => EditText);
        }

        #endregion


        #region Properties
        public string EditText => GetValue();

        /// <summary>
        /// A FormatMaxWidth of 0 means no width was given, so 0 gives 1024 while 16 gives 16.
        /// </summary>
        public int MaxWidth => _mi.FormatMaxWidth == 0 ? 1024 : _mi.FormatMaxWidth;

        public bool IsPassword => _mi.FormatType == FieldType.Password;

        public Keyboard Keyboard => GetKeyboard();

        public IDeviceExplorerServices VmDeviceExploerServices => _deviceExploerServices;

        public GridLength LabelWidth
        {
            // Phones split label and data columns 0.2/0.6 star, other idioms 0.3/0.5; both pairs
            // sum to 0.8.
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.2, GridUnitType.Star) : new GridLength(.3, GridUnitType.Star); }
        }
        public GridLength DataWidth
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.6, GridUnitType.Star) : new GridLength(.5, GridUnitType.Star); }
        }

        public bool DisableKeyboard { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Text and time formats are trimmed, passwords are returned as stored so surrounding
        /// spaces stay part of the secret, and numeric and hex values lose every space ("1 024"
        /// becomes "1024"); null or empty values and any other type give an empty string.
        /// </summary>
        private string GetValue()
        {
            switch (_mi.FormatType)
            {
                case FieldType.String:
                    return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value.Trim();

                case FieldType.DateTime:
                case FieldType.Time:
                case FieldType.Diff:
                case FieldType.Timevalue:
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
            // Items with a nonzero WaoId get the keyboard disabled; because this runs on each
            // Keyboard read, it replaces any value set elsewhere.
            if (_mi.WaoId != 0) DisableKeyboard = true;
            else DisableKeyboard = false;

            switch (_mi.FormatType)
            {
                case FieldType.String:
                case FieldType.Password:
                case FieldType.DateTime:
                    return Keyboard.Default;

                case FieldType.UnsignedInt:
                case FieldType.SignedInt:
                case FieldType.Float:
                case FieldType.Double:
                case FieldType.Time:
                case FieldType.Diff:
                case FieldType.Timevalue:
                    // Time, Diff and Timevalue take the numeric keyboard, while DateTime takes
                    // the default keyboard.
                    return Keyboard.Numeric;

                case FieldType.Hex:
                    return Keyboard.Default; //I want hex input to act the same as Strings now

                default:
                    // Any other format type throws here, while GetValue returns an empty string
                    // for it.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

    }
}
