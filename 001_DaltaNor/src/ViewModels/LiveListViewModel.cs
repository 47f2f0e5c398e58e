/*
 * Runs a live list of devices found through a Bluetooth modem. Construction reads the saved
 * default modem ("name|address"), connects to it on a worker thread, then brings up the native
 * engine in a fixed order (license, com, interface, listener) before opening the port with bus
 * timing values. Devices then arrive as "type|payload" strings over MessagingCenter, which Active
 * subscribes to and Inactive or a selection unsubscribes from. StatusMessage turns those strings
 * into rows of _items and into the _status text. Selecting a row moves to the device explorer, and
 * the detail command fills DetailsViewModel from a row.
 */
#region Using

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Acr.Settings;
using Acr.UserDialogs;

using DaltaNor.Bluetooth;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using DaltaNor.Views;

using GalaSoft.MvvmLight;

using Xamarin.Forms;
#endregion

namespace DaltaNor.ViewModels
{
    public class LiveListViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Read-only row shown in the list; all values are kept as the strings received from the
        /// engine messages.
        /// </summary>
        public class FFDevice
        {
            private readonly string _index;
            private readonly string _tag;
            private readonly string _address;
            private readonly string _deviceid;
            /// <summary>
            /// Static, so every row shares the one image loaded when the class is first used.
            /// </summary>
            private static ImageSource _detailImage = ImageSource.FromFile(ImageResources.Details);

            public FFDevice(string index, string tag, string address, string deviceid)
            {
                _index = index;
                _tag = tag;
                _address = address;
                _deviceid = deviceid;
            }
            public string Index
            {
                get { return _index; }
            }

            public string Tag
            {
                get { return _tag; }
            }

            public string Address
            {
                get { return _address; }
            }

            public string DeviceID
            {
                get { return _deviceid; }
            }

            public ImageSource DetailImage
            {
                get { return _detailImage; }
            }
        }

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static LiveListViewModel Instance;
        private readonly ObservableCollection<FFDevice> _items = new ObservableCollection<FFDevice>();
        private FFDevice _selectedItem;
        private bool _deviceInitDone;
        private string _status;
        /// <summary>
        /// Counter whose current value becomes the Index text of each newly added row; it is
        /// incremented only after a row is added, and ListUpdate and ListClear do not reset it.
        /// </summary>
        private byte _foundCount;
        public bool bFromDeviceExplorer = false;

        /// <summary>
        /// The connect work is started with Task.Run so the constructor returns before any
        /// Bluetooth or dialog work is done.
        /// </summary>
        public LiveListViewModel()
        {
            Instance = this;

            UpdateCommand = new Command(ListUpdate);

            System.Threading.Tasks.Task.Run(() => ConnectToDevice());
            _selectedItem = null;
            RaisePropertyChanged(() => Items); // force initial update

            ButtonText = "Update";
            RaisePropertyChanged(() => ButtonText);
        }

        /// <summary>
        /// True only after StartLiveLink finished every engine step without error.
        /// </summary>
        public bool MenuVisible
        {
            get { return _deviceInitDone; }
        }

        public override GridLength MainBodyHeight
        {
            get { return new GridLength(0.68, GridUnitType.Star); }
        }

        public string Status
        {
            get { return _status; }
        }

        public string ButtonText { get; set; } = string.Empty;

