/*
 * Backs a Bluetooth modem page by exposing the device collection held by App.Bluetooth.Service,
 * wrapping scan, disconnect and select as commands, and keeping the disconnect button's enabled
 * state and colour in step with which device is Connected. Active subscribes to MessagingCenter
 * messages for discovery, found devices, back presses, battery and serial replies, then rebuilds
 * the connected flags from the "DefaultModem" setting and asks the service for the serial number.
 * Inactive removes those same subscriptions. The "DefaultModem" setting, stored as name and
 * address joined by '|', is the shared state that decides which device counts as connected
 * whenever the selection is reset.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.Bluetooth;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
	public class BluetoothDevicesViewModel : BaseMenuPageViewModel
	{

		/// <summary>
		/// Set by every constructor call, so it holds the most recently built view model;
		/// DisconnectDevice uses it to reach that instance as well as the current one.
		/// </summary>
		private static BluetoothDevicesViewModel _instance;

        public BluetoothDevicesViewModel()
		{
			_instance = this;

		    ScanCommand = new Command(Scan);
            DisconnectCommand = new Command(DisconnectMsg);
            SelectCommand = new RelayCommand<IBTDevice>(ConnectToDevice);
		}

	    /// <summary>
	    /// Wraps an IBTDevice for binding, with one image per flag. Each setter raises a notice for
	    /// its flag and for the matching icon, because the icon getters read the flag and would
	    /// otherwise keep showing the old image. Connected and Online live here, while Paired reads
	    /// and writes the wrapped device.
	    /// </summary>
	    public class BTDevice : GalaSoft.MvvmLight.ViewModelBase
		{
			private readonly IBTDevice _device;
			private bool _connected;
			private bool _online;

            public BTDevice(IBTDevice device)
			{
				_device = device;
			}

			public IBTDevice Device => _device;

			public string Name => _device.Name;

			public bool Connected
			{
				get { return _connected; }
				set
				{
					_connected = value;
					RaisePropertyChanged(() => Connected);
					RaisePropertyChanged(() => ConnectedIcon);
				}
			}

			public bool Online
			{
				get { return _online; }
				set
				{
					_online = value;
					RaisePropertyChanged(() => Online);
					RaisePropertyChanged(() => OnlineIcon);
				}
			}

			public bool Paired
			{
				get { return _device.Paired; }
				set
				{
					_device.Paired = value;
					RaisePropertyChanged(() => Paired);
					RaisePropertyChanged(() => PairedIcon);
				}
			}

            /// <summary>
            /// ConnectedIcon and OnlineIcon return null when their flag is false, so no image
            /// shows; PairedIcon always returns one of two images.
            /// </summary>
            public ImageSource ConnectedIcon => Connected ? ImageSource.FromFile(ImageResources.ConnectedDevice) : null;

            public ImageSource PairedIcon => ImageSource.FromFile(_device.Paired ? ImageResources.PairedDevice : ImageResources.UnpairedDevice);

			public ImageSource OnlineIcon => Online ? ImageSource.FromFile(ImageResources.OnlineDevice) : null;
		}

        /// <summary>
        /// Both properties return the same service-owned collection, so a change made through
        /// either one is seen through the other.
        /// </summary>
        public static ObservableCollection<IBTDevice> DeviceList => App.Bluetooth.Service.Devices;
        public ObservableCollection<IBTDevice> Devices => App.Bluetooth.Service.Devices;

        public Color ScanTextColor => ColorResources.ButtonEnabledText;

	    /// <summary>
	    /// These are worked out anew on every read by scanning Devices, so the screen only picks up
	    /// a change when UpdateButtons raises their notices.
	    /// </summary>
	    public Color DisconnectTextColor => Devices.Any(z => z.Connected) ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
        public bool ScanEnabled => true;

	    public bool DisconnectEnabled => Devices.Any(z => z.Connected);

		public override GridLength MainBodyHeight => new GridLength(0.88, GridUnitType.Star);

        public IBTDevice SelectedDevice
		{
			get
			{
				// SingleOrDefault returns null when nothing is connected and throws if more than
				// one device is marked Connected, so the setter below must leave at most one flag
				// set.
				return Devices.SingleOrDefault(z => z.Connected);
			}

			set
			{
				// Null resets the flags from storage: for a stored "Modem A|00:11:22" the part
				// after '|' is "00:11:22", and only the device with that address is marked
				// Connected. A stored empty string clears every flag, and if the setting is absent
				// the flags are left as they are.
				if (value == null)
				{
				    string strModemValue = string.Empty;
                    if (Settings.Current.Contains("DefaultModem"))
                    {
                        string strModem = Settings.Current.Get<string>("DefaultModem", null);
                        if (strModem != "")
                        {
                            string[] split = strModem.Split('|');
                            strModemValue = split[1];
                        }
                        else
                            strModemValue = string.Empty;

                        foreach (IBTDevice _device in Devices)
                        {
                            if (_device.Address.Equals(strModemValue))
                                _device.Connected = true;
                            else
                                _device.Connected = false;
                        }
                    }

                    
					// disconnected
					RaisePropertyChanged(() => Devices);
					RaisePropertyChanged(() => SelectedDevice);
				}
				else
				{
				    // Picking the device that is already connected returns here, before
				    // UpdateButtons runs. Otherwise the old flag is cleared and the service link
				    // closed before the new connection starts.
				    var connectedDevice = Devices.SingleOrDefault(z => z.Connected);

                    if (connectedDevice != null)
                    {
                        if (connectedDevice.Address.Equals(value.Address))
                            return;

                        connectedDevice.Connected = false;
                        

                        App.Bluetooth.Service.Disconnect();
                    }

					// Looks up the collection's own entry by address, so the object passed to
					// ConnectToDevice is the one the list shows.
					connectedDevice = Devices.Single(z => z.Address.Equals(value.Address));

			        RaisePropertyChanged(() => Devices);

					ConnectToDevice(connectedDevice);
				}


                UpdateButtons();
			}
		}

		public ICommand ScanCommand { get; private set; }

		public ICommand DisconnectCommand { get; private set; }

		public ICommand SelectCommand { get; private set; }

		public override void Active()
		{
            // The subscriptions are made before the reset and the "GetSN" request below, so the
            // replies that the request triggers reach this view model.
            MessagingCenter.Subscribe<IBluetoothService>(this, "BTDiscoveryComplete", sender => DiscoveryComplete());
            MessagingCenter.Subscribe<IBluetoothService, IBTDevice>(this, "BTDeviceFound", (sender,device) => DeviceFound(device));

            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());

            MessagingCenter.Subscribe<IBluetoothService, string>(this, "BatteryReceived", (sender, strBattery) => BatteryLevelReceived(strBattery));

            MessagingCenter.Subscribe<IBluetoothService, string>(this, "SNReceived", (sender, strSN) => SNReceived(strSN));

            SelectedDevice = null;

            MessagingCenter.Send(App.Bluetooth.Service, "GetSN");
            
            SNUpdates();
            RaisePropertyChanged(() => Devices);
		    RaisePropertyChanged(() => SelectedDevice);

            int iModemType;
            if (Settings.Current.Contains("ModemType"))
                iModemType = Settings.Current.Get<byte>("ModemType", 0);
            else
                iModemType = 0;

            UpdateButtons();

            string strDefaultModem = Settings.Current.Get<string>("DefaultModem", null);
            // Get returns null when "DefaultModem" was never stored, so the alert only shows once
            // the setting exists but is empty and no devices are listed.
            if (strDefaultModem == "" && Devices.Count == 0)
            {
                UserDialogs.Instance.Alert("Tap Scan to find modems", "Bluetooth Error");
            }
        }

		/// <summary>
		/// Every subscription of Active goes; Active subscribes again and asks for the serial number.
		/// </summary>
		public override void Inactive()
		{
			MessagingCenter.Unsubscribe<IBluetoothService>(this, "BTDiscoveryComplete");
			MessagingCenter.Unsubscribe<IBluetoothService, IBTDevice>(this, "BTDeviceFound");
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
			MessagingCenter.Unsubscribe<IBluetoothService, string>(this, "BatteryReceived");
			MessagingCenter.Unsubscribe<IBluetoothService, string>(this, "SNReceived");
		}

        /// <summary>
        /// Copies App.Bluetooth.SNModem onto each connected device when it is not empty, and sends
        /// "GetBatteryLevel" for each one; the reply comes back as "BatteryReceived" and is handled
        /// by BatteryLevelReceived.
        /// </summary>
        public void SNUpdates()
        {
            for (int i = 0; i < Devices.Count; i++)
            {
                if (Devices[i].Connected)
                {
                    if (App.Bluetooth.SNModem != string.Empty)
                        Devices[i].SerialNumber = App.Bluetooth.SNModem;
                    
                    MessagingCenter.Send(App.Bluetooth.Service, "GetBatteryLevel");
                }
            }
        }

	    /// <summary>
	    /// The level shown comes from App.Bluetooth.BatteryModem rather than the strBattery
	    /// argument, with "%" added, so "75" is shown as "75%".
	    /// </summary>
	    public void BatteryLevelReceived( string strBattery )
	    {
	        for (int i = 0; i < Devices.Count; i++)
	        {
	            if (Devices[i].Connected)
	            {
	                if (App.Bluetooth.BatteryModem != string.Empty)
	                    Devices[i].BatteryLevel = App.Bluetooth.BatteryModem + "%";
	            }
	        }

            // Moving the first entry to the end raises add and remove events on the collection,
            // which a bound list reacts to; each call rotates the list order by one.
            var d = Devices[0];
            Devices.Add(d);
            Devices.RemoveAt(0);

            RaisePropertyChanged(() => Devices);

        }

        /// <summary>
        /// Like BatteryLevelReceived, it reads App.Bluetooth.SNModem rather than the strSN
        /// argument.
        /// </summary>
        public void SNReceived(string strSN)
        {
            for (int i = 0; i < Devices.Count; i++)
            {
                if (Devices[i].Connected)
                {
                    if (App.Bluetooth.SNModem != string.Empty)
                        Devices[i].SerialNumber = App.Bluetooth.SNModem;
                }
            }

            var d = Devices[0];
            Devices.Add(d);
            Devices.RemoveAt(0);


            RaisePropertyChanged(() => Devices);
        }

		public void DisconnectDevice()
		{
			_instance?.Disconnect();
			Disconnect();
		}

		private void Return()
		{
			// Only the back-press subscription is dropped before LiveList is shown; the others
			// stay until Inactive runs.
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
			HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);
		}

		private void UpdateButtons()
		{
			// The four button properties are computed getters, so they only refresh on screen when
			// these notices are raised.
			RaisePropertyChanged(() => ScanEnabled);
			RaisePropertyChanged(() => ScanTextColor);
			RaisePropertyChanged(() => DisconnectEnabled);
			RaisePropertyChanged(() => DisconnectTextColor);
		}

		private void DeviceFound(IBTDevice device)
		{
			// Nothing is added here; only an entry already in Devices with the same address is
			// marked Online.
			var existing = Devices.SingleOrDefault(z => z.Address.Equals(device.Address));

			existing.Online = true;

			RaisePropertyChanged(() => Devices);
		}

		private void DiscoveryComplete()
		{
			// Hides the loading dialog that Scan showed.
			UserDialogs.Instance.HideLoading();
            if (Devices.Count == 0)
                UserDialogs.Instance.Alert(TextResource.DeviceNotFoundTextID, TextResource.DeviceNotFoundID);

			SNUpdates();
			RaisePropertyChanged(() => Devices);

		}

        private async void Scan()
		{
			// The loading dialog stays up until DiscoveryComplete hides it.
			UserDialogs.Instance.ShowLoading(string.Format(TextResource.BluetoothPage_SearchingForID, TextResource.BluetoothPage_DevicesID));

			// DoDiscovery runs on a pool thread so the UI thread is free while it works; SNUpdates
			// then refreshes serial and battery for the connected device.
			await Task.Run(() => App.Bluetooth.Service.DoDiscovery());

			SNUpdates();
			RaisePropertyChanged(() => Devices);
		}

		private void Disconnect()
		{
			// Any attached device explorer is detached first, before the connection flags are
			// reset.
			if(DeviceExplorerViewModel.Instance!=null)
			    if (DeviceExplorerViewModel.Instance.AttachedToDevice)
                    DeviceExplorerViewModel.Instance.DetachFromDevice();

			// Disconnect itself does not clear DefaultModem, so the stored default modem is
			// re-marked as connected. DisconnectMsg clears the setting before it calls this.
			SelectedDevice = null;

		    RaisePropertyChanged(() => SelectedDevice);
		}

        private void DisconnectMsg()
        {
            if (DisconnectEnabled)
            {
                string strValue;
                strValue = string.Empty;
                // Clearing DefaultModem to "" first stops Disconnect, Active and the SelectedDevice
                // setter from treating any modem as connected.
                Settings.Current.Set("DefaultModem", strValue);
                Settings.Current.Set("SNModem", strValue);

                // The service link is closed before Disconnect rebuilds the flags, and since
                // "DefaultModem" is now empty that rebuild clears every Connected flag.
                App.Bluetooth.Service.Disconnect();
                Disconnect();
                UserDialogs.Instance.Alert(TextResource.DisconnectFromModemID, TextResource.WirelessID);
            }
            
        }

        private async void ConnectToDevice(IBTDevice device)
		{
			UserDialogs.Instance.ShowLoading(TextResource.BluetoothPage_ConnectingID);

			// Only this page's state is reset here; the service link itself is closed by the
			// SelectedDevice setter or DisconnectMsg.
			Disconnect();

			// Wait for the we980 to close.
			await Task.Delay(500);
			
			// Names containing "mL" or "mobiLink" mark a mobiLink modem, and the serial is the
			// name from index 8 on: "mobiLink12345" gives "12345", stored as "SN: 12345".
			if (device.Name != null && (device.Name.Contains("mL") || device.Name.Contains("mobiLink")))
			{
				Settings.Current.Set<bool>("ismobiLink", true);
                App.FF.bmobiLink = true;

				var devicename = device.Name;
				var deviceNameSN = devicename.Substring(8);
				var displaySN = $"SN: {deviceNameSN}";
				Settings.Current.Set<string>("SNModem", displaySN);
			}
			else
			{
				Settings.Current.Set<bool>("ismobiLink", false);
				Settings.Current.Set<string>("SNModem","");
                App.FF.bmobiLink = false;
			}

			// Connect runs on a pool thread and returns whether the link came up.
			var result = await Task.Run(() => App.Bluetooth.Service.Connect(device));

			if (result)
			{
				// Stored in the same "name|address" form that the SelectedDevice setter splits on
				// '|', and written only when it differs from the stored value.
				var selection = device.Name + "|" + device.Address;

				if (Settings.Current.Contains("DefaultModem"))
                {
                    var deviceStored = Settings.Current.Get<string>("DefaultModem", null);
					if (selection != deviceStored)
						Settings.Current.Set("DefaultModem", selection);
				}
				else
					Settings.Current.Set("DefaultModem", selection);

				// Deletes and then sets the LiveList detail page after connecting.
				HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.LiveList);
				HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);

				// Setting Connected makes the SelectedDevice getter return this device and enables
				// the disconnect button on the next notice.
				device.Connected = true;
				device.Online = true;
				device.Paired = true;

				RaisePropertyChanged(() => Devices);

				UserDialogs.Instance.HideLoading();
			}
			else
			{
				// On failure the "ismobiLink" and "SNModem" values written above stay as set, and
				// "DefaultModem" keeps its earlier value.
				UserDialogs.Instance.HideLoading();
				UserDialogs.Instance.Alert(TextResource.ConnectionFailedTextID, TextResource.ConnectionFailedID);
			}
		}
	}
}
