// Stand-in for the phone's Bluetooth radio (classic and BLE) and the modems it reaches.
using System.Collections.ObjectModel;
using DaltaNor.Bluetooth;
using Xamarin.Forms;

namespace DaltaNor.Stubs.Devices
{
    public class BluetoothRadio : IBluetoothService
    {
        public bool IsBle { get; set; }
        public bool IsBleSupported => true;
        public bool IsTegam { get; set; }
        public bool bHold { get; set; }
        public byte HartMaster => 1;
        public ObservableCollection<IBTDevice> Devices { get; } = new ObservableCollection<IBTDevice>();

        public void DoDiscovery() => MessagingCenter.Send<IBluetoothService>(this, "BTDiscoveryComplete");

        public bool Connect(IBTDevice device) => false;

        public void Disconnect() { }

        public void Write(byte[] bytes) { }

        public IBTDevice CreateNativeDevice(string name, string address, string id) => null;
    }
}
