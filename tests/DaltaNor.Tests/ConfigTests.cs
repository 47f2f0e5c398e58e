/*
 * End-to-end xUnit tests that drive the app through TestApp with scripted console answers, a stub
 * cloud server and a simulated engine, then check files written under the test home and text the
 * app printed. Start boots the app, attaches PT-102, opens the configuration list, hooks a counter
 * on the list's BackVisible raises and redirects the console into a shared capture. Save drives
 * the Document page and waits for the completion message. List waits for a fresh row rebuild by
 * comparing that counter with the count already consumed. The capture and the counters are static,
 * so Start must run before Save, List, Until or Shown in each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Acr.Settings;
using DaltaNor.FFcppEngine;
using DaltaNor.Stubs.Cloud;
using DaltaNor.TextResources;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    /// <summary>
    /// xUnit creates one instance per test and calls Dispose after it, so each test gets back the
    /// Console.Out that was current when the instance was built.
    /// </summary>
    public class ConfigTests : IDisposable
    {
        // The simulated segment's PT-102 (stubs/FFEngine/segment.json).
        const string DD = "00a1b2/0201/0101";
        /// <summary>
        /// Written as the second .dc line and sent to the cloud; the write-back test swaps it for
        /// another ID to make the device check fail.
        /// </summary>
        const string DeviceId = "00A1B20201-PX200-00452207";

        /// <summary>
        /// _out holds the captured text; _console is the synchronized writer over it and also the
        /// lock object that Shown and Clear share.
        /// </summary>
        static StringWriter _out;
        static TextWriter _console;
        /// <summary>
        /// _updates counts BackVisible raises on the list view model; _seen is the count List last
        /// consumed. Start resets both.
        /// </summary>
        static int _updates, _seen;
        /// <summary>
        /// Read at construction, before Start redirects the console, so Dispose can undo that
        /// redirect.
        /// </summary>
        readonly TextWriter _before = Console.Out;

        public void Dispose() => Console.SetOut(_before);

        /// <summary>
        /// What the console dialogs and the viewer printed (the app writes from several threads).
        /// </summary>
        static string Shown
        {
            // Shown and Clear both lock _console, so a read never overlaps a clear of the buffer.
            get { lock (_console) return _out.ToString(); }
        }

        static void Clear()
        {
            // Clears the StringBuilder behind the writer directly, so the next Shown holds only
            // output written after this point.
            lock (_console)
                _out.GetStringBuilder().Clear();
        }

        /// <summary>
        /// Starts behind the licence with PT-102 of the simulated segment attached over the mobiLink
        /// modem, the console captured: picked in the live list as a user does, or quickly through
        /// the engine as the explorer attaches.
        /// </summary>
        static App Start(string answers = "", bool cloud = false, bool liveList = false)
        {
            _console = TextWriter.Synchronized(_out = new StringWriter());
            // An attach an earlier test's explorer started may still be waiting out its delay.
            var earlier = DeviceExplorerViewModel.Instance;
            // Waits at most 2.5 s for that explorer to show its menu; the wait ends at once when
            // no explorer exists, and a timeout does not fail the test.
            var clock = Stopwatch.StartNew();
            while (earlier != null && !earlier.MenuVisible && clock.ElapsedMilliseconds < 2500)
                Thread.Sleep(20);
            // The callback seeds the library under the test home before the app starts. DD holds
            // slashes, so its leading segments become subdirectories and the .ffo file lands at
            // the full DD path.
            var app = TestApp.Start(answers, home =>
            {
                var library = Path.Combine(home, "ZenroTra", "FF", "Library");
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(library, DD)));
                File.WriteAllText(Path.Combine(library, "DD Library Rev.dvm"), "ZenroTra, Ltd - DD Library Revsion\r\n9\r\n");
                File.WriteAllText(Path.Combine(library, DD + ".ffo"), "");
            });
            // Sets the licence state directly so the app runs as fully licensed.
            App.strLicState = "FullNonExpiring";
            App.Bluetooth.Service.DoDiscovery();
            // First throws if discovery found no device whose name contains mobiLink, so a start
            // without the modem fails here.
            var modem = App.Bluetooth.Service.Devices.First(d => d.Name.Contains("mobiLink"));
            if (liveList)
            {
                // The default modem is stored as name and address joined by '|', which the live
                // list uses to connect.
                Settings.Current.Set("DefaultModem", modem.Name + "|" + modem.Address);
                HomePage.Instance.SetDetailPage(MenuPages.LiveList);
                Until(() => LiveListViewModel.Instance.Items.Any(d => d.Tag == "PT-102"));
                // Taps the row index of PT-102; the Until above guarantees the row exists, so
                // FindIndex never returns -1 here.
                TestApp.Do(app, "row " + LiveListViewModel.Instance.Items.ToList().FindIndex(d => d.Tag == "PT-102"));
                // The null-conditional covers the moment before the explorer instance exists.
                Until(() => DeviceExplorerViewModel.Instance?.AttachedToDevice == true);
            }
            else
            {
                // The direct path connects the modem and brings up the engine itself instead of
                // going through the live list.
                Settings.Current.Set("StartUp", "0");
                Assert.True(App.Bluetooth.Service.Connect(modem));
                var engine = DependencyService.Get<IFFcppEngine>();
                engine.SetStoragePath(TestApp.Home + "/ZenroTra/FF/Library");
                // The identity read must return 0, or the test fails before any page opens.
                Assert.Equal(0, engine.Initialize(0).DeviceIdentity(21));
                DeviceExplorerViewModel.MenuControl = engine.InitializeMenu(0);
                // Marks the app connected, as the live-list path does once the explorer attaches.
                App.ConnectionState = true;
            }
            HomePage.Instance.SetDetailPage(MenuPages.ConfigList);
            // Reset after the list opens, so later List calls count raises from this start only.
            _updates = _seen = 0;
            // Raised from other threads, so the counter uses Interlocked.
            ConfigListViewModel.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "BackVisible")
                    Interlocked.Increment(ref _updates);
            };
            if (cloud)
            {
                // Account 1001 with password pw; the settings below make the app log in with it
                // and enable the cloud.
                CloudServer.AddAccount("1001", "pw", "ann@example.com");
                Settings.Current.Set("Cloud", (byte)1);
                Settings.Current.Set("LicenseID", "1001");
                Settings.Current.Set("Password", "pw");
            }
            // Clear and then redirect, so Shown starts empty for the test body.
            Clear();
            Console.SetOut(_console);
            return app;
        }

        /// <summary>
        /// Saves the device's configuration from the Document page; returns the record's base path.
        /// </summary>
        static string Save(App app, string notes = "first")
        {
            // Clearing first keeps the wait below from matching an earlier save's completion
            // message.
            Clear();
            HomePage.Instance.SetDetailPage(MenuPages.Document);
            // Scripted input: technician, notes, then the Save button.
            TestApp.Do(app, "type Tech Jo", "type Notes " + notes, "tap Save");
            Until(() => Shown.Contains(TextResource.Configuration_SaveCompID));
            // FileLocation is relative to the home; the result is a base path without extension,
            // to which callers append .txt, .pdf or .dc.
            return TestApp.Home + DocumentViewModel.Instance.FileLocation;
        }

        /// <summary>
        /// The index gets one JSON record per saved configuration; the delete test shows it is
        /// removed once no record is left.
        /// </summary>
        static string Index => Path.Combine(TestApp.Home, "ZenroTra", "ConfigurationDataFF.txt");

        /// <summary>
        /// Polls every 20 ms and fails after 5 s with the captured output in the message.
        /// </summary>
        static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "timed out; output:\n" + Shown);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Opens the configuration list and waits for its rows.
        /// </summary>
        static ConfigListViewModel.DirFile[] List(int count, bool open = true)
        {
            // Pass open false to wait for a rebuild the caller already triggered, such as after a
            // Manage command, without navigating again.
            if (open)
                HomePage.Instance.SetDetailPage(MenuPages.ConfigList);
            // A rebuild of the rows ends by raising BackVisible, or with the "not available" alert.
            Until(() => _updates > _seen || count == 0 && Shown.Contains(TextResource.ConfigListPage_NoConfigsID));
            // Consumes all raises so far; with _updates at 3 and _seen at 2 the wait ends and
            // _seen becomes 3, so the next call waits for a fourth raise.
            _seen = _updates;
            Assert.True(count == ConfigListViewModel.Instance.Items.Count, "rows: " + ConfigListViewModel.Instance.Items.Count + "; output:\n" + Shown);
            return ConfigListViewModel.Instance.Items.ToArray();
        }

        /// <summary>
        /// A configuration record in the account with its .txt, .pdf and .dc; returns its config_id.
        /// </summary>
        static string CloudRecord(string id, string pw, string tag)
        {
            // The record name is the tag plus a fixed timestamp suffix; its three files are
            // written to an upload folder under the home first.
            string name = tag + "_20240131_142233", dir = Path.Combine(TestApp.Home, "upload");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".txt"), "Configuration");
            File.WriteAllText(Path.Combine(dir, name + ".pdf"), "%PDF-1.4");
            // The .dc starts with DD, the device ID and the tag, then one parameter row as
            // id~block~variable~value.
            File.WriteAllLines(Path.Combine(dir, name + ".dc"), new[] { DD, DeviceId, tag, "2002~Transducer Block~Damping~0.5" });
            // AddFile answers with JSON whose config_id the uploads below attach each file to.
            var configId = (string)JObject.Parse(CloudServer.AddFile(id, pw, tag, "PX200 Pressure", DeviceId, name, "", "2024-01-31", " ", " ", 1))["config_id"];
            foreach (var ext in new[] { ".txt", ".pdf", ".dc" })
                Assert.True(CloudServer.SendFile(id, pw, Path.Combine(dir, name + ext), configId, 1));
            return configId;
        }

        /// <summary>
        /// A local record of PT-102 (saved with the cloud off) beside the cloud-only record LT5.
        /// </summary>
        static string LocalAndCloudRecords(App app)
        {
            // Saving with the cloud off keeps PT-102 local only; the cloud is turned on again
            // before LT5 is added to the account alone.
            Settings.Current.Set("Cloud", (byte)0);
            var file = Save(app);
            Settings.Current.Set("Cloud", (byte)1);
            CloudRecord("1001", "pw", "LT5");
            return file;
        }

        [Fact]
        public void SaveWritesTheRecordDcPdfAndIndex()
        {
            // Uses the live-list path, so the record's fields come from a device picked as a user
            // does.
            var app = Start(liveList: true);

            var file = Save(app);

            var txt = File.ReadAllLines(file + ".txt");
            Assert.Equal(new[] { "Configuration", "File: " + file, "Tag: PT-102", "Model: PX200 Pressure", "Device ID: " + DeviceId, "DD: " + DD }, txt.Take(6));
            // The time line is in 12-hour form with AM or PM.
            Assert.Matches(@"^Time: (0[1-9]|1[0-2]):\d\d:\d\d [AP]M$", txt[7]);
            Assert.Equal(new[] { "Technician: Jo", "Notes: first", "Block,Variable,Value,Units", "Resource Block,Tag Description,Drum pressure," }, txt.Skip(8).Take(4));
            Assert.Contains("Transducer Block,Damping,0.5,s", txt);
            var dc = File.ReadAllLines(file + ".dc");
            // The .dc begins with DD, device ID and tag, then rows as id~block~variable~value.
            Assert.Equal(new[] { DD, DeviceId, "PT-102", "1001~Resource Block~Tag Description~Drum pressure" }, dc.Take(4));
            Assert.Contains("2002~Transducer Block~Damping~0.5", dc);
            // No parameter row with id 1005 is written to the .dc.
            Assert.DoesNotContain(dc, line => line.StartsWith("1005~"));
            Assert.StartsWith("%PDF", File.ReadAllText(file + ".pdf"));
            // each block's heading comes before its first row, which is drawn too
            Assert.Contains("Block: Resource Block Tag Description Drum pressure", CalCheckTests.PdfText(file + ".pdf"));
            // No pdfinput.txt is left beside the record after the PDF is built.
            Assert.False(File.Exists(file + "pdfinput.txt"));
            // With one save the index holds a single JSON object, so it parses as one JObject.
            var record = JObject.Parse(File.ReadAllText(Index));
            Assert.Equal(("PT-102", "PX200 Pressure", file), ((string)record["tag"], (string)record["model"], (string)record["filename"]));
            // The viewer prints "[pdf]" with the path it opens.
            Assert.Contains("[pdf] " + file + ".pdf", Shown);
        }

        /// <summary>
        /// The DD language setting selects the font embedded in the PDF; #20 is the PDF name escape
        /// for a space.
        /// </summary>
        [Theory]
        [InlineData(8, "Roboto#20Light")]
        [InlineData(9, "Droid#20Sans#20Fallback")]
        public void SaveEmbedsTheFontOfTheDDLanguage(byte language, string font)
        {
            var app = Start();
            Settings.Current.Set("DDLanguage", language);

            var file = Save(app);

            // An embedded subset font's name follows a tag and '+', so the check looks for "+" and
            // the font name.
            Assert.Contains("+" + font, File.ReadAllText(file + ".pdf"));
        }

        [Fact]
        public void SavingOverAnEarlierFileLeavesNoOldTail()
        {
            // The "yes" answers the overwrite confirmation asked when saving onto the same file.
            var app = Start("yes\n");
            var file = Save(app);
            // Extra tail lines that a rewrite shorter than the old file would leave behind if the
            // file were not truncated.
            File.AppendAllText(file + ".dc", "9999~Old Block~Old~1\n");
            File.AppendAllText(file + ".txt", "Old Block,Old,1,\n");

            Clear();
            HomePage.Instance.SetDetailPage(MenuPages.Document);
            // Types the earlier record's location, relative to the home, so the second save
            // targets the same base path.
            TestApp.Do(app, "type FileLocation " + file.Substring(TestApp.Home.Length), "type Notes second", "tap Save");
            Until(() => Shown.Contains(TextResource.Configuration_SaveCompID));

            Assert.Contains("[confirm] " + TextResource.FileOverwriteID, Shown);
            Assert.DoesNotContain("Old", File.ReadAllText(file + ".dc"));
            Assert.DoesNotContain("Old", File.ReadAllText(file + ".txt"));
            var rows = List(1);
            // One row remains, local only, carrying the second save's notes.
            Assert.Equal((true, false, "second"), (rows[0].Local, rows[0].Cloud, rows[0].Notes));
            Clear();
            TestApp.Do(app, "row 0", "tap View");
            Assert.Contains("[pdf] " + file + ".pdf", Shown);
        }

        [Fact]
        public void SaveWithTheCloudUploadsTheRecordUnderItsShortName()
        {
            var app = Start(cloud: true);

            var file = Save(app);

            var cloud = JArray.Parse(CloudServer.GetFileList("1001", "pw", "1001", 1));
            // The cloud stores the record under its file name without the directory.
            Assert.Equal(Path.GetFileName(file), (string)cloud[0]["file_name"]);
            Assert.Equal(JObject.Parse("{'txt':true,'pdf':true,'dc':true,'jpg':false,'png':false}"), cloud[0]["file_types"]);
            Assert.True(File.Exists(file + ".dc"));
        }

        [Fact]
        public void SaveWithoutFullRightsKeepsTheLocalRecord()
        {
            var app = Start(cloud: true);
            // Re-adds account 1001 without a subscription, so the app's cloud save is refused.
            CloudServer.AddAccount("1001", "pw", "ann@example.com", subscribed: false);
            // Even with local copies turned off, a refused cloud save still keeps the record
            // locally and indexes it.
            Settings.Current.Set("CopyLocal", (byte)0);

            var file = Save(app);

            Assert.Contains("Cloud not available, local save only", Shown);
            Assert.Equal("[]", CloudServer.GetFileList("1001", "pw", "1001", 1));
            Assert.True(File.Exists(file + ".pdf"));
            Assert.Contains(Path.GetFileName(file), File.ReadAllText(Index));
        }

        [Fact]
        public void ListMergesLocalAndCloudRowsByNameWithTheGroupsRecords()
        {
            var app = Start(cloud: true);
            CloudServer.AddAccount("1002", "pw2", "bo@example.com");
            // Builds a group: 1001 requests it and invites 1002, who accepts, so the list also
            // shows 1002's records.
            CloudServer.RequestGroupMembership("1001", "pw", "ann@example.com", "Plant", "yes");
            CloudServer.InviteMembership("1001", "pw", "bo@example.com");
            CloudServer.AcceptMembership("1002", "pw2", "1", "yes");
            CloudRecord("1002", "pw2", "FT7");
            var file = Save(app);

            var rows = List(2);

            // FT7 belongs to the other member and has no local files, so it shows as a cloud-only
            // row with its cloud date.
            Assert.Equal(("FT7", false, true, "2024-01-31"), (rows[0].Tag, rows[0].Local, rows[0].Cloud, rows[0].Date));
            // PT-102 was saved with the cloud on, so its local and cloud rows merge into one by
            // file name.
            Assert.Equal(("PT-102", true, true, Path.GetFileName(file)), (rows[1].Tag, rows[1].Local, rows[1].Cloud, rows[1].FileName));
        }

        [Fact]
        public void ListWithAWrongPasswordShowsTheLocalRecordsOnly()
        {
            var app = Start(cloud: true);
            LocalAndCloudRecords(app);
            // With a wrong password the login fails and the list falls back to local records.
            Settings.Current.Set("Password", "wrong");

            var rows = List(1);

            Assert.Equal(("PT-102", true, false), (rows[0].Tag, rows[0].Local, rows[0].Cloud));
            Assert.Contains("User Cloud Login Failed", Shown);
        }

        [Fact]
        public void ShowDownloadsACloudPdfFirstAndOpensALocalOne()
        {
            var app = Start(cloud: true);
            var file = LocalAndCloudRecords(app);
            var rows = List(2);
            Assert.Equal("LT5", rows[0].Tag);
            Clear();

            // A cloud-only row is downloaded first: the PDF is kept under ZenroTra by its record
            // name, and the viewer opens DeviceConfig.pdf.
            TestApp.Do(app, "row 0", "tap View");
            Until(() => Shown.Contains("[pdf] "));
            Assert.Contains("[pdf] " + TestApp.Home + "/ZenroTra/DeviceConfig.pdf", Shown);
            Assert.True(File.Exists(TestApp.Home + "/ZenroTra/LT5_20240131_142233.pdf"));

            // Back to the list; the local row opens its own PDF without a download.
            TestApp.Do(app, "back", "row 1", "tap View");
            Assert.Contains("[pdf] " + file + ".pdf", Shown);
        }

        [Fact]
        public void WriteBackDownloadsASavedFileToTheDevice()
        {
            // Three "yes" answers cover the confirmations asked by the two write-backs.
            var app = Start("yes\nyes\nyes\n");
            var file = Save(app);
            // Changes the damping row's value to 2 so the first write-back has something to send.
            File.WriteAllLines(file + ".dc", File.ReadAllLines(file + ".dc").Select(l => l.StartsWith("2002~") ? "2002~Transducer Block~Damping~2" : l));
            List(1);

            TestApp.Do(app, "row 0", "tap Write");
            Until(() => Shown.Contains("[alert] Download Configuration"));
            Assert.Contains("[alert] Download Configuration: " + TextResource.Message_DownloadSuccessID, Shown);
            // A successful download leaves the app on the device explorer.
            Assert.Equal(MenuPages.DeviceExplorer, HomePage.Instance.SelectedPage);

            Clear();
            List(1);
            TestApp.Do(app, "row 0", "tap Write");
            Until(() => Shown.Contains("[alert] Download Configuration"));
            // Writing the same file again reports no change, since the device already holds those
            // values.
            Assert.Contains("[alert] Download Configuration: " + TextResource.Message_DownloadNoChangeID, Shown);

            // A fresh save reads back the damping value the write-back set.
            Assert.Contains("Transducer Block,Damping,2,s", File.ReadAllLines(Save(app) + ".txt"));
        }

        [Fact]
        public void WriteBackRefusesAFileForAnotherDDAndAsksForAnotherDevice()
        {
            // The final "no" declines the device-ID confirmation, so the last write is cancelled.
            var app = Start("yes\nyes\nno\n");
            var file = Save(app);
            var dc = File.ReadAllLines(file + ".dc");
            List(1);
            Clear();

            // Replaces the DD line with a different one; the write stops with the DD mismatch
            // alert.
            File.WriteAllLines(file + ".dc", dc.Skip(1).Prepend("00a1b2/0102/0201"));
            TestApp.Do(app, "row 0", "tap Write");
            Assert.Contains("[alert] " + TextResource.ConfigDetailPage_WriteConfigID + ": " + TextResource.ConfigDetailPage_DDMatchID, Shown);

            // Restores DD with backslashes and a different device ID; the DD check passes and the
            // app asks whether to write to another device.
            File.WriteAllLines(file + ".dc", dc.Skip(2).Prepend("00A1B20201-PX200-00459999").Prepend(DD.Replace('/', '\\')));
            TestApp.Do(app, "tap Write");
            Assert.Contains("[confirm] " + TextResource.ConfigDetailPage_WriteConfigID + ": " + TextResource.ConfigDetailPage_DeviceIDMatchID, Shown);
            // Gives a declined write time to navigate if it were going to; the app must stay on
            // the detail page with no download.
            Thread.Sleep(100);
            Assert.Equal(MenuPages.ConfigDetail, HomePage.Instance.SelectedPage);
            Assert.DoesNotContain("Download Configuration", Shown);
        }

        [Fact]
        public void ManageUploadsALocalRecordAndDownloadsACloudOne()
        {
            var app = Start(cloud: true);
            var file = LocalAndCloudRecords(app);
            var rows = List(2);
            var list = ConfigListViewModel.Instance;
            // Manage switches the rows to file commands.
            TestApp.Do(app, "tap Manage");

            // On the local-only row the file command uploads the record, so it becomes local and
            // cloud.
            list.FileCommand.Execute(rows[1]);
            rows = List(2, false);
            Assert.True(rows[1].Local && rows[1].Cloud);
            Assert.Equal(Path.GetFileName(file), (string)JArray.Parse(CloudServer.GetFileList("1001", "pw", "1001", 1))[1]["file_name"]);

            // On the cloud-only row it downloads the .dc into ZenroTra and adds the record to the
            // index.
            list.FileCommand.Execute(rows[0]);
            rows = List(2, false);
            Assert.True(rows[0].Local && rows[0].Cloud);
            Assert.Equal(new[] { DD, DeviceId, "LT5", "2002~Transducer Block~Damping~0.5" }, File.ReadAllLines(TestApp.Home + "/ZenroTra/LT5_20240131_142233.dc"));
            Assert.Contains("LT5_20240131_142233", File.ReadAllText(Index));
        }

        [Fact]
        public void ManageDeletesOneRecordThenAllCloudThenAllLocal()
        {
            var app = Start("yes\n", cloud: true);
            var file = Save(app);
            CloudRecord("1001", "pw", "LT5");
            var rows = List(2);
            TestApp.Do(app, "tap Manage");

            // Deletes PT-102; "row 2" picks the scripted choice in the prompt that follows, which
            // removes its files and the index.
            ConfigListViewModel.Instance.DeleteCommand.Execute(rows[1]);
            TestApp.Do(app, "row 2");
            rows = List(1, false);
            Assert.False(File.Exists(file + ".dc"));
            Assert.False(File.Exists(Index));

            // Downloads LT5 so it exists both locally and in the cloud for the bulk deletes.
            ConfigListViewModel.Instance.FileCommand.Execute(rows[0]);
            List(1, false);
            // Deleting all cloud records leaves LT5 as a local-only row and the account empty.
            TestApp.Do(app, "tap All", "row 2", "row 0");
            rows = List(1, false);
            Assert.Equal(("LT5", true, false), (rows[0].Tag, rows[0].Local, rows[0].Cloud));
            Assert.Equal("[]", CloudServer.GetFileList("1001", "pw", "1001", 1));

            // Deleting all local records leaves no files directly under ZenroTra.
            TestApp.Do(app, "tap All", "row 2", "row 1");
            List(0, false);
            Assert.Empty(Directory.GetFiles(TestApp.Home + "/ZenroTra"));

            // A record whose notes hold this record's file name stays when this one is deleted.
            File.WriteAllText(Index, "{\"tag\":\"PT-102\",\"filename\":\"" + file + "\",\"notes\":\"\"}\n,{\"tag\":\"PT-103\",\"filename\":\""
                + file + "b\",\"notes\":\"after " + Path.GetFileName(file) + "\"}\n");
            // Navigating away first lets List reopen the list and read the hand-written index.
            HomePage.Instance.SetDetailPage(MenuPages.About);
            rows = List(2);
            // The "yes" answers the delete confirmation.
            TestApp.Answer("yes\n");
            ConfigListViewModel.Instance.DeleteCommand.Execute(rows.First(r => r.Tag == "PT-102"));
            // Only the record whose file name matches is removed; PT-103 stays.
            Assert.Equal("PT-103", List(1, false)[0].Tag);
        }

        [Fact]
        public void ImportCopiesAPdfDcTxtSetIntoTheRecords()
        {
            var app = Start();
            var file = Save(app);
            // Moves the saved set into the Download folder and drops the index, so the list starts
            // empty.
            var download = Directory.CreateDirectory(TestApp.Home + "/Download").FullName;
            foreach (var ext in new[] { ".pdf", ".dc", ".txt" })
                File.Move(file + ext, Path.Combine(download, Path.GetFileName(file) + ext));
            File.Delete(Index);
            string dc = Path.Combine(download, Path.GetFileName(file) + ".dc");
            // Hides the .dc so the first import finds an incomplete set.
            File.Move(dc, dc + ".away");
            List(0);

            TestApp.Do(app, "tap Browse", "row 0", "tap Add File");
            // A missing member of the set stops the import before any file is copied.
            Assert.Contains(TextResource.BrowseFilePage_FilesMissingID, Shown);
            Assert.False(File.Exists(file + ".pdf") || File.Exists(file + ".txt"));

            File.Move(dc + ".away", dc);
            TestApp.Do(app, "row 0", "tap Add File");
            var rows = List(1, false);
            // The row's fields come from the imported .txt, and the .dc is copied back to the
            // record path.
            Assert.Equal(("PT-102", "PX200 Pressure", DeviceId, "first"), (rows[0].Tag, rows[0].DeviceModel, rows[0].DeviceID, rows[0].Notes));
            Assert.True(File.Exists(file + ".dc"));

            // an info file with fewer lines, whose last ends at its colon, leaves the fields empty
            File.WriteAllText(Path.Combine(download, "short.pdf"), "%PDF");
            File.WriteAllText(Path.Combine(download, "short.dc"), "dc");
            File.WriteAllText(Path.Combine(download, "short.txt"), "Configuration\nFile: short\nTag:\n");
            TestApp.Do(app, "tap Browse");
            // Finds the browse row for short.pdf in the screen text; the part before its colon is
            // the command that selects it.
            var row = TestApp.Screen(app).Split('\n').First(l => l.StartsWith("row ") && l.Contains("short.pdf"));
            TestApp.Do(app, row.Substring(0, row.IndexOf(':')), "tap Add File");
            // The .txt stops after "Tag:", so tag, notes and device ID come out empty instead of
            // failing the import.
            Assert.Contains(List(2, false), r => r.Tag == "" && r.Notes == "" && r.DeviceID == "");
        }
    }
}
