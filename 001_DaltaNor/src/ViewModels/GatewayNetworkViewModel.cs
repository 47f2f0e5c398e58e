/*
 * Browses the gateway's network as a two-level list. The top level shows one row per manufacturer
 * group in App.Hart._strGatewayNetwork, and choosing a row shows that group's devices.
 * Construction and Scan clear the shared list, call FillNetwork on the native service over an IP
 * connection, and then call Update, which rebuilds Items and raises change events. Selecting a
 * device copies gateway and instrument addressing into App.Hart and switches to the device
 * explorer page. _currentManuf holds the level: empty means the top level, and Back and the
 * hardware back message use it to go up a level or leave the page.
 */
using DaltaNor.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;

namespace DaltaNor.ViewModels
{
    public class GatewayNetworkViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// One list row. It is a manufacturer row when the manufacturer string is non-empty and a
        /// device row otherwise, and Name and Image follow that choice.
        /// </summary>
        public class DirFile
        {
            private readonly string _manufacturer;
            private readonly string _deviceName;

            public DirFile(string manufacturer, string deviceName)
            {
                _manufacturer = manufacturer;
                _deviceName = deviceName;
            }

            public bool IsManuf => _manufacturer != "";

            public bool IsDevice => _deviceName != "";

            public string Manufacturer => _manufacturer;

            public string DeviceName => _deviceName;

            /// <summary>
            /// Top-level rows are built with the master name in both fields, so they count as
            /// manufacturers. Device rows pass an empty manufacturer and show the device name.
            /// </summary>
            public string Name => IsManuf ? _manufacturer : _deviceName;

            private static ImageSource _folderImage = ImageSource.FromFile(Style.ImageResources.Adapter);
            private static ImageSource _fileImage = ImageSource.FromFile(Style.ImageResources.Device);
            private static ImageSource _gwImage = ImageSource.FromFile(Style.ImageResources.Gateway);
            public ImageSource Image => IsManuf ? _folderImage : _fileImage;


        }

        /// <summary>
        /// Update clears and refills this same instance rather than replacing it, so the bound view
        /// keeps its reference.
        /// </summary>
        private readonly ObservableCollection<DirFile> _items = new ObservableCollection<DirFile>();
        public string CurrentPath { get; set; } = string.Empty;

        public string ButtonText { get; set; } = string.Empty;

        public ObservableCollection<DirFile> Items => _items;

        /// <summary>
        /// Empty string at the top level; otherwise it holds the master name whose devices are
        /// shown.
        /// </summary>
        private string _currentManuf;
        private DirFile _selectedItem;

        public GatewayNetworkViewModel()
        {
            BackCommand = new Command(Back);
            ScanCommand = new Command(Scan);
 
            _currentManuf = "";
            // Empties the shared list before the refill, so Update sees only this scan's entries.
            App.Hart._strGatewayNetwork.Clear();
            var service = DependencyService.Get<DependencyObjects.INativeServices>();

            if (service.GetIsConnected()) // check if IP connection now exists
            {
                bool b = service.FillNetwork();
                if (b) Update();
                else
                {
                    UserDialogs.Instance.Alert("Error opening socket. Check the IP Address", TextResources.TextResource.GatewayNetworkPage_ErrorID);
                    ButtonText = "Retry";
                    RaisePropertyChanged(() => ButtonText);
                }
            }
            else
            {
                UserDialogs.Instance.Alert(TextResources.TextResource.GatewayNetworkPage_InternetErrorID, TextResources.TextResource.GatewayNetworkPage_ErrorID);
                // Without a connection, Items is left as it was and the button reads Scan, so the
                // user can retry through ScanCommand.
                BackVisible = false;
                CurrentPath = TextResources.TextResource.GatewayNetworkPage_NetworkErrorID;
                ButtonText = TextResources.TextResource.GatewayNetworkPage_ScanID;
                RaisePropertyChanged(() => BackVisible);
                RaisePropertyChanged(() => CurrentPath);
                RaisePropertyChanged(() => ButtonText);
            }
        }

        public DirFile Item
        {
            get { return _selectedItem; }
            set
            {
				// This is set before the null check, so even a null assignment shows the back
				// button.
				BackVisible = true;
                if (value == null) return;
                _selectedItem = value; 
                RaisePropertyChanged(() => Item);
				RaisePropertyChanged(() => Items);
                if (value.IsManuf)
                {
					_currentManuf = value.Manufacturer;
					// Clearing the selection lets the same row be tapped again later.
					_selectedItem = null;
					Update();
                }
				else{
					RaisePropertyChanged(() => Item);
					// Entry 0 is read as the gateway, so the search begins at 1. The first later
					// entry whose long tag equals the tapped name wins.
					for (int i = 1; i < App.Hart.edFoundDevices.Length; i++)
					{
                        if (App.Hart.edFoundDevices[i].strLongTag == Item.DeviceName) // correct instance (there can two) for gateway requests for live sensor testing
                        {
                            App.Hart.nManID = (byte)(App.Hart.edFoundDevices[0].wDeviceType >> 8);
                            App.Hart.nDeviceType = (byte)(App.Hart.edFoundDevices[0].wDeviceType & 0xFF);
                            App.Hart.nDeviceID_1 = App.Hart.edFoundDevices[0].DeviceID_1;
                            App.Hart.nDeviceID_2 = App.Hart.edFoundDevices[0].DeviceID_2;
                            App.Hart.nDeviceID_3 = App.Hart.edFoundDevices[0].DeviceID_3;
                            // A long address starts with the expanded device type, high byte first,
                            // for the gateway and the instrument alike. For example, 0x2611 yields
                            // 0x26 and device type 0x11.
                            App.Hart.nInstManID = (byte)((App.Hart.edFoundDevices[i].wDeviceType >> 8));
                            App.Hart.nInstDeviceType = (byte)(App.Hart.edFoundDevices[i].wDeviceType & 0xFF);
                            App.Hart.nInstDeviceID_1 = App.Hart.edFoundDevices[i].DeviceID_1;
                            App.Hart.nInstDeviceID_2 = App.Hart.edFoundDevices[i].DeviceID_2;
                            App.Hart.nInstDeviceID_3 = App.Hart.edFoundDevices[i].DeviceID_3;
                            // Card and channel are copied from the matched entry. If no tag
                            // matches, all of these App.Hart fields keep their earlier values.
                            App.Hart.nInstIOCard = App.Hart.edFoundDevices[i].Card;
                            App.Hart.nInstIOChannel = App.Hart.edFoundDevices[i].Channel;
                            break;
                        }
                    }                    
					
					_selectedItem = null;
					DeviceExplorerViewModel.Instance?.bDeviceSelected = true;
					App.Hart.bFromNew = true;                    
					HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
				}
			}
		}

