using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using DaltaNor.Views;
using Acr.UserDialogs;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using DaltaNor.Views.Pages;
using DaltaNor.Style;
using Acr.Settings;
using DaltaNor.DependencyObjects;
using Newtonsoft.Json.Linq;


namespace DaltaNor.ViewModels
{
    /// <summary>
    /// View model for the user-management page. Active loads the stored license credentials and
    /// copy choice, then fetches the user record through INativeServices and derives subscription
    /// and group state from it. Commands handle the email update, the copy picker, group
    /// management, purchase and back navigation.
    /// </summary>
    public class UserViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// The constructor assigns each new instance here, so the field always points at the most
        /// recently created view model.
        /// </summary>
        public static UserViewModel Instance = null;

        //Properties

        #region Properties
        public string Email { get; set; } = string.Empty;
        /// <summary>
        /// Read from the "LicenseID" setting in Active and passed together with LicensePW to every
        /// native service call in this class.
        /// </summary>
        public string LicenseID { get; set; } = string.Empty;
        public string LicensePW { get; set; } = string.Empty;
        /// <summary>
        /// Shown group text. It holds the group's name when the user has a group and an active
        /// subscription; otherwise GetUserInfo sets "None" or a request-status message.
        /// </summary>
        public string GroupName { get; set; } = string.Empty;
        /// <summary>
        /// Set only by GetGroupName, from the info for the requested group.
        /// </summary>
        public string PendingGroupName { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        /// <summary>
        /// Raw string from the server's cloud_expiration field, shown without reformatting.
        /// </summary>
        public string SubEnd { get; set; } = string.Empty;

        /// <summary>
        /// Index into _copies: 0 is "Disabled" and 1 is "Enabled". It is stored under the
        /// "CopyLocal" setting, and Active sets it to 1 when that setting is absent.
        /// </summary>
        byte _copy = 0;
        readonly string[] _copies = { "Disabled", "Enabled" };
        /// <summary>
        /// Email as it stood when Active ran or after a successful update; UpdateSettings compares
        /// Email against it to decide whether to call the server.
        /// </summary>
        string _origEmail;

        /// <summary>
        /// True when the server record lists at least one group_request entry.
        /// </summary>
        public bool _membershipRequested = false;
        /// <summary>
        /// First group_request entry converted with ToString; Manage hands it to GroupViewModel as
        /// RequestGroupID.
        /// </summary>
        private string _groupIDRequest;
        /// <summary>
        /// True only when the record has join_request entries; every other path in GetUserInfo
        /// clears it.
        /// </summary>
        public bool _adminWait = false;
        /// <summary>
        /// True when the record's cloud field equals exactly "Active". It drives ButtonEnabled,
        /// SubStatus, ButtonTextColor and PurchButtonEnabled, which have no setters and refresh
        /// only through the notifications at the end of GetUserInfo.
        /// </summary>
        public bool _userStatus = false;     //user subscription status
        private bool _displayDate = false;
        #endregion

        public UserViewModel()
        {
            Instance = this;
            _userStatus = false;
            _displayDate = false;

            UpdateSettingsCommand = new Command(UpdateSettings);
            ManageCommand = new Command(Manage);
            CopyCommand = new Command(CopyHit);
            BackCommand = new Command(Return);
            PurchaseCommand = new Command(Purchase);
        }

        // Button FrameGroup enable status
        public bool ButtonEnabled
        {
            // Group management is offered only with an active subscription; Manage checks this
            // value again before navigating.
            get => _userStatus;
        }


        public string SubStatus
        {
            get => _userStatus ? "Active" : "Inactive";
        }
        public Color ButtonTextColor
        {
            get => _userStatus ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
        }

        public Color PurchButtonTextColor
        {
            get => (PurchButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText);
        }

        public string SubStatusLabel
        {
            // Tablets get the full wording and every other idiom gets the short form; SubEndLabel
            // follows the same rule.
            get => Device.Idiom == TargetIdiom.Tablet ? "Subscription Status" : "Sub Status";
        }
        public string SubEndLabel
        {
            get => Device.Idiom == TargetIdiom.Tablet ? "Subscription End" : "Sub End";
        }
            

        public bool PurchButtonEnabled
        {
            // The purchase button is the inverse of ButtonEnabled: it is enabled only while the
            // subscription is inactive.
            get => !_userStatus;
        }

        public override GridLength MainBodyHeight
        {
            get => new GridLength(0.8, GridUnitType.Star);
        }
        /// <summary>
        /// Width1 to Width6 are star sizes, so each column gets its value divided by the sum of all
        /// six. On tablets the sum is 1.0, so column 4 gets 58%. On other idioms the sum is 0.98,
        /// so column 4 gets about 0.649/0.98, or 66%.
        /// </summary>
        public GridLength Width1
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
        }
        public GridLength Width2
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star);
        }
        public GridLength Width3
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        }
        public GridLength Width4
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star);
        }
        public GridLength Width5
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        }
        public GridLength Width6
        {
            get => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
        }


        /// <summary>
        /// The getter turns _copy into display text. The setter maps the text back to its index
        /// with IndexOf, so "Enabled" becomes 1. A null value is ignored and leaves _copy
        /// unchanged.
        /// </summary>
        public string SelectedCopy
        {
            get => _copies[_copy];
            set
            {
                if (value == null) return;
                _copy = (byte)_copies.ToList().IndexOf(value);
                RaisePropertyChanged(() => SelectedCopy);
            }
        }

        public ICommand UpdateSettingsCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand ManageCommand { get; private set; }
        public ICommand PurchaseCommand { get; private set; }


        /// <summary>
        /// Credentials must be loaded before GetUserInfo runs, because every service call uses
        /// them. GetUserInfo is not awaited and overwrites Email when the server answers.
        /// </summary>
        public override void Active()
        {
            // Routes the hardware back press to Return; Return and Manage both remove this
            // subscription.
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());

            if (Settings.Current.Contains("LicenseID")) { LicenseID = Settings.Current.Get<String>("LicenseID", null); }
            if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<String>("Password", null);
            // With no stored CopyLocal value, copying defaults to Enabled (index 1).
            if (Settings.Current.Contains("CopyLocal")) _copy = Settings.Current.Get<Byte>("CopyLocal", 0); else _copy = 1;

            Email = Email.Trim();
            _origEmail = Email;
            GetUserInfo();
        }

        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // Leaving this page always lands on the Settings page.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.Settings);
        }

        /// <summary>
        /// Sets the static fields of WebViewViewModel, then switches the detail page to the web
        /// view. ReturnTo names this page as the place to come back to.
        /// </summary>
        private void Purchase()
        {
            WebViewViewModel.Title = "Cloud Subscription Purchase";
            WebViewViewModel.Uri = "https://shop.example/online_store/cloud_1yr_cloud_subscription";
            WebViewViewModel.ReturnTo = HomePage.MenuPages.UserManagement;
            WebViewViewModel.bPDF = false;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.WebView);
        }

        /// <summary>
        /// Sends an email change only when the subscription is active and Email differs from
        /// _origEmail. The server reply must echo the new address to count as success. Only then
        /// are _origEmail, the stored email and the copy setting updated.
        /// </summary>
        private async void UpdateSettings()
        {
            // The comparison is exact, so an address made only of spaces passes this check.
            if (Email == "")
            {
                UserDialogs.Instance.Alert("Please enter email address", "User Management");
                return;
            }

            var native = DependencyService.Get<INativeServices>();
            if (_userStatus == true)
            {
                bool bUpdate = false;

                if (_origEmail != Email) bUpdate = true;
                if (bUpdate)
                {
                    // The blocking native call runs on the thread pool so the UI thread stays
                    // free; the dialogs after it run once the awaited result arrives.
                    string response = await Task<string>.Run(() => native.UpdateEmail(LicenseID, LicensePW, Email));
                    UserData result = JsonConvert.DeserializeObject<UserData>(response);
                    if (result.Email != Email)
                    {
                        UserDialogs.Instance.Alert("Error Updating Email address", "User Management");
                    }
                    else
                    {
                        _origEmail = Email;
                        SaveUserInfo();
                        UserDialogs.Instance.Alert("Email Update Successful", "User Management");
                    }
                    result = null;
                }
            }
        }
        /// <summary>
        /// Writes the email under "UserEmail" and the copy index under "CopyLocal". Active reads
        /// CopyLocal back, while Email is refilled from the server.
        /// </summary>
        void SaveUserInfo()
        {
            Settings.Current.Set("UserEmail", Email);
            Settings.Current.Set("CopyLocal", _copy);
        }

        /// <summary>
        /// Shows a loading indicator and fetches the user record. It then fills Email, subscription
        /// state and group text, looks up a group name when one applies, and notifies the bound
        /// properties at the end before hiding the indicator.
        /// </summary>
        private async void GetUserInfo()
        {
            UserDialogs.Instance.ShowLoading("Getting User data...");
            var native = DependencyService.Get<INativeServices>();
            string response = await Task<string>.Run(() => native.GetUserAsync(LicenseID, LicensePW));
            // The service returns the literal "0" for an unknown license ID; any other response is
            // parsed as UserData JSON.
            if (response == "0") //Wrong License ID
            {
                UserDialogs.Instance.Alert(string.Format("LicenseID {0} not Found", LicenseID), "User Management");
                _displayDate = false;
                GroupName = "None";
            }
            else
            {
                UserData result = JsonConvert.DeserializeObject<UserData>(response);
                Email = result.Email;
                if (result.Cloud == "Active") _userStatus = true; else _userStatus = false;
                SubEnd = result.CloudExpiration;
                // A few fixed expiry strings and null clear _displayDate; any other value sets it.
                if (SubEnd == "2020-01-01" || SubEnd == "0000-00-00" || SubEnd == null) _displayDate = false; else _displayDate = true;

                // A group name is looked up only when group_id is neither null nor empty and the
                // subscription is active. Otherwise the pending-request lists decide the text.
                if (result.GroupId != "" && result.GroupId != null && _userStatus == true)
                {
                    _adminWait = false;
                    string ret2 = await Task<string>.Run(() => native.GroupInfo(LicenseID, LicensePW, "", result.GroupId));
                    // A reply that lacks the text "group_id" is treated as an error. Otherwise the
                    // reply is a JSON array, and the first element's name is used.
                    if (!ret2.Contains("group_id"))
                    {
                        UserDialogs.Instance.Alert("Error reading Group information", "User Management");
                    }
                    else
                    {
                        List<GroupInfo> gResult = JsonConvert.DeserializeObject<List<GroupInfo>>(ret2);
                        GroupName = gResult[0].GroupName;
                    }
                }
                else
                {
                    GroupName = "None";
                    // GetGroupName returns at its first await, so its own GroupName assignment
                    // lands later than the assignments in this method. That includes the
                    // join-request text set just below.
                    if (result.GroupRequest.Count > 0)
                    {
                        GroupName = "Group Membership Requested";
                        _groupIDRequest = result.GroupRequest[0].ToString();
                        _membershipRequested = true;
                        _adminWait = false;
                        GetGroupName();    //to get the group name which has tp be displayed
                    }
                    else
                    {
                        _membershipRequested = false;
                        _groupIDRequest = String.Empty;
                        _adminWait = false;
                    }
                    // A join request overrides the pending-request text set above. With both lists
                    // non-empty, GroupName first reads "Group Join Requested" here.
                    if (result.JoinRequest.Count > 0)
                    {
                        GroupName = "Group Join Requested";
                        _adminWait = true;
                    }
                }
            }
            //now update the screen
            RaisePropertyChanged(() => Status);
            RaisePropertyChanged(() => Email);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => GroupName);
            RaisePropertyChanged(() => SubStatus);
            RaisePropertyChanged(() => SubEnd);
            RaisePropertyChanged(() => PurchButtonEnabled);
            RaisePropertyChanged(() => SelectedCopy);

            // The indicator is hidden only after the group lookup awaited above has finished.
            UserDialogs.Instance.HideLoading();
        }

        //get the group name from group id
        private async void GetGroupName()
        {
            var native = DependencyService.Get<INativeServices>();
            string ret2 = await Task<string>.Run(() => native.GroupInfo(LicenseID, LicensePW, "", _groupIDRequest));
            if (!ret2.Contains("group_id"))
            {
                UserDialogs.Instance.Alert(ret2, "User Management");
            }
            else
            {
                List<GroupInfo> gResult = JsonConvert.DeserializeObject<List<GroupInfo>>(ret2);
                GroupName = gResult[0].GroupName;
                PendingGroupName = gResult[0].GroupName;
            }
        }

        private async void CopyHit()
        {
            // The popup starts on the current index, and both callbacks close it before doing
            // anything else.
            PickerPopupViewModel pickerPopupModel = new PickerPopupViewModel
            {
                ID = 0,
                OriginalValue = _copy,
                Items = _copies.ToList(),
                Index = _copy,
                Title = "Copy Files",
                OkAction = CopyPickerOk,
                CancelAction = CopyPickerCancel
            };

            var pickerPopup = new PickerPopup(pickerPopupModel);
            await Application.Current.MainPage.Navigation.PushPopupAsync(pickerPopup);
        }
        /// <summary>
        /// The index picks the display text, and SelectedCopy maps it back to _copy. For example,
        /// index 0 becomes "Disabled", then _copy 0, which is saved at once without waiting for
        /// UpdateSettings.
        /// </summary>
        private async void CopyPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
            SelectedCopy = _copies[index];
            Settings.Current.Set("CopyLocal", _copy);
            RaisePropertyChanged(() => SelectedCopy);
        }

        private async void CopyPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        private void Manage()
        {
            // The page switch happens first; the group name, request ID and email are then pushed
            // into GroupViewModel.Instance and each is notified so its bindings refresh.
            if (ButtonEnabled)
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.Group);
                GroupViewModel.Instance.GroupName = GroupName;
                GroupViewModel.Instance.RequestGroupID = _groupIDRequest;
                GroupViewModel.Instance.Email = this.Email;
                GroupViewModel.Instance.RaisePropertyChanged(() => GroupViewModel.Instance.GroupName);
                GroupViewModel.Instance.RaisePropertyChanged(() => GroupViewModel.Instance.RequestGroupID);
                GroupViewModel.Instance.RaisePropertyChanged(() => GroupViewModel.Instance.Email);
            }
        }

        //User Data block to fill the JSON string returned by the server
        public class UserData
        {
            /// <summary>
            /// Maps server JSON keys to properties. Most values stay strings; full_rights is a
            /// bool. This view model reads Email, Cloud, CloudExpiration, GroupId, GroupRequest and
            /// JoinRequest.
            /// </summary>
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

            /// <summary>
            /// join_request is typed as strings, while group_request holds untyped objects;
            /// GetUserInfo converts its first entry with ToString.
            /// </summary>
            [JsonProperty("join_request")]
            public List<string> JoinRequest { get; set; }

            [JsonProperty("group_request")]
            public List<object> GroupRequest { get; set; }

        }

        public class GroupInfo
        {
            /// <summary>
            /// One element of the JSON array returned by the GroupInfo service; this view model
            /// reads only GroupName.
            /// </summary>
            [JsonProperty("group_id")]
            public string GroupId { get; set; }

            [JsonProperty("protocol_id")]
            public string ProtocolId { get; set; }

            [JsonProperty("group_name")]
            public string GroupName { get; set; }

            [JsonProperty("admin_email")]
            public string AdminEmail { get; set; }

            [JsonProperty("admin_id")]
            public string AdminId { get; set; }

            [JsonProperty("members")]
            public List<MembersDef> Members { get; set; }
        }
        public class MembersDef
        {
            /// <summary>
            /// One entry of GroupInfo.Members, mapped by the same JSON key convention.
            /// </summary>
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
    }
}
