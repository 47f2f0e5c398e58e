// Stand-in for the native HART DD engine (IHartEngine): it reads the HART replies Hart hands it
// (those no request waited for) and reports what they tell through "HARTStatusMessage": the device
// ID of a command-0 reply, the tag of a command-13 reply.
using System.Linq;
using DaltaNor.FFcppEngine;
using DaltaNor.HartEngine;
using DaltaNor.Stubs.Devices;
using Xamarin.Forms;

namespace DaltaNor.Stubs.HartEngine
{
    public class HartEngine : IHartEngine
    {
        /// <summary>
        /// This stand-in starts no exchanges of its own, so it keeps no callback.
        /// </summary>
        public void RegisterSendReceiveCallback(SendReceiveCallback callback) { }

        public void ReceiveBytes(byte[] bytes)
        {
            var frame = bytes.SkipWhile(b => b == 0xFF).ToArray();
            int at = frame.Length > 0 && frame[0] == 0x86 ? 6 : 2;
            if (frame.Length < at + 5 || (frame[0] & 0x7F) != 0x06 || frame.Length != at + 3 + frame[at + 1] || frame[at + 2] != 0)
                return;
            if (frame[at] == 0 && frame[at + 1] >= 14)
                Report(StatusTypes.DeviceId, (frame[at + 13] << 16 | frame[at + 14] << 8 | frame[at + 15]).ToString());
            else if (frame[at] == 13 && frame[at + 1] >= 8)
                Report(StatusTypes.Name, Instrument.Unpack(frame, at + 4, 6).Trim());
        }

        void Report(StatusTypes code, string body) =>
            MessagingCenter.Send<IHartEngine, string>(this, "HARTStatusMessage", (int)code + "|" + body);
    }
}
