/*
 * Polls a range of short addresses for multidrop devices and lists each one that answers, so the
 * user can pick one. A page activation or a Poll tap reads the range, shows a cancelable progress
 * dialog and runs Update on a worker task. For each address, Update sends a discovery request. For
 * each device found, it sends a command 13 frame, unpacks the 6-bit packed tag from the reply and
 * adds a DirFile row. The shared _stop flag, set by cancel or by leaving the page, ends the loop
 * after the current address. Picking a row saves its address and opens the device explorer.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using Acr.UserDialogs;
using Acr.Settings;

using DaltaNor.Views;

namespace DaltaNor.ViewModels
{
    public class MultiDropViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Update clears and refills this one collection instead of replacing it, so the binding to
        /// Items stays attached.
        /// </summary>
        private readonly ObservableCollection<DirFile> _items = new ObservableCollection<DirFile>();
        private DirFile _selectedItem;
        /// <summary>
        /// Bounds stay strings for the entry binding; the defaults cover addresses 0 through 15
        /// inclusive.
        /// </summary>
        public string PollStart { get; set; } = "0";
        public string PollStop { get; set; } = "15";

        /// <summary>
        /// Byte copies of PollStart and PollStop, set before each poll starts and read by Update.
        /// </summary>
        private byte _iStart;
        private byte _iStop;

        private IProgressDialog progressDialog;
        /// <summary>
        /// Set by the UI thread and read by the worker between addresses.
        /// </summary>
        private bool _stop;
        /// <summary>
        /// Starts completed so the first Poll passes its busy check.
        /// </summary>
        private Task _poll = Task.CompletedTask;

        public MultiDropViewModel()
        {
            // commands
            BackCommand = new Command(Back);
            PollCommand = new Command(Poll);

            _selectedItem = null;

            // do initial UI setup
            RaisePropertyChanged( () => Items );
        }


        /// <summary>
        /// The four star widths sum to 1.0 (0.1 + 3 × 0.3), so the columns split the row 1:3:3:3;
        /// DirFile carries the same values so rows line up under this header.
        /// </summary>
        public GridLength Width1
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength( 0.1, GridUnitType.Star) : new GridLength(0.1, GridUnitType.Star); }
        }
        public GridLength Width2
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
        }
        public GridLength Width3
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
        }
        public GridLength Width4
        {
            get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
        }
        public ObservableCollection<DirFile> Items {  get { return _items; } }

        public DirFile Item
        {
            get { return _selectedItem; }
            // Picking a row drops the back-button subscription because the page is being left,
            // saves the row's polling address under PollAddress, sets the flags on App.Hart and
            // the explorer view model, and then switches the detail page.
            set
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                _selectedItem = value;

                Settings.Current.Set<string>("PollAddress", _selectedItem.Addr);
                App.Hart.bFromNew = true;
                DeviceExplorerViewModel.Instance?.bDeviceSelected = true;
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
            }
        }
        public bool BackVisible { get; private set; }

        #region Properties
        public override GridLength MainBodyHeight
        {
            get { return new GridLength(0.68, GridUnitType.Star); }
        }
        #endregion

        #region Command Properties
        public ICommand BackCommand { get; private set; }
        public ICommand PollCommand { get; private set; }
        #endregion

        #region Public Methods
        public override void Active()
        {
            // Values saved by the last accepted Poll replace the defaults; if none were saved, the
            // defaults stand.
            if (Settings.Current.Contains("PollStart"))
                PollStart = Settings.Current.Get<string>("PollStart",null);

            if (Settings.Current.Contains("PollStop"))
                PollStop = Settings.Current.Get<string>("PollStop", null);

            RaisePropertyChanged(() => PollStart);
            RaisePropertyChanged(() => PollStop);

            _iStart = Convert.ToByte(PollStart);
            _iStop = Convert.ToByte(PollStop);

            // Tapping the dialog calls PollCancel.
            progressDialog = UserDialogs.Instance.Loading("Performing Multidrop Poll", PollCancel,"Tap to Cancel",true,MaskType.None);

            Device.BeginInvokeOnMainThread(() => progressDialog.Show());
            _stop = false;
            // Activation starts a poll at once with the range just read, without a Poll tap.
            _poll = Task.Run(() => Update());

            // subscribe to back button method
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Back());
        }

        public override void Inactive()
        {
            // unsubscribe from back button method
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // A poll stops with the page it fills.
            _stop = true;
        }
        #endregion

        #region PErivate Methods
        private void Update()
        {
            byte i;

            int iInner = 0;
            byte[] Rx, packet = new byte[14];

            byte[] rxb = new byte[200];
            char[] chr = new char[200];

            uint uRetCode = 0;

            string sTag, sUniqueID;

            bool bDevFound = false;

            // HARTMaster defaults to "1"; when it is 0, the top bit of the first address byte is
            // set in the frame built below.
            byte bShort = Convert.ToByte(Settings.Current.Get<string>("HARTMaster","1"));

            _items.Clear();
            // The range is inclusive: start 3, stop 5 polls 3, 4 and 5. If start is greater than
            // stop, nothing is sent and the poll ends in the no-devices alert.
            for ( i = _iStart; i < _iStop+1 && !_stop; i++ )
            {
                Rx = App.Hart.HartSendDiscoveryMulti(i);
                // A discovery reply longer than 17 bytes counts as a device, which makes Rx[15] to
                // Rx[17] readable below.
                if (Rx.Length > 17)
                {
                    bDevFound = true;
                    // Three bytes form a 24-bit big-endian number: 0x01, 0x02, 0x03 gives 65536 +
                    // 512 + 3 = 66051.
                    sUniqueID = String.Format("{0}", (Rx[15] * 256 * 256 + Rx[16] * 256 + Rx[17]));

                    packet[0] = 255;  //preamble
                    packet[1] = 255;
                    packet[2] = 255;
                    packet[3] = 255;

                    packet[4] = 255;  //delimiter
                    packet[5] = 130;  //Short cmd 
                    // The five address bytes are Rx[7], Rx[8] and the three ID bytes taken from
                    // the discovery reply.
                    packet[6] = Rx[7];
                    if (bShort == 0) packet[6] |= 128;
                    packet[7] = Rx[8];

                    packet[8] = Rx[15];
                    packet[9] = Rx[16];
                    packet[10] = Rx[17];

                    packet[11] = 13;  //command
                    packet[12] = 0;   //byte count

                    packet[13] = 0;   //xor
                    // The XOR covers bytes 5 through 12 only, so the four preamble bytes and byte
                    // 4 are left out.
                    for (int ii = 5; ii < 13; ii++) packet[13] ^= packet[ii];

                    Rx = App.Hart.HartSendBytesOutWithReply(packet, 4000, ref uRetCode);

                    // At least 16 bytes are required because the unpack reads Rx[10] through
                    // Rx[15].
                    if (uRetCode == 0 && Rx != null && Rx.Length >= 16)
                    {
                        unsafe
                        {
                            // Six packed bytes from offset 10 yield eight characters in rxb, which
                            // the loop below copies into chr.
                            fixed (byte* p1 = Rx, p2 = rxb) { UnPack(p1 + 10, p2, 6); };
                        }
                        for (int ii = 0; ii < 8; ii++)
                        {
                            chr[ii] = (char)rxb[ii];
                        }
                        sTag = new String(chr);
                    }
                    else //no valid response... send again
                    {
                        // There is one retry with the same frame and timeout; if it also fails,
                        // the row gets the tag text "Error Reading Tag".
                        Rx = App.Hart.HartSendBytesOutWithReply(packet, 4000, ref uRetCode);
                        if (uRetCode == 0 && Rx != null && Rx.Length >= 16)
                        {
                            unsafe
                            {
                                fixed (byte* p1 = Rx, p2 = rxb) { UnPack(p1 + 10, p2, 6); };
                            }
                            for (int ii = 0; ii < 8; ii++)
                            {
                                chr[ii] = (char)rxb[ii];
                            }
                            sTag = new String(chr);
                        }
                        else
                            sTag = "Error Reading Tag";
                    }

                    // Addr holds the polling address i as text, and DeviceID holds the 24-bit
                    // number from the discovery reply.
                    _items.Add(new DirFile((iInner).ToString(), sTag, i.ToString(), sUniqueID));
                    }

                    // This is outside the device check, so Index counts addresses tried, not
                    // devices found.
                    iInner++;
            }

            _selectedItem = null;

            // The dialog is disposed whether the loop finished or was stopped.
            progressDialog.Dispose();

            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            // The alert shows only when no address in the range answered the discovery.
            if (!bDevFound)
                UserDialogs.Instance.Alert("No devices found!", "Multidrop Error");

        }
        /// <summary>
        /// Expands packed 6-bit characters: every 3 source bytes hold four codes, highest bits
        /// first. NumPackedBytes / 3 groups are read, so 6 bytes give 2 groups and 8 characters.
        /// </summary>
        unsafe private void UnPack(byte* pDataStart, byte* pDataDest, byte NumPackedBytes)
        {
            byte i, j, k1, k2;
            ulong k3;
            byte[] rxb = new byte[4];

            // The first 21 destination bytes are zeroed before filling.
            for (i = 0; i < (byte)21; i++) pDataDest[i] = 0;

            k2 = (byte)(NumPackedBytes / (byte)3);

            for (i = 0; i < k2; i++)
            {
                rxb[3] = 0;

                rxb[2] = *pDataStart; pDataStart++;
                rxb[1] = *pDataStart; pDataStart++;
                rxb[0] = *pDataStart; pDataStart++;

                k3 = (ulong)(rxb[2] * 256 * 256 + rxb[1] * 256 + rxb[0]);

                // j is a byte, so it runs 3, 2, 1, 0 and then wraps to 0xff to end the loop. The
                // low 6 bits land in the group's last character, and the top 6 bits land in its
                // first.
                for (j = 3; j != 0xff; j--)
                {
                    rxb[j] = (byte)((byte)k3 & (byte)0x3f);
                    // Codes 32 to 63 keep their value, and codes 0 to 31 get 64 added. For
                    // example, code 1 becomes 65 ('A') and code 32 stays 32 (space).
                    if ((rxb[j] & 32) == 32)
                        rxb[j] &= (byte)191;
                    else
                        rxb[j] |= (byte)64;

                    k3 >>= 6;

                    // The destination index is group × 4 + j; for example, group 1 with j 2 writes
                    // index 6.
                    k1 = (byte)((i * (byte)4) + j);
                    if (k1 > 21)
                        pDataDest[21] = 0;
                    else
                        pDataDest[k1] = rxb[j];
                }
            }
        }

        /// <summary>
        /// Dropping the subscription first keeps a later back press from calling Back again after
        /// the page changes.
        /// </summary>
        private void Back()
        {
            MessagingCenter.Unsubscribe<App>(this,"BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        private void Poll()
        {
            // A tap while a poll runs is ignored, so one worker at a time fills the list.
            if (!_poll.IsCompleted)
                return;
            // The range is parsed before it is saved, so an entry that is no number from 0 to 255
            // is refused and never kept for the next activation.
            if (!byte.TryParse(PollStart, out _iStart) || !byte.TryParse(PollStop, out _iStop))
            {
                UserDialogs.Instance.Alert("Poll start and stop must be numbers from 0 to 255", "Multidrop Error");
                return;
            }
            Settings.Current.Set<string>("PollStart", PollStart);
            Settings.Current.Set<string>("PollStop", PollStop);

            // This is the same cancelable dialog as on activation, with PollCancel on tap.
            progressDialog = UserDialogs.Instance.Loading("Performing Multidrop Poll", PollCancel, "Tap to Cancel", true, null);

            Device.BeginInvokeOnMainThread(() => progressDialog.Show());
            _stop = false;
            _poll = Task.Run(() => Update());
        }

        /// <summary>
        /// Hides the dialog and stops the poll after the address being polled.
        /// </summary>
        private void PollCancel()
        {
            // The flag is read only between addresses, so a request already in flight still
            // completes before Update exits and disposes the dialog.
            _stop = true;
            UserDialogs.Instance.HideLoading();
        }
        #endregion

        #region Inner Class for Page Buttons
        /// <summary>
        /// An immutable row of display strings. All four values are fixed by the constructor, and
        /// Addr is what the Item setter saves.
        /// </summary>
        public class DirFile
        {
            private readonly string _index;
            private readonly string _tag;
            private readonly string _addr;
            private readonly string _deviceid;

            public DirFile(string index, string tag, string addr, string deviceid)
            {
                _index = index;
                _tag = tag;
                _addr = addr;
                _deviceid = deviceid;
            }

            public string Index { get { return _index; } }
            public string Tag { get { return _tag; } }
            public string Addr { get { return _addr; } }
            public string DeviceID { get { return _deviceid; } }

            public GridLength Width1
            {
                get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.1, GridUnitType.Star) : new GridLength(0.1, GridUnitType.Star); }
            }
            public GridLength Width2
            {
                get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
            }
            public GridLength Width3
            {
                get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
            }
            public GridLength Width4
            {
                get { return Device.Idiom == TargetIdiom.Phone ? new GridLength(0.30, GridUnitType.Star) : new GridLength(0.30, GridUnitType.Star); }
            }
        }
        #endregion
    }
}
