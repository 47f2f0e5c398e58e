using System;
using DaltaNor.DependencyObjects;

namespace DaltaNor.Host
{
    /// <summary>
    /// The phone's native services on this machine. The vendor's servers behind some members are
    /// replaced by stand-ins in stubs/.
    /// </summary>
    public partial class NativeServices : INativeServices
    {
        /// <summary>
        /// Ends the program; a test puts its own action here.
        /// </summary>
        public static Action Exit = () => Environment.Exit(0);

        public void Shutdown()
        {
            Console.WriteLine("[shutdown]");
            Exit();
        }

        public string GetDeviceSN() => Acr.DeviceInfo.DeviceInfo.Hardware.Model;

        /// <summary>
        /// The servers' stand-ins are on this machine, so the network is always there.
        /// </summary>
        public bool GetIsConnected() => true;

        public void LaunchPDFViewer(string path) => Console.WriteLine("[pdf] " + path);

        /// <summary>
        /// This machine's screen does not go idle.
        /// </summary>
        public void DisableIdleTimer(bool disable) { }
    }
}
