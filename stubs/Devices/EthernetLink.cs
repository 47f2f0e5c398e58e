// Stand-in for the phone's Ethernet/Wi-Fi link to a HART-IP gateway: a TCP client to Settings
// "IPAddress":"Port" that opens a HART-IP session, sends each frame as a HART-IP PDU and hands on
// each PDU it receives as "ETBytesReceived".
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Acr.Settings;
using DaltaNor.Ethernet;
using Xamarin.Forms;

namespace DaltaNor.Stubs.Devices
{
    public class EthernetLink : IEthernetService
    {
        TcpClient _client;
        NetworkStream _stream;
        ushort _sequence;

        /// <summary>
        /// Throws when the gateway can't be reached.
        /// </summary>
        public void Write(byte[] bytes)
        {
            if (_client == null || !_client.Connected)
                Open();
            Send(3, bytes);
        }

        void Open()
        {
            string host = Settings.Current.Get<string>("IPAddress", null) ?? throw new IOException("no gateway address in the settings");
            _client = new TcpClient();
            if (!_client.ConnectAsync(host, Convert.ToInt32(Settings.Current.Get<string>("Port", "5094"))).Wait(3000))
                throw new IOException("no answer from " + host);
            _stream = _client.GetStream();
            MessagingCenter.Send<IEthernetService, string>(this, "ETStateChange", "Connected");
            Send(0, new byte[] { 1, 0, 0, 0xEA, 0x60 });   // session initiate: primary master, closed after 60 s idle
            var stream = _stream;
            Task.Run(() => Read(stream));
        }

        /// <summary>
        /// HART-IP header: version 1, request, message id, status, sequence number, byte count.
        /// </summary>
        void Send(byte id, byte[] body)
        {
            int n = body.Length + 8;
            _sequence++;
            _stream.Write(new byte[] { 1, 0, id, 0, (byte)(_sequence >> 8), (byte)_sequence, (byte)(n >> 8), (byte)n }.Concat(body).ToArray());
        }

        void Read(NetworkStream stream)
        {
            var header = new byte[8];
            try
            {
                while (true)
                {
                    stream.ReadExactly(header);
                    var body = new byte[(header[6] << 8 | header[7]) - 8];
                    stream.ReadExactly(body);
                    if (header[2] == 3)
                        MessagingCenter.Send<IEthernetService, byte[]>(this, "ETBytesReceived", body);
                }
            }
            catch (IOException)
            {
                MessagingCenter.Send<IEthernetService, string>(this, "ETStateChange", "Disconnected");
            }
        }
    }
}
