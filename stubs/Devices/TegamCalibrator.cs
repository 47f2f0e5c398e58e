// Stand-in for a Tegam calibrator on classic Bluetooth: put in the radio's reach, it can be found
// and connected like a modem, and while the radio talks Tegam to it, it answers "GetTegamModel"
// and "GetTegamSN" with "SNReceived".
using DaltaNor.Bluetooth;
using Xamarin.Forms;

namespace DaltaNor.Stubs.Devices
{
    public class TegamCalibrator : Modem
    {
        readonly BluetoothRadio _radio;
        bool _connected;

        TegamCalibrator(BluetoothRadio radio, string model)
        {
            _radio = radio;
            MessagingCenter.Subscribe<IBluetoothService, string>(this, "BtStateChange", (sender, state) => _connected = radio.IsTegam && state == BluetoothConnectionState.Connected);
            MessagingCenter.Subscribe<IBluetoothService>(this, "GetTegamModel", sender => Answer(model));
            MessagingCenter.Subscribe<IBluetoothService>(this, "GetTegamSN", sender => Answer(SerialNumber));
        }

        public static void PutInReach(BluetoothRadio radio, string name, string address, string model, string serialNumber) =>
            radio.Modems.Add(new TegamCalibrator(radio, model) { Name = name, Address = address, Kind = "tegam", SerialNumber = serialNumber });

        void Answer(string text)
        {
            if (_connected && _radio.IsTegam)
                MessagingCenter.Send<IBluetoothService, string>(_radio, "SNReceived", text);
        }
    }
}
