using System;
using DaltaNor.Ethernet;
using Xamarin.Forms;

namespace DaltaNor
{
    /// <summary>
    /// Ethernet transport wrapper; nothing here assigns the service, so Service stays null.
    /// </summary>
    public class EtherNetwork
    {
        public string CurrentState { get; private set; } = string.Empty;
        private readonly IEthernetService _service;

        public EtherNetwork()
        {
          
        }

        public IEthernetService Service => _service;

        /// <summary>
        /// Only the exact, case-sensitive state string "Connected" counts as a valid connection.
        /// </summary>
        public bool ValidConnection => CurrentState.Equals("Connected");

        private void ETStateChange(string state)
        {
            CurrentState = state;
        }

        private void ETBurst(bool flag)
        {
           
        }

        private static void ETBytesReceived(byte[] bytes)
        {
            // Received bytes go to App.Hart, not App.FF, unlike the Bluetooth handler.
            App.Hart.ReceiveBytesFromBluetooth(bytes);
        }
    }
}
