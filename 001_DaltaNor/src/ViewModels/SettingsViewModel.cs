/*
 * Backs the settings page. Active loads stored app settings into bindable properties when the page
 * becomes active, derives the modem name, MAC and polling range, and subscribes to the app's
 * BackPressed message; Return and Inactive remove that subscription. The language, modem-type and
 * cloud pickers open popups whose OK handlers only change in-memory fields through the Selected*
 * setters, so nothing is stored until Save runs. Save checks the polling addresses and applies
 * cloud and modem-type changes, subject to a license check and BLE support. It then shows a
 * confirmation whose answer reopens the LiveList page, and detaches any attached device.
 */
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.TextResources;
using DaltaNor.Views;
using DaltaNor.Views.Pages;
using GalaSoft.MvvmLight;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class SettingsViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed instance.
        /// </summary>
        public static SettingsViewModel Instance;
        /// <summary>
        /// Display name of the chosen modem, or the localized "none" text when no modem is stored;
        /// CanReset compares against that text.
        /// </summary>
        private string _modem;
        private string _mac;
        /// <summary>
        /// Index into _modemTypes; 1 means Bluetooth LE, which Active and Save test as 0x01.
        /// </summary>
        private Byte _modemType;
        /// <summary>
        /// Set on each Save when the picked modem type differs from the stored ModemType, and read
        /// again later in the same save.
        /// </summary>
        private bool _modemChanged;
        private readonly string[] _clouds = { "Disabled", "Enabled" };
        private readonly string[] _languages = { "System Language", "English", "German", "French", "Italian", "Japanese", "Spanish", "Portuguese", "Russian", "Chinese", "Korean" };
        private readonly string[] _modemTypes = { "Bluetooth", "Bluetooth LE" };
        /// <summary>
        /// Index into _languages, stored as DDLanguage; 0 shows the localized system-language text
        /// instead of the array entry.
        /// </summary>
        private Byte _language = 0;
        private bool _modemVisible;
        /// <summary>
        /// Index into _clouds, so 0 is disabled and 1 is enabled; it drives UserTextColor and
        /// UserSetup.
        /// </summary>
        private Byte _cloud;
        private bool bCloud;

        /// <summary>
        /// String defaults that Active replaces only when the matching key is stored.
        /// </summary>
        public string SlotTime { get; set; } = "8";
        public string MaxResponseDelay { get; set; } = "10";
        public string MinInterPDUDelay { get; set; } = "16";
        /// <summary>
        /// These defaults give the polling range shown in PollingRange. Active reads the stored
        /// count (default 119) and shows the last address: 128 + 119 = 247, so the ranges are 17
        /// to 127 and 248 to 255.
        /// </summary>
        public string FirstUnpolledAddr { get; set; } = "128";
        /// <summary>
        /// Holds the last unpolled address, not the stored count, once Active has run.
        /// </summary>
        public string LastUnpolledAddr { get; set; } = "119";
        public string PollingRange { get; set; } = "17 to 127, 248 to 255";
        public bool bResetRequired = false;

        /// <summary>
        /// Wires each command to its handler; ResetCommand also gets CanReset, so its enabled state
        /// follows whether a modem is chosen.
        /// </summary>
        public SettingsViewModel()
        {
            Instance = this;
            SaveCommand = new Command(Save);
            ResetCommand = new Command(Reset, CanReset);
            LanguageCommand = new Command(LanguageHit);
            ModemTypeCommand = new Command(ModemTypeHit);
            CloudCommand = new Command(CloudHit);
            UserCommand = new Command(UserSetup);
            _modemVisible = true;
        }

        // Visibility Bool
        public Color LabelBackgroundColor => Style.ColorResources.EnabledCellBackgronud;
        /// <summary>
        /// Only the constructor sets the backing field, to true.
        /// </summary>
        public bool ModemVisible => _modemVisible;
        // Pick Lists
        public string Modem => _modem;
        public string Mac => _mac;
        /// <summary>
        /// Uses the enabled colour only when the picked cloud index is 1, so CloudPickerOk must
        /// raise this after changing _cloud.
        /// </summary>
        public Color UserTextColor => _cloud == 1 ? Style.ColorResources.ButtonEnabledText : Style.ColorResources.ButtonDisabledText;
        public string[] Languages => _languages;
        public string SelectedLanguage
        {
            // An index that is not 0 reads the array entry directly, so it must be below
            // _languages.Length.
            get => _language == 0 ? TextResource.SettingsPage_SystemLanguageID : _languages[_language];
            set
            {
                if (value == null) return;
                // IndexOf returns -1 for an unknown name, and the byte cast turns that into 255,
                // which the next line maps back to system language.
                _language = (byte)(_languages.ToList().IndexOf(value));
                if (_language == 255) _language = 0;
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }
        public string SelectedModemType
        {
            // Indexes the array directly; Active clamps _modemType first so a bad stored value
            // cannot throw here.
            get => _modemTypes[_modemType];
            set
            {
                if (value == null) return;
                _modemType = (byte)(_modemTypes.ToList().IndexOf(value));
                RaisePropertyChanged(() => SelectedModemType);
            }
        }
        public string SelectedCloud
        {
            get => _clouds[_cloud];
            set
            {
                if (value == null) return;
                _cloud = (byte)(_clouds.ToList().IndexOf(value));
                RaisePropertyChanged(() => SelectedCloud);
            }
        }
        /// <summary>
        /// Star sizing takes 0.8 of the spare height on tablets and 0.83 elsewhere.
        /// </summary>
        public override GridLength MainBodyHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.8, GridUnitType.Star) : new GridLength(0.83, GridUnitType.Star);
        // Commands
        public ICommand SaveCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand LanguageCommand { get; private set; }
        public ICommand ModemTypeCommand { get; private set; }
        public ICommand CloudCommand { get; private set; }
        public ICommand UserCommand { get; private set; }
        public ICommand StartUpCommand { get; private set;}

        /// <summary>
        /// Refreshes every field from storage each time the page becomes active, so unsaved picker
        /// changes are dropped on return.
        /// </summary>
        public override void Active()
        {
            _modem = TextResource.SettingsPage_NoneID;
            _mac = string.Empty;

            // A missing ModemType key means classic Bluetooth (0).
            if (Settings.Current.Contains("ModemType"))
                _modemType = Settings.Current.Get("ModemType", Byte.MinValue);
            else
                _modemType = 0x00;
            if (Settings.Current.Contains("DefaultModem"))
            {
                // DefaultModem is expected as "name|mac"; a value without a separator, such as the
                // empty string Reset stores, shows as no modem.
                string s = Settings.Current.Get<string>("DefaultModem");
                if (s.Contains("|"))
                {
                    string[] z = s.Split('|');
                    if (s == string.Empty)
                    {
                        _modem = TextResource.SettingsPage_NoneID;
                        _mac = string.Empty;
                    }
                    else
                    {
                        _modem = z[0];
                        // For Bluetooth LE, a stored SNModem value replaces the address part.
                        // Example: "Unit|AA" with type 1 and SNModem "123" shows Unit and 123.
                        if (Settings.Current.Contains("SNModem") && _modemType == 0x01)
                        {
                            _mac = Settings.Current.Get<string>("SNModem");
                        }
                        else
                            _mac = z[1];
                    }
                }
                else
                {
                    _modem = TextResource.SettingsPage_NoneID;
                    _mac = string.Empty;
                }
            }
            else
            {
                _modem = TextResource.SettingsPage_NoneID;
                _mac = string.Empty;
            }
            // A missing DDLanguage key gives 0, the system language.
            _language = Settings.Current.Get<byte>("DDLanguage", 0);
            if (Settings.Current.Contains("SlotTime"))
                SlotTime = Settings.Current.Get<string>("SlotTime");
            if (Settings.Current.Contains("MaxResponseDelay"))
                MaxResponseDelay = Settings.Current.Get<string>("MaxResponseDelay");
            if (Settings.Current.Contains("MinInterPDUDelay"))
                MinInterPDUDelay = Settings.Current.Get<string>("MinInterPDUDelay");
            // Both polling keys are stored as strings, with defaults 128 and 119, and
            // Convert.ToByte throws on values outside 0 to 255.
            FirstUnpolledAddr = Settings.Current.Get("FirstUnpolledNode", "128");
            Byte first = Convert.ToByte(FirstUnpolledAddr);
            Byte last = Convert.ToByte(Settings.Current.Get("NumConsecUnpolledNodes", "119"));
            // Turns the stored count into the last address: 128 + 119 = 247.
            last = (Byte)(first + last);
            LastUnpolledAddr = last.ToString();
            // The range excludes first through last. With 128 and 247 it reads "17 to 127, 248 to
            // 255".
            PollingRange = string.Format("17 to {0}, {1} to 255",first - 1, last + 1);
            if (Settings.Current.Contains("Cloud"))
                _cloud = Settings.Current.Get<Byte>("Cloud");
            else
                _cloud = 0;
            if (_cloud == 0)
                bCloud = false;
            else
                bCloud = true;
            // Clamps a stored modem type outside the array before SelectedModemType is raised and
            // read.
            if (_modemType >= _modemTypes.Length) _modemType = 0;
            RaisePropertyChanged(() => Modem);
            RaisePropertyChanged(() => Mac);
            RaisePropertyChanged(() => SlotTime);
            RaisePropertyChanged(() => MaxResponseDelay);
            RaisePropertyChanged(() => MinInterPDUDelay);
            RaisePropertyChanged(() => FirstUnpolledAddr);
            RaisePropertyChanged(() => LastUnpolledAddr);
            RaisePropertyChanged(() => PollingRange);
            RaisePropertyChanged(() => SelectedModemType);
            RaisePropertyChanged(() => SelectedCloud);
            RaisePropertyChanged(() => SelectedLanguage);
            RaisePropertyChanged(() => UserTextColor);
            ((Command)ResetCommand).ChangeCanExecute();
            //Subscribe back button
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());
        }
        public override void Inactive()
        {
            //Unsubscribe back button from Settings page
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        // If back button is pressed
        private void Return()
        {
            //Unsubscribe back button from Settings page
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // Leaving for the device explorer also drops the back-button subscription made in
            // Active.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        // Save function
        private void Save()
        {
            byte sMod;

            // With no modem chosen, the DefaultModem key is removed so Active shows none next
            // time.
            if (_modem.Equals(TextResource.SettingsPage_NoneID))
            {
                if (Settings.Current.Contains("DefaultModem"))
                    Settings.Current.Remove("DefaultModem");
            }
            // Language and timing values are written before validation, so they are stored even
            // when the polling check below stops the save.
            Settings.Current.Set("DDLanguage", _language);
            Settings.Current.Set("SlotTime", SlotTime);
            Settings.Current.Set("MaxResponseDelay", MaxResponseDelay);
            Settings.Current.Set("MinInterPDUDelay", MinInterPDUDelay);

            // This turns the displayed last address back into the stored count. Example: 247 - 128
            // = 119. A last address below the first one, or one that is not an address, stops the save.
            if (!Byte.TryParse(FirstUnpolledAddr, out byte first) || !Byte.TryParse(LastUnpolledAddr, out byte last) || last < first)
            {
                UserDialogs.Instance.Alert("Error calculating polling range.  Check your values");
                return;
            }
            Settings.Current.Set("FirstUnpolledNode", FirstUnpolledAddr);
            Settings.Current.Set("NumConsecUnpolledNodes", (last - first).ToString());
            // Cloud is only written when the picked value differs from the stored one and the
            // license state is FullNonExpiring; otherwise an alert is shown, the stored value
            // stays, and the save continues.
            Byte cl = Settings.Current.Get<byte>("Cloud", 0);
            if (!(_cloud == cl))
            {
                if (!App.strLicState.Equals("FullNonExpiring"))
                    UserDialogs.Instance.Alert("DaltaNorFF not licensed.  Cloud functions disabled");
                else
                {
                    Settings.Current.Set("Cloud", _cloud);
                    if (_cloud == 0)
                        bCloud = false;
                    else
                        bCloud = true;
                    // Flags the other list view models, when they exist, to rebuild their lists
                    // after a cloud change.
                    if(ConfigListViewModel.Instance != null) ConfigListViewModel.Instance.bUpdateList = true;
                    if (CalCheckListViewModel.Instance != null) CalCheckListViewModel.Instance.bUpdateList = true;
                }
            }
            // A missing ModemType key compares as classic Bluetooth (0).
            if (Settings.Current.Contains("ModemType"))
                sMod = Settings.Current.Get<byte>("ModemType", 0);
            else
                sMod = 0;
            if (!(_modemType == sMod))
                _modemChanged = true;
            else
                _modemChanged = false;
            // Only a change to Bluetooth LE is checked for support; IsBle is set on the service
            // before IsBleSupported is read.
            if (_modemChanged && _modemType == 1)
            {
                App.Bluetooth.Service.IsBle = true;
                if (!App.Bluetooth.Service.IsBleSupported)
                {
                    // If BLE is unsupported, the picker and the service go back to the stored
                    // type and the save stops before ModemType is written.
                    _modemType = sMod;
                    App.Bluetooth.Service.IsBle = false;
                    RaisePropertyChanged(() => SelectedModemType);
                    UserDialogs.Instance.Alert(TextResource.SettingsPage_BleNotSupportedID, TextResource.SettingsPage_SettingsErrorID);
                    return;
                }
            }
            // Written only after the BLE check passes.
            Settings.Current.Set("ModemType", _modemType);
            if(_modemChanged)
            {
                // A changed modem type clears the stored default modem, so Active then shows none.
                if (Settings.Current.Contains("DefaultModem"))
                    Settings.Current.Remove("DefaultModem");
            }
            // CancelText is empty and OnAction runs NewDeviceConfirm with the user's answer.
            ConfirmConfig config = new ConfirmConfig
            {
                Title = TextResource.Menu_SettingsID,
                OkText = TextResource.OkID,
                CancelText = string.Empty,
                Message = TextResource.SettingsPage_SettingsSavedID,
                OnAction = NewDeviceConfirm
            };
            UserDialogs.Instance.Confirm(config);

            // Any attached device is detached on each completed save, whether or not the modem
            // changed.
            if (DeviceExplorerViewModel.Instance != null)
            {
                if(DeviceExplorerViewModel.Instance.AttachedToDevice)
                    DeviceExplorerViewModel.Instance.DetachFromDevice();
            }
            if (_modemChanged)
            {
                App.Bluetooth.Service.Disconnect();
                // Reads back the type written above, so IsBle matches what is stored: 1 sets BLE
                // and anything else sets classic.
                Byte storedModemType = Settings.Current.Get("ModemType", Byte.MinValue);
                if (storedModemType == 0x01)
                    App.Bluetooth.Service.IsBle = true;
                else
                    App.Bluetooth.Service.IsBle = false;
            }
        }

        // Ok Confirm function
        private static void NewDeviceConfirm(bool exit)
        {
            // When LiveList is already selected, its page is deleted and the selection cleared
            // before it is set again; otherwise it is simply set.
            if (HomePage.Instance.SelectedPage == HomePage.MenuPages.LiveList)
            {
                HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.LiveList);
                HomePage.Instance.SelectedPage = HomePage.MenuPages.None;
            }
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);
        }

        // Reset command function
        private void Reset()
        {
            // Stores an empty DefaultModem rather than removing the key; Active finds no "|" in it
            // and shows none.
            _modem = TextResource.SettingsPage_NoneID;
            _mac = string.Empty;
            string modem = string.Empty;
            Settings.Current.Set("DefaultModem", modem);
            RaisePropertyChanged(() => Modem);
            RaisePropertyChanged(() => Mac);
            // Can reset
            ((Command)ResetCommand).ChangeCanExecute();
        }

        // Can reset function
        private bool CanReset()
        {
            // Reset stays disabled while no modem is shown.
            return _modem != TextResource.SettingsPage_NoneID;
        }

        // Language button selected
        async void LanguageHit()
        {
            // Opens the picker at the current index; the OK handler applies the choice and the
            // cancel handler only closes the popup.
            var vm = new PickerPopupViewModel
            {
                ID = 0,
                OriginalValue = _language,
                Items = _languages.ToList(),
                Index = _language,
                Title = TextResource.SettingsPage_LanguageID.Replace(":", ""),
                OkAction = LanguagePickerOk,
                CancelAction = LanguagePickerCancel
            };
            var popup = new PickerPopup(vm);
            await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
        }

        // Language picker OK Action
        async void LanguagePickerOk(uint id, uint index)
        {
            // The popup is closed before the choice is applied; the setter maps the name back to
            // its index.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
            SelectedLanguage = _languages[index];
        }

        // Language picker cancel Action
        async void LanguagePickerCancel()
        {
            // Closes the popup and leaves _language unchanged.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// If cloud is not yet stored as enabled and the license allows it, the picked _cloud value
        /// is stored, which may still be 0. Navigation to user management then needs the picked
        /// value to be 1 and a network connection.
        /// </summary>
        private void UserSetup()
        {
            Byte cl = Settings.Current.Get<byte>("Cloud", 0);
            if (cl == 0)
            {
                if (!App.strLicState.Equals("FullNonExpiring"))
                {
                    UserDialogs.Instance.Alert("DaltaNorFF not licensed.  Cloud functions disabled");
                    return;
                }
                else
                {
                    Settings.Current.Set("Cloud", _cloud);
                    bCloud = true;
                    if (ConfigListViewModel.Instance != null) ConfigListViewModel.Instance.bUpdateList = true;
                    if (CalCheckListViewModel.Instance != null) CalCheckListViewModel.Instance.bUpdateList = true;
                }
            }
            if (_cloud == 1)
            {
                INativeServices nativeServices = DependencyService.Get<INativeServices>();
                if (!nativeServices.GetIsConnected())
                    UserDialogs.Instance.Alert("Connect to network!");
                else
                {
                    // Drops the back-button handler before leaving, as Return does.
                    MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.UserManagement);
                }
            }
        }

        // Modem Type button selected
        async void ModemTypeHit()
        {
            // Same popup flow as the language picker, with the current modem type preselected.
            var vm = new PickerPopupViewModel
            {
                ID = 0,
                OriginalValue = _modemType,
                Items = _modemTypes.ToList(),
                Index = _modemType,
                Title = TextResource.SettingsPage_ModemSelectionID,
                OkAction = ModemPickerOk,
                CancelAction = ModemPickerCancel
            };
            var popup = new PickerPopup(vm);
            await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
        }

        // Modem picker OK Action
        async void ModemPickerOk(uint id, uint index)
        {
            // Only updates the in-memory modem type; Save checks it against the stored value and
            // BLE support.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
            SelectedModemType = _modemTypes[index];
            return;
        }

        // Modem picker cancel Action
        async void ModemPickerCancel()
        {
            // Closes the popup and leaves _modemType unchanged.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        // Cloud button selected
        async void CloudHit()
        {
            // Same popup flow, offering the two entries of _clouds.
            var vm = new PickerPopupViewModel
            {
                ID = 0,
                OriginalValue = _cloud,
                Items = _clouds.ToList(),
                Index = _cloud,
                Title = "Cloud",
                OkAction = CloudPickerOk,
                CancelAction = CloudPickerCancel
            };
            var popup = new PickerPopup(vm);
            await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
        }

        // Cloud picker OK Action
        async void CloudPickerOk(uint id, uint index)
        {
            // UserTextColor is raised here because it depends on the _cloud value that the setter
            // just changed.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
            SelectedCloud = _clouds[index];
            RaisePropertyChanged(() => UserTextColor);
        }

        // Cloud picker cancel Action
        async void CloudPickerCancel()
        {
            // Closes the popup and leaves _cloud unchanged.
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }
    }
}
