// Stand-in for the phone's USB port with the "usb" modem of modems.json plugged in: it connects
// to the modem and carries bytes to it; the modem's replies come back as "USBBytesReceived".
using System.Linq;
using DaltaNor.Bluetooth;
using DaltaNor.USB;
using Xamarin.Forms;

namespace DaltaNor.Stubs.Devices
{
    public class USBPort : IUSBService
    {
        readonly Modem _plugged = Modem.Load().FirstOrDefault(m => m.Kind == "usb");
        Modem _modem;

        public string TAG => _plugged?.Name ?? "USB";

        public bool Connect()
        {
            _modem = _plugged;
            if (_modem != null)
                MessagingCenter.Send<IUSBService, string>(this, "USBStateChange", BluetoothConnectionState.Connected);
            return _modem != null;
        }

        public void Disconnect()
        {
            if (_modem == null)
                return;
            _modem = null;
            MessagingCenter.Send<IUSBService, string>(this, "USBStateChange", "Disconnected");
        }

        public void Write(byte[] bytes) =>
            _modem?.Write(bytes, reply => MessagingCenter.Send<IUSBService, byte[]>(this, "USBBytesReceived", reply));
    }
}
