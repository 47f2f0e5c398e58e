/*
 * Runs the app's master-detail shell. The constructor picks the first detail page from its
 * argument or from stored modem settings. Every switch made here goes through SetPage: it checks
 * licensing, deactivates the old page's view model, builds or reuses a page from the _pages cache,
 * and activates the new one. SelectedPage and CurrentPage hold the navigation state that SetPage,
 * Option and DeleteDetailPage read. Messaging-center messages from App toggle or close the menu,
 * and the back handler is subscribed only while the menu is open.
 */
using System;
using System.Threading.Tasks;
using DaltaNor.ViewModels;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Helpers;


using Acr.UserDialogs;

namespace DaltaNor.Views
{
    public partial class HomePage : MasterDetailPage
    {
        /// <summary>
        /// Static handle to the most recently constructed HomePage, so other code can reach it
        /// without a reference; constructing another HomePage replaces it.
        /// </summary>
        public static HomePage Instance;

        /// <summary>
        /// Reference time for ioTimeout, which waits until sixty seconds past this moment.
        /// </summary>
        private static DateTime StartingTime;

        /// <summary>
        /// Shows Licensing, Purchase, Eula or DDLibrary directly when asked; any other argument,
        /// None included, falls through to the modem-based choice.
        /// </summary>
        public HomePage(MenuPages page = MenuPages.None)
        {
            Instance = this;
            // With swipe gestures off, the menu opens only through IsPresented, which Option sets
            // when an OptionPressed message arrives.
            IsGestureEnabled = false;

            
            IsPresentedChanged += OnIsPresentedChanged;
            // This subscription lasts for the page's lifetime, unlike BackPressed, which follows
            // the menu's open state.
            MessagingCenter.Subscribe<App>(this, "OptionPressed", OnOptionPressed);
            Master = new HomeMenuPage();

            if (page == MenuPages.Licensing)
            {
                SetDetailPage(MenuPages.Licensing);
            }
            else if (page == MenuPages.Purchase)
            {
                SetDetailPage(MenuPages.Purchase);
            }
            else if (page == MenuPages.Eula)
            {
                SetDetailPage(MenuPages.Eula);
            }
            else if (page == MenuPages.DDLibrary)
            {
                SetDetailPage(MenuPages.DDLibrary);
}
else
            {
                byte s = 99;
                // When no ModemType is stored, classic mode (0) is assumed and saved, so later
                // reads such as the Android branch of SetPage find 0.
                if (Acr.Settings.Settings.Current.Contains("ModemType"))
                    s = Acr.Settings.Settings.Current.Get<byte>("ModemType", (byte)0);
                else
                {
                    App.Bluetooth.Service.IsBle = false;
                    s = (byte)0;
                    Acr.Settings.Settings.Current.Set<byte>("ModemType", s);
                }

                // Only the presence of the DefaultModem key is checked, not its value: present
                // opens LiveList, absent opens BluetoothDevices.
                if (Acr.Settings.Settings.Current.Contains("DefaultModem"))
                {
    SetDetailPage(MenuPages.LiveList);
}
else
                    SetDetailPage(MenuPages.BluetoothDevices);
            }
        }


        #region events

        private void ExitConform(bool exit)
        {
            // Starts ioTimeout on a thread-pool thread and returns without awaiting it.
            Task.Run(() => ioTimeout());
        }

        private void ioTimeout()
        {
            var nDlg = UserDialogs.Instance;

            String W = string.Format(TextResources.TextResource.WaitingForTimeoutID, DaltaNor.Style.StringResources.Wireless);
            nDlg.ShowLoading(W);

            Boolean waiting = true;

            // Spins without sleeping and recomputes the deadline on each pass. If StartingTime was
            // 12 seconds ago, the loop ends about 48 seconds later; if it was more than 60 seconds
            // ago, it ends on the first pass.
            while (waiting)
            {
                DateTime Ct = StartingTime.AddSeconds(60);
                if (DateTime.Now > Ct)
                    waiting = false;
            }
            // The loading dialog is hidden only after the loop ends, so it stays up for the whole
            // wait.
            nDlg.HideLoading();
        }

