/*
 * Carries HART frames between a HART engine service and whichever link the settings select:
 * classic or LE Bluetooth, a USB port, an Ethernet gateway, or a modem link (mobiLink) that wraps
 * each frame in its own sequenced, CRC-checked header. It also turns the engine's "number|text"
 * status messages into UI, file and configuration actions. Requests go out through
 * SendBytesToBluetooth, and a caller that needs a reply queues a PacketEvent and blocks on it.
 * Meanwhile ReceiveBytesFromBluetooth gathers incoming chunks in a shared buffer, cuts out a
 * frame, and signals the newest queued waiter after discarding older ones. The buffer and waiter
 * queue are guarded by _receiveLock, and the modem sequence number seq is shared by every modem
 * exchange. The link flags that sending and receiving branch on are set by the discovery methods
 * from settings and by mobiLinkInit; until one of them runs, every flag is false and traffic takes
 * the classic Bluetooth path.
 */
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.Bluetooth;
using DaltaNor.DependencyObjects;
using DaltaNor.HartEngine;
using DaltaNor.Services;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaltaNor
{
    public class Hart
    {
        public EachDevice[] edFoundDevices;
        /// <summary>
        /// Engine fetched once in the constructor and exposed as Service, which
        /// ReceiveBytesFromBluetooth uses to forward data that no waiter claims.
        /// </summary>
        private readonly IHartEngine _service;
        public bool bFromNew { get; set; } = false;

        /// <summary>
        /// Values written to the ref result of HartSendBytesOutWithReply: NO_ISSUES when a frame is
        /// returned, PARTIAL_PKT when reply bytes came back without a frame being returned, and
        /// NO_RESPONSE when nothing arrived.
        /// </summary>
        private const uint NO_ISSUES      = 0;
        private const uint NO_RESPONSE    = 1;
        private const uint PARTIAL_PKT    = 2;
        private const uint BLUETOOTH_     = 4;
        /// <summary>
        /// Byte count read from the frame being assembled; adding bf2 to it gives that frame's
        /// total length.
        /// </summary>
        private int _packetSize;
        /// <summary>
        /// Serializes the transport writes made in SendBytesToBluetooth, so concurrent senders
        /// cannot interleave bytes on one link.
        /// </summary>
        private readonly object _sendLock = new object();
        /// <summary>
        /// Guards _packetQueue and _packet, which the receive path and the waiting senders both
        /// change.
        /// </summary>
        private readonly object _receiveLock = new object();
        /// <summary>
        /// Pending reply waiters, oldest first. When a frame completes, the receive path keeps only
        /// the newest waiter, so a waiter left behind by a timed-out request cannot take a later
        /// reply.
        /// </summary>
        private readonly Queue<PacketEvent> _packetQueue = new Queue<PacketEvent>();
        /// <summary>
        /// Bytes received but not yet cut into a frame.
        /// </summary>
        private readonly List<byte> _packet = new List<byte>();
        /// <summary>
        /// Polling address read from settings by HartSendDiscovery; a stored 16 is sent as 63.
        /// </summary>
        private byte _pollAddress;
        /// <summary>
        /// Parsed from the HARTMaster setting; when it is 0, the discovery methods set bit 0x80 in
        /// the address byte they send.
        /// </summary>
        private byte _hartMaster;
        /// <summary>
        /// Read by the static NewDeviceConfirm through App.Hart to decide whether to detach from
        /// the device and delete the Device Explorer page before showing it again.
        /// </summary>
        public bool _doRestart = true;
        /// <summary>
        /// Cleared by DDListStart and filled one line per DDListData status message.
        /// </summary>
        public List<string> _strDDLibraryEntry = new List<string>();
        public List<NetworkPair> _strGatewayNetwork = new List<NetworkPair>();
        /// <summary>
        /// Calibration-variable entries gathered from CalVarData messages, cleared by CalVarStart.
        /// </summary>
        public List<string> _strCalVarEntry = new List<string>();
        /// <summary>
        /// Gateway address used as bytes 1–5 of the outer long frame that SendBytesToBluetooth
        /// builds for TCP/IP; only the low six bits of nManID are kept, with bit 7 set.
        /// </summary>
        public byte nManID;
        public byte nDeviceType;
        public byte nDeviceID_1;
        public byte nDeviceID_2;
        public byte nDeviceID_3;
        /// <summary>
        /// Address of the instrument behind the gateway, placed in the wrapped request at bytes
        /// 12–16; nInstIOCard and nInstIOChannel fill bytes 8 and 9.
        /// </summary>
        public byte nInstManID;
        public byte nInstDeviceType;
        public byte nInstDeviceID_1;
        public byte nInstDeviceID_2;
        public byte nInstDeviceID_3;
        public byte nInstIOCard;
        public byte nInstIOChannel;
        public bool bDeviceSelected = false;
        /// <summary>
        /// Link selectors. The discovery methods set them from the ModemType setting (2 gives
        /// bTCPIP, 3 gives bUSB) and from the ismobiLink setting, and mobiLinkInit sets bmobiLink.
        /// </summary>
        public bool bTCPIP;
        public bool bmobiLink;
        public bool bViator;
        public bool bUSB;
        public bool bMultidrop;

        /// <summary>
        /// Takes the engine from DependencyService, so an IHartEngine implementation must be
        /// registered before construction. Afterwards engine messages reach this object through
        /// MessagingCenter, and HartSendBytesOutWithReply becomes the engine's send-and-wait
        /// callback.
        /// </summary>
        public Hart()
        {
            _service = DependencyService.Get<IHartEngine>();
            MessagingCenter.Subscribe<IHartEngine, byte[]>(this, "HARTSendBytes", OnServiceSendBytes);
            MessagingCenter.Subscribe<IHartEngine, string>(this, "HARTStatusMessage", OnServiceStatusMessage);
            _service.RegisterSendReceiveCallback(HartSendBytesOutWithReply);
        }
        /// <summary>
        /// One device entry for a network listing: its card and channel, long and short tags,
        /// parent index, HART revision and identity fields.
        /// </summary>
        public struct EachDevice
        {
            public byte Card;
            public byte Channel;
            public string strLongTag;
            public string strShortTag;
            public byte ParentIndex;
            public byte HARTRev;

            public short wManID;
            public short wDeviceType;
            public byte DeviceID_1;
            public byte DeviceID_2;
            public byte DeviceID_3;
            public byte DeviceRev;
            public byte DeviceProfile;
        }
        /// <summary>
        /// A master/device pair of names, the element type of _strGatewayNetwork.
        /// </summary>
        public struct NetworkPair
        {
            public string strMaster;
            public string strDevice;

            public NetworkPair(string s1, string s2)
            {
                strMaster = s1;
                strDevice = s2;
            }
        }
        public IHartEngine Service => _service;

        /// <summary>
        /// Fixed-layout device information block. The fixed char buffers need an unsafe context,
        /// and each holds 64 UTF-16 chars (128 bytes) inline in the struct.
        /// </summary>
        public unsafe struct T_DEVICE_INFO
        {
            public ushort device_id;
            public ushort hardware_revision;
            public uint serial_device_number;
            public ushort FBK3_device_id;
            public ushort FBK3_hardware_revision;
            public uint FBK3_serial_device_number;
            public ushort MB_device_id;
            public ushort MB_hardware_revision;
            public uint MBserial_device_number;
            public uint bootblock_version;
            public fixed char bootblock_version_string[64];
            public uint firmware_version;
            public fixed char firmware_version_string[64];
        }
        public const int MAXDEVICESINNETWORK = 1024;

        public string DeviceName { get; set; }
        public string DD { get; set; }
        public string Tag { get; set; }
        public string DeviceId { get; set; }
        public IFile UserAddedDDFile { get; set; }
        public bool bConfigWrite { get; set; } //Has Device config write started
        public bool bConfigSave { get; set; } //Has Device config save started
        /// <summary>
        /// Static, which lets the static ErrMsgConfirm change it. While it is true, CommErrorMsg
        /// raises no dialog.
        /// </summary>
        public static bool bSuppressErrMsg = false;
        /// <summary>
        /// Handles one engine status message of the form "number|body". The text before the first
        /// '|' selects a StatusTypes case and the text after it is the body, so a message needs at
        /// least one '|', and anything after a second '|' is dropped. Example: "7|A|B" gives number
        /// 7 and body "A".
        /// </summary>
        private void HartStatusMessage(string message)
        {
            var splitMessage = message.Split('|');
            var msgNumber = Convert.ToInt32(splitMessage[0]);
            var msgBody = splitMessage[1];
            string newFile;
            string sPath;
            
            // Numbers with no matching case are ignored.
            switch ((StatusTypes) msgNumber)
            {
                case StatusTypes.Name:
                    // Only the tag is trimmed; DD and DeviceName keep the body as sent.
                    Tag = msgBody.Trim();
                    break;
                case StatusTypes.Generic:
                    break;
                case StatusTypes.NameDD:
                    DD = msgBody;
                    break;
                case StatusTypes.NameDevice:
                    DeviceName = msgBody;
                    break;
                case StatusTypes.ConfigStart:
                    // Passes the current DD, so a NameDD message has to arrive first for the start
                    // to use the right description name.
                    ConfigureService.ConfigStart(msgBody, DD);
                    break;
                case StatusTypes.ConfigData:
                    ConfigureService.ConfigData(msgBody);
                    break;
                case StatusTypes.ConfigWriteData:
                    ConfigureService.ConfigWriteData(msgBody);
                    break;
                case StatusTypes.ConfigEnd:
                    // Clearing bConfigSave here stops a later CommError from aborting a save that
                    // has already ended.
                    bConfigSave = false;
                    ConfigureService.ConfigEnd(msgBody);
                    break;
                case StatusTypes.DeviceId:
                    DeviceId = msgBody;
                    break;
                case StatusTypes.DDListStart:
                    // The list is built in order: DDListStart empties it, each DDListData adds a
                    // line, and DDLIistDone switches to the DD file page.
                    _strDDLibraryEntry.Clear();
                    break;
                case StatusTypes.DDListData:
                    _strDDLibraryEntry.Add(msgBody);
                    break;
                case StatusTypes.DDLIistDone:
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDFileShow);
                    break;

                case StatusTypes.DDFileData:
                    // The source is the user-picked file with every '$' removed, and the body is
                    // the destination path. UserAddedDDFile has to be set before this message
                    // arrives. If the source does not exist, nothing is copied and no alert
                    // appears.
                    sPath = UserAddedDDFile.FullName.Replace("$", "");
                    var fp = FileSystem.Current.GetFile(sPath);
                    if (fp.Exists)
                    {
                        var fromStream = fp.OpenRead();
                        newFile = msgBody;
                        var toFile = FileSystem.Current.GetFile(newFile);
                        // Creates the destination folder first, so writing into a folder that does
                        // not exist yet still works.
                        if (!toFile.Directory.Exists)
                            toFile.Directory.Create();

                        var toStream = toFile.OpenWrite();

                        fromStream.CopyTo(toStream);
                        fromStream.Dispose();
                        toStream.Dispose();
                         
                        UserDialogs.Instance.Alert(TextResource.HART_DD_FileAddSuccessID, TextResource.HART_DD_FileAddTitleID);
                    }
                    break;
                case StatusTypes.ConfigWriteMsg:
                    // Text of the confirm button: the restart prompt by default, plain OK when the
                    // device already matches the file.
                    string autoRestart = TextResource.Message_DownloadRestartID;

                    UserDialogs.Instance.HideLoading();
                    _doRestart = false; //set to true if the new device has been added to download in autoupload

                    bConfigWrite = false;
                    // Engine texts are matched as substrings and replaced by localized messages;
                    // any other text is shown as sent. Only a successful download sets
                    // ReturnFromDownload.
                    if (msgBody.Contains("Download Successful"))
                    {
                        msgBody = TextResource.Message_DownloadSuccessID;
                        DeviceExplorerViewModel.Instance.ReturnFromDownload = true;
                    }
                    else if (msgBody.Contains("Errors During Download"))
                    {
                        msgBody = TextResource.Message_DownloadErrorsID;
                    }
                    else if (msgBody.Contains("Device and File already match"))
                    { 
                        msgBody = TextResource.Message_DownloadNoChangeID;
                        autoRestart = TextResource.OkID;
                        _doRestart = false;
                    }
                    // After every write result, success or not, the saved DeviceConfig.dc is
                    // deleted. Its path is external storage plus the device folder, with the
                    // folder taken as empty when DocumentDeviceDirectory is null.
                    var _fileServices = DependencyService.Get<IFileServices>();
                    var sDirectory = _fileServices.ExternalStoragePath;
                    var sDeviceDirectory_1 = StringResources.DocumentDeviceDirectory ?? "";
                    var fileName = sDirectory + sDeviceDirectory_1 + "DeviceConfig.dc";
                    var fileDelete = FileSystem.Current.Public.GetFile(fileName);
                    fileDelete.DeleteIfExists();

                    // CancelText is empty, and whatever answer comes back is handled by
                    // NewDeviceConfirm.
                    UserDialogs.Instance.Confirm(
                        new ConfirmConfig
                        {
                            Title = TextResource.Message_DownloadTitleID,
                            OkText = autoRestart,
                            CancelText = string.Empty,
                            Message = msgBody,
                            OnAction = NewDeviceConfirm
                        });

                    break;
                case StatusTypes.CommErrorMsg:
                    // No dialog is raised while a config write runs, and only one is raised until
                    // ErrMsgConfirm clears bSuppressErrMsg.
                    if (!bConfigWrite)
                    {
                        if (!bSuppressErrMsg)
                        {
                            UserDialogs.Instance.Confirm(
                            new ConfirmConfig
                            {
                                Title = TextResource.Message_DownloadCmdErrorID,
                                OkText = TextResource.OkID,
                                CancelText = TextResource.IgnoreID,
                                Message = msgBody,
                                OnAction = ErrMsgConfirm
                            });
                            // Set as soon as the dialog is requested, not when it closes, so
                            // errors that arrive while it is open do not stack more dialogs.
                            bSuppressErrMsg = true;
                        }
                    }
                    break;

                case StatusTypes.CalStart:
                    // Like ConfigStart, uses the DD set by an earlier NameDD message.
                    ConfigureService.CalStart(msgBody, DD);
                    break;
                case StatusTypes.CalData:
                    CalCheckViewModel.Instance.CalData(msgBody);
                    break;
                //---------------------------
                //Cal Check
                case StatusTypes.CalVarStart:
                    _strCalVarEntry.Clear();
                    break;
                //---------------------------
                //Cal Check
                case StatusTypes.CalVarData:
                    // A body containing "Done" marks the variable list finished and is not added.
                    if (msgBody.Contains("Done"))
                        CalCheckDefineViewModel.Instance.CalVarsDone = true;
                    else
                        _strCalVarEntry.Add(msgBody);
                    break;
                //---------------------------
                //Cal Check
                //
                case StatusTypes.CalVarRange:
                    // A range message also marks the variables done.
                    CalCheckDefineViewModel.Instance.CalDataRange(msgBody);
                    CalCheckDefineViewModel.Instance.CalVarsDone = true;
                    break;

                //---------------------------
                case StatusTypes.CommError:
                    // The two flags are checked separately, so one comm error aborts both a
                    // running save and a running write. The abort commands run through Task.Run,
                    // off the thread that delivered the message.
                    if (bConfigSave)
                    {
                        Task.Run(() => DeviceExplorerViewModel.MenuControl.Command((int)Configure.Abort));
                        ConfigureService.ConfigError();
                    }
                    if (bConfigWrite)
                    {
                        Task.Run(() => DeviceExplorerViewModel.MenuControl.Command((int)Configure.AbortDown));
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Errors During Download", TextResource.Menu_DownloadDeviceID);
                    }  
                    break;
            }
        }

        /// <summary>
        /// Runs when the download dialog closes; the bool answer is not used. With _doRestart set,
        /// it detaches from the device, deletes the Device Explorer page if that page is selected,
        /// and resets SelectedPage to None. It then calls SetDetailPage for Device Explorer, even
        /// when DeviceExplorerViewModel.Instance is null.
        /// </summary>
        private static void NewDeviceConfirm(bool exit)
        {
            if (DeviceExplorerViewModel.Instance != null)
            {
                if (App.Hart._doRestart)
                {
                    if (DeviceExplorerViewModel.Instance.AttachedToDevice) DeviceExplorerViewModel.Instance.DetachFromDevice();
                    if (HomePage.Instance.SelectedPage == HomePage.MenuPages.DeviceExplorer)
                    {
                        HomePage.Instance.DeleteDetailPage(HomePage.MenuPages.DeviceExplorer);
                        HomePage.Instance.SelectedPage = HomePage.MenuPages.None;
                    }
                }
            }
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        /// <summary>
        /// exit is true for OK. OK clears bSuppressErrMsg, so the next comm error can show again.
        /// Ignore keeps it set, which hides later errors, and sends the Ignore command on a worker
        /// task.
        /// </summary>
        private static void ErrMsgConfirm(bool exit)
        {
            bSuppressErrMsg = !exit;
            if (bSuppressErrMsg)
                Task.Run(() => DeviceExplorerViewModel.MenuControl.Command((int)Configure.Ignore));
        }

        /// <summary>
        /// Shows the text in an alert, then writes it to a debug log.
        /// </summary>
        private static void HartDebugMessage(string message)
        {
            var _debugLogger = new DebugLogger();

            //now use the logger and it will work without any initialize phase
            UserDialogs.Instance.Alert(message, "Debug Message");
            _debugLogger.Write(message, LogLevel.Debug);
        }



        /// <summary>
        /// Polls the address stored in settings and returns the reply, trying up to twice.
        /// Non-modem links return the first reply as received. A one-byte array holding the poll
        /// address signals that no reply came, because both attempts timed out or the modem stopped
        /// answering.
        /// </summary>
        private byte[] HartSendDiscovery()
        {
            // Twenty bytes: 15 preamble bytes, delimiter 0x02, address, two zero bytes, and a last
            // byte that is overwritten with the check byte below.
            byte[] discoveryBytes = new byte[] {
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0x02, // START COMM FRAME
                                                 0x00, // POLL ADDRESS
                                                 0x00, // HI STATUS BYTE
                                                 0x00, // LO STATUS BYTE
                                                 0x02
                                               }; // COMMAND

            // Modem packet: a header whose byte 2 is the packet length (15), then the request
            // without preambles from index 9 with its address at 10, and two CRC bytes at 13–14
            // that are filled in before sending.
            byte[] discoveryBytesMobiLink = new byte[] {
                                                         0x03, 0x06, 0x0F, // mobiLink address
                                                         0x00, 0x01, 0x00, 0x05, 0x00, 0x05, 0x02,
                                                         0x00, 0x00, 0x00, 0x00, 0x00 // poll address
                                                                        };

            // Modem poll packet of 6 bytes: byte 0 takes the current seq, and bytes 4–5 take the
            // CRC of the first four bytes.
            byte[] crcMobiLink = new byte[] {
                                              0x00, 0x07, 0x06, 0x00, 0x00, 0x00
                                            };

            // ModemType 2 selects TCP/IP, and 3 selects USB and turns mobiLink off; any other
            // value leaves the link to the ismobiLink setting. These fields persist and steer
            // HartSendBytesOutWithReply and ReceiveBytesFromBluetooth afterwards.
            byte bluetooth_type = Settings.Current.Get<byte>("ModemType", 0);
            bTCPIP = bluetooth_type == 2;
            if (bluetooth_type == 3) {bmobiLink = false; bUSB = true;}
            else
            {
                bmobiLink = Settings.Current.Get<Boolean>("ismobiLink");
                bUSB = false;
            }
            _pollAddress = 0;
            if (Settings.Current.Contains("PollAddress"))
            {
                _pollAddress = Settings.Current.Get<byte>("PollAddress", 0);
                if (_pollAddress == 16)
                    _pollAddress = 63;
            }
            // Convert.ToByte throws if the stored text is not a number from 0 to 255.
            _hartMaster = Convert.ToByte(Settings.Current.Get<string>("HARTMaster", "1")); //1 = Primary, 0 = Secondary

            discoveryBytes[16] = _pollAddress;
            discoveryBytesMobiLink[10] = _pollAddress;
            // With _hartMaster 0, bit 0x80 of the address byte is set in both request forms;
            // ReceiveBytesFromBluetooth filters replies on the same bit of their address byte.
            if (_hartMaster == 0)
            {
                discoveryBytes[16] |= 0x80;
                discoveryBytesMobiLink[10] |= 0x80;
            }
            // The last byte becomes the XOR of the delimiter, the address and the two zero bytes.
            // With address 0 and _hartMaster 1 it is 0x02; with address 5 and _hartMaster 0, the
            // address byte is 0x85 and the check byte 0x87.
            discoveryBytes[19] = 0;
            for (int Del_Idx = 15; Del_Idx < 19; Del_Idx++)
                discoveryBytes[19] ^= discoveryBytes[Del_Idx];

            PacketEvent packetEvent = new PacketEvent();
            UInt16 crcTemp;
            byte byteCount;
            bool replyReceived = false;

            // Two attempts. The same waiter is queued again on the retry, and
            // ReceiveBytesFromBluetooth discards all but the newest waiter when a frame completes.
            for (int i = 0; i < 2; i++)
            {
                if (bTCPIP)
                {
                    // TCP/IP sends only bytes 15–19, the frame without preambles;
                    // SendBytesToBluetooth then wraps it for the gateway.
                    byte[] myDiscovery = new byte[5];
                    for (int cnt = 0; cnt < 5; cnt++)
                        myDiscovery[cnt] = discoveryBytes[15 + cnt];

                    SendBytesToBluetooth(myDiscovery);
                }
                else
                {
                    // The count prefix is added only on the first attempt, because discoveryBytes
                    // is replaced by the prefixed array and the second attempt reuses it. The
                    // 20-byte frame goes out as 21 bytes starting with 20.
                    if (App.Bluetooth.Service.IsBle && !bmobiLink && i == 0)  //if the length of a packet is bigger than 20 bytes - put together packets and their length <= 153
                    {
                        List<byte> myTemp = discoveryBytes.ToList();
                        myTemp.Insert(0, (byte)myTemp.Count);
                        discoveryBytes = myTemp.ToArray();
                    }
                    if (bmobiLink)
                    {
                        unsafe {
                            fixed (byte* ptr = discoveryBytesMobiLink) {
                                // The CRC covers the 13 bytes before it and is stored low byte
                                // first.
                                crcTemp = calc_crc(ptr, 13);
                            }
                        }
                        discoveryBytesMobiLink[13] = (byte)(crcTemp & 0xFF);
                        discoveryBytesMobiLink[14] = (byte)(crcTemp >> 8);
                        SendBytesToBluetooth(discoveryBytesMobiLink);
                    }
                    else
                        SendBytesToBluetooth(discoveryBytes);
                }
                EnqueueWaiter(packetEvent);
                // Non-modem replies are returned here. A modem reply is not returned; the method
                // goes on to poll the modem for the answer.
                if (packetEvent.packetEvent.WaitOne(4000))
                {
                    if (bmobiLink)
                    {
                        break;
                    }
                    else
                        return packetEvent.packetData;
                }
                else
                {
                    // After the first timeout the loop retries; after the second it returns the
                    // one-byte no-reply array.
                    byte[] badReturn = new byte[1];
                    badReturn[0] = _pollAddress;
                    if (i == 1)
                        return badReturn;
                }
            }

            // Reached only on the modem path after a first reply, because every other outcome of
            // the loop above returns.
            replyReceived = false;
            // Polls until a reply arrives whose low length byte is above 8; shorter replies make
            // it poll again. A 3-second silence ends the loop with replyReceived still false.
            while (!replyReceived)
            {
                crcMobiLink[0] = seq;
                unsafe {
                    fixed (byte* ptr = crcMobiLink) {
                        crcTemp = calc_crc(ptr, 4);
                    }
                }
                crcMobiLink[4] = (byte)(crcTemp & 0xFF);
                crcMobiLink[5] = (byte)(crcTemp >> 8);
                SendBytesToBluetooth(crcMobiLink);
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(3000))
                {
                    byteCount = packetEvent.packetData[2];
                }
                else
                {
                    byteCount = 0;
                    break;
                }
                if (byteCount > 8)
                {
                    replyReceived = true;
                    /// This is to remove the extra Queued packet with CRC0 (0x7 - CRC0) 
                    DequeueWaiter();
                }
                // seq advances after every poll, the last one included, and wraps from 63 to 0.
                // The value carries over to later calls.
                seq++;
                if (seq > 63) seq = 0;
            }

            if (replyReceived)
            {
                // When byte 5 is 1, the modem reply is returned as it came, with byte 0 replaced
                // by the poll address.
                if (packetEvent.packetData[5] == 1)
                {
                    ///This is needed to insure that the bad packet is released from the queue
                    DequeueWaiter();
                    packetEvent.packetData[0] = _pollAddress;
                    return packetEvent.packetData;
                }
                else
                {
                    // The length is little-endian in bytes 2–3. The 8-byte modem header is
                    // dropped, and the second-to-last byte is replaced by the XOR of every byte
                    // before it. Example: length 30 copies bytes 8–29 into a 22-byte array, and
                    // index 20 becomes the XOR of indices 0–19.
                    int myLength = packetEvent.packetData[3] << 8 | packetEvent.packetData[2];
                    byte[] mynewPacket = new byte[myLength - 8];
                    int cnt = 0;
                    for (cnt = 0; cnt < myLength - 8; cnt++)
                        mynewPacket[cnt] = packetEvent.packetData[cnt + 8];
                    cnt = myLength - 10;
                    mynewPacket[cnt] = 0;
                    for (int idx = 0; idx < cnt; idx++)
                        mynewPacket[cnt] ^= mynewPacket[idx];
                    return mynewPacket;
                }
            }
            else
            {
                // Releases the oldest waiter and any partial bytes, then returns the one-byte
                // no-reply array.
                DequeueWaiter();
                return (new byte[] { _pollAddress });
            }
        }

        /// <summary>
        /// Same exchange as HartSendDiscovery, but for the given address. That address is neither
        /// read from settings nor mapped from 16 to 63, and _pollAddress is left unchanged. First
        /// waits are longer (6 s) and modem polls shorter (2 s).
        /// </summary>
        public byte[] HartSendDiscoveryMulti(byte pollAddress)
        {
            byte[] discoveryBytes = new byte[] {
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, // preamble
                                                 0x02, // START COMM FRAME
                                                 0x00, // POLL ADDRESS
                                                 0x00, // HI STATUS BYTE
                                                 0x00, // LO STATUS BYTE
                                                 0x02
                                               }; // COMMAND

            byte[] discoveryBytesMobiLink = new byte[] {
                                                         0x03, 0x06, 0x0F, // mobiLink address
                                                         0x00, 0x01, 0x00, 0x05, 0x00, 0x05, 0x02,
                                                         0x00, 0x00, 0x00, 0x00, 0x00 // poll address
                                                                        };

            byte[] crcMobiLink = new byte[] {
                                              0x00, 0x07, 0x06, 0x00, 0x00, 0x00
                                            };

            byte bluetooth_type = Settings.Current.Get<byte>("ModemType", 0);
            bTCPIP = bluetooth_type == 2;
            if (bluetooth_type == 3) { bmobiLink = false; bUSB = true; }
            else
            {
                bmobiLink = Settings.Current.Get<Boolean>("ismobiLink");
                bUSB = false;
            }
            _hartMaster = Convert.ToByte(Settings.Current.Get<string>("HARTMaster", "1")); //1 = Primary, 0 = Secondary

            discoveryBytes[16] = pollAddress;
            discoveryBytesMobiLink[10] = pollAddress;
            if (_hartMaster == 0)
            {
                discoveryBytes[16] |= 0x80;
                discoveryBytesMobiLink[10] |= 0x80;
            }
            discoveryBytes[19] = 0;
            for (int Del_Idx = 15; Del_Idx < 19; Del_Idx++)
                discoveryBytes[19] ^= discoveryBytes[Del_Idx];

            PacketEvent packetEvent = new PacketEvent();
            UInt16 crcTemp;
            byte byteCount;
            bool replyReceived = false;

            for (int i = 0; i < 2; i++)
            {
                if (bTCPIP)
                {
                    byte[] myDiscovery = new byte[5];
                    for (int cnt = 0; cnt < 5; cnt++)
                        myDiscovery[cnt] = discoveryBytes[15 + cnt];

                    SendBytesToBluetooth(myDiscovery);
                }
                else
                {
                    if (App.Bluetooth.Service.IsBle && !bmobiLink && i == 0)  //if the length of a packet is bigger than 20 bytes - put together packets and their length <= 153
                    {
                        List<byte> myTemp = discoveryBytes.ToList();
                        myTemp.Insert(0, (byte)myTemp.Count);
                        discoveryBytes = myTemp.ToArray();
                    }
                    if (bmobiLink)
                    {
                        unsafe {
                            fixed (byte* ptr = discoveryBytesMobiLink) {
                                crcTemp = calc_crc(ptr, 13);
                            }
                        }
                        discoveryBytesMobiLink[13] = (byte)(crcTemp & 0xFF);
                        discoveryBytesMobiLink[14] = (byte)(crcTemp >> 8);
                        SendBytesToBluetooth(discoveryBytesMobiLink);
                    }
                    else
                        SendBytesToBluetooth(discoveryBytes);
                }
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(6000))
                {
                    if (bmobiLink)
                    {
                        break;
                    }
                    else
                        return packetEvent.packetData;
                }
                else
                {
                    byte[] badReturn = new byte[1];
                    badReturn[0] = pollAddress;
                    if (i == 1)
                        return badReturn;
                }
            }

            replyReceived = false;
            while (!replyReceived)
            {
                crcMobiLink[0] = seq;
                unsafe {
                    fixed (byte* ptr = crcMobiLink) {
                        crcTemp = calc_crc(ptr, 4);
                    }
                }
                crcMobiLink[4] = (byte)(crcTemp & 0xFF);
                crcMobiLink[5] = (byte)(crcTemp >> 8);
                SendBytesToBluetooth(crcMobiLink);
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(2000))
                {
                    byteCount = packetEvent.packetData[2];
                }
                else
                {
                    byteCount = 0;
                    break;
                }
                if (byteCount > 8)
                {
                    replyReceived = true;
                    /// This is to remove the extra Queued packet with CRC0 (0x7 - CRC0) 
                    DequeueWaiter();
                }
                seq++;
                if (seq > 63) seq = 0;
            }

            if (replyReceived)
            {
                if (packetEvent.packetData[5] == 1)
                {
                    ///This is needed to insure that the bad packet is released from the queue
                    DequeueWaiter();
                    packetEvent.packetData[0] = pollAddress;
                    return packetEvent.packetData;
                }
                else
                {
                    int myLength = packetEvent.packetData[3] << 8 | packetEvent.packetData[2];
                    byte[] mynewPacket = new byte[myLength - 8];
                    int cnt = 0;
                    for (cnt = 0; cnt < myLength - 8; cnt++)
                        mynewPacket[cnt] = packetEvent.packetData[cnt + 8];
                    cnt = myLength - 10;
                    mynewPacket[cnt] = 0;
                    for (int idx = 0; idx < cnt; idx++)
                        mynewPacket[cnt] ^= mynewPacket[idx];
                    return mynewPacket;
                }
            }
            else
            {
                DequeueWaiter();
                return (new byte[] { pollAddress });
            }
        }
        /// <summary>
        /// Sends without waiting for a reply; the engine's HARTSendBytes messages end up here.
        /// </summary>
        private void HartSendBytesOut(byte[] bytes)
        {
            SendBytesToBluetooth(bytes);
        }

        /// <summary>
        /// Queues under _receiveLock because ReceiveBytesFromBluetooth dequeues under the same
        /// lock.
        /// </summary>
        private void EnqueueWaiter(PacketEvent packetEvent)
        {
            lock (_receiveLock)
                _packetQueue.Enqueue(packetEvent);
        }

        /// <summary>
        /// Drops the oldest waiter, which need not be the caller's, and leaves an empty queue as it
        /// is.
        /// </summary>
        private void DequeueWaiter()
        {
            lock (_receiveLock)
            {
                if (_packetQueue.Count != 0)
                    _packetQueue.Dequeue();
                // The part of a reply that its waiter gave up on is no start for the next one.
                _packet.Clear();
            }
        }

        /// <summary>
        /// Sends a request and blocks until its reply comes back, returning null on failure; the
        /// engine calls this through the callback registered in the constructor. The timeout
        /// argument applies only to non-modem links. On the modem path, result is left as passed
        /// after a timeout, a reply of two bytes or fewer, or a length mismatch.
        /// </summary>
        public byte[] HartSendBytesOutWithReply(byte[] bytes, int timeout, ref uint result)
        {
            byte[] crcMobiLink = new byte[] {
                                            0x00, 0x07, 0x06, 0x00, 0x00, 0x00
                                        };

            if (!bTCPIP)
            {
                // LE links get the count prefix; for example, a 25-byte frame goes out as 26 bytes
                // starting with 25.
                if (App.Bluetooth.Service.IsBle && !bmobiLink) //if the length of a packet is bigger than 20 bytes - put together packets and their length <= 153
                {
                    List<byte> myTemp = bytes.ToList();
                    myTemp.Insert(0, (byte)myTemp.Count);
                    bytes = myTemp.ToArray();
                }
            }
            if (bmobiLink)
            {
                // The modem adds the preambles, so the frame goes in from its delimiter.
                bytes = bytes.SkipWhile(b => b == 0xFF).ToArray();
                UInt16 crcTemp;
                byte byteCount;
                PacketEvent packetEvent = new PacketEvent();
                // The stripped frame is read as a long frame with its byte count at index 7. A
                // nine-byte header comes first, then the first bytes[7]+8 frame bytes (everything
                // but the check byte) from index 9, then the CRC in the last two bytes. Example:
                // byte count 2 gives an 11-byte frame, a 21-byte packet, 10 bytes copied to 9–18,
                // and the CRC at 19–20.
                byte[] newBytes = new byte[19 + bytes[7]];
                newBytes[0] = seq;
                newBytes[1] = 0x06;
                // Byte 2 holds the packet length and byte 6 the HART frame length, including its
                // check byte.
                newBytes[2] = (byte)newBytes.Length;
                newBytes[3] = 0x00;
                newBytes[4] = 0x01;
                newBytes[5] = 0x00;
                newBytes[6] = (byte)bytes.Length;
                newBytes[7] = 0x00;    //Bluetooth - checksum "stamp"
                newBytes[8] = 0x05;
                for (int i = 0; i < bytes[7] + 8; i++)
                {
                    newBytes[i + 9] = bytes[i];
                }
                unsafe
                {
                    fixed (byte* ptr = newBytes)
                    {
                        crcTemp = calc_crc(ptr, (uint)(newBytes.Length - 2));
                    }
                }
                newBytes[newBytes.Length - 2] = (byte)(crcTemp & 0xFF);
                newBytes[newBytes.Length - 1] = (byte)(crcTemp >> 8);
                SendBytesToBluetooth(newBytes);
                EnqueueWaiter(packetEvent);
                // With no answer within 6 s, the waiter is dropped and the call pauses one second
                // before returning null.
                if (packetEvent.packetEvent.WaitOne(6000))
                {
                    byteCount = packetEvent.packetData[2];
                }
                else
                {
                    DequeueWaiter();
                    Task.Delay(1000).Wait(); 
                    return null;
                }
                bool replyReceived = false;
                // seq moves on after the request, so the first poll carries the next number.
                seq++;
                if (seq > 63) seq = 0;
                while (!replyReceived)
                {
                    crcMobiLink[0] = seq;
                    unsafe
                    {
                        fixed (byte* ptr = crcMobiLink)
                        {
                            crcTemp = calc_crc(ptr, 4);
                        }
                    }
                    crcMobiLink[4] = (byte)(crcTemp & 0xFF);
                    crcMobiLink[5] = (byte)(crcTemp >> 8);
                    SendBytesToBluetooth(crcMobiLink);
                    // Empties the waiter queue before queuing this waiter, so only this call can
                    // be handed the next frame.
                    lock (_receiveLock) _packetQueue.Clear();
                    EnqueueWaiter(packetEvent);
                    if (packetEvent.packetEvent.WaitOne(3000))
                    {
                        // A reply of two bytes or fewer has no length byte to read and ends the
                        // call with null.
                        if(packetEvent.packetData.Length > 2)
                            byteCount = packetEvent.packetData[2];
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        byteCount = 0;
                        DequeueWaiter();
                        return null;
                    }
                    // Replies whose low length byte is 8 or less make the loop poll again.
                    if (byteCount > 8)
                    {
                        replyReceived = true;
                        DequeueWaiter();
                    }
                    seq++;
                    if (seq > 63) seq = 0;
                }
                if (replyReceived)
                {
                    int myLength = packetEvent.packetData[3] << 8 | packetEvent.packetData[2];
                    // The length field must match the number of bytes that actually arrived;
                    // otherwise null is returned.
                    if (myLength != packetEvent.packetData.Length)
                    {
                        DequeueWaiter();
                        return null;
                    }
                    if (packetEvent.packetData[5] == 1)
                    {
                        // myLength is above 8 at this point, so this sets PARTIAL_PKT.
                        result = (packetEvent.packetData != null && myLength != 0) ? PARTIAL_PKT : NO_RESPONSE;
                        DequeueWaiter();
                        return null;
                    }
                    else
                    {
                        // Unwraps as discovery does: the header is dropped and the second-to-last
                        // byte is recomputed as the XOR check byte.
                        byte[] mynewPacket = new byte[myLength - 8];
                        for (int cnt = 0; cnt < myLength - 8; cnt++)
                            mynewPacket[cnt] = packetEvent.packetData[cnt + 8];
                        int idx = myLength - 10;
                        mynewPacket[idx] = 0;
                        for (int idx2 = 0; idx2 < idx; idx2++)
                            mynewPacket[idx] ^= mynewPacket[idx2];
                        result = NO_ISSUES;
                        return mynewPacket;
                    }
                }
                else
                {
                    DequeueWaiter();
                    return null;
                }
            }
            else
            {
                SendBytesToBluetooth(bytes);

                PacketEvent packetEvent = new PacketEvent();

                EnqueueWaiter(packetEvent);
                // The wait is timeout + 2000 ms, plus 1500 for TCP/IP or 2000 for USB. For
                // example, a timeout of 1000 waits 5000 ms over USB and 4500 ms over TCP/IP.
                if (bTCPIP) timeout += 1500;
                if (bUSB)
                {
                    timeout += 2000;
                } 
                if (packetEvent.packetEvent.WaitOne(timeout + 2000))
                {
                    result = NO_ISSUES;
                    // packetData is the frame exactly as ReceiveBytesFromBluetooth cut it from the
                    // buffer.
                    return packetEvent.packetData;
                 }
                 else
                 {
                    // On timeout, result is PARTIAL_PKT if data was attached to the waiter and
                    // NO_RESPONSE otherwise; the oldest waiter and any partial bytes are then
                    // dropped.
                    result = (packetEvent.packetData != null && packetEvent.packetData.Length != 0) ? PARTIAL_PKT : NO_RESPONSE;
                    DequeueWaiter();
                    return null;
                 }    
            }
        }

        /// <summary>
        /// Modem sequence number shared by all modem exchanges. It starts at 4 and wraps from 63
        /// back to 0; the mobiLinkInit packets carry fixed values 0, 1 and 2 in this position
        /// instead.
        /// </summary>
        private byte seq = 0x04;

        #region BtEngineSubscribedEvents
        private void OnServiceSendBytes(IHartEngine sender, byte[] bytes) => HartSendBytesOut(bytes);
        private void OnServiceStatusMessage(IHartEngine sender, string message) => HartStatusMessage(message);
        #endregion

        /// <summary>
        /// Called with each incoming chunk, which it appends to _packet. On mobiLink it hands the
        /// whole buffer to a waiter. Otherwise it finds the frame start, reads the byte count, and
        /// cuts out the complete frame for the newest waiter.
        /// </summary>
        public void ReceiveBytesFromBluetooth(byte[] bytes)
        {
            // The bytes of a reply that is not yet whole stay for the next chunk.
            lock (_receiveLock)
            {
                foreach (var byt in bytes)
                    _packet.Add(byt);
                int count = 0;
                while (count < _packet.Count)
                {
                    count++;
                }
                if (_packet.Count > 300)
                {
                }
                int idx = 0;
                byte bf1 = 0;
                byte bf2 = 0;
                bool hartexception = false;

                // On mobiLink, each call's buffered bytes count as one reply, with no framing; if
                // no waiter is queued they are discarded.
                if (bmobiLink)
                {
                    byte[] mobibytes = new byte[_packet.Count];
                    for (int idx2 = 0; idx2 < _packet.Count; idx2++)
                        mobibytes[idx2] = _packet[idx2];
                    _packet.RemoveRange(0, _packet.Count);
                    if (_packetQueue.Count > 0)
                    {
                        while (_packetQueue.Count > 1)    /// Kills old and delayed responses
                        {
                            _packetQueue.Dequeue();
                        }
                        PacketEvent packetEvent = _packetQueue.Dequeue();
                        packetEvent.packetData = mobibytes;
                        // Byte 9 of a modem reply is the address byte once the 8-byte header is
                        // removed; its bit 0x40 drives the BTBurst message, as _packet[1] does on
                        // the other links.
                        if (mobibytes.Length > 8)
                        {
                            if ((mobibytes[9] & 0x40) == 0x40)
                                MessagingCenter.Send(App.Bluetooth.Service, "BTBurst", true);
                            else
                                MessagingCenter.Send(App.Bluetooth.Service, "BTBurst", false);
                        }
                        packetEvent.packetEvent.Set();
                    }
                    return;
                }
                // TCP/IP replies are read as long frames from the first byte: byte count at index
                // 7, total length byte count + 9.
                if (bTCPIP)
                {
                    bf1 = 7;
                    bf2 = 9;
                    if (_packet.Count - 12 < 0)
                        hartexception = true;
                }
                else
                {
                    if (App.Bluetooth.Service.IsBle && !bmobiLink) _packet.RemoveAt(0);   //Bluetooth LE - get rid of byte count "stamp"
                    if (App.Bluetooth.Service.IsBle)
                    {
                        // Drops bytes until at least two 0xFF in a row have been seen, then takes
                        // the next non-0xFF byte as the delimiter, leaving it at _packet[0]. Bit 7
                        // picks the layout: clear puts the byte count at 3 with length count+5,
                        // set puts it at 7 with length count+9. Example: FF FF FF 86 drops three
                        // bytes and accepts 0x86 as a long frame of type 6.
                        while (_packet.Count > 0)     //Some modems are not transmitting/receiving junk byte count they should (but it is discarded)
                        {
                            byte bf3 = _packet[0];
                            if (idx < 2)
                            {
                                if (bf3 == 0xFF) idx++;
                                else idx = 0;
                                _packet.RemoveAt(0);
                            }
                            else
                            {
                                if (bf3 == 0xFF)
                                {
                                    idx++;
                                    _packet.RemoveAt(0);
                                }
                                else
                                {
                                    if ((bf3 & 0x80) == 0)
                                    {
                                        bf1 = 3;
                                        bf2 = 5;
                                    }
                                    else
                                    {
                                        bf1 = 7;
                                        bf2 = 9;
                                    }
                                    bf3 &= 0x07;
                                    // Types 1 and 6 are kept and clear bHold. Type 2 sets bHold
                                    // and returns with the buffer kept. Any other delimiter is
                                    // dropped and the preamble count restarts.
                                    if (bf3 == 0x1 || bf3 == 0x6)
                                    {
                                        App.Bluetooth.Service.bHold = false;
                                        break;
                                    }
                                    else if (bf3 == 0x2)
                                    {
                                        App.Bluetooth.Service.bHold = true;
                                        return;
                                    }
                                    else
                                    {
                                        idx = 0;
                                        _packet.RemoveAt(0);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (bUSB)
                        {
                            // Same preamble-and-delimiter search as on LE, but without the count
                            // prefix or bHold; here a type 2 delimiter is dropped like any other
                            // rejected one.
                            while (_packet.Count > 0)     //have to ignore bad junk the usb dongle contributes
                            {
                                byte bf3 = _packet[0];
                                if (idx < 2)
                                {
                                    if (bf3 == 0xFF) idx++;
                                    else idx = 0;
                                    _packet.RemoveAt(0);
                                }
                                else
                                {
                                    if (bf3 == 0xFF)
                                    {
                                        idx++;
                                        _packet.RemoveAt(0);
                                    }
                                    else
                                    {
                                        if ((bf3 & 0x80) == 0)
                                        {
                                            bf1 = 3;
                                            bf2 = 5;
                                        }
                                        else
                                        {
                                            bf1 = 7;
                                            bf2 = 9;
                                        }
                                        bf3 &= 0x07;
                                        if (bf3 == 0x1 || bf3 == 0x6)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            idx = 0;
                                            _packet.RemoveAt(0);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Classic Bluetooth expects the delimiter already at the start of the
                            // buffer, and only its bit 7 is checked.
                            byte bf3 = _packet[0];
                            if ((bf3 & 0x80) == 0)
                            {
                                bf1 = 3;
                                bf2 = 5;
                            }
                            else
                            {
                                bf1 = 7;
                                bf2 = 9;
                            }
                        }
                    }
                }

                if (_packet.Count == 0)
                {
                    return;
                }

                // bf1 is still 0 when no delimiter was accepted, so there is no byte count to read
                // yet.
                if (bf1 == 0)
                {
                    return;
                }
                /// _packet[bf1] is PACKET LENGTH
                if (_packet.Count > bf1 + 1)
                {
                    if (!(bTCPIP))
                    {
                        // Address-byte filter, skipped on TCP/IP: with HartMaster 1, a frame whose
                        // bit 7 is set is cleared from the buffer; otherwise a frame whose bit 7
                        // is clear is. Bit 0x40 of the same byte is then reported as BTBurst true
                        // or false.
                        if (App.Bluetooth.Service.HartMaster == 1)   /// Primary Wants Slave response
                        {
                            if ((_packet[1] & 0x80) != 0x0)
                            {
                                _packet.Clear();    // a frame for the other master is dropped
                                return;
                            }
                        }
                        else    // Secondary should want Primary Response, but isn't getting it - USB OLE
                        {
                            if ((_packet[1] & 0x80) != 0x80)
                            {
                                _packet.Clear();
                                return;
                            }
                        }
                        if ((_packet[1] & 0x40) == 0x40)
                            MessagingCenter.Send(App.Bluetooth.Service, "BTBurst", true);
                        else
                            MessagingCenter.Send(App.Bluetooth.Service, "BTBurst", false);
                    }
                    _packetSize = _packet[bf1];
                }
                else
                {
                    return;
                }
                // Total length is byte count + bf2. For a byte count of 4, a short frame needs 9
                // bytes and a long one 13.
                int rcvpktl = _packetSize + bf2;
                if (!(_packet.Count < rcvpktl))
                {
                    byte[] respondBytes = new byte[rcvpktl];
                    for (int cnt = 0; cnt < rcvpktl; cnt++)
                        respondBytes[cnt] = _packet[cnt];

                    // Only the frame is removed; any bytes after it stay as the start of the next.
                    _packet.RemoveRange(0, rcvpktl);
                    if (_packetQueue.Count != 0)
                    {
                        while (_packetQueue.Count > 1)    /// Kills old and delayed responses
                        {
                            _packetQueue.Dequeue();
                        }
                        if (_packetQueue.Count != 0)
                        {
                            PacketEvent packetEvent = _packetQueue.Dequeue();
                            packetEvent.packetData = respondBytes;
                            packetEvent.packetEvent.Set();
                        }
                    }
                    else
                    {
                        // With no waiter queued, the chunk passed to this call, not the cut frame,
                        // is forwarded to the engine.
                        Service.ReceiveBytes(bytes);
                    }
                }
            }
        }
        /// <summary>
        /// One pending reply. The receiver stores packetData before setting the event, so a waiter
        /// whose WaitOne returns true can read it. The AutoResetEvent starts unsignaled and resets
        /// itself after releasing one wait.
        /// </summary>
        public class PacketEvent
        {
            public byte[] packetData = null;
            public AutoResetEvent packetEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Posts NetworkActivity, then writes to the selected link. Over TCP/IP the request is
        /// wrapped in a long frame addressed to the gateway, carrying the instrument's card,
        /// channel and address plus the inner command and data; other links get the bytes
        /// unchanged. Empty arrays are not written.
        /// </summary>
        private void SendBytesToBluetooth(byte[] bytes)
        {
            MessagingCenter.Send(this, "NetworkActivity");
            if (bTCPIP)
            {
                byte[] myBytes = new byte[bytes.Length + 20];
                // Outer frame: long delimiter 0x82, gateway address, command 0x4D, byte count,
                // then the inner request.
                myBytes[0] = 0x82;
                myBytes[1] = (byte)(0x80 | nManID & 0x3F);
                myBytes[2] = nDeviceType;
                myBytes[3] = nDeviceID_1;
                myBytes[4] = nDeviceID_2;
                myBytes[5] = nDeviceID_3;
                myBytes[6] = 0x4D;
                // Inputs longer than 5 bytes are read as long frames from the delimiter: command
                // at 6, byte count at 7, data from 8. Shorter inputs, like the 5-byte discovery
                // frame, become command 0 with no data. The outer byte count is 11 plus the inner
                // data size, so 3 data bytes give 14.
                if (bytes.Length > 5)
                    myBytes[7] = (byte)(bytes[7] + 11);
                else
                    myBytes[7] = 11;
                myBytes[8] = nInstIOCard;
                myBytes[9] = nInstIOChannel;
                myBytes[10] = 5;
                myBytes[11] = 0x82;
                myBytes[12] = (byte)(nInstManID & 0x3F);
                myBytes[13] = nInstDeviceType;
                myBytes[14] = nInstDeviceID_1;
                myBytes[15] = nInstDeviceID_2;
                myBytes[16] = nInstDeviceID_3;
                if (bytes.Length > 5)
                {
                    myBytes[17] = bytes[6];
                    myBytes[18] = bytes[7];
                }
                else
                {
                    myBytes[17] = 0;
                    myBytes[18] = 0;
                }

                byte size = myBytes[18];
                int idx;
                int offset;
                if (bytes.Length > 5)
                    offset = 8;
                else
                    offset = 0;
                for (idx = 0; idx < size; idx++)
                {
                    myBytes[idx + 19] = bytes[idx + offset];
                }
                // The check byte follows the last data byte and is the XOR of all 19+size bytes
                // before it.
                myBytes[19 + size] = 0;   //Fix to setup CHECK byte
                for (idx = 0; idx < 19 + size; idx++)
                    myBytes[19 + size] ^= myBytes[idx];  //checkbyte
                bool local = false;
                if (myBytes[1] == myBytes[12])
                    if (myBytes[2] == myBytes[13])
                        if (myBytes[3] == myBytes[14])
                            if (myBytes[4] == myBytes[15])
                                if (myBytes[5] == myBytes[16])
                                    local = true;
                if (local)
                {
                    lock (_sendLock)
                    {
                        if (bytes.Length != 0)
                        {
                            App.Ethernet.Service.Write(bytes);
                        }
                    }
                }
                else
                {
                    lock (_sendLock)
                    {
                        if (bytes.Length != 0)
                        {
                            App.Ethernet.Service.Write(myBytes);
                        }
                    }
                }
            }
            else
            {
                lock (_sendLock)
                {
                    if (bytes.Length != 0)
                    {
                        if (bUSB)
                            App.USBPort.Service.Write(bytes);
                        else
                            App.Bluetooth.Service.Write(bytes);
                    }
                }
            }
        }
        /// <summary>
        /// Opens a modem session through three exchanges in order: disconnect, connect, session
        /// close. Each packet gets the CRC of its first four bytes at 4–5 and is resent until a
        /// reply's byte 1 echoes its id (1, 0x10, 0x0D). A timeout (3 s, or 5 s for connect)
        /// returns false at once, while replies with another id keep the loop going. bmobiLink is
        /// set first, so replies are taken whole, and it stays set when false is returned.
        /// </summary>
        public bool mobiLinkInit()
        {
            byte[] disconnect = new byte[] {
                                                 0x00, 0x01, 0x06, 0x00, 0x00, 0x00
                                                        };
            byte[] connect = new byte[] {
                                                 0x01, 0x10, 0x06, 0x00, 0x00, 0x00
                                                        };
            byte[] sessionClose = new byte[] {
                                                 0x02, 0x0D, 0x06, 0x00, 0x00, 0x00
                                                        };
            UInt16 crcTemp;

            bool ok = false;
            bmobiLink = true;

            unsafe
            {
                fixed (byte* ptr = disconnect)
                {
                    crcTemp = calc_crc(ptr, 4);
                }
            }
            disconnect[4] = (byte)(crcTemp & 0xFF);
            disconnect[5] = (byte)(crcTemp >> 8);
            while (!ok)
            {
                SendBytesToBluetooth(disconnect);
                // A fresh waiter for each try; DequeueWaiter after each reply drops the oldest
                // waiter and any partial bytes.
                PacketEvent packetEvent = new PacketEvent();
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(3000))
                {
                    byte pktID = packetEvent.packetData[1];
                    if (pktID == 1)
                        ok = true;
                    else
                        ok = false;
                }
                else
                {
                    return false;
                }
                DequeueWaiter();
            }
            unsafe
            {
                fixed (byte* ptr = connect)
                {
                    crcTemp = calc_crc(ptr, 4);
                }
            }
            connect[4] = (byte)(crcTemp & 0xFF);
            connect[5] = (byte)(crcTemp >> 8);
            ok = false;
            while (!ok)
            {
                SendBytesToBluetooth(connect);
                PacketEvent packetEvent = new PacketEvent();
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(5000))
                {
                    byte pktID = packetEvent.packetData[1];
                    if (pktID == 0x10)
                        ok = true;
                    else
                        ok = false;
                }
                else
                {
                    return false;
                }
                DequeueWaiter();
            }
            unsafe
            {
                fixed (byte* ptr = sessionClose)
                {
                    crcTemp = calc_crc(ptr, 4);
                }
            }
            sessionClose[4] = (byte)(crcTemp & 0xFF);
            sessionClose[5] = (byte)(crcTemp >> 8);
            ok = false;
            while (!ok)
            {
                SendBytesToBluetooth(sessionClose);
                PacketEvent packetEvent = new PacketEvent();
                EnqueueWaiter(packetEvent);
                if (packetEvent.packetEvent.WaitOne(3000))
                {
                    byte pktID = packetEvent.packetData[1];
                    if (pktID == 0x0D)
                        ok = true;
                    else
                        ok = false;
                }
                else
                {
                    return false;
                }
                DequeueWaiter();
            }
            return true;
        }
        /// <summary>
        /// 16-bit CRC over nrBytes bytes read through the pointer, which callers pin with fixed. It
        /// starts at 0 and takes each byte's bits low first, shifting right and XORing 0x8408 when
        /// the low bit of data XOR CRC is 1. It returns the complement, which callers store low
        /// byte first. Examples: no bytes or a single 0x00 give 0xFFFF; a single 0x01 gives 0xEE76,
        /// stored as 0x76, 0xEE.
        /// </summary>
        private unsafe UInt16 calc_crc(byte* binStream, UInt32 nrBytes)
        {
            UInt16 wCrc = 0;

            while (nrBytes-- != 0)
            {
                byte value = *binStream++;
                for (UInt16 i = 0; i < 8; i++)
                {
                    if ((((value ^ wCrc) & 0x1) == 0x01))
                    {
                        value >>= 1;
                        wCrc >>= 1;
                        wCrc ^= 0x8408;  /* === reverse of 0x1021 === */
                    }
                    else
                    {
                        value >>= 1;
                        wCrc >>= 1;
                    }
                }
            }
            return (ushort)~wCrc;
        }
    }
}
