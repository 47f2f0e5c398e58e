/*
 * Drives the device-explorer page. It attaches to a field device through the FFcppEngine menu
 * control and turns the engine's current menu into a list of item view models for the page to bind
 * to. It also reacts to engine, network-activity, back-press and Bluetooth messages delivered
 * through MessagingCenter. Active subscribes and, when not yet attached, starts AttachToDevice,
 * which runs Attach on a worker thread and then RebuildMenu. Status strings parsed by
 * StatusMessage flip the flag fields that gate MenuVisible, DisplayDocumentDevice and the
 * commit/cancel buttons. Popups for pickers and bit enums send the chosen value back to the
 * matching item's PostEdit.
 */
using DaltaNor.DependencyObjects;
using DaltaNor.FFcppEngine;
using DaltaNor.Localize;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using DaltaNor.Views.Pages;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.Settings;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using DaltaNor.Bluetooth;
using System.Runtime.CompilerServices;
using FFMenu;

namespace DaltaNor.ViewModels
{
	/// <summary>
	/// Implements IDeviceExplorerServices. RebuildMenu passes this instance to
	/// BaseMenuItemViewModel.CreateMenuItem, so item view models can call back into the Execute and
	/// Display methods below.
	/// </summary>
	public class DeviceExplorerViewModel : BaseMenuPageViewModel, IDeviceExplorerServices
	{
		#region Public Fields
		/// <summary>
		/// Has a private setter and raises no notification of its own. Every write in this class is
		/// followed by RaisePropertyChanged(() =&gt; StatusText), and a new write must do the same
		/// for the view to update.
		/// </summary>
		public string StatusText { get; private set; } = string.Empty;
		public Color StatusBackgroundColor { get; private set; } = Color.Transparent;

		/// <summary>
		/// Static and shared. Attach fills it from InitializeMenu; DetachFromDevice and
		/// BtStateChange set it back to null. Most menu methods call into it without a null check,
		/// so they expect an attached device.
		/// </summary>
		public static DaltaNor.FFcppEngine.IMenuControl MenuControl;
		public double HamScale = (Device.Idiom == TargetIdiom.Tablet ? 0.4 : 0.4);
		/// <summary>
		/// Set by the constructor to the most recently created instance.
		/// </summary>
		public static DeviceExplorerViewModel Instance;
		/// <summary>
		/// The menu to return to after a method or menu dialog. ExecuteMethod sets it, the
		/// MenuDialog case of MethodData sets it only while it is still 0, and Active reopens it
		/// and resets it to 0.
		/// </summary>
		public uint OrigmenuID { get; set; } = 0;
		public string Address { get; set; } = string.Empty;
		public string FFTag { get; set; } = string.Empty;
		public string Revision { get; set; } = string.Empty;
		public int iManuf { get; set; } = 0;
		public int iDevType { get; set; } = 0;
		public int iDevRev { get; set; } = 0;
		#endregion

		#region Private Fields
		/// <summary>
		/// Gates Commit and Cancel. The DeviceChange status sets it, DeviceSame clears it, and
		/// Refresh recomputes it from the items' HasChanged.
		/// </summary>
		private bool _canCommitCancel;
		/// <summary>
		/// Returned by BTState. It starts as the connecting text and becomes the connected or
		/// not-connected text as attach succeeds or fails.
		/// </summary>
		private string _connectionStatus = TextResource.ConnectingID;
		/// <summary>
		/// Stays in the range 0..2 because NetworkActivity wraps it. It indexes the activity image
		/// arrays.
		/// </summary>
		private int _networkActivityImageIndex;
		private ObservableCollection<BaseMenuItemViewModel> _menuItems = new ObservableCollection<BaseMenuItemViewModel>();
		/// <summary>
		/// False while attaching; MenuVisible returns it. Both the success and the failure paths
		/// set it back to true, so the page leaves its loading state either way.
		/// </summary>
		private bool _deviceInitDone = false;
		/// <summary>
		/// Starts true. AttachToDevice clears it, and the Name status message sets it again.
		/// </summary>
		public bool _deviceTagDone = true;
		/// <summary>
		/// Starts true. AttachToDevice clears it, and the NameDD status message sets it again;
		/// DisplayDocumentDevice depends on it.
		/// </summary>
		private bool _deviceDDDone = true;
		private string _menuText;
		private string _blockName;
		public byte CurrentAddr;
		public bool bTCPIP;
		public bool bUSB ;
		public bool bMultiDrop;
		public bool bDeviceSelected;
		/// <summary>
		/// Blocks a second ExecuteWaoMenu call while one is still inside UpdateWaoMenu.
		/// </summary>
		private bool _waoActive;
		/// <summary>
		/// Stops Active from starting a second AttachToDevice while one is already waiting or
		/// running.
		/// </summary>
		private bool _attaching;
		/// <summary>
		/// Set when the engine opens a menu dialog, so that the next Active call reopens
		/// OrigmenuID.
		/// </summary>
		private bool bMenuDialogWasRun = false;
		/// <summary>
		/// Set by Commit so that the DeviceSame status can hide the "Writing changes" loading
		/// dialog; only that branch clears it.
		/// </summary>
		private bool _inCommit;

		#endregion

		public DeviceExplorerViewModel()
		{
			Instance = this;

			CommitCommand = new Command(Commit);
			CancelCommand = new Command(Cancel);
			BackCommand = new Command(Back);
			StatusCommand = new Command(DeviceStatus);

			ReturnFromDownload = false;

			_inCommit = false;
			
			// setup status text
			_menuText = string.Empty;
			_blockName = string.Empty;

			// Subscribed here rather than in Active, so Inactive does not remove it and
			// disconnects are seen while the page is inactive. BtStateChange removes this
			// subscription itself after tearing down.
			MessagingCenter.Subscribe<IBluetoothService, string>(this, "BtStateChange", (sender, state) =>
				{
					BtStateChange(state);

				}); 
		}

