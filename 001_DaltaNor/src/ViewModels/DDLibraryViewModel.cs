/*
 * Drives the page that shows where the DD library sits on the device, which revision is installed
 * and whether a newer one can be installed. The constructor resolves the library folder from
 * settings. Active reads the local revision through GetDDLibraryRev, asks the native service for
 * the server revision and the license's remaining entitlement, and stores one action for the
 * install button in BtnFunction, which LibraryInstall later carries out. InstallTask extracts a
 * zip streamed from the network, while the download function waits for messages from a background
 * download and then extracts the saved archive in unZip. libraryPath, the library-found and
 * SD-card flags, and the status and progress properties are shared by all of these, and explicit
 * RaisePropertyChanged calls push them to the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using FormsBackgrounding.Messages;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Acr.IO;
using Plugin.Messaging;
using FormsBackgrounding;
using DaltaNor.TextResources;
using DaltaNor.Style;
using DaltaNor.DependencyObjects;
using DaltaNor.Licensing;
using Xamarin.Forms;
using Acr.UserDialogs;
using Acr.Settings;
using DaltaNor.Views;
using Acr.DeviceInfo;
using FFMenu;


namespace DaltaNor.ViewModels
{
    public class DDLibraryViewModel : BaseMenuPageViewModel
    {
        #region Variables

        /// <summary>
        /// Label of the optional function button, set by GetDDLibraryRev; DDFunction compares this
        /// text against resource strings to decide what the button does.
        /// </summary>
        string _ddFunctionText = string.Empty;

        /// <summary>
        /// Folder that holds the library. It is resolved in the constructor and replaced by
        /// LibChange or DDFunction, which also save it under the "DDLibraryPath" setting.
        /// </summary>
        string libraryPath;

        /// <summary>
        /// Starts true, so the buttons look enabled until GetDDLibraryRev first looks for the
        /// revision file and corrects it.
        /// </summary>
        bool _ddLibraryFound = true;
        bool _ddFunctionVisible = false;

        /// <summary>
        /// True when libraryPath equals the SD card path plus the library directory; it blocks
        /// adding files and flips the SD card button text.
        /// </summary>
        bool _onSDCard = false;

        /// <summary>
        /// Set only in Active, from whether the file service reports a non-empty SD card path.
        /// </summary>
        bool _sdCardVisible = false;
        public bool SDCardVisible => _sdCardVisible;

        /// <summary>
        /// Actions the install button can take: Active picks one, and LibraryInstall runs it. None
        /// makes the button do nothing.
        /// </summary>
        public enum CmdFunctions
        {
            None,
            Install,
            Purchase,
            Contact,
            Retry
        }
        CmdFunctions BtnFunction;

        
        #endregion
        public override GridLength MainBodyHeight => new GridLength(0.73, GridUnitType.Star);
        public string SDCardText { get; set; } = string.Empty;
        public string DDLibraryLocation { get; set; } = string.Empty;
        public string Status { get; set; }
        /// <summary>
        /// Each read calls GetDDLibraryRev, which re-reads the revision file and updates the found
        /// and function flags, so raising DDVersion also refreshes those flags whenever the view
        /// reads it again.
        /// </summary>
        public string DDVersion
        {
            get
            {
                return String.Format(TextResource.AboutPage_DDRevisionID, GetDDLibraryRev());
            }
        }

        public string DDUpdateVersion { get; set; }
        public string InstallBtnText { get; set; }

        public bool InstallVisible { get; set; }
        public bool StatusVisible { get; set; }
        public bool ProgressVisible { get; set; }
        public bool DDFunctionVisible => _ddFunctionVisible;

        /// <summary>
        /// These four derived values are only recomputed when their change events are raised, which
        /// GetDDLibraryRev and Active do after changing the flags.
        /// </summary>
        public Color ButtonTextColor => (_ddLibraryFound) ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
        public Color AddButtonTextColor => ((_ddLibraryFound) && (!_onSDCard)) ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;

        public bool ButtonEnabled => _ddLibraryFound;
        /// <summary>
        /// Adding files needs a library and is refused while the library is on the SD card.
        /// </summary>
        public bool AddButtonEnabled => ((_ddLibraryFound) && (!_onSDCard));

        public string DDFunctionText => _ddFunctionText;

        /// <summary>
        /// Fraction of work done. The extraction loops set it to compressed bytes seen divided by
        /// total size, and the download progress message sets it directly.
        /// </summary>
        public double ProgressValue { get; set;} = 0;

        #region Commands

        public ICommand BackCommand { get; private set; }
        public ICommand DDFileAddCommand { get; private set; }
        public ICommand ShowLibraryCommand { get; private set; }
        public ICommand DDFunctionCommand { get; private set; }
        public ICommand LibChangeCommand { get; private set; }
        public ICommand UpdatesCheckCommand { get; private set; }
        public ICommand LibraryInstallCommand { get; private set; }
        
#endregion

        /// <summary>
        /// The storage path is the one LibChange stored under "DDLibraryPath", else internal
        /// storage. Active() only reports whether that path matches the SD card.
        /// </summary>
        public DDLibraryViewModel()
        {
            // Each command is built from an Action with no CanExecute, so the handlers check the
            // enabled flags themselves.
            BackCommand = new Command(Back);
            DDFileAddCommand = new Command(AddFile);
            ShowLibraryCommand = new Command(ShowLibraryAsync);
            DDFunctionCommand = new Command(DDFunction);
            LibChangeCommand = new Command(LibChange);
            UpdatesCheckCommand = new Command(UpdatesCheck);
            LibraryInstallCommand = new Command(LibraryInstall);

            IFileServices iFileService = DependencyService.Get<IFileServices>();
            string path = iFileService.ExternalStoragePath;
            // The setting key is absent on first run, so the default is the external storage path
            // plus the library directory.
            libraryPath = Settings.Current.Get<string>("DDLibraryPath", path + StringResources.DDLibraryDirectory);
            // Hands the same folder to the menu service so that it reads the library from where
            // this page looks for it.
            App.FF.Service.SetStoragePath(libraryPath);
        }

        public override void Active()
        {
        
            // The subscription is removed in Inactive, Back, AddFile and ShowLibraryAsync before
            // leaving the page.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Back();
            });

            // An install or unzip still running has set ProgressVisible. Returning here keeps its
            // status and progress on screen instead of recomputing them.
            if (ProgressVisible)
            {// was unzipping in background.
                return;
            }

            DDLibraryLocation = libraryPath;
            RaisePropertyChanged(() => DDLibraryLocation);

            IFileServices iFileService = DependencyService.Get<IFileServices>();

            DDLibraryLocation = libraryPath;
            RaisePropertyChanged(() => DDLibraryLocation);

            string sdPath = iFileService.sdCardPath();
            // An empty path means no SD card, and the toggle button is hidden.
            if (sdPath != "")
            {//There is a SD card or any other external storage.  Make it selectable.
                _sdCardVisible = true;
                // The toggle text offers the opposite location: on the SD card it offers the
                // default, otherwise the SD card.
                if (sdPath + StringResources.DDLibraryDirectory == libraryPath)
                {//set to SD Card
                    SDCardText = TextResources.TextResource.DDLibraryPage_SetToDefaultID;
                    _onSDCard = true;
                }
                else
                {
                    SDCardText = TextResources.TextResource.DDLibraryPage_SetToSDCardID;
                    _onSDCard = false;
                }
            }
            else
            {
                _sdCardVisible = false;
            }
            ILicenseManager _licensemgr = DependencyService.Get<ILicenseManager>();

            Boolean BtnsEnabled = false;

            string licenseKey = string.Empty;
            BtnFunction = CmdFunctions.None;
            // FullNonExpiring and TimeLimited license states enable the update controls.
            // Unlicensed and any unknown state hide them.
            switch (App.strLicState)
            {
                case "FullNonExpiring":                    
                    BtnsEnabled = true;
                    break;

                case "TimeLimited":
                    BtnsEnabled = true;
                    if (licenseKey.Contains("0"))
                    {
                        BtnsEnabled = false;
                        if (licenseKey.Contains("10")) BtnsEnabled = true;
                    }
                    break;

                case "Unlicensed":
                    BtnsEnabled = false;
                    break;

                default:
                    BtnsEnabled = false;
                    break;

            }

            // Without an enabled license, every update-related label is cleared and hidden, and
            // BtnFunction stays None.
            if (!BtnsEnabled)
            {
                Status = string.Empty;
                DDUpdateVersion = string.Empty;
                InstallBtnText = string.Empty;
                InstallVisible = false;
                StatusVisible = false;
            }
            else
            {
                INativeServices iNative = DependencyService.Get<INativeServices>();
                // With no connection, the user is alerted and the server version is left empty,
                // which drops into the Retry branch below.
                if (!iNative.GetIsConnected())
                {
                    UserDialogs.Instance.Alert(TextResource.DDLibraryPage_NoInternetID, TextResource.DDLibraryErrorID, null);
                    DDUpdateVersion = "";
                }
                else
                {
                    DDUpdateVersion = iNative.GetDDLibraryVersion();
                }
                // An empty server version, whether from no network or from the service, turns the
                // button into Retry, and pressing it runs Active again.
                if (DDUpdateVersion == "")
                {
                    Status = TextResource.DDLibraryPage_UpdateUnknownID;
                    DDUpdateVersion = TextResource.DDLibraryPage_GetUpdateInfoID;
                    InstallBtnText = TextResource.DDLibraryPage_RetryID;

                    InstallVisible = true;
                    StatusVisible = true;
                    BtnFunction = CmdFunctions.Retry;
                }
                else
                {
                    // GetDDLibraryRev runs here before _ddLibraryFound is read further down, so
                    // that flag reflects the current folder. The two revisions are compared as
                    // plain strings: a local "12.3" against a server "12.4" shows the
                    // update-available state.
                    if (GetDDLibraryRev() == DDUpdateVersion)
                    {//No change
                        Status = TextResource.DDLibraryPage_LibraryUpToDateID;
                        InstallBtnText = string.Empty;
                        InstallVisible = false;
                        StatusVisible = true;
                    }
                    else
                    {//Changed
                        Status = TextResource.DDLibraryPage_LibraryUpdateAvailID;
                        InstallBtnText = TextResource.DDLibraryPage_InstallID;
                        InstallVisible = true;
                        StatusVisible = true;

                        string mySerial = String.Empty;
                        string myPassword = String.Empty;

                        // Stored license ID and password are trimmed, so a value of only spaces
                        // counts as no license and goes straight to Install.
                        if (Settings.Current.Contains("LicenseID"))
                            mySerial = Settings.Current.Get<string>("LicenseID"); ;

                        if (Settings.Current.Contains("Password"))
                            myPassword = Settings.Current.Get<string>("Password");

                        mySerial = mySerial.Trim();
                        myPassword = myPassword.Trim();

                        if (mySerial == "")
                        {
                            BtnFunction = CmdFunctions.Install;
                        }
                        else
                        {
                            // The remaining entitlement reported for this license decides the
                            // button: 255 selects Contact, 0 selects Purchase unless no library is
                            // installed yet, and any other value selects Install.
                            byte result = iNative.GetDDLibraryRemaining(mySerial, myPassword);
                            if (result == 255)
                            {// Contact DD Support.  Error OK
                                Status = TextResource.DDLibraryPage_ErrorContactID;
                                InstallBtnText = TextResource.DDLibraryPage_ContactID;
                                BtnFunction = CmdFunctions.Contact; //DD Support
                            }
                            else if (result == 0)
                            {// Purchase OK
                                // With no library on the device, an expired entitlement still gets
                                // Install, so a first library can be fetched.
                                if (!_ddLibraryFound) BtnFunction = CmdFunctions.Install;
                                else
                                {
                                    Status = TextResource.DDLibraryPage_UpdateExpiredID;
                                    InstallBtnText = TextResource.DDLibraryPage_PurchaseID;
                                    BtnFunction = CmdFunctions.Purchase;
                                }
                            }
                            else
                            {//Install OK
                                BtnFunction = CmdFunctions.Install;
                            }
                        }
                    }
                }
            }

            // Status, version and visibility are plain auto-properties that raise nothing
            // themselves, so every value set above is announced here in one batch.
            RaisePropertyChanged(() => SDCardVisible);
            RaisePropertyChanged(() => SDCardText);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => AddButtonTextColor);
            RaisePropertyChanged(() => AddButtonEnabled);

            // Clearing ProgressVisible here also re-arms the early return at the top for the next
            // activation.
            ProgressVisible = false;
            RaisePropertyChanged(() => ProgressVisible);
            RaisePropertyChanged(() => InstallVisible);
            RaisePropertyChanged(() => StatusVisible);
            RaisePropertyChanged(() => InstallBtnText);
            RaisePropertyChanged(() => DDUpdateVersion);
            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => DDVersion);
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Gets the DD Library Revision Number
        /// </summary>
        /// <returns></returns>
        private string GetDDLibraryRev()
        {
            // Besides returning the revision, this sets _ddLibraryFound and the function button
            // state, so any caller that reads those flags depends on it having run first.
            string rev = string.Empty;
            
            // libraryPath is the location chosen in the constructor or by LibChange.
            string filename = libraryPath + "/DD Library Rev.dvm";
            if (!FileSystem.Current.AppData.FileExists(filename))
            {//No DD library.
                rev = TextResources.TextResource.DDLibraryMissingID; 
                _ddLibraryFound = false;
                _ddFunctionVisible = false;
                RaisePropertyChanged(() => DDFunctionText);
                RaisePropertyChanged(() => DDFunctionVisible);
            }
            else
            {
                _ddLibraryFound = true;
                // The first line of the file is a header and the second is the revision. A file
                // with only one line makes rev null, and DDVersion then formats it as empty.
                StreamReader rfile = new StreamReader(FileSystem.Current.AppData.GetFile(filename).OpenRead());
                //read lines until the Rev ID
                rev = rfile.ReadLine();//  header line
                rev = rfile.ReadLine();//  revision
                rfile.Dispose();
                // Only the revision "Basic" shows the function button, labelled as a download,
                // which DDFunction then recognises by that same text.
                if (rev == "Basic")
                {
                    _ddFunctionVisible = true;
                    _ddFunctionText = TextResources.TextResource.DDLibraryPage_DownloadID;
                }
                else
                {
                    _ddFunctionVisible = false;
                    _ddFunctionText = string.Empty;
                }
                    RaisePropertyChanged(() => DDFunctionVisible);
                    RaisePropertyChanged(() => DDFunctionText);
            }
            // The found flag may have changed, so the enabled states and colours of both buttons
            // are announced again.
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => AddButtonTextColor);
            RaisePropertyChanged(() => AddButtonEnabled);
            return rev;
        }

        void DDFunction()
        {
            // The button label selects the action: the download label starts a background
            // download, and the default label moves the library path back to internal storage.
            if (_ddFunctionText == TextResource.DDLibraryPage_DownloadID)
            {
                Task.Run(() => DDwMsg());
            }
            else if (_ddFunctionText == TextResource.DDLibraryPage_DefaultID)
            {
                IFileServices iFileService = DependencyService.Get<IFileServices>();
                string path = iFileService.ExternalStoragePath;
                libraryPath = path + StringResources.DDLibraryDirectory;
                // The default path is saved and passed to the menu service the same way LibChange
                // does it, and DDVersion is raised so the revision is read from the new folder.
                Settings.Current.Set<string>("DDLibraryPath", libraryPath);
                App.FF.Service.SetStoragePath(libraryPath);
                RaisePropertyChanged(() => DDVersion);
                
            }
        }
        /// <summary>
        /// Runs on a worker thread. Both subscriptions must be in place before the download starts
        /// so that no progress or finish message is missed; unZip removes them again when the
        /// finish message arrives.
        /// </summary>
        private void DDwMsg()
        {
            MessagingCenter.Subscribe<DownloadProgressMessage>(this, "DownloadProgressMessage", message => UpdateDownloadProgess(message.Percentage));
            MessagingCenter.Subscribe<DownloadFinishedMessage, bool>(this, "DownloadFinishedMessage", (message, flag) => unZip(flag));
            INativeServices iNative = DependencyService.Get<INativeServices>();
            bool t = iNative.DownloadDDLibraryApp();
        }

        void Back()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
            
        }

        void AddFile()
        {
            // The command has no CanExecute, so the enabled state is checked here before leaving
            // for file selection.
            if (AddButtonEnabled)
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDFileSelect);
            }
        }

        void ShowLibraryAsync()
        {
            if (ButtonEnabled)
            {//don't want to come here with the button disabled and do anything
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                // The menu control is a static shared with DeviceExplorerViewModel. It is created
                // on first use, or rebuilt when no longer valid, and both paths abort if
                // SetLibraryPath fails.
                if (DeviceExplorerViewModel.MenuControl == null)
                {
                    if (!DeviceExplorerViewModel.SetLibraryPath())
                        return;

                    DeviceExplorerViewModel.SetDefaultLanguage();
                    DeviceExplorerViewModel.MenuControl = App.FF.Service.InitializeMenu((uint)FFDLLClasses.MenuType.idTypeMenuPic);
                }
                else
                {
                    if (!DeviceExplorerViewModel.MenuControl.IsValid)
                    {
                        if (!DeviceExplorerViewModel.SetLibraryPath())
                            return;
                        DeviceExplorerViewModel.SetDefaultLanguage();
                        DeviceExplorerViewModel.MenuControl = App.FF.Service.InitializeMenu((uint)FFDLLClasses.MenuType.idTypeMenuPic);
                    }
                }

                // The loading dialog and the menu command run on worker tasks, so this handler
                // returns right away.
                Task.Run(() => UserDialogs.Instance.ShowLoading("Reading library...", null));
                Task.Delay(200);

                Task.Run(() => DeviceExplorerViewModel.MenuControl.Command(8));
            }
        }


        void LibChange()
        {
            IFileServices iFileServices = DependencyService.Get<IFileServices>();
            string sdPath = iFileServices.sdCardPath();
            string targetPath = iFileServices.ExternalStoragePath;

            // Toggles between the two locations: a path on the SD card switches to the default
            // folder, and anything else switches to the SD card.
            if (sdPath + StringResources.DDLibraryDirectory == libraryPath)
            {//currently SD Card
                libraryPath = targetPath + StringResources.DDLibraryDirectory;
                _onSDCard = false;
                SDCardText = TextResources.TextResource.DDLibraryPage_SetToSDCardID;
            }
            else
            {
                libraryPath = sdPath + StringResources.DDLibraryDirectory;
                _onSDCard = true;
                SDCardText = TextResources.TextResource.DDLibraryPage_SetToDefaultID;
            }
            
            string checkFile = libraryPath + "/DD Library Rev.dvm";
            // The revision file decides which alert appears, but the new path is saved and applied
            // below either way.
            if (!iFileServices.FileExist(checkFile))
            {//No sd card or ths is not the library
                if (sdPath + StringResources.DDLibraryDirectory == libraryPath)
                {
                    UserDialogs.Instance.Alert(TextResources.TextResource.DDLibraryPage_MoveErrorSDID, TextResources.TextResource.DDLibraryErrorID, null);
                }
                else
                {
                    UserDialogs.Instance.Alert(TextResources.TextResource.DDLibraryPage_MoveErrorDefaultID, TextResources.TextResource.DDLibraryErrorID, null);
                }
            }
            else
            UserDialogs.Instance.Alert(TextResources.TextResource.DDLibraryPage_MoveOKID, TextResources.TextResource.DDLibraryID, null);
            Settings.Current.Set<string>("DDLibraryPath", libraryPath);
            App.FF.Service.SetStoragePath(libraryPath);
            RaisePropertyChanged(() => SDCardVisible);
            RaisePropertyChanged(() => SDCardText);
            RaisePropertyChanged(() => DDVersion);
            DDLibraryLocation = libraryPath;
            RaisePropertyChanged(() => DDLibraryLocation);
            // Re-reads the revision at the new location so the found flag and button states match
            // it.
            GetDDLibraryRev();
        }

        void UpdatesCheck()
        {
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ProgramUpdate);
        }

        void LibraryInstall()
        {
            // Runs the action that Active stored; None falls through every branch and does
            // nothing.
            if (BtnFunction == CmdFunctions.Install)
            {
                Task.Run(() => PreInstallTask());                
            }
            else if (BtnFunction == CmdFunctions.Purchase)
            {
                WebViewViewModel.Title = TextResource.DDLibraryPage_LibraryPurchaseEmailID;
                WebViewViewModel.Uri = "https://www.zenrotra.example/online_store/sw_up_1yr";
                // ReturnTo makes the web view come back to this page when it closes.
                WebViewViewModel.ReturnTo = HomePage.MenuPages.DDLibrary;
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.WebView);
            }
            else if (BtnFunction == CmdFunctions.Contact)
            {
                string mySerial = string.Empty;
                if (Settings.Current.Contains("LicenseID"))
                    mySerial = Settings.Current.Get<string>("LicenseID");
                // The email body is the license ID placed between two resource texts, and it is
                // sent to the support address from the resources.
                string noBodyCares = TextResource.DDLibraryPage_LicenseIDlID + mySerial + TextResource.DDLibraryPage_LicenseIDNotFoundlID;
                var email = CrossMessaging.Current.EmailMessenger;
                email.SendEmail(TextResource.AboutPage_EmailAddressID, TextResource.DDLibraryPage_DDLibrarySupportID, noBodyCares);
            }
            else if (BtnFunction == CmdFunctions.Retry)
            {
                // Retry re-runs the whole check, including the connection test and the server
                // version request.
                Active();
            }
        }

        /// <summary>
        /// Runs on a worker thread from LibraryInstall. When a library already exists, the user
        /// confirms overwriting it and ExitConform starts InstallTask; otherwise the install starts
        /// directly.
        /// </summary>
        private void PreInstallTask()
        {
            string checkFile = libraryPath + "/DD Library Rev.dvm";
            IFile rfile = FileSystem.Current.GetFile(checkFile);
            if (rfile.Exists)
            {//Library present, ask before overwriting it
                Stream filestream = rfile.OpenRead();
                byte[] bytes = new byte[rfile.Length];
                filestream.Read(bytes, 0, (int)rfile.Length);
                filestream.Dispose();
                string VerNum = string.Empty;
                // Each byte becomes one char, so the text is read byte for byte with no encoding;
                // removing the header line then leaves the revision for the prompt.
                VerNum = bytes.Aggregate(VerNum, (current, b) => current + (char)b); // Convert bytes to chars and append
                VerNum = VerNum.Replace("ZenroTra, Ltd - DD Library Revsion\r\n", "");
                ConfirmConfig myConfirm = new ConfirmConfig()
                {
                    Title = TextResource.DDLibraryPage_LibraryOverwriteID,
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,                    
                    Message = VerNum + TextResource.DDLibraryPage_LibraryOverwriteQuestID,
                    OnAction = ExitConform
                };
                Acr.UserDialogs.UserDialogs.Instance.Confirm(myConfirm);
            }
            else Task.Run(() => InstallTask());
        }

        /// <summary>
        /// Runs on a worker thread. It downloads the library as a zip stream and extracts it entry
        /// by entry under the external storage root, without a temporary file.
        /// </summary>
        private void InstallTask()
        {
            IFileServices iFileServices = DependencyService.Get<IFileServices>();
            string path = iFileServices.ExternalStoragePath;
            path += StringResources.DDLibraryDirectoryRoot;
            Status = TextResource.DDLibraryPage_InstallingID;
            RaisePropertyChanged(() => Status);
            ProgressVisible = true;
            InstallVisible = false;
            StatusVisible = true;

            RaisePropertyChanged(() => ProgressVisible);
            RaisePropertyChanged(() => InstallVisible);
            RaisePropertyChanged(() => StatusVisible);

            string mySerial = String.Empty;
            string myPassword = String.Empty;

            if (Settings.Current.Contains("LicenseID"))
                mySerial = Settings.Current.Get<string>("LicenseID"); ;

            if (Settings.Current.Contains("Password"))
                myPassword = Settings.Current.Get<string>("Password");

            mySerial = mySerial.Trim();
            myPassword = myPassword.Trim();

            INativeServices iNative = DependencyService.Get<INativeServices>();
            // Keeps the device awake during the download. The failure, extraction-error and
            // success branches below each switch this off again.
            iNative.DisableIdleTimer(true);
            
            // With no license ID, or no library installed yet, fixed demo credentials replace the
            // stored ones, so a first library can still be fetched.
            if ((mySerial == "") || (!_ddLibraryFound))
            {
                mySerial = "9999";
                myPassword = "DEMO";
            }
            string Error = String.Empty;
            // The license ID is passed as a query parameter of the download address.
            string url = "https://zenrotra.example/api/v2/ff/dd_library/download?license_id=" + mySerial;

            // Besides the stream, the call fills the Error string, which is then parsed as the
            // download size.
            Stream stream = iNative.OpenWebStream(url, ref Error);
            string DDLibDir = path;


            ZipInputStream zipStream = new ZipInputStream(stream);
            int filesize = Convert.ToInt32(Error);
            // A size under 1000 bytes is treated as a failed download, and nothing is extracted.
            if (filesize < 1000)
            {
                iNative.DisableIdleTimer(false);
                //Install Failed
                Status = TextResource.DDLibraryPage_ErrorContactID;
                RaisePropertyChanged(() => Status);
                ProgressVisible = false;
                RaisePropertyChanged(() => ProgressVisible);
                UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID, TextResource.DDLibraryErrorID, null);
            }
            else
            {
                long totalLength = 0;
                ZipEntry theEntry = zipStream.GetNextEntry();
                // One 4096-byte buffer is reused for copying every entry.
                byte[] data = new byte[4096];



                try
                {
                    while (theEntry != null)
                    {
                        // Progress is the compressed bytes counted so far divided by the download
                        // size, taken before the current entry is added. With a size of 200000 and
                        // 50000 bytes counted, it shows 0.25.
                        ProgressValue = (Convert.ToDouble(totalLength) / Convert.ToDouble(filesize));
                        RaisePropertyChanged(() => ProgressValue);
                        string targetFile = theEntry.Name;
                        // An entry whose name fails the check is passed over without writing
                        // anything.
                        if (!IsEntryInLibrary(targetFile))
                        {
                            theEntry = zipStream.GetNextEntry();
                            continue;
                        }
                        // IsEntryInLibrary has already limited the name to a relative path with no
                        // ".." part, so the combined path stays under DDLibDir.
                        string filePath = Path.Combine(DDLibDir, targetFile);
                        if (theEntry.IsDirectory)
                        {//Make all directories
                            // For a directory entry "Lib/Sub/", the combined path ends in a
                            // separator, so GetDirectoryName returns the directory itself,
                            // ".../Lib/Sub".
                            string directoryName = Path.GetDirectoryName(filePath);
                            if (directoryName.Length > 0)
                            {
                                IDirectory dir = FileSystem.Current.GetDirectory(directoryName);
                                if (!dir.Exists)
                                {
                                    dir.Create();
                                }
                            }
                        }
                        else
                        {//Write the files
                            IFile file = FileSystem.Current.GetFile(filePath);
                            totalLength += theEntry.CompressedSize;
                            // An entry is written when its file is missing, or when its name
                            // contains ".dct" or ".dvm". A file that already exists with any other
                            // name is left as it is, and the loop moves on to the next entry.
                            if (!((file.Exists) && (!theEntry.Name.Contains(".dct"))) || theEntry.Name.Contains(".dvm"))
                            {// Existing files are kept, except .dct and .dvm files
                                using (Stream zippedStream = file.Create())
                                {
                                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, zippedStream, data);
                                }
                            }
                        }
                        theEntry = zipStream.GetNextEntry();
                    }
                }
                catch (Exception e)
                {
                    // A failed extraction ends the install as a failed download does.
                    iNative.DisableIdleTimer(false);
                    Status = TextResource.DDLibraryPage_ErrorContactID;
                    RaisePropertyChanged(() => Status);
                    ProgressVisible = false;
                    RaisePropertyChanged(() => ProgressVisible);
                    UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID + e.ToString());
                    return;
                }
                Status = TextResource.DDLibraryPage_InstallCompleteID;
                RaisePropertyChanged(() => Status);
                ProgressVisible = false;
                RaisePropertyChanged(() => ProgressVisible);
                // Raising DDVersion can re-run GetDDLibraryRev and set _ddLibraryFound, so the
                // earlier value is saved first to tell whether this was a first install.
                bool libraryFoundBefore = _ddLibraryFound;
                RaisePropertyChanged(() => DDVersion);

                iNative.DisableIdleTimer(false);
                if (!libraryFoundBefore)
                {//no library previously, take them to FFPage
                    UserDialogs.Instance.Alert(TextResource.DDLibraryPage_InstallCompleteMsgID);
                    // This method runs on a worker thread, so navigation is sent to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>  HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices));                    
                }
            }

        }

        /// <summary>
        /// Receives the answer from the overwrite prompt; only a yes starts the install, on a
        /// worker thread.
        /// </summary>
        void ExitConform(bool exit)
        {
            if (exit)
            {
                Task.Run(() => InstallTask());
            }
        }        
        

        /// <summary>
        /// Rejects null or empty names, rooted paths, names with a colon and any name that has a
        /// ".." part split on either slash. For example, "lib/../x" is refused and "lib\a.dvm" is
        /// accepted.
        /// </summary>
        private static bool IsEntryInLibrary(string entryName)
        {
            if (string.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName) || entryName.Contains(":"))
                return false;
            string[] parts = entryName.Split('/', '\\');
            return !parts.Any(p => p == "..");
        }

        /// <summary>
        /// Handler for download progress messages; it sets the same ProgressValue that the
        /// extraction loops use.
        /// </summary>
        void UpdateDownloadProgess(double dvalue)
        {
            ProgressValue = dvalue;
            RaisePropertyChanged(() => ProgressValue);
        }
        /// <summary>
        /// Runs when the background download reports that it has finished, with the flag telling
        /// whether it succeeded. Both subscriptions are removed first, so a later download
        /// subscribes afresh.
        /// </summary>
        void unZip(bool flag)
        {
            MessagingCenter.Unsubscribe<DownloadFinishedMessage, bool>(this, "DownloadFinishedMessage");
            MessagingCenter.Unsubscribe<DownloadProgressMessage>(this, "DownloadProgressMessage");
            IFileServices iFileServices = DependencyService.Get<IFileServices>();
            INativeServices iNative = DependencyService.Get<INativeServices>();

            string path = iFileServices.ExternalStoragePath;
            // Unlike InstallTask, this extracts into a fixed subfolder of external storage, not
            // the DDLibraryDirectoryRoot location.
            path += "/ZenroTra/";
            Status = TextResource.DDLibraryPage_InstallingID;
            RaisePropertyChanged(() => Status);
            ProgressVisible = true;
            InstallVisible = false;
            StatusVisible = true;

            RaisePropertyChanged(() => ProgressVisible);
            RaisePropertyChanged(() => InstallVisible);
            RaisePropertyChanged(() => StatusVisible);

            // After a failed download nothing is extracted, so a leftover archive stays unused.
            if (!flag)
            {
                iNative.DisableIdleTimer(false);
                //Install Failed
                UserDialogs.Instance.Alert("Error downloading DD Library.  Try again");
                Status = TextResource.DDLibraryPage_DownloadErrorID;
                RaisePropertyChanged(() => Status);
                ProgressVisible = false;
                RaisePropertyChanged(() => ProgressVisible);
                return;
            }

            // The finished download is expected as DDLibrary.zip at the root of external storage.
            IFile file = FileSystem.Current.Public.GetFile(iFileServices.ExternalStoragePath + "/DDLibrary.zip");

            if (!file.Exists)
            {
                UserDialogs.Instance.Alert(TextResource.DDLibraryPage_ZipMissingID);
                Status = TextResource.DDLibraryPage_DownloadErrorID;
                RaisePropertyChanged(() => Status);
                ProgressVisible = false;
                RaisePropertyChanged(() => ProgressVisible);
            }
            else
            {//Unzip the file, overwriting existing files


                Stream fileStream = file.OpenRead();
                string DDLibDir = path;

                ZipInputStream zipStream = new ZipInputStream(fileStream);
                // Here the denominator for progress is the length of the zip file, not a size
                // reported by the server.
                long filesize = fileStream.Length;
                long totalLength = 0;
                ZipEntry theEntry = zipStream.GetNextEntry();
                byte[] data = new byte[4096];


                try
                {
                    while (theEntry != null)
                    {
                        ProgressValue = (Convert.ToDouble(totalLength) / Convert.ToDouble(filesize));
                        RaisePropertyChanged(() => ProgressValue);
                        string targetFile = theEntry.Name;
                        if (!IsEntryInLibrary(targetFile))
                        {
                            theEntry = zipStream.GetNextEntry();
                            continue;
                        }
                        string filePath = Path.Combine(DDLibDir, targetFile);
                        if (theEntry.IsDirectory)
                        {//Make all directories
                            string directoryName = Path.GetDirectoryName(filePath);
                            if (directoryName.Length > 0)
                            {
                                IDirectory dir = FileSystem.Current.GetDirectory(directoryName);
                                if (!dir.Exists)
                                {
                                    dir.Create();
                                }
                            }
                        }
                        else
                        {//Write the files
                            IFile file2 = FileSystem.Current.GetFile(filePath);
                            // Unlike InstallTask, every file entry that passes the name check is
                            // written, replacing any existing file.
                            totalLength += theEntry.CompressedSize;
                            {
                                using (Stream zippedStream = file2.Create())
                                {
                                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, zippedStream, data);
                                }
                            }
                        }
                        theEntry = zipStream.GetNextEntry();
                    }
                }
                catch (Exception e)
                {
                    // A failed extraction ends the install as a failed download does.
                    iNative.DisableIdleTimer(false);
                    Status = TextResource.DDLibraryPage_ErrorContactID;
                    RaisePropertyChanged(() => Status);
                    ProgressVisible = false;
                    RaisePropertyChanged(() => ProgressVisible);
                    UserDialogs.Instance.Alert(TextResource.DDLibraryPage_StreamErrorID + e.ToString());
                    return;
                }
                // The archive is deleted only after a full extraction; an error returns above and
                // leaves it in place.
                zipStream.Dispose();
                file.DeleteIfExists();
                Status = TextResource.DDLibraryPage_InstallCompleteID;
                RaisePropertyChanged(() => Status);
                ProgressVisible = false;
                RaisePropertyChanged(() => ProgressVisible);
                
                // The found flag is saved before DDVersion is raised, as in InstallTask, to detect
                // a first install.
                bool libraryFoundBefore = _ddLibraryFound;
                RaisePropertyChanged(() => DDVersion);
                
                iNative.DisableIdleTimer(false);

                if (!libraryFoundBefore)
                {//no library previously, take them to FFPage
                    UserDialogs.Instance.Alert(TextResource.DDLibraryPage_InstallCompleteMsgID);
                    // Navigation is sent to the main thread because this handler may run on
                    // another thread.
                    Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices));
                }
            }
        }
    }
}
