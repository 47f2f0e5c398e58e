/*
 * Builds and manages a list of saved device configurations that merges entries from a local record
 * file with the user's and group members' cloud records, and lets the user open, upload, download
 * or delete them. Active reads the "Cloud" setting and calls Update, which logs in through
 * INativeServices, lists cloud records, reads ConfigurationDataFF.txt under databasePath, merges
 * entries sharing a file name into one local-and-cloud entry and renumbers the rows. Manage mode,
 * toggled by Button1, turns row taps into transfer and delete actions, while Button2 opens bulk
 * operations through picker popups or confirm dialogs that finish by calling Update again. State
 * shared across calls includes the static Instance read by DirFile, tempItem carried from
 * DeleteConfig to its picker callback, and _userStatus set by Update or ConfigUpload and checked
 * by CloudDelete.
 */
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Input;
using Acr.UserDialogs;
using Acr.IO;
using Acr.Settings;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using System;
using Rg.Plugins.Popup.Extensions;
using DaltaNor.Style;
using DaltaNor.Views.Pages;
using DaltaNor.TextResources;
using DaltaNor.Views;


namespace DaltaNor.ViewModels
{
    /// <summary>
    /// Overrides Active and Inactive of BaseMenuPageViewModel to rebuild the list and to subscribe
    /// and unsubscribe the "BackPressed" message, so hardware back is handled only while this page
    /// is active.
    /// </summary>
    public class ConfigListViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Static so every list shares one instance of each icon; the nested DirFile reads
        /// _deleteImage, _uploadImage and _downloadImage directly for its row images.
        /// </summary>
        private static ImageSource _localandcloudImage = ImageSource.FromFile(ImageResources.LocalandCloud);
        private static ImageSource _deleteImage = ImageSource.FromFile(ImageResources.Delete);
        private static ImageSource _uploadImage = ImageSource.FromFile(ImageResources.Upload);
        private static ImageSource _downloadImage = ImageSource.FromFile(ImageResources.Download);
        /// <summary>
        /// Overwritten by each constructor call, so it refers to the most recently built instance;
        /// DirFile.DirectionImage reads bCloud through it.
        /// </summary>
        public static ConfigListViewModel Instance;
        //
        // Private properties
        //
        private ObservableCollection<DirFile> _items;
        /// <summary>
        /// Reset to null at the end of every Update and whenever a row is picked in manage mode.
        /// </summary>
        private DirFile _selectedItem;
        /// <summary>
        /// Record file folder: external storage path plus a fixed subfolder with a trailing slash,
        /// so file names such as "ConfigurationDataFF.txt" are appended directly; set here and
        /// again in UpdateDB.
        /// </summary>
        string databasePath;
        /// <summary>
        /// Set by LocalDelete to the device document directory where each configuration's .txt, .dc
        /// and .pdf files live.
        /// </summary>
        string filePath;
        private bool _manageMode;
        /// <summary>
        /// True only when the last user reply parsed with full_rights true; it gates listing of
        /// group members' records in Update and every CloudDelete call.
        /// </summary>
        private bool _userStatus;
        /// <summary>
        /// Mirrors the "Cloud" setting, refreshed on each Active; when false, Update lists local
        /// entries only and ConfigDownload and CloudDelete return false.
        /// </summary>
        private bool bCloud;
        /// <summary>
        /// Public and shared: DeleteConfig stores the entry here before opening the delete-option
        /// picker, and DeleteOptionPickerOk reads it back; bulk loops also overwrite it with
        /// per-entry copies.
        /// </summary>
        public DirFile tempItem;

