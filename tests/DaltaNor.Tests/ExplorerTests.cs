/*
 * Exercises the live list and the Device Explorer through TestApp. Start builds a home with a DD
 * library for three devices, saves the mobiLink modem in settings and can wait for the live list
 * scan. Each test then drives the screen with text commands. Console output, where dialogs print,
 * is captured in a static StringWriter that Shown reads and that Wait puts in its timeout message.
 * Explorer work runs on other threads, so checks poll with Wait or MenuShown rather than reading
 * right after a tap. Some tests skip the scan and modem to call view models, row factories and
 * status messages directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Acr.Settings;
using DaltaNor.FFcppEngine;
using DaltaNor.Stubs.FFEngine;
using Button = DaltaNor.Stubs.FFEngine.Button;
using Device = DaltaNor.Stubs.FFEngine.Device;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using DaltaNor.Views.Cells;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    /// <summary>
    /// The live list, the Device Explorer and its pages over the FF engine stand-in and the modem.
    /// </summary>
    public class ExplorerTests : IDisposable
    {
        /// <summary>
        /// The console at construction time, put back by Dispose because Start redirects it.
        /// </summary>
        readonly TextWriter _console = Console.Out;

        public void Dispose() => Console.SetOut(_console);

        /// <summary>
        /// Holds the current test's console output; each Start replaces it.
        /// </summary>
        static StringWriter _text;
        static TextWriter _out;

        /// <summary>
        /// What the console dialogs printed since the start.
        /// </summary>
        static string Shown
        {
            // Reads under a lock on the synchronized writer the console writes through, so a read
            // does not interleave with a write.
            get { lock (_out) return _text.ToString(); }
        }

        static void Wait(Func<bool> done, int ms = 8000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // On timeout the exception carries all console output so far, showing which dialog
                // appeared instead.
                if (watch.ElapsedMilliseconds > ms)
                    throw new TimeoutException(Shown);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Starts behind the licence with a DD library holding the segment's DDs and the paired mobiLink
        /// modem chosen, as after a restart; with scan, opens the live list and waits for its three devices.
        /// </summary>
        static App Start(string answers = "", bool scan = true, bool modem = true)
        {
            _out = TextWriter.Synchronized(_text = new StringWriter());
            Console.SetOut(_out);
            // An attach an earlier test's explorer started may still be waiting out its delay.
            var earlier = DeviceExplorerViewModel.Instance;
            // Waits at most 2.5 s; a timeout is swallowed and the start goes ahead.
            try { Wait(() => earlier == null || earlier.MenuVisible, 2500); } catch (TimeoutException) { }
            var app = TestApp.Start(answers, home =>
            {
                var library = Path.Combine(home, "ZenroTra", "FF", "Library");
                Directory.CreateDirectory(library);
                // The library is at revision 9.
                File.WriteAllText(Path.Combine(library, "DD Library Rev.dvm"), "ZenroTra, Ltd - DD Library Revsion\r\n9\r\n");
                foreach (var dd in new[] { "00a1b2/0102/0201", "00a1b2/0201/0101", "00c3d4/0007/0301" })
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(library, dd)));
                    // Each .ffo starts with its manufacturer and device folder names:
                    // "00a1b2/0102/0201" gives "00a1b2|0102|Maker|Model".
                    File.WriteAllText(Path.Combine(library, dd + ".ffo"), dd.Substring(0, 6) + "|" + dd.Substring(7, 4) + "|Maker|Model\n");
                }
            });
            App.strLicState = "FullNonExpiring";
            if (modem)
            {
                // Saves the first device whose name contains mobiLink as name|address.
                var found = App.Bluetooth.Service.Devices.First(d => d.Name.Contains("mobiLink"));
                Settings.Current.Set("DefaultModem", found.Name + "|" + found.Address);
            }
            if (scan)
            {
                HomePage.Instance.SetDetailPage(MenuPages.LiveList);
                // The scan is done when three devices are listed and the status starts with "Live
                // List V".
                Wait(() => LiveListViewModel.Instance.Items.Count == 3 && LiveListViewModel.Instance.Status.StartsWith("Live List V"));
            }
            return app;
        }

        static DeviceExplorerViewModel Explorer => DeviceExplorerViewModel.Instance;

        /// <summary>
        /// The row index of a tag, or -1 when it is absent; the order can change after a rescan, so
        /// tests look it up each time.
        /// </summary>
        static int Listed(string tag) => LiveListViewModel.Instance.Items.ToList().FindIndex(d => d.Tag == tag);

        /// <summary>
        /// Picks the device in the live list and waits for the explorer to show the root menu.
        /// </summary>
        static void Attach(App app, string tag = "TT-101")
        {
            TestApp.Do(app, "row " + Listed(tag));
            Wait(() => Explorer != null && Explorer.AttachedToDevice && MenuShown(app, "Available Blocks"));
        }

        static void Open(App app, string row, string menu)
        {
            TestApp.Do(app, row);
            Wait(() => MenuShown(app, menu));
        }

        /// <summary>
        /// The explorer shows the menu, its rows on the screen too: a worker thread builds the menu
        /// and sets its title before the list takes the new rows.
        /// </summary>
        static bool MenuShown(App app, string menu) => Explorer.MenuText == menu && Explorer.MenuItems.Count > 0
            && TestApp.Screen(app).Contains("row 0: " + Explorer.MenuItems[0].LabelText + " |");

        static BaseMenuItemViewModel Row(string label) => Explorer.MenuItems.Single(r => r.LabelText == label);

        [Fact]
        public void LiveListListsTheSegmentAndUpdateRescans()
        {
            var app = Start();

            var screen = TestApp.Screen(app);
            // Each row reads tag, address and device ID.
            Assert.Contains("TT-101 | 20 | 00A1B20102-TX300-00451201", screen);
            Assert.Contains("PT-102 | 21", screen);
            Assert.Contains("FV-103 | 35", screen);
            // The last button line shows Rescan FF Segment is the only action.
            Assert.Equal("[Rescan FF Segment]", screen.Split('\n').Last(l => l.StartsWith("[")).Trim());

            TestApp.Do(app, "tap Rescan FF Segment");
            // Rescan empties the list at once.
            Assert.Empty(LiveListViewModel.Instance.Items);
            // Update also connects the modem again and scans a second time.
            Thread.Sleep(1500);
            // The same three addresses come back, in any order.
            Wait(() => LiveListViewModel.Instance.Items.Select(d => d.Address).OrderBy(a => a).SequenceEqual(new[] { "20", "21", "35" }));
        }

        [Fact]
        public void LiveListWithoutAModemReportsTheBluetoothFailure()
        {
            Start(scan: false, modem: false);
            // A modem other than the found mobiLink, so connecting fails.
            Settings.Current.Set("DefaultModem", "mobiLink99999|00:00:00:00:99:99");

            HomePage.Instance.SetDetailPage(MenuPages.LiveList);

            Wait(() => LiveListViewModel.Instance.Status == "Error connecting to mobiLink via Bluetooth");
            Assert.Empty(LiveListViewModel.Instance.Items);
            Assert.Contains("Make sure mobiLink is turned on", Shown);
        }

        [Fact]
        public void LiveListBitmapVerifiesTheListedAddresses()
        {
            Start();
            var engine = DependencyService.Get<IFFcppEngine>();
            // 32 bytes cover addresses 0 to 255, eight per byte with the highest bit first. Byte 2
            // covers 16–23, so 0x0C sets 20 and 21; 0x10 in byte 4 is 35.
            var bits = new sbyte[32];
            bits[2] = 0x0C;         // 20, 21
            bits[4] = 0x10;         // 35
            // Sends the bytes, joined by x, as a live list status.
            void Report() => MessagingCenter.Send(engine, "FFcitStatusMessage", (int)StatusTypes.LiveListStatus + "|" + string.Join("x", bits));

            Report();
            // Bits matching exactly the listed 20, 21 and 35 verify the list.
            Assert.Equal("Live List Verified", LiveListViewModel.Instance.Status);

            bits[0] = unchecked((sbyte)0x80);    // address 0 answers too
            Report();
            // An address answering without being listed makes the list Old.
            Assert.Equal("Live List Old", LiveListViewModel.Instance.Status);

            bits[0] = 0;
            bits[2] = unchecked((sbyte)0x88);   // 21 listed but silent; 16 is never checked
            Report();
            Assert.Equal("Live List Old", LiveListViewModel.Instance.Status);
        }

        [Fact]
        public void DetailsSaveAssignsAddressAndTag()
        {
            var app = Start();
            TestApp.Do(app, "row " + Listed("PT-102") + " tap Details");
            var screen = TestApp.Screen(app);
            Assert.Contains("Address = 21", screen);
            Assert.Contains("Tag = PT-102", screen);
            Assert.Contains("DeviceID = 00A1B20201-PX200-00452207", screen);

            // Moves PT-102 from 21 to 24 under a new tag.
            TestApp.Do(app, "type Address 24", "type Tag PT-202", "tap Save");

            Assert.Equal(MenuPages.LiveList, HomePage.Instance.SelectedPage);
            // Still three devices: PT-102's entry is replaced, not added.
            Wait(() => LiveListViewModel.Instance.Items.Any(d => d.Tag == "PT-202" && d.Address == "24") && LiveListViewModel.Instance.Items.Count == 3);
            Assert.DoesNotContain(LiveListViewModel.Instance.Items, d => d.Address == "21");
        }

        [Fact]
        public void ExplorerAttachesAndBrowsesTheBlocks()
        {
            var app = Start();
            Attach(app);

            var screen = TestApp.Screen(app);
            Assert.Contains("Model: TX300 Temperature", screen);
            Assert.Contains("DD: 00a1b2/0102/0201", screen);
            Assert.Contains("Tag: TT-101", screen);
            // Each block row has a label, a button for the block and a help button.
            Assert.Contains("row 0: Resource Block | [Resource Block] | [?]", screen);
            Assert.Contains("row 1: Transducer Block | [Transducer Block] | [?]", screen);
            Assert.Equal("00A1B20102-TX300-00451201", Explorer.DeviceID);

            Open(app, "row 1 tap Transducer Block", "Transducer Block");
            Assert.Contains("[Range Setup]", TestApp.Screen(app));
            // Row 5 of the Transducer Block is the Range Setup menu button.
            Open(app, "row 5 tap Range Setup", "Range Setup");
            Assert.Equal(new[] { "Damping", "Sensor Wires", "Trim Point" }, Explorer.MenuItems.Select(r => r.LabelText));

            // Both the on-screen Back and the hardware back go up one menu; at the root, Back is
            // hidden.
            TestApp.Do(app, "tap Back");
            Wait(() => Explorer.MenuText == "Transducer Block");
            TestApp.Do(app, "back");
            Wait(() => MenuShown(app, "Available Blocks"));
            Assert.False(Explorer.BackVisible);

            Open(app, "row 0 tap Resource Block", "Resource Block");
            // Block List in the menu jumps straight to the root.
            TestApp.Do(app, "menu", "tap Block List");
            Wait(() => Explorer.MenuText == "Available Blocks");
        }

        [Fact]
        public void ExplorerEditsStageCommitAndCancel()
        {
            var app = Start();
            Attach(app);
            Open(app, "row 1 tap Transducer Block", "Transducer Block");

            // Row 1 is Damping. An in-range value is staged and turns on Save and Cancel.
            TestApp.Do(app, "row 1 type 2.5");
            Wait(() => Explorer.CommitCancelEnabled);
            Assert.Equal("2.5", Row("Damping").Value);
            Assert.True(Row("Damping").HasChanged);

            // 99 is refused with Value out of Range, and the staged 2.5 stays.
            TestApp.Do(app, "row 1 type 99");
            Wait(() => Shown.Contains("Value out of Range"));
            Assert.Equal("2.5", Row("Damping").Value);

            // Primary Value in row 0 is refused before any value is taken.
            TestApp.Do(app, "row 0 type 30");
            Assert.Contains("Pre Edit Failed", Shown);
            Assert.Equal("21.5", Row("Primary Value").Value);

            // Tapping Simulate's Off button stages Val 1; after Save the button reads On.
            TestApp.Do(app, "row 3 tap Off");
            Assert.Equal(1u, Row("Simulate").Val);

            TestApp.Do(app, "tap Save");
            Wait(() => !Explorer.CommitCancelEnabled);
            Assert.Equal("2.5", Row("Damping").Value);
            Assert.False(Row("Damping").HasChanged);
            Assert.Contains("[On]", TestApp.Screen(app));

            Open(app, "tap Back", "Available Blocks");
            Open(app, "row 0 tap Resource Block", "Resource Block");

            // Tapping Unlocked, then the row, stages Write Lock 2, shown as Locked.
            TestApp.Do(app, "row 1 tap Unlocked", "row 1");
            Wait(() => Row("Write Lock").Val == 2);
            Assert.Contains("[Locked]", TestApp.Screen(app));

            // The bit enum button shows 0x0005 and opens a dialog of Features bits. Turning row 1
            // on adds 2, so 5 | 2 gives 7.
            TestApp.Do(app, "row 2 tap 0x0005");
            Assert.Contains("Features", TestApp.Screen(app));
            TestApp.Do(app, "row 1 type on", "tap OK");
            Wait(() => Row("Features").Val == 7);

            TestApp.Do(app, "row 3 type 7/4/2025 MON 9:15");
            // The date is normalised: the weekday comes from the date (4 July 2025 is a Friday),
            // the hour is padded and seconds are added.
            Wait(() => Row("Install Date").Value == "7/4/2025 FRI 09:15:00");

            // Cancel drops every staged change and shows the device's values again.
            TestApp.Do(app, "tap Cancel");
            Wait(() => !Explorer.CommitCancelEnabled);
            Assert.Equal(1u, Row("Write Lock").Val);
            Assert.Equal(5u, Row("Features").Val);
            Assert.Equal("3/15/2024 FRI 10:30:00", Row("Install Date").Value);
            Assert.DoesNotContain(Explorer.MenuItems, r => r.HasChanged);
        }

        [Fact]
        public void MethodRunsThroughItsDialogsToTheEnd()
        {
            var app = Start();
            Attach(app);
            Open(app, "row 1 tap Transducer Block", "Transducer Block");

            TestApp.Do(app, "row 6 tap Sensor Trim");
            Wait(() => TestApp.Screen(app).Contains("== MethodPage =="));
            var screen = TestApp.Screen(app);
            Assert.Contains("Sensor Trim", screen);
            Assert.Contains("Put the sensor at a known, stable temperature.", screen);

            TestApp.Do(app, "tap Next");
            // A Range Setup dialog with Continue and Abort opens inside the method.
            Wait(() => TestApp.Screen(app).Contains("[Continue]"));
            screen = TestApp.Screen(app);
            Assert.Contains("Range Setup", screen);
            Assert.Contains("[Abort]", screen);

            TestApp.Do(app, "tap Continue");
            Wait(() => TestApp.Screen(app).Contains("Enter the applied temperature."));
            Assert.Equal("Method execution in progress...", MenuDialogViewModel.Instance.StatusText);

            // The typed value and the bit reach the device: once the method ends, Trim Point is
            // 25.25 and Simulate is 1.
            TestApp.Do(app, "row 0 type 25.25", "tap Next");
            Wait(() => TestApp.Screen(app).Contains("Set the simulation jumper."));
            TestApp.Do(app, "row 0 tap Off", "tap Next");
            Wait(() => TestApp.Screen(app).Contains("Sensor trim done."));
            TestApp.Do(app, "tap Next");
            Wait(() => HomePage.Instance.SelectedPage == MenuPages.DeviceExplorer && MenuShown(app, "Transducer Block"));
            Wait(() => Row("Trim Point").Value == "25.25" && Row("Simulate").Val == 1);

            TestApp.Do(app, "row 6 tap Sensor Trim");
            Wait(() => TestApp.Screen(app).Contains("Put the sensor"));
            // Undo on the first step aborts the method, which still ends through two Next steps
            // back in the explorer.
            TestApp.Do(app, "tap Undo");
            Wait(() => TestApp.Screen(app).Contains("Aborting Method"));
            TestApp.Do(app, "tap Next");
            Wait(() => TestApp.Screen(app).Contains("Press OK to exit Method."));
            TestApp.Do(app, "tap Next");
            Wait(() => HomePage.Instance.SelectedPage == MenuPages.DeviceExplorer);
        }

        [Fact]
        public void ItemHelpShowsTheRowsHelpAndReturns()
        {
            var app = Start();
            Attach(app);
            Open(app, "row 1 tap Transducer Block", "Transducer Block");

            // The ? on Damping opens its help page.
            TestApp.Do(app, "row 1 tap ?");

            Assert.Equal(MenuPages.ItemHelp, HomePage.Instance.SelectedPage);
            var screen = TestApp.Screen(app);
            Assert.Contains("Damping", screen);
            Assert.Contains("Time constant of the output filter.", screen);
            TestApp.Do(app, "tap Return");
            Assert.Equal(MenuPages.DeviceExplorer, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void BlockStatusListsEachBlock()
        {
            var app = Start();
            Attach(app, "PT-102");

            TestApp.Do(app, "tap Device Status");

            Assert.Equal(MenuPages.BlockStatus, HomePage.Instance.SelectedPage);
            var screen = TestApp.Screen(app);
            // Rows read block index, name and mode.
            Assert.Contains("00 | Resource Block | Auto", screen);
            Assert.Contains("01 | Transducer Block | Man", screen);
            TestApp.Do(app, "back");
            Assert.Equal(MenuPages.DeviceExplorer, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void CommunicationErrorOffersRetryWhichAttachesAgain()
        {
            // "Retry" answers the communications error dialog.
            var app = Start("Retry\n");
            Attach(app);
            // The attached device moves to another address, so it no longer answers at the old one.
            TestApp.Do(app, "menu", "tap Locate wireless", "row " + Listed("TT-101") + " tap Details", "type Address 40", "tap Save");
            Wait(() => LiveListViewModel.Instance.Items.Any(d => d.Address == "40"));
            TestApp.Do(app, "menu", "tap Status");
            Open(app, "row 1 tap Transducer Block", "Transducer Block");

            // Saving to the old address fails.
            TestApp.Do(app, "row 1 type 3", "tap Save");

            Wait(() => Shown.Contains("Communications Error"));
            // Retry attaches again at 40 and returns to the root menu, with the unsaved edit
            // dropped.
            Wait(() => App.FF.DeviceAddr == "40" && Explorer.MenuText == "Available Blocks" && !Explorer.CommitCancelEnabled);
            Assert.True(Explorer.AttachedToDevice);
        }

        [Fact]
        public void DetachClearsTheExplorerAndALostLinkDropsIt()
        {
            var app = Start();
            Attach(app);

            Explorer.DetachFromDevice();

            Assert.False(Explorer.AttachedToDevice);
            Assert.Empty(Explorer.MenuItems);
            Assert.Equal("Tag: ", Explorer.Tag);
            // Detaching also clears the connection state.
            Assert.False(App.ConnectionState);

            TestApp.Do(app, "menu", "tap Locate wireless");
            Attach(app, "FV-103");
            Assert.Equal("Tag: FV-103", Explorer.Tag);
            // Losing the Bluetooth link clears the menu control and returns to the Bluetooth
            // devices page.
            App.Bluetooth.Service.Disconnect();

            Assert.Null(DeviceExplorerViewModel.MenuControl);
            Assert.Equal(MenuPages.BluetoothDevices, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void RowKindFollowsItemTypeStyleAndFormat()
        {
            Start(scan: false, modem: false);
            // Kind builds a row view model for an item with no page and reports its class.
            Type Kind(IMenuItem item) => BaseMenuItemViewModel.CreateMenuItem(item, null).GetType();
            Var V(string type) => new Var { Type = type, Label = type };

            Assert.Equal(typeof(EditTextItemViewModel), Kind(V("float")));
            Assert.Equal(typeof(EditTextItemViewModel), Kind(V("int")));
            Assert.Equal(typeof(EditTextItemViewModel), Kind(V("string")));
            Assert.Equal(typeof(DateTimeItemViewModel), Kind(V("date")));
            Assert.Equal(typeof(PickerItemViewModel), Kind(V("enum")));
            Assert.Equal(typeof(BitEnumItemViewModel), Kind(V("bitenum")));
            Assert.Equal(typeof(BitItemViewModel), Kind(V("bit")));
            foreach (var type in new[] { ItemType.Menu, ItemType.EditDisplay, ItemType.Method })
                Assert.Equal(typeof(ButtonItemViewModel), Kind(new Button(1, type, "b")));
            // Command buttons have no row kind, so creating one throws.
            Assert.Throws<Exception>(() => Kind(new Button(1, ItemType.Command, "b")));
        }

        [Fact]
        public void EditReturnCodesAreReportedOrRefused()
        {
            Start(scan: false, modem: false);
            var row = new EditTextItemViewModel(new Var { Type = "float" }, null);

            Assert.Equal(0, row.CheckPostEdit(0));
            // Each code comes back unchanged: 11 prints Value out of Range, 10 prints nothing, 13
            // prints Post Edit Action Not Found, and 14 throws.
            Assert.Equal(11, row.CheckPostEdit(11, false));
            Assert.Contains("Value out of Range", Shown);
            Assert.Equal(12, row.CheckPostEdit(12));
            Assert.Equal(10, row.CheckPostEdit(10, false));
            Assert.DoesNotContain("Post Edit Failed", Shown);
            Assert.Equal(13, row.CheckPostEdit(13));
            Assert.Contains("Post Edit Action Not Found", Shown);
            Assert.Throws<Exception>(() => row.CheckPostEdit(14));

            // On the pre-edit check, 10 prints Pre Edit Failed and 11 throws.
            Assert.Equal(10, row.CheckPreEdit(10));
            Assert.Contains("Pre Edit Failed", Shown);
            Assert.Throws<Exception>(() => row.CheckPreEdit(11));
        }

        [Fact]
        public void DateCodePacksMonthDayAndYear()
        {
            Start(scan: false, modem: false);
            // A device at address 20 with one block holding a date var and a float var, wrapped in
            // a screen menu on a page model so edits reach the engine.
            var device = new Device { Address = 20, Blocks = new List<Block> { new Block { Vars = new List<Var> { new Var { Id = 7, Type = "date", Label = "When", Stored = "3/15/2024 FRI 10:30:00" }, new Var { Id = 8, Type = "float", Label = "Gain", Stored = "1" } } } } };
            var date = device.Blocks[0].Vars[0];
            var gain = device.Blocks[0].Vars[1];
            var page = new MenuDialogViewModel { CurrentMenu = new ScreenMenu(new MenuControl((FFEngine)DependencyService.Get<IFFcppEngine>(), device, false), 1, "m", new IMenuItem[] { date, gain }) };
            // Sets IsFocused the way a renderer does, which fires the focus and unfocus handlers.
            void Focus(Entry entry, bool focused) => ((IVisualElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
            void Type(string text)
            {
                // Each Type builds a fresh date cell, whose entry is the layout's second child.
                var entry = (Entry)((StackLayout)new DateTimeItemCell { BindingContext = new DateTimeItemViewModel(date, page) }.View).Children[1];
                Focus(entry, true);
                entry.Text = text;
                Focus(entry, false);
            }

            // A field left unchanged closes its edit, so the next focus asks the device again.
            var fields = new (ViewCell Cell, Var Item)[] { (new DateTimeItemCell { BindingContext = new DateTimeItemViewModel(date, page) }, date), (new EditTextItemCell { BindingContext = new EditTextItemViewModel(gain, page) }, gain) };
            foreach (var (cell, item) in fields)
            {
                var entry = (Entry)((StackLayout)cell.View).Children[1];
                Focus(entry, true);
                Focus(entry, false);
                item.Ro = true;
                Focus(entry, true);
                item.Ro = false;
            }
            // Split gives one more part than there are matches, so three parts means Pre Edit
            // Failed was printed twice across both fields.
            Assert.Equal(3, Shown.Split("Pre Edit Failed").Length);

            // A lower-case weekday is accepted and upper-cased, and 8:05 becomes 08:05:00.
            Type("2/29/2024 thu 8:05");
            Wait(() => date.Pending == "2/29/2024 THU 08:05:00");
            Type("12/31/1999 SUN 23:59:58");
            // The weekday is recomputed from the date: 31 Dec 1999 is a Friday, so SUN becomes
            // FRI.
            Wait(() => date.Pending == "12/31/1999 FRI 23:59:58");

            // 30 February does not exist.
            Type("2/30/2024 FRI 08:05");
            Wait(() => Shown.Contains("Improper format"));
            // A dash in the time is the wrong delimiter.
            Type("2/28/2024 WED 08-05");
            Wait(() => Shown.Contains("Invalid Delimiter"));
            Type("2/28/2024 XYZ 08:05");
            Assert.Contains("Invalid day of the week", Shown);
            // A part that is no number in its range is refused with an alert.
            Type("2/99999/2024 WED 08:05");
            // Improper format was printed twice in all, and the refused inputs leave the last
            // accepted value pending.
            Assert.Equal(3, Shown.Split("Improper format").Length);
            Assert.Equal("12/31/1999 FRI 23:59:58", date.Pending);
        }

        [Fact]
        public void StatusMessagesReachTheirHandlers()
        {
            var app = Start(scan: false, modem: false);
            var engine = DependencyService.Get<IFFcppEngine>();
            void Report(StatusTypes type, string body) => MessagingCenter.Send(engine, "FFcitStatusMessage", (int)type + "|" + body);

            // The name is trimmed before it is stored.
            Report(StatusTypes.Name, " LT-7 ");
            Report(StatusTypes.NameDD, "00a1b2/0102/0201");
            Report(StatusTypes.NameDevice, "TX300");
            // Only the part before the bar is kept as the device ID.
            Report(StatusTypes.DeviceId, "ID|7");
            Assert.Equal("LT-7", App.FF.Tag);
            Assert.Equal("00a1b2/0102/0201", App.FF.DD);
            Assert.Equal("TX300", App.FF.DeviceName);
            Assert.Equal("ID", App.FF.DeviceId);

            // A block status listing opens the block status page, numbering blocks from 00.
            Report(StatusTypes.BlockStatusStart, "");
            Report(StatusTypes.BlockStatusData, "BLK>AI 1,STS>OOS");
            Report(StatusTypes.BlockStatusEnd, "");
            Assert.Equal(MenuPages.BlockStatus, HomePage.Instance.SelectedPage);
            Assert.Contains("00 | AI 1 | OOS", TestApp.Screen(app));
        }
    }
}
