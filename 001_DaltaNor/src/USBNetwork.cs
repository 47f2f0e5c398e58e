using System;
using DaltaNor.USB;
using Xamarin.Forms;

namespace DaltaNor
{
    /// <summary>
    /// USB transport wrapper; the service is never assigned here, so Service and TAG fail with a
    /// null reference if used.
    /// </summary>
    public class USBNetwork
    {
        public string CurrentState { get; private set; } = string.Empty;
        private readonly IUSBService _service;

        public USBNetwork()
        {
           
        }

        public IUSBService Service => _service;

        public bool ValidConnection => CurrentState.Equals("Connected");

        public string TAG => Service.TAG;

        private void USBStateChange(string state)
        {
            CurrentState = state;
        }

        private void USBBurst(bool flag)
        {

        }

        private static void USBBytesReceived(byte[] bytes)
        {
            // Routes to App.Hart, unlike the Bluetooth handler, which routes to App.FF.
            App.Hart.ReceiveBytesFromBluetooth(bytes);
        }
    }
}
