// Stand-in for the HART modems listed in modems.json (a mobiLink modem on classic Bluetooth,
// a BLE modem, a USB modem) with the instruments on their loops. A modem answers each message
// written to it with at most one whole message, on its own line after Write has returned, in the
// framing of its kind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DaltaNor.Stubs.Devices
{
    public class Modem
    {
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// "mobiLink": mobiLink frames; "ble": length stamp and preambles; "usb": preambles; else bare HART frames.
        /// </summary>
        public string Kind { get; set; }
        public string SerialNumber { get; set; }
        public int Battery { get; set; }
        /// <summary>
        /// Paired with the phone: the radio lists it among its devices from the start.
        /// </summary>
        public bool Paired { get; set; }
        /// <summary>
        /// "tegam": the calibrator's model.
        /// </summary>
        public string Model { get; set; }
        public List<Instrument> Instruments { get; set; } = new List<Instrument>();

        byte[] _response;   // mobiLink: the payload of the reply the next poll collects
        Task _line = Task.CompletedTask;

        public static List<Modem> Load() =>
            JsonConvert.DeserializeObject<List<Modem>>(File.ReadAllText(Data("modems.json")));

        /// <summary>
        /// A stand-in's data file: the one in the storage root ($DALTANOR_HOME) when present, else the shipped copy.
        /// </summary>
        internal static string Data(string name)
        {
            var path = Path.Combine(Host.FileServices.Home, name);
            return File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "stubs", name);
        }

        public void Write(byte[] bytes, Action<byte[]> receive)
        {
            var reply = Kind == "mobiLink" ? MobiLink(bytes) : Plain(bytes);
            if (reply != null)
                lock (this)
                    _line = _line.ContinueWith(_ => { Thread.Sleep(40); receive(reply); });
        }

        byte[] Plain(byte[] bytes)
        {
            bool ble = Kind == "ble";
            if (ble && (bytes.Length == 0 || bytes[0] != bytes.Length - 1))
                return null;
            var frame = Instrument.Answer(Instruments, bytes.Skip(ble ? 1 : 0).SkipWhile(b => b == 0xFF).ToArray());
            if (frame == null)
                return null;
            var reply = Enumerable.Repeat((byte)0xFF, ble || Kind == "usb" ? 5 : 0).Concat(frame).ToList();
            if (ble)
                reply.Insert(0, (byte)reply.Count);
            return reply.ToArray();
        }

        /// <summary>
        /// Control frames get their reply; a poll collects the response to the last HART request
        /// (status 1 when no instrument answered); any other frame, a HART request among them, is
        /// echoed with status byte [5] = 0.
        /// </summary>
        byte[] MobiLink(byte[] bytes)
        {
            int n = bytes.Length;
            if (n < 6 || (bytes[2] | bytes[3] << 8) != n || Crc(bytes, n - 2) != (bytes[n - 2] | bytes[n - 1] << 8))
                return null;
            switch (bytes[1])
            {
                case 0x01:
                    return Seal(bytes[0], 0x01);
                case 0x0F:
                case 0x10:
                    return Seal(bytes[0], 0x10);
                case 0x0C:
                case 0x0D:
                    return Seal(bytes[0], 0x0D);
                case 0x07:
                    var response = _response;
                    _response = null;
                    return Seal(bytes[0], 0x07, response);
            }
            // HART request: [4] 01, [6] frame length with checksum, [8] preambles, frame from [9] without its checksum
            if (bytes[1] == 0x06 && n > 11 && bytes[4] == 1 && bytes[6] + 10 == n)
            {
                var request = bytes.Skip(9).Take(n - 11).ToList();
                request.Add(Instrument.Checksum(request));
                var answer = Instrument.Answer(Instruments, request.ToArray());
                _response = answer == null ? new byte[] { 1, 1, 0, 0 }
                    : new byte[] { 1, 0, (byte)answer.Length, 0 }.Concat(answer.Take(answer.Length - 1)).ToArray();
            }
            var echo = bytes.Skip(4).Take(n - 6).ToArray();
            if (echo.Length > 1)
                echo[1] = 0;
            return Seal(bytes[0], bytes[1], echo);
        }

        /// <summary>
        /// A mobiLink frame: sequence, type, total length (low byte first), payload, CRC.
        /// </summary>
        internal static byte[] Seal(byte seq, byte type, byte[] payload = null)
        {
            int n = (payload?.Length ?? 0) + 6;
            var frame = new byte[] { seq, type, (byte)n, (byte)(n >> 8) }.Concat(payload ?? new byte[0]).Concat(new byte[2]).ToArray();
            int crc = Crc(frame, n - 2);
            frame[n - 2] = (byte)crc;
            frame[n - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// mobiLink's CRC-16: reflected polynomial 0x8408, start 0, complemented; sent low byte first.
        /// </summary>
        static int Crc(byte[] bytes, int count)
        {
            int crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? crc >> 1 ^ 0x8408 : crc >> 1;
            }
            return ~crc & 0xFFFF;
        }
    }
}