        void OnIsPresentedChanged(object sender, EventArgs eventArgs)
        {
            // Back presses reach this page only while the menu is open, so Back can close it; once
            // the menu is hidden the subscription is dropped.
            if (IsPresented)
            {
                MessagingCenter.Subscribe<App>(this, "BackPressed", OnBackPressed);
            }
            else
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            }
        }
        #endregion

        #region menu properties
        /// <summary>
        /// The page instance now in Detail, taken from _pages; SetPage deactivates its view model
        /// before switching away.
        /// </summary>
        public Page CurrentPage { get; set; }
        /// <summary>
        /// Starts as None, the enum's default, so the first SetPage for any real page is not
        /// treated as a repeat.
        /// </summary>
        public MenuPages SelectedPage { get; set; }
        #endregion


        #region Server

        private void OnOptionPressed(App s) => Option();

        private void OnBackPressed(App s) => Back();

        #endregion

        #region data can be use all page
        /// <summary>
        /// Starts empty rather than null, so readers can test its length without a null check.
        /// </summary>
        public string FileLocation { get; set; } = string.Empty;

        #endregion

        #region methods

        private void Back()
        {
            // Closing the menu also raises IsPresentedChanged, which unsubscribes BackPressed.
            IsPresented = false;
        }

        private void Option()
        {
            // The option message is ignored on the Method, ItemHelp and DocViewer pages, so the
            // menu cannot be opened from them.
            if (SelectedPage == MenuPages.Method || SelectedPage == MenuPages.ItemHelp || SelectedPage == MenuPages.DocViewer) return;

            IsPresented = !IsPresented;
        }

        /// <summary>
        /// Switches synchronously on the calling thread, whereas SetDetailPageTask marshals the
        /// switch to the main thread.
        /// </summary>
        public void SetDetailPage(MenuPages menuPage)
        {
            SetPage(menuPage);
        }

        public async Task SetDetailPageTask(MenuPages menuPage)
        {
            // Yields once so the caller resumes before the switch; the returned task completes
            // once SetPage is queued, not after it runs.
            await Task.Delay(1);

            Device.BeginInvokeOnMainThread(() => SetPage(menuPage));
        }

        public void DeleteDetailPage(MenuPages menuPage)
        {
            // Clearing the slot makes the next SetPage for this value build a fresh page;
            // CurrentPage and Detail keep the old instance if it is the one showing.
            int nPage = (int)menuPage;
            _pages[nPage] = null;
        }

