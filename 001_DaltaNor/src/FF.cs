/*
 * Connects a native field-device engine to the Bluetooth link. The engine posts status text, which
 * FFStatusMessage splits and routes to services, view models and dialogs. It asks for
 * request/reply exchanges through a registered callback. Every outgoing frame passes through
 * SendBytesToBluetooth under a send lock. Every reply arrives in ReceiveBytesFromBluetooth, which
 * hands it to the newest PacketEvent waiting in a shared queue. A sender blocks on its event with
 * a timeout, so replies are matched to requests by arrival order only, never by content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DaltaNor.FFcppEngine;
using DaltaNor.Views;
using DaltaNor.ViewModels;
using DaltaNor.Services;
using Xamarin.Forms;
using Acr.IO;
using Acr.UserDialogs;
using Acr.Settings;
using DaltaNor.TextResources;
using Xfinium.Pdf;
using System.Linq;

namespace DaltaNor
{
    public class FF
    {
        private readonly IFFcppEngine _service;
        private int _packetSize;
        public static bool bSuppressErrMsg;
        public bool bmobiLink;
        byte _pollAddress;
        byte _hartMaster;

        /// <summary>
        /// _sendLock serialises writes to the link. _receiveLock guards _packetQueue and _packet,
        /// which are shared by blocked senders and the receive callback.
        /// </summary>
        private readonly object _sendLock = new object();
        private readonly object _receiveLock = new object();

        /// <summary>
        /// Holds the waiters for a reply in arrival order. The receive path keeps only the newest
        /// of them.
        /// </summary>
        private readonly Queue<PacketEvent> _packetQueue = new Queue<PacketEvent>();
        private readonly List<byte> _packet = new List<byte>();
        public bool _doRestart = true;

        public List<string> _strDDLibraryEntry = new List<string>();
        public List<string> _strCalVarEntry = new List<string>();

        /// <summary>
        /// Result flags that HartSendBytesOutWithReply reports through its ref argument.
        /// </summary>
        const uint NO_ISSUES = 0x00000000;
        const uint NO_RESPONSE = 0x00000001;
        const uint PARTIAL_PKT = 0x00000002;
        const uint BLUETOOTH_ = 0x00000004;
        /// <summary>
        /// Sequence number for acknowledge frames. It persists across discovery calls and wraps
        /// from 63 to 0.
        /// </summary>
        byte seq = 4;

        public bool bFromNew { get; set; } = false;

        public List<string> blockStatusItems = new List<string>();

        public FF()
        {
            // Engine status messages and send requests are handled once this instance subscribes
            // below.
            _service = DependencyService.Get<IFFcppEngine>();

            MessagingCenter.Subscribe<IFFcppEngine, byte[]>(
                this, "FFSendBytes", (sender, bytes) =>
                    HartSendBytesOut(bytes));

            MessagingCenter.Subscribe<IFFcppEngine, string>(
                this, "FFcitStatusMessage", (sender, message) =>
                        FFStatusMessage(message));

            // The engine calls this back for every exchange that needs a reply, blocking until a
            // reply or null returns.
            _service.RegisterSendReceiveCallback(HartSendBytesOutWithReply);

            bConfigWrite = false;
            bmobiLink = true;
        }

        public IFFcppEngine Service => _service;

        public string DeviceName { get; set; }
        public string DeviceAddr { get; set; }
        public string DD { get; set; }
        public string Tag { get; set; }
        public string DeviceId { get; set; }
        public IFile UserAddedcffDDFile { get; set; }
        public IFile UserAddedffoDDFile { get; set; }
        public bool bConfigWrite { get; set; }

        private void FFStatusMessage(string message)
        {
            // Messages have the form "code|data". Only the first field after the code is used, so
            // "N|a|b" gives statusData "a". A message without '|' throws on messageData[1], and a
            // non-numeric code throws in Convert.ToInt32.
            string[] messageData = message.Split('|');
            var status = Convert.ToInt32(messageData[0]);

            var statusData = messageData[1];

            string filePath;
            string strButton;

            switch (status)
            {
                case (int)StatusTypes.Name:
                    Tag = statusData.Trim();
                    break;
                case (int)StatusTypes.Generic:
                    break;
                case (int)StatusTypes.NameDD:
                    DD = statusData;
                    break;
                case (int)StatusTypes.NameAddr:
                    DeviceAddr = statusData;
                    break;
                case (int)StatusTypes.NameDevice:
                    DeviceName = statusData;
                    break;
                case (int)StatusTypes.ConfigStart:
                    ConfigureService.ConfigStart(statusData,DD);
                    break;
                case (int)StatusTypes.ConfigData:
                    ConfigureService.ConfigData(statusData);
                    break;
                case (int)StatusTypes.ConfigWriteData:
                    ConfigureService.ConfigWriteData(statusData);
                    break;
                case (int)StatusTypes.ConfigEnd:
                    ConfigureService.ConfigEnd(statusData);
                    break;
                case (int)StatusTypes.DeviceId:
                    DeviceId = statusData;
                    break;
                // The DD list and the calibration variable list below are each built in three
                // steps: a start code clears the list, data codes append to it, and a done code
                // ends it.
                case (int)StatusTypes.DDListStart:
                    _strDDLibraryEntry.Clear();
                    break;
                case (int)StatusTypes.DDListData:
                    _strDDLibraryEntry.Add(statusData);
                    break;
                case (int)StatusTypes.DDLIistDone:
                    UserDialogs.Instance.HideLoading();
                    Device.BeginInvokeOnMainThread(() => HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDFileShow));
                    break;
                // Copies three files into the directory named by statusData: the .ffo file, its
                // .sym sibling, then the .cff file. The '$' characters are stripped from the
                // paths. Each copy runs only if the previous file existed, and the first missing
                // path is reported in the alert.
                case (int)StatusTypes.DDFileData:
                    //copy user selected dd file into HART\DD\...
                    filePath = UserAddedffoDDFile.FullName.Replace("$", "");
                    var file = FileSystem.Current.GetFile(filePath);
                    if (file.Exists)
                    {
                        var fileStream = file.OpenRead();

                        // statusData is joined directly to the file name, so it must end with a
                        // path separator.
                        var addFile = FileSystem.Current.GetFile(statusData + file.Name);
                        if (!addFile.Directory.Exists)
                            addFile.Directory.Create();
                        var ddFileStream = addFile.Create();
                        fileStream.CopyTo(ddFileStream);
                        fileStream.Dispose();
                        ddFileStream.Dispose();

                        filePath = UserAddedffoDDFile.FullName.Replace(".ffo", ".sym");
                        file = FileSystem.Current.GetFile(filePath);
                        if (file.Exists)
                        {
                            fileStream = file.OpenRead();

                            addFile = FileSystem.Current.GetFile(statusData + file.Name);
                            if (!addFile.Directory.Exists)
                                addFile.Directory.Create();
                            ddFileStream = addFile.Create();
                            fileStream.CopyTo(ddFileStream);
                            fileStream.Dispose();
                            ddFileStream.Dispose();

                            filePath = UserAddedcffDDFile.FullName.Replace("$", "");
                            file = FileSystem.Current.GetFile(filePath);
                            if (file.Exists)
                            {
                                fileStream = file.OpenRead();

                                addFile = FileSystem.Current.GetFile(statusData + file.Name);
                                if (!addFile.Directory.Exists)
                                    addFile.Directory.Create();
                                ddFileStream = addFile.Create();
                                fileStream.CopyTo(ddFileStream);
                                fileStream.Dispose();
                                ddFileStream.Dispose();

                                UserDialogs.Instance.Alert(TextResource.HART_DD_FileAddSuccessID, TextResource.HART_DD_FileAddTitleID);
                            }
                            else
                                UserDialogs.Instance.Alert("Error adding " + filePath, TextResource.HART_DD_FileAddTitleID);
                        }
                        else
                            UserDialogs.Instance.Alert("Error adding " + filePath, TextResource.HART_DD_FileAddTitleID);
                    }
                    else
                        UserDialogs.Instance.Alert("Error adding " + filePath, TextResource.HART_DD_FileAddTitleID);

                    break;
                case (int)StatusTypes.ConfigWriteMsg:
                    strButton = TextResource.Message_DownloadRestartID;
                    _doRestart = false;
                    // The engine's English result text is matched by substring and replaced with
                    // the localized message. Any unmatched text is shown as it is.
                    if (statusData.Contains("Download Successful"))
                    {
                        statusData = TextResource.Message_DownloadSuccessID;
                        DeviceExplorerViewModel.Instance.ReturnFromDownload = true;
                    }                        
                    else if (statusData.Contains("Errors During Download"))
                        statusData = TextResource.Message_DownloadErrorsID;
                    else if (statusData.Contains("Device and File already match"))
                    {
                        statusData = TextResource.Message_DownloadNoChangeID;
                        strButton = TextResource.OkID;
                        _doRestart = false;
                    }
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert(statusData, "Download Configuration");
                    break;
                case (int)StatusTypes.CommErrorMsg:
                    UserDialogs.Instance.HideLoading();
                    // The error dialog is skipped during a configuration write or while
                    // suppression is set. Showing it sets suppression, so later errors stay silent
                    // until the user picks Ignore.
                    if(!(bConfigWrite || FF.bSuppressErrMsg))
                    {
                        ConfirmConfig cfm = new ConfirmConfig
                        {
                            Title = TextResource.Message_DownloadCmdErrorID,
                            OkText = "Close Device",
                            CancelText = TextResource.IgnoreID,
                            Message = statusData,
                            OnAction = exit => FF.ErrMsgConfirm(exit)
                        };
                        UserDialogs.Instance.Confirm(cfm);
                        FF.bSuppressErrMsg = true;
                    }
                    break;
                case (int)StatusTypes.CalStart:
                    ConfigureService.CalStart(statusData, DD);
                    break;
                case (int)StatusTypes.CalData:
                    CalCheckViewModel.Instance.CalData(statusData);
                    break;
                case (int)StatusTypes.CalVarStart:
                    _strCalVarEntry.Clear();
                    break;
                case (int)StatusTypes.CalVarData:
                    // A data entry containing "Done" ends the variable list instead of being
                    // added.
                    if (statusData.Contains("Done"))
                        CalCheckDefineViewModel.Instance.CalVarsDone = true;
                    else
                        _strCalVarEntry.Add(statusData);
                    break;
                case (int)StatusTypes.CalVarRange:
                    CalCheckDefineViewModel.Instance.CalDataRange(statusData);
                    CalCheckDefineViewModel.Instance.CalVarsDone = true;
                    break;
                case (int)StatusTypes.BlockName:
                    ConfigureService.ConfigBlock(statusData);
                    break;
                case (int)StatusTypes.BlockStatusStart:
                    blockStatusItems.Clear();
                    break;
                case (int)StatusTypes.BlockStatusData:
                    blockStatusItems.Add(statusData);
                    break;
                case (int)StatusTypes.BlockStatusEnd:
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.BlockStatus);
                    break;
            }
        }
        /// <summary>
        /// Close Device (exit true) keeps errors suppressed and runs menu command 14 on a
        /// background task. Ignore (false) clears suppression, so the next communication error
        /// shows the dialog again.
        /// </summary>
        private static void ErrMsgConfirm(bool exit)
        {
            FF.bSuppressErrMsg = exit;
            if (FF.bSuppressErrMsg)
                Task.Run(()=>DeviceExplorerViewModel.MenuControl.Command(14));
        }

        /// <summary>
        /// Two frame formats are built. When bmobiLink is set, the mobiLink frame is sent up to
        /// twice with a 4-second wait. A reply then leads into an acknowledge loop that fetches the
        /// device's answer. If no usable answer comes, a one-byte array holding the poll address is
        /// returned.
        /// </summary>
        private byte[] HartSendDiscovery()
        {
            var pollMsg = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                0x02,0x00,0x00,0x00,0x02};
            var mobilinkMsg = new byte[] { 0x03, 0x06, 0x0F, 0x00, 0x01, 0x00, 0x05, 0x00, 0x05, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00 };
            var mobilinkAck = new byte[] { 0x00, 0x07, 0x06, 0x00, 0x00, 0x00 };

            bmobiLink = true;

            _pollAddress = 0;
            if (Settings.Current.Contains("PollAddress"))
            {
                _pollAddress = Settings.Current.Get<byte>("PollAddress");
                // A stored poll address of 16 is sent as 63.
                if (_pollAddress == 16)
                    _pollAddress = 63;

            }
            _hartMaster = Convert.ToByte(Settings.Current.Get<string>("HARTMaster", "1"));


            pollMsg[16] = _pollAddress;
            mobilinkMsg[10] = _pollAddress;

            // With HARTMaster "0" the top bit is set on the address byte, so address 5 goes out as
            // 0x85.
            if (_hartMaster == 0x00)
            {
                pollMsg[16] |= 0x80;
                mobilinkMsg[10] |= 0x80;
            }


            // The last poll byte is the XOR of bytes 15 to 18.
            pollMsg[19] = 0;
            for (int i = 15; i < 19; i++)
                pollMsg[19] ^= pollMsg[i];

            PacketEvent pktEvent = new PacketEvent();

            List<byte> bytes1;

            int idx;
            for (idx = 0; idx < 2; idx++)
            {
                if (App.Bluetooth.Service.IsBle == true && !bmobiLink)
                {
                    bytes1 = pollMsg.ToList();
                    bytes1.Insert(0, (byte)bytes1.Count);
                    pollMsg = bytes1.ToArray();
                }
                ushort crcCalc;
                unsafe
                {
                    fixed (byte* p = mobilinkMsg)
                    {
                        // The CRC covers the first 13 bytes and is stored low byte first. For
                        // example, 0x1234 gives [13]=0x34 and [14]=0x12.
                        crcCalc = calc_crc(p, 13);
                    }
                }
                mobilinkMsg[13] = (byte)(crcCalc & 0xff);
                mobilinkMsg[14] = (byte)(crcCalc >> 8);

                if (bmobiLink)
                    SendBytesToBluetooth(mobilinkMsg);
                else
                    SendBytesToBluetooth(pollMsg);

                EnqueueWaiter(pktEvent);

                if (pktEvent.packetEvent.WaitOne(4000))
                {
                    if (bmobiLink)
                    {
                        break;
                    }
                    else
                        return pktEvent.packetData;
                }

                byte[] ack = new byte[1];
                ack[0] = _pollAddress;
                // After the second timeout the poll address alone is returned.
                if (idx == 1)
                    return ack;
            }
            byte replyCnt = 0;
            bool bSuccess = false;
            // Loops until a reply with count byte above 8 arrives, or until an acknowledge gets
            // no reply.
            while (!bSuccess)
            {
                // Each acknowledge carries the current sequence number, and its CRC over bytes 0
                // to 3 is computed afresh.
                mobilinkAck[0] = seq;
                ushort crchart;
                unsafe
                {
                    fixed (byte* p = mobilinkAck)
                    {
                        crchart = calc_crc(p, 4);
                    }
                }
                mobilinkAck[4] = (byte)(crchart & 0xff);
                mobilinkAck[5] = (byte)(crchart >> 8);

                SendBytesToBluetooth(mobilinkAck);
                EnqueueWaiter(pktEvent);
                bool bReplied = pktEvent.packetEvent.WaitOne(3000);
                // Replies shorter than 6 bytes are treated like a count of 0, and the acknowledge
                // is sent again with the next sequence number.
                if (bReplied && pktEvent.packetData.Length >= 6)
                {
                    replyCnt = pktEvent.packetData[2];
                }
                else
                {
                    replyCnt = 0;
                }
                if (replyCnt > 8)
                {
                    bSuccess = true;
                    DequeueWaiter();
                }
                seq++;
                if (seq > 63)
                    seq = 0;
                if (!bReplied)
                    break;
            }
            if (bSuccess)
            {
                // When byte 5 is 1, the raw reply is returned with byte 0 replaced by the poll
                // address.
                if (pktEvent.packetData[5] == 1)
                {
                    DequeueWaiter();
                    pktEvent.packetData[0] = _pollAddress;
                    return pktEvent.packetData;
                }
                else
                {
                    // The length is little-endian in bytes 2 and 3. For length 12, bytes 8 to 11
                    // are copied into a 4-byte array, and msg1[2] becomes the XOR of msg1[0] and
                    // msg1[1]. Lengths below 10 or beyond the received data fall through to the
                    // poll-address result.
                    int length = (pktEvent.packetData[3] << 8) | pktEvent.packetData[2];
                    if (length >= 10 && length <= pktEvent.packetData.Length)
                    {
                        byte[] msg1 = new byte[length - 8];
                        for (idx = 0; idx < (length - 8); idx++)
                        {
                            msg1[idx] = pktEvent.packetData[idx + 8];
                        }
                        idx = length - 10;
                        msg1[idx] = 0;
                        for (int j = 0; j < idx; j++)
                            msg1[idx] ^= msg1[j];
                        return msg1;
                    }
                }
            }
            DequeueWaiter();
            byte[] ack1 = new byte[1];
            ack1[0] = _pollAddress;
            return ack1;

        }

        private void HartSendBytesOut(byte[] bytes)
        {
            SendBytesToBluetooth(bytes);
        }

        /// <summary>
        /// Senders enqueue after writing and then block on their event, so only a reply that
        /// arrives after enqueuing can reach them.
        /// </summary>
        private void EnqueueWaiter(PacketEvent pktEvent)
        {
            lock (_receiveLock)
                _packetQueue.Enqueue(pktEvent);
        }

        /// <summary>
        /// Drops the head waiter, if any, so that a waiter left by a timed-out or rejected exchange
        /// is not handed the next reply.
        /// </summary>
        private void DequeueWaiter()
        {
            lock (_receiveLock)
            {
                if (_packetQueue.Count != 0)
                    _packetQueue.Dequeue();
            }
        }

        /// <summary>
        /// Makes up to three attempts, each waiting 3 seconds. A reply is rejected if it is shorter
        /// than 6 bytes, if its little-endian length in bytes 2 and 3 differs from its actual size,
        /// or if byte 5 is 0x01. The last case also sets result to PARTIAL_PKT unless the length is
        /// 0. After three failures null is returned; otherwise the accepted reply is returned.
        /// </summary>
        private byte[] HartSendBytesOutWithReply(byte[] bytes, int timeout, ref uint result)
        {
            PacketEvent pktEvent = new PacketEvent();
            int numRetries;
            bool bFailed = false;
            byte replyCnt;
            for (numRetries = 0; numRetries < 3; numRetries++)
            {
                bFailed = false;

                SendBytesToBluetooth(bytes);
                EnqueueWaiter(pktEvent);
                if (pktEvent.packetEvent.WaitOne(3000) && pktEvent.packetData.Length >= 6)
                    replyCnt = pktEvent.packetData[2];
                else
                {
                    DequeueWaiter();
                    bFailed = true;
                }
                if (!bFailed)
                {
                    int length = (pktEvent.packetData[3] << 8) | pktEvent.packetData[2];
                    if (length != pktEvent.packetData.Length)
                    {
                        DequeueWaiter();
                        bFailed = true;
                    }

                    if (pktEvent.packetData[5] == 0x01)
                    {
                        result = (pktEvent.packetData == null || length == 0) ? NO_RESPONSE : PARTIAL_PKT;
                        DequeueWaiter();
                        bFailed = true;
                    }
                }
                if (bFailed)
                    continue;
                else
                    break;
            }
            if (numRetries == 3)
                return null;
            return pktEvent.packetData;
        }

        public void ReceiveBytesFromBluetooth(byte[] bytes)
        {
            lock (_receiveLock)
            {
                _packet.Clear();
                foreach (byte b in bytes)
                    _packet.Add(b);
                // Outside mobiLink mode the bytes stay in _packet and no waiter is signalled.
                if (bmobiLink)
                {
                    byte[] bytes1 = new byte[_packet.Count];
                    for (int i = 0; i < _packet.Count; i++)
                        bytes1[i] = _packet[i];
                    _packet.RemoveRange(0, _packet.Count);

                    if (_packetQueue.Count > 0)
                    {
                        // Older waiters are discarded without being signalled, so their waits run
                        // into their timeouts. Only the newest waiter receives this reply.
                        while (_packetQueue.Count > 1)
                        {
                            _packetQueue.Dequeue();
                        }
                        if (_packetQueue.Count == 0)
                            return;
                        PacketEvent pktEvent = _packetQueue.Dequeue();
                        pktEvent.packetData = bytes1;
                        pktEvent.packetEvent.Set();
                    }
                    return;  //Mobilink
                }
            }
        }

        private void SendBytesToBluetooth(byte[] bytes)
        {
            // Network activity is announced before the empty-array check, so it is posted even
            // when nothing is written.
            MessagingCenter.Send(this, "NetworkActivity");
            lock (_sendLock)
            {
                if (bytes.Length == 0)
                    return;
                App.Bluetooth.Service.Write(bytes);
            }
        }

        /// <summary>
        /// Runs three handshake steps in order, expecting reply identifiers 1, 16 and 13 in byte 1
        /// of the reply. Each step resends its frame while replies carry another identifier. A
        /// timeout of 3, 5 or 3 seconds ends the handshake with false.
        /// </summary>
        public bool mobiLinkInit()
        {
            var byte1 = new byte[] { 0x00, 0x01, 0x06, 0x00, 0x00, 0x00 };
            var byte2 = new byte[] { 0x01, 0x0F, 0x06, 0x00, 0x00, 0x00 };
            var byte3 = new byte[] { 0x02, 0x0C, 0x06, 0x00, 0x00, 0x00 };
            ushort crchart;
            bool bSuccess = false;
            bmobiLink = true;

            unsafe
            {
                fixed (byte* p = byte1)
                {
                    crchart = calc_crc(p, 4);
                }
            }
            byte1[4] = (byte)(crchart & 0xff);
            byte1[5] = (byte)(crchart >> 8);

            while (!bSuccess)
            {
                SendBytesToBluetooth(byte1);
                PacketEvent pktEvent = new PacketEvent();
                EnqueueWaiter(pktEvent);
                if (pktEvent.packetEvent.WaitOne(3000))
                {
                    byte pMsgId = pktEvent.packetData[1];
                    if(pMsgId == 1)
                        bSuccess = true;
                }
                else
                {
                    bSuccess = false;
                    if(bSuccess == false)
                        return false;
                }
                DequeueWaiter();
            }

            unsafe
            {
                fixed (byte* p = byte2)
                {
                    crchart = calc_crc(p, 4);
                }
            }
            byte2[4] = (byte)(crchart & 0xff);
            byte2[5] = (byte)(crchart >> 8);
            bSuccess = false;
            while (!bSuccess)
            {
                SendBytesToBluetooth(byte2);
                PacketEvent pktEvent = new PacketEvent();
                EnqueueWaiter(pktEvent);
                if (pktEvent.packetEvent.WaitOne(5000))
                {
                    byte pMsgId = pktEvent.packetData[1];
                    if (pMsgId == 16)
                        bSuccess = true;
                }
                else
                {
                    return false;
                }
                DequeueWaiter();
            }

            unsafe
            {
                fixed (byte* p = byte3)
                {
                    crchart = calc_crc(p, 4);
                }
            }
            byte3[4] = (byte)(crchart & 0xff);
            byte3[5] = (byte)(crchart >> 8);
            bSuccess = false;
            while (!bSuccess)
            {
                SendBytesToBluetooth(byte3);
                PacketEvent pktEvent = new PacketEvent();
                EnqueueWaiter(pktEvent);
                if (pktEvent.packetEvent.WaitOne(3000))
                {
                    byte pMsgId = pktEvent.packetData[1];
                    if (pMsgId == 13)
                        bSuccess = true;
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
        /// A reflected 16-bit CRC with polynomial 0x8408 and initial value 0, processing each byte
        /// from its low bit. The result is inverted before it is returned.
        /// </summary>
        private unsafe ushort calc_crc(byte* binStream, uint nrBytes)
        {
            const ushort POLY = 0x8408;
            ushort crc = 0x0000;
            while (nrBytes-- != 0)
            {
                byte cb = *binStream++;
                for (ushort i = 0; i < 8; i++)
                {
                    if (((cb ^ crc) & 1) == 1)
                    {
                        cb >>= 1;
                        crc >>= 1;
                        crc ^= POLY;
                    }
                    else
                    {
                        cb >>= 1;
                        crc >>= 1;
                    }
                }
            }
            crc = (ushort)~crc;
            return (crc);
        }

        /// <summary>
        /// AutoResetEvent wakes one WaitOne per Set. packetData is written under _receiveLock
        /// before Set, so it is ready when the wait returns.
        /// </summary>
        public class PacketEvent
        {
            public byte[] packetData;
            public AutoResetEvent packetEvent = new AutoResetEvent(false);
        }
    }
}
