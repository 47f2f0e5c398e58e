/*
 * Drives the group-management screen, where a licensed user can create a group, ask to join one,
 * accept a pending membership or leave their current group. Active reads the stored licence
 * credentials and the membership flags on UserViewModel.Instance, then picks one of four button
 * states held in _iFunction. The two bound buttons always run Function1 and Function2, which route
 * to the action for that state. Each action calls INativeServices on a background task and decides
 * success by searching the returned text for a marker string. Leaving the page unsubscribes from
 * the back-button message and returns to the user-management page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;

using DaltaNor.TextResources;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using DaltaNor.Views.Pages;

namespace DaltaNor.ViewModels
{
    public class GroupViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance; other
        /// view models reach this page through it.
        /// </summary>
        public static GroupViewModel Instance;

        byte _groupOption;
        /// <summary>
        /// Admin email typed in JoinMsgConfirm, kept so GroupPickerOk can send the membership
        /// request to the same admin after the picker closes.
        /// </summary>
        string GrpAdminEmail;
        /// <summary>
        /// Filled in step with _groupNames from the same server list, so the picker index selects
        /// matching entries in both.
        /// </summary>
        ObservableCollection<DirFile> _groupItems = new ObservableCollection<DirFile>();
        ObservableCollection<string> _groupNames = new ObservableCollection<string>();

        /// <summary>
        /// Button state: 0 = not in a group, 1 = member, 2 = join requested, 3 = waiting on admin.
        /// It indexes both label arrays below and picks the branch in Function1 and Function2.
        /// </summary>
        int _iFunction = 0;
        readonly string[] _Function1 = new string[]
        {
             "Create New",
             "View Members",
             "Accept",
             "Back"
        };

        /// <summary>
        /// Entries 2 and 3 are empty, so the second button has no label in the two waiting states,
        /// and Function2 does nothing for them.
        /// </summary>
        readonly string[] _Function2 = new string[]
        {
            "Join Existing",
            "Leave Group",
            "",
            ""
        };

        public String Email { get; set; } = string.Empty;
        public String GroupName { get; set; } = string.Empty;
        public String GroupFunction1 { get; set; } = string.Empty;
        public String GroupFunction2 { get; set; } = string.Empty;
        public String LicenseID { get; set; } = string.Empty;
        public String LicensePW { get; set; } = string.Empty;
        public String Status { get; set; } = string.Empty;
        public Boolean RequestActive { get; set; } = false;
        public String RequestGroupID { get; set; } = string.Empty;

        /// <summary>
        /// Shape of one element of the JSON array returned by native.GroupInfo; JSON names map to
        /// properties through JsonProperty.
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

        public class MemberList
        { 
            public List<MembersDef> Data { get; set; }
        }

        public GroupViewModel()
        {
            Instance = this;

            GroupCommand1 = new Command(Function1);
            GroupCommand2 = new Command(Function2);
            BackCommand = new Command(Return);
        }

		public override GridLength MainBodyHeight
		{
            get
			{
                return new GridLength(0.8, GridUnitType.Star);
            }
		}

		/// <summary>
		/// Width1 to Width6 are star ratios for six grid columns. On a tablet they add up to 1.0
		/// (0.05+0.3+0.01+0.58+0.01+0.05); on other devices they add up to 0.98. Star sizing shares
		/// the space by proportion, so both sets fill the row.
		/// </summary>
		public GridLength Width1
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
			}
		}

		public GridLength Width2
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star);
			}
		}

		public GridLength Width3
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
			}
		}

		public GridLength Width4
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star);
			}
		}

		public GridLength Width5
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
			}
		}

		public GridLength Width6
		{
			get
			{
				return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
			}
		}


        public ICommand BackCommand { get; private set; }
        public ICommand GroupCommand1 { get; private set; }
        public ICommand GroupCommand2 { get; private set; }

        /// <summary>
        /// Called each time the page is shown. It must run before either button is used, because it
        /// loads the credentials and sets _iFunction.
        /// </summary>
        public override void Active()
        {
            // Return and ViewMembers remove this subscription when leaving, so the hardware back
            // button only acts while this page is current.
            MessagingCenter.Subscribe<App>(this, "BackPressed", OnBackPressed);

            // A key missing from settings leaves the property at its previous value, which starts
            // as an empty string.
            if (Acr.Settings.Settings.Current.Contains("LicenseID"))
                LicenseID = Acr.Settings.Settings.Current.Get<String>("LicenseID");

            if (Acr.Settings.Settings.Current.Contains("Password"))
                LicensePW = Acr.Settings.Settings.Current.Get<String>("Password");

            if (Acr.Settings.Settings.Current.Contains("UserEmail"))
                Email = Acr.Settings.Settings.Current.Get<String>("UserEmail");

            // Runs after every load path, so Email is never null here and spaces around a stored
            // address are removed before it is sent.
            Email = Email.Trim();

            // Order matters: a pending join request takes priority over waiting on the admin. Only
            // when neither flag is set does the group name "None" choose state 0; any other name
            // chooses state 1.
            if (UserViewModel.Instance._membershipRequested)
            {
                _iFunction = 2;
                Status = "Join requested";
            }
            else if (UserViewModel.Instance._adminWait)
            {
                _iFunction = 3;
                Status = "Waiting on Admin";
            }
            else
            {
                Status = String.Empty;
                if (UserViewModel.Instance.GroupName == "None")
                {
                    _iFunction = 0;
                }
                else
                {
                    _iFunction = 1;
                }
            }
            // For example, _iFunction 2 gives the labels "Accept" and "".
            GroupFunction1 = _Function1[_iFunction];
            GroupFunction2 = _Function2[_iFunction];

            RaisePropertyChanged(() => GroupName);
            RaisePropertyChanged(() => GroupFunction1);
            RaisePropertyChanged(() => GroupFunction2);
            RaisePropertyChanged(() => Status);
        }

        void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.UserManagement);
        }

        /// <summary>
        /// Handler for the first button; the case follows the state chosen in Active or set later
        /// by CreateGroup or AcceptJoin.
        /// </summary>
        void Function1()
        {
            switch (_iFunction)
            {
                case 0:
                    CreateGroup();
                    break;
                case 1:
                    ViewMembers();
                    break;
                case 2:
                    AcceptJoin();
                    break;
                case 3:
                    Return();
                    break;
            }
        }

        void Function2()
        {
            switch (_iFunction)
            {
                case 0:
                    JoinExisting();
                    break;
                case 1:
                    LeaveGroup();
                    break;
                case 2:
                    break;
                case 3:
                    break;
            }
        }

        void CreateGroup()
        {
            PromptConfig config = new PromptConfig
            {
                Title = "Group Management",
                OkText = TextResource.OkID,
                CancelText = "Cancel",
                Message = "Enter Group Name to create",
                OnAction = exit => GroupMsgConfirm(exit)
            };
            UserDialogs.Instance.Prompt(config);
        }

        /// <summary>
        /// Runs when the name prompt closes. Cancel does nothing, and an empty name or the reserved
        /// word "None" is refused before any server call.
        /// </summary>
        async void GroupMsgConfirm(PromptResult exit)
        {
            if (exit.Ok)
            {
                var GrpName = exit.Text;
                if (GrpName == "" || GrpName == "None")
                {
                    UserDialogs.Instance.Alert("Enter valid Group Name", "Group Managment");
                    return;
                }

                var native = DependencyService.Get<INativeServices>();
                // The last argument "yes" is the one place this call differs from the "no" sent by
                // GroupPickerOk when joining an existing group.
                var result = await Task.Run(() => native.RequestGroupMembership(LicenseID, LicensePW, Email, GrpName, "yes"));

                // Success is judged only by finding "<name>' Added" in the reply. For group
                // "Team", the reply must contain "Team' Added".
                if (!result.Contains(GrpName + "' Added"))
                {
                    UserDialogs.Instance.Alert("Group not created", "Group Managment");
                    result = "0";
                }
                else
                {
                    var msg = "Group " + GrpName + " created";
                    UserDialogs.Instance.Alert(msg, "Group Managment");
                    // On success the page moves to the member state, and the shared UserViewModel
                    // flags and group name are updated so the next Active call agrees.
                    GroupName = GrpName;
                    _iFunction = 1;
                    GroupFunction1 = _Function1[_iFunction];
                    GroupFunction2 = _Function2[_iFunction];
                    RaisePropertyChanged(() => GroupName);
                    RaisePropertyChanged(() => GroupFunction1);
                    RaisePropertyChanged(() => GroupFunction2);
                    RaisePropertyChanged(() => Status);
                    UserViewModel.Instance._membershipRequested = false;
                    UserViewModel.Instance._adminWait = false;
                    UserViewModel.Instance.GroupName = GroupName;
                } 
            }
        }

        /// <summary>
        /// Switches the detail page first, then passes the group name and RequestGroupID to the
        /// list view model. Only the GroupName change is raised there.
        /// </summary>
        void ViewMembers()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.UserList);
            UserListViewModel.Instance.GroupName = GroupName;
            UserListViewModel.Instance.GroupID = RequestGroupID;
            UserListViewModel.Instance.RaisePropertyChanged(() => UserListViewModel.Instance.GroupName);
        }

        void JoinExisting()
        {
            PromptConfig config = new PromptConfig
            {
                Title = "Group Management",
                OkText = TextResource.OkID,
                CancelText = "Cancel",
                Message = "Enter Group Admin Email Address",
                OnAction = exit => JoinMsgConfirm(exit)
            };
            UserDialogs.Instance.Prompt(config);
        }

        /// <summary>
        /// Looks up the admin's groups. The reply must contain the typed email; otherwise it is
        /// treated as "not found" and is never parsed.
        /// </summary>
        async void JoinMsgConfirm(PromptResult exit)
        {
            if (exit.Ok)
            {
                GrpAdminEmail = exit.Text;
                if (GrpAdminEmail == "")
                {
                    UserDialogs.Instance.Alert("Enter valid Email Address", "Group Managment");
                    return;
                }

                var native = DependencyService.Get<INativeServices>();
                var result = await Task.Run(() => native.GroupInfo(LicenseID, LicensePW, GrpAdminEmail, ""));
                if (!result.Contains(GrpAdminEmail))
                {
                    UserDialogs.Instance.Alert("Admin not found", "Group Managment");
                    return;
                }


                // Expects a JSON array of GroupInfo. Each group goes into both collections in the
                // same order, so the picker index returned later selects the same group.
                var info = JsonConvert.DeserializeObject<List<GroupInfo>>(result);

                _groupItems.Clear();
                _groupNames.Clear();
                for (int i = 0; i < info.Count; i++)
                {
                    _groupItems.Add(new DirFile(
                        info[i].GroupId,
                        info[i].GroupName
                        ));
                    _groupNames.Add(info[i].GroupName);
                }

                // The picker lists every group name found, even when there is just one. Its
                // starting index comes from _groupOption.
                var _pickerPopup = new PickerPopupViewModel
                {
                    ID = 0,
                    OriginalValue = 0,
                    Items = _groupNames.ToList(),
                    Index = _groupOption,
                    Title = "Multiple Groups, Select Group to join",
                    OkAction = GroupPickerOk,
                    CancelAction = GroupPickerCancel
                };

                var popup = new PickerPopup(_pickerPopup);
                await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
            }
        }

        async void GroupPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Closes the picker first, then sends the request for the chosen name. The id argument is
        /// not read; index selects the entry in _groupNames.
        /// </summary>
        async void GroupPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();

            var native = DependencyService.Get<INativeServices>();
            var grpName = _groupNames[(int)index];

            var result = await Task.Run(() => native.RequestGroupMembership(LicenseID, LicensePW, GrpAdminEmail, grpName, "no"));
            // A reply without "Group Request Added" is a failure. If it contains "ack=yes", a
            // not-found hint is shown; any other reply is shown as it came back.
            if (!result.Contains("Group Request Added"))
            {
                if (result.Contains("ack=yes"))
                {
                    UserDialogs.Instance.Alert("Group Admin '" + GrpAdminEmail + "' not found.  Check your spelling or tap 'Create New' to create new group", "Group Managment");
                }
                else
                {
                    UserDialogs.Instance.Alert(result, "Group Managment");
                    result = "0";
                }
            }
            else
            {
                var msg = "Join request sent to " + GrpAdminEmail;
                UserDialogs.Instance.Alert(msg, "Group Managment");
                // Set just before Return leaves the page, with no property-change notice raised.
                GroupName = GrpAdminEmail + " contacted";
                Return();
            }
        }

        /// <summary>
        /// Accepts the pending membership for RequestGroupID. Success means the reply contains this
        /// user's LicenseID; any other reply is shown to the user as the error.
        /// </summary>
        async void AcceptJoin()
        {
            var native = DependencyService.Get<INativeServices>();
            var result = await Task.Run(() => native.AcceptMembership(LicenseID, LicensePW, RequestGroupID, "yes"));
            if (!result.Contains(LicenseID))
            {
                UserDialogs.Instance.Alert(result, "Group Managment");
                result = "0";
            }
            else
            {
                var msg = GroupName + " join accepted";
                UserDialogs.Instance.Alert(msg, "Group Managment");
                // Clears only the join-request flag, so a later Active call falls through to the
                // admin-wait or group-name checks.
                UserViewModel.Instance._membershipRequested = false;
                Status = "";
                _iFunction = 1;
                GroupFunction1 = _Function1[_iFunction];
                GroupFunction2 = _Function2[_iFunction];
                RaisePropertyChanged(() => GroupName);
                RaisePropertyChanged(() => GroupFunction1);
                RaisePropertyChanged(() => GroupFunction2);
                RaisePropertyChanged(() => Status);
            }
        }

        /// <summary>
        /// An empty GroupName stops here with no server call.
        /// </summary>
        async void LeaveGroup()
        {
            if (GroupName == "")
            {
                UserDialogs.Instance.Alert("Enter valid Group Name", "Group Managment");
                return;
            }

            var native = DependencyService.Get<INativeServices>();
            var result = await Task.Run(() => native.LeaveGroup(LicenseID, LicensePW));
            // An empty JSON errors array means success. Otherwise the text of the first error is
            // cut out of the reply.
            if (!result.Contains("errors\":[]"))
            {
                int p = result.IndexOf("errors\":[");
                // Searches for "]," from p + 9, the first character after the nine-character
                // marker errors":[ . If the marker is missing, z is set to -1.
                int z = p < 0 ? -1 : result.IndexOf("],", p + 9);
                // Drops the quotes around the first error string. For the reply {"errors":["Not
                // admin"], p is 2 and z is 22, so Substring(12, 9) gives "Not admin". If either
                // marker is missing, the length check fails and the whole reply is shown.
                var msg = (p >= 0 && z - p - 11 >= 0) ? result.Substring(p + 10, z - p -11) : result;

                UserDialogs.Instance.Alert(msg, "Group Managment");
                result = "0";
            }
            else
            {
                var msg = "No longer a member of " + GroupName;
                UserDialogs.Instance.Alert(msg, "Group Managment");
                Return();
            }
        }

        /// <summary>
        /// Back-button message handler, subscribed in Active; it leaves the page the same way as
        /// the Back command.
        /// </summary>
        void OnBackPressed(App sender) => Return();
    }
}
