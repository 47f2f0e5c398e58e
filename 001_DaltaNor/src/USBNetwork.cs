/*
 * Keeps the USB port's state from its state messages and forwards every received byte block to the
 * HART receiver only. ValidConnection is true only while the last state is exactly "Connected", so
 * it is false until the first state message arrives.
 */
using System;
using DaltaNor.USB;
using Xamarin.Forms;

namespace DaltaNor
{
    /// <summary>
    /// Wraps the platform USB port and keeps its connection state.
    /// </summary>
    public class USBNetwork
    {
        public string CurrentState { get; private set; } = string.Empty;
        private readonly IUSBService _service;

        public USBNetwork()
        {
            _service = DependencyService.Get<IUSBService>();
            MessagingCenter.Subscribe<IUSBService, string>(this, "USBStateChange", (sender, state) => USBStateChange(state));
            MessagingCenter.Subscribe<IUSBService, bool>(this, "USBBurst", (sender, flag) => USBBurst(flag));
            MessagingCenter.Subscribe<IUSBService, byte[]>(this, "USBBytesReceived", (sender, bytes) => USBBytesReceived(bytes));
        }

        public IUSBService Service => _service;

        public bool ValidConnection => CurrentState.Equals("Connected");

        /// <summary>
        /// Read from the service on each access. It is not cached here.
        /// </summary>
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
            // Only HART requests go out over USB.
            App.Hart.ReceiveBytesFromBluetooth(bytes);
        }
    }
}
