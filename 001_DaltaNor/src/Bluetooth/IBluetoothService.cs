using System.Collections.ObjectModel;

namespace DaltaNor.Bluetooth
{
    /// <summary>
    /// The platform's Bluetooth radio (classic or BLE). It sends through MessagingCenter with sender
    /// IBluetoothService: "BtStateChange" (string), "BTBytesReceived" (byte[]), "SNReceived" and
    /// "BatteryReceived" (string), "BTDeviceFound" (IBTDevice) and "BTDiscoveryComplete"; it
    /// answers "GetSN", "GetBatteryLevel", "GetTegamModel" and "GetTegamSN".
    /// </summary>
    public interface IBluetoothService
    {
        bool IsBle { get; set; }
        bool IsBleSupported { get; }
        bool IsTegam { get; set; }
        bool bHold { get; set; }
        byte HartMaster { get; }
        ObservableCollection<IBTDevice> Devices { get; }
        void DoDiscovery();
        bool Connect(IBTDevice device);
        void Disconnect();
        void Write(byte[] bytes);
        IBTDevice CreateNativeDevice(string name, string address, string id);
    }

    public interface IBTDevice
    {
        string Name { get; }
        string Address { get; }
        bool Paired { get; set; }
        bool Connected { get; set; }
        bool Online { get; set; }
        string SerialNumber { get; set; }
        string BatteryLevel { get; set; }
    }

    public static class BluetoothConnectionState
    {
        public const string Connected = "Connected";
    }
}
