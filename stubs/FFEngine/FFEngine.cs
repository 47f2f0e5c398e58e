// Stand-in for the native FF stack and DD engine (IFFcppEngine) over the simulated H1 segment of
// segment.json. It reaches the segment through the modem: a live-list scan, an identify, an
// attach and each write go out as one mobiLink frame through the callback FF registers, and no
// answer means no modem (no devices, a communication error).
using System.Collections.Generic;
using System.IO;
using System.Text;
using DaltaNor.FFcppEngine;
using Xamarin.Forms;

namespace DaltaNor.Stubs.FFEngine
{
    public class FFEngine : IFFcppEngine
    {
        SendReceiveCallback _sendReceive;
        readonly object _sendLock = new object();
        readonly object _modemLock = new object();
        byte _seq;
        MenuControl _menu;

        internal Segment Segment { get; } = Segment.Load();
        internal Device Selected { get; set; }
        internal string Library { get; private set; }
        internal string UserDD { get; private set; }
        internal string CalVar { get; private set; }
        internal string ConfigFile { get; private set; }

        public void RegisterSendReceiveCallback(SendReceiveCallback callback) => _sendReceive = callback;

        public ILibControl Initialize(uint mode) => new LibControl(this);

        /// <summary>
        /// 0 attaches to the device DeviceIdentity chose; any other type opens the library alone.
        /// </summary>
        public IMenuControl InitializeMenu(uint menuType)
        {
            KillDeviceObject();
            return _menu = new MenuControl(this, menuType == 0 ? Attach(Selected) : null, menuType != 0);
        }

        public void KillDeviceObject()
        {
            _menu?.Close();
            _menu = null;
        }

        /// <summary>
        /// No prefix: the DD library folder; "$" user .ffo to add, "#" cal-check variable id, "@" .dc
        /// file to download; "*" language and "&amp;" com-layer error path change nothing here.
        /// </summary>
        public void SetStoragePath(string path)
        {
            var text = path?.Substring(1);
            switch (string.IsNullOrEmpty(path) ? ' ' : path[0])
            {
                case '*':
                case '&': break;
                case '$': UserDD = text; break;
                case '#': CalVar = text; break;
                case '@': ConfigFile = text; break;
                default: Library = path; break;
            }
        }

        Device Attach(Device device)
        {
            if (device == null)
                return null;
            Status(StatusTypes.Status, "Looking for device..." + device.Address);
            if (!Talk('A', device.Address))
            {
                Status(StatusTypes.CommErrorStartup);
                return null;
            }
            var dd = Path.Combine(Library ?? "", device.Dd + ".ffo");
            if (!File.Exists(dd))
            {
                Status(StatusTypes.Generic, device.Dd);
                return null;
            }
            Status(StatusTypes.Status, "Getting Device's Description" + dd);
            Status(StatusTypes.Status, "Generating device" + device.Tag);
            foreach (var v in device.Vars)
                v.Pending = null;
            Status(StatusTypes.Name, device.Tag);
            Status(StatusTypes.NameAddr, device.Address.ToString());
            Status(StatusTypes.NameDD, device.Dd);
            Status(StatusTypes.NameDevice, device.Model);
            Status(StatusTypes.DeviceId, device.Id);
            Status(StatusTypes.DeviceSame);
            Status(StatusTypes.Status);
            return device;
        }

        /// <summary>
        /// One message at a time, typed with the interface as sender so the app's subscribers hear it.
        /// </summary>
        internal void Send<T>(string name, T arg)
        {
            lock (_sendLock)
                MessagingCenter.Send<IFFcppEngine, T>(this, name, arg);
        }

        internal void Status(StatusTypes type, string body = "") => Send("FFcitStatusMessage", (int)type + "|" + body);

        /// <summary>
        /// Sends one mobiLink frame (SEQ, type 0x20, total length LE, payload 01 00 op node data,
        /// CRC LE) and waits for the modem's answer with the same SEQ and type.
        /// </summary>
        internal bool Talk(char op, int node, string data = "")
        {
            var callback = _sendReceive;
            if (callback == null)
                return false;
            lock (_modemLock)
            {
                var payload = new List<byte> { 0x01, 0x00, (byte)op, (byte)node };
                payload.AddRange(Encoding.ASCII.GetBytes(data));
                var frame = Devices.Modem.Seal(_seq, 0x20, payload.ToArray());
                _seq = (byte)((_seq + 1) % 64);
                uint result = 0;
                var reply = callback(frame, 3000, ref result);
                return reply != null && result == 0 && reply.Length >= 6 && reply[0] == frame[0] && reply[1] == frame[1];
            }
        }
    }
}
