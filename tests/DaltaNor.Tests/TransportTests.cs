/*
 * Drives the running app through its host screen to check each modem transport: Bluetooth scanning
 * and connecting for two modem types, USB connect and disconnect, HART-IP gateways, multi-drop
 * polling, and the HART and FF engines' request and reply handling. Each test starts a fresh app
 * through the local Start, which stores the modem type and start-up page in settings before the
 * host starts. Tests then step through pages with TestApp.Do and wait on page state with Until.
 * Console output is captured where a test checks alerts or errors, and Dispose puts the original
 * Console.Out back after every test. The nested Gateway plays a HART-IP gateway on a loopback
 * socket and keeps the last HART frame it was sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Acr.Settings;
using DaltaNor.Bluetooth;
using DaltaNor.FFcppEngine;
using DaltaNor.HartEngine;
using DaltaNor.Stubs.Devices;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    public class TransportTests : IDisposable
    {
        /// <summary>
        /// Console.Out as it stood when xUnit built this test's instance; Dispose restores it
        /// because CaptureOutput replaces it.
        /// </summary>
        readonly TextWriter _console = Console.Out;

        public void Dispose() => Console.SetOut(_console);

        /// <summary>
        /// The cast throws if DependencyService holds some other Bluetooth service than the
        /// BluetoothRadio these tests drive.
        /// </summary>
        static BluetoothRadio Radio => (BluetoothRadio)DependencyService.Get<IBluetoothService>();

        static App Start(byte modemType, Action prepare = null)
        {
            // The lambda runs inside TestApp's start, before the host starts, so the host reads
            // these settings on its first start.
            var app = TestApp.Start(prepare: _ =>
            {
                Settings.Current.Set("ModemType", modemType);
                // the Device Explorer these jobs open only opens: attaching is the explorer's job
                Settings.Current.Set("StartUp", "0");
                // The caller's settings go in after these two, so they can override them.
                prepare?.Invoke();
            });
            // Set only after Start returns, so it is in place before any page a test opens.
            App.strLicState = "FullNonExpiring";
            return app;
        }

        /// <summary>
        /// Connects the one modem a scan finds in the mode the modem type sets, listed after the paired one.
        /// </summary>
        static void ConnectModem()
        {
            Radio.DoDiscovery();
            // Fails the test if the connect call reports false.
            Assert.True(Radio.Connect(Radio.Devices.Last()));
        }

        static void Until(Func<bool> done, int ms = 5000)
        {
            var clock = Stopwatch.StartNew();
            // done is checked before the clock, so a condition met on the last pass still
            // succeeds; the default 5000 ms with 20 ms sleeps allows about 250 checks.
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < ms, "timed out");
                Thread.Sleep(20);
            }
        }

        static Func<string> CaptureOutput()
        {
            var text = new StringWriter();
            // The reader locks on the synchronized writer, whose methods lock on that same
            // instance, so text that app threads are still writing is never read half-written.
            var output = TextWriter.Synchronized(text);
            Console.SetOut(output);
            return () => { lock (output) return text.ToString(); };
        }

        /// <summary>
        /// Each case pairs a modem type with the DefaultModem value it should store (name and
        /// address joined by '|') and a row the BLE page shows once connected; the type 1 row
        /// leaves out the index, so any position matches.
        /// </summary>
        [Theory]
        [InlineData(0, "mobiLink20481|00:1B:DC:05:20:81", "row 0: mobiLink20481 | 00:1B:DC:05:20:81 | 20481 | 87%")]
        [InlineData(1, "HART-BLE 3307|C4:7F:51:33:07:01", ": HART-BLE 3307 | C4:7F:51:33:07:01 | 3307 | 64%")]
        public void BluetoothPageScansConnectsShowsTheModemAndDisconnects(byte modemType, string defaultModem, string row)
        {
            var app = Start(modemType);
            var home = HomePage.Instance;
            // a Settings save with no modem stored opens the live list, which hands on to this page
            TestApp.Do(app, "menu", "tap Settings", "tap Save Settings");
            // The page changes on its own after Save Settings, so the test waits for it instead of
            // asserting at once.
            Until(() => home.SelectedPage == MenuPages.BluetoothDevices);
            TestApp.Do(app, "tap Scan");
            // the BLE page lists the paired mobiLink modem too
            Until(() => Radio.Devices.Any(d => defaultModem.StartsWith(d.Name + "|")));
            // The row is picked by its index among the radio's devices, matching on the name
            // before the '|'.
            TestApp.Do(app, "row " + Radio.Devices.ToList().FindIndex(d => defaultModem.StartsWith(d.Name + "|")));
            Until(() => home.SelectedPage == MenuPages.LiveList);
            Assert.Equal(defaultModem, Settings.Current.Get<string>("DefaultModem"));
            // The flag follows the modem type: true only for type 0.
            Assert.Equal(modemType == 0, Settings.Current.Get<bool>("ismobiLink"));
            // the live list connects once more before it starts the FF stack
            Until(() => LiveListViewModel.Instance.Status != null);
            Assert.True(App.Bluetooth.ValidConnection);
            // Only type 0 waits for the verified three-instrument list; the tags are sorted so
            // their order of arrival does not matter.
            if (modemType == 0)
                Until(() => LiveListViewModel.Instance.Status == "Live List Verified"
                    && LiveListViewModel.Instance.Items.Select(d => d.Tag).OrderBy(t => t).SequenceEqual(new[] { "FV-103", "PT-102", "TT-101" }));

            home.SetDetailPage(MenuPages.BluetoothDevices);
            Assert.Contains(row, TestApp.Screen(app));
            // Opened a second time, the BLE page redraws its rows once for a battery report (a remove and an add).
            if (home.Detail.BindingContext is BluetoothDevicesViewModel ble)
            {
                // Reached only when the page's binding context is a BluetoothDevicesViewModel; any
                // other context skips this count.
                int changes = 0;
                ble.Devices.CollectionChanged += (s, e) => changes++;
                MessagingCenter.Send(App.Bluetooth.Service, "BatteryReceived", "50");
                Assert.Equal(2, changes);
            }
            TestApp.Do(app, "tap Disconnect");
            Assert.False(App.Bluetooth.ValidConnection);
            Assert.Equal("", Settings.Current.Get<string>("DefaultModem"));
            // dynamic reads SelectedDevice from whichever view model is bound, resolved at run
            // time.
            Assert.Null(((dynamic)home.Detail.BindingContext).SelectedDevice);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ScanThatFindsNothingSaysSo(byte modemType)
        {
            var app = Start(modemType);
            // Emptying both lists leaves the scan nothing to find.
            Radio.Modems.Clear();
            Radio.Devices.Clear();
            // Captured before the page opens, so an alert written as soon as the scan starts is
            // still seen.
            var output = CaptureOutput();
            HomePage.Instance.SetDetailPage(MenuPages.BluetoothDevices);
            TestApp.Do(app, "tap Scan");
            Until(() => output().Contains("[alert] Device Not Found"));
        }

        [Fact]
        public void UsbPageConnectStoresTheModemAndDisconnectDisconnects()
        {
            var app = Start(3);
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.USBDevices);
            TestApp.Do(app, "tap CONNECT");
            Until(() => home.SelectedPage == MenuPages.DeviceExplorer);
            // The USB modem is stored with nothing after the '|'.
            Assert.Equal("HART USB Modem|", Settings.Current.Get<string>("DefaultModem"));
            Assert.True(App.USBPort.ValidConnection);

            home.SetDetailPage(MenuPages.USBDevices);
            TestApp.Do(app, "tap Disconnect");
            Assert.False(App.USBPort.ValidConnection);
            Assert.Equal("", Settings.Current.Get<string>("DefaultModem"));
        }

        [Fact]
        public void FfTransportSetsUpTheMobiLinkSessionAndCarriesEngineFrames()
        {
            Start(0, () => Settings.Current.Set("DefaultModem", "mobiLink20481|00:1B:DC:05:20:81"));
            // Binds the live FF's send method by name to a SendReceiveCallback, so the test calls
            // it the way the engine does.
            var send = (SendReceiveCallback)Delegate.CreateDelegate(typeof(SendReceiveCallback), App.FF, "HartSendBytesOutWithReply");
            byte[] frame = { 0x05, 0x0A, 0x0A, 0x00, 0x01, 0x01, 0xAB, 0xCD, 0x1E, 0xB8 };
            uint result = 0;
            // No session is set up yet, so the send gives no reply.
            Assert.Null(send(frame, 0, ref result));

            var replies = new List<byte[]>();
            // The subscription is never removed; the next TestApp start clears MessagingCenter
            // subscribers.
            MessagingCenter.Subscribe<IBluetoothService, byte[]>(this, "BTBytesReceived", (sender, bytes) => replies.Add(bytes));
            HomePage.Instance.SetDetailPage(MenuPages.LiveList);
            // Allows up to 15 seconds because the live list connects and sets up the session
            // before it lists the three instruments.
            Until(() => LiveListViewModel.Instance.Items.Count == 3 && LiveListViewModel.Instance.Status.StartsWith("Live List V"), 15000);
            // opening the segment first sets up the session: disconnect, FF connect (answered as HART connect), session close;
            // the modem checks the app's CRC, the app ignores the modem's
            Assert.Equal(new byte[] { 0x00, 0x01, 0x06, 0x00, 0xF3, 0xF1 }, replies[0]);
            Assert.Equal(new byte[] { 0x01, 0x10, 0x06, 0x00, 0x01, 0x32 }, replies[1]);
            Assert.Equal(new byte[] { 0x02, 0x0D, 0x06, 0x00, 0x26, 0x6D }, replies[2]);
            // Once the session is up, the same frame gets a reply.
            Assert.Equal(new byte[] { 0x05, 0x0A, 0x0A, 0x00, 0x01, 0x00, 0xAB, 0xCD, 0xC2, 0xE2 }, send(frame, 0, ref result));
        }

        [Fact]
        public void MultiDropPollListsTheInstrumentsThatAnswerAndPickingOneOpensTheExplorer()
        {
            // Stored before startup, so the first poll covers addresses 0 to 2.
            var app = Start(0, () =>
            {
                Settings.Current.Set("PollStart", "0");
                Settings.Current.Set("PollStop", "2");
            });
            ConnectModem();
            Settings.Current.Set("ismobiLink", true);
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.MultiDrop);
            var page = (MultiDropViewModel)home.Detail.BindingContext;
            // each finished poll raises BackVisible
            int polls = 0;
            // Only BackVisible changes count; any other property change adds 0.
            page.PropertyChanged += (s, e) => polls += e.PropertyName == nameof(page.BackVisible) ? 1 : 0;
            // Each row is index, tag without trailing NULs or spaces, polling address and device
            // ID in decimal, so 1193046 is 0x123456 and 43981 is 0xABCD.
            Func<string[]> rows = () => page.Items.Select(i => $"{i.Index} {i.Tag.TrimEnd('\0', ' ')} {i.Addr} {i.DeviceID}").ToArray();
            // a tap while the poll of the activation runs starts no second one
            TestApp.Do(app, "tap Poll");
            Until(() => polls == 1);
            // Address 0 does not answer; Index counts from PollStart, so here it equals the
            // address.
            Assert.Equal(new[] { "1 PT-101 1 1193046", "2 TT-202 2 43981" }, rows());

            TestApp.Do(app, "type PollStart 2", "tap Poll");
            Until(() => polls == 2);
            // When polling starts at 2, address 2 becomes index 0.
            Assert.Equal(new[] { "0 TT-202 2 43981" }, rows());
            // a range that is no byte is refused and not saved
            var output = CaptureOutput();
            TestApp.Do(app, "type PollStop 300", "tap Poll");
            Assert.Contains("must be numbers from 0 to 255", output());
            Assert.Equal("2", Settings.Current.Get<string>("PollStop"));
            TestApp.Do(app, "row 0");
            Assert.Equal(MenuPages.DeviceExplorer, home.SelectedPage);
            // Picking a row stores its polling address, 2 for TT-202.
            Assert.Equal("2", Settings.Current.Get<string>("PollAddress"));
        }

        [Fact]
        public void GatewayScanFillsTheNetworkAndPickingADeviceSetsTheAddressing()
        {
            // using var stops the listener when the test ends, even when an assertion fails.
            using var gateway = new Gateway();
            var app = Start(2, () =>
            {
                Settings.Current.Set("IPAddress", "127.0.0.1");
                // The gateway listens on whatever port the system chose, and the test passes that
                // number on.
                Settings.Current.Set("Port", gateway.Port.ToString());
            });
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.GatewayNetwork);
            TestApp.Do(app, "tap Scan");
            Assert.Contains("row 0: GW-NORTH", TestApp.Screen(app));

            TestApp.Do(app, "row 0");
            // The gateway itself (index 0) is not listed among the instruments; carriage returns
            // are dropped so the check holds with either line ending.
            Assert.Contains("row 0: PT-101\nrow 1: TT-202", TestApp.Screen(app).Replace("\r", ""));
            TestApp.Do(app, "row 1");
            Assert.Equal(MenuPages.DeviceExplorer, home.SelectedPage);
            var h = App.Hart;
            // The gateway's command 0 identity and TT-202's command 84 summary fill the addressing
            // fields, ending with TT-202's card 1 and channel 3.
            Assert.Equal(new byte[] { 0xE1, 0xA5, 0x00, 0x00, 0xC1, 0x11, 0x04, 0x00, 0xAB, 0xCD, 1, 3 },
                new[] { h.nManID, h.nDeviceType, h.nDeviceID_1, h.nDeviceID_2, h.nDeviceID_3, h.nInstManID, h.nInstDeviceType, h.nInstDeviceID_1, h.nInstDeviceID_2, h.nInstDeviceID_3, h.nInstIOCard, h.nInstIOChannel });
            // the poll goes to the gateway wrapped in command 77 for card 1, channel 3, sub-device 11 04 00ABCD
            h.HartSendDiscoveryMulti(0);
            Assert.Equal(new byte[] { 0x82, 0xA1, 0xA5, 0x00, 0x00, 0xC1, 77, 11, 1, 3, 5, 0x82, 0x11, 0x04, 0x00, 0xAB, 0xCD, 0 }, gateway.Request.Take(18));
        }

        [Fact]
        public void GatewayThatCannotBeReachedIsReported()
        {
            var output = CaptureOutput();
            var app = Start(2);
            HomePage.Instance.SetDetailPage(MenuPages.GatewayNetwork);
            TestApp.Do(app, "tap Retry");
            // Split gives one more piece than there are matches; output was captured before Start,
            // so messages from startup count along with the retry's.
            Assert.Equal(2, output().Split("Error opening socket").Length - 1);
        }

        [Fact]
        public void LocateButtonsReturnToTheConfiguration()
        {
            var app = Start(0);
            var home = HomePage.Instance;
            // Locate is opened again before each command, since each command leaves it.
            foreach (var command in new[] { "tap Back", "tap Exit", "back" })
            {
                home.SetDetailPage(MenuPages.Locate);
                TestApp.Do(app, command);
                Assert.Equal(MenuPages.ConfigDetail, home.SelectedPage);
            }
        }

        [Theory]
        [InlineData("1", 0x00)]
        [InlineData("0", 0x80)]
        public void BleDiscoveryFindsTheInstrumentWithTheMasterBitEchoed(string master, byte address)
        {
            Start(1);
            // Set after the app is up; each case checks that the reply's address byte follows this
            // setting.
            Settings.Current.Set("HARTMaster", master);
            ConnectModem();
            var reply = App.Hart.HartSendDiscoveryMulti(0);
            // length stamp and preambles gone: ACK, address, command 0, 14 bytes, identity, device ID 0x222222, checksum
            Assert.Equal(new byte[] { 0x06, address, 0x00, 14, 0, 0, 254, 38, 6 }, reply.Take(9));
            Assert.Equal(new byte[] { 0x22, 0x22, 0x22 }, reply.Skip(15).Take(3));
            // The reply is 19 bytes; the XOR of every byte is 0 because the last byte is the XOR
            // of all the others.
            Assert.Equal(19, reply.Length);
            Assert.Equal(0, reply.Aggregate((a, b) => (byte)(a ^ b)));
        }

        [Fact]
        public void RequestsReportNoResponseAndPartialResults()
        {
            Start(0);
            byte[] tag = { 0x82, 0x26, 0x06, 0x12, 0x34, 0x56, 0x0D, 0x00, 0xDF };
            byte[] nobody = { 0x82, 0x26, 0x06, 0x12, 0x34, 0x57, 0x0D, 0x00, 0xDE };
            uint result = 0;
            // No modem is connected yet, so the request gives null and result 1.
            Assert.Null(App.Hart.HartSendBytesOutWithReply(tag, 0, ref result));
            Assert.Equal(1u, result);
            // a reply that arrives in two chunks is put together
            byte[] reply = { 0x06, 0x00, 0x0D, 0x02, 0x00, 0x40, 0x49 };
            var request = Task.Run(() => App.Hart.HartSendBytesOutWithReply(tag, 0, ref result));
            // The pause lets the request start waiting before any bytes are fed in.
            Thread.Sleep(300);
            App.Hart.ReceiveBytesFromBluetooth(reply.Take(3).ToArray());
            App.Hart.ReceiveBytesFromBluetooth(reply.Skip(3).ToArray());
            Assert.Equal(reply, request.Result);
            // the part of a reply whose request timed out is no start for the next reply
            request = Task.Run(() => App.Hart.HartSendBytesOutWithReply(tag, 0, ref result));
            Thread.Sleep(300);
            App.Hart.ReceiveBytesFromBluetooth(reply.Take(3).ToArray());
            // Three bytes are not a whole reply, so the request gives null once it times out.
            Assert.Null(request.Result);
            request = Task.Run(() => App.Hart.HartSendBytesOutWithReply(tag, 0, ref result));
            Thread.Sleep(300);
            App.Hart.ReceiveBytesFromBluetooth(reply);
            // The full reply fed on its own comes back whole, so the three bytes left over from
            // before were dropped.
            Assert.Equal(reply, request.Result);

            ConnectModem();
            Settings.Current.Set("ismobiLink", true);
            Assert.Equal(new byte[] { 0, 0x07, 10, 0, 1, 1 }, App.Hart.HartSendDiscoveryMulti(0).Take(6));
            Assert.Null(App.Hart.HartSendBytesOutWithReply(nobody, 0, ref result));
            // With a modem connected, an address no instrument answers gives result 2; a reply
            // gives 0.
            Assert.Equal(2u, result);
            Assert.Equal(new byte[] { 0x86, 0x26, 0x06, 0x12, 0x34, 0x56, 0x0D, 23 }, App.Hart.HartSendBytesOutWithReply(tag, 0, ref result).Take(8));
            Assert.Equal(0u, result);
        }

        [Fact]
        public void HartCarriesTheEngineFramesOverUsbAndTakesTheEngineStatus()
        {
            Start(3);
            // The USB service is connected directly, without going through the USB page.
            Assert.True(App.USBPort.Service.Connect());
            Assert.Equal(new byte[] { 0x06, 0x00, 0x00, 14 }, App.Hart.HartSendDiscoveryMulti(0).Take(4));

            byte[] tag = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x82, 0x26, 0x06, 0x33, 0x33, 0x33, 0x0D, 0x00, 0x9C };
            // Sent the way the engine sends it, preambles included; Tag changes only once the
            // reply has been taken in.
            MessagingCenter.Send(DependencyService.Get<IHartEngine>(), "HARTSendBytes", tag);
            Until(() => App.Hart.Tag == "FT-400");
        }

        /// <summary>
        /// A HART-IP gateway on this machine: command 0 gives its identity, command 84 its
        /// sub-devices (index 0 the gateway itself), response code 2 past the last one.
        /// </summary>
        sealed class Gateway : IDisposable
        {
            /// <summary>
            /// The table index is the sub-device index of command 84, with entry 0 the gateway
            /// itself; Summary splits Type and Id into bytes.
            /// </summary>
            static readonly (byte Card, byte Channel, byte Maker, ushort Type, int Id, string Tag)[] Devices =
                { (0, 0, 0x26, 0xE1A5, 0x0000C1, "GW-NORTH"), (1, 2, 0x26, 0x2606, 0x123456, "PT-101"), (1, 3, 0x11, 0x1104, 0x00ABCD, "TT-202") };
            /// <summary>
            /// Port 0 lets the system pick a free loopback port, which Port reads back.
            /// </summary>
            readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

            public Gateway()
            {
                _listener.Start();
                // Serves in the background; it accepts one client and serves it until that client
                // stops sending.
                Task.Run(Serve);
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            /// <summary>
            /// The last frame sent in a message whose third header byte is 3; it is set on the
            /// serving thread.
            /// </summary>
            public byte[] Request { get; private set; }

            /// <summary>
            /// Stopping the listener also ends a Serve that is still waiting to accept.
            /// </summary>
            public void Dispose() => _listener.Stop();

            void Serve()
            {
                using var client = _listener.AcceptTcpClient();
                var stream = client.GetStream();
                var header = new byte[8];
                // Each message starts with an 8-byte header whose last two bytes give the whole
                // message length, big-endian; the loop ends once a read returns fewer than 8
                // bytes, as when the client closes.
                while (stream.Read(header) == 8)
                {
                    // Example: length bytes 0x00 0x1A give 26, so 18 body bytes follow.
                    var body = new byte[(header[6] << 8 | header[7]) - 8];
                    stream.ReadExactly(body);
                    // Only messages whose third header byte is 3 carry a HART frame to answer; any
                    // other message has its body echoed back unchanged.
                    if (header[2] == 3)
                        body = Answer(Request = body);
                    int n = body.Length + 8;
                    // The reply header echoes the third, fifth and sixth request bytes, so the
                    // client can match the reply to its request.
                    stream.Write(new byte[] { 1, 1, header[2], 0, header[4], header[5], (byte)(n >> 8), (byte)n }.Concat(body).ToArray());
                }
            }

            static byte[] Answer(byte[] frame)
            {
                // A frame starting 0x82 has five address bytes, so the command sits at offset 6;
                // any other frame has it at 2. For command 84 the index is the two data bytes
                // after the byte count, big-endian; any other command gets index 0.
                int at = frame[0] == 0x82 ? 6 : 2, index = frame[at] == 84 ? frame[at + 2] << 8 | frame[at + 3] : 0;
                // Command 0 gets a fixed 12-byte identity; any other command gets the summary at
                // index, or no data past the last entry.
                byte[] data = frame[at] == 0 ? new byte[] { 254, 0xE1, 0xA5, 5, 7, 1, 1, 8, 0, 0, 0, 0xC1 }
                    : index < Devices.Length ? Summary(index) : new byte[0];
                // The reply keeps the delimiter, address and command, then adds a byte count (the
                // data plus 2), response code 2 when there is no data or 0 otherwise, and a zero
                // status byte.
                var reply = frame.Take(at + 1).Concat(new[] { (byte)(data.Length + 2), (byte)(data.Length == 0 ? 2 : 0), (byte)0 }).Concat(data).ToList();
                // Sets bit 2 of the delimiter, so 0x82 comes back as 0x86.
                reply[0] |= 4;
                // The checksum is the XOR of every byte before it.
                reply.Add(reply.Aggregate((a, b) => (byte)(a ^ b)));
                return reply.ToArray();
            }

            static byte[] Summary(int index)
            {
                var d = Devices[index];
                // A summary is 12 fixed bytes, the tag padded with spaces to 32 Latin-1 bytes,
                // then 4 trailing bytes, 48 in all; for TT-202, type 0x1104 becomes 0x11 0x04.
                return new byte[] { 0, (byte)index, d.Card, d.Channel, 0, d.Maker, (byte)(d.Type >> 8), (byte)d.Type, (byte)(d.Id >> 16), (byte)(d.Id >> 8), (byte)d.Id, 7 }
                    .Concat(System.Text.Encoding.Latin1.GetBytes(d.Tag.PadRight(32))).Concat(new byte[] { 1, 0, 0, 0 }).ToArray();
            }
        }
    }
}
