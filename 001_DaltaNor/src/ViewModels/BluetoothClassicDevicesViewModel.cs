/*
 * Keeps a list of Bluetooth classic devices whose names contain "mobiLink" or start with "mL", and
 * lets the user scan, connect to one, or disconnect. The list is static: it is filled once by the
 * static constructor and refilled by Scan. Discovery results arrive as MessagingCenter messages
 * that Active subscribes to and Inactive removes. A connection made through SelectCommand or the
 * SelectedDevice setter runs through ConnectToDevice, which saves the modem as "Name|Address"
 * under "DefaultModem"; setting SelectedDevice to null re-marks the Connected flags from that
 * saved value.
 */
namespace DaltaNor.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Acr.Settings;
    using Acr.UserDialogs;

    using Bluetooth;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using Style;

    using TextResource = TextResources.TextResource;

    using Views;

    using Xamarin.Forms;

    public class BluetoothClassicDevicesViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Holds the most recently constructed instance, which DisconnectDevice uses.
        /// </summary>
        private static BluetoothClassicDevicesViewModel Instance;
        private static readonly ObservableCollection<BTDevice> _devices;
        /// <summary>
        /// Static guard that rejects a second connect while one is in progress. ConnectToDevice
        /// sets it and clears it on both outcomes, and the constructor and Active reset it.
        /// </summary>
        private static bool bButtonActive;
        // ReSharper disable once PossibleNullReferenceException
        static BluetoothClassicDevicesViewModel()
        {
            // A static constructor runs once, so the filtered list is shared by every instance and
            // survives page changes.
            _devices = new ObservableCollection<BTDevice>();
            foreach (var device in App.Bluetooth.Service.Devices)
            {
                // ReSharper disable once PossibleNullReferenceException
                if (device.Name != null &&
                    (device.Name.Contains("mobiLink") ||
                    device.Name.StartsWith("mL")))
                    _devices.Add(new BTDevice(device));
            }
        }
        /// <summary>
        /// Each new view model replaces the static Instance and gets its own command objects, but
        /// all instances share the same device list.
        /// </summary>
        public BluetoothClassicDevicesViewModel()
        {
            Instance = this;

            ScanCommand = new Command(Scan);
            DisconnectCommand = new Command(DisconnectMsg);

            SelectCommand = new RelayCommand<BTDevice>(ConnectToDevice);
            bButtonActive = false;
        }

        public static ObservableCollection<BTDevice> DeviceList => _devices;
        public ObservableCollection<BTDevice> Devices => _devices;
        public Color ScanTextColor => ColorResources.ButtonEnabledText;
        /// <summary>
        /// DisconnectTextColor and DisconnectEnabled are computed from the Connected flags and
        /// raise no change of their own, so UpdateButtons must be called after any flag changes.
        /// </summary>
        public Color DisconnectTextColor => _devices.Any(z => z.Connected) ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
        public bool ScanEnabled => true;
        public bool DisconnectEnabled => _devices.Any(z => z.Connected);

        public override GridLength MainBodyHeight
        {
            get { return new GridLength(.88, GridUnitType.Star); }
        }
        public BTDevice SelectedDevice
        {
            get
            {
                // SingleOrDefault throws InvalidOperationException if more than one entry is
                // flagged Connected, so any code that sets Connected must leave at most one of
                // them true.
                return _devices.SingleOrDefault(z => z.Connected);
            }
            set
            {
                // Null does not clear the selection: it re-derives every Connected flag from the
                // saved "DefaultModem" setting. If that key is absent, the flags are left as they
                // are.
                if (value == null)
                {
                    string strModemAddress = string.Empty;
                    if (Settings.Current.Contains("DefaultModem"))
                    {
                        string connectedDevice = Settings.Current.Get<string>("DefaultModem", null);
                        // The saved value has the form "Name|Address", so element 1 is the
                        // address. An empty value yields an empty address, which clears every flag
                        // in the loop below.
                        if (connectedDevice != "")
                        {
                            string[] devices = connectedDevice.Split('|');
                            strModemAddress = devices[1];
                        }
                        else
                            strModemAddress = string.Empty;
                        foreach (var device in _devices)
                        {
                            if (device.Address.Equals(strModemAddress))
                                device.Connected = true;
                            else
                                device.Connected = false;
                        }
                    }
                    RaisePropertyChanged(() => Devices);
                    RaisePropertyChanged(() => SelectedDevice);
                }
                else
                {
                    // If the chosen address is already connected, nothing happens. Otherwise the
                    // current link is flagged off and closed before the new connect.
                    BTDevice connectedDevice = _devices.SingleOrDefault(z => z.Connected);
                    if (connectedDevice != null)
                    {
                        if (connectedDevice.Address.Equals(value.Address))
                            return;

                        connectedDevice.Connected = false;
                        App.Bluetooth.Service.Disconnect();
                    }
                    // Looks up the list's own entry by address, so value may be a different
                    // wrapper. Single throws if no entry, or more than one, has that address.
                    connectedDevice = _devices.Single(z => z.Address.Equals(value.Address));
                    RaisePropertyChanged(() => Devices);
                    ConnectToDevice(connectedDevice);
                }
                UpdateButtons();
            }
        }

        public ICommand ScanCommand { get; private set; }
		public ICommand DisconnectCommand { get; private set; }
        public ICommand SelectCommand { get; private set; }
        
        /// <summary>
        /// Setting SelectedDevice to null here brings the check marks in line with the saved modem
        /// each time the page is shown.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<IBluetoothService>(this, "BTDiscoveryComplete", sender => DiscoveryComplete());
			MessagingCenter.Subscribe<IBluetoothService, IBTDevice>(this, "BTDeviceFound", (sender, device) => DeviceFound(device));
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());

            SelectedDevice = null;
			RaisePropertyChanged(() => Devices);
			RaisePropertyChanged(() => SelectedDevice);			
			UpdateButtons();
            bButtonActive = false;
		}
        /// <summary>
        /// Removes the same three subscriptions that Active added, so discovery and back-button
        /// messages stop reaching this page while it is hidden.
        /// </summary>
        public override void Inactive()
		{
			MessagingCenter.Unsubscribe<IBluetoothService>(this, "BTDiscoveryComplete");
			MessagingCenter.Unsubscribe<IBluetoothService, IBTDevice>(this, "BTDeviceFound");
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        /// <summary>
        /// Runs Disconnect on the static Instance and then on this object, so it runs twice when
        /// they are the same. Neither call closes the Bluetooth link itself.
        /// </summary>
        public void DisconnectDevice()
        {
            Instance?.Disconnect();
            Disconnect();
        }

        /// <summary>
        /// The subscription is dropped before navigation, so a later back press is not handled
        /// again by this page.
        /// </summary>
        private void Return()
        {
            // Remove subscription when we return to the live list page.
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
			HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);
        }
		/// <summary>
		/// All four button properties are computed, so a bound view refreshes them only when they
		/// are raised here.
		/// </summary>
		private void UpdateButtons()
		{
			RaisePropertyChanged(() => ScanEnabled);
			RaisePropertyChanged(() => ScanTextColor);
			RaisePropertyChanged(() => DisconnectEnabled);
			RaisePropertyChanged(() => DisconnectTextColor);
		}

        /// <summary>
        /// Devices are matched by address. An unknown device with a qualifying name is added and
        /// marked Online, and a known one is left unchanged.
        /// </summary>
        private void DeviceFound(IBTDevice device)
        {
			// ReSharper disable once PossibleNullReferenceException
			var d = _devices.SingleOrDefault(z => z.Address.Equals(device.Address));
            if(device.Name == null)
            {
                RaisePropertyChanged(() => Devices);
            }
            if (d == null)
			{
				d = new BTDevice(device);
				if(d.Name != null)
				{
					if (d.Name.Contains("mobiLink") || d.Name.StartsWith("mL"))
					{
						_devices.Add(d);
						d.Online = true;
					}
				}
			}
			
			RaisePropertyChanged(() => Devices);
        }
        /// <summary>
        /// Hides the loading indicator that Scan showed, and alerts the user when the filtered list
        /// is empty.
        /// </summary>
        private void DiscoveryComplete()
        {
            UserDialogs.Instance.HideLoading();
            if(_devices.Count == 0)
                UserDialogs.Instance.Alert(TextResource.DeviceNotFoundTextID, TextResource.DeviceNotFoundID);
			RaisePropertyChanged(() => Devices);
        }
        /// <summary>
        /// Rebuilds the list from the service's known devices, then starts discovery. More devices
        /// arrive later through BTDeviceFound until BTDiscoveryComplete hides the loader. Clearing
        /// the list creates new wrappers, so any earlier Connected flags are lost.
        /// </summary>
        private void Scan()
        {
            UserDialogs.Instance.ShowLoading(String.Format(TextResource.BluetoothPage_SearchingForID, TextResource.BluetoothPage_DevicesID));

            _devices.Clear();
			// ReSharper disable once PossibleNullReferenceException
			foreach (var device in App.Bluetooth.Service.Devices)
			{
				// ReSharper disable once PossibleNullReferenceException
				if (device.Name != null)
				{
					if (device.Name.Contains("mobiLink") ||
						device.Name.StartsWith("mL"))
						_devices.Add(new BTDevice(device));
				}
			}
            App.Bluetooth.Service.DoDiscovery();

			RaisePropertyChanged(() => Devices);
			
		}

        /// <summary>
        /// Detaches the explorer page if it is attached, then re-syncs the flags from the saved
        /// setting; it does not close the Bluetooth link.
        /// </summary>
        private void Disconnect()
        {
            if (DeviceExplorerViewModel.Instance != null && DeviceExplorerViewModel.Instance.AttachedToDevice)
                DeviceExplorerViewModel.Instance.DetachFromDevice();
			SelectedDevice = null;
            RaisePropertyChanged(() => SelectedDevice);               
        }
        /// <summary>
        /// This runs only while some device is flagged Connected.
        /// </summary>
        private void DisconnectMsg()
        {
            if(DisconnectEnabled)
            {
                App.Bluetooth.Service.Disconnect();
                // Disconnect still sees the old setting and re-marks the saved device. Clearing
                // the setting next, then setting SelectedDevice to null, clears every flag.
                Disconnect();
                Settings.Current.Set<string>("DefaultModem", string.Empty);
                SelectedDevice = null;
                RaisePropertyChanged(() => SelectedDevice);
                UserDialogs.Instance.Alert(TextResource.DisconnectFromModemID, TextResource.WirelessID);
            }            
        }
        /// <summary>
        /// An async void handler: the connect call runs on a worker thread through Task.Run so the
        /// UI stays responsive, and bButtonActive blocks re-entry meanwhile.
        /// </summary>
        private async void ConnectToDevice(BTDevice device)
        {
			if (bButtonActive != true)
			{
				bButtonActive = true;
				UserDialogs.Instance.ShowLoading(TextResource.BluetoothPage_ConnectingID);
				// Detaches the explorer page before the new connection.
				Disconnect();
				var success = await Task.Run(() => App.Bluetooth.Service.Connect(device.Device));
				if (success)
				{
					string connectSettings = device.Name + "|" + device.Address;
					// Save modem information
					Settings.Current.Set<string>("DefaultModem", connectSettings);
					if (device.Name.Contains("mobiLink"))
					{
						Settings.Current.Set<bool>("ismobiLink", true);
						App.FF.bmobiLink = true;
						// Substring(8) drops the name's first eight characters, the length of the
						// marker. A name made of the marker followed by "1234" gives "SN: 1234".
						connectSettings = "SN: " + device.Name.Substring(8);
						Settings.Current.Set<string>("SNModem", connectSettings);
					}
					else
					{
						Settings.Current.Set<bool>("ismobiLink", false);
						Settings.Current.Set<string>("SNModem", "");
						App.FF.bmobiLink = false;
					}
					// Deleting the live list page before setting it forces a new page for the new
					// connection.
					HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.LiveList);
					HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);
					device.Connected = true;
					device.Online = true;
					device.Paired = true;
					RaisePropertyChanged(() => Devices);
					UserDialogs.Instance.HideLoading();
					bButtonActive = false;
				}
				else
				{
					// On failure no flag or setting changes; only the loader is hidden, the alert
					// is shown and the guard is cleared.
					UserDialogs.Instance.HideLoading();
					UserDialogs.Instance.Alert(TextResource.ConnectionFailedTextID, TextResource.ConnectionFailedID);
					bButtonActive = false;
				}
			}
        }

        /// <summary>
        /// Wraps an IBTDevice for binding. Name, Address and Paired pass through to the wrapped
        /// device, while Connected and Online live only in this wrapper and are lost when the list
        /// is rebuilt.
        /// </summary>
        public class BTDevice : ViewModelBase
        {
            // ReSharper disable once PossibleNullReferenceException
            public BTDevice(IBTDevice device)
            {
                _device = device;
            }
            private readonly IBTDevice _device;
            private bool _connected;
            private bool _online;
            public IBTDevice Device => _device;
            public string Name => _device.Name;
            public string Address => _device.Address;
            public bool Connected
            {
                get
                {
                    return _connected;
                }
                set
                {
                    _connected = value;
                    // ConnectedIcon is computed from Connected, so it is raised here too.
                    RaisePropertyChanged(() => Connected);
                    RaisePropertyChanged(() => ConnectedIcon);
                }
            }
            public bool Online
            {
                get
                {
                    return _online;
                }
                set
                {
                    _online = value;
                    RaisePropertyChanged(() => Online);
                    RaisePropertyChanged(() => OnlineIcon);
                }
            }
            public bool Paired
            {
                get
                {
                    return _device.Paired;
                }
                set
                {
                    // Writes through to the wrapped device, so the pairing state is shared by
                    // every wrapper of that device.
                    _device.Paired = value;
                    RaisePropertyChanged(() => Paired);
                    RaisePropertyChanged(() => PairedIcon);
                }
            }
            public ImageSource ConnectedIcon => Connected ? ImageSource.FromFile(ImageResources.ConnectedDevice) : null;
            /// <summary>
            /// Unlike the other two icons, which are null when their flag is false, this one always
            /// returns an image, either paired or unpaired.
            /// </summary>
            public ImageSource PairedIcon => ImageSource.FromFile(_device.Paired ? ImageResources.PairedDevice : ImageResources.UnpairedDevice);
            public ImageSource OnlineIcon => Online ? ImageSource.FromFile(ImageResources.OnlineDevice) : null;

            /// <summary>
            /// Produces "Address (Name)".
            /// </summary>
            public override string ToString()
            {
                return Address + " (" + Name + ")";
            }
        }
    }
}
