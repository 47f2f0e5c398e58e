/*
 * Backs a setup wizard page where the user picks one of four connection types, kept as a single
 * byte code in _modemType that four bool properties expose as a radio group. Continue checks BLE
 * support when BLE is chosen, saves the choice to settings, confirms the DD library file exists,
 * then switches the home page detail to the page for that connection type. The Width properties
 * give star-sized column proportions that differ between tablet and phone layouts.
 */
using System.Windows.Input;

using Xamarin.Forms;
using DaltaNor.TextResources;
using Acr.UserDialogs;
using Acr.Settings;
using DaltaNor.Views;

using DaltaNor.Style;
using DaltaNor.DependencyObjects;
using Acr.IO;

namespace DaltaNor.ViewModels
{
    public class SetupWizardViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Reassigned by each constructor call, so it refers to the most recently created instance.
        /// </summary>
        public static SetupWizardViewModel Instance;
        /// <summary>
        /// Codes used here are 0 Bluetooth, 1 BLE, 2 TCP/IP and 3 USB; it starts at 0, so Bluetooth
        /// is preselected.
        /// </summary>
        private byte _modemType;
        private readonly string[] _copies = { "Disabled", "Enabled"};
        public SetupWizardViewModel()
        {
            Instance = this;
            _modemType = 0;
            ContinueCommand = new Command(Continue);
        }

        public string Status { get; set; } = string.Empty;

        public bool BluetoothChecked
        {
            get => (_modemType == 0);
            // Setting false leaves the code unchanged, so clearing one option never leaves no
            // option selected; the other three options are notified so their bindings re-read the
            // shared code.
            set
            {
                if (value) _modemType = 0;
                RaisePropertyChanged(() => BluetoothLEChecked);
                RaisePropertyChanged(() => USBChecked);
                RaisePropertyChanged(() => TCPIPChecked);
            }
        }

        public bool BluetoothLEChecked
        {
            get => (_modemType == 1);
            set
            {
                if (value) _modemType = 1;
                RaisePropertyChanged(() => BluetoothChecked);
                RaisePropertyChanged(() => USBChecked);
                RaisePropertyChanged(() => TCPIPChecked);
            }
        }

        public bool USBChecked
        {
            get => (_modemType == 3);
            set
            {
                if (value) _modemType = 3;
                RaisePropertyChanged(() => BluetoothChecked);
                RaisePropertyChanged(() => BluetoothLEChecked);
                RaisePropertyChanged(() => TCPIPChecked);
            }
        }

        public bool TCPIPChecked
        {
            get => (_modemType == 2);
            set
            {
                if (value) _modemType = 2;
                RaisePropertyChanged(() => BluetoothChecked);
                RaisePropertyChanged(() => BluetoothLEChecked);
                RaisePropertyChanged(() => USBChecked);
            }
        }


        public ICommand ContinueCommand { get; private set; }

        public override GridLength MainBodyHeight => new GridLength(0.8, GridUnitType.Star);

        /// <summary>
        /// On tablets the six widths sum to 1.0 (0.05+0.3+0.01+0.58+0.01+0.05); on phones they sum
        /// to 0.98, which still works because star sizes are relative.
        /// </summary>
        public GridLength Width1 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);

        public GridLength Width2 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star);

        public GridLength Width3 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);

        public GridLength Width4 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star);
        public GridLength Width5 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        public GridLength Width6 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);

        public override void Active()
        {

        }

        private void Continue()
        {
            // Stops this view model from receiving BackPressed messages sent by App.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            if (_modemType == 1)
            {
                // IsBle is set before IsBleSupported is read; if support is missing it is reset to
                // false and Continue returns before any setting is saved.
                App.Bluetooth.Service.IsBle = true;
                if (!App.Bluetooth.Service.IsBleSupported)
                {
                    UserDialogs.Instance.Alert("This device does not support Bluetooth Low Energy", "Setup Wizard");
                    App.Bluetooth.Service.IsBle = false;
                    return;
                }
            }
            else if (_modemType == 0)
            {
                App.Bluetooth.Service.IsBle = false;
            }
            // The choice is saved before the DD library check, so it stays stored even when the
            // user is sent to the DD library page instead.
            Settings.Current.Set("ModemType", _modemType);
            if (_modemType == 2)
            {
                // HARTIPEnabled is true only for TCP/IP and false for every other type.
                Settings.Current.Set("HARTIPEnabled", true);
            }
            else
            {
                Settings.Current.Set("HARTIPEnabled", false);
                if (_modemType == 3)
                {
                    // Choosing USB also clears the ismobiLink setting.
                    Settings.Current.Set("ismobiLink", false);
                }
            }

            string path;
            var fileService = DependencyService.Get<IFileServices>();
            // The library path is ExternalStoragePath with the DD library directory appended, and
            // the file name is added with a literal slash.
            path = fileService.ExternalStoragePath + StringResources.DDLibraryDirectory;
            var filename = path + "/DD Library Rev.dvm";

            // If the library file is missing, an alert is shown and the DD library page opens
            // instead of the connection page.
            if(!FileSystem.Current.AppData.FileExists(filename))
            {
                UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID);
                Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.DDLibrary);
                return;
            }
            // Both Bluetooth codes lead to the device list, TCP/IP leads to IP setup and USB leads
            // to the device explorer.
            switch (_modemType)
            {
                case 0:
                case 1:
                    Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.BluetoothDevices);
                    break;
                case 2:
                    Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.IPSetup);
                    break;
                case 3:
                    Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.DeviceExplorer);
                    break;
            }
        }
    }
}
