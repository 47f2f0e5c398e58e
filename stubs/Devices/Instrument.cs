// Stand-in for a HART instrument on a modem's loop (listed in stubs/modems.json): it answers the
// frames addressed to its poll address (short frame) or its long address, command 0 with its
// identity, command 13 with its packed-ASCII tag, any other command with response code 64.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DaltaNor.Stubs.Devices
{
    public class Instrument
    {
        public byte PollAddress { get; set; }
        public byte Manufacturer { get; set; }
        public byte DeviceType { get; set; }
        public int DeviceId { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// The reply of the instrument a request frame (delimiter .. checksum) addresses, or null when
        /// the frame is not a whole request or no instrument on the loop is addressed.
        /// </summary>
        public static byte[] Answer(IEnumerable<Instrument> loop, byte[] frame)
        {
            int at = frame.Length > 0 && frame[0] == 0x82 ? 6 : 2;  // the command's place: long or short frame
            if (frame.Length < at + 3 || (frame[0] & 0x7F) != 0x02 || frame.Length != at + 3 + frame[at + 1] || Checksum(frame.Take(frame.Length - 1)) != frame[^1])
                return null;
            var device = loop.FirstOrDefault(d => at == 2 ? (frame[1] & 0x3F) == d.PollAddress
                : (frame[1] & 0x3F) == (d.Manufacturer & 0x3F) && frame[2] == d.DeviceType && frame[3] == (byte)(d.DeviceId >> 16) && frame[4] == (byte)(d.DeviceId >> 8) && frame[5] == (byte)d.DeviceId);
            if (device == null)
                return null;
            byte[] data = frame[at] switch
            {
                0 => new byte[] { 254, device.Manufacturer, device.DeviceType, 5, 5, 1, 1, 8, 0, (byte)(device.DeviceId >> 16), (byte)(device.DeviceId >> 8), (byte)device.DeviceId },
                13 => Pack(device.Tag, 6).Concat(Pack("", 12)).Concat(new byte[] { 1, 1, 124 }).ToArray(),
                _ => new byte[0]
            };
            var reply = frame.Take(at + 1).ToList();
            reply[0] |= 0x04;   // STX 02/82 -> ACK 06/86
            reply[1] &= 0xBF;   // master bit echoed, not in burst mode
            reply.AddRange(new byte[] { (byte)(data.Length + 2), (byte)(frame[at] == 0 || frame[at] == 13 ? 0 : 64), 0 });
            reply.AddRange(data);
            reply.Add(Checksum(reply));
            return reply.ToArray();
        }

        public static byte Checksum(IEnumerable<byte> bytes) => bytes.Aggregate((byte)0, (a, b) => (byte)(a ^ b));

        /// <summary>
        /// Packed ASCII: four 6-bit characters (0x20..0x5F) in every three bytes, padded with spaces.
        /// </summary>
        public static byte[] Pack(string text, int length)
        {
            var bytes = new byte[length];
            text = text.ToUpperInvariant().PadRight(length * 4 / 3);
            for (int i = 0, bit = 0; i < length * 4 / 3; i++, bit += 6)
            {
                int word = (text[i] & 0x3F) << (10 - bit % 8);
                bytes[bit / 8] |= (byte)(word >> 8);
                if (bit / 8 + 1 < length)
                    bytes[bit / 8 + 1] |= (byte)word;
            }
            return bytes;
        }

        public static string Unpack(byte[] bytes, int at, int length)
        {
            var text = new StringBuilder();
            for (int bit = 0; bit < length * 8; bit += 6)
            {
                int word = bytes[at + bit / 8] << 8 | (bit / 8 + 1 < length ? bytes[at + bit / 8 + 1] : 0);
                int code = word >> (10 - bit % 8) & 0x3F;
                text.Append((char)(code < 0x20 ? code | 0x40 : code));
            }
            return text.ToString();
        }
    }
}