        public ObservableCollection<FFDevice> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Setting a row runs the whole navigation. Any explorer attachment is dropped, the
        /// identity of the row's address is queried, this page stops listening for engine messages,
        /// the explorer page is shown on the main thread, and the row's trimmed tag and device id
        /// are copied to App.FF. The selection is then cleared, so the getter returns null
        /// afterwards.
        /// </summary>
        public FFDevice Item
        {
            get { return _selectedItem; }
            set
            {
                if (DeviceExplorerViewModel.Instance != null)
                {
                    if (DeviceExplorerViewModel.Instance.AttachedToDevice)
                        DeviceExplorerViewModel.Instance.DetachFromDevice();
                }
                _selectedItem = value;
                // Address is held as a decimal string, for example "20" becomes byte 20; text
                // outside 0..255 makes Convert.ToByte throw.
                var address = Convert.ToByte(_selectedItem.Address);
                if (App.LibInt.DeviceIdentity(address) != 0)
                {
                    _status = "Error Retrieving Device Identity";
                }
                // Active subscribes again when this page becomes active, so messages are only
                // handled while the live list is shown.
                MessagingCenter.Unsubscribe<IFFcppEngine, string>(this, "FFcitStatusMessage");
                Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer));
                App.FF.Tag = _selectedItem.Tag.Trim();
                App.FF.DeviceId = _selectedItem.DeviceID;
                _selectedItem = null;
            }
        }

        public ICommand UpdateCommand { get; private set; }

        /// <summary>
        /// Each read returns a new Command; its parameter must be the FFDevice of the tapped row.
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                return new Command(e =>
                {
                    var ffDevice = e as FFDevice;
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.Details);
                    DetailsViewModel.Instance.Address = ffDevice.Address;
                    DetailsViewModel.Instance.Tag = ffDevice.Tag.Trim();
                    DetailsViewModel.Instance.DeviceID = ffDevice.DeviceID;
                    // The current address is kept as a byte so the details page can later pass it
                    // to UpdateDevice as the old address.
                    DetailsViewModel.Instance.oldAddress = Convert.ToByte(ffDevice.Address);
                    DetailsViewModel.Instance.RaisePropertyChanged(() => DetailsViewModel.Instance.Address);
                    DetailsViewModel.Instance.RaisePropertyChanged(() => DetailsViewModel.Instance.Tag);
                    DetailsViewModel.Instance.RaisePropertyChanged(() => DetailsViewModel.Instance.DeviceID);
                });
            }
            private set
            {
            }
        }

        /// <summary>
        /// Subscribes first and then raises Items, so the list binding refreshes after message
        /// handling is in place.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<IFFcppEngine, string>(this, "FFcitStatusMessage", (sender, message) => StatusMessage(message));

            _selectedItem = null;
            RaisePropertyChanged(() => Items); // force initial update
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<IFFcppEngine, string>(this, "FFcitStatusMessage");
        }
        #region Device Methods
        /// <summary>
        /// With no DefaultModem setting, or an empty one, the user is sent to the Bluetooth device
        /// page instead of connecting.
        /// </summary>
        private void ConnectToDevice()
        {
            var bDefaultModem = Settings.Current.Contains("DefaultModem");
            string strModemName = string.Empty;
            string strModemAddress = string.Empty;
            if (bDefaultModem)
            {
                string sModem = Settings.Current.Get<string>("DefaultModem");
                if (sModem != "")
                {
                    String[] split = sModem.Split('|');
                    strModemName = split[0];
                    strModemAddress = split[1];

                    // A modem name containing "mL" or "mobiLink" sets the bmobiLink flag both in
                    // settings and on App.FF.
                    if(strModemName.Contains("mL") || strModemName.Contains("mobiLink"))
                    {
                        Settings.Current.Set<bool>("ismobiLink", true);
                        App.FF.bmobiLink = true;
                    }
                    System.Threading.Tasks.Task.Run(() => ConnectToModem(strModemName, strModemAddress));
                }
                else
                    Device.BeginInvokeOnMainThread(() => { HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices); });
            }
            else
                Device.BeginInvokeOnMainThread(() => { HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices); });
        }

        /// <summary>
        /// Runs as async void from Task.Run, so exceptions are not observed by the caller. On a
        /// direct connect it marks the device online, connected and paired, closes the loading
        /// dialog and starts StartLiveLink on another worker. On failure it tries ReconnectModem,
        /// and only when that also returns false does it show the error and change the button text.
        /// </summary>
        private async void ConnectToModem(string name, string address)
        {
            UserDialogs.Instance.ShowLoading("Connecting to mobiLink...");
            await Task.Delay(500);
            var device = App.Bluetooth.Service.Devices.SingleOrDefault(z => z.Address.Equals(address));
            if (device != null && App.Bluetooth.Service.Connect(device))
            {
                if (device != null)
                {
                    device.Online = true;
                    device.Connected = true;
                    device.Paired = true;
                }
                await Task.Delay(500);
                UserDialogs.Instance.HideLoading();
                System.Threading.Tasks.Task.Run(() => StartLiveLink());
            }
            else
            {
                if (!ReconnectModem())
                {
                    _status = "Error connecting to mobiLink via Bluetooth";
                    RaisePropertyChanged(() => Status);
                    ButtonText = "Connect to mobiLink";
                    RaisePropertyChanged(() => ButtonText);

                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Error connecting to mobiLink via Bluetooth. Make sure mobiLink is turned on and the Bluetooth LED is on", "Error");
                }
            }
        }

        /// <summary>
        /// Drops any current connection, then rebuilds the device from the DefaultModem setting.
        /// ModemType 1 creates a native device from the saved name and address; any other type
        /// looks the address up among known devices. On success StartLiveLink runs on the calling
        /// thread before true is returned. Without the setting, with an empty one, or when Connect
        /// fails, it returns false.
        /// </summary>
        public bool ReconnectModem()
        {
            var modemType = Settings.Current.Get<byte>("ModemType");
            App.Bluetooth.Service.Disconnect();
            if (Settings.Current.Contains("DefaultModem"))
            {
                string sModem = Settings.Current.Get<string>("DefaultModem");
                if (sModem != "")
                {
                    string address;
                    var SplitResult = sModem.Split('|');
                    var Name = SplitResult[0];
                    address = SplitResult[1];
                    IBTDevice device;
                    if (modemType == 1)
                        device = App.Bluetooth.Service.CreateNativeDevice(Name,address,address);
                    else
                        device = App.Bluetooth.Service.Devices.SingleOrDefault(z => z.Address.Equals(address));
                    if (device != null && App.Bluetooth.Service.Connect(device))
                    {
                        if (device != null)
                        {
                            device.Online = true;
                            device.Connected = true;
                            // As after a first connect, the connecting dialog goes before the live
                            // link starts, so a failed step leaves no dialog on screen.
                            UserDialogs.Instance.HideLoading();
                            StartLiveLink();
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each engine call returns 0 on success. The first non-zero result stops the sequence with
        /// a status naming that step, leaving _deviceInitDone false.
        /// </summary>
        private void StartLiveLink()
        {
            _status = "CreateLicense...";
            RaisePropertyChanged(() => Status);

            // An existing engine object is killed before Initialize, so a reconnect always works
            // with a fresh object rather than the old one.
            if (App.LibInt == null)
                App.LibInt = App.FF.Service.Initialize(0);
            else
            {
                App.FF.Service.KillDeviceObject();
                App.LibInt = App.FF.Service.Initialize(0);
            }

            if (App.LibInt == null)
            {
                _status = "FF Object Initialization Error";
                RaisePropertyChanged(() => Status);
                return;
            }
            if (App.LibInt.CreateLicense() != 0)
            {
                _status = "CreateLicense Error";
                RaisePropertyChanged(() => Status);
                return;
            }

            _status = "CreateCom...";
            RaisePropertyChanged(() => Status);
            var result = 0;
            result = App.LibInt.CreateCom();
            if (result != 0)
            {
                _status = "CreateCom Error";
                RaisePropertyChanged(() => Status);
                return;
            }

            _status = "CreateInterface...";
            RaisePropertyChanged(() => Status);
            if (App.LibInt.CreateInterface() != 0)
            {
                _status = "CreateInterface Error";
                RaisePropertyChanged(() => Status);
                return;
            }

            _status = "CreateListener...";
            RaisePropertyChanged(() => Status);
            if (App.LibInt.CreateListener() != 0)
            {
                _status = "CreateListener Error";
                RaisePropertyChanged(() => Status);
                return;
            }

            // The loading dialog opened here is closed by ScanList once OpenPort returns, whether
            // or not it succeeds.
            _deviceInitDone = true;
            UserDialogs.Instance.ShowLoading("Connecting to FF Segment...");
            System.Threading.Tasks.Task.Run(()=>ScanList());
            RaisePropertyChanged(() => MenuVisible);
            return;
        }

        /// <summary>
        /// Marked async but contains no await, so callers such as UpdateDevice and ListUpdate run
        /// it to the end on their own thread.
        /// </summary>
        private async void ScanList()
        {
            _status = "FF-Cit.OpenPort...";
            RaisePropertyChanged(() => Status);

            ushort SlotTime;
            byte MaxResponseDelay;
            byte MinInterPDUDelay;
            byte FirstUnpolledNode;
            byte NumConsecUnpolledNodes;

            int openportres;
            // Set default values
            SlotTime = 8;
            MaxResponseDelay = 10;
            MinInterPDUDelay = 16;
            FirstUnpolledNode = 128;
            NumConsecUnpolledNodes = 119;


            if (Settings.Current.Contains("SlotTime"))
                SlotTime = Convert.ToUInt16(Settings.Current.Get<string>("SlotTime"));

            if (Settings.Current.Contains("MaxResponseDelay"))
                MaxResponseDelay = Convert.ToByte(Settings.Current.Get<string>("MaxResponseDelay"));

            if (Settings.Current.Contains("MinInterPDUDelay"))
                MinInterPDUDelay = Convert.ToByte(Settings.Current.Get<string>("MinInterPDUDelay"));

            if (Settings.Current.Contains("FirstUnpolledNode"))
                FirstUnpolledNode = Convert.ToByte(Settings.Current.Get<string>("FirstUnpolledNode"));

            if (Settings.Current.Contains("NumConsecUnpolledNodes"))
                NumConsecUnpolledNodes = Convert.ToByte(Settings.Current.Get<string>("NumConsecUnpolledNodes"));

            // A non-zero result is treated as failure: the user is alerted and the button offers a
            // retry.
            openportres = App.LibInt.OpenPort(SlotTime, MaxResponseDelay, MinInterPDUDelay, FirstUnpolledNode, NumConsecUnpolledNodes);
            UserDialogs.Instance.HideLoading();
            if (openportres != 0)
            {
                UserDialogs.Instance.Alert("Error connecting mobiLink to FF Segment.  Check mobiLink cables", "Error");
                ButtonText = "Retry FF Segment Scan";
                RaisePropertyChanged(() => ButtonText);
                _status = "FF-Cit.OpenPort Error";
                RaisePropertyChanged(() => Status);
                return;
            }

            ButtonText = "Rescan FF Segment";
            RaisePropertyChanged(() => ButtonText);

        }

        /// <summary>
        /// Messages have the form "type|payload", where type is the numeric value of a StatusTypes
        /// member; types that are not handled are ignored.
        /// </summary>
        private void StatusMessage(string message)
        {
            var sMessage = message.Split('|');
            int messageType = Convert.ToInt32(sMessage[0]);
            string msg = sMessage[1];

            switch ((StatusTypes)messageType)
            {
                case StatusTypes.LiveListAdd:
                    // Any row already at this address is removed before the node is identified
                    // again. When there is none, Remove(null) returns false and the collection is
                    // unchanged.
                    var r = _items.SingleOrDefault(z => z.Address.Equals(msg));
                    _items.Remove(r);
                    // Each identify gets the node of its own message, however soon the next one
                    // arrives.
                    var node = Convert.ToByte(msg);
                    _status = "Updating Live List...";
                    RaisePropertyChanged(() => Status);
                    System.Threading.Tasks.Task.Run(() => GetDevInfo(node));
                    break;

                case StatusTypes.LiveListRemove:
                    var rr = _items.SingleOrDefault(z => z.Address.Equals(msg));
                    _items.Remove(rr);
                    _status = "Live List Updated";
                    RaisePropertyChanged(() => Status);
                    break;

                case StatusTypes.LiveListData:
                    // Payload is "tag$address$deviceid". Duplicates are detected by DeviceID, not
                    // by address, so a second message for a known device adds nothing.
                    var parts = msg.Split('$');
                    string Tag = parts[0];
                    string Address = parts[1];
                    string DeviceID = parts[2];
                    var curFFDevice = _items.SingleOrDefault(z => z.DeviceID == DeviceID);
                    if (curFFDevice == null)
                    {
                        _items.Add(new FFDevice(_foundCount.ToString(), Tag, Address, DeviceID));
                        _foundCount++;
                        _status = "Live List Updated";
                        RaisePropertyChanged(() => Status);
                    }
                    break;

                // Payload is 32 values separated by 'x', each a signed byte written as text
                // (-128..127), giving 256 bits for addresses 0 to 255. Within each value the high
                // bit comes first. For example, if the first value is "64", bit 6 is set, so
                // address 1 is expected to be present. Any mismatch between a bit and the list
                // sets "Live List Old"; otherwise the status stays "Live List Verified".
                case StatusTypes.LiveListStatus:
                    _status = "Live List Verified";

                    var bits = msg.Split('x');
                    byte addrCheck;
                    addrCheck = 0;
                    for (int i = 0; i < 32; i++)
                    {
                        var newbyte = Convert.ToSByte(bits[i]);
                        for (int j = 8; j > 0; j--)
                        {
                            // The lookup compares text, so a row matches only if its Address is
                            // plain decimal: "20" matches address 20, but "020" does not.
                            var device = _items.SingleOrDefault(z => z.Address.Equals(Convert.ToString(addrCheck)));
                            // Address 16 is left out of the check, so its bit never changes the
                            // status.
                            if (addrCheck != 16)
                            {
                                if (IsBitSet(newbyte, j-1))
                                {
                                    if (device == null)
                                        _status = "Live List Old";
                                }
                                else
                                {
                                    if (device != null)
                                        _status = "Live List Old";
                                }
                            }
                            addrCheck++;
                        }
                    }
                    RaisePropertyChanged(() => Status);
                    break;

                // This message only triggers engine command 1 and changes no list state.
                case StatusTypes.MobiLinkInit:
                    App.LibInt.DoCommand(1);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The sbyte is widened to int with sign extension, but for pos 0..7 the tested bit is the
        /// same as in the byte; for example -128 has only bit 7 set.
        /// </summary>
        bool IsBitSet(sbyte b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }

        private void Return()
        {
        }

        /// <summary>
        /// Only a failed identify call is reported here; this method does not add any row itself.
        /// </summary>
        private async void GetDevInfo(byte node)
        {
            if (App.LibInt.SMIdentify(node) != 0)
            {
                _status = "Error Updating Live List";
                RaisePropertyChanged(() => Status);
            }
        }

        /// <summary>
        /// Assigns a new address and tag to the device at oldAddress. On success it runs ScanList
        /// on the calling thread; on failure the status shows the error and no scan is made.
        /// </summary>
        public void UpdateDevice(string newAddress, string newTag, byte oldAddress)
        {
            _status = "Updating device information...";
            RaisePropertyChanged(() => Status);
            if (App.LibInt.AssignDevice(newAddress, newTag, oldAddress) != 0)
            {
                _status = "Device Update Error";
                RaisePropertyChanged(() => Status);
                return;
            }
            else
                ScanList();
        }

        /// <summary>
        /// Bound to UpdateCommand. It empties the list and status, rescans when engine start-up is
        /// done, and also starts a new connect when App.ConnectionState is not true, so both can
        /// happen in one call.
        /// </summary>
        private void ListUpdate()
        {
            _items.Clear();
            RaisePropertyChanged(() => Items);
            _status = "";
            RaisePropertyChanged(() => Status);
            if (_deviceInitDone)
                ScanList();
            if(App.ConnectionState != true)
            System.Threading.Tasks.Task.Run(() => ConnectToDevice());
            _selectedItem = null;
            RaisePropertyChanged(() => Items); // force initial update
        }
        #endregion
        /// <summary>
        /// Clears the rows but leaves _foundCount and the status unchanged.
        /// </summary>
        public void ListClear()
        {
            _items.Clear();
            RaisePropertyChanged(() => Items);
        }
    }
}