		public bool BackVisible { get; private set; }

        public override GridLength MainBodyHeight { get { return new GridLength(0.73, GridUnitType.Star); } }  
        public ICommand BackCommand { get; private set; }
        public ICommand ScanCommand { get; private set; }

        /// <summary>
        /// BackPressed messages from App reach OnBackPressed only while this page is active,
        /// because Inactive removes the subscription.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => OnBackPressed(sender));
        }
        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
		
		private void Update(){
			_items.Clear();
			int cList = App.Hart._strGatewayNetwork.Count;

			int i = 0;
			bool bExit;
			bool bMore = true;
			// At the top level, a row is added at index 0 and at each index whose strMaster
			// differs from the entry before it, so only adjacent equal masters merge. For example,
			// masters A, A, B, A give rows A, B, A before sorting.
			if(_currentManuf == "")
			{
				while( bMore  )
				{
					Hart.NetworkPair p = App.Hart._strGatewayNetwork[i];
					_items.Add(new DirFile(p.strMaster, p.strMaster));
					string master1 = p.strMaster;
					bExit = false;
					while( !bExit )
					{
						if( i < ( cList - 1 ) )
						{
							p = App.Hart._strGatewayNetwork[i + 1];
							string master2 = p.strMaster;
							if( master1 != master2	 ) bExit = true;
							++i;
						}
						else
						{
							bExit = true;
							bMore = false;
						}
					}
				}
			}
			else			
			{
				// At the manufacturer level, every entry is scanned and a device row is added for
				// each one whose master equals the chosen name.
				while( bMore )
				{
					Hart.NetworkPair p = App.Hart._strGatewayNetwork[i]; 
					string master1 = p.strMaster;
					if( master1 == _currentManuf )
					{
						string device = p.strDevice;
						_items.Add(new DirFile("", device));
					}
					if (i < (cList - 1)) ++i;
					else bMore = false;
				}				
			}
			if(_currentManuf == "")
			{        // top level
				// The top-level path shows the first entry's master name.
				Hart.NetworkPair pp = App.Hart._strGatewayNetwork[0];
				CurrentPath = pp.strMaster;
				BackVisible = false;
				// The rows are sorted into a separate list and then re-added one by one, so the
				// same ObservableCollection instance is kept.
				var items = _items.OrderBy(o => o.Manufacturer).ToList();
				_items.Clear();
				foreach (var item in items) _items.Add(item);
			}
			else
			{
				CurrentPath = _currentManuf;
				var items = _items.OrderBy(o => o.DeviceName).ToList();
				_items.Clear();
				foreach (var item in items) _items.Add(item);
			}
			_selectedItem = null;
			ButtonText = TextResources.TextResource.GatewayNetworkPage_ScanID;
			RaisePropertyChanged(() => Items);
			RaisePropertyChanged(() => BackVisible);
			RaisePropertyChanged(() => CurrentPath);
			RaisePropertyChanged(() => ButtonText);
		}
		
		/// <summary>
		/// At the top level this drops the back-press subscription and moves to the device
		/// explorer. Inside a manufacturer it returns to the top-level list instead.
		/// </summary>
		private void Back(){
			if(_currentManuf == "")
			{
				MessagingCenter.Unsubscribe<App>(this, "BackPressed");
				HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
			}
			else
			{
				_currentManuf = "";
				Update();
			}
		}
		/// <summary>
		/// Repeats the constructor's fetch: it clears the shared list, refills it over IP and
		/// rebuilds the view. On failure it shows an error and sets the button to Retry.
		/// </summary>
		private void Scan(){
			App.Hart._strGatewayNetwork.Clear();
			var service1 = DependencyService.Get<DependencyObjects.INativeServices>();
			if (service1.GetIsConnected()) // check if IP connection now exists
			{
				bool b= service1.FillNetwork();
				if (b) Update();
				else
				{
					UserDialogs.Instance.Alert("Error opening socket. Check the IP Address", TextResources.TextResource.GatewayNetworkPage_ErrorID);
					ButtonText = "Retry";
					RaisePropertyChanged(() => ButtonText);
				}
			}
			else
			{
                UserDialogs.Instance.Alert(TextResources.TextResource.GatewayNetworkPage_InternetErrorID, TextResources.TextResource.GatewayNetworkPage_ErrorID);
				BackVisible = false;
				CurrentPath = TextResources.TextResource.GatewayNetworkPage_NetworkErrorID;
				ButtonText = TextResources.TextResource.GatewayNetworkPage_ScanID;
				RaisePropertyChanged(() => BackVisible);
				RaisePropertyChanged(() => CurrentPath);
				RaisePropertyChanged(() => ButtonText);
			}
		}
        private void OnBackPressed( App sender )
        {
             Back( );
        }
	}
}
