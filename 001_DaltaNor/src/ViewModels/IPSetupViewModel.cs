/*
 * Edits the IP address, port and HART address for the connection: the constructor loads each from
 * persisted settings, falling back to a default, and records the loaded values. Active hooks the
 * app's back-press message. Return and Save both remove that hook and go back to the Settings
 * page. Save also trims and stores the values, then sets SettingsViewModel's reset flag if any
 * value differs from what was loaded.
 */
using System;

using Xamarin.Forms;

using Acr.UserDialogs;
using Acr.Settings;

namespace DaltaNor.ViewModels
{
    public class IPSetupViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by each constructor call, so it always refers to the most recently created instance.
        /// </summary>
        public static IPSetupViewModel Instance;
        private bool _buttonEnabled;
        /// <summary>
        /// The values as loaded by the constructor; Save compares the trimmed new values against
        /// these.
        /// </summary>
        private string _IPAddressOld;
        private string _PortOld;
        private string _HARTAddressOld;

        public IPSetupViewModel()
        {
            Instance = this;
            _buttonEnabled = true;

            // Testing Contains first lets a missing key fall back to the default instead of the
            // null passed to Get.
            if (Settings.Current.Contains("IPAddress"))
                IPAddress = Settings.Current.Get<string>("IPAddress", null);
            else
                IPAddress = "203.0.113.10";
            _IPAddressOld = IPAddress;

            if (Settings.Current.Contains("Port"))
                Port = Settings.Current.Get<string>("Port", null);
            else
                Port = "5094";
            _PortOld = Port;

            if (Settings.Current.Contains("HARTAddress"))
                HARTAddress = Settings.Current.Get<string>("HARTAddress", null);
            else
                HARTAddress = "0";
            _HARTAddressOld = HARTAddress;

            SaveCommand = new Command(Save);
            BackCommand = new Command(Return);

            // The auto-properties raise no notification when set, so the bound view is told about
            // the loaded values here.
            RaisePropertyChanged(() => IPAddress);
            RaisePropertyChanged(() => Port);
            RaisePropertyChanged(() => HARTAddress);
            RaisePropertyChanged(() => ButtonTextColor);
        }

        public string IPAddress { get; set; } = string.Empty;
        public string Port { get; set; } = string.Empty;
        public string HARTAddress { get; set; } = string.Empty;

        public Color ButtonTextColor => _buttonEnabled ? Style.ColorResources.ButtonEnabledText : Style.ColorResources.ButtonDisabledText;

        public override GridLength MainBodyHeight => new GridLength(0.8, GridUnitType.Star);

        /// <summary>
        /// Star widths are relative: the six tablet widths add up to 1.00 and the phone widths to
        /// 0.98, and each column gets its share of the total.
        /// </summary>
        public GridLength Width1 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
        public GridLength Width2 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star);
        public GridLength Width3 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        public GridLength Width4 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star);
        public GridLength Width5 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        public GridLength Width6 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);


        public System.Windows.Input.ICommand SaveCommand { get; private set; }

        public System.Windows.Input.ICommand BackCommand { get; private set; }

        public override void Active()
        {
            // The subscription is keyed to this instance and is removed again by both Return and
            // Save.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Return());
        }

        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.Settings);
        }

        private void Save()
        {
            // Trimming before storing and comparing means an edit like " 5094 " against a loaded
            // "5094" counts as unchanged.
            IPAddress = IPAddress.Trim();
            Port = Port.Trim();
            HARTAddress = HARTAddress.Trim();

            Settings.Current.Set("IPAddress", IPAddress);
            Settings.Current.Set("Port", Port);
            Settings.Current.Set("HARTAddress", HARTAddress);

            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.Settings);

            // Each check can only set the flag to true, so a save with no changes leaves any
            // earlier true in place.
            if (_IPAddressOld != IPAddress) SettingsViewModel.Instance.bResetRequired = true;
            if (_PortOld != Port) SettingsViewModel.Instance.bResetRequired = true;
            if (_HARTAddressOld != HARTAddress) SettingsViewModel.Instance.bResetRequired = true;
        }

    }
}
