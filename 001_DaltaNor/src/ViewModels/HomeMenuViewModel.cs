/*
 * Backs the side menu with one command per menu entry, an icon and text colour per entry, and
 * column widths for the menu layout. The constructor publishes itself through the static Instance,
 * which the base page view model's menu command uses to refresh the menu before opening it. Each
 * navigation command asks the home page to show a detail page and then calls Update. Update raises
 * change notifications so the bound icons and colours are re-read from the home page's selected
 * page and the device explorer's connection state. Exit asks for confirmation before shutting
 * down.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Models;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Views;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class HomeMenuViewModel:ViewModelBase
    {
        #region "Constructor"

        /// <summary>
        /// Set by each constructor call, so the most recently built menu view model is the one
        /// other code reaches; it stays null until one is built.
        /// </summary>
        public static HomeMenuViewModel Instance;

        private static Licensing.ILicenseManager _licenseManager;

        public string MenuTitle { get; set; } =  string.Empty;

        private string status = string.Empty;

        public HomeMenuViewModel()
        {
            Instance = this;
            // Each handler is wrapped once here; the handlers look up HomePage.Instance only when
            // invoked, not at construction.
            LiveListCommand = new Command(LiveList);
            BlockListCommand = new Command(BlockList);
            BluetoothDevicesCommand = new Command(BluetoothDevices);
            DeviceExplorerCommand = new Command(DeviceExplorer);
            DDLibraryCommand = new Command(DDLibrary);
            SettingsCommand = new Command(Settings);
            DocumentCommand = new Command(Document);
            DownloadCommand = new Command(Download);
            CalCheckCommand = new Command(CalCheck);
            LicensingCommand = new Command(Licensing);
            AboutCommand = new Command(About);
            ExitCommand = new Command(Exit);
            // Resolved through the Xamarin dependency service on each construction and kept in a
            // static field.
            _licenseManager = DependencyService.Get<Licensing.ILicenseManager>();
            // Falls back to an empty title when the resource string is null.
            MenuTitle = StringResources.Licensing ?? string.Empty;
        }


        #endregion

        #region "Properties"

        private string _deviceType;

        public string DeviceType
        {
            get { return _deviceType; }
        }

        public ImageSource BluetoothImage
        {
            // Index 0 of each image array is used when the entry's page is selected and index 1
            // otherwise. The getter dereferences HomePage.Instance, so that must be set before
            // bindings read it.
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.BluetoothDevices ? ImageSource.FromFile(ImageResources.BTImage[0]) : ImageSource.FromFile(ImageResources.BTImage[1]); }
        }

        public ImageSource LiveListImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.LiveList ? ImageSource.FromFile(ImageResources.LiveListImage[0]) : ImageSource.FromFile(ImageResources.LiveListImage[1]); }
        }

        private bool _bUSB;

        public ImageSource BlockListImage
        {
            // Always uses the unselected image, so Update has no need to raise a change for it.
            get { return ImageSource.FromFile(ImageResources.BlockListImage[1]); }
        }

        public ImageSource ExplorerImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.DeviceExplorer ?  ImageSource.FromFile(ImageResources.DeviceExplorerImage[0]) : ImageSource.FromFile(ImageResources.DeviceExplorerImage[1]); }
        }

        public ImageSource LibraryImage
        {
            get
            {
                // The library entry stays highlighted on any of its three pages: the library
                // itself, file selection and file display.
                return (HomePage.Instance.SelectedPage == HomePage.MenuPages.DDLibrary || HomePage.Instance.SelectedPage==HomePage.MenuPages.DDFileSelect || HomePage.Instance.SelectedPage==HomePage.MenuPages.DDFileShow) ? ImageSource.FromFile(ImageResources.DDImage[0]) : ImageSource.FromFile(ImageResources.DDImage[1]);
            }
        }

        public ImageSource SettingsImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.Settings ?  ImageSource.FromFile(ImageResources.SettingsImage[0]) : ImageSource.FromFile(ImageResources.SettingsImage[1]); }
        } 
        
        public ImageSource DocumentImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.Document ?  ImageSource.FromFile(ImageResources.DocumentImage[0]) : ImageSource.FromFile(ImageResources.DocumentImage[1]); }
        } 

        public ImageSource CalCheckImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.CalCheckList ? ImageSource.FromFile(ImageResources.CalCheckImage[0]) : ImageSource.FromFile(ImageResources.CalCheckImage[1]); }
        }

        public ImageSource DownloadImage
        {
            // Highlighted on both the configuration list and its detail page.
            get { return (HomePage.Instance.SelectedPage == HomePage.MenuPages.ConfigList || HomePage.Instance.SelectedPage == HomePage.MenuPages.ConfigDetail) ? ImageSource.FromFile(ImageResources.DownloadImage[0]) : ImageSource.FromFile(ImageResources.DownloadImage[1]); }
        }

        public ImageSource LicensingImage
        {
            // Highlighted on the licensing page and on the purchase page.
            get { return (HomePage.Instance.SelectedPage == HomePage.MenuPages.Licensing || HomePage.Instance.SelectedPage == HomePage.MenuPages.Purchase) ? ImageSource.FromFile(ImageResources.LicensingImage[0]) : ImageSource.FromFile(ImageResources.LicensingImage[1]); }                  
        }

        public ImageSource AboutImage
        {
            get { return HomePage.Instance.SelectedPage == HomePage.MenuPages.About  ? ImageSource.FromFile(ImageResources.AboutImage[0]) : ImageSource.FromFile(ImageResources.AboutImage[1]); }
        }

        public Color DocumentDeviceTextColor
        {
            // Greyed out unless the device explorer reports a device ready to document. These
            // colours mirror the checks that gate the Document, BlockList and DeviceExplorer
            // commands.
            get { return ReadyToDocument() ? ColorResources.MenuText : ColorResources.MenuDisabledText; }
        }

        public Color BlockListTextColor
        {
            get { return ConnectedToInstrument() ? ColorResources.MenuText : ColorResources.MenuDisabledText; }
        }

        public Color ExplorerTextColor
        {
            get { return ConnectedToInstrument() ? ColorResources.MenuText : ColorResources.MenuDisabledText; }
        }

        public Color LicenseTextColor
        {
            get { return ColorResources.MenuText; }
        }

        public GridLength Width1
        {
            // The four widths sum to 1 on both idioms, so they act as fractions of the row: tablet
            // 0.10+0.15+0.65+0.10, phone 0.05+0.13+0.80+0.02.
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.10, GridUnitType.Star) : new GridLength(0.05, GridUnitType.Star); }
        }

        public GridLength Width2
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.15, GridUnitType.Star) : new GridLength(0.13, GridUnitType.Star); }
        }

        public GridLength Width3
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.65, GridUnitType.Star) : new GridLength(0.80, GridUnitType.Star); }
        }

        public GridLength Width4
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.10, GridUnitType.Star) : new GridLength(0.02, GridUnitType.Star); }
        }

        #endregion

        #region "Commands"

        /// <summary>
        /// Some handlers take the command parameter and some ignore it; Xamarin's Command accepts
        /// either form.
        /// </summary>
        public ICommand LiveListCommand { get; private set; }
        public ICommand BlockListCommand { get; private set; }
        public ICommand BluetoothDevicesCommand { get; private set; }
        public ICommand DeviceExplorerCommand { get; private set; }
        public ICommand DDLibraryCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand DocumentCommand { get; private set; }
        public ICommand DownloadCommand { get; private set; }
        public ICommand CalCheckCommand { get; private set; }
        public ICommand LicensingCommand { get; private set; }
        public ICommand AboutCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// Raises change notifications for every image and colour that can vary with the selected
        /// page or the connection state. BlockListImage and LicenseTextColor are constant and left
        /// out. Call it after a page change so bindings fetch the new values.
        /// </summary>
        public void Update()
        {
            RaisePropertyChanged(()=> this.LiveListImage);
            RaisePropertyChanged(() => this.BluetoothImage);
            RaisePropertyChanged(() => this.ExplorerImage);
            RaisePropertyChanged(() => this.LibraryImage);
            RaisePropertyChanged(() => this.SettingsImage);
            RaisePropertyChanged(() => this.DocumentImage);
            RaisePropertyChanged(() => this.DownloadImage);
            RaisePropertyChanged(() => this.CalCheckImage);
            RaisePropertyChanged(() => this.LicensingImage);
            RaisePropertyChanged(() => this.AboutImage);
            RaisePropertyChanged(() => this.DocumentDeviceTextColor);
            RaisePropertyChanged(() => this.BlockListTextColor);
            RaisePropertyChanged(() => this.ExplorerTextColor);
        }

        private bool ReadyToDocument()
        {
            // Treats a missing device explorer view model as not ready, so the menu can render
            // before that view model exists.
            if (DeviceExplorerViewModel.Instance != null)
                return DeviceExplorerViewModel.Instance.DisplayDocumentDevice;
            else
                return false;
        }

        private bool ConnectedToInstrument()
        {
            // Uses the same null guard as ReadyToDocument and reports whether the explorer is
            // attached to a device.
            if (DeviceExplorerViewModel.Instance != null)
                return DeviceExplorerViewModel.Instance.AttachedToDevice;
            else
                return false;
        }

        private void LiveList()
        {
            var page = HomePage.Instance;
            // Navigates first and then calls Update, so the icons are recomputed after
            // SetDetailPage has run.
            page.SetDetailPage(HomePage.MenuPages.LiveList);
            Update();
        }

        private void BlockList()
        {
            // Does nothing when no instrument is attached. Otherwise it opens the device explorer
            // page and then asks that view model for its block menu. The connection check also
            // ensures DeviceExplorerViewModel.Instance is non-null for that call.
            if (ConnectedToInstrument())
            {
                var page = HomePage.Instance;
                page.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
                Update();
                DeviceExplorerViewModel.Instance.BlockMenu();
            }
        }

        private void BluetoothDevices(object obj)
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.BluetoothDevices);
            Update();
        }

        private void DeviceExplorer(object obj)
        {
            // Ignored unless an instrument is attached, matching the greyed ExplorerTextColor.
            if (ConnectedToInstrument())
            {
                var page = HomePage.Instance;
                page.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
                Update();
            }
        }

        private void DDLibrary(object obj)
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.DDLibrary);
            Update();
        }

        private void Settings(object obj)
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.Settings);
            Update();
        }

        private void Document()
        {
            // Ignored unless the explorer reports it is ready to document, matching
            // DocumentDeviceTextColor.
            if (ReadyToDocument())
            {
                var page = HomePage.Instance;
                page.SetDetailPage(HomePage.MenuPages.Document);
                Update();
            }
        }

        private void Download()
        {
            var page = HomePage.Instance;
            // The download entry opens the configuration list, one of the two pages that highlight
            // DownloadImage.
            page.SetDetailPage(HomePage.MenuPages.ConfigList);
            Update();
        }

        private void CalCheck()
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.CalCheckList);
            Update();
        }

        private void Licensing()
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.Licensing);
            Update();
        }

        private void About(object obj)
        {
            var page = HomePage.Instance;
            page.SetDetailPage(HomePage.MenuPages.About);
            Update();
        }
        
        private static void Exit()
        {
            // Shows a yes/no dialog whose title and message are formatted with the application
            // name; the answer is passed to ExitConform.
            Acr.UserDialogs.UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Title = string.Format(TextResource.ExitAppID, StringResources.Name),
                CancelText = TextResource.NoID,
                OkText = TextResource.YesID,
                Message = string.Format(TextResource.ExitAppTextID, StringResources.Name),
                OnAction = ExitConform

            });

        }

        private static void ExitConform(bool exit)
        {
            // A No answer leaves the app running; only Yes reaches the platform shutdown service.
            if (!exit) return;

            var nativeServices = DependencyService.Get<INativeServices>();
            nativeServices.Shutdown();

        }


        #endregion
    }
}
