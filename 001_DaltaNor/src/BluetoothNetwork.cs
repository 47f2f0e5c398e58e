/*
 * Sets the Bluetooth service to BLE or classic mode from the stored modem type, then keeps the
 * link state, modem serial number and battery text current from the service's messages. Each
 * message replaces the stored value. Every received byte block goes to both the HART and FF
 * receivers.
 */
using System;
using DaltaNor.Bluetooth;
using Xamarin.Forms;
using Acr.Settings;

namespace DaltaNor
{
    public class BluetoothNetwork
    {
        public string CurrentState { get; private set; } = string.Empty;
        public string SNModem { get; private set; } = string.Empty;
        public string BatteryModem { get; private set; } = string.Empty;
        private readonly IBluetoothService _service;

        public BluetoothNetwork()
        {
            _service = DependencyService.Get<IBluetoothService>();
            // A stored ModemType of 1 selects BLE; any other value selects classic mode.
            byte modemType = Settings.Current.Get<byte>("ModemType");
            if (modemType == 1)
                _service.IsBle = true;
            else
                _service.IsBle = false;

            MessagingCenter.Subscribe<IBluetoothService, string>(
                this, "BtStateChange", (sender, state) =>
                        BTStateChange(state));
            MessagingCenter.Subscribe<IBluetoothService, byte[]>(
                this, "BTBytesReceived", (sender, bytes) =>
                    BTBytesReceived(bytes));
            MessagingCenter.Subscribe<IBluetoothService, string>(
                this, "SNReceived", (sender, strSN) =>
                    SNDataReceived(strSN));
            MessagingCenter.Subscribe<IBluetoothService, string>(
                this, "BatteryReceived", (sender, strBattery) =>
                    BatteryDataReceived(strBattery));
        }

        public IBluetoothService Service => _service;

        /// <summary>
        /// The comparison is exact and case-sensitive, so this stays false from construction until
        /// a state message reports "Connected".
        /// </summary>
        public bool ValidConnection => CurrentState.Equals("Connected");

        private void BTStateChange(string state)
        {
            CurrentState = state;
        }

        private static void BTBytesReceived(byte[] bytes)
        {
            // Hart and FF each hand a reply only to a request of their own that waits for it.
            App.Hart.ReceiveBytesFromBluetooth(bytes);
            App.FF.ReceiveBytesFromBluetooth(bytes);
        }

        private void SNDataReceived(string strSN)
        {
            SNModem = strSN;
        }

        private void BatteryDataReceived(string strBattery)
        {
            BatteryModem = strBattery;
        }
    }
}