		#region Public Properties
		public bool MenuVisible
		{
			get { return _deviceInitDone; }
		}

		public bool StatusVisible
		{
			// Reads the global App.ConnectionState. The view only refreshes when this class raises
			// StatusVisible after changing that value.
			get { return App.ConnectionState; }
		}

		public IScreenMenu CurrentMenu { get; set; } = null;

		public bool BackVisible
		{
			get
			{
                // Hidden with no menu, when not attached, and on menu 251658240. That is the menu
                // Attach opens first and BlockMenu reopens, and Back3 does not go back from it.
                return CurrentMenu != null && CurrentMenu.Id != 251658240 && AttachedToDevice;
            }
		}

		public string DeviceName
		{
			get
			{
				// <Device Model: Super Triple Miracle FF>
				return string.Format(TextResource.DeviceModelID, App.FF.DeviceName);

			}
		}

		public string DD
		{
			get
			{
				// <DD Rev: 4 DevRev: 15>
				return string.Format(TextResource.DDID, App.FF.DD);

			}
		}

		public string Tag
		{
			get
			{
				// <Tag: FTF Stuff>
				return string.Format(TextResource.TagID, App.FF.Tag);

			}
		}

		public string BTState
		{
			get
			{
				return _connectionStatus;
			}
		}

		public ImageSource ActivityImage
		{
			get
			{
                // TCP/IP takes precedence over USB. When neither flag is set, the default
                // ActivityImage set is used with the same frame index.
                if (bTCPIP)
                {
                    return ImageSource.FromFile(ImageResources.TCPIPActivityImage[_networkActivityImageIndex]);
                }
                else if (bUSB)
                {
                    return ImageSource.FromFile(ImageResources.USBActivityImage[_networkActivityImageIndex]);
                }
                else
                    return ImageSource.FromFile(ImageResources.ActivityImage[_networkActivityImageIndex]);
			}
		}

		public string MenuText
		{
			get { return _menuText; }
		}

		public ObservableCollection<BaseMenuItemViewModel> MenuItems
		{
			get
			{
				return _menuItems;
			}
		}

		public Color CommitCancelTextColor
		{
			get { return _canCommitCancel ? ColorResources.ButtonComCanEnabledText : ColorResources.ButtonDisabledText; }
		}

		public bool CommitCancelEnabled
		{
			get { return _canCommitCancel; }
		}

		public bool AttachedToDevice { get; private set; }

		public bool ReturnFromDownload { get; set; }

