// Stand-in for the phone's Bluetooth radio (classic and BLE): its scan finds the modems and Tegam
// calibrators of modems.json ($DALTANOR_HOME's, else the shipped one) in reach (BLE ones in BLE mode,
// the others in classic mode), whose paired ones it lists from the start; it connects to one and
// carries bytes to it; the modem's replies come back as "BTBytesReceived".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.Settings;
using DaltaNor.Bluetooth;
using Xamarin.Forms;

namespace DaltaNor.Stubs.Devices
{
    public class BluetoothRadio : IBluetoothService
    {
        Modem _modem;

        public BluetoothRadio()
        {
            foreach (var modem in Modem.Load().Where(m => m.Kind != "usb"))
                if (modem.Kind == "tegam")
                    TegamCalibrator.PutInReach(this, modem.Name, modem.Address, modem.Model, modem.SerialNumber);
                else
                    Modems.Add(modem);
            foreach (var modem in Modems.Where(m => m.Paired))
                Devices.Add(new Device(modem.Name, modem.Address) { Paired = true });
            MessagingCenter.Subscribe<IBluetoothService>(this, "GetSN", sender =>
            {
                if (_modem != null)
                    MessagingCenter.Send<IBluetoothService, string>(this, "SNReceived", _modem.SerialNumber);
            });
            MessagingCenter.Subscribe<IBluetoothService>(this, "GetBatteryLevel", sender =>
            {
                if (_modem != null)
                    MessagingCenter.Send<IBluetoothService, string>(this, "BatteryReceived", _modem.Battery.ToString());
            });
        }

        /// <summary>
        /// The modems in reach; a test may take them away.
        /// </summary>
        public List<Modem> Modems { get; } = new List<Modem>();

        public bool IsBle { get; set; }
        /// <summary>
        /// This is a fixed value; on a real phone, BLE support depends on the hardware.
        /// </summary>
        public bool IsBleSupported => true;
        public bool IsTegam { get; set; }
        public bool bHold { get; set; }
        public byte HartMaster => Convert.ToByte(Settings.Current.Get<string>("HARTMaster", "1"));
        public ObservableCollection<IBTDevice> Devices { get; } = new ObservableCollection<IBTDevice>();

        public void DoDiscovery()
        {
            // Discovery completes before this returns: every "BTDeviceFound" and then
            // "BTDiscoveryComplete" are sent synchronously, whereas Android's discovery runs
            // asynchronously and takes seconds.
            foreach (var modem in Modems.Where(m => (m.Kind == "ble") == IsBle))
            {
                var device = Devices.FirstOrDefault(d => d.Address == modem.Address);
                if (device == null)
                    Devices.Add(device = new Device(modem.Name, modem.Address));
                MessagingCenter.Send<IBluetoothService, IBTDevice>(this, "BTDeviceFound", device);
            }
            MessagingCenter.Send<IBluetoothService>(this, "BTDiscoveryComplete");
        }

        public bool Connect(IBTDevice device)
        {
            var modem = Modems.FirstOrDefault(m => m.Address == device.Address);
            if (modem != _modem)
                Disconnect();
            if (modem == null)
                return false;
            _modem = modem;
            device.SerialNumber = modem.SerialNumber;
            device.BatteryLevel = modem.Battery + "%";
            MessagingCenter.Send<IBluetoothService, string>(this, "BtStateChange", BluetoothConnectionState.Connected);
            return true;
        }

        public void Disconnect()
        {
            if (_modem == null)
                return;
            _modem = null;
            MessagingCenter.Send<IBluetoothService, string>(this, "BtStateChange", "Disconnected");
        }

        public void Write(byte[] bytes) =>
            _modem?.Write(bytes, reply => MessagingCenter.Send<IBluetoothService, byte[]>(this, "BTBytesReceived", reply));

        /// <summary>
        /// The id argument is ignored; the device keeps only its name and address.
        /// </summary>
        public IBTDevice CreateNativeDevice(string name, string address, string id) => new Device(name, address);

        class Device : IBTDevice
        {
            public Device(string name, string address)
            {
                Name = name;
                Address = address;
            }

            public string Name { get; }
            public string Address { get; }
            public bool Paired { get; set; }
            public bool Connected { get; set; }
            public bool Online { get; set; }
            public string SerialNumber { get; set; }
            public string BatteryLevel { get; set; }
        }
    }
}
