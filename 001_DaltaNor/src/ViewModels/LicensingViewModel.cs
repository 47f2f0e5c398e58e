/*
 * Runs the licensing page: the constructor asks an ILicenseManager for the license state and
 * status text, maps them to one of four activation states, restores saved credentials from
 * Settings and, on certain device models, takes credentials out of the status text. That state
 * then drives the button labels and visibility bindings, and Button1 and Button2 dispatch to
 * online activation, check-in or trial start. Online activation calls Activate and then Register,
 * saves the credentials and rebuilds the main page. The remaining commands point a web view or
 * EULA page at HomePage.Instance, and a back press only leaves the page once the license is
 * activated.
 */
using System;
using Acr.DeviceInfo;
using DaltaNor.Licensing;
using GalaSoft.MvvmLight;
using Acr.UserDialogs;
using Acr.IO;
using Acr.Settings;
using DaltaNor.Views;
using DaltaNor.DependencyObjects;
using Xamarin.Forms;
using DaltaNor.TextResources;
using DaltaNor.Style;
using System.Windows.Input;

namespace DaltaNor.ViewModels
{
    public class LicensingViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// _mode is never set in the constructor, so it starts as Online, the enum's default value.
        /// </summary>
        private enum ActivationMode {Online, Manual};
        /// <summary>
        /// The constructor's switch assigns Activated, Trial or ExpiredTrial in every branch, so
        /// None is only the field's default value.
        /// </summary>
        private enum ActivationState { None, Trial, ExpiredTrial, Activated};

        private ActivationState _state;
        private ActivationMode _mode;
        private string _status = string.Empty;
        /// <summary>
        /// Static, so it is shared by all instances and replaced with a fresh DependencyService
        /// lookup on each construction.
        /// </summary>
        private static ILicenseManager _licenseManager;
        private bool _emailVisible;

        public LicensingViewModel()
        {
            Button1Command = new Command(Button1);
            Button2Command = new Command(Button2);
            PrivacyCommand = new Command(ShowPrivacy);
            OrderCommand = new Command(DaltaNorOrder);
            EULACommand = new Command(ShowEULA);
            EULADeviceCommand = new Command(ShowDeviceEULA);
            UpdateEmailCommand = new Command(UpdateEmail);

            _licenseManager = DependencyService.Get<ILicenseManager>();
            string strStatus = string.Empty;
            // RefreshStatus returns the state name and fills strStatus through the ref argument;
            // that text is kept in _status for the Status binding.
            string licenseState = _licenseManager.RefreshStatus(ref strStatus);
            _status = strStatus;

            // Any state name other than the two listed is treated like "Unlicensed", as an expired
            // trial.
            switch(licenseState)
            {
                case "FullNonExpiring":
                    _state = ActivationState.Activated;
                    break;
                case "TimeLimited":
                    _state = ActivationState.Trial;
                    // A time-limited status containing "0" counts as expired unless it also
                    // contains "10": "5" gives Trial, "20" gives ExpiredTrial, "10" gives Trial.
                    if(strStatus.Contains("0"))
                    {
                        _state = ActivationState.ExpiredTrial;
                        if(strStatus.Contains("10"))
                            _state = ActivationState.Trial;
                    }
                    break;
                case "Unlicensed":
                    _state = ActivationState.ExpiredTrial;
                    break;
                default:
                    _state = ActivationState.ExpiredTrial;
                    break;
            }

            // The "Email" setting is loaded into TabletSN, which is also what activation and
            // registration pass as the e-mail.
            if(Settings.Current.Contains("LicenseID"))
                LicenseId = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Email"))
                TabletSN = Settings.Current.Get<string>("Email");
            else TabletSN = string.Empty;
            if(Settings.Current.Contains("Password"))
                Password = Settings.Current.Get<string>("Password");
            else Password = string.Empty;

            // Lower-casing the model makes the substring tests below case-insensitive.
            string model = DeviceInfo.Hardware.Model.ToLower();
            if ((model.Contains("sm-t39") || model.Contains("smart-ex")) && _state == ActivationState.Activated)
                _emailVisible = true;

            // Runs only while no license ID is saved; afterwards the saved values are loaded above
            // instead.
            if ((model.Contains("sm-t39") || model.Contains("smart-ex")) && (LicenseId == string.Empty) && _state == ActivationState.Activated)
            {
                // posChar1 is the first newline at or after index 10; TabletSN takes the text from
                // index 24 up to it, and LicenseId everything from 13 characters past it. The
                // status text needs that newline at index 24 or later and at least 13 characters
                // after it, or Substring throws ArgumentOutOfRangeException.
                int posChar1 = strStatus.IndexOf("\n", 10);
                TabletSN = strStatus.Substring(24, posChar1 - 24);
                LicenseId = strStatus.Substring(posChar1 + 13);
                Password = "DEVICE_PASSWORD_PLACEHOLDER";
                    // Saving LicenseID makes the condition above false on the next construction,
                    // so the parse happens once.
                    Settings.Current.Set("LicenseID", LicenseId);
                    Settings.Current.Set("Password", Password);
                    Settings.Current.Set("Email", TabletSN);
            }

            MenuTitle = StringResources.Licensing ?? "";

            RaisePropertyChanged(()=> DaltaNorVisible);
            RaisePropertyChanged(() => EmailVisible);
        }