        private void SetPage(MenuPages menuPage)
        {
            // Re-selecting the page already shown only closes the menu, so its view model is
            // neither deactivated nor reactivated.
            if (menuPage == SelectedPage)
            {
                IsPresented = false;
                return;
            }

            switch (menuPage)
            {
                // These five pages skip the licence check; every other page is refused while
                // App.strLicState is "Unlicensed".
                case MenuPages.Licensing:
                case MenuPages.WebView:
                case MenuPages.Eula:
                case MenuPages.EulaSamsung:
                case MenuPages.Purchase:
                    break;
                default:

                    var lic = DependencyService.Get<Licensing.ILicenseManager>();

                    if (App.strLicState == "Unlicensed")
                    {
                        // A refused page leaves SelectedPage, CurrentPage and the active view
                        // model unchanged and only closes the menu.
                        IsPresented = false;
                        return;
                    }
                    break;
            }

            // Deactivation happens only after the checks pass, so a refused switch leaves the
            // current page active.
            var currentBm = CurrentPage?.BindingContext as BaseMenuPageViewModel;
            currentBm?.Inactive();

            var backMethod = false;
            // Leaving the Method page is remembered so that the destination's view model is
            // refreshed at the end.
            backMethod = SelectedPage == MenuPages.Method;

            // The enum value indexes _pages directly; for example, Settings is 4 and uses slot 4.
            int nPage = (int)menuPage;


            // The Bluetooth page is rebuilt on every visit instead of being taken from the cache,
            // so it follows the current platform and ModemType.
            if (menuPage == MenuPages.BluetoothDevices)
            {
                switch (Device.OS)
                {
                    // iOS always gets the BLE page, and IsBle is left as it is.
                    case TargetPlatform.iOS:
                        _pages[nPage] = new Pages.BluetoothDevicesPage_BLE();

                        break;
                    case TargetPlatform.Android:
                        int nMode = 0;
                        if (Acr.Settings.Settings.Current.Contains("ModemType"))
                            nMode = Acr.Settings.Settings.Current.Get<byte>("ModemType", (byte)0);
                        else
                            nMode = 0;

                        // A ModemType of 1 selects the BLE page and sets IsBle; any other value,
                        // or no stored value, selects the classic page and clears IsBle.
                        if (nMode == 1)
                        {
                            App.Bluetooth.Service.IsBle = true;
                            _pages[nPage] = new Pages.BluetoothDevicesPage_BLE();
                        }
                        else
                        {
                            App.Bluetooth.Service.IsBle = false;
                            _pages[nPage] = new Pages.BluetoothDevicesPage_Classic();
                        }
                        break;
                    case TargetPlatform.Windows:
                    case TargetPlatform.Other:
                    case TargetPlatform.WinPhone:
                        // On these platforms the switch ends in an exception after the old view
                        // model has already been deactivated.
                        throw new NotSupportedException();
                }
            }

            // Other pages are created on first use and reused afterwards, keeping their state
            // between visits until DeleteDetailPage clears the slot.
            if (_pages[nPage] == null)
            {
                switch (menuPage)
                {
                    case MenuPages.DeviceExplorer:
                        _pages[nPage] = new Pages.DeviceExplorerPage();
                        break;
                    case MenuPages.DDLibrary:
                        _pages[nPage] = new Pages.DDLibraryPage();
                        break;
                    case MenuPages.Settings:
                        _pages[nPage] = new Pages.SettingsPage();
                        break;
                    case MenuPages.Document:
                        _pages[nPage] = new Pages.DocumentPage();
                        break;
                    case MenuPages.Licensing:
                        _pages[nPage] = new Pages.LicensingPage();
                        break;
                    case MenuPages.About:
                        _pages[nPage] = new Pages.AboutPage();
                        break;
                    case MenuPages.Method:
                        _pages[nPage] = new Pages.MethodPage();
                        break;
                    case MenuPages.ItemHelp:
                        _pages[nPage] = new Pages.ItemHelpPage();
                        break;
                    case MenuPages.DocViewer:
                        _pages[nPage] = new Pages.DocumentViewerPage();
                        break;
                    case MenuPages.Eula:
                        _pages[nPage] = new Pages.EulaPage();
                        break;
                    case MenuPages.WebView:
                        _pages[nPage] = new Pages.WebViewPage();
                        break;
                    case MenuPages.EulaSamsung:
                        _pages[nPage] = new Pages.EulaSamsungPage();
                        break;
                    case MenuPages.DDFileSelect:
                        _pages[nPage] = new Pages.DDFileSelectPage();
                        break;
                    case MenuPages.DDFileShow:
                        _pages[nPage] = new Pages.DDLibraryShowPage();
                        break;
                    case MenuPages.ConfigList:
                        _pages[nPage] = new Pages.ConfigListPage();
                        break;
                    case MenuPages.ConfigDetail:
                        _pages[nPage] = new Pages.ConfigDetailPage();
                        break;
                    case MenuPages.BrowseFileSelect:
                        _pages[nPage] = new Pages.BrowseFileSelectPage();
                        break;
                    case MenuPages.Locate:
                        _pages[nPage] = new Pages.LocatePage();
                        break;
                    case MenuPages.DDLicense:
                        _pages[nPage] = new Pages.DDLicensePage();
                        break;
                    case MenuPages.GatewayNetwork:
                        _pages[nPage] = new Pages.GatewayNetworkPage();
                        break;
                    case MenuPages.IPSetup:
                        _pages[nPage] = new Pages.IPSetupPage();
                        break;
                    case MenuPages.Purchase:
                        _pages[nPage] = new Pages.PurchasePage();
                        break;
                    case MenuPages.CalCheckList:
                        _pages[nPage] = new Pages.CalCheckListPage();
                        break;
                    case MenuPages.CalCheckDefine:
                        _pages[nPage] = new Pages.CalCheckDefinePage();
                        break;
                    case MenuPages.CalCheck:
                        _pages[nPage] = new Pages.CalCheckPage();
                        break;
                    case MenuPages.CalCheckDetail:
                        _pages[nPage] = new Pages.CalCheckDetailPage();
                        break;
                    case MenuPages.CalCheckView:
                        _pages[nPage] = new Pages.CalCheckViewPage();
                        break;

                    case MenuPages.USBDevices:
                        _pages[nPage] = new Pages.USBDevicesPage();
                        break;
                    case MenuPages.ProgramUpdate:
                        _pages[nPage] = new Pages.ProgramUpdatePage();
                        break;
                    case MenuPages.UserManagement:
                        _pages[nPage] = new Pages.UserPage();
                        break;
                    case MenuPages.UserList:
                        _pages[nPage] = new Pages.UserListPage();
                        break;
                    case MenuPages.Calibrator:
                        _pages[nPage] = new Pages.CalibratorPage();
                        break;
                    case MenuPages.Group:
                        _pages[nPage] = new Pages.GroupPage();
                        break;
                    case MenuPages.GroupAdmin:
                        _pages[nPage] = new Pages.GroupAdminPage();
                        break;
                    case MenuPages.SetupWizard:
                        _pages[nPage] = new Pages.SetupWizardPage();
                        break;
                    case MenuPages.MenuDialog:
                        _pages[nPage] = new Pages.MenuDialogPage();
                        break;
                    case MenuPages.MultiDrop:
                        _pages[nPage] = new Pages.MultiDropPage();
                        break;
                    case MenuPages.LiveList:
                        _pages[nPage] = new Pages.LiveListPage();
                        break;
                    case MenuPages.Details:
                        _pages[nPage] = new Pages.DetailsPage();
                        break;
                    case MenuPages.BlockStatus:
                        _pages[nPage] = new Pages.BlockStatusPage();
                        break;
                    case MenuPages.Signature:
                        _pages[nPage] = new Pages.SignaturePage();
                        break;
                    case MenuPages.CalCheckCalibrator:
                        _pages[nPage] = new Pages.CalCheckCalibratorPage();
                        break;
                    case MenuPages.CalCheckCalibratorDetail:
                        _pages[nPage] = new Pages.CalCheckCalibratorDetailPage();
                        break;
                    case MenuPages.CalCheckCalibratorDetailEdit:
                        _pages[nPage] = new Pages.CalCheckCalibratorEditDetailPage();
                        break;
                    default:
                        // Reached for None, whose slot is never filled, and for any enum value
                        // added without a case here.
                        throw new ArgumentOutOfRangeException(nameof(menuPage), menuPage, null);
                }
            }

            // The navigation state is updated before the new view model's Active runs.
            SelectedPage = menuPage;
            CurrentPage = _pages[nPage];

            var bm = CurrentPage.BindingContext as BaseMenuPageViewModel;
            bm?.Active();

            Detail = CurrentPage;
            IsPresented = false;

            // Refresh runs after the page is shown, and only when arriving from the Method page.
            if (backMethod)
                bm?.Refresh();
        }

        #endregion
    }

}
