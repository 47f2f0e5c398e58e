using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acr.Settings;
using DaltaNor.Ethernet;
using Xamarin.Forms;

namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        /// <summary>
        /// Reads the HART-IP gateway's network over the Ethernet link: command 0 to the gateway's poll
        /// address (Settings "HARTAddress"), then command 84 for sub-device 0 (the gateway itself) and
        /// each next index until the gateway refuses one. Fills App.Hart.edFoundDevices (entry 0 the
        /// gateway) and App.Hart._strGatewayNetwork (gateway tag, device tag); false when the link fails.
        /// </summary>
        public bool FillNetwork()
        {
            var link = DependencyService.Get<IEthernetService>();
            var replies = new BlockingCollection<byte[]>();
            MessagingCenter.Subscribe<IEthernetService, byte[]>(this, "ETBytesReceived", (sender, bytes) => replies.Add(bytes));
            try
            {
                // The reply's data after response code and device status, or null when refused or unanswered.
                byte[] Ask(byte[] address, byte command, params byte[] data)
                {
                    var frame = new List<byte> { (byte)(address.Length == 1 ? 0x02 : 0x82) };
                    frame.AddRange(address);
                    frame.AddRange(new[] { command, (byte)data.Length });
                    frame.AddRange(data);
                    frame.Add(frame.Aggregate((a, b) => (byte)(a ^ b)));
                    link.Write(frame.ToArray());
                    if (!replies.TryTake(out var reply, 3000))
                        return null;
                    int at = address.Length + 1;
                    return reply.Length > at + 3 && reply[at] == command && reply[at + 2] == 0 ? reply.Skip(at + 4).Take(reply[at + 1] - 2).ToArray() : null;
                }

                var id = Ask(new[] { (byte)(0x80 | Convert.ToByte(Settings.Current.Get<string>("HARTAddress", "0"))) }, 0);
                if (id == null)
                    return false;
                var address = new[] { (byte)(0x80 | id[1] & 0x3F), id[2], id[9], id[10], id[11] };
                var found = new List<Hart.EachDevice>();
                byte[] d;
                while ((d = Ask(address, 84, (byte)(found.Count >> 8), (byte)found.Count)) != null && d.Length >= 46)
                    found.Add(new Hart.EachDevice
                    {
                        Card = d[2], Channel = d[3], wManID = (short)(d[4] << 8 | d[5]), wDeviceType = (short)(d[6] << 8 | d[7]),
                        DeviceID_1 = d[8], DeviceID_2 = d[9], DeviceID_3 = d[10], HARTRev = d[11],
                        strLongTag = Encoding.Latin1.GetString(d, 12, 32).TrimEnd(' ', '\0'), DeviceRev = d[44], DeviceProfile = d[45]
                    });
                if (found.Count < 2)
                    return false;
                App.Hart.edFoundDevices = found.ToArray();
                App.Hart._strGatewayNetwork.AddRange(found.Skip(1).Select(s => new Hart.NetworkPair(found[0].strLongTag, s.strLongTag)));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("[gateway] " + e.Message);
                return false;
            }
            finally
            {
                MessagingCenter.Unsubscribe<IEthernetService, byte[]>(this, "ETBytesReceived");
            }
        }
    }
}
