/*
 * Keeps the Ethernet link state from its state messages and forwards every received byte block to
 * the HART receiver only, never to FF. ValidConnection is true only while the last reported state
 * is exactly "Connected".
 */
using System;
using DaltaNor.Ethernet;
using Xamarin.Forms;

namespace DaltaNor
{
    /// <summary>
    /// Wraps the platform Ethernet link and keeps its connection state.
    /// </summary>
    public class EtherNetwork
    {
        public string CurrentState { get; private set; } = string.Empty;
        private readonly IEthernetService _service;

        public EtherNetwork()
        {
            _service = DependencyService.Get<IEthernetService>();
            // Each subscription lives as long as this instance, because the subscriber key is this
            // object.
            MessagingCenter.Subscribe<IEthernetService, string>(this, "ETStateChange", (sender, state) => ETStateChange(state));
            MessagingCenter.Subscribe<IEthernetService, bool>(this, "ETBurst", (sender, flag) => ETBurst(flag));
            MessagingCenter.Subscribe<IEthernetService, byte[]>(this, "ETBytesReceived", (sender, bytes) => ETBytesReceived(bytes));
        }

        public IEthernetService Service => _service;

        /// <summary>
        /// The initial empty state makes this false until the first state message arrives.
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
            // Only HART requests go out over Ethernet.
            App.Hart.ReceiveBytesFromBluetooth(bytes);
        }
    }
}
