/*
 * Manages the single USB device shown in the device list and the connect and disconnect flow for
 * it. The list is static and holds one USBDevice built from the app's USB port, so every instance
 * of the view model shares it, and the last constructed instance is kept for DisconnectDevice.
 * Connecting disconnects first, runs the port's Connect off the UI thread, and on success stores
 * the port tag as the default modem and reloads the device explorer page. Disconnecting detaches
 * the explorer and resets the selection; the disconnect command also empties the saved modem
 * settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class USBDevice : ViewModelBase
    {
        bool _connected;
        bool _online;

        public USBDevice()
        {
            // Connection state is read once at construction; later changes arrive only through the
            // Connected setter.
            _connected = App.USBPort.ValidConnection;
        }

        public string Name => App.USBPort.TAG;

        public string Address => string.Empty;

        public bool Connected
        {
            get { return _connected; }
            set
            {
                _connected = value;
                // ConnectedIcon is derived from Connected, so both must be raised.
                RaisePropertyChanged(() => Connected);
                RaisePropertyChanged(() => ConnectedIcon);
            }
        }

        public ImageSource ConnectedIcon => Connected ? ImageSource.FromFile(ImageResources.ConnectedDevice) : null;

    }


    public class USBDevicesViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Overwritten by each constructor call, so DisconnectDevice reaches the most recently
        /// created instance.
        /// </summary>
        static USBDevicesViewModel _instance;
        static readonly ObservableCollection<USBDevice> _devices = new ObservableCollection<USBDevice>();

        #region Constructors

        static USBDevicesViewModel()
        {
            // The static constructor runs once, so the list always holds this one entry for the
            // USB port.
            _devices.Add(new USBDevice());
        }

        public USBDevicesViewModel()
        {
            _instance = this;
            ScanCommand = new Command(Scan);
            DisconnectCommand = new Command(DisconnectMsg);
            SelectCommand = new Command(ConnectToDevice);
        }

        #endregion


        #region Properties

        public ObservableCollection<USBDevice> Devices => _devices;

        public USBDevice SelectedDevice
        {
            // With the single device entry this is that device while it is connected, otherwise
            // null.
            get { return _devices.SingleOrDefault(z => z.Connected); }
            set
            {
                if (value == null)
                {
                    // Assigning null sets Connected to true on every device and raises the list
                    // and selection; Active and Disconnect both assign null.
                    foreach (var d in Devices) d.Connected = true;
                    RaisePropertyChanged(() => Devices);
                    RaisePropertyChanged(() => SelectedDevice);
                }
                else
                {
                    var device = Devices.SingleOrDefault(z => z.Connected);
                    if (device != null)
                    {
                        // Address is empty for every USBDevice, so selecting while a device is
                        // connected returns here without reconnecting or updating the buttons.
                        if (device.Address.Equals(value.Address)) return;
                        device.Connected = false;
                        // The open port is closed before ConnectToDevice, which also calls
                        // Disconnect on its own.
                        App.USBPort.Service.Disconnect();
                    }
                    RaisePropertyChanged(() => Devices);
                    ConnectToDevice();
                }

                UpdateButtons();
            }
        }

        public Color ScanTextColor => ColorResources.ButtonDisabledText;

        public bool ScanEnabled => false;

        #endregion

        #region Overrriden Properties

        public override GridLength MainBodyHeight { get { return new GridLength(0.88, GridUnitType.Star); } }

        #endregion


        #region Commands

        public ICommand ScanCommand { get; private set; }
        public ICommand DisconnectCommand { get; private set; }
        public ICommand SelectCommand { get; private set; }

        #endregion


        #region Methods

        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", OnBackPressed);
            // Takes the setter's null branch each time the page becomes active, refreshing the
            // device state.
            SelectedDevice = null;
            RaisePropertyChanged(() => Devices);
            RaisePropertyChanged(() => SelectedDevice);
            UpdateButtons();
        }


        public override void Inactive()
        {
            // Matches the subscription in Active so back presses stop reaching this page once it
            // is hidden.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        public void DisconnectDevice()
        {
            // Runs Disconnect on the most recently constructed instance and then on this one; when
            // both are the same object it runs twice.
            _instance?.Disconnect();
            Disconnect();
        }

        #endregion


        #region Private Methods

        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        private void UpdateButtons()
        {
            RaisePropertyChanged(() => ScanEnabled);
            RaisePropertyChanged(() => ScanTextColor);
        }


        async void Scan()
        {

        }

        void Disconnect()
        {
            // Detaches only when an explorer exists and is attached, so this can be called when
            // nothing is attached.
            if (DeviceExplorerViewModel.Instance != null && DeviceExplorerViewModel.Instance.AttachedToDevice)
                DeviceExplorerViewModel.Instance.DetachFromDevice();
            SelectedDevice = null;
            RaisePropertyChanged(() => SelectedDevice);
        }

        private void DisconnectMsg()
        {
            // The port is closed before view state is reset; the default modem and serial entries
            // are then overwritten with empty strings.
            App.USBPort.Service.Disconnect();
            Disconnect();
            var id = string.Empty;
            Settings.Current.Set("DefaultModem", id);
            Settings.Current.Set("SNModem", id);
            UserDialogs.Instance.Alert(TextResource.DisconnectFromModemID, TextResource.WirelessID, null);
        }

        /// <summary>
        /// A Connect exception, such as from an unplugged device, counts as a failed connect.
        /// </summary>
        async void ConnectToDevice()
        {
            // The loading dialog stays up until one of the two branches below hides it.
            UserDialogs.Instance.ShowLoading(TextResource.BluetoothPage_ConnectingID);
            Disconnect();
            await Task.Delay(500);
            bool result;
            try
            {
                // Connect runs on a pool thread so the UI keeps updating; an exception from it
                // counts as a failed connect.
                result = await Task.Run<bool>(() => App.USBPort.Service.Connect());
            }
            catch (Exception)
            {
                result = false;
            }

            if (result)
            {
                // Stored as "name|address" like a Bluetooth modem; the USB port has no address.
                var tag = App.USBPort.TAG + "|";
                if (Settings.Current.Contains("DefaultModem"))
                {
                    var savedModem = Settings.Current.Get<string>("DefaultModem", null);
                    // The tag is the port tag plus a bare pipe, so a tag T is stored as "T|", and
                    // it is written only when it differs from the stored value.
                    if (tag != savedModem) Settings.Current.Set("DefaultModem", tag);
                }
                else Settings.Current.Set("DefaultModem", tag);
                // A USB connection clears the mobiLink flag both in settings and on App.Hart and
                // empties the stored serial number.
                Settings.Current.Set("ismobiLink", false);
                Settings.Current.Set("SNModem", "");
                App.Hart.bmobiLink = false;
                // The explorer page is deleted and then set again, so it is shown anew after the
                // connection changes.
                HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.DeviceExplorer);
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
                RaisePropertyChanged(() => Devices);
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert(TextResource.ConnectionFailedTextID, TextResource.ConnectionFailedID, null);
            }
        }
        /// <summary>
        /// Back while this page is active returns to the device explorer and drops the back
        /// subscription.
        /// </summary>
        private void OnBackPressed(App sender) => Return();

        #endregion
    }
}
