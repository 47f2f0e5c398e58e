/*
 * Backs a menu row that edits the item's Value as text with the default keyboard. EditText shows
 * that value trimmed, or an empty string for null or empty, and Refresh re-raises it. The device
 * service is exposed for the view to use.
 */
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class DateTimeItemViewModel : BaseMenuItemViewModel
    {
        public DateTimeItemViewModel(FFcppEngine.IMenuItem mi, IDeviceExplorerServices deviceExploerServices) : base(mi, deviceExploerServices)
        {
            // Starts false, and nothing in this class sets it again, so the keyboard stays enabled
            // unless the view changes it.
            DisableKeyboard = false;
        }

        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => EditText);
        }
        public string EditText
        {
            get { return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value.Trim(); }

        }
        public Keyboard Keyboard
        {
            get { return Keyboard.Default; }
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
    }
}
