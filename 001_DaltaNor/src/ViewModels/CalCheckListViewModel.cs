/*
 * Builds and manages the calibration-check list from two sources: a local index file of JSON
 * records, and, when the cloud setting is on, cloud records for the signed-in license and its
 * group members. Update fetches both sources, merges a cloud-only row and a local-only row that
 * share a file name into one, renumbers the rows and republishes Items. Outside manage mode,
 * picking a row copies its fields into the detail view model's static instance and switches the
 * page. In manage mode, row buttons and the All button upload, download or delete through the
 * native services, and each finished operation calls Update again. The handlers share tempItem,
 * _userStatus and bCloud, so a cloud delete only succeeds after an Update or upload has set the
 * subscription flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using DaltaNor.Views;
using DaltaNor.Views.Pages;

using Acr.Settings;
using DaltaNor.Style;
using DaltaNor.TextResources;
using Acr.IO;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;

namespace DaltaNor.ViewModels
{
    public class CalCheckListViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by the constructor, so the most recently built instance wins; DirFile.DirectionImage
        /// reads its bCloud through this field.
        /// </summary>
        public static CalCheckListViewModel Instance;
        /// <summary>
        /// Assigned only in the constructor and otherwise changed in place with Clear and Add, so
        /// the collection bound through Items stays the same object.
        /// </summary>
        private ObservableCollection<DirFile> _items;
        /// <summary>
        /// Scratch row shared between handlers. DeleteCalCheck stores the row here before its
        /// delete picker opens, and DeleteOptionPickerOk acts on whatever it holds when the user
        /// answers. The bulk loops overwrite it with a fresh copy for each row.
        /// </summary>
        public DirFile tempItem;
        /// <summary>
        /// Set only by the Item setter outside manage mode; Update resets it to null after
        /// rebuilding the list.
        /// </summary>
        private DirFile _selectedItem;
        /// <summary>
        /// Folder that holds the local index file CalibrationDataFF.txt and its temporary rewrite.
        /// Every use appends a bare file name, so it keeps its trailing slash.
        /// </summary>
        private string databasePath;
        /// <summary>
        /// Rewritten on every LocalDelete call; the download and upload methods declare their own
        /// local variable with this name instead.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Toggled only by Button1. It switches row taps from navigation to file operations and
        /// changes labels, header text and which commands act.
        /// </summary>
        private bool _manageMode;
        /// <summary>
        /// True only after a login reply whose full_rights flag is true. Update (cloud branch) and
        /// CalCheckUpload set it; CloudDelete and CalCheckUpload refuse to work while it is false.
        /// It starts as false.
        /// </summary>
        private bool _userStatus;
        /// <summary>
        /// Copied from the "Cloud" setting on each Active call: any nonzero byte means the cloud is
        /// on, and a missing setting counts as zero.
        /// </summary>
        private bool bCloud;
        /// <summary>
        /// Starting choice and original value for the bulk operation picker; it indexes
        /// _selectAllOptions.
        /// </summary>
        private byte _allOption;
        /// <summary>
        /// Picker indexes 0, 1 and 2 map to cloud-only, local-only and both deletes in
        /// DeleteOptionPickerOk.
        /// </summary>
        private readonly string[] _deleteOptions = { "Cloud Only", "Local Only", "Both" };
        /// <summary>
        /// Only indexes 0 (cloud) and 1 (local) are offered; DeleteAllOptionPickerOk handles each
        /// choice on its own.
        /// </summary>
        private readonly string[] _deleteAllOptions = { "Cloud Only", "Local Only" };
        /// <summary>
        /// Starting choice for both delete pickers.
        /// </summary>
        private byte _deleteOption;

        /// <summary>
        /// Registers the static Instance first, wires the four fixed commands, and sets bUpdateList
        /// so the first Active call loads the list.
        /// </summary>
        public CalCheckListViewModel()
        {
            _items = new ObservableCollection<DirFile>();
            Instance = this;
            BackCommand = new Command(Back);
            Button1Command = new Command(Button1);
            Button2Command = new Command(Button2);
            _manageMode = false;

            CalCommand = new Command(CalDefine);

            // The external storage path is read once here. Later methods read it again to build
            // the document directory for the .txt and .pdf files.
            var filespath = DependencyService.Get<IFileServices>().ExternalStoragePath;
            databasePath = filespath + "/ZenroTra/";
            bUpdateList = true;
            bCloud = false;
            _selectedItem = null;
            // Items is still empty at this point; it is filled when Active calls Update.
            RaisePropertyChanged(()=> Items);
        }

        /// <summary>
        /// The six widths are star sizes and only their ratios matter. On a tablet they sum to 1.0
        /// (0.05+0.2+0.3+0.2+0.1+0.15); on a phone they sum to 1.17 (0.06+0.24+0.23+0.3+0.17+0.17).
        /// DirFile repeats the same six values so row cells line up with these header columns, so
        /// change both places together.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.05, GridUnitType.Star);
                else
                    return new GridLength(0.06, GridUnitType.Star);
            }
        }

        public GridLength Width2
        {
            get 
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.2, GridUnitType.Star);
                else
                    return new GridLength(0.24, GridUnitType.Star);
            }
        }


        public GridLength Width3
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.3, GridUnitType.Star);
                else
                    return new GridLength(0.23, GridUnitType.Star);
            }
        }


        public GridLength Width4
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.2, GridUnitType.Star);
                else
                    return new GridLength(0.3, GridUnitType.Star);
            }
        }


        public GridLength Width5
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.1, GridUnitType.Star);
                else
                    return new GridLength(0.17, GridUnitType.Star);
            }
        }


        /// <summary>
        /// Last header column, matching DirFile.Width6.
        /// </summary>
        public GridLength Width6
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.15, GridUnitType.Star);
                else
                    return new GridLength(0.17, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Read-only. Changes reach the page through in-place edits plus explicit
        /// RaisePropertyChanged(() =&gt; Items) calls.
        /// </summary>
        public ObservableCollection<DirFile> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Two-way target of the list's selection. The getter returns the last row chosen outside
        /// manage mode, or null after Update.
        /// </summary>
        public DirFile Item
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // In manage mode a tap selects nothing and does not navigate; the row's own delete
                // and transfer buttons act instead.
                if(_manageMode)
                {
                    _selectedItem = null;
                }
                else
                {
                    // Stops this page's back handling before leaving; Active subscribes again when
                    // the list page returns.
                    MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                    _selectedItem = value;
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckDetail);

                    // Keeps only the text after the last backslash, e.g. "dir\\cal01" gives
                    // "cal01". With no backslash, LastIndexOf gives -1 and Substring(0) keeps the
                    // whole name.
                    var index = _selectedItem.FileName.LastIndexOf('\\');
                    var filename = _selectedItem.FileName.Substring(index + 1);

                    CalCheckDetailViewModel.Instance.Tag = _selectedItem.Tag;
                    CalCheckDetailViewModel.Instance.DeviceID = _selectedItem.DeviceID;
                    CalCheckDetailViewModel.Instance.DeviceType = _selectedItem.DeviceModel;
                    CalCheckDetailViewModel.Instance.Date = _selectedItem.Date;
                    CalCheckDetailViewModel.Instance.FileName = filename;
                    CalCheckDetailViewModel.Instance.Notes = _selectedItem.Notes;
                    CalCheckDetailViewModel.Instance.AsFoundLeft = _selectedItem.AsFoundLeft;
                    // Builds a title such as "<label> 03: TT101 (<date>)" from the row's two-digit
                    // Index, Tag and Date.
                    CalCheckDetailViewModel.Instance.CurrentCal = TextResource.CalCheckListPage_CalCheckID + " " + _selectedItem.Index + ": " + _selectedItem.Tag + " ("+ _selectedItem.Date + ")";

                    // These three values decide what the detail page can do with the record; they
                    // are assigned without the change notifications raised below.
                    CalCheckDetailViewModel.Instance.Cloud = _selectedItem.Cloud;
                    CalCheckDetailViewModel.Instance.Local = _selectedItem.Local;
                    CalCheckDetailViewModel.Instance.CloudIndex = _selectedItem.CloudIndex;

                    // The detail view model is filled from outside, so each displayed property is
                    // announced one by one here. Cloud, Local and CloudIndex are not in this list.
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.Tag);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.DeviceID);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.DeviceType);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.Date);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.FileName);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.Notes);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.AsFoundLeft);
                    CalCheckDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckDetailViewModel.Instance.CurrentCal);
                }
            }
        }

        /// <summary>
        /// True when App.ConnectionState is set or manage mode is on, so the manage buttons stay
        /// usable without a connected device.
        /// </summary>
        public bool ButtonEnabled
        {
            get 
            {
                if(App.ConnectionState || _manageMode)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Derived from ButtonEnabled, so both are raised together whenever either input changes.
        /// </summary>
        public Color ButtonTextColor
        {
            get
            {
                return (ButtonEnabled) ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
            }
        }

        public bool BackVisible { get; private set; }

        /// <summary>
        /// Static images created once and shared by every row; the nested DirFile reads these
        /// private fields directly.
        /// </summary>
        private static ImageSource _localandcloudImage = ImageSource.FromFile(ImageResources.LocalandCloud);
        private static ImageSource _deleteImage = ImageSource.FromFile(ImageResources.Delete);
        private static ImageSource _uploadImage = ImageSource.FromFile(ImageResources.Upload);
        private static ImageSource _downloadImage = ImageSource.FromFile(ImageResources.Download);

        /// <summary>
        /// The main body takes 0.80 of the star height on phones and 0.83 on other idioms.
        /// </summary>
        public override GridLength MainBodyHeight
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.80, GridUnitType.Star);
                else
                    return new GridLength(0.83, GridUnitType.Star); 
            }
        }

        public bool ManageMode
        {
            get { return _manageMode; }
        }
        /// <summary>
        /// When true, the next Active call reloads the list, and Active then clears it. CalDefine
        /// sets it so the list reloads after a new calibration is defined.
        /// </summary>
        public bool bUpdateList { get; set;}

        /// <summary>
        /// Label of the mode-toggle button, showing the mode the button will switch to.
        /// </summary>
        public string Button1Text
        {
            get
            {
                if (_manageMode)
                {
                    return "Select";
                }
                else
                {
                    return "Manage";
                }
            }
        }

        /// <summary>
        /// Indexes 0, 1 and 2 are the upload, download and delete branches of AllOptionPickerOk, so
        /// order matters.
        /// </summary>
        private readonly string[] _selectAllOptions = {"Upload All", "Download All", "Delete All" };

        /// <summary>
        /// In manage mode the second button opens the bulk actions; otherwise it starts a new
        /// calibration.
        /// </summary>
        public string Button2Text
        {
            get
            {
                if (_manageMode)
                {
                    return "All";
                }
                else
                {
                    return TextResource.CalCheckListPage_NewCalID;
                }
            }
        }

        /// <summary>
        /// Header of the column that shows the location icon in normal mode and the function
        /// buttons in manage mode; phones get the short form.
        /// </summary>
        public string HeaderTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return _manageMode ? "Function"  : "Location";
                else
                    return _manageMode ? "Fcn" : "Loc";
            }
        }

        public ICommand BackCommand { private set; get; }
        public ICommand CalCommand { private set; get; }
        public ICommand Button1Command { private set; get; }
        public ICommand Button2Command { private set; get; }

        /// <summary>
        /// Each get builds a new Command whose parameter is the row's DirFile. Nothing happens
        /// outside manage mode; inside it, the Yes answer of a confirm dialog calls DeleteCalCheck
        /// through ExitConform.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command((e) =>
                {
                    var item = e as DirFile;
                    if (_manageMode)
                    {
                        ConfirmConfig cfg = new ConfirmConfig()
                        {
                            Title = "Calibration Delete",
                            CancelText = TextResource.NoID,
                            OkText = TextResource.YesID,
                            Message = "Are you sure?",
                            OnAction = (exit) => ExitConform(exit, item)
                        };
                        UserDialogs.Instance.Confirm(cfg);
                    }
                });
            }
            // The setter is empty, so assigning the command has no effect.
            private set { }
        }

        /// <summary>
        /// Acts only in manage mode with the cloud on. A cloud-only row is downloaded and a
        /// local-only row is uploaded; rows held in both places are ignored. The returned tasks are
        /// not awaited, and each method shows its own result and refreshes the list.
        /// </summary>
        public ICommand FileCommand
        {
            get
            {
                return new Command((e) =>
                {
                    var item = e as DirFile;
                    var file = item.Tag;
                    if (_manageMode)
                    {
                        if (item.Cloud && !item.Local && bCloud)
                        {
                            CalCheckDownload(item, false);
                        }
                        else if (item.Local && !item.Cloud && bCloud)
                        {
                            CalCheckUpload(item, false);
                        }
                    }
                });
            }
            private set { }
        }

        /// <summary>
        /// Runs each time the page becomes active. It re-reads the cloud setting, reloads the list
        /// when bUpdateList asks for it, and subscribes to the app's back message. Inactive, Back,
        /// CalDefine and the Item setter remove that subscription again.
        /// </summary>
        public override void Active()
        {
            byte cloud;
            if (Settings.Current.Contains("Cloud"))
                cloud = Settings.Current.Get<byte>("Cloud");
            else
                cloud = 0;
            if (cloud == 0)
                bCloud = false;
            else
                bCloud = true;


            // Update is async void, so Active goes on at once. bUpdateList is cleared and
            // ButtonEnabled raised while the list may still be loading.
            if (bUpdateList)
                Update(); // Load List

            bUpdateList = false;
            RaisePropertyChanged(() => ButtonEnabled);

            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Back());
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Rebuilds Items in four steps: the user's own cloud records, then group members' records
        /// (full rights only), then the local index file, and finally merging and renumbering. Each
        /// cloud request goes through Task.Run and returns a string. A reply counts as valid only
        /// if it contains the text "license_id"; anything else is an error message.
        /// </summary>
        public async void Update()
        {
            string LicenseID, LicensePW;
            var native = DependencyService.Get<INativeServices>();
            var loginOk = false;
            // Running count of rows added, cloud first and then local. It supplies each row's
            // provisional two-digit Index and tells the no-files check whether the cloud produced
            // anything.
            var iii = 0;

            // The list is emptied before any awaits, so the page shows no rows until loading
            // finishes.
            _items.Clear();
            
            UserDialogs.Instance.ShowLoading("Generating list...");

            // With the cloud on but no connection, only this alert appears and the whole cloud
            // branch is skipped; local records are still listed below.
            var cloudIsConnected = native.GetIsConnected();
            if (bCloud && !cloudIsConnected)
            {
                UserDialogs.Instance.Alert("Cloud not available, local files only", TextResource.ConfigListPage_ConfigErrorID);
            }
            else
            {
                if (bCloud)
                {
                    // Missing credentials stay empty strings and are still sent, so the login
                    // request decides the outcome.
                    LicenseID = string.Empty;
                    LicensePW = string.Empty;
                    if (Settings.Current.Contains("LicenseID"))
                        LicenseID = Settings.Current.Get<string>("LicenseID");
                    if (Settings.Current.Contains("Password"))
                        LicensePW = Settings.Current.Get<string>("Password");

                    // A reply without "license_id" is a failed login: the text itself is shown
                    // unless it is "0", which gets the generic message. Both cases clear
                    // _userStatus.
                    var task1 = await Task.Run(() => native.GetUserAsync(LicenseID, LicensePW));
                    if (!task1.Contains("license_id"))
                    {
                        loginOk = false;
                        _userStatus = false;
                        if (task1 != "0")
                        {
                            UserDialogs.Instance.Alert(task1, TextResource.ConfigListPage_ConfigErrorID);
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.ConfigListPage_ConfigErrorID);
                        }
                    }
                    else
                    {
                        loginOk = true;
                        // Only the full_rights flag of the parsed user record is used; it decides
                        // group listing, cloud deletes and uploads.
                        var parsedUserData = JsonConvert.DeserializeObject<UserData>(task1);
                        if (parsedUserData.FullRights)
                            _userStatus = true;
                        else
                            _userStatus = false;
                    }

                    // Only show company calchecks for active subscription
                    if (!_userStatus)
                    {
                        // Also shown after a failed login, because _userStatus is false then too.
                        var task3 = "Subscription Error, only showing calibrations for this user";
                        UserDialogs.Instance.Alert(task3, TextResource.ConfigListPage_ConfigErrorID);
                    }

                    // The user's own list is requested even after a failed login, with the
                    // caller's license as both requester and owner; a reply without "license_id"
                    // adds nothing.
                    var task = await Task.Run(() => native.GetCloudFileListAsync(LicenseID, LicensePW, LicenseID, (byte)CloudFileType.calCheckRecord));

                    if (task.Contains("license_id"))
                    {
                        var cloudCalChecks = JsonConvert.DeserializeObject<List<CloudCalChecks>>(task);

                        var cccIndexInt = 0;

                        for (int i = 0; i < cloudCalChecks.Count; i++)
                        {
                            // Only records whose cloud entry holds both the .txt and the .pdf file
                            // are listed.
                            if (cloudCalChecks[i].FileTypes.Txt && cloudCalChecks[i].FileTypes.Pdf)
                            {
                                // Keeps the part of the cloud date before its first space, e.g.
                                // "<day> <time>" gives "<day>", so cloud dates look like the plain
                                // dates in local records.
                                cccIndexInt = cloudCalChecks[i].Date.IndexOf(' ');
                                var cccDateStr = cloudCalChecks[i].Date.Substring(0, cccIndexInt);
                                // Cloud rows get the provisional index, Cloud true, the record's
                                // calcheck_id as CloudIndex and Local false; FileName keeps the
                                // cloud's full file_name.
                                Items.Add(new DirFile(iii.ToString("D2"), cloudCalChecks[i].Tag, cloudCalChecks[i].DeviceID, cloudCalChecks[i].Model, cccDateStr, cloudCalChecks[i].FileName, cloudCalChecks[i].Notes, cloudCalChecks[i].CalType, cloudCalChecks[i].Signature, true, cloudCalChecks[i].Id, false));
                                iii++;
                            }
                        }
                    }

                    // Only show company calchecks for active subscription
                    if (_userStatus)
                    {
                        // Group members' records are only fetched for a full-rights user. Any
                        // reply without "license_id" becomes "0", which means no members.
                        var task2 = await Task.Run(() => native.GetGroupMembersAsync(LicenseID, LicensePW));

                        var tempStr = task2;
                        if (!tempStr.Contains("license_id"))
                        {
                            tempStr = "0";
                        }

                        // Are there members in the group?
                        if (tempStr != "0")
                        {
                            // Get friends calchecks as well 
                            // Parse result of group member list request
                            var membersData = JsonConvert.DeserializeObject<List<MembersDef>>(tempStr);

                            for (int i = 0; i < membersData.Count; i++)
                            {
                                // Don't show self
                                var friendID = membersData[i].LicenseId;
                                // The caller's own license is skipped because its records were
                                // added above. Other members' lists are requested with the
                                // caller's credentials and the member's license as the target.
                                if (friendID != LicenseID)
                                {
                                    // fetch calcheck list for this member
                                    var task4 = await Task.Run(() => native.GetCloudFileListAsync(LicenseID, LicensePW, friendID, (byte)CloudFileType.calCheckRecord));

                                    // From here tempStr holds either a member's file list or "0".
                                    // "0" means the member was skipped or the request failed, and
                                    // that member is passed over.
                                    tempStr = task4;

                                    // Handle http call errors
                                    if (!tempStr.Contains("license_id"))
                                    {
                                        tempStr = "0";
                                    }
                                }
                                else
                                {
                                    tempStr = "0";
                                }

                                // yes.. get/parse the members CalChecks
                                if (tempStr != "0")
                                {
                                    // Parse cloud file list
                                    var cloudCalChecks = JsonConvert.DeserializeObject<List<CloudCalChecks>>(tempStr);

                                    // Same filter and row layout as the user's own records, and
                                    // iii keeps counting across members.
                                    var cccIndexInt = 0;

                                    for (int ii = 0; ii < cloudCalChecks.Count; ii++)
                                    {
                                        if (cloudCalChecks[ii].FileTypes.Txt && cloudCalChecks[ii].FileTypes.Pdf)
                                        {
                                            cccIndexInt = cloudCalChecks[ii].Date.IndexOf(' ');
                                            var cccDateStr = cloudCalChecks[ii].Date.Substring(0, cccIndexInt);
                                            Items.Add(new DirFile(iii.ToString("D2"), cloudCalChecks[ii].Tag, cloudCalChecks[ii].DeviceID, cloudCalChecks[ii].Model, cccDateStr, cloudCalChecks[ii].FileName, cloudCalChecks[ii].Notes, cloudCalChecks[ii].CalType, cloudCalChecks[ii].Signature, true, cloudCalChecks[ii].Id, false));
                                            iii++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Do we have local files?
            var iStat = false;
            // Local index file: one JSON record per line, each line after the first starting with
            // a comma (see CalCheckDownload).
            var filename = databasePath + "CalibrationDataFF.txt";
            iStat = FileSystem.Current.AppData.FileExists(filename);
            // With no cloud rows and no index file, the list stays empty and the method returns
            // after its alert. The merge step, the property notifications and the final cloud
            // alerts are skipped.
            if(!iStat && iii == 0)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert(TextResource.CalCheckListPage_NoSavedCalsID, TextResource.CalCheckListPage_CalCheckErrorID);
                return;
            }
            else
            {
                if (iStat)
                {
                    var file = FileSystem.Current.AppData.GetFile(filename);
                    StreamReader reader = new StreamReader(file.OpenRead());
                    var readText = reader.ReadToEnd();
                    // Wraps the comma-joined lines into a JSON array and drops line breaks, e.g.
                    // "{a}\n,{b}\n" becomes "[{a},{b}]".
                    readText = readText.Insert(0, "[");
                    readText += "]";
                    readText = readText.Replace(System.Environment.NewLine, "");

                    var LocalCalChecks = JsonConvert.DeserializeObject<List<CalCheckDBData>>(readText);
                    for (int i = 0; i < LocalCalChecks.Count; i++)
                    {
                        // Local rows show only the part after the last '/', while cloud rows keep
                        // the cloud file name; the merge below compares these values.
                        var indx = LocalCalChecks[i].filename.LastIndexOf('/');
                        var name = LocalCalChecks[i].filename.Substring(indx + 1);

                        // A leading U+FEFF byte-order mark is removed from the tag so it neither
                        // shows nor changes comparisons.
                        if(LocalCalChecks[i].tag.IndexOf('\uFEFF')==0)
                            LocalCalChecks[i].tag = LocalCalChecks[i].tag.Substring(1);

                        // Local rows have Cloud false, CloudIndex "0" and Local true. calType is
                        // passed as the raw as-found value that AsFoundLeft later prefixes with
                        // "As ".
                        Items.Add(new DirFile(iii.ToString("D2"), LocalCalChecks[i].tag, LocalCalChecks[i].deviceID, LocalCalChecks[i].model, LocalCalChecks[i].date,
                            name, LocalCalChecks[i].notes, LocalCalChecks[i].calType, LocalCalChecks[i].signature, false, "0", true));
                        iii++;
                    }
                    reader.Dispose();
                    reader = null;
                }
            }

            // Merge entries that exist both locally and in the cloud
            var sortedList = _items.OrderBy(o => o.FileName).ToList();
            // New rows take the current mode so their bindings match the page.
            for (int i = 0; i < sortedList.Count; i++)
                sortedList[i].ManageMode = _manageMode;

            // Walks backward over rows sorted by name, so equal names sit next to each other and
            // RemoveAt(i - 1) only shifts rows already visited. Example: [A local, A cloud, B
            // local] at i=2 compares B with A and keeps both. At i=1 the two A rows merge into
            // index 1, and index 0 is removed.
            for (int i = sortedList.Count - 1; i > 0; i--)
            {
                // The database folder prefix is removed before comparing, so a full path and a
                // bare name can still match.
                var currentName = sortedList[i].FileName.Replace(databasePath, "");
                var previousName = sortedList[i - 1].FileName.Replace(databasePath, "");
                // Only a pair with the same name where one entry is cloud-only and the other
                // local-only is merged; two cloud entries with the same name both stay.
                if (currentName == previousName && sortedList[i].Cloud != sortedList[i].Local
                    && sortedList[i - 1].Cloud != sortedList[i - 1].Local && sortedList[i].Cloud != sortedList[i - 1].Cloud)
                {
                    // The surviving row is marked as held in both places, and from then on
                    // DirFile.Image returns the combined icon.
                    sortedList[i].Cloud = true;
                    sortedList[i].Local = true;
                    sortedList[i].Image = _localandcloudImage;
                    // Only a local row has "0", so the merged row keeps the cloud record's id,
                    // e.g. current "0" and previous "57" gives "57".
                    if (sortedList[i].CloudIndex == "0")
                        sortedList[i].CloudIndex = sortedList[i - 1].CloudIndex;
                    sortedList.RemoveAt(i - 1);
                }
            }

            // Restores load order (cloud first, then local) by the provisional indexes, then
            // renumbers 00, 01, 02 and so on so that merges leave no gaps.
            var reOrderedList = sortedList.OrderBy(o => o.Index).ToList();
            _items.Clear();
            var lIndex = 0;
            foreach (var orderedItem in reOrderedList)
            {
                orderedItem.Index = lIndex.ToString("D2");
                _items.Add(orderedItem);
                lIndex++;
            }

            // The old selection may refer to a row that no longer exists, so it is dropped.
            _selectedItem = null;
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            UserDialogs.Instance.HideLoading();
            // These alerts come after the loading dialog closes. loginOk is only set in the
            // connected cloud branch, so the offline case gets this login alert as well as the
            // earlier one.
            if (bCloud)
            {
                if (!loginOk)
                    UserDialogs.Instance.Alert("Cloud enabled, but login failed.  Check User data in Settings", TextResource.ConfigListPage_ConfigErrorID);
                else
                {
                    if(!_userStatus)
                        UserDialogs.Instance.Alert("Cloud enabled, but Cloud subscription inactive", TextResource.ConfigListPage_ConfigErrorID);
                }
            }
        }

        /// <summary>
        /// Leaves for the device explorer and stops listening for back presses first, so a later
        /// back press is not handled by this page.
        /// </summary>
        private void Back()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        /// <summary>
        /// Starting a new calibration needs DeviceExplorerViewModel.Instance.DisplayDocumentDevice.
        /// Otherwise the user only sees a wait message, and bUpdateList stays unchanged.
        /// </summary>
        private void CalDefine()
        {
            if (DeviceExplorerViewModel.Instance.DisplayDocumentDevice)
            {
                bUpdateList = true;
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckDefine);
            }
            else
            {
                UserDialogs.Instance.Alert("Waiting on device to fully load", "CalCheck");
            }
        }

        /// <summary>
        /// Delete-all path used when the cloud is off. Every row, whatever its location, is copied
        /// as a local-only row and passed to LocalDelete with messages suppressed. One summary
        /// alert and an Update follow.
        /// </summary>
        private void ExitConformDelete(bool exit)
        {
            if (!exit) return;
 
            UserDialogs.Instance.ShowLoading("Deleting files...");

            List<DirFile> reOrderedList = _items.OrderBy(o => o.Index).ToList();
            for (int i = 0; i < reOrderedList.Count; i++)
            {
                // LocalDelete only reads FileName, so the other copied fields just fill the
                // constructor. tempItem ends up holding the last row.
                tempItem = new DirFile("0", reOrderedList[i].Tag, reOrderedList[i].DeviceID, reOrderedList[i].DeviceModel, reOrderedList[i].Date, reOrderedList[i].FileName, reOrderedList[i].Notes, reOrderedList[i].AsFoundLeft, reOrderedList[i].Signature, false, "0", true);
                LocalDelete(tempItem, true);
            }

            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.Alert("Deletes successful", "Cal Check Management");
            Update();
        }

        /// <summary>
        /// Outside manage mode it starts a new calibration. In manage mode it opens the
        /// upload/download/delete picker when the cloud is on, or else asks to confirm deleting
        /// every local record.
        /// </summary>
        async void Button2()
        {
            if (_manageMode)
            {
                if (bCloud)
                {
                    // Show selection for deletes/uploads/downloads
                    var popupViewModel = new PickerPopupViewModel
                    {
                        ID = 0,
                        OriginalValue = _allOption,
                        Items = _selectAllOptions.ToList(),
                        Index = _allOption,
                        Title = "Select operation",
                        OkAction = AllOptionPickerOk,
                        CancelAction = AllOptionPickerCancel
                    };

                    var popup = new PickerPopup(popupViewModel);
                    await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
                }
                else
                {
                    ConfirmConfig cfg = new ConfirmConfig()
                    {
                        Title = "Delete All Calibrations",
                        CancelText = TextResource.NoID,
                        OkText = TextResource.YesID,
                        Message = "Are you sure?",
                        OnAction = (exit) => ExitConformDelete(exit)
                    };
                    UserDialogs.Instance.Confirm(cfg);
                }
            }
            else
            {
                CalDefine();
            }
        }

        /// <summary>
        /// The picker is closed first, then the chosen index picks the branch: 0 uploads every
        /// local-only row, 1 downloads every cloud-only row, and 2 opens a second picker for
        /// delete-all.
        /// </summary>
        private async void AllOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
 
            if (index == 0)     // All Uploads
            {
                var native = DependencyService.Get<INativeServices>();

                if (!native.GetIsConnected())
                {
                    UserDialogs.Instance.Alert("Cloud not available, Upload not possible", TextResource.ConfigListPage_ConfigErrorID);
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Uploading files...");
                    var reOrderedList = _items.OrderBy(o => o.Index).ToList();
                    bool upStatus = true;
                    for (int i = 0; i < reOrderedList.Count; i++)
                    {
                        // Only local-only rows are sent, and the loop stops at the first failed
                        // upload, so upStatus describes the last row tried.
                        if (reOrderedList[i].Local && reOrderedList[i].Cloud == false)
                        {
                            // Substring(3) removes the "As " prefix that AsFoundLeft adds, e.g.
                            // "As X" gives "X", so the copy's AsFoundLeft is "As X" again rather
                            // than "As As X".
                            tempItem = new DirFile("0", reOrderedList[i].Tag, reOrderedList[i].DeviceID, reOrderedList[i].DeviceModel, reOrderedList[i].Date, reOrderedList[i].FileName, reOrderedList[i].Notes, reOrderedList[i].AsFoundLeft.Substring(3), reOrderedList[i].Signature, false, "0", true);
                            // Each call checks the connection, logs in again and refreshes
                            // _userStatus, and it shows its own error alerts.
                            upStatus = await CalCheckUpload(tempItem, true);
                            if (!upStatus)
                                break;
                        }
                    }
                    UserDialogs.Instance.HideLoading();
                    if (upStatus)
                        UserDialogs.Instance.Alert("Uploads successful", "Cal Check Management");
                    else
                        UserDialogs.Instance.Alert("Uploads failed", "Cal Check Management");
                    Update();
                }
            }
            else
            {
                if (index == 1)  // Download All
                {
                    UserDialogs.Instance.ShowLoading("Downloading files...");
                    var reOrderedList = _items.OrderBy(o => o.Index).ToList();
                    bool downloadStatus = true;
                    for (int i = 0; i < reOrderedList.Count; i++)
                    {
                        // Only cloud-only rows are fetched, stopping at the first failure. There
                        // is no separate connection check here because CalCheckDownload depends on
                        // bCloud instead.
                        if (reOrderedList[i].Local == false && reOrderedList[i].Cloud)
                        {
                            // The copy keeps Cloud true and the row's CloudIndex, which
                            // CalCheckDownload needs to fetch the files.
                            tempItem = new DirFile("0", reOrderedList[i].Tag, reOrderedList[i].DeviceID, reOrderedList[i].DeviceModel, reOrderedList[i].Date, reOrderedList[i].FileName, reOrderedList[i].Notes, reOrderedList[i].AsFoundLeft.Substring(3), reOrderedList[i].Signature, true, reOrderedList[i].CloudIndex, false);
                            downloadStatus = await CalCheckDownload(tempItem, true);
                            if (!downloadStatus)
                                break;
                        }
                    }
                    UserDialogs.Instance.HideLoading();
                    if (downloadStatus)
                        UserDialogs.Instance.Alert("Downloads successful", "Cal Check Management");
                    else
                        UserDialogs.Instance.Alert("Downloads failed", "Cal Check Management");
                    Update();
                }
                else
                {
                    // Opens a second picker with cloud-only and local-only choices; the chosen
                    // action happens in DeleteAllOptionPickerOk.
                    if (index == 2)  // Delete All
                    {
                        var popupViewModel = new PickerPopupViewModel
                        {
                            ID = 0,
                            OriginalValue = _allOption,
                            Items = _deleteAllOptions.ToList(),
                            Index = _deleteOption,
                            Title = "Multiple Locations, Select Delete option",
                            OkAction = DeleteAllOptionPickerOk,
                            CancelAction = DeleteOptionPickerCancel
                        };

                        var popup = new PickerPopup(popupViewModel);
                        await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
                    }
                }
            }
        }

        private async void AllOptionPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Switches manage mode and shows a loading dialog while the rows are rebuilt.
        /// </summary>
        private void Button1()
        {
            if (_manageMode)
            {
                UserDialogs.Instance.ShowLoading("Updating display...");
                _manageMode = false;
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Updating display...");
                _manageMode = true;
            }

            // DirFile raises no change events, so each row's flag is set here and the rows are
            // re-added below to make the list redraw them.
            for (int i=0; i<_items.Count;i++)
            {
                _items[i].ManageMode = _manageMode;
            }

            // Clearing and re-adding in Index order makes the list rebuild every row with the new
            // ManageMode and DirectionImage.
            var reOrderedList = _items.OrderBy(o => o.Index).ToList();
            _items.Clear();
            foreach (var item in reOrderedList)
                _items.Add(item);

            RaisePropertyChanged(() => ManageMode);
            RaisePropertyChanged(() => Button1Text);
            RaisePropertyChanged(() => Button2Text);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => HeaderTxt);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// A row held in both places opens a picker and stores the row in tempItem for
        /// DeleteOptionPickerOk. A single-location row is deleted from that place and the list is
        /// reloaded.
        /// </summary>
        private async void DeleteCalCheck(DirFile item)
        {
            if (item.Cloud && item.Local)
            {
                tempItem = item;

                // Dialog for cloud/local
                var popupViewModel = new PickerPopupViewModel
                {
                    ID = 0,
                    OriginalValue = _allOption,
                    Items = _deleteOptions.ToList(),
                    Index = _deleteOption,
                    Title = "Multiple Locations, Select Delete option",
                    OkAction = DeleteOptionPickerOk,
                    CancelAction = DeleteOptionPickerCancel
                };

                var popup = new PickerPopup(popupViewModel);
                await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
            }
            else
            {
                if (item.Local && !item.Cloud)
                {
                    LocalDelete(item, false);
                }
                if (item.Cloud && !item.Local)
                {
                    var index = item.CloudIndex;
                    // The cloud result is not checked here; CloudDelete shows its own alerts and
                    // Update reloads the list either way.
                    var fTask = await CloudDelete(index, false);
                }
                Update();
            }
        }

        /// <summary>
        /// Deletes a record's local .txt and .pdf files and rewrites the index file without its
        /// line. The rewrite goes to CalibrationDataFFNew.txt first and then replaces the original.
        /// </summary>
        private void LocalDelete(DirFile item, bool suppressMsg)
        {
            string SFilename = item.FileName;

            // Does this file exist in the new calcheck ?
            var file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFFNew.txt");
            // Removes any leftover temporary index so the rewrite starts from an empty file.
            if (file.Exists)
                file.Delete();

            // Is this file in the new calcheck dir ?
            var filesPath = DependencyService.Get<IFileServices>().ExternalStoragePath;
            // Bare names, as local rows hold them, get the document directory added, e.g. "cal01"
            // becomes storage + directory + "cal01". Names that already contain the storage path
            // are used as given.
            filePath = filesPath + StringResources.DocumentDeviceDirectory;
            if (!SFilename.Contains(filesPath))
                SFilename = filePath + SFilename;

            // Delete text and PDF files
            file = FileSystem.Current.Public.GetFile(SFilename + ".txt");
            if (file.Exists)
                file.Delete();

            file = FileSystem.Current.Public.GetFile(SFilename + ".pdf");
            if (file.Exists)
                file.Delete();

            //
            // Now delete this cal record from the CalibrationDataFF data file
            //
            StreamReader reader = new StreamReader(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFF.txt").OpenRead());

            StreamWriter writer = new StreamWriter(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFFNew.txt").OpenWrite(), System.Text.Encoding.UTF8);

            string line;
            var index = 0;
            // Every kept line after the first starts with a comma. If the first record is removed,
            // the next kept line loses its first character so the file still starts with an
            // object, e.g. "{A}", ",{B}", ",{C}" become "{B}", ",{C}".
            var bRemoveComma = false;
            while (true)
            {
                if (reader.EndOfStream)
                {
                    break;
                }

                // Add record to new file except for this one we're trying to remove.
                line = reader.ReadLine();
                // Matching is by the record's file name, whole or as its last path part.
                if (!LineHasFileName(line, item.FileName))
                {
                    // The flag stays set through further removed lines and clears on the first
                    // line that is written.
                    if (bRemoveComma)
                    {
                        line = line.Substring(1);
                        bRemoveComma = false;
                    }
                    writer.WriteLine(line);
                }
                else
                {
                    // first line has preceeding comma, so remove it in case this is the first record
                    if (index == 0)
                        bRemoveComma = true;
                }
                index++;
            }
            // Disposing the writer flushes it, and the temporary file must be complete before it
            // is copied.
            reader.Dispose();
            reader = null;
            writer.Dispose();
            writer = null;

            // Remove old file
            file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFF.txt");
            // The old index is removed whether or not any line was dropped.
            file.Delete();

            // Copy this new file
            file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFFNew.txt");
            // The rewrite is copied back only if it holds more than 3 bytes. A file holding only
            // the 3-byte UTF-8 mark or nothing counts as empty, so deleting the last record leaves
            // no index file and Update reports no saved calibrations.
            if (file.Length > 3)
            {
                file.CopyTo(databasePath + "CalibrationDataFF.txt");
            }
            file.Delete();

            if(!suppressMsg)
                UserDialogs.Instance.Alert("Local Delete successful", "Cal Check Management");
        }

        /// <summary>
        /// Decides whether one index line belongs to the record being removed by parsing the line
        /// and comparing its filename. A match can be the whole stored value or the part after its
        /// last '/'. Example: stored "/x/docs/cal01" matches "cal01" but not "cal0".
        /// </summary>
        private static bool LineHasFileName(string line, string fileName)
        {
            CalCheckDBData data;
            try
            {
                data = JsonConvert.DeserializeObject<CalCheckDBData>(line.TrimStart('\uFEFF', ','));
            }
            catch (JsonException)
            {
                // A line that isn't valid JSON is matched by plain substring search instead.
                return line.Contains(fileName);
            }
            // A line without a filename never matches and is kept.
            if (data == null || data.filename == null)
                return false;
            var name = data.filename.Substring(data.filename.LastIndexOf('/') + 1);
            return data.filename == fileName || name == fileName;
        }

        /// <summary>
        /// Deletes a cloud record in three steps: the .txt file, then the .pdf file, then the
        /// record. It stops at the first reply that fails its check. The file deletes must echo the
        /// cloud index, and the record delete must contain "CalCheck Deleted". It returns true only
        /// when all three pass.
        /// </summary>
        private async Task<bool> CloudDelete(string cloudIndex, bool suppressMsg)
        {
            bool bRetStatus = false;
            var native = DependencyService.Get<INativeServices>();

            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            // Refused while _userStatus is false, and that flag comes only from an earlier Update
            // or upload.
            if (!_userStatus)
            {
                UserDialogs.Instance.Alert("Cloud Delete not allowed when Cloud subscription not active", "Cal Check Management");
                bRetStatus = false;
            }
            else
            {
                // With the cloud off, it returns false without any message.
                if (bCloud)
                {
                    var task3 = await Task.Run(() => native.DeleteCloudFileAsync(LicenseID, LicensePW, cloudIndex, "txt", (byte)CloudFileType.calCheckRecord));

                    if (!task3.Contains(cloudIndex))
                    {
                        UserDialogs.Instance.Alert(".txt file delete failed: " + task3, TextResource.ConfigListPage_ConfigErrorID);
                        bRetStatus = false;
                    }
                    else
                    {
                        var task4 = await Task.Run(() => native.DeleteCloudFileAsync(LicenseID, LicensePW, cloudIndex, "pdf", (byte)CloudFileType.calCheckRecord));

                        if (!task4.Contains(cloudIndex))
                        {
                            UserDialogs.Instance.Alert(".pdf file delete failed: " + task4, TextResource.ConfigListPage_ConfigErrorID);
                            bRetStatus = false;
                        }
                        else
                        {
                            var task2 = await Task.Run(() => native.DeleteCloudRecordAsync(LicenseID, LicensePW, cloudIndex, (byte)CloudFileType.calCheckRecord));
                            if (!task2.Contains("CalCheck Deleted"))
                            {
                                UserDialogs.Instance.Alert("Delete failed: " + task2, TextResource.ConfigListPage_ConfigErrorID);
                                bRetStatus = false;
                            }
                            else
                            {
                                if (!suppressMsg)
                                {
                                    UserDialogs.Instance.Alert("Cloud Delete successful", "Cal Check Management");
                                }
                                bRetStatus = true;
                            }
                        }
                    }
                }
            }

            return (bRetStatus);
        }

        /// <summary>
        /// Callback of the single-row delete confirmation; a No answer does nothing.
        /// </summary>
        private void ExitConform(bool exit, DirFile item)
        {
            if (!exit) return;

            DeleteCalCheck(item);
        }

        /// <summary>
        /// Answers the picker opened by DeleteCalCheck and acts on tempItem: 0 deletes the cloud
        /// copy, 1 the local copy and 2 both. Update follows in every case.
        /// </summary>
        private async void DeleteOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();

            if (index == 0)
            {
                var cloudCalCheckStr = tempItem.CloudIndex;
                var TConfirm = await CloudDelete(cloudCalCheckStr, false);
            }
            else if (index == 1)
            {
                LocalDelete(tempItem, false);
            }
            else if (index == 2)
            {
                // For "Both" the local delete runs even if the cloud delete failed.
                var cloudCalCheckStr = tempItem.CloudIndex;
                var TConfirm = await CloudDelete(cloudCalCheckStr, false);

                LocalDelete(tempItem, false);
            }

            Update();
        }

        private async void DeleteOptionPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Applies delete-all to one location. Connectivity is checked first for both choices, so
        /// with no connection nothing is deleted and the list is not reloaded.
        /// </summary>
        private async void DeleteAllOptionPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();

            var native = DependencyService.Get<DaltaNor.DependencyObjects.INativeServices>();

            var cloudIsConnected = native.GetIsConnected();
            if (!cloudIsConnected)
            {
                UserDialogs.Instance.Alert("Cloud not available, Only local files deleted", TextResource.ConfigListPage_ConfigErrorID);
            }
            else
            {

                UserDialogs.Instance.ShowLoading("Deleting files...");
                List<DirFile> reOrderedList = _items.OrderBy(o => o.Index).ToList();
                bool delStatus = true;
                for (int i = 0; i < reOrderedList.Count; i++)
                {
                    // Delete them only from Cloud/Local
                    if ((index == 0) && reOrderedList[i].Cloud && cloudIsConnected)
                    {
                        // Choice 0 deletes the cloud copy of every row that has one and stops at
                        // the first failed CloudDelete, leaving local files in place.
                        delStatus = await CloudDelete(reOrderedList[i].CloudIndex, true);
                        if (!delStatus)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Choice 1 deletes the local files and index line of every row with a
                        // local copy. delStatus stays true here because LocalDelete returns
                        // nothing.
                        if ((index == 1) && reOrderedList[i].Local)
                        {
                            tempItem = new DirFile("0", reOrderedList[i].Tag, reOrderedList[i].DeviceID, reOrderedList[i].DeviceModel, reOrderedList[i].Date, reOrderedList[i].FileName, reOrderedList[i].Notes, reOrderedList[i].AsFoundLeft, reOrderedList[i].Signature, false, "0", true);
                            LocalDelete(tempItem, true);
                        }
                    }
                }
                UserDialogs.Instance.HideLoading();
                if (delStatus)
                    UserDialogs.Instance.Alert("Deletes successful", "Cal Check Management");
                else
                    UserDialogs.Instance.Alert("Deletes failed", "Cal Check Management");
                Update();
            }

        }

        /// <summary>
        /// Fetches a cloud record's .pdf and .txt into the document directory and appends its
        /// metadata to the local index. It returns true only when both files arrive and the line is
        /// written; with the cloud off it returns false.
        /// </summary>
        private async Task<bool> CalCheckDownload(DirFile item, bool suppressMsg)
        {
            bool bReturnStatus = false;
            var native = DependencyService.Get<INativeServices>();

            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            var File = item.FileName;
            var CalCheckID = item.CloudIndex;

            var filespath = DependencyService.Get<IFileServices>().ExternalStoragePath;
            var filePath = filespath + StringResources.DocumentDeviceDirectory;

            if (bCloud )
            {
                var targetFile = string.Empty;

                // Keeps the text after the last slash of either kind, e.g. "a\\b/cal01" gives
                // "cal01", so files are always written into the document directory.
                var index = File.LastIndexOfAny(new[] { '\\', '/' });
                if (index != -1)
                {
                    File = File.Substring(index + 1, File.Length - index - 1);
                }

                // A name that is empty after trimming, such as from "dir/", or that is "." or
                // "..", is rejected before any request is made.
                if (File.Length == 0 || File == "." || File == "..")
                {
                    return (false);
                }
                targetFile = filePath + File;

                // Write PDF file from cloud
                var task = await Task.Run(() => native.GetCloudFileAsync(LicenseID, LicensePW, targetFile, CalCheckID, "pdf", (byte)CloudFileType.calCheckRecord));
                // The .txt file is only fetched after the .pdf succeeds. If either fails, the
                // method returns false without an alert of its own.
                if (task == true)
                {
                    var task2 = await Task.Run(() => native.GetCloudFileAsync(LicenseID, LicensePW, targetFile, CalCheckID, "txt", (byte)CloudFileType.calCheckRecord));
                    if (task2 == true)
                    {
                        // Verify that we have a database directory, else create it
                        var directory = FileSystem.Current.GetDirectory(databasePath);
                        // The index folder may not exist yet on a first download, so it is created
                        // here.
                        if(!directory.Exists)
                            directory.Create();

                        // For an existing index, a UTF-8 encoding without byte-order mark is used,
                        // so appending writes no mark into the middle of the file. A new file uses
                        // Encoding.UTF8, whose mark starts the file.
                        var fileTest = FileSystem.Current.GetFile(databasePath + "CalibrationDataFF.txt");
                        StreamWriter writer;
                        if(fileTest.Exists)
                        {
                            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
                            writer = new StreamWriter(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFF.txt").OpenWrite(), encoding);
                            encoding = null;
                        }
                        else
                            writer = new StreamWriter(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFF.txt").OpenWrite(), System.Text.Encoding.UTF8);
                        // OpenWrite starts at the beginning, so the writer seeks to the end to
                        // append.
                        writer.BaseStream.Seek(0, SeekOrigin.End);

                        // The saved line keeps the row's full FileName and stores calType without
                        // the "As " prefix, matching the lines Update reads back.
                        CalCheckDBData calCheckDBdata = new CalCheckDBData()
                        {
                            tag = item.Tag,
                            model = item.DeviceModel,
                            date = item.Date,
                            deviceID = item.DeviceID,
                            filename = item.FileName,
                            notes = item.Notes,
                            calType = item.AsFoundLeft.Substring(3),
                            signature = item.Signature
                        };

                        var jsonString = JsonConvert.SerializeObject(calCheckDBdata);
                        // Every record except the first gets a leading comma. A file holding only
                        // a 3-byte mark, or nothing, gets no comma; an earlier record makes it
                        // longer than 4 bytes.
                        if (writer.BaseStream.Position > 4)
                            jsonString = jsonString.Insert(0, ",");
                        writer.WriteLine(jsonString);

                        writer.Dispose();
                        writer = null;

                        // With suppressMsg the Update is skipped too, so bulk callers refresh once
                        // at the end.
                        if (!suppressMsg)
                        {
                            UserDialogs.Instance.Alert("Download successful", "Cal Check Management");
                            Update();
                        }
                        bReturnStatus = true;
                    }
                }
            }
            else
            {
                bReturnStatus = false;
            }
            return (bReturnStatus);
        }

        /// <summary>
        /// Uploads one local record in order: connection check, login (which refreshes
        /// _userStatus), subscription check, then creation of the cloud record, which returns its
        /// id. The .txt file is sent next, then the .pdf. Each failure shows an alert and returns
        /// false at once.
        /// </summary>
        private async Task<bool> CalCheckUpload(DirFile item, bool suppressMsg)
        {
            var native = DependencyService.Get<INativeServices>();

            var cloudIsConnected = native.GetIsConnected();
            if (!cloudIsConnected)
            {
                UserDialogs.Instance.Alert("Cloud not available, Upload not possible", TextResource.ConfigListPage_ConfigErrorID);
                return (false);
            }
 
            string LicenseID = string.Empty;
            string LicensePW = string.Empty;
            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            var task0 = await Task.Run(() => native.GetUserAsync(LicenseID, LicensePW));
            if (!task0.Contains("license_id"))
            {
                if (task0 != "0")
                {
                    UserDialogs.Instance.Alert(task0, TextResource.ConfigListPage_ConfigErrorID);
                }
                else
                {
                    UserDialogs.Instance.Alert("User Cloud Login Failed", TextResource.ConfigListPage_ConfigErrorID);
                }
                return (false);
            }
            else
            {
                var parsedUserData = JsonConvert.DeserializeObject<UserData>(task0);
                if (parsedUserData.FullRights)
                    _userStatus = true;
                else
                    _userStatus = false;
            }

            if (!_userStatus)
            {
                UserDialogs.Instance.Alert("Cloud Upload not allowed when Cloud subscription not active", "Cal Check Management");
                return (false);
            }

            // Get filename
            var index = item.FileName.LastIndexOf('/');
            // Keeps the part after the last '/'; a bare name has none and stays whole.
            var filename = item.FileName.Substring(index + 1);

            var filespath = DependencyService.Get<IFileServices>().ExternalStoragePath;
            var filePath = filespath + StringResources.DocumentDeviceDirectory;

            // Both files are read from the document directory under the bare name, with ".txt" and
            // ".pdf" added.
            var sourceFile = filePath + filename;

            var CalID = string.Empty;

            // Record metadata is sent with the row's stored FileName and the as-found value
            // without its "As " prefix.
            var fileTask = await Task.Run(() => native.AddCloudFileAsync(LicenseID, LicensePW, item.Tag, item.DeviceModel, item.DeviceID, item.FileName, item.Notes, item.Date, item.AsFoundLeft.Substring(3), item.Signature, (byte)CloudFileType.calCheckRecord));
            if (!fileTask.Contains("license_id"))
            {
                UserDialogs.Instance.Alert(fileTask, TextResource.ConfigListPage_ConfigErrorID);
                return (false);
            }
            var parsedObj = JsonConvert.DeserializeObject<AddNewCal>(fileTask);

            CalID = parsedObj.CalCheckId;
            // An empty id in a valid reply is treated as a failed record creation, and no files
            // are sent.
            if (CalID == "")
            { 
                UserDialogs.Instance.Alert(TextResource.Configuration_RecordErrorID, TextResource.Configuration_ErrorTitleID);
                return (false);
            }

            var textTask = await Task.Run(() => native.SendCloudFileAsync(LicenseID, LicensePW, sourceFile + ".txt", CalID, (byte)CloudFileType.calCheckRecord));
            if (textTask == false)
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFileTxtID, TextResource.Configuration_ErrorTitleID);
                return (false);
            }

            var pdfTask = await Task.Run(() => native.SendCloudFileAsync(LicenseID, LicensePW, sourceFile + ".pdf", CalID, (byte)CloudFileType.calCheckRecord));
            if (pdfTask == false)
            {
                UserDialogs.Instance.Alert(TextResource.Configuration_ErrorFilePdfID, TextResource.Configuration_ErrorTitleID);
                return (false);
            }

            // As with downloads, suppressMsg also skips the per-file Update.
            if (!suppressMsg)
            {
                UserDialogs.Instance.Alert("Upload successful", "Cal Check Management");
                Update();
            }
            return (true);
        }


        /// <summary>
        /// One list row. Index, Cloud, Local, CloudIndex and ManageMode can change after
        /// construction; the rest are fixed. It raises no change events, so the page only shows
        /// changes when rows are re-added.
        /// </summary>
        public class DirFile
        {
            private string _index;
            private string _tag;
            private string _date;
            private string _deviceID;
            private string _device;
            private string _filename;
            private string _notes;
            private string _asFound;
            private string _signature;
            private bool _cloud;
            private string _cloudIndex;
            private bool _local;
            private bool _manageMode;

            /// <summary>
            /// Parameter order is index, tag, deviceID, device, date, then file fields. Callers
            /// pass the model as device and the raw as-found value as asFound.
            /// </summary>
            public DirFile(string index, string tag, string deviceID, string device, string date, string filename, string notes, string asFound, string signature, bool cloud, string cloudIndex, bool local)
            {
                _index = index;
                _tag = tag;
                _date = date;
                _deviceID = deviceID;
                _device = device;
                _filename = filename;
                _notes = notes;
                _asFound = asFound;
                _signature = signature;
                _cloud = cloud;
                _cloudIndex = cloudIndex;
                _local = local;
            }

            public string Tag => _tag;

            public string Date => _date;

            public string DeviceID => _deviceID;

            public string DeviceModel => _device;

            public string FileName => _filename;

            public string Notes => _notes;

            /// <summary>
            /// Adds "As " to the stored value, e.g. "X" becomes "As X". Callers that rebuild a row
            /// take Substring(3) to get "X" back.
            /// </summary>
            public string AsFoundLeft => "As " + _asFound;

            public string Signature => _signature;

            /// <summary>
            /// Static images shared by all rows; Image picks among them.
            /// </summary>
            private static ImageSource _cloudImage = ImageSource.FromFile(ImageResources.Cloud);
            private static ImageSource _localImage = ImageSource.FromFile(ImageResources.Local);
            private static ImageSource _localandcloudImage = ImageSource.FromFile(ImageResources.LocalandCloud);

            /// <summary>
            /// Two-digit position text such as "03". Update and Button1 sort by it, and the
            /// renumbering in Update rewrites it.
            /// </summary>
            public string Index
            {
                get
                {
                    return _index;
                }
                set
                {
                    _index = value;
                }
            }

            public bool Cloud
            {
                get
                {
                    return _cloud;
                }
                set
                {
                    _cloud = value;
                }
            }

            public string CloudIndex
            {
                get
                {
                    return _cloudIndex;
                }
                set
                {
                    _cloudIndex = value;
                }
            }

            public bool Local
            {
                get
                {
                    return _local;
                }
                set
                {
                    _local = value;
                }
            }

            /// <summary>
            /// Cloud-only rows get the cloud icon and local-only rows the local icon; every other
            /// flag pair gets the combined icon. The empty setter ignores assignments.
            /// </summary>
            public ImageSource Image
            {
                get
                {
                    if(_cloud && (!_local))
                    {
                        return _cloudImage;
                    }
                    else if(_local && (!_cloud))
                    {
                        return _localImage;
                    }
                    else
                        return _localandcloudImage;
                }
                set { }
            }

            /// <summary>
            /// The location icon shows only outside manage mode.
            /// </summary>
            public bool LocationVisible => (_manageMode == false) ? true : false;

            /// <summary>
            /// Copied from the view model's mode by Update and Button1; it decides LocationVisible.
            /// </summary>
            public bool ManageMode
            {
                get
                {
                    return _manageMode;
                }
                set
                {
                    _manageMode = value;
                }
            }

            /// <summary>
            /// Uses the outer class's private static delete icon.
            /// </summary>
            public ImageSource DeleteImage => _deleteImage;

            /// <summary>
            /// Shows the transfer FileCommand would do: download for cloud-only rows, upload for
            /// local-only rows only when the static Instance has the cloud on, and nothing
            /// otherwise.
            /// </summary>
            public ImageSource DirectionImage
            {
                get
                {
                    if(_cloud && (!_local))
                    {
                        return _downloadImage;
                    }
                    else if(_local && (!_cloud))
                    {
                        if (Instance.bCloud)
                            return _uploadImage;
                        else
                            return null;
                    }
                    else
                        return null;
                }
                set { }
            }

            public ImageSource DownloadImage => _downloadImage;


            /// <summary>
            /// Same six star widths as the view model's header columns, so cells line up with the
            /// header; change both together.
            /// </summary>
            public GridLength Width1
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.05, GridUnitType.Star);
                    else
                        return new GridLength(0.06, GridUnitType.Star);
                }
            }

            public GridLength Width2
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.2, GridUnitType.Star);
                    else
                        return new GridLength(0.24, GridUnitType.Star);
                }
            }


            public GridLength Width3
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.3, GridUnitType.Star);
                    else
                        return new GridLength(0.23, GridUnitType.Star);
                }
            }


            public GridLength Width4
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.2, GridUnitType.Star);
                    else
                        return new GridLength(0.3, GridUnitType.Star);
                }
            }


            public GridLength Width5
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.1, GridUnitType.Star);
                    else
                        return new GridLength(0.17, GridUnitType.Star);
                }
            }


            public GridLength Width6
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.17, GridUnitType.Star);
                }
            }


        }

        /// <summary>
        /// Shape of the login reply from GetUserAsync; in this class only FullRights is read.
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
            /// <summary>
            /// Parsed as a real boolean, unlike the string flags around it, and it alone sets
            /// _userStatus.
            /// </summary>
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
            public List<Object> OtherLicenseIds { get; set; }
            [JsonProperty("shared_from")]
            public List<Object> SharedFrom { get; set; }
            [JsonProperty("shared_to")]
            public List<Object> SharedTo { get; set; }
            [JsonProperty("join_request")]
            public List<string> JoinRequest { get; set; }
            [JsonProperty("group_request")]
            public List<Object> GroupRequest { get; set; }
        }

        /// <summary>
        /// One element of a cloud file list. calcheck_id becomes a row's CloudIndex, and the date
        /// is trimmed at its first space when listed.
        /// </summary>
        public class CloudCalChecks
        {
            [JsonProperty("calcheck_id")]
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
            /// <summary>
            /// The JSON key long_tag fills DeviceID.
            /// </summary>
            [JsonProperty("long_tag")]
            public string DeviceID { get; set; }
            [JsonProperty("file_name")]
            public string FileName { get; set; }
            [JsonProperty("notes")]
            public string Notes { get; set; }
            [JsonProperty("file_types")]
            public FileTypes FileTypes { get; set; }
            [JsonProperty("caltype")]
            public string CalType { get; set; }
            [JsonProperty("signature")]
            public string Signature { get; set; }
        }

        /// <summary>
        /// Tells which files a cloud record holds; Update lists a record only when both are true.
        /// </summary>
        public class FileTypes
        {
            [JsonProperty("txt")]
            public bool Txt { get; set; }
            [JsonProperty("pdf")]
            public bool Pdf { get; set; }
        }

        /// <summary>
        /// One group member from GetGroupMembersAsync; only LicenseId is read, to fetch that
        /// member's records and skip the caller.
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
        /// Reply of AddCloudFileAsync; CalCheckUpload reads only CalCheckId and uses it to attach
        /// the .txt and .pdf.
        /// </summary>
        public class AddNewCal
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
            [JsonProperty("caltype")]
            public string CalType { get; set; }
            [JsonProperty("signature")]
            public string Signature { get; set; }
            [JsonProperty("calcheck_id")]
            public string CalCheckId { get; set; }
        }

        /// <summary>
        /// One line of the local index, with property names used unchanged as JSON keys. calType
        /// holds the raw as-found value without "As ", and filename may be a full path or a bare
        /// name.
        /// </summary>
        public class CalCheckDBData
        {
            public string tag { get; set; }
            public string model { get; set; }
            public string date { get; set; }
            public string deviceID { get; set; }
            public string filename { get; set; }
            public string notes { get; set; }
            public string calType { get; set; }
            public string signature { get; set; }
        }
    }
}