		public override GridLength MainBodyHeight
		{
			// Star sizes are proportional within the grid: 0.7 on tablets and 0.65 on other
			// idioms.
			get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.7, GridUnitType.Star) : new GridLength(0.65, GridUnitType.Star); }	
		}

		public GridLength StatusHeight
		{
			get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.02, GridUnitType.Star) : new GridLength(0.04, GridUnitType.Star); }
		}

		public bool DisplayDocumentDevice
		{
			// True only after attach has finished and the NameDD status has arrived;
			// AttachToDevice clears both flags at the start.
			get { return (_deviceInitDone && _deviceDDDone); }
		}

		/// <summary>
		/// menuDialogItem, MenuControlCopy and menuDlgDlgData are public handles for other pages.
		/// Attach sets the control copy, and the MenuDialog case of MethodData sets the other two.
		/// </summary>
		public DaltaNor.FFcppEngine.IMenuItem menuDialogItem { get; set; }
		public DaltaNor.FFcppEngine.IMenuControl MenuControlCopy { get; set; }
        public DaltaNor.FFcppEngine.IMethodData menuDlgDlgData { get; set; }

		public string DeviceID { get { return App.FF.DeviceId; } }

		public string BlockName
		{
			get
			{
				// Example: leaving menu 251658240 for a block labelled "Transducer" makes
				// _blockName "Transducer". While that block is shown, it equals the menu text and
				// this returns empty. In a submenu labelled "Process" it returns "Transducer".
				if (_blockName == _menuText)
					return string.Empty;

				if (_menuText == "Available Blocks")
					return string.Empty;
				
				return _blockName;
			}
		}
		#endregion

		#region ICommands
		public ICommand CommitCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }
		public ICommand BackCommand { get; private set; }
		public ICommand StatusCommand { get; private set; }
		#endregion

		#region Overrides
		public override void Active()
		{
			// Each engine message is routed to one handler. The HARTUpdateValue and
			// HARTUpdateStruct messages both lead to UpdateValue.
			MessagingCenter.Subscribe<IFFcppEngine, string>(this, "FFcitStatusMessage", (sender, message) =>
			{
				StatusMessage(message);
			});

			MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateValue", (sender, id) =>
			{
				UpdateValue(id);
			});

			MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct", (sender, id) =>
			{
				UpdateValue(id);
			});

			MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateMenu", (sender, id) =>
			{
				UpdateMenu(id);
			});

			MessagingCenter.Subscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData", (sender, data) =>
			{
				MethodData(data);
			});

			MessagingCenter.Subscribe<FF>(this, "NetworkActivity", sender =>
			{
				NetworkActivity();
			});

			MessagingCenter.Subscribe<App>(this, "BackPressed", sender =>
			{
				Back();
			});

			// subscribe to modem serial number updates
			MessagingCenter.Subscribe<IBluetoothService, string>(this, "SNReceived", (sender, strSN) =>
				{
					SNModemReceived(strSN);
				});

			// Raised on every activation because _connectionStatus can change while the page is
			// inactive.
			RaisePropertyChanged(() => BTState);
				
		
			// After a download, the view returns to menu 251658240.
			if (ReturnFromDownload)
			{
				ReturnFromDownload = false;
				UpdateMenu(251658240);
			}

			// After a menu dialog, the view goes back to the menu recorded in OrigmenuID and
			// clears that record.
			if (bMenuDialogWasRun)
			{
				UpdateMenu(OrigmenuID);
				bMenuDialogWasRun = false;
				OrigmenuID = 0;
			}

			if (AttachedToDevice == false)
			{
				// Only the value "0" takes the no-auto-connect path; any other value, or a missing
				// setting, attaches.
				string startup = Settings.Current.Get<string>("StartUp");

				if (startup == "0")
				{
					// When not coming from the new-device flow, it shows the warning and marks the
					// page as not connected. Setting _deviceInitDone shows the empty menu instead
					// of the loading state.
					if (App.FF.bFromNew == false)
					{
						UserDialogs.Instance.Alert("Connect at Startup Disabled. Tap New Device to connect."
								, "Warning");
						_connectionStatus = TextResource.NotConnectedID;
						RaisePropertyChanged(() => BTState);
						RaisePropertyChanged(() => StatusVisible);
						_deviceInitDone = true;
						RaisePropertyChanged(() => MenuVisible);
						RaisePropertyChanged(() => DisplayDocumentDevice);
						HomeMenuViewModel.Instance.Update();
					}
                    else
                    {
                        RaisePropertyChanged(() => DisplayDocumentDevice);
                        HomeMenuViewModel.Instance.Update();
                        if (!_attaching)
                            AttachToDevice();
                    }
				}
				else
				{
					RaisePropertyChanged(() => DisplayDocumentDevice);
					HomeMenuViewModel.Instance.Update();
					if (!_attaching)
						AttachToDevice();
				}

          
			}
		}

		/// <summary>
		/// Removes the engine, network-activity and back-press subscriptions made in Active.
		/// </summary>
		public override void Inactive()
		{
			// unsubscribe from ff messages
			MessagingCenter.Unsubscribe<IFFcppEngine, string>(this, "FFcitStatusMessage");
			MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateValue");
			MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct");
			MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateMenu");
			MessagingCenter.Unsubscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData");
			MessagingCenter.Unsubscribe<FF>(this, "NetworkActivity");
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
		}

		/// <summary>
		/// RebuildMenu creates new item view models first. Commit/cancel is then enabled if any of
		/// those items reports HasChanged.
		/// </summary>
		public override void Refresh()
		{
			RebuildMenu();
			_canCommitCancel = _menuItems.Any(z => z.HasChanged);
			RaisePropertyChanged(() => CommitCancelEnabled);
			RaisePropertyChanged(() => CommitCancelTextColor);
		}


		#endregion

		#region Public Methods

		#region New Menius

		/// <summary>
		/// Stores the modem serial under "SNModem". It writes only when the key is missing or holds
		/// a different value, so the stored result is the newest serial either way.
		/// </summary>
		public void SNModemReceived(string SNData)
		{
			string strNewSN = SNData;

			if (Settings.Current.Contains("SNModem"))
			{
				string strSN = Settings.Current.Get<string>("SNModem");
				if (strNewSN != strSN)
				{
					Settings.Current.Set("SNModem", strNewSN);
			
				}
			}
            else
			{
				Settings.Current.Set("SNModem", strNewSN);
			}


		}

		/// <summary>
		/// Async void: the caller resumes at the first await. This clears the three init flags,
		/// waits 2000 ms, runs Attach on a worker thread, then calls RebuildMenu. RebuildMenu hides
		/// the loading dialog on both of its paths, which also covers the Attach return that skips
		/// HideLoading.
		/// </summary>
		public async void AttachToDevice()
		{
			_attaching = true;
			UserDialogs.Instance.ShowLoading(TextResource.ConnectingID);
			_deviceInitDone = false;
            _deviceTagDone = false;
            _deviceDDDone = false;
			RaisePropertyChanged(() => MenuVisible);

            await Task.Delay(2000);

			await Task.Run(() => Attach());
			_attaching = false;

			RebuildMenu();

		}
			
		/// <summary>
		/// Does nothing unless attached. Command 1 is sent before MenuControl is set to null below.
		/// Clearing CurrentMenu makes RebuildMenu take its empty-menu branch.
		/// </summary>
		public void DetachFromDevice()
		{
			if (AttachedToDevice == true)
			{
				_deviceInitDone = false;
				RaisePropertyChanged(() => MenuVisible);
				App.ConnectionState = false;
				AttachedToDevice = false;
				bDeviceSelected = false;

				MenuControl.Command(1);

				App.FF.Tag = "";
				App.FF.DD = "";
				App.FF.DeviceName = "";

				RaisePropertyChanged(() => Tag);
				RaisePropertyChanged(() => DD);
				RaisePropertyChanged(() => DeviceName);

				MenuControl = null;
				CurrentMenu = null;
				RebuildMenu();

			}
		}

		#endregion

		#region menu updates
		private void UpdateValue(uint id)
		{
			// Looks up the item by engine id. SingleOrDefault expects ExternalId to be unique
			// within the menu, and ids not on screen are ignored.
			var item = _menuItems.ToList().SingleOrDefault(z => z.ExternalId == id);
			if (item == null)
				return;

			item.Refresh();
		}

		/// <summary>
		/// Async void. The previous menu is kept in temp so it can be restored if the engine
		/// returns null for the new id.
		/// </summary>
		public async void UpdateMenu(uint id)
		{
			var temp = CurrentMenu;

			CurrentMenu = MenuControl.NewMenu(id);

			// The block name is captured only when moving down from menu 251658240 into a menu
			// that opened successfully.
			if (temp != null && CurrentMenu != null && temp.Id == 251658240)
			{
				_blockName = CurrentMenu.Label;
			}

			if (CurrentMenu == null)
			{
				UserDialogs.Instance.Alert(TextResource.MenuUpdateErrorTextID, TextResource.MenuUpdateErrorID);
				CurrentMenu = temp;
				return;
			}

			// Shows the loading dialog, waits 200 ms, then rebuilds on a worker thread.
			// RebuildMenu's HideLoading closes the dialog.
			await Task.Run(() => UserDialogs.Instance.ShowLoading("Loading menu..."));

			await Task.Delay(200);

			await Task.Run(() => RebuildMenu());
		}
	
		/// <summary>
		/// Same swap-and-restore pattern as UpdateMenu, using NewWAO. It rebuilds synchronously and
		/// shows no loading dialog.
		/// </summary>
		private void UpdateWaoMenu(uint id)
		{
			var temp = CurrentMenu;

			CurrentMenu = MenuControl.NewWAO((id));

			if (CurrentMenu == null)
			{
				UserDialogs.Instance.Alert(TextResource.WAOUpdateErrorTextID, TextResource.WAOUpdateErrorID);
				CurrentMenu = temp;
				return;
			}
			else
				RebuildMenu();
		}

		#endregion menu updates

		#region Back Button
		private void Back()
        {
            // Fire and forget: the work moves to the thread pool through Back2 and Back3, so the
            // caller, including the BackPressed message, returns at once.
            Task.Run(() => Back2(true)); 
		}

		private async void Back2(bool bBack)
		{
			
			await Task.Run(() => Back3(bBack));
		}

		/// <summary>
		/// With bBack true and the view at menu 251658240 or with no menu, this returns without
		/// rebuilding. Otherwise it steps to LastMenu, then shows the loading dialog, waits 200 ms
		/// and rebuilds. Back always passes true.
		/// </summary>
		private async Task Back3(bool bBack)
		{
			if (bBack)
			{
				// check to see if you should go back
				if (CurrentMenu != null && CurrentMenu.Id != 251658240)
				{
					var temp = CurrentMenu;

					CurrentMenu = MenuControl.LastMenu();

					// When LastMenu returns the menu already shown, the view is rebuilt with it
					// and LastMenu is called once more. Example: A shown, LastMenu gives A,
					// rebuild A, then LastMenu gives B, and the rebuild below shows B.
					if (temp.Id == CurrentMenu.Id)
					{
						UserDialogs.Instance.ShowLoading("Loading menu...");

						await Task.Run(() => RebuildMenu());

						CurrentMenu = MenuControl.LastMenu();
					}
				}
                else
                {
                    return;
                }
			}

			await Task.Run(() => UserDialogs.Instance.ShowLoading("Loading menu..."));

			await Task.Delay(200);

			await Task.Run(() => RebuildMenu());
		}
		#endregion

		#region Cancel / Commit

		/// <summary>
		/// A no-op unless the engine has reported pending changes. The static saved bit-enum values
		/// are cleared before the current menu discards its edits.
		/// </summary>
		private void Cancel()
		{
			// check to see if we are active
			if (_canCommitCancel == false)
				return;

			// clear the saved values
			BitEnumItemViewModel.EnumSavedValues.Clear();

			// delegate call to cancel
			CurrentMenu.CancelChanges();

			// clear staus text if any is there
			StatusBackgroundColor = Color.Transparent;
			StatusText = string.Empty;
			RaisePropertyChanged(() => StatusText);
			RaisePropertyChanged(() => StatusBackgroundColor);
		}

		/// <summary>
		/// The loading dialog shown here is not hidden in this method. StatusMessage hides it when
		/// DeviceSame arrives while _inCommit is set.
		/// </summary>
		private void Commit()
		{
			// check to see if we are active
			if (_canCommitCancel == false)
				return;

			// do the commit
			UserDialogs.Instance.ShowLoading("Writing changes to device...");

			_inCommit = true;
			// clear the saved values
			BitEnumItemViewModel.EnumSavedValues.Clear();

			// delegate call to commit
			CurrentMenu.CommitChanges();

			// clear the status text
			StatusBackgroundColor = Color.Transparent;
			StatusText = string.Empty;
			RaisePropertyChanged(() => StatusText);
			RaisePropertyChanged(() => StatusBackgroundColor);
		}

		#endregion

		#region BT SP & HW

		/// <summary>
		/// Disconnects first, then reconnects to the stored "DefaultModem", whose value must
		/// contain a '|' between the name and the address. The device is matched by address among
		/// the known devices. Returns true only when Connect succeeds; a missing or empty setting,
		/// no matching device or a failed connect gives false.
		/// </summary>
		public bool ReconnectModem()
		{
			byte bModemType = Settings.Current.Get<byte>("ModemType", 0x00);

			// reconnect to the modem
			App.Bluetooth.Service.Disconnect();

			if (Settings.Current.Contains("DefaultModem"))
			{
				string strAddr = Settings.Current.Get<string>("DefaultModem");
				if (strAddr != string.Empty)
				{
					var sa = strAddr.Split('|');
					string name = sa[0], address = sa[1];

                  
					var d = App.Bluetooth.Service.Devices.SingleOrDefault(z => z.Address.Equals(address));
					if (d != null)
					{
						if (App.Bluetooth.Service.Connect(d))
						{
							if (d != null)
							{
								d.Online = true;
								d.Connected = true;

							}
							return true;
						}
					}
				}

                
			
            }

			return false;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Runs on a worker thread from AttachToDevice, so navigation is marshalled with
		/// BeginInvokeOnMainThread. If a control already exists, the old device object is killed
		/// first. The language is set before the library path, and both go through SetStoragePath.
		/// </summary>
		private void Attach()
		{
            if(MenuControl!=null)
                App.FF.Service.KillDeviceObject();

			// set default language
			SetDefaultLanguage();

			// set storage path
			bool bLibDir = SetLibraryPath();

			if (!bLibDir)
			{
				Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary));
				return;
			}

			// find and initailize the device:
			UserDialogs.Instance.HideLoading();
			// The loading dialog is hidden before InitializeMenu. Engine status messages arriving
			// during initialization then update StatusText instead of the dialog.
			MenuControl = App.FF.Service.InitializeMenu((uint)FFDLLClasses.MenuType.idTypeMenuDevice);
			MenuControlCopy = MenuControl;

			if (MenuControl == null)
			{
				UserDialogs.Instance.HideLoading();
				UserDialogs.Instance.Alert(TextResource.DDErrorTextID, "Error loading Device Object");
					
				Device.BeginInvokeOnMainThread(()=>HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList));

				return;
			}

			// we have had an error
			if (!MenuControl.IsValid)
			{
				_deviceInitDone = true;
				RaisePropertyChanged(() => MenuVisible);
				UserDialogs.Instance.HideLoading();
				Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList));

				return;
			}

			// The first menu opened is 251658240, which BackVisible and Back3 treat as the top of
			// navigation.
			CurrentMenu = MenuControl.NewMenu(251658240);
			if (CurrentMenu == null)
			{
				UserDialogs.Instance.Alert(TextResource.DDErrorTextID, TextResource.DDErrorID);
				StatusText = TextResource.DDStatusErrorID;
				RaisePropertyChanged(() => StatusText);
				_deviceInitDone = true;
				RaisePropertyChanged(() => MenuVisible);
				UserDialogs.Instance.HideLoading();
				return;
			}

			// at this point, we have a good menu
			UserDialogs.Instance.HideLoading();
			_deviceInitDone = true;
			RaisePropertyChanged(() => MenuVisible);
			
			RaisePropertyChanged(() => DD);
			RaisePropertyChanged(() => DeviceName);
			RaisePropertyChanged(() => Tag);

            App.ConnectionState = true;
			RaisePropertyChanged(() => StatusVisible);
			DependencyService.Get<ILocalize>().SetLocale();
			_connectionStatus = TextResource.ConnectedID;
			RaisePropertyChanged(() => BTState);

			// set the device as active
			MenuControl.Start();

			// AttachedToDevice becomes true only after Start. RebuildMenu, which AttachToDevice
			// calls next, then shows the menu label, since it blanks MenuText while not attached.
			AttachedToDevice = true;
			_attaching = false;
		}

		/// <summary>
		/// Reopens menu 251658240 on the current control and rebuilds. On failure it shows the same
		/// error and status text as Attach.
		/// </summary>
		public void BlockMenu()
		{
			CurrentMenu = MenuControl.NewMenu(251658240);
			if (CurrentMenu == null)
			{
				UserDialogs.Instance.Alert(TextResource.DDErrorTextID, TextResource.DDErrorID);
				StatusText = TextResource.DDStatusErrorID;
				RaisePropertyChanged(() => StatusText);
				_deviceInitDone = true;
				RaisePropertyChanged(() => MenuVisible);
			}
			else
				RebuildMenu();
		}

		/// <summary>
		/// Static. Uses the "DDLibraryPath" setting or, if missing, external storage plus the DD
		/// library directory. The folder counts as valid only if it contains "DD Library Rev.dvm";
		/// otherwise it alerts, returns false and leaves the engine path unchanged.
		/// </summary>
		public static bool SetLibraryPath()
		{
			IFileServices fileServices = DependencyService.Get<IFileServices>();

			// set up path to the drives
			string strExternalStoragePath = fileServices.ExternalStoragePath;

			// the DD library the user chose, else the one in storage
			string path = Settings.Current.Get<string>("DDLibraryPath", strExternalStoragePath + StringResources.DDLibraryDirectory);

			// test to make sure we have a valid directory full of DDs
			string strValidPath = $"{path}/DD Library Rev.dvm";
			if (!fileServices.FileExist(strValidPath))
			{
				UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID);
				return false;

			}

			// finally set the storage path
			App.FF.Service.SetStoragePath(path);

			return true;
		}

		/// <summary>
		/// Static. A stored "DDLanguage" of 1..10 picks a language name. Any other value, or no
		/// setting (0), falls back to the device culture. Example: with no setting and culture
		/// fr-CA, TwoLetterISOLanguageName is "fr", which gives "*French"; an unlisted culture
		/// gives "*English".
		/// </summary>
		public static void SetDefaultLanguage()
		{
			// see if we have stored a language preference
			int lang = 0;
			if (Settings.Current.Contains("DDLanguage"))
				lang = Settings.Current.Get<byte>("DDLanguage");

			// set to whatever was set or defaulted to
			string strLangPath;
			switch (lang)
			{
				case 1:
					strLangPath = @"*English";
					break;

				case 2:
					strLangPath = @"*German";
					break;

				case 3:
					strLangPath = @"*French";
					break;

				case 4:
					strLangPath = @"*Italian";
					break;

				case 5:
					strLangPath = @"*Japanese";
					break;

				case 6:
					strLangPath = @"*Spanish";
					break;

				case 7:
					strLangPath = @"*Portuguese";
					break;

				case 8:
					strLangPath = @"*Russian";
					break;

				case 9:
					strLangPath = @"*Chinese";
					break;

				case 10:
					strLangPath = @"*Korean";
					break;

				// default to system setting
				default:
					CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
					switch (ci.TwoLetterISOLanguageName)
					{
						case "de":
							strLangPath = @"*German";
							break;

						case "fr":
							strLangPath = @"*French";
							break;

						case "it":
							strLangPath = @"*Italian";
							break;

						case "ja":
							strLangPath = @"*Japanese";
							break;


						case "es":
							strLangPath = @"*Spanish";
							break;

						case "pt":
							strLangPath = @"*Portuguese";
							break;

						case "ru":
							strLangPath = @"*Russian";
							break;

						case "zh":
							strLangPath = @"*Chinese";
							break;

						case "ko":
							strLangPath = @"*Korean";
							break;

						default:
							strLangPath = @"*English";
							break;
					}
					break;
			}


			// finally set the storage path
			App.FF.Service.SetStoragePath(strLangPath);
        }

		// Message Handlers from ViewModel:
		private void StatusMessage(string message)
		{
			// The message has the form "code|text". The part before the first '|' must parse as an
			// int and is cast to StatusTypes, and a '|' must be present.
			string[] s = message.Split('|');
			int status = Convert.ToInt32(s[0]);
			string strStatus = s[1];

            switch ((StatusTypes)status)
            {
                case StatusTypes.Status:

                    // Each known English engine phrase is replaced by a localized format. Remove
                    // cuts a fixed length that equals the phrase, so the phrase must start the
                    // text. Example: "Looking for device..." is 21 characters, so "Looking for
                    // device...12" yields the argument "12".
                    if (strStatus.Contains("Reading Critical Parameters"))
                    {
                        string device = (strStatus.Remove(0, 27));

                        // <Reading device critical parameters from {0}>
                        strStatus = string.Format(TextResource.Message_CriticalParamID, device);
                        
                    }

                    else if (strStatus.Contains("ERROR: No device at address"))
                    {
                        string address = (strStatus.Remove(0, 27));

                        // <Cant find device at address {0}>
                        strStatus = string.Format(TextResource.Message_NoDeviceID, address);
                    }

                    else if (strStatus.Contains("Looking for device..."))
                    {
                        string address = (strStatus.Remove(0, 21));

                        // <Looking for device at address {0}>
                        strStatus = string.Format(TextResource.Message_LookingID, address);
                    }

                    else if (strStatus.Contains("Getting Device's Description"))
                    {
                        string path = (strStatus.Remove(0, 28));

                        // <Getting device description from {0}>
                        strStatus = string.Format(TextResource.Message_GettingDDID, path);
                    }

                    else if (strStatus.Contains("Generating device"))
                    {
                        string device = (strStatus.Remove(0, 17));

                        // <Generating device object for {0}>
                        strStatus = string.Format(TextResource.Message_GeneratingDeviceID, device);
                    }

                    else if (strStatus.Contains("Loading SDC base DD"))
                    {
                        string path = (strStatus.Remove(0, 19));

                        strStatus = strStatus = string.Format(TextResource.Message_LoadingSDCID, path);
                    }


                    StatusText = strStatus;
                    // An empty status gives a transparent background, so the status bar
                    // disappears.
                    StatusBackgroundColor = string.IsNullOrEmpty(strStatus) ? Color.Transparent : ColorResources.StatusBackground;

                    RaisePropertyChanged(() => StatusText);
                    RaisePropertyChanged(() => StatusBackgroundColor);
                    break;

                case StatusTypes.Name:
                    // update device info
                    _deviceTagDone = true;
					RaisePropertyChanged(() => Tag);
					RaisePropertyChanged(() => DisplayDocumentDevice);
					HomeMenuViewModel.Instance.Update();
                    break;

                case StatusTypes.NameDD:
                    _deviceDDDone = true;
                    RaisePropertyChanged(() => DD);
                    break;

                case StatusTypes.NameDevice:
                    RaisePropertyChanged(() => DeviceName);
					_deviceInitDone = true;
					RaisePropertyChanged(() => MenuVisible);
					break;

                case StatusTypes.DeviceChange:
                    _canCommitCancel = true;
                    RaisePropertyChanged(() => CommitCancelEnabled);
                    RaisePropertyChanged(() => CommitCancelTextColor);
                    break;

                case StatusTypes.DeviceSame:
                    _canCommitCancel = false;
                    RaisePropertyChanged(() => CommitCancelEnabled);
                    RaisePropertyChanged(() => CommitCancelTextColor);

					// Completes the Commit handshake by hiding the "Writing changes" dialog.
					if (_inCommit)
					{
						_inCommit = false;
						UserDialogs.Instance.HideLoading();
					}
                    break;

                case StatusTypes.CommitDone:

                    break;

                case StatusTypes.DeviceReadDone:
                    StatusText = "Device Fully Read";
                    RaisePropertyChanged(() => StatusText);
                    break;

                case StatusTypes.Generic:

                    string strMessage = string.Format(TextResource.CantFindDDErrorID, strStatus);
                    UserDialogs.Instance.Alert(strMessage, TextResource.WarningID);
                    break;

                // Discovery failed at startup. The page is marked not connected and rebuilt; since
                // ConnectionState is now false, the rebuilt menu has no items.
                case StatusTypes.CommErrorStartup:
                   

                    UserDialogs.Instance.Alert(TextResource.DiscoveryErrorTextID, TextResource.DiscoveryErrorID);

					App.ConnectionState = false;
					bDeviceSelected = false;
                    _connectionStatus = TextResource.NotConnectedID;
                    RaisePropertyChanged(() => BTState);
                    RaisePropertyChanged(() => StatusVisible);

                    RebuildMenu();

					_deviceInitDone = true;
					RaisePropertyChanged(() => MenuVisible);
                    break;

                case StatusTypes.CommError:

					// CancelText is the retry label, so retry reaches ExitComError as false and
					// attaches again; OK passes true and disconnects the page.
					ConfirmConfig config = new ConfirmConfig()
					{
						Title = TextResource.CommunicationErrorID,
						CancelText = TextResource.CommunicationErrorRetryID,
						OkText = TextResource.OkID,
						Message = TextResource.CommunicationErrorTextID,
						OnAction = confirm => ExitComError(confirm)
					};
					UserDialogs.Instance.Confirm(config);

                    break;

                // Detaches, then clears the item list in place and drops the menu, so the view
                // ends empty with init marked done.
                case StatusTypes.KillMe:

					DetachFromDevice();

					// clear the menu
					_menuItems.Clear();
					RaisePropertyChanged(() => MenuText);
					RaisePropertyChanged(() => MenuItems);
                    RaisePropertyChanged(() => BackVisible);
                    CurrentMenu = null;
					_deviceInitDone = true;
					RaisePropertyChanged(() => MenuVisible);
					break;

				// Passes the status text to the engine with an '&' prefix through SetStoragePath,
				// then sends command 23.
				case StatusTypes.OnErrorComLayer:
					// set storage path
					string errorPath = "&" + strStatus;
					App.FF.Service.SetStoragePath(errorPath);
                    MenuControl.Command(23);
					break;

                case StatusTypes.OnErrorMsg:
                    UserDialogs.Instance.Alert(strStatus, "Communication Error");
                    break;
            }
		}

		/// <summary>
		/// False reattaches through AttachToDevice. True marks the page not connected, rebuilds it
		/// without items, and clears the device name, tag, DD and status text.
		/// </summary>
		private void ExitComError(bool exit)
		{
			// try to reconnect
			if (exit == false)
			{
				AttachToDevice();
			}
			else
			{
				App.ConnectionState = false;
				RaisePropertyChanged(() => StatusVisible);
				_connectionStatus = TextResource.NotConnectedID;
				RaisePropertyChanged(() => BTState);

				RebuildMenu();

				_deviceInitDone = true;
				RaisePropertyChanged(()=>MenuVisible);

                // dynamically update document and device name
                App.FF.Tag = "";
                App.FF.DD = "";
                App.FF.DeviceName = "";

                RaisePropertyChanged(() => Tag);
                RaisePropertyChanged(() => DD);
                RaisePropertyChanged(() => DeviceName);

                StatusText = string.Empty;
                StatusBackgroundColor = Color.Transparent;
                RaisePropertyChanged(() => StatusText);
                RaisePropertyChanged(() => StatusBackgroundColor);

            }
		}

		/// <summary>
		/// Teardown runs only for states other than "Connected" and only while a control exists. It
		/// also removes this handler's own subscription, so later state changes are not handled
		/// here. BTState is raised in every case.
		/// </summary>
		private void BtStateChange(string state)
		{
			// shut everything down when I disconnect!
			if (state != "Connected")
			{


				if (MenuControl != null)
				{
					MenuControl = null;
					AttachedToDevice = false;
					App.ConnectionState = false;

					App.FF.Service.KillDeviceObject();

					MessagingCenter.Unsubscribe<IBluetoothService, string>(this, "BtStateChange");

					// The explorer page is deleted, and the view moves to the Bluetooth device
					// list only if that page was the one showing.
					HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.DeviceExplorer);

					if(HomePage.Instance.SelectedPage == HomePage.MenuPages.DeviceExplorer)        
						HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices);

				}
			}

			RaisePropertyChanged(() => BTState);

		}

		/// <summary>
		/// Runs on worker threads from several callers. It replaces _menuItems rather than clearing
		/// it, so bindings see the new list only after MenuItems is raised. Both paths reset the
		/// activity frame and hide the loading dialog.
		/// </summary>
		private void RebuildMenu()
		{
			if (CurrentMenu == null)
			{
				_menuItems = new ObservableCollection<BaseMenuItemViewModel>();
                _menuText = string.Empty;
                _blockName = string.Empty;
                RaisePropertyChanged(() => MenuText);
                RaisePropertyChanged(() => MenuItems);
                RaisePropertyChanged(() => BackVisible);

                _networkActivityImageIndex = 0;
                RaisePropertyChanged(() => ActivityImage);
                RaisePropertyChanged(() => BlockName);
                UserDialogs.Instance.HideLoading();
				return;
			}

            _menuItems = new ObservableCollection<BaseMenuItemViewModel>();
            // Items are created only while connected. Null engine items and items with no matching
            // view model are skipped, while the menu title is still set.
            if (App.ConnectionState)
            {


                for (int i = 0; i < CurrentMenu.ItemCount; i++)
                {
                    DaltaNor.FFcppEngine.IMenuItem menu = CurrentMenu.GetItemByIndex(i);
                    if (menu != null)
                    {
                        BaseMenuItemViewModel item = BaseMenuItemViewModel.CreateMenuItem(menu, this);

                        if (item != null)
                            _menuItems.Add(item);
                    }
                }
            }
			if (CurrentMenu.Label.Equals("Device Status"))
			{
				_menuText = TextResource.DeviceStatusTitleID;
			}
			else
			{
				// The title stays empty while not attached or when the label is empty; a label of
				// "Device Status" is shown as the localized title instead.
				_menuText = (string.IsNullOrEmpty(CurrentMenu?.Label) || AttachedToDevice == false) ? string.Empty : CurrentMenu.Label;
			}

			RaisePropertyChanged(() => MenuText);
			RaisePropertyChanged(() => MenuItems);
			RaisePropertyChanged(() => BackVisible);
			RaisePropertyChanged(() => BlockName);

			_networkActivityImageIndex = 0;
			RaisePropertyChanged(() => ActivityImage);
			UserDialogs.Instance.HideLoading();
		}

		private void NetworkActivity()
		{
			// Cycles the frame 0, 1, 2, 0: on the third message after 0 the index reaches 3 and
			// wraps.
			_networkActivityImageIndex++;
			if (_networkActivityImageIndex > 2)
				_networkActivityImageIndex = 0;

			RaisePropertyChanged(() => ActivityImage);
		}

		/// <summary>
		/// Handles dialog requests from a running method. Opcodes not listed here are ignored.
		/// </summary>
		public void MethodData(IMethodData data)
		{
			switch (data.Op)
			{
				case MethodDlgCodes.MethodDialog:
					// The data goes into a static field on MethodViewModel, which the method page
					// reads after navigation.
					MethodViewModel.methodData = data;
			
                    
                    UserDialogs.Instance.HideLoading();
					// call method page
					Task.Run(() => HomePage.Instance.SetDetailPageTask(HomePage.MenuPages.Method));
					break;

				case MethodDlgCodes.MessageBox:
					// display MessageBox
					UserDialogs.Instance.Alert(data.MessageBoxSting, data.Title);
					break;

				case MethodDlgCodes.EndDialog:
					// close dialog
					MethodViewModel.methodData = data;

                    UserDialogs.Instance.HideLoading();
					break;

				case MethodDlgCodes.MenuDialog:

					// Only the first menu dialog records the return menu, so nested dialogs still
					// return to the menu where the method began.
					if (OrigmenuID == 0)
						OrigmenuID = CurrentMenu.Id;

                    UserDialogs.Instance.HideLoading();

					bMenuDialogWasRun = true;
                    menuDlgDlgData = data;
					// record the low band of the item that is op the dialog when you open it!
					menuDialogItem = data.MenuItem;

					// call method page
					Task.Run(() => HomePage.Instance.SetDetailPageTask(HomePage.MenuPages.MenuDialog));
					break;

				
			}
		}

		/// <summary>
		/// Bound to StatusCommand; it sends command 22 to the menu control.
		/// </summary>
		private void DeviceStatus()
		{
			MenuControl.Command(22);

		}
		#endregion

		#region Executables

		/// <summary>
		/// Shows the saving dialog and sends command 6 on a worker thread without waiting for it.
		/// </summary>
		public void ExecuteConfigSave()
		{
			// show some animation
			UserDialogs.Instance.ShowLoading(TextResource.SavingConfigurationID);

            Task.Run(()=>MenuControl.Command(6));
        }

		/// <summary>
		/// Shows the loading dialog, then sends command 12, each on a worker thread in order.
		/// </summary>
		public async void ExecuteConfigWrite()
		{
			// show loading
			await Task.Run(() => UserDialogs.Instance.ShowLoading("Downloading Configuration..."));

			// tell the ff API to read in the file to the device
			await Task.Run(() => MenuControl.Command(12));

		}

		/// <summary>
		/// Modem type 3 connects over USB after an extra 1500 ms, giving 2000 ms before
		/// AttachToDevice. Type 1 builds a native device from the name and address, and other types
		/// look it up by address. AttachToDevice runs whether or not the connect succeeded.
		/// </summary>
		private async void ConnectToDevice(string name, string address)
		{
			// wait 0.5 seconds before attaching
			await Task.Delay(500);

			byte bModemType = Settings.Current.Get<byte>("ModemType", 0x00);

			if (bModemType == 3)
			{
				// the logic is already done, it was done in the modem chooser
				await Task.Delay(1500);
				App.USBPort.Service.Connect();

			}
			else
			{
				IBTDevice device;
				if (bModemType == 1)
					device = App.Bluetooth.Service.CreateNativeDevice(name, address, address);
				else
					device = App.Bluetooth.Service.Devices.SingleOrDefault(z => z.Address.Equals(address));

				if (device != null)
				{
					if (App.Bluetooth.Service.Connect(device))
					{
						device.Online = true;
						device.Connected = true;
						device.Paired = true;
					}
				}

				// wait 0.5 seconds before attaching
				await Task.Delay(500);

				device = null;
			} 

			AttachToDevice();
		}

		public void ExecuteNewMenu(uint id)
		{
			// Clears the WAO guard so a normal menu change is never blocked by it.
			_waoActive = false;
			UpdateMenu(id);
		}

		/// <summary>
		/// Returns false while another call is inside UpdateWaoMenu. Because that call is
		/// synchronous, the flag only blocks reentrant calls made during it.
		/// </summary>
		public bool ExecuteWaoMenu(uint id)
		{
			if (_waoActive)
				return false;

			_waoActive = true;
			UpdateWaoMenu(id);
			_waoActive = false;

			return true;
		}



		public void ExecuteMethod(uint id)
		{
			UserDialogs.Instance.ShowLoading(TextResource.StartingMethodID);

			// Records the current menu as the return target and clears the dialog flag before the
			// method starts. Results come back as HARTMethodData messages handled by MethodData.
			OrigmenuID = CurrentMenu.Id;
			bMenuDialogWasRun = false;

			// execute the active new menu item
			Task.Run(() => CurrentMenu.ExecuteMethod(id));
		}

		public void ExecuteEditDisplay(uint id)
		{
			UpdateMenu(id);
		}

		/// <summary>
		/// Opens a picker popup for item id. Ok and Cancel come back to PickerOk and PickerCancel,
		/// which close the popup.
		/// </summary>
		public async void DisplayPicker(List<string> items, uint index, string title, uint id)
		{
			var context = new PickerPopupViewModel
			{
				ID = id,
                OriginalValue = index,
				Items = items,
				Index = index,
				Title = title,
				OkAction = this.PickerOk,
				CancelAction = this.PickerCancel
			};
			var view = new PickerPopup(context);

			await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation, view);
		}

		private async void PickerOk(uint id, uint index)
		{
			await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation);

			// The id is looked up in the item list as it is when OK is pressed. If the menu was
			// rebuilt meanwhile, a missing id does nothing, and read-only items are not edited.
			var item = _menuItems.Where(z => z.ExternalId == id).SingleOrDefault();

			if (item != null && !item.IsReadOnly)
				await Task.Run(() => item?.PostEdit(index));
		}
			
		private async void PickerCancel()
		{
			// nothing special, just close it
			await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation);
		}

		/// <summary>
		/// Same flow as DisplayPicker, for a bit-enum value instead of an index.
		/// </summary>
		public async void DisplayBitEnum(ObservableCollection<EnumItemViewModel> items, uint value, string title, uint id)
		{
			var context = new EnumPopupViewModel
			{
				ID = id,
                OriginalValue = value,
				Items = items,
				Title = title,
				OkAction = this.BitEnumOk,
				CancelAction = this.BitEnumCancel
			};
			var view = new EnumPopup(context);

			await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation, view);
		}

		private async void BitEnumOk(uint id, uint value)
		{
			await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation);

			// The id is looked up in the current list, and read-only or missing items are skipped
			// before PostEdit runs on a worker thread.
			var item = _menuItems.Where(z => z.ExternalId == id).SingleOrDefault();

			if (item != null && !item.IsReadOnly)
				await Task.Run(() => item?.PostEdit(value));
		}

		private async void BitEnumCancel()
		{
			// nothing special, just close it
			await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Xamarin.Forms.Application.Current.MainPage.Navigation);
		}
		#endregion
		#endregion
	}
}