        /// <summary>
        /// Also gates Return, so a back press does nothing until the license is activated.
        /// </summary>
        public bool MenuVisible => (_state == ActivationState.Activated);

        public string Status => string.Format(TextResource.LicensePage_StatusID, _status);
        public string MenuTitle { get; set; } = string.Empty;
        public bool EmailVisible => _emailVisible;
        public bool ShowOnlineActivation => _mode == ActivationMode.Online;
        public bool ShowActivationOptions => !(_state == ActivationState.Activated);
        public bool SelmetraVisible => false;
        public bool IsReadOnly => false;
        public bool DeviceEulaVisible => false;
        public bool DaltaNorVisible => !(_state == ActivationState.Activated);
        public string EditLabel => TextResource.LicensePage_EmailID;
        public string DeviceSN { get; set; } = string.Empty;
        public GridLength ButtonHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.4, GridUnitType.Star) : new GridLength(0.4, GridUnitType.Star);
        public GridLength BottomHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.2, GridUnitType.Star) : new GridLength(0.2, GridUnitType.Star);
        public bool ShowManualActivation => _mode == ActivationMode.Manual;
        /// <summary>
        /// TwoButtons is true for None and Trial; OneButton covers ExpiredTrial and, only when
        /// AttributeResources.ShowCheckinButton is set, Activated, so an activated license with
        /// that flag off shows neither.
        /// </summary>
        public bool TwoButtons => ((_state == ActivationState.None) || (_state == ActivationState.Trial));
        public string LicenseId { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string EMail { get; set; } = string.Empty;
        public string UserCode1 { get; set; } = string.Empty;
        public string UserCode2 { get; set; } = string.Empty;
        public string Key1 { get; set; } = string.Empty;
        public string Key2 { get; set; } = string.Empty;
        public string TabletSN { get; set; } = string.Empty;
        public string Company { get; set; } = string.Empty;
        public string OptInTxt { get; set; } = string.Empty;
        public string RegisteredTxt { get; set; } = string.Empty;

        public override GridLength MainBodyHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.025, GridUnitType.Star) : new GridLength(0.04, GridUnitType.Star);

        public bool OneButton
        {
            get 
            {
                if(!AttributeResources.ShowCheckinButton && (_state == ActivationState.Activated))
                    return false;
                return ((_state == ActivationState.ExpiredTrial) || (_state == ActivationState.Activated));
            }
        }

        public bool OnlineChecked
        {
            get 
            {
                return (_mode == ActivationMode.Online);
            }
            set
            {
                // Both radio properties derive from the single _mode field, so they cannot
                // disagree; the setter raises the opposite property and both panel flags, but not
                // its own name.
                _mode = value ? ActivationMode.Online : ActivationMode.Manual;
                RaisePropertyChanged(()=> ManualChecked);
                RaisePropertyChanged(()=> ShowOnlineActivation);
                RaisePropertyChanged(()=> ShowManualActivation);
            }
        }

        public bool ManualChecked
        {
            get 
            {
                return (_mode == ActivationMode.Manual);
            }
            set
            {
                // Setting ManualChecked to false selects Online, mirroring OnlineChecked.
                _mode = value ? ActivationMode.Manual : ActivationMode.Online;
                RaisePropertyChanged(()=> OnlineChecked);
                RaisePropertyChanged(()=> ShowOnlineActivation);
                RaisePropertyChanged(()=> ShowManualActivation);
            }
        }

        public string Button1Text
        {
            get
            {
                switch(_state)
                {
                    case ActivationState.None:
                    case ActivationState.Trial:
                    case ActivationState.ExpiredTrial:
                        return TextResource.LicensePage_ActivateLicenseID;
                    case ActivationState.Activated:
                        return TextResource.LicenseCheckInID;
                }
                return string.Empty;
            }
        }

        public string Button2Text
        {
            get
            {
                // Empty for ExpiredTrial and Activated, the same states for which Button2 throws.
                switch(_state)
                {
                    case ActivationState.None:
                    case ActivationState.Trial:
                        return TextResource.EvaluationID;
                }

                return string.Empty;
            }
        }

        public string LicenseText
        {
            get
            {
                // The manufacturer is read on every get and compared in lower case; the first
                // match picks the registration text, and anything else gets the generic one.
                if (DeviceInfo.Hardware.Manufacturer.ToLower().Contains("samsung"))
                    return TextResource.LicensePage_Samsung_RegistrationTextID;
                if (DeviceInfo.Hardware.Manufacturer.ToLower().Contains("dell"))
                    return TextResource.LicensePage_Dell_RegistrationTextID;
                return TextResource.LicensePage_RegistrationTextID;
            }
        }

        public ICommand Button1Command
        {
            get;
            private set;
        }

        public ICommand Button2Command
        {
            get;
            private set;
        }

        public ICommand PrivacyCommand
        {
            get;
            private set;
        }

        public ICommand OrderCommand
        {
            get;
            private set;
        }

        public ICommand EULACommand
        {
            get;
            private set;
        }

        public ICommand EULADeviceCommand
        {
            get;
            private set;
        }

        public ICommand UpdateEmailCommand
        {
            get;
            private set;
        }

        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());
        }

        private void Return()
        {
            // Before activation the press is ignored and the subscription stays in place, so the
            // page cannot be left with the back button.
            if (MenuVisible)
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
            }
        }

        #region Button Commands

        private void Button1()
        {
            // The action follows _state and then _mode: any non-activated state activates online
            // or manually, and Activated checks the license in.
            switch (_state)
            {
                case ActivationState.None:
                case ActivationState.Trial:
                case ActivationState.ExpiredTrial:
                    switch(_mode)
                    {
                        case ActivationMode.Online:
                            OnlineActivation();
                            break;
                        case ActivationMode.Manual:
                            ManualActivation();
                            break;
                        default:
                        // Reached only if _mode holds a value outside the two enum members.
                        throw new ArgumentOutOfRangeException();
                    }
                    break;
                case ActivationState.Activated:
                    Deactivate();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Button2()
        {
            // Only None and Trial start a trial; other states throw, which matches TwoButtons
            // showing this button only for those two.
            switch(_state)
            {
                case ActivationState.None:
                case ActivationState.Trial:
                    BeginTrial();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void UpdateEmail()
        {
            INativeServices nativeServices = DependencyService.Get<INativeServices>();
            // Registers with the saved license ID, password and TabletSN as the e-mail, ignores
            // the result, saves the e-mail anyway and then refreshes Status. LicenseId must parse
            // as an Int32 here, or Convert.ToInt32 throws.
            DeviceSN = nativeServices.GetDeviceSN();
            Company = "Example Instruments";
            bool bRC = _licenseManager.Register(Convert.ToInt32(LicenseId), Password, DeviceSN, Company, TabletSN);
            Settings.Current.Set("Email", TabletSN);
            string strStatus = string.Empty;
            string licenseState = _licenseManager.RefreshStatus(ref strStatus);
            _status = strStatus;
            RaisePropertyChanged(() => Status);
        }

        #region Button 1

        /// <summary>
        /// The trial starts only when both the library file exists and a default modem is saved;
        /// otherwise the user is sent to the page that supplies the missing piece.
        /// </summary>
        private void BeginTrial()
        {
            string filePath;
            var fileServices = DependencyService.Get<IFileServices>();
            filePath = fileServices.ExternalStoragePath + StringResources.DDLibraryDirectory;
            string ddFile = filePath + "/DD Library Rev.dvm";
            if (!FileSystem.Current.AppData.FileExists(ddFile))
            {
                UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID, null);
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
                return;
            }

            if(!Settings.Current.Contains("DefaultModem"))
            {
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices);
                return;
            }

            // Replacing MainPage rebuilds the whole navigation root instead of switching the
            // detail page.
            Xamarin.Forms.Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);

        }

        /// <summary>
        /// Steps run in a fixed order: validate the input, Activate, refresh the license state into
        /// App.strLicState, Register only if activation succeeded, save the credentials, then
        /// choose the next page.
        /// </summary>
        private void OnlineActivation()
        {
            // A licence ID that is not a number is reported like a missing one (Convert.ToInt32 threw).
            if (!int.TryParse(LicenseId, out int licenseId) || Password.Length == 0|| TabletSN.Length == 0)
            {
                // All three fields are required; the early return skips the license manager and
                // keeps the current page.
                UserDialogs.Instance.Alert(TextResource.LicensePage_EnterValidDataID, TextResource.LicensePage_ActivationTitleID);
                return;
            }

            // The refresh below runs whether or not activation succeeded, so App.strLicState
            // always reflects the manager's latest state.
            var bRC = _licenseManager.Activate(licenseId, Password, TabletSN);
            INativeServices nativeServices = DependencyService.Get<INativeServices>();

            DeviceSN = nativeServices.GetDeviceSN();
            Company = "ZenroTra";

            string strStatus = string.Empty;
            App.strLicState = _licenseManager.RefreshStatus(ref strStatus);

            if (bRC)
                bRC = _licenseManager.Register(licenseId, Password, DeviceSN, Company, TabletSN);

            // Credentials are saved even when activation or registration failed, so the form is
            // filled again on the next visit.
            Settings.Current.Set("LicenseID", LicenseId);
            Settings.Current.Set("Password", Password);
            Settings.Current.Set("Email", TabletSN);

            UserDialogs.Instance.HideLoading();

            if(bRC)
            {
                // When connected, success rebuilds the app at the licensing page, where the
                // constructor reads the now-activated state.
                if(App.ConnectionState)
                    Xamarin.Forms.Application.Current.MainPage = new HomePage(HomePage.MenuPages.Licensing);
                else
                {
                    string filePath;
                    var fileServices = DependencyService.Get<IFileServices>();
                    filePath = fileServices.ExternalStoragePath + StringResources.DDLibraryDirectory;
                    string ddFile = filePath + "/DD Library Rev.dvm";
                    if (!FileSystem.Current.AppData.FileExists(ddFile))
                    {
                        UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID, null);
                        // There is no return here, so after the alert and navigation the method
                        // still continues to replace MainPage below.
                        HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
                    }
                    else
                    {
                        if (!Settings.Current.Contains("ModemType"))
                        {
                            HomePage.Instance.SetDetailPage(HomePage.MenuPages.BluetoothDevices);
                            return;
                        }
                    }

                    Xamarin.Forms.Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);
                }
            }
            else Xamarin.Forms.Application.Current.MainPage = new HomePage(HomePage.MenuPages.Licensing);
        }

        private void ActivateDisplay()
        {
            UserDialogs.Instance.ShowLoading(TextResource.LicensePage_ActivatingLicenseID);

        }
        #endregion

        private void ManualActivation()
        {

        }
        private void Deactivate()
        {
            // The check-in prompt appears only when Deactivate returns true; on false nothing is
            // shown.
            bool bRC = _licenseManager.Deactivate();
            if(bRC)
            {
                ConfirmConfig config = new ConfirmConfig()
                {
                    Title = TextResource.LicenseCheckInID,
                    CancelText = "",
                    OkText = TextResource.OkID,
                    Message = TextResource.LicensePage_CheckInPromptID,
                    OnAction = exit => ExitConform(exit)
                };
                // With CancelText empty, OK is the only labelled choice.
                UserDialogs.Instance.Confirm(config);
            }
        }

        private void ExitConform(bool exit)
        {
            // The exit argument is not consulted, so any answer to the check-in prompt leads to
            // Shutdown.
            INativeServices nativeServices = DependencyService.Get<INativeServices>();
            nativeServices.Shutdown();
        }

        private void ShowPrivacy()
        {
            // These static properties must be set before navigating, because the web view page
            // reads them; ReturnTo brings the user back to licensing.
            WebViewViewModel.Title = TextResource.LicensePage_PrivacyPolicyID;
            WebViewViewModel.Uri = "http://www.partner.example/site/privacy/";
            WebViewViewModel.ReturnTo = HomePage.MenuPages.Licensing;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.WebView);
        }

        private void DaltaNorOrder()
        {
            // Follows the same sequence as ShowPrivacy, with a different title and address.
            WebViewViewModel.Title = TextResource.LicensePage_OrderLicenseID;
            WebViewViewModel.Uri = "https://www.vendor.example/online_store/devcomffdroid/";
            WebViewViewModel.ReturnTo = HomePage.MenuPages.Licensing;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.WebView);
        }

        private void ShowEULA()
        {
            // Only switches the detail page; this page's back-press subscription is not removed
            // here.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.Eula);
        }

        private void ShowDeviceEULA()
        {
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.EulaSamsung);
        }
        #endregion
    }
}
