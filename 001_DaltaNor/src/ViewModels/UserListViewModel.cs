/*
 * Builds the table of group members shown to a signed-in license holder, and lets that holder open
 * a member's admin page or invite a new member by email. Active subscribes to the back message,
 * reads the license ID, password and email from settings, and calls Update. Update fetches the
 * group information, then each member's details one at a time, then pending join requests, and
 * turns each into a UserList row. The current license's own admin flag, found while walking the
 * members, controls the column layout and whether selecting a row opens the group admin page. The
 * nested JSON classes mirror the service responses, and the Width and header-text properties size
 * and label the grid differently on tablets and other devices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DaltaNor.DependencyObjects;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using Acr.Settings;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DaltaNor.ViewModels
{
    /// <summary>
    /// Holds the rows in Items and the selected row. Most properties are read-only values that
    /// bindings reread after Update raises change notifications for them.
    /// </summary>
    public class
    UserListViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// One grid row. The constructor takes raw strings and booleans, and the getters turn the
        /// booleans into display text and the layout into star proportions. _state, _pending and
        /// _isAdmin are public because the Item setter copies the first two to the admin page and
        /// Update rewrites the third after every row exists.
        /// </summary>
        public class UserList
        {
            string _index;
            string _licenseID;
            string _email;
            string _configs;
            string _trends;
            string _calchecks;
            public bool _state;
            public bool _pending;
            public bool _isAdmin;

            public UserList(string index, string licenseID, string email, 
                            string configs, string trends, string calchecks,
                            bool state, bool pending, bool isAdmin)
            {
                _index = index;
                _licenseID = licenseID;
                _email = email;
                _configs = configs;
                _trends = trends;
                _calchecks = calchecks;
                _state = state;
                _pending = pending;
                _isAdmin = isAdmin;
            }

            public string LicenseID
            {
                get
                {
                    return _licenseID;
                }
            }

            public string Email
            {
                get
                {
                    return _email;
                }
            }

            public string Configs
            {
                get
                {
                    return _configs;
                }
            }

            public string Trends
            {
                get
                {
                    return _trends;
                }
            }

            public string Calchecks
            {
                get
                {
                    return _calchecks;
                }
            }

            /// <summary>
            /// Two-digit, zero-padded position text. It has a setter because Update renumbers the
            /// rows after sorting them.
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

            /// <summary>
            /// Full words on tablets and short forms elsewhere, chosen from _state, which Update
            /// fills from the member's full_rights flag. The setter discards any value, so a
            /// binding write leaves the text unchanged.
            /// </summary>
            public string State
            {
                get
                {
                    if (_state)
                    {
                        if (Device.Idiom == TargetIdiom.Tablet)
                            return "Enabled";
                        else
                            return "En";
                    }
                    else
                    {
                        if (Device.Idiom == TargetIdiom.Tablet)
                            return "Disabled";
                        else
                            return "Dis";
                    }
                }

                set
                {
                }
            }

            /// <summary>
            /// Shows "Yes" for rows built with pending true: members whose user record lists join
            /// requests, and every row from the pending-requests response.
            /// </summary>
            public string Pending
            {
                get
                {
                    return _pending ? "Yes" : "No";
                }
            }

            public bool IsAdmin
            {
                get { return _isAdmin; }
            }

            /// <summary>
            /// The seven widths are star proportions for the row's grid columns. Width2, Width6 and
            /// Width7 also depend on _isAdmin and move share from column two to the last two
            /// columns. Example: on a phone an admin row gives column two 0.40 of a 1.00 total,
            /// which is 40 percent. A non-admin row gives it 0.60, and columns six and seven 0.05
            /// each.
            /// </summary>
            public GridLength Width1
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.05, GridUnitType.Star);
                    else
                        return new GridLength(0.05, GridUnitType.Star);
                }
            }

            public GridLength Width2
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        if (_isAdmin)
                            return new GridLength(0.30, GridUnitType.Star);
                        else
                            return new GridLength(0.50, GridUnitType.Star);
                    }
                    else
                    {
                        if (_isAdmin)
                            return new GridLength(0.40, GridUnitType.Star);
                        else
                            return new GridLength(0.60, GridUnitType.Star);
                    }
                }
            }

            public GridLength Width3
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.10, GridUnitType.Star);
                }
            }

            public GridLength Width4
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.10, GridUnitType.Star);
                }
            }

            public GridLength Width5
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.05, GridUnitType.Star);
                }
            }

            public GridLength Width6
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        if (_isAdmin)
                            return new GridLength(0.10, GridUnitType.Star);
                        else
                            return new GridLength(0.05, GridUnitType.Star);
                    }
                    else
                    {
                        if (_isAdmin)
                            return new GridLength(0.15, GridUnitType.Star);
                        else
                            return new GridLength(0.05, GridUnitType.Star);
                    }
                }
            }

            public GridLength Width7
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        if (_isAdmin)
                            return new GridLength(0.10, GridUnitType.Star);
                        else
                            return new GridLength(0.05, GridUnitType.Star);
                    }
                    else
                    {
                        if (_isAdmin)
                            return new GridLength(0.15, GridUnitType.Star);
                        else
                            return new GridLength(0.05, GridUnitType.Star);
                    }
                }
            }
        }

        /// <summary>
        /// Shape of one user record returned by GetUserByIDAsync. Update reads only FullRights,
        /// IsAdmin and JoinRequest from it.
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

            /// <summary>
            /// Kept as a string: Update counts only the exact lowercase "yes" as admin, so "Yes" or
            /// "true" both count as not admin.
            /// </summary>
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
            /// Update only checks whether this list has any entries, and marks the row pending if
            /// it does.
            /// </summary>
            [JsonProperty("join_request")]
            public List<string> JoinRequest { get; set; }

            [JsonProperty("group_request")]
            public List<object> GroupRequest { get; set; }
        }

        /// <summary>
        /// Element of the array returned for the group query. Update uses only the first element's
        /// Members.
        /// </summary>
        public class GroupInfo
        {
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

        /// <summary>
        /// Per-member entry inside GroupInfo. Its device_configs, trends and calchecks strings go
        /// straight into the Configs, Trends and Calchecks columns of the row.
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
        /// Has no JsonProperty attribute, so Json.NET matches Data against a JSON key by name,
        /// ignoring case by default.
        /// </summary>
        public class MembersDefList
        {
            public List <MembersDef> Data { get; set; }
        }


        /// <summary>
        /// Same fields as UserData plus request_id. Update tests the raw response for "request_id"
        /// before deserializing a list of these, then builds rows from the *_inuse counts instead
        /// of member fields.
        /// </summary>
        public class PendingRequests
        {
            [JsonProperty("request_id")]
            public string RequestId { get; set; }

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
        /// Carries group_id as a long, while every other class here holds it as a string.
        /// </summary>
        public class Request
        {
            [JsonProperty("group_id")]
            public long GroupId { get; set; }
        }

        /// <summary>
        /// Cleared and refilled by Update, never replaced, so bindings keep hold of one collection
        /// object.
        /// </summary>
        private ObservableCollection<UserList> _items = new ObservableCollection<UserList>();
        /// <summary>
        /// Reset to null after each Update, so the next tap starts a fresh selection.
        /// </summary>
        private UserList _selectedItem;
        /// <summary>
        /// True only when the signed-in license appears among the group members with is_admin
        /// "yes". It drives AdminVisible, Col, ColSpan and the header widths.
        /// </summary>
        private bool _userIsAdmin;
        private double width;
        private double height;

        /// <summary>
        /// Static, so the image source is created once for the type rather than per instance.
        /// </summary>
        private static ImageSource _downloadImage = ImageSource.FromFile(ImageResources.Download);


        /// <summary>
        /// Set by each constructor call, so it points at the most recently built view model.
        /// </summary>
        public static UserListViewModel Instance;

        /// <summary>
        /// Holds the first group's member list from the last Update that got a valid group
        /// response.
        /// </summary>
        public List<MembersDef> GroupUsers;

        /// <summary>
        /// Update passes this to GroupAdminInfo, and the Item setter forwards it to the group admin
        /// page. It starts empty.
        /// </summary>
        public string GroupID { get; set; } = string.Empty;

        /// <summary>
        /// The constructor keeps a static self-reference so other pages can reach this view model.
        /// </summary>
        public UserListViewModel()
        {
            Instance = this;
            BackCommand = new Command(Back);
            InviteCommand = new Command(Invite);
            // Clearing the selection and raising Items lets a bound list show the empty collection
            // before Active runs Update.
            _selectedItem = null;
            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Header widths repeat the row widths but depend on _userIsAdmin. For an admin user they
        /// match the rows once Update's final loop sets each row's _isAdmin to true. Star values
        /// are relative: on a tablet, admin widths sum to 1.00, but non-admin widths sum to 1.10,
        /// so column two gets 0.50/1.10, about 45 percent.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.05, GridUnitType.Star);
                else
                    return new GridLength(0.05, GridUnitType.Star);
            }
        }

        public GridLength Width2
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    if (_userIsAdmin)
                        return new GridLength(0.30, GridUnitType.Star);
                    else
                        return new GridLength(0.50, GridUnitType.Star);
                }
                else
                {
                    if (_userIsAdmin)
                        return new GridLength(0.40, GridUnitType.Star);
                    else
                        return new GridLength(0.60, GridUnitType.Star);
                }
            }
        }

        public GridLength Width3
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.15, GridUnitType.Star);
                else
                    return new GridLength(0.10, GridUnitType.Star);
            }
        }

        public GridLength Width4
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.15, GridUnitType.Star);
                else
                    return new GridLength(0.10, GridUnitType.Star);
            }
        }

        public GridLength Width5
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return new GridLength(0.15, GridUnitType.Star);
                else
                    return new GridLength(0.05, GridUnitType.Star);
            }
        }

        public GridLength Width6
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    if (_userIsAdmin)
                        return new GridLength(0.10, GridUnitType.Star);
                    else
                        return new GridLength(0.05, GridUnitType.Star);
                }
                else
                {
                    if (_userIsAdmin)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.05,GridUnitType.Star);
                }
            }
        }

        public GridLength Width7
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    if (_userIsAdmin)
                        return new GridLength(0.10, GridUnitType.Star);
                    else
                        return new GridLength(0.05, GridUnitType.Star);
                }
                else
                {
                    if (_userIsAdmin)
                        return new GridLength(0.15, GridUnitType.Star);
                    else
                        return new GridLength(0.05,GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Both branches return FontResources.Small, so every idiom gets the same size.
        /// </summary>
        public double fontSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return FontResources.Small;
                else
                    return FontResources.Small;
            }
        }

        /// <summary>
        /// Header labels follow the same tablet-versus-short rule as the row State text, for
        /// example "Configs" on a tablet and "Cfgs" on a phone.
        /// </summary>
        public string ConfigsTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return "Configs";
                else
                    return "Cfgs";
            }
        }

        public string TrendsTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return "Trends";
                else
                    return "Trds";
            }
        }

        public string CalchecksTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return "Calchecks";
                else
                    return "Cals";
            }
        }

        public string StateTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return "State";
                else
                    return "St";
            }
        }

        public string PendingTxt
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return "Pending";
                else
                    return "Pnd";
            }
        }

        public ObservableCollection<UserList> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Selected row bound from the list. Setting it always unsubscribes the back message first.
        /// For an admin user it then switches to the group admin page and copies the group and the
        /// row's license, email, state and pending flags across. For anyone else it shows an alert
        /// instead.
        /// </summary>
        public UserList Item
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // Disable the back button
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                _selectedItem = value;

                if (AdminVisible)
                {
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.GroupAdmin);
                    GroupAdminViewModel.Instance.GroupName = GroupName;
                    GroupAdminViewModel.Instance.GroupID = GroupID;
                    GroupAdminViewModel.Instance.UserID = _selectedItem.LicenseID;
                    GroupAdminViewModel.Instance._state = _selectedItem._state;
                    GroupAdminViewModel.Instance._pending = _selectedItem._pending;
                    GroupAdminViewModel.Instance.UserEmail = _selectedItem.Email;
                    // These four raises tell bindings on the group admin page to reread the values
                    // just copied to it.
                    GroupAdminViewModel.Instance.RaisePropertyChanged(() => GroupAdminViewModel.Instance.GroupName);
                    GroupAdminViewModel.Instance.RaisePropertyChanged(() => GroupAdminViewModel.Instance.UserEmail);
                    GroupAdminViewModel.Instance.RaisePropertyChanged(() => GroupAdminViewModel.Instance.State);
                    GroupAdminViewModel.Instance.RaisePropertyChanged(() => GroupAdminViewModel.Instance.IsPendingVisible);
                }
                else
                    UserDialogs.Instance.Alert("Only an Admin can access this data", "User List");
            }
        }

        public bool BackVisible
        {
            get;
            private set;
        }

        public bool AdminVisible
        {
            get
            {
                return _userIsAdmin;
            }
        }

        /// <summary>
        /// With an admin user Col is "1" and ColSpan "1". Otherwise they are "0" and "2", so the
        /// element starts one column earlier and covers two columns.
        /// </summary>
        public string Col
        {
            get
            {
                return _userIsAdmin ? "1" : "0";
            }
        }

        public string ColSpan
        {
            get
            {
                return _userIsAdmin ? "1" : "2";
            }
        }

        public string GroupName { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;

        public string LicenseID { get; set; } = string.Empty;

        public string LicensePW { get; set; } = string.Empty;

        /// <summary>
        /// Phones get 0.8 star height and all other idioms get 0.83.
        /// </summary>
        public override GridLength MainBodyHeight
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    return new GridLength(0.8, GridUnitType.Star);
                else
                    return new GridLength(0.83, GridUnitType.Star);
            }
        }

        public ICommand BackCommand
        {
            get;
            private set;
        }

        public ICommand InviteCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Subscribes with this object as owner, so Inactive, Back and the Item setter can remove
        /// exactly this subscription. A stored value replaces the current one only when its key
        /// exists, so a missing key leaves the earlier value, which starts empty.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Back());

            if (Settings.Current.Contains("LicenseID"))
                LicenseID = Settings.Current.Get<string>("LicenseID");

            if (Settings.Current.Contains("Password"))
                LicensePW = Settings.Current.Get<string>("Password");

            if (Settings.Current.Contains("UserEmail"))
                Email = Settings.Current.Get<string>("UserEmail");

            Email = Email.Trim();

            // Update is async void, so Active returns before the list is built.
            Update();
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Rebuilds Items in three stages: group members, then pending join requests, then sort and
        /// renumber. The service calls run through Task.Run and are awaited one at a time, so a
        /// group of n members makes n+2 calls while the loading dialog stays up.
        /// </summary>
        private async void Update()
        {
            var native = DependencyService.Get<INativeServices>();
            int itemNum = 0;

            _items.Clear();

            UserDialogs.Instance.ShowLoading("Generating list...");

            string getAdminGrpInfo = await Task.Run(() => native.GroupAdminInfo(LicenseID, LicensePW, GroupID));

            // A response without "group_id" counts as failure and becomes the sentinel "0". That
            // skips both the member and pending stages, and the steps at the end still refresh the
            // empty list.
            if (!getAdminGrpInfo.Contains("group_id"))
            {
                UserDialogs.Instance.Alert("Error Getting Admin Group Info", "User List");
                getAdminGrpInfo = "0";
            }

            if (getAdminGrpInfo != "0")
            {
                // Only obj[0] is used, so any further groups in the array are ignored.
                var obj = JsonConvert.DeserializeObject<List<GroupInfo>>(getAdminGrpInfo);
                GroupUsers = obj[0].Members;

                bool hasRequest = false;
                bool fullRights = false;
                bool isAdmin = false;
                // Reset before the loop, so only the current license's own record in this pass can
                // set it.
                _userIsAdmin = false;

                for (int j = 0; j < obj[0].Members.Count; j++)
                {
                    if (GroupUsers != null)
                    {
                        string strLicenseID = obj[0].Members[j].LicenseId;
                        var tskAdmin = Task.Run(() => native.GetUserByIDAsync(LicenseID, LicensePW, strLicenseID));
                        // Task.Run unwraps the inner task, so awaiting yields the details text
                        // itself.
                        var ret = await Task.Run(() => tskAdmin);
                        string getUserDetails = ret;

                        // If the lookup fails, an alert is shown and the row is still added below.
                        // It uses the flag values left from the previous member, or false for the
                        // first member.
                        if (!getUserDetails.Contains("license_id"))
                        {
                            UserDialogs.Instance.Alert(String.Format("LicenseID {0} not Found",strLicenseID), "User List");
                        }
                        else
                        {
                            UserData userData = JsonConvert.DeserializeObject<UserData>(getUserDetails);

                            if (userData.FullRights)
                                fullRights = true;
                            else
                                fullRights = false;

                            if (userData.IsAdmin == "yes")
                                isAdmin = true;
                            else
                                isAdmin = false;

                            // Example: signed in as license A. When the loop reaches member A with
                            // is_admin "yes", _userIsAdmin becomes true. Rows added before that
                            // point were built with false, and the final loop sets them.
                            if (LicenseID == strLicenseID)
                                _userIsAdmin = isAdmin;

                            if (userData.JoinRequest.Count > 0)
                                hasRequest = true;
                            else
                                hasRequest = false;

                            userData = null;
                        }
                    }
                    else
                        fullRights = false;
      
                    // The row index is the member's position as two digits, so 3 becomes "03". The
                    // Configs, Trends and Calchecks columns come from the group record, not the
                    // user record.
                    _items.Add(new UserList(itemNum.ToString("D2"), obj[0].Members[j].LicenseId, obj[0].Members[j].Email, obj[0].Members[j].DeviceConfigs, obj[0].Members[j].Trends, obj[0].Members[j].Calchecks, fullRights, hasRequest, _userIsAdmin));
                    itemNum++;
                }


                // Now add peding join requests if any
                getAdminGrpInfo = await Task.Run(() => native.GetPendingJoinRequests(LicenseID, LicensePW));

                // Reuses getAdminGrpInfo for the pending response. A response without "request_id"
                // means no requests and, unlike the group call, shows no alert.
                if (!getAdminGrpInfo.Contains("request_id"))
                {
                    getAdminGrpInfo = "0";
                }

                if (getAdminGrpInfo != "0")
                {
                    var obj1 = JsonConvert.DeserializeObject<List<PendingRequests>>(getAdminGrpInfo);
                    // Every pending row is built as pending and with isAdmin true, whatever the
                    // user's own role. Numbering continues after the last member, so with 4
                    // members the first request gets "04".
                    hasRequest = true;
                    int j = itemNum;

                    for (int k = 0; k < obj1.Count; k++)
                    {
                        if (obj1[k].FullRights)
                            fullRights = true;
                        else
                            fullRights = false;

                        _items.Add(new UserList(j.ToString("D2"), obj1[k].LicenseId, obj1[k].Email, obj1[k].ConfigurationsInuse, obj1[k].TrendsInuse, obj1[k].CalchecksInuse, fullRights, hasRequest, true));
                        j++;
                    }
                }
            }

            // Sorting by the two-digit text keeps members ahead of pending requests, because their
            // numbers already ascend. Zero-padding makes text order match numeric order for 0
            // through 99. Each row is then renumbered from "00".
            var newItems = _items.OrderBy(o => o.Index).ToList();
            _items.Clear();
            int i = 0;

            foreach (var newItem in newItems)
            {
                newItem.Index = i.ToString("D2");

                // The final admin status is only known here. For an admin user every row gets
                // _isAdmin true; for other users each row keeps the flag it was built with.
                if (_userIsAdmin)
                    newItem._isAdmin = true ;

                _items.Add(newItem);
                i++;
            }

            // Clears the selection so no row shows as chosen after the reload.
            _selectedItem = null;

            // Items is the same collection instance, but AdminVisible, Col, ColSpan and the widths
            // are computed from _userIsAdmin. Each is raised so bindings reread it.
            RaisePropertyChanged(() => AdminVisible);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => Col);
            RaisePropertyChanged(() => ColSpan);
            RaisePropertyChanged(() => Width1);
            RaisePropertyChanged(() => Width2);
            RaisePropertyChanged(() => Width3);
            RaisePropertyChanged(() => Width4);
            RaisePropertyChanged(() => Width5);
            RaisePropertyChanged(() => Width6);
            RaisePropertyChanged(() => Width7);

            // Runs after every stage, including the failure path, so the loading dialog is always
            // closed at the end.
            UserDialogs.Instance.HideLoading();
        }

        // OnPop Action
        private void Back()
        {
            // Switch back page to Group Summary
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // The back subscription is removed before the page switch, so a later back press no
            // longer calls Back on this view model.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.Group);
        }

        /// <summary>
        /// Opens an email prompt and passes its OK or cancel result to EmailMsgConfirm.
        /// </summary>
        private void Invite()
        {
            var pc = new PromptConfig
            {
                Title = "User Management",
                OkText = TextResource.OkID,
                CancelText = "Cancel",
                Message = "Enter email address of user to invite",
                OnAction = EmailMsgConfirm
            };

            UserDialogs.Instance.Prompt(pc);
        }

        /// <summary>
        /// Acts only on OK. An empty entry is rejected before any call is made. Otherwise the
        /// trimmed address is sent with the stored license credentials. Success is judged by
        /// whether the reply contains the address, and any other reply is shown to the user as-is.
        /// </summary>
        private async void EmailMsgConfirm(PromptResult exit)
        {
            if(exit.Ok)
            {
                var native = DependencyService.Get<INativeServices>();
                string InviteEmail = exit.Text;

                // The empty check runs before trimming, so it tests the text exactly as typed.
                if(InviteEmail == "")
                {
                    UserDialogs.Instance.Alert("Enter valid email address", "User Management");
                    return;
                }


                InviteEmail = InviteEmail.Trim();
                var retVal = await Task.Run(() => native.InviteMembership(LicenseID, LicensePW, InviteEmail));

                if(!retVal.Contains(InviteEmail))
                {
                    UserDialogs.Instance.Alert(retVal, "User Management");
                }
                else
                {
                    UserDialogs.Instance.Alert("User with email " + InviteEmail + " invited to join", "User Management");
                }
            }
        }
    }
}