        /// <summary>
        /// Sets up commands and the record folder path; bUpdateList starts true so the first Active
        /// builds the list, and the collection starts empty until then.
        /// </summary>
        public ConfigListViewModel()
        {
            _items = new ObservableCollection<DirFile>();
            Instance = this;
            BackCommand = new Command(Back);
            Button1Command = new Command(Button1);
            Button2Command = new Command(Button2);
            _manageMode = false;
            bUpdateList = true;
            bCloud = false;
            // GlobalInstance returns the shared platform service, whose ExternalStoragePath is the
            // root for both the record folder and the document directory.
            IFileServices files = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string externalPath = files.ExternalStoragePath;
            databasePath = externalPath + "/ZenroTra/";
            _selectedItem = null;
            RaisePropertyChanged(() => Items);
        }
        //
        // Public properties
        //
        public GridLength Width1
        {
            get
            {
                // Star widths for the five header columns; each idiom's set sums to 1.0, for
                // example tablet 0.05+0.25+0.30+0.25+0.15 and phone 0.06+0.2+0.35+0.24+0.15.
                // DirFile repeats the same values so row cells line up with the header.
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.06, GridUnitType.Star);
            }
        }
        public GridLength Width2
        {
            get
            {
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.25, GridUnitType.Star) : new GridLength(0.2, GridUnitType.Star);
            }
        }
        public GridLength Width3
        {
            get
            {
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.35, GridUnitType.Star);
            }
        }
        public GridLength Width4
        {
            get
            {
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.25, GridUnitType.Star) : new GridLength(0.24, GridUnitType.Star);
            }
        }
        public GridLength Width5
        {
            get
            {
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.15, GridUnitType.Star) : new GridLength(0.15, GridUnitType.Star);
            }
        }
        /// <summary>
        /// No setter: Update and Button1 clear and refill this same collection, so the bound list
        /// keeps one instance for the page's life.
        /// </summary>
        public ObservableCollection<DirFile> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Binding target for the tapped row; in manage mode a tap is discarded so it never
        /// navigates, otherwise the row's fields are copied into the detail view model.
        /// </summary>
        public DirFile Item
        {
            get { return _selectedItem; }
            set
            {
                if (_manageMode)
                {
                    _selectedItem = null;
                    return;
                }
                // The page is being left, so the back handler is dropped here rather than waiting
                // for Inactive.
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                _selectedItem = value;
                // Switches to the detail page first, then pushes the row's values into
                // ConfigDetailViewModel.Instance and raises change notices for the displayed ones.
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigDetail);

                ConfigDetailViewModel.Instance.Tag = _selectedItem.Tag;
                ConfigDetailViewModel.Instance.DeviceID = _selectedItem.DeviceID;
                ConfigDetailViewModel.Instance.DeviceType = _selectedItem.DeviceModel;
                ConfigDetailViewModel.Instance.Date = _selectedItem.Date;
                ConfigDetailViewModel.Instance.FileName = _selectedItem.FileName;
                ConfigDetailViewModel.Instance.Notes = _selectedItem.Notes;
                // Title line, for example Index "03", Tag "T1", Date "D" gives the ConfigID label
                // text followed by " 03: T1 (D)".
                ConfigDetailViewModel.Instance.CurrentConfig = TextResource.ConfigListPage_ConfigID + " " + _selectedItem.Index + ": " + _selectedItem.Tag + " (" + _selectedItem.Date + ")";
                ConfigDetailViewModel.Instance.Cloud = _selectedItem.Cloud;
                // CloudIndex is "0" for local-only rows and the cloud config_id otherwise, so the
                // detail page receives the id it needs for cloud actions.
                ConfigDetailViewModel.Instance.ConfigID = _selectedItem.CloudIndex;
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.Tag);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.DeviceID);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.DeviceType);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.Date);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.FileName);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.Notes);
                ConfigDetailViewModel.Instance.RaisePropertyChanged(() => ConfigDetailViewModel.Instance.CurrentConfig);
            }
        }

        public bool BackVisible { get; private set; }
        /// <summary>
        /// Fixed at true, so ButtonTextColor always resolves to the enabled text color.
        /// </summary>
        public bool ButtonEnabled { get { return true; } }
        public Color ButtonTextColor { get { return (ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText); } }
        public override GridLength MainBodyHeight
        {
            get
            {
                // Main body takes 0.8 of the star height on phones and 0.83 on tablets and other
                // idioms.
                return (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone) ? new GridLength(0.8, GridUnitType.Star) : new GridLength(0.83, GridUnitType.Star);
            }
        }
        public bool ManageMode
        {
            get { return _manageMode; }
        }
        /// <summary>
        /// Public so it can be cleared from outside before this page is shown again; Active reads
        /// it and then sets it back to true.
        /// </summary>
        public bool bUpdateList { get; set; }

        public string Button1Text
        {
            get
            {
                // Button1 toggles manage mode, so its label names the mode it will switch to.
                return (_manageMode) ? "Select" : "Manage";
            }
        }
        public string Button2Text
        {
            get
            {
                // In manage mode Button2 opens bulk operations; otherwise it navigates to the
                // browse page.
                return (_manageMode) ? "All" : "Browse";
            }
        }
        public string HeaderTxt
        {
            get
            {
                // The same column shows the row's location icon normally and the action icons in
                // manage mode; phones use shortened labels to fit the narrower column.
                if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) return (_manageMode) ? "Function" : "Location";
                else return (_manageMode) ? "Fcn" : "Loc";
            }
        }
        //
        // Commands
        //
        public ICommand BackCommand { get; private set; }
        public ICommand Button1Command { get; private set; }
        public ICommand Button2Command { get; private set; }
        /// <summary>
        /// Reached through DeleteCommand with the row's DirFile as parameter; it only acts in
        /// manage mode and asks for confirmation before DeleteConfig runs.
        /// </summary>
        private void OnDeleteClicked(object e) {
            DirFile item = e as DirFile;
            if (_manageMode)
            {
                ConfirmConfig dlog = new ConfirmConfig()
                {
                    Title = "Configuration Delete",
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,
                    Message = "Are you sure?",
                    OnAction = (exit) => ExitConform(exit, item)
                };
                UserDialogs.Instance.Confirm(dlog);
            }
        }
        /// <summary>
        /// Callback of the single-entry confirm dialog: Yes deletes the entry, No leaves everything
        /// untouched.
        /// </summary>
        private void ExitConform(bool exit, DirFile item)
        {
            if (!exit) return;
            DeleteConfig(item);
        }
        /// <summary>
        /// Callback of the delete-all dialog that Button2 shows when cloud is disabled; with cloud
        /// off Update lists only local entries, so each entry is removed with LocalDelete.
        /// </summary>
        private void ExitConformDelete(bool exit)
        {
            if (!exit) return;
            UserDialogs.Instance.ShowLoading("Deleting files...");

            // Works over a snapshot ordered by Index; _items itself is rebuilt only by the Update
            // call at the end.
            var templist = _items.OrderBy(o => o.Index).ToList();
            for (int i = 0; i < templist.Count; i++)
            {
                // Copies the entry as local-only with CloudIndex "0"; LocalDelete needs only the
                // FileName, and the true flag suppresses its per-file alert.
                tempItem = new DirFile("0", templist[i].Tag, templist[i].DeviceID, templist[i].DeviceModel, templist[i].Date, templist[i].FileName, templist[i].Notes, false, "0", true);
                LocalDelete(tempItem, true);
            }

            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.Alert("Deletes successful", "Configuration Management");
            Update();
        }
        /// <summary>
        /// Positions 0, 1 and 2 match the upload, download and delete branches of
        /// AllOptionPickerOk.
        /// </summary>
        readonly string[] _selectAllOptions = new string[] { "Upload All", "Download All", "Delete All" };
        /// <summary>
        /// Stays 0 in this class, so each picker that uses it opens on its first option.
        /// </summary>
        byte _allOption = 0;
        /// <summary>
        /// OK handler of the bulk-operation picker: closes the popup first, then branches on the
        /// chosen position.
        /// </summary>
        private async void AllOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);
            if (index == 0)
            {
                //
                // Check connection
                //
                INativeServices native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
                // Uploads need a connection; the check is made once here, and ConfigUpload repeats
                // it for each file.
                if (!native.GetIsConnected())
                {
                    UserDialogs.Instance.Alert("Cloud not available, Upload not possible", TextResource.ConfigListPage_ConfigErrorID);
                    return;
                }

                UserDialogs.Instance.ShowLoading("Uploading files...");
                List<DirFile> templist = _items.OrderBy(o => o.Index).ToList();
                bool ok = true;
                for (int i = 0; i < templist.Count; i++)
                {
                    // Only local-only entries are uploaded; for example with A local-only, B in
                    // both places and C cloud-only, Upload All sends only A.
                    if (templist[i].Local && !templist[i].Cloud)
                    {
                        tempItem = new DirFile("0", templist[i].Tag, templist[i].DeviceID, templist[i].DeviceModel, templist[i].Date, templist[i].FileName, templist[i].Notes, false, "0", true);
                        // suppressMsg true keeps ConfigUpload from alerting and rebuilding after
                        // each file; one Update runs at the end instead.
                        ok = await ConfigUpload(tempItem, true);
                        // Stops at the first failure; entries already uploaded stay in the cloud,
                        // and ConfigUpload has already shown the specific error.
                        if (!ok) break;
                    }
                }
                UserDialogs.Instance.HideLoading();
                if (ok) UserDialogs.Instance.Alert("Uploads successful", "Configuration Management");
                else UserDialogs.Instance.Alert("Uploads failed", "Configuration Management");
                // Rebuilds the list whether or not every upload succeeded, so the row icons show
                // what actually moved.
                Update();
            }
            else if (index == 1)
            {
                UserDialogs.Instance.ShowLoading("Downloading files...");
                List<DirFile> templist = _items.OrderBy(o => o.Index).ToList();
                bool ok = true;
                for (int i = 0; i < templist.Count; i++)
                {
                    // Only cloud-only entries are downloaded; in the A, B, C example above only C
                    // is fetched.
                    if (!templist[i].Local && templist[i].Cloud)
                    {
                        // Unlike the upload copy, this keeps the entry's CloudIndex because
                        // ConfigDownload fetches files by that record id.
                        tempItem = new DirFile("0", templist[i].Tag, templist[i].DeviceID, templist[i].DeviceModel, templist[i].Date, templist[i].FileName, templist[i].Notes, true, templist[i].CloudIndex, false);
                        // No connectivity check precedes this loop; ConfigDownload returns false
                        // when bCloud is off, which ends the loop with "Downloads failed".
                        ok = await ConfigDownload(tempItem, true);
                        if (!ok) break;
                    }
                }

                UserDialogs.Instance.HideLoading();
                if (ok) UserDialogs.Instance.Alert("Downloads successful", "Configuration Management");
                else UserDialogs.Instance.Alert("Downloads failed", "Configuration Management");
                Update();
            }
            else if (index == 2)
            {

                // Opens a second picker offering only Cloud Only and Local Only; its result goes
                // to DeleteAllOptionPickerOk.
                PickerPopupViewModel pppVM = new PickerPopupViewModel()
                {
                    ID = 0,
                    OriginalValue = _allOption,
                    Items = _deleteAllOptions.ToList(),
                    Index = _deleteOption,
                    Title = "Multiple Locations, Select Delete option",
                    OkAction = DeleteAllOptionPickerOk,
                    CancelAction = DeleteOptionPickerCancel
                };
                PickerPopup ppp = new PickerPopup(pppVM);
                await Application.Current.MainPage.Navigation.PushPopupAsync(ppp, true);
            }
        }
        /// <summary>
        /// Cancel only closes the popup; no list rebuild is needed because nothing changed.
        /// </summary>
        private async void AllOptionPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);
        }
        /// <summary>
        /// Positions 0, 1 and 2 map to the cloud, local and both cases in DeleteOptionPickerOk.
        /// </summary>
        readonly string[] _deleteOptions = new string[] { "Cloud Only", "Local Only", "Both" };
        /// <summary>
        /// Positions 0 and 1 map to the cloud and local branches of DeleteAllOptionPickerOk.
        /// </summary>
        readonly string[] _deleteAllOptions = new string[] { "Cloud Only", "Local Only" };
        byte _deleteOption = 0;
        /// <summary>
        /// Each read builds a new Command bound to OnDeleteClicked, and the empty setter discards
        /// any assignment.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(OnDeleteClicked);
            }
            private set
            {
            }
        }
        /// <summary>
        /// Row action in manage mode with cloud enabled: a cloud-only entry is downloaded, a
        /// local-only entry is uploaded, and an entry in both places does nothing. Outside manage
        /// mode the command does nothing. Each transfer runs unsuppressed, so it alerts and
        /// rebuilds the list itself.
        /// </summary>
        public ICommand FileCommand
        {
            get
            {
                return new Command( async (object e) => {
                    DirFile item = e as DirFile;
                    if (_manageMode)
                    {
                        if (item.Cloud && !item.Local)
                        {
                            if (bCloud) await ConfigDownload(item, false);
                        }
                        else if (item.Local && !item.Cloud)
                        {
                            if (bCloud) await ConfigUpload(item, false);
                        }
                    }
                } );
            }
            private set
            {
            }
        }

        //
        // Methods
        //
        // public options
        public override void Active()
        {
             // The setting is stored as a byte; when it is missing it counts as 0, and any
             // non-zero value turns cloud on.
             byte b;
            if (Settings.Current.Contains("Cloud")) b = Settings.Current.Get<byte>("Cloud");
            else b = 0;
            if (b == 0) bCloud = false;
            else bCloud = true;

            // bUpdateList is false only when the detail page's Back returns here. That one return
            // skips the rebuild and keeps the current list. The flag is then reset so later visits
            // rebuild.
            if (bUpdateList) Update();
            bUpdateList = true;
            // While this page is active the app-level back message returns to the device explorer;
            // Inactive, Back, Button2 and the Item setter remove the subscription again.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Back();
            });
        }
        /// <summary>
        /// Removes the back handler so a back press on another page does not run this page's Back.
        /// </summary>
        public override void Inactive() { 
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        /// <summary>
        /// Rebuilds _items from scratch: cloud records for the user, then records shared by group
        /// members when the user has full rights, then local records, then merges and renumbers. It
        /// is async void, so callers continue without waiting, and a loading overlay covers the
        /// screen until it finishes.
        /// </summary>
        async private void Update()
        {
            string S, DateS, LicenseID, LicensePW;
            string result;
            bool loginOk;
            
            bool localDBPresent;
            // Running row counter shared by all three sources; it also tells whether any cloud
            // entry was added before the local file check.
            int index = 0;

            INativeServices native;

            // loginOk stays false unless the user reply parses as user data. At the end, false
            // with cloud enabled is reported as a failed login.
            loginOk = false;
            // The old rows are dropped before any service call, so the list stays empty while the
            // new one is being built.
            _items.Clear();
            UserDialogs.Instance.ShowLoading("Generating list...");
            //
            // Get cloud storage access
            //
            native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
            bool isConnected = native.GetIsConnected();
            // Without a connection the cloud block is skipped entirely, and only local entries are
            // listed.
            if (bCloud && !isConnected) UserDialogs.Instance.Alert("Cloud not available, local files only", TextResource.ConfigListPage_ConfigErrorID);

            if (bCloud && isConnected)
            {
                
                LicenseID = string.Empty;
                LicensePW = string.Empty;
                if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
                if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");
                // A reply containing "license_id" is user data; any other reply is an error
                // message, and "0" means a generic login failure.
                Task<string> retVal = Task.Run(()=>native.GetUserAsync(LicenseID, LicensePW));
                result = await retVal;
                if (!result.Contains("license_id"))
                {
                    loginOk = false;
                    _userStatus = false;
                    if (result != "0") {
                        UserDialogs.Instance.Alert(result, TextResource.ConfigListPage_ConfigErrorID);
                    }
                    else {
                        UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.ConfigListPage_ConfigErrorID);
                    }
                }
                else
                {
                    loginOk = true;
                    var p = JsonConvert.DeserializeObject<UserData>(result);
                    // full_rights decides _userStatus, which later gates the group listing here
                    // and every cloud delete.
                    if (p.FullRights) _userStatus = true;
                    else _userStatus = false;
                }
                // Also fires after a failed login, because _userStatus was cleared above; the
                // user's own records are still requested below.
                if (!_userStatus)
                {
                    string msg = "Subscription Error, only showing configs for this user";
                    UserDialogs.Instance.Alert(msg, TextResource.ConfigListPage_ConfigErrorID);
                }
                // The final argument, the configuration record type, is passed to every cloud call
                // in this class.
                retVal = Task.Run(() => native.GetCloudFileListAsync(LicenseID, LicensePW, LicenseID, (byte)CloudFileType.configRecord));
                result = await retVal;
                // A reply without "license_id" is treated as an empty or failed list, and no cloud
                // rows are added.
                if (result.Contains("license_id"))
                {
                    //
                    // Add user cloud configs
                    //
                    var p = JsonConvert.DeserializeObject<List<CloudConfigs>>(result);
                    int j = 0;
                    for (int i = 0; i < p.Count; i++)
                    {
                        // Only records holding all three of txt, pdf and dc are listed; incomplete
                        // uploads are skipped.
                        if (p[i].FileTypes.Txt && p[i].FileTypes.Pdf && p[i].FileTypes.Dc)
                        {
                            // Keeps the text before the first space of the cloud date, for example
                            // "A B" becomes "A".
                            j = p[i].Date.IndexOf(' ');
                            DateS = p[i].Date.Substring(0, j);
                            // Row index is zero-padded to two digits, so 0 gives "00" and 7 gives
                            // "07"; cloud rows carry the record's config_id as CloudIndex and
                            // Local false.
                            _items.Add(new DirFile(index.ToString("D2"), p[i].Tag, p[i].DeviceID, p[i].Model, DateS, p[i].FileName, p[i].Notes, true, p[i].Id, false));
                            index++;
                        }
                    }
                }
                if (_userStatus)
                {
                    //
                    // Add any shared configs
                    //
                    retVal = Task.Run(() => native.GetGroupMembersAsync(LicenseID, LicensePW));
                    result = await retVal;
                    // Normalizes any reply without "license_id" to "0", so a failed member lookup
                    // adds nothing.
                    if (!result.Contains("license_id")) result = "0";
                    if (result != "0")
                    {
                        string friendID;
                        var q = JsonConvert.DeserializeObject<List<MembersDef>>(result);
                        for (int i = 0; i < q.Count; i++)
                        {
                            friendID = q[i].LicenseId;
                            // The user's own license appears among the members but was listed
                            // above, so it is skipped to avoid duplicate rows.
                            if (friendID != LicenseID)
                            {
                                // Uses the caller's credentials with the member's license as
                                // owner, so the member's records are listed from the caller's
                                // account.
                                retVal = Task.Run(() => native.GetCloudFileListAsync(LicenseID, LicensePW, friendID, (byte)CloudFileType.configRecord));
                                result = await retVal;
                                if (!result.Contains("license_id")) result = "0";
                            }
                            else result = "0";
                            if (result != "0")
                            {
                                //
                                //Add shared share configs
                                //
                                var p = JsonConvert.DeserializeObject<List<CloudConfigs>>(result);
                                int j = 0;
                                for (int l = 0; l < p.Count; l++)
                                {
                                    if (p[l].FileTypes.Txt && p[l].FileTypes.Pdf && p[l].FileTypes.Dc)
                                    {
                                        j = p[l].Date.IndexOf(' ');
                                        DateS = p[l].Date.Substring(0, j);
                                        _items.Add(new DirFile(index.ToString("D2"), p[l].Tag, p[l].DeviceID, p[l].Model, DateS, p[l].FileName, p[l].Notes, true, p[l].Id, false));
                                        index++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            localDBPresent = Acr.IO.FileSystem.Current.AppData.FileExists(databasePath + "ConfigurationDataFF.txt");
            // Neither a local record file nor any cloud row: shows the no-configurations alert and
            // returns, leaving the list empty.
            if (!localDBPresent && index == 0)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert(TextResource.ConfigListPage_NoConfigsID, TextResource.ConfigListPage_ConfigErrorID);
                return;
            }
            if (localDBPresent)
            {
                // The record file holds one JSON object per line, each after the first prefixed by
                // a comma, as ConfigDownload and UpdateDB write it. Wrapping the text in brackets
                // turns it into a JSON array, for example lines {A} and ,{B} become [{A},{B}].
                StreamReader sourceFile = new StreamReader(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFF.txt").OpenRead());
                S = sourceFile.ReadToEnd();
                S = S.Insert(0, "[");
                S = S + "]";
                S = S.Replace(Environment.NewLine, "");

                var db = JsonConvert.DeserializeObject<List<ConfigDBData>>(S);
                for (int i = 0; i < db.Count; i++)
                {
                    // Keeps only the part after the last '/', for example "/p/q/cfg1" gives
                    // "cfg1"; with no slash LastIndexOf is -1 and the whole name is kept.
                    int pos = db[i].filename.LastIndexOf('/');
                    string f = db[i].filename.Substring(pos + 1);
                    // A leading U+FEFF byte-order-mark character is removed from the tag so it
                    // does not show in the row.
                    if (db[i].tag.IndexOf('\uFEFF') == 0) db[i].tag = db[i].tag.Substring(1);
                    // Local rows get CloudIndex "0" and Local true; the merge below gives a real
                    // CloudIndex to rows that also exist in the cloud.
                    _items.Add(new DirFile(index.ToString("D2"), db[i].tag, db[i].deviceID, db[i].model, db[i].date, f, db[i].notes, false, "0", true));
                    index++;

                }

                sourceFile.Dispose();
                sourceFile = null;
                db = null;
            }

            // Sorting by file name places a cloud entry and a local entry with the same name next
            // to each other for the merge.
            var templist = _items.OrderBy(o => o.FileName).ToList();
            int count = 0;
            // Every row takes the current mode, so rows added by this rebuild match the header.
            for (count = 0; count < templist.Count; count++) templist[count].ManageMode = _manageMode;
            string curStr = string.Empty;
            string nxtStr = string.Empty;
            bool curCloud = false;
            bool curLocal = false;
            //
            // Merge duplicates into local and cloud result
            for (int i = templist.Count - 1; i > 0; i--)
            {
                // Removes the record folder prefix where a name contains it, so both name forms
                // compare equal.
                curStr = templist[i].FileName.Replace(databasePath, "");
                nxtStr = templist[i - 1].FileName.Replace(databasePath, "");
                curCloud = templist[i].Cloud;
                curLocal = templist[i].Local;
                if (curStr == nxtStr && (curCloud != curLocal))
                {
                    templist[i].Cloud = true;
                    templist[i].Local = true;
                    templist[i].Image = _localandcloudImage;
                    //
                    // get index from cloud, to ensure commands work
                    //
                    if (templist[i].CloudIndex == "0") templist[i].CloudIndex = templist[i - 1].CloudIndex;
                    templist.RemoveAt(i - 1);
                }
            }
            // Restores build order by the original Index strings, cloud rows first and then local,
            // and renumbers from "00" so numbering has no gaps after merges; for example surviving
            // rows "01" and "02" become "00" and "01".
            var templist2 = templist.OrderBy(o => o.Index).ToList();
            _items.Clear();
            int j2 = 0;
            foreach (DirFile df in templist2)
            {
                df.Index = (j2++).ToString("D2");
                _items.Add(df);
            }

            _selectedItem = null;
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            UserDialogs.Instance.HideLoading();
            // Final status alert shown after the overlay closes: a failed login takes precedence
            // over an inactive subscription.
            if (bCloud)
            {
                if (!loginOk) UserDialogs.Instance.Alert("Cloud enabled, but login failed.  Check User data in Settings", TextResource.ConfigListPage_ConfigErrorID);
                else if (!_userStatus) UserDialogs.Instance.Alert("Cloud enabled, but Cloud subscription inactive", TextResource.ConfigListPage_ConfigErrorID);
            }
        }
        /// <summary>
        /// Converts a comma-separated record file into the comma-prefixed JSON-lines format. Each
        /// line holds tag, model, date, device id and file name separated by commas, and the notes
        /// take the rest, so only the notes may contain commas. Example: "T,M,D,ID,F,n1,n2" gives
        /// tag T, model M, date D, device id ID, file name F and notes "n1,n2".
        /// </summary>
        private void UpdateDB()
        {
            string filename;
            string tag;
            string date;
            string deviceID;
            string notes;
            string model;
            int pos1, pos2;

            IFileServices files = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string externalPath = files.ExternalStoragePath;
            databasePath = externalPath + "/ZenroTra/";
            StreamReader sourceFile = new StreamReader(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFF.txt").OpenRead());
            string S;
            StreamWriter destFile = new StreamWriter(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFFNew.txt").OpenWrite(), Encoding.UTF8);
            // AutoFlush keeps BaseStream.Position up to date after each line, which the comma test
            // below relies on.
            destFile.AutoFlush = true;
            while (true)
            {
                if (sourceFile.EndOfStream) break;
                S = sourceFile.ReadLine();
                tag = S;
                pos2 = tag.IndexOf(',');
                tag = tag.Substring(0, pos2);
                model = S;
                pos1 = pos2;
                pos2 = model.IndexOf(',', pos2 + 1);
                model = model.Substring(pos1 + 1, pos2 - pos1 - 1);
                date = S;
                pos1 = pos2;
                pos2 = date.IndexOf(',', pos2 + 1);
                date = date.Substring(pos1 + 1, pos2 - pos1 - 1);
                deviceID = S;
                pos1 = pos2;
                pos2 = deviceID.IndexOf(',', pos2 + 1);
                deviceID = deviceID.Substring(pos1 + 1, pos2 - pos1 - 1);
                filename = S;
                pos1 = pos2;
                pos2 = filename.IndexOf(',', pos2 + 1);
                filename = filename.Substring(pos1 + 1, pos2 - pos1 - 1);
                notes = S;
                pos1 = pos2;
                notes = notes.Substring(pos1 + 1);

                ConfigDBData db = new ConfigDBData();
                db.tag = tag;
                db.model = model;
                db.date = date;
                db.deviceID = deviceID;
                db.filename = filename;
                db.notes = notes;
                string line = JsonConvert.SerializeObject(db);
                // A position above 4 means a record already precedes this one: an empty file is at
                // 0 and one holding only a 3-byte BOM is at 3, so the first record gets no leading
                // comma.
                if (destFile.BaseStream.Position > 4) line = line.Insert(0, ",");
                destFile.WriteLine(line);
            }
            sourceFile.Dispose();
            sourceFile = null;
            destFile.Dispose();
            destFile = null;

            // The old file is first copied to ConfigurationDataFFOld.txt as a backup, then the new
            // file is copied into its place and the temporary file deleted.
            IFile file = Acr.IO.FileSystem.Current.Public.GetFile(databasePath + "ConfigurationDataFF.txt");
            file.CopyTo(databasePath + "ConfigurationDataFFOld.txt");
            file.Delete();
            file = Acr.IO.FileSystem.Current.Public.GetFile(databasePath + "ConfigurationDataFFNew.txt");
            file.CopyTo(databasePath + "ConfigurationDataFF.txt");
            file.Delete();
        }
        /// <summary>
        /// Leaves the list for the device explorer, dropping the back handler first so it is not
        /// left registered.
        /// </summary>
        private void Back()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }
        /// <summary>
        /// Manage mode with cloud on opens the Upload/Download/Delete All picker; manage mode with
        /// cloud off asks to delete every local entry; normal mode navigates to the browse page.
        /// </summary>
        async void Button2()
        {
            if (_manageMode)
            {
                if (bCloud)
                {
                    PickerPopupViewModel pppVM = new PickerPopupViewModel()
                    {
                        ID = 0,
                        OriginalValue = _allOption,
                        Items = _selectAllOptions.ToList(),
                        Index = _allOption,
                        Title = "Select operation",
                        OkAction = AllOptionPickerOk,
                        CancelAction = AllOptionPickerCancel
                    };
                    PickerPopup ppp = new PickerPopup(pppVM);
                    await Application.Current.MainPage.Navigation.PushPopupAsync(ppp, true);
                }
                else
                {
                    ConfirmConfig dlog = new ConfirmConfig()
                    {
                        Title = "Delete All Configurations",
                        CancelText = TextResource.NoID,
                        OkText = TextResource.YesID,
                        Message = "Are you sure?",
                        OnAction = (exit) => ExitConformDelete(exit),
                    };
                    UserDialogs.Instance.Confirm(dlog);
 
                }
            }
            else
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.BrowseFileSelect);
            }
        }
        /// <summary>
        /// Toggles manage mode and updates every row's flag, then removes and re-adds the same
        /// rows; DirFile raises no change notices, so re-adding is what makes the list re-read
        /// LocationVisible and the action images.
        /// </summary>
        void Button1()
        {
            UserDialogs.Instance.ShowLoading("Updating display...");
            if (_manageMode) _manageMode = false; else _manageMode = true;

            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].ManageMode = _manageMode;
            }

            var templist2 = _items.OrderBy(o => o.Index).ToList();
            _items.Clear();
            foreach (DirFile df in templist2) _items.Add(df);

            RaisePropertyChanged(() => ManageMode);
            RaisePropertyChanged(() => Button1Text);
            RaisePropertyChanged(() => Button2Text);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => HeaderTxt);
            UserDialogs.Instance.HideLoading();
        }



        /// <summary>
        /// Fetches the .pdf, .txt and .dc files of a cloud record into the document directory, in
        /// that order, then appends a record line to ConfigurationDataFF.txt. Any failed fetch
        /// returns false before the record file is touched, and files fetched earlier stay on disk.
        /// Returns false without an alert when cloud is disabled.
        /// </summary>
        async private Task<bool> ConfigDownload(DirFile item, bool suppressMsg)
        {
            INativeServices native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
            string fileName = item.FileName;
            string ConfigID = item.CloudIndex;
            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");
            string fullFileName;

            IFileServices files = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string externalPath = files.ExternalStoragePath;
            string docPath = externalPath + StringResources.DocumentDeviceDirectory;

            if (bCloud)
            {
                // The target path is docPath plus the name unless the name already contains
                // docPath; for example "cfg1" becomes docPath + "cfg1".
                if (fileName.Contains(docPath)) fullFileName = fileName;
                else fullFileName = docPath + fileName;
                // Refuses any target that leaves the document directory through a ".." segment.
                if (!IsInsideFolder(docPath, fullFileName)) return false;
                // download .pdf, .txt & .dc
                Task<bool> txtResult = Task.Run(()=>native.GetCloudFileAsync(LicenseID, LicensePW, fullFileName, ConfigID, "pdf", (byte)CloudFileType.configRecord));
                bool retVal = await txtResult;
                if (!retVal) return false;
                txtResult = Task.Run(()=>native.GetCloudFileAsync(LicenseID, LicensePW, fullFileName, ConfigID, "txt", (byte)CloudFileType.configRecord));
                retVal = await txtResult;
                if (!retVal) return false;
                txtResult = Task.Run(()=>native.GetCloudFileAsync(LicenseID, LicensePW, fullFileName, ConfigID, "dc", (byte)CloudFileType.configRecord));
                retVal = await txtResult;
                if (!retVal) return false;
                // If directory doesn't exist, create it
                IDirectory dbFolder;
                dbFolder = FileSystem.Current.GetDirectory(databasePath);
                // Creates the record folder on first use so the record file can be opened for
                // writing.
                if (!dbFolder.Exists) dbFolder.Create();
                // Update Database File
                IFile dbFile = FileSystem.Current.GetFile(databasePath + "ConfigurationDataFF.txt");
                StreamWriter destFile;
                // An existing file is opened with UTF8Encoding(false), which writes no BOM, so
                // appending does not place a BOM mid-file; a new file gets Encoding.UTF8, whose
                // BOM starts the file.
                if (dbFile.Exists) destFile = new StreamWriter(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFF.txt").OpenWrite(), new UTF8Encoding(false));
                else destFile = new StreamWriter(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFF.txt").OpenWrite(), Encoding.UTF8);
                // Moving to the end makes the write an append, and Position then equals the file
                // length for the comma test.
                destFile.BaseStream.Seek(0, SeekOrigin.End);
                ConfigDBData db = new ConfigDBData();
                db.tag = item.Tag;
                db.model = item.DeviceModel;
                db.date = item.Date;
                db.deviceID = item.DeviceID;
                db.filename = item.FileName;
                db.notes = item.Notes;
                string line = JsonConvert.SerializeObject(db);
                // Same rule as in UpdateDB: more than 4 bytes already present means earlier
                // records exist, so this line starts with a comma to keep the bracket-wrapped
                // array valid.
                if (destFile.BaseStream.Position > 4) line = line.Insert(0, ",");
                destFile.WriteLine(line);
                destFile.Dispose();
                destFile = null;
                // suppressMsg is true during bulk downloads, which rebuild the list once at the
                // end instead.
                if (!suppressMsg)
                {
                    UserDialogs.Instance.Alert("Download successful", "Configuration Management");
                    Update();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when path starts with baseDir, compared ordinally, and no segment of
        /// the remainder split on '/' or '\' is "..". Example: base "E/D/" with "E/D/a/../b" gives
        /// false, and with "E/D/a..b" gives true because the segment is "a..b"; a null path gives
        /// false.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            if (path == null || !path.StartsWith(baseDir, StringComparison.Ordinal)) return false;
            string rest = path.Substring(baseDir.Length);
            foreach (string part in rest.Split('/', '\\'))
            {
                if (part == "..") return false;
            }
            return true;
        }
        /// <summary>
        /// Uploads one local configuration: checks connectivity, logs in, requires full rights,
        /// creates the cloud record from the entry's metadata, then sends its .txt, .pdf and .dc
        /// files in that order. Each failure shows its own alert and returns false; a record
        /// created before a failed send stays in the cloud. As a side effect the login refreshes
        /// _userStatus.
        /// </summary>
        async private Task<bool> ConfigUpload(DirFile item, bool suppressMsg)
        {
            string replyMessage;
            INativeServices native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
            if (!native.GetIsConnected())
            {
                UserDialogs.Instance.Alert("Cloud not available, Upload not possible", TextResource.ConfigListPage_ConfigErrorID);

                return false;
            }
            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");

            Task<string> retVal = Task.Run(()=>native.GetUserAsync(LicenseID, LicensePW));
            replyMessage = await retVal;
            // Same reply rule as in Update: no "license_id" means an error message, with "0"
            // meaning a generic login failure.
            if (!replyMessage.Contains("license_id"))
            {
                if (replyMessage != "0") {
                    UserDialogs.Instance.Alert(replyMessage, TextResource.ConfigListPage_ConfigErrorID);
                }
                else {
                    UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.ConfigListPage_ConfigErrorID);
                }
                return false;
            }
            var p = JsonConvert.DeserializeObject<UserData>(replyMessage);
            if (p.FullRights) _userStatus = true;
            else _userStatus = false;
            // Uploads require full rights; users without them can list records but cannot upload.
            if (!_userStatus)
            {
                string msg = "Cloud Upload not allowed when Cloud subscription not active";
                UserDialogs.Instance.Alert(msg, "Configuration Management");
                return false;
            }

            // Send Upload Request
            int pos = item.FileName.LastIndexOf('/');
            string fileShortName = item.FileName.Substring(pos + 1);
            IFileServices files = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string externalPath = files.ExternalStoragePath;
            string docPath = externalPath + StringResources.DocumentDeviceDirectory;
            string sourceFile = docPath + fileShortName;
            string ConfigID = string.Empty;
            // The record is created from the entry's metadata before any file is sent, because the
            // files are attached under the config id this reply returns.
            retVal = Task.Run(()=>native.AddCloudFileAsync(LicenseID, LicensePW, item.Tag, item.DeviceModel, item.DeviceID, item.FileName, item.Notes, item.Date, " ", " ", (byte)CloudFileType.configRecord));
            replyMessage = await retVal;
            if (!replyMessage.Contains("license_id"))
            {
                UserDialogs.Instance.Alert(replyMessage, TextResource.ConfigListPage_ConfigErrorID);
                return false;
            }

            var q = JsonConvert.DeserializeObject<AddNewConfig>(replyMessage);
            ConfigID = q.ConfigId;
            // An empty id means the record was not created, so no files are sent.
            if (ConfigID == "")
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_RecordErrorID, TextResource.Configuration_ErrorTitleID);
                return false;
            }

            // upload .txt, .pdf & .dc
            Task<bool> txtResult = Task.Run(()=>native.SendCloudFileAsync(LicenseID, LicensePW, sourceFile + ".txt", ConfigID, (byte)CloudFileType.configRecord));
            bool retVal2 = await txtResult;
            if (!retVal2)
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileTxtID, TextResource.Configuration_ErrorTitleID);
                return false;
            }
            txtResult = Task.Run(()=>native.SendCloudFileAsync(LicenseID, LicensePW, sourceFile + ".pdf", ConfigID, (byte)CloudFileType.configRecord));
            retVal2 = await txtResult;
            if (!retVal2)
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFilePdfID, TextResource.Configuration_ErrorTitleID);
                return false;
            }
            txtResult = Task.Run(()=>native.SendCloudFileAsync(LicenseID, LicensePW, sourceFile + ".dc", ConfigID, (byte)CloudFileType.configRecord));
            retVal2 = await txtResult;
            if (!retVal2)
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileDcID, TextResource.Configuration_ErrorTitleID);
                return false;
            }
            // Bulk uploads pass true, so only single uploads alert and rebuild the list here.
            if (!suppressMsg)
            {
                UserDialogs.Instance.Alert("Upload successful", "Configuration Management");
                Update();
            }
            return true;
        }
        /// <summary>
        /// An entry in both places asks which copy to delete through a picker and finishes in
        /// DeleteOptionPickerOk; otherwise the single location is deleted with its success alert
        /// and the list rebuilt.
        /// </summary>
        async void DeleteConfig(DirFile item)
        {
            bool suppressMsg = false;
            // Remove Local Record
            if (item.Cloud && item.Local)
            {
                // Kept in the shared field because the picker's OK callback receives only the
                // chosen position.
                tempItem = item;
                PickerPopupViewModel pppVM = new PickerPopupViewModel()
                {
                    ID = 0,
                    OriginalValue = _allOption,
                    Items = _deleteOptions.ToList(),
                    Index = _deleteOption,
                    Title = "Multiple Locations, Select Delete option",
                    OkAction = DeleteOptionPickerOk,
                    CancelAction = DeleteOptionPickerCancel
                };
                PickerPopup ppp = new PickerPopup(pppVM);
                await Application.Current.MainPage.Navigation.PushPopupAsync(ppp, true);
            }
            else
            {
                if (item.Local)
                {
                    LocalDelete(item, suppressMsg);
                }
                if (item.Cloud)
                {
                    string cloudIndex = item.CloudIndex;
                    await CloudDelete(cloudIndex, suppressMsg);
                }
                Update();
            }
        }
        /// <summary>
        /// Closes the picker, then deletes per the chosen option for tempItem; for "Both" the cloud
        /// copy is removed first and the local copy is removed whatever the cloud result was.
        /// </summary>
        async void DeleteOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);
            switch (index)
            {
                case 0:             // cloud
                    {
                        string cloudIndex = tempItem.CloudIndex;
                        await CloudDelete(cloudIndex, false);
                    }
                    break;
                case 1:             // local
                    LocalDelete(tempItem, false);
                    break;
                case 2:             // cloud and local
                    {
                        string cloudIndex = tempItem.CloudIndex;
                        await CloudDelete(cloudIndex, false);
                    }
                    LocalDelete(tempItem, false);
                    break;
            }
            // Rebuilds the list after any option, so a failed cloud delete still leaves the rows
            // accurate.
            Update();
        }
        /// <summary>
        /// Closes the delete-option picker only; tempItem is left as set.
        /// </summary>
        async void DeleteOptionPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);
        }
        /// <summary>
        /// Bulk delete after the delete-all picker: position 0 removes the cloud copy of every
        /// entry that has one, stopping at the first failure; position 1 removes the local files
        /// and record of every local entry. The loop runs only while connected; otherwise only the
        /// alert is shown.
        /// </summary>
        async void DeleteAllOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(true);

            INativeServices native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
            bool isConnected = native.GetIsConnected();
            if (!isConnected) UserDialogs.Instance.Alert("Cloud not available, Only local files deleted", TextResource.ConfigListPage_ConfigErrorID);
            else
            {
                UserDialogs.Instance.ShowLoading("Deleting files...");
                List<DirFile> templist = _items.OrderBy(o => o.Index).ToList();
                bool ok = true;
                for (int i = 0; i < templist.Count; i++)
                {
                    if (((index == 0) && templist[i].Cloud) && isConnected)
                    {
                        string cloudIndex = templist[i].CloudIndex;
                        ok = await CloudDelete(cloudIndex, true);
                        if (!ok) break;
                    }
                    else if ((index == 1) && templist[i].Local)
                    {
                        // Copies the entry with local set so LocalDelete sees its FileName;
                        // suppressMsg avoids one alert per entry.
                        tempItem = new DirFile("0", templist[i].Tag, templist[i].DeviceID, templist[i].DeviceModel, templist[i].Date, templist[i].FileName, templist[i].Notes, false, "0", true);
                        LocalDelete(tempItem, true);
                    }
                }
                UserDialogs.Instance.HideLoading();
                if (ok) UserDialogs.Instance.Alert("Deletes successful", "Configuration Management");
                else UserDialogs.Instance.Alert("Deletes failed", "Configuration Management");
                Update();
            }

        }
        /// <summary>
        /// Deletes the txt, dc and pdf files for the entry, then rewrites the record file without
        /// every line whose record file name matches its FileName. Missing files are skipped.
        /// </summary>
        void LocalDelete(DirFile item, bool suppressMsg)
        {
            string filename = item.FileName;
            // Removes any leftover temporary file so the rewritten record file starts empty.
            IFile del = FileSystem.Current.Public.GetFile(databasePath + "ConfigurationDataFFNew.txt");
            if (del.Exists) del.Delete();
            IFileServices files = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string externalPath = files.ExternalStoragePath;
            filePath = externalPath + StringResources.DocumentDeviceDirectory;

            // Names without the external storage root are treated as short names under the
            // document directory.
            if (!filename.Contains(externalPath)) filename = filePath + filename;
            del = FileSystem.Current.Public.GetFile(filename + ".txt");
            if (del.Exists) del.Delete();
            del = FileSystem.Current.Public.GetFile(filename + ".dc");
            if (del.Exists) del.Delete();
            del = FileSystem.Current.Public.GetFile(filename + ".pdf");
            if (del.Exists) del.Delete();
            // Remove from Database file
            StreamReader sourceFile = new StreamReader(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFF.txt").OpenRead());
            string S;
            StreamWriter destFile = new StreamWriter(Acr.IO.FileSystem.Current.AppData.GetFile(databasePath + "ConfigurationDataFFNew.txt").OpenWrite(), Encoding.UTF8);
            int counter = 0;
            bool prevWasComma = false;
            while (true)
            {
                if (sourceFile.EndOfStream) break;
                S = sourceFile.ReadLine();
                // Matching is by the record's file name, so only lines for this entry are dropped.
                if (!IsRecordFor(S, item.FileName))
                {
                    // When the first record was dropped, the next kept line is the new first
                    // element, so its leading comma is removed. Example: lines {A}, ,{B}, ,{C};
                    // deleting A leaves {B} and ,{C}, while deleting B just drops its line.
                    if (prevWasComma)
                    {
                        S = S.Substring(1);
                        prevWasComma = false;
                    }
                    destFile.WriteLine(S);
                }
                else
                {
                    if (counter == 0) prevWasComma = true;      // delete this line's comma
                }
                counter++;
            }
            sourceFile.Dispose(); sourceFile = null;
            destFile.Dispose(); destFile = null;
            del = FileSystem.Current.Public.GetFile(databasePath + "ConfigurationDataFF.txt");
            del.Delete();
            del = FileSystem.Current.Public.GetFile(databasePath + "ConfigurationDataFFNew.txt");
            // The rewritten file starts with a 3-byte BOM, so a length of 3 or less means no
            // record remains; the record file is then not recreated and Update treats the local
            // list as absent.
            if (del.Length > 3) del.CopyTo(databasePath + "ConfigurationDataFF.txt");
            del.Delete();

            if (!suppressMsg) UserDialogs.Instance.Alert("Local Delete successful", "Configuration Management");
        }
        /// <summary>
        /// Parses one record-file line, ignoring leading commas, BOM characters and spaces, and
        /// compares file names after their last '/'; for example a record "/p/cfg1" matches an
        /// entry named "cfg1". Lines that are not valid JSON give false and are therefore kept.
        /// </summary>
        private static bool IsRecordFor(string line, string fileName)
        {
            ConfigDBData d;
            try { d = JsonConvert.DeserializeObject<ConfigDBData>(line.TrimStart(',', '\uFEFF', ' ')); }
            catch (JsonException) { return false; }
            if (d == null || d.filename == null || fileName == null) return false;
            return d.filename.Substring(d.filename.LastIndexOf('/') + 1) == fileName.Substring(fileName.LastIndexOf('/') + 1);
        }
        /// <summary>
        /// Removes the .txt, .pdf and .dc files of a cloud record and then the record itself, each
        /// step ending the method with an alert on failure. _userStatus comes from the last Update
        /// or ConfigUpload. Returns false without an alert when cloud is disabled.
        /// </summary>
        async private Task<bool> CloudDelete(string cloudIndex, bool suppressMsg)
        {
            INativeServices native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
            if (!_userStatus)
            {
                UserDialogs.Instance.Alert("Cloud Delete not allowed when Cloud subscription not active", "Configuration Management");
                return false;
            }
            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");
            if (bCloud)
            {
                string result = await Task.Run(()=>native.DeleteCloudFileAsync(LicenseID, LicensePW, cloudIndex, "txt", (byte)CloudFileType.configRecord));
                // A file delete counts as successful when the reply text contains the record id.
                if (!result.Contains(cloudIndex))
                {
                    UserDialogs.Instance.Alert(".txt file delete failed: " + result, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                Task<string> retVal = Task.Run(()=>native.DeleteCloudFileAsync(LicenseID, LicensePW, cloudIndex, "pdf", (byte)CloudFileType.configRecord));
                result = await retVal;
                if (!result.Contains(cloudIndex))
                {
                    UserDialogs.Instance.Alert(".pdf file delete failed: " + result, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                result = await Task.Run(()=>native.DeleteCloudFileAsync(LicenseID, LicensePW, cloudIndex, "dc", (byte)CloudFileType.configRecord));
                if (!result.Contains(cloudIndex))
                {
                    UserDialogs.Instance.Alert(".dc file delete failed: " + result, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                result = await Task.Run(()=>native.DeleteCloudRecordAsync(LicenseID, LicensePW, cloudIndex, (byte)CloudFileType.configRecord));
                // The record delete succeeds only when the reply contains "Config Deleted".
                if (!result.Contains("Config Deleted"))
                {
                    UserDialogs.Instance.Alert("Delete failed: " + result, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }
                if (!suppressMsg)
                {
                    UserDialogs.Instance.Alert("Cloud Delete successful", "Configuration Management");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// One row of the list; text fields are fixed by the constructor, while Index, Cloud,
        /// CloudIndex and Local stay settable for the merge and renumbering in Update. It raises no
        /// change notices.
        /// </summary>
        public class DirFile
        {
            private static ImageSource _cloudImage = ImageSource.FromFile(ImageResources.Cloud);
            private static ImageSource _localImage = ImageSource.FromFile(ImageResources.Local);
            private static ImageSource _localandcloudImage = ImageSource.FromFile(ImageResources.LocalandCloud);
            private string _index;
            private string _tag;
            private string _date;
            private string _deviceID;
            private string _device;
            private string _filename;
            private string _notes;
            private bool _cloud;
            private string _cloudIndex;
            private bool _local;
            private bool _manageMode;

            public DirFile(string index, string tag, string deviceID, string device, string date, string filename, string notes, bool cloud, string cloudIndex, bool local)
            {
                _index = index;
                _tag = tag;
                _date = date;
                _deviceID = deviceID;
                _device = device;
                _filename = filename;
                _notes = notes;
                _cloud = cloud;
                _cloudIndex = cloudIndex;
                _local = local;
            }
            //
            // Public properties
            //
            public string Tag
            {
                get { return _tag; }
            }
            public string Date
            {
                get { return _date; }
            }
            public string DeviceID
            {
                get { return _deviceID; }
            }
            public string DeviceModel
            {
                get { return _device; }
            }
            public string FileName
            {
                get { return _filename; }
            }
            public string Notes
            {
                get { return _notes; }
            }

            public string Index
            {
                get { return _index; }
                set { _index = value; }
            }
            public bool Cloud
            {
                get { return _cloud; }
                set { _cloud = value; }
            }
            public string CloudIndex
            {
                get { return _cloudIndex; }
                set { _cloudIndex = value; }
            }
            public bool Local
            {
                get { return _local; }
                set { _local = value; }
            }

            /// <summary>
            /// Derived from the two flags: cloud-only gives the cloud icon, local-only the local
            /// icon, and both or neither the local-and-cloud icon. The setter discards its value so
            /// the image always follows the flags.
            /// </summary>
            public ImageSource Image
            {
                get
                {
                    if (_cloud && !_local)
                    {
                        return _cloudImage;
                    }
                    else if (_local && !_cloud) { return _localImage; }
                    else return _localandcloudImage;
                }
                set { return; }

            }
            /// <summary>
            /// Location icon is shown only outside manage mode, when the action icons are hidden.
            /// </summary>
            public bool LocationVisible { get { return !_manageMode; } }
            public bool ManageMode {
                get { return _manageMode; }
                set { _manageMode = value; }
            }
            public ImageSource DeleteImage
            {
                get { return _deleteImage; }
            }
            /// <summary>
            /// Matches what FileCommand does: cloud-only shows download, local-only shows upload
            /// only while cloud is enabled, and an entry in both places shows nothing.
            /// </summary>
            public ImageSource DirectionImage
            {
                get
                {
                    if (_cloud && !_local)
                    {
                        return _downloadImage;
                    }
                    else if (_local && !_cloud)
                    {
                        if (ConfigListViewModel.Instance.bCloud) return _uploadImage; else return null;
                    }
                    else return null;
                }
                set { return; }
            }
            public ImageSource DownloadImage
            {
                get { return _downloadImage; }
            }
            /// <summary>
            /// Same proportions as the list's header widths, so row cells line up with the header
            /// columns.
            /// </summary>
            public GridLength Width1
            {
                get
                {
                    return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.06, GridUnitType.Star);
                }
            }
            public GridLength Width2
            {
                get
                {
                    return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.25, GridUnitType.Star) : new GridLength(0.2, GridUnitType.Star);
                }
            }
            public GridLength Width3
            {
                get
                {
                    return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.35, GridUnitType.Star);
                }
            }
            public GridLength Width4
            {
                get
                {
                    return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.25, GridUnitType.Star) : new GridLength(0.24, GridUnitType.Star);
                }
            }
            public GridLength Width5
            {
                get
                {
                    return (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.15, GridUnitType.Star) : new GridLength(0.15, GridUnitType.Star);
                }
            }
        }
        /// <summary>
        /// JSON shape of the user reply from GetUserAsync; this class reads only FullRights.
        /// </summary>
        public class UserData
        {
            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("protocol_id")]
            public string ProtocolId { get; set; }

            [JsonProperty("platform_id")]
            public string PlatformId { get; set; }

            [JsonProperty("creation_date")]
            public string CreationDate { get; set; }

            [JsonProperty("last_update")]
            public string LastUpdate { get; set; }

            [JsonProperty("company_name")]
            public string CompanyName { get; set; }

            [JsonProperty("customer_id")]
            public string CustomerId { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("updates")]
            public string Updates { get; set; }

            [JsonProperty("cloud")]
            public string Cloud { get; set; }

            [JsonProperty("cloud_expiration")]
            public string CloudExpiration { get; set; }

            [JsonProperty("identifier_for_vendor")]
            public string IdentifierForVendor { get; set; }

            [JsonProperty("purchase_id")]
            public string PurchaseId { get; set; }

            [JsonProperty("modem_sn")]
            public string ModemSN { get; set; }

            [JsonProperty("group_id")]
            public string GroupId { get; set; }

            [JsonProperty("enabled")]
            public string Enabled { get; set; }

            [JsonProperty("device_configs")]
            public string DeviceConfigs { get; set; }

            [JsonProperty("calchecks")]
            public string CalChecks { get; set; }

            [JsonProperty("trends_enabled")]
            public string TrendsEnabled { get; set; }

            [JsonProperty("full_rights")]
            public bool FullRights { get; set; }

            [JsonProperty("is_admin")]
            public string IsAdmin { get; set; }

            [JsonProperty("configurations_available")]
            public string ConfigurationsAvailable { get; set; }

            [JsonProperty("trends_available")]
            public string TrendsAvailable { get; set; }

            [JsonProperty("calchecks_available")]
            public string CalchecksAvailable { get; set; }

            [JsonProperty("configurations_inuse")]
            public string ConfigurationsInuse { get; set; }

            [JsonProperty("trends_inuse")]
            public string TrendsInuse { get; set; }

            [JsonProperty("calchecks_inuse")]
            public string CalchecksInuse { get; set; }

            [JsonProperty("other_license_ids")]
            public List<object> OtherLicenseIds { get; set; }

            [JsonProperty("shared_from")]
            public List<object> SharedFrom { get; set; }

            [JsonProperty("shared_to")]
            public List<object> SharedTo { get; set; }

            [JsonProperty("join_request")]
            public List<string> JoinRequest { get; set; }

            [JsonProperty("group_request")]
            public List<object> GroupRequest { get; set; }
        }
        /// <summary>
        /// One entry of a cloud record list; Id becomes the row's CloudIndex, and the long_tag key
        /// is mapped to DeviceID.
        /// </summary>
        public class CloudConfigs
        {
            [JsonProperty("config_id")]
            public string Id { get; set; }

            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("user_id")]
            public string UserId { get; set; }

            [JsonProperty("tag")]
            public string Tag { get; set; }

            [JsonProperty("model")]
            public string Model { get; set; }

            [JsonProperty("date")]
            public string Date { get; set; }

            [JsonProperty("long_tag")]
            public string DeviceID { get; set; }

            [JsonProperty("file_name")]
            public string FileName { get; set; }

            [JsonProperty("notes")]
            public string Notes { get; set; }

            [JsonProperty("trend_data")]
            public bool TrendData { get; set; }

            [JsonProperty("file_types")]
            public FileTypes FileTypes { get; set; }
        }
        /// <summary>
        /// Which files a cloud record holds; Update lists a record only when Txt, Pdf and Dc are
        /// all true.
        /// </summary>
        public class FileTypes
        {
            [JsonProperty("txt")]
            public bool Txt { get; set; }

            [JsonProperty("pdf")]
            public bool Pdf { get; set; }

            [JsonProperty("dc")]
            public bool Dc { get; set; }

            [JsonProperty("jpg")]
            public bool Jpg { get; set; }

            [JsonProperty("png")]
            public bool Png { get; set; }
        }
        /// <summary>
        /// One group member from GetGroupMembersAsync; only LicenseId is read, as the owner whose
        /// records are listed.
        /// </summary>
        public class MembersDef
        {
            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("device_configs")]
            public string DeviceConfigs { get; set; }

            [JsonProperty("trends")]
            public string Trends { get; set; }

            [JsonProperty("calchecks")]
            public string Calchecks { get; set; }
        }
        /// <summary>
        /// Reply to AddCloudFileAsync; only ConfigId is read, as the id the record's files are sent
        /// under.
        /// </summary>
        public class AddNewConfig
        {
            [JsonProperty("license_id")]
            public string LicenseId { get; set; }

            [JsonProperty("tag")]
            public string Tag { get; set; }

            [JsonProperty("model")]
            public string Model { get; set; }

            [JsonProperty("date")]
            public string Date { get; set; }

            [JsonProperty("long_tag")]
            public string DeviceID { get; set; }

            [JsonProperty("file_name")]
            public string FileName { get; set; }

            [JsonProperty("notes")]
            public string Notes { get; set; }

            [JsonProperty("config_id")]
            public string ConfigId { get; set; }
        }
        /// <summary>
        /// One line of the local record file; Newtonsoft uses these lower-case property names as
        /// the JSON keys, so renaming a property changes the file format Update reads.
        /// </summary>
        public class ConfigDBData
        {
            public string tag{ get; set; }
            public string model { get; set; }
            public string date { get; set; }
            public string deviceID { get; set; }
            public string filename { get; set; }
            public string notes { get; set; }
        }

    }
 
}
