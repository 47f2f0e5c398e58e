/*
 * Sets up a screen model for a calibrator that reconnects over Bluetooth to the calibrator saved
 * in settings, exposes its model, serial number and reading fields for data binding, and lays out
 * six star-sized grid columns. Construction stores the instance in a static field and starts the
 * connection at once. Active and Inactive add and remove a "BackPressed" handler sent from App.
 * That handler runs Return, which asks the Bluetooth service for the model and then the serial
 * number and refreshes both bindings.
 */
using DaltaNor.Bluetooth;
using DaltaNor.Style;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class CalibratorViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Holds whichever instance was constructed last, because the constructor overwrites it
        /// each time.
        /// </summary>
        public static CalibratorViewModel Instance;

        /// <summary>
        /// These setters raise no change notice, so Return raises one for Model and SN after
        /// assigning them.
        /// </summary>
        public string Model { get; set; } = string.Empty;
        public string SN { get; set; } = string.Empty;

        public string TCType { get; set; } = string.Empty;
        public string Units { get; set; } = string.Empty;
        public string Mode { get; set; } = string.Empty;
        public string Source { get; set; } = string.Empty;
        public string TempOut { get; set; } = string.Empty;

        public CalibratorViewModel()
        {
            Instance = this;

            BackCommand = new Command(Return);

            StartCalibrator();
            
        }

        public bool ButtonEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// ButtonEnabled always returns true, so this always gives the enabled text color.
        /// </summary>
        public Color ButtonTextColor
        {
            get { return ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText; }
        }

        public override GridLength MainBodyHeight
        {
            get { return new GridLength(0.80, GridUnitType.Star); }
        }

        /// <summary>
        /// Star widths are shares of the row. Each idiom's six columns sum to 1, for example
        /// 0.05+0.30+0.01+0.58+0.01+0.05 on a tablet, so Width4 takes 58% there.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
            }
        }

        public GridLength Width2
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.35, GridUnitType.Star);
            }
        }

        public GridLength Width3
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
            }
        }

        public GridLength Width4
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.589, GridUnitType.Star);
            }
        }

        public GridLength Width5
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
            }
        }

        
        public GridLength Width6
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
            }
        }
        
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// Raising these properties makes bound views read their current values again each time the
        /// page becomes active.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<DaltaNor.App>(this, "BackPressed", sender => Return());

            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => Units);
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        private void Update()
        {
            
        }

        /// <summary>
        /// The connection is attempted once per construction. It is skipped when no "Calibrator"
        /// setting is stored or the setting is empty.
        /// </summary>
        private void StartCalibrator()
        {
            string cal = Acr.Settings.Settings.Current.Get<string>("Calibrator", null);

            if (!string.IsNullOrEmpty(cal))
            {
                // The stored value must contain at least one '|'. Without one, args[1] throws.
                // Text after a second '|' is ignored.
                string [] args = cal.Split('|');

                string Device = args[0];
                string Address = args[1];

                // The service flag is set before the device is created, so the creation and the
                // connection both run with it on.
                App.Bluetooth.Service.IsTegam = true;
                // The address is passed as both the second and third argument.
                IBTDevice d = App.Bluetooth.Service.CreateNativeDevice(Device, Address, Address);
                
                if (d != null)
                {
                    // The status flags are set only when Connect returns true. A null device or a
                    // failed connection leaves them unchanged.
                    if (App.Bluetooth.Service.Connect(d))
                    {
                        d.Online = true;
                        d.Connected = true;
                        d.Paired = true;
                    }
                }
            }
            
            
        }

        private async void DeviceDelay()
        {
            await System.Threading.Tasks.Task.Delay(4000);
        }

        /// <summary>
        /// Unsubscribing here means a second back press does nothing until Active subscribes again.
        /// </summary>
        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // Each answer arrives as "SNReceived" into App.Bluetooth.SNModem, so each is read right
            // after its own request.
            MessagingCenter.Send<IBluetoothService>(App.Bluetooth.Service, "GetTegamModel");
            Model = App.Bluetooth.SNModem;
            MessagingCenter.Send<IBluetoothService>(App.Bluetooth.Service, "GetTegamSN");
            SN = App.Bluetooth.SNModem;

            // Both notices are raised after both reads, so the view refreshes the two fields
            // together.
            RaisePropertyChanged(() => Model);
            RaisePropertyChanged(() => SN);
        }

    }
}
