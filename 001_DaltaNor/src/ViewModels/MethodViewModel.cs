/*
 * Drives a method dialog screen from a shared, static IMethodData. It shows the method's status,
 * its text message and at most one menu item, and it reports OK and Abort presses back by setting
 * a flag and calling MethodEvent with the dialog's UIId. Between Active and Inactive it listens on
 * MessagingCenter for the engine. Method-data messages replace the shared data and rebuild or
 * refresh the screen, while value and struct updates refresh the matching menu item. Picker and
 * bit-enum popups write their results into the menu item whose ExternalId matches.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using DaltaNor.FFcppEngine;
using DaltaNor.TextResources;
using DaltaNor.Views;
using DaltaNor.Views.Pages;
using Acr.UserDialogs;
namespace DaltaNor.ViewModels
{
    public class MethodViewModel : BaseMenuPageViewModel, IDeviceExplorerServices
    {
        #region Public static Properties
        /// <summary>
        /// Static, so it is shared by every instance and is readable from the static Abort. It
        /// stays null until the first dialog message arrives; the layout properties tolerate null,
        /// but the command handlers dereference it.
        /// </summary>
        public static IMethodData methodData;
 
		#endregion

        public MethodViewModel()
        {
			OkCommand = new Command(Ok);
			AbortCommand = new Command(Abort);
			HelpCommand = new Command(Help);
            _status = string.Empty;
			_textMessage = string.Empty;
        }

        #region Public	Properties
		public string Title => methodData?.Title ?? string.Empty;

		string _textMessage;
        public string TextMessage => _textMessage;

		ObservableCollection<BaseMenuItemViewModel> _menuItems = new ObservableCollection<BaseMenuItemViewModel>();
		public ObservableCollection<BaseMenuItemViewModel> MenuItems
		{
			get
			{
				return _menuItems;
			}
		}

		string _status;
		public string Status => _status;

		/// <summary>
		/// These five flags choose the button row. At most one is true for any Help/HasOK/HasAbort
		/// combination. Rows without Abort are covered only when Help is set and HasOK is true, so
		/// other combinations leave all five false.
		/// </summary>
		public bool LayoutAbortOkHelp => !string.IsNullOrEmpty(methodData?.Help) && methodData.HasOK && methodData.HasAbort;

		public bool LayoutAbortOk => string.IsNullOrEmpty(methodData?.Help) && methodData?.HasOK == true && methodData.HasAbort;

		public bool LayoutAbortHelp => !string.IsNullOrEmpty(methodData?.Help) && !methodData.HasOK && methodData.HasAbort;

		public bool LayoutAbort => string.IsNullOrEmpty(methodData?.Help) && methodData?.HasOK == false && methodData.HasAbort;

		public bool LayoutHelpOk => !string.IsNullOrEmpty(methodData?.Help) && methodData.HasOK && !methodData.HasAbort;

		public override GridLength MainBodyHeight =>  Device.Idiom == TargetIdiom.Tablet ? new GridLength(.35,GridUnitType.Star) : new GridLength(.38, GridUnitType.Star);
        /// <summary>
        /// MenuItems never holds more than one item, so this switches between two fixed sizes: 0.58
        /// star for an empty menu and 0.3 star when the menu item is shown.
        /// </summary>
        public GridLength TextBodyHeight => MenuItems.Count() == 0 ? new GridLength(0.58, GridUnitType.Star) : new GridLength(.3, GridUnitType.Star);
        public GridLength MenuBodyHeight => MenuItems.Count() == 0 ? new GridLength(0.1,GridUnitType.Star) : new GridLength(.38, GridUnitType.Star);

        public System.Windows.Input.ICommand OkCommand { get; private set; }
        public System.Windows.Input.ICommand AbortCommand { get; private set; }
        public System.Windows.Input.ICommand HelpCommand { get; private set; }
		#endregion

		#region Overrides
		public override void Active()
		{
			// Value and struct updates are handled the same way: both refresh whichever menu item
			// carries the given id.
			MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateValue",
                new Action<IFFcppEngine, uint>((sender, id) => UpdateValue(id)));
			MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct",
                new Action<IFFcppEngine, uint>((sender, id) => UpdateValue(id)));
			MessagingCenter.Subscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData",
                new Action<IFFcppEngine, IMethodData>((sender, data) => MethodData(data)));
            // Rebuilds from whatever methodData already holds, because messages sent while the
            // view was inactive were not received.
            RebuildScreen();
		}

        public override void Inactive()
		{
            MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateValue");
			MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct");
			MessagingCenter.Unsubscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData");
		}
		#endregion
        #region Command Methods
        void Ok()
        {
            // The exit path is taken only when the displayed status is exactly this text. Any
            // other status reports the press to the engine as Next.
            if (_status == "Press OK to exit Method.")
            {
                // EndMethod runs off the UI thread; it waits 100 ms and then marshals the page
                // switch onto the main thread.
                Task.Run(() => EndMethod());
            }
            else
            {
            	methodData.NextPressed = true;
                methodData.MethodEvent(methodData.UIId);
            }
        }

        /// <summary>
        /// Throws if no method data has arrived yet, since methodData is dereferenced directly.
        /// </summary>
        static void Abort()
        {
        	methodData.AbortPressed = true;
            methodData.MethodEvent(methodData.UIId);
        }

        void Help()
        {
			ItemHelpViewModel.label = methodData.Title;
			ItemHelpViewModel.description = methodData.Help;
            // Stores the currently selected page as ReturnTo before switching to the item help
            // page.
            ItemHelpViewModel.ReturnTo = HomePage.Instance.SelectedPage;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ItemHelp);
        }
        #endregion

        #region Screen and Method Data Methods
        /// <summary>
        /// Used for MethodUpdate; it raises a change only for TextMessage and leaves the status,
        /// menu and layout bindings untouched.
        /// </summary>
        void UpdateScreen()
		{
			RaisePropertyChanged(()=>TextMessage);
		}

		void RebuildScreen()
        {
			// Until a method has asked for a dialog there is nothing to show.
			if (methodData == null)
				return;
			// Known engine status strings are mapped to localized resources, checked in order. For
			// example, "Method Aborting... Press OK to continue." fails the exact Equals on
			// "Method Aborting..." and matches the third test. An unknown status is shown as is,
			// and a null status keeps the previous one.
			if (methodData.Status != null)
			{
				if (methodData.Status.Contains("Press OK button to continue method"))
				{
                    _status = TextResource.Method_Status_IDS_METHOD_STATUS_NEXT;
				}
				else if (methodData.Status.Equals("Method Aborting..."))
				{
                    _status = TextResource.Method_Status_IDS_METH_ABORTING;
				}
				else if (methodData.Status.Contains("Method Aborting... Press OK to continue."))
				{
                    _status = TextResource.Method_Status_IDS_METH_ABORTING_OK;
				}
				else if(methodData.Status.Contains("Method execution in progress..."))
				{
					_status = TextResource.Method_Status_IDS_METHOD_IN_PROGRESS;
				}
                else _status = methodData.Status;
			}

			// A null message keeps the previous text; only the response-code abort text is
			// replaced by a resource.
			if (methodData.TextMessage != null)
			{
				if (methodData.TextMessage.Contains("Aborting method due to response code or device status"))
				{
                    _textMessage = TextResource.Method_Status_M_METHOD_RC_ABORT;
				}
                else _textMessage = methodData.TextMessage;
            }

			RaisePropertyChanged(() => Status);
			RaisePropertyChanged(() => Title);
			// A new collection is created rather than the old one cleared, so the MenuItems
			// notification below is what lets the view bind to the new list.
			_menuItems = new ObservableCollection<BaseMenuItemViewModel>();
			if (methodData.IsMenuItemGood)
			{
				// CreateMenuItem can return null, in which case the menu stays empty and the text
				// body takes the larger height.
				var menuItem = BaseMenuItemViewModel.CreateMenuItem(methodData.MenuItem, this);
				if (menuItem != null)
					_menuItems.Add(menuItem);
			}
			RaisePropertyChanged(() => MenuItems);
			RaisePropertyChanged(() => TextBodyHeight);
			RaisePropertyChanged(() => MenuBodyHeight);
			RaisePropertyChanged(() => TextMessage);
			RaisePropertyChanged(() => LayoutAbortOkHelp);
			RaisePropertyChanged(() => LayoutAbortOk);
			RaisePropertyChanged(() => LayoutAbortHelp);
			RaisePropertyChanged(() => LayoutAbort);
			RaisePropertyChanged(() => LayoutHelpOk);
		}

		void UpdateValue(uint id)
		{
			// Returns null when no item has this id, so the update is then ignored.
			var menuItem = _menuItems.SingleOrDefault(z => z.ExternalId == id);
			menuItem?.Refresh();
		}

		void MethodData(IMethodData data)
        {
			// Both dialog ops store the data and rebuild everything, while MethodUpdate stores it
			// and refreshes only the text. MessageBox shows an alert without touching methodData,
			// MenuDialog is handed to DeviceExplorerViewModel, and any other op is ignored.
			switch (data.Op)
			{
				case MethodDlgCodes.EndDialog:
					methodData = data;
					RebuildScreen();
					break;
				case MethodDlgCodes.MethodDialog:
					methodData = data;
					RebuildScreen();
					break;
				case MethodDlgCodes.MethodUpdate:
					methodData = data;
					UpdateScreen();
					break;
				case MethodDlgCodes.MessageBox:
                    UserDialogs.Instance.Alert(data.MessageBoxSting, data.Title);
					break;
				case MethodDlgCodes.MenuDialog:
                    DeviceExplorerViewModel.Instance.MethodData(data);
					break;
			}
		}
		async void EndMethod()
		{
			await Task.Delay(100);
            Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer));
        }
		#endregion

		#region IFFcppEngine equivalants
		/// <summary>
		/// Menu navigation members of the interface are not offered here: CurrentMenu is null and
		/// the execute methods throw NotSupportedException.
		/// </summary>
		public IScreenMenu CurrentMenu => null;

        public void ExecuteNewMenu(uint id)
        {
            throw new NotSupportedException();
        }
        
		public bool ExecuteWaoMenu(uint id)
        {
            throw new NotSupportedException();
        }
        
		public void ExecuteMethod(uint id)
        {
            throw new NotSupportedException();
        }
        
		public void ExecuteEditDisplay(uint id)
        {
            throw new NotSupportedException();
        }

		// Enum picker for Method Menus
		public async void DisplayPicker(List<string> items, uint index, string title, uint id)
		{
            // Only an empty title falls back to the resource text; a null title is passed through.
            if (title == "") title = TextResource.MethodSelectID;

            // Index and OriginalValue both start at the incoming index, so the picker opens on the
            // current choice.
            var vm = new PickerPopupViewModel
            {
                ID = id,
                OriginalValue = index,
				Items = items,
				Index = index,
				Title = title,
				OkAction = PickerOk,
				CancelAction = () => PickerCancel()
			};

			var popup = new PickerPopup(vm);
			await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
		}

		async void PickerOk(uint id, uint index)
		{
			// The popup is closed before the menu item is updated.
			await Application.Current.MainPage.Navigation.PopPopupAsync();
			var menuItem = _menuItems.SingleOrDefault(z => z.ExternalId == id);
			// The chosen position is turned into the enum's value through EnumItem, so Val holds
			// that value and not the list index.
			menuItem.Val = menuItem.MenuItem.EnumItem((int)index).Value;
        }

		async void PickerCancel()
		{
			await Application.Current.MainPage.Navigation.PopPopupAsync();
		}

		// Bit Enum for Method Menus
		public async void DisplayBitEnum(ObservableCollection<EnumItemViewModel> items, uint value, string title, uint id)
		{
			var vm = new EnumPopupViewModel
			{
                ID = id,
                OriginalValue = value,
				Items = items,
				Title = title,
				OkAction = BitEnumOk,
				CancelAction = () => BitEnumCancel()
			};
			var popup = new EnumPopup(vm);
			await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
		}

		async void BitEnumOk(uint id, uint value)
		{
			await Application.Current.MainPage.Navigation.PopPopupAsync();
			var menuItem = _menuItems.SingleOrDefault(z => z.ExternalId == id);
			// Unlike the picker, the bit-enum result is already the combined value and is assigned
			// unchanged.
			menuItem.Val = value;
		}

		async void BitEnumCancel()
		{
			await Application.Current.MainPage.Navigation.PopPopupAsync();
		}
		#endregion
    }
}
