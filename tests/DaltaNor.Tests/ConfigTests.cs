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
    public class ConfigTests
    {
        const string DD = "Vendor/Pressure/0101";
        const string DeviceId = "0011220001-PT101";

        static StringWriter _out;
        static int _updates, _seen;

        /// <summary>
        /// Starts behind the licence with the device PT101 attached, and the console captured.
        /// </summary>
        static App Start(string answers = "", bool cloud = false)
        {
            var app = TestApp.Start(answers);
            App.strLicState = "FullNonExpiring";
            Settings.Current.Set("StartUp", "0");
            Engine(StatusTypes.Name, "PT101");
            Engine(StatusTypes.NameDD, DD);
            Engine(StatusTypes.NameDevice, "Model 3051");
            Engine(StatusTypes.DeviceId, DeviceId);
            App.ConnectionState = true;
            HomePage.Instance.SetDetailPage(MenuPages.ConfigList);
            _updates = _seen = 0;
            ConfigListViewModel.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "BackVisible")
                    Interlocked.Increment(ref _updates);
            };
            if (cloud)
            {
                CloudServer.AddAccount("1001", "pw", "ann@example.com");
                Settings.Current.Set("Cloud", (byte)1);
                Settings.Current.Set("LicenseID", "1001");
                Settings.Current.Set("Password", "pw");
            }
            _out = new StringWriter();
            Console.SetOut(_out);
            return app;
        }

        class Menu : IMenuControl
        {
            public string Commands = "";
            public bool IsValid => true;
            public IScreenMenu NewMenu(uint id) => null;
            public IScreenMenu NewWAO(uint id) => null;
            public IScreenMenu LastMenu() => null;
            public void Start() { }
            public int Command(uint command) { Commands += command; return 0; }
        }

        static void Engine(StatusTypes type, string body) =>
            MessagingCenter.Send(DependencyService.Get<IFFcppEngine>(), "FFcitStatusMessage", (int)type + "|" + body);

        /// <summary>
        /// What the engine sends on command 6 for the simulated PT101.
        /// </summary>
        static void EngineSendsConfiguration(string value = "4.2")
        {
            Engine(StatusTypes.ConfigStart, "Start");
            Engine(StatusTypes.ConfigData, "B>Block,L>Variable,V>Value,U>Units");
            Engine(StatusTypes.BlockName, "AI");
            Engine(StatusTypes.ConfigData, "B>AI,L>Block,V>AI,U>");
            Engine(StatusTypes.ConfigData, "B>AI,L>Process Value,V>" + value + ",U>mA");
            Engine(StatusTypes.ConfigWriteData, "I>2,B>AI,L>Process Value,V>" + value);
            if (value == "4.2")
            {
                Engine(StatusTypes.ConfigData, "B>AI,L>Damping,V>0.5,U>s");
                Engine(StatusTypes.ConfigWriteData, "I>3,B>AI,L>Damping,V>0.5");
            }
            Engine(StatusTypes.ConfigEnd, "xxxxx");
        }

        /// <summary>
        /// Saves the device's configuration from the Document page; returns the record's base path.
        /// </summary>
        static string Save(App app, string notes = "first")
        {
            HomePage.Instance.SetDetailPage(MenuPages.Document);
            TestApp.Do(app, "type Tech Jo", "type Notes " + notes, "tap Save");
            EngineSendsConfiguration();
            return TestApp.Home + DocumentViewModel.Instance.FileLocation;
        }

        static string Index => Path.Combine(TestApp.Home, "ZenroTra", "ConfigurationDataFF.txt");

        static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "timed out; output:\n" + _out);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Opens the configuration list and waits for its rows.
        /// </summary>
        static ConfigListViewModel.DirFile[] List(int count, bool open = true)
        {
            if (open)
                HomePage.Instance.SetDetailPage(MenuPages.ConfigList);
            // A rebuild of the rows ends by raising BackVisible, or with the "not available" alert.
            Until(() => _updates > _seen || count == 0 && _out.ToString().Contains(TextResource.ConfigListPage_NoConfigsID));
            _seen = _updates;
            Assert.Equal(count, ConfigListViewModel.Instance.Items.Count);
            return ConfigListViewModel.Instance.Items.ToArray();
        }

        /// <summary>
        /// A configuration record in the account with its .txt, .pdf and .dc; returns its config_id.
        /// </summary>
        static string CloudRecord(string id, string pw, string tag, string dd = DD)
        {
            string name = tag + "_20240131_142233", dir = Path.Combine(TestApp.Home, "upload");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".txt"), "Configuration");
            File.WriteAllText(Path.Combine(dir, name + ".pdf"), "%PDF-1.4");
            File.WriteAllLines(Path.Combine(dir, name + ".dc"), new[] { dd, DeviceId, tag, "2~AI~Process Value~7.5" });
            var configId = (string)JObject.Parse(CloudServer.AddFile(id, pw, tag, "Model 3051", DeviceId, name, "", "2024-01-31", " ", " ", 1))["config_id"];
            foreach (var ext in new[] { ".txt", ".pdf", ".dc" })
                Assert.True(CloudServer.SendFile(id, pw, Path.Combine(dir, name + ext), configId, 1));
            return configId;
        }

        /// <summary>
        /// A local record of PT101 (saved with the cloud off) beside the cloud-only record LT5.
        /// </summary>
        static string LocalAndCloudRecords(App app)
        {
            Settings.Current.Set("Cloud", (byte)0);
            var file = Save(app);
            Settings.Current.Set("Cloud", (byte)1);
            CloudRecord("1001", "pw", "LT5");
            return file;
        }

        [Fact]
        public void SaveWritesTheRecordDcPdfAndIndex()
        {
            var app = Start();

            var file = Save(app);

            var txt = File.ReadAllLines(file + ".txt");
            Assert.Equal(new[] { "Configuration", "File: " + file, "Tag: PT101", "Model: Model 3051", "Device ID: " + DeviceId, "DD: " + DD }, txt.Take(6));
            Assert.Matches(@"^Time: (0[1-9]|1[0-2]):\d\d:\d\d [AP]M$", txt[7]);
            Assert.Equal(new[] { "Technician: Jo", "Notes: first", "Block,Variable,Value,Units", "AI,Block,AI,", "AI,Process Value,4.2,mA", "AI,Damping,0.5,s" }, txt.Skip(8));
            Assert.Equal(new[] { DD, DeviceId, "PT101", "2~AI~Process Value~4.2", "3~AI~Damping~0.5" }, File.ReadAllLines(file + ".dc"));
            Assert.StartsWith("%PDF", File.ReadAllText(file + ".pdf"));
            Assert.False(File.Exists(file + "pdfinput.txt"));
            var record = JObject.Parse(File.ReadAllText(Index));
            Assert.Equal("PT101", (string)record["tag"]);
            Assert.Equal(file, (string)record["filename"]);
            Assert.Contains("[pdf] " + file + ".pdf", _out.ToString());
        }

        [Fact]
        public void SavingOverAnEarlierFileLeavesNoOldRecords()
        {
            var app = Start("yes\n");
            var file = Save(app);

            HomePage.Instance.SetDetailPage(MenuPages.Document);
            TestApp.Do(app, "type FileLocation " + file.Substring(TestApp.Home.Length), "tap Save");
            EngineSendsConfiguration("9.9");

            Assert.Contains("[confirm] " + TextResource.FileOverwriteID, _out.ToString());
            Assert.Equal(new[] { DD, DeviceId, "PT101", "2~AI~Process Value~9.9" }, File.ReadAllLines(file + ".dc"));
            Assert.Equal("AI,Process Value,9.9,mA", File.ReadAllLines(file + ".txt").Last());
        }

        [Fact]
        public void SaveWithTheCloudUploadsTheRecordUnderItsShortName()
        {
            var app = Start(cloud: true);

            var file = Save(app);

            Until(() => _out.ToString().Contains(TextResource.Configuration_SaveCompID));
            var cloud = JArray.Parse(CloudServer.GetFileList("1001", "pw", "1001", 1));
            Assert.Equal(Path.GetFileName(file), (string)cloud[0]["file_name"]);
            Assert.Equal(JObject.Parse("{'txt':true,'pdf':true,'dc':true,'jpg':false,'png':false}"), cloud[0]["file_types"]);
            Assert.True(File.Exists(file + ".dc"));
        }

        [Fact]
        public void SaveWithoutFullRightsKeepsTheLocalRecord()
        {
            var app = Start(cloud: true);
            CloudServer.AddAccount("1001", "pw", "ann@example.com", subscribed: false);
            Settings.Current.Set("CopyLocal", (byte)0);

            var file = Save(app);

            Until(() => _out.ToString().Contains(TextResource.Configuration_SaveCompID));
            Assert.Contains("Cloud not available, local save only", _out.ToString());
            Assert.Equal("[]", CloudServer.GetFileList("1001", "pw", "1001", 1));
            Assert.True(File.Exists(file + ".pdf"));
            Assert.Contains(Path.GetFileName(file), File.ReadAllText(Index));
        }

        [Fact]
        public void ListMergesLocalAndCloudRowsByNameWithTheGroupsRecords()
        {
            var app = Start(cloud: true);
            CloudServer.AddAccount("1002", "pw2", "bo@example.com");
            CloudServer.RequestGroupMembership("1001", "pw", "ann@example.com", "Plant", "yes");
            CloudServer.InviteMembership("1001", "pw", "bo@example.com");
            CloudServer.AcceptMembership("1002", "pw2", "1", "yes");
            CloudRecord("1002", "pw2", "FT7");
            var file = Save(app);
            Until(() => _out.ToString().Contains(TextResource.Configuration_SaveCompID));

            var rows = List(2);

            Assert.Equal(("FT7", false, true, "2024-01-31"), (rows[0].Tag, rows[0].Local, rows[0].Cloud, rows[0].Date));
            Assert.Equal(("PT101", true, true, Path.GetFileName(file)), (rows[1].Tag, rows[1].Local, rows[1].Cloud, rows[1].FileName));
        }

        [Fact]
        public void ListWithAWrongPasswordShowsTheLocalRecordsOnly()
        {
            var app = Start(cloud: true);
            LocalAndCloudRecords(app);
            Settings.Current.Set("Password", "wrong");

            var rows = List(1);

            Assert.Equal(("PT101", true, false), (rows[0].Tag, rows[0].Local, rows[0].Cloud));
            Assert.Contains("User Cloud Login Failed", _out.ToString());
        }

        [Fact]
        public void ShowDownloadsACloudPdfFirstAndOpensALocalOne()
        {
            var app = Start(cloud: true);
            var file = LocalAndCloudRecords(app);
            var rows = List(2);
            Assert.Equal("LT5", rows[0].Tag);
            _out.GetStringBuilder().Clear();

            TestApp.Do(app, "row 0", "tap View");
            Until(() => _out.ToString().Contains("[pdf] "));
            Assert.Contains("[pdf] " + TestApp.Home + "/ZenroTra/DeviceConfig.pdf", _out.ToString());
            Assert.True(File.Exists(TestApp.Home + "/ZenroTra/LT5_20240131_142233.pdf"));

            TestApp.Do(app, "back", "row 1", "tap View");
            Assert.Contains("[pdf] " + file + ".pdf", _out.ToString());
        }

        [Fact]
        public void WriteBackChecksTheFileAgainstTheDeviceAndDownloadsIt()
        {
            var app = Start("yes\n");
            Save(app);
            List(1);

            var menu = new Menu();
            DeviceExplorerViewModel.MenuControl = menu;

            TestApp.Do(app, "row 0", "tap Write");
            Until(() => menu.Commands == "12");
            Engine(StatusTypes.ConfigWriteMsg, "Download Successful");

            Assert.Equal(MenuPages.DeviceExplorer, HomePage.Instance.SelectedPage);
            Assert.True(App.FF.bConfigWrite);
            Assert.Contains("[alert] Download Configuration: " + TextResource.Message_DownloadSuccessID, _out.ToString());
        }

        [Fact]
        public void WriteBackRefusesAFileForAnotherDDAndAsksForAnotherDevice()
        {
            var app = Start("yes\nyes\nno\n");
            Save(app);
            List(1);
            Engine(StatusTypes.NameDD, "Vendor/Flow/0201");

            TestApp.Do(app, "row 0", "tap Write");
            Assert.Contains("[alert] " + TextResource.ConfigDetailPage_WriteConfigID + ": " + TextResource.ConfigDetailPage_DDMatchID, _out.ToString());

            Engine(StatusTypes.NameDD, DD.Replace('/', '\\'));
            Engine(StatusTypes.DeviceId, "0011220009-PT109");
            TestApp.Do(app, "tap Write");
            Assert.Contains("[confirm] " + TextResource.ConfigDetailPage_WriteConfigID + ": " + TextResource.ConfigDetailPage_DeviceIDMatchID, _out.ToString());
            Assert.Equal(MenuPages.ConfigDetail, HomePage.Instance.SelectedPage);
            Assert.False(App.FF.bConfigWrite);
        }

        [Fact]
        public void ManageUploadsALocalRecordAndDownloadsACloudOne()
        {
            var app = Start(cloud: true);
            var file = LocalAndCloudRecords(app);
            var rows = List(2);
            var list = ConfigListViewModel.Instance;
            TestApp.Do(app, "tap Manage");

            list.FileCommand.Execute(rows[1]);
            rows = List(2, false);
            Assert.True(rows[1].Local && rows[1].Cloud);
            Assert.Equal(Path.GetFileName(file), (string)JArray.Parse(CloudServer.GetFileList("1001", "pw", "1001", 1))[1]["file_name"]);

            list.FileCommand.Execute(rows[0]);
            rows = List(2, false);
            Assert.True(rows[0].Local && rows[0].Cloud);
            Assert.Equal(new[] { DD, DeviceId, "LT5", "2~AI~Process Value~7.5" }, File.ReadAllLines(TestApp.Home + "/ZenroTra/LT5_20240131_142233.dc"));
            Assert.Contains("LT5_20240131_142233", File.ReadAllText(Index));
        }

        [Fact]
        public void ManageDeletesOneRecordThenAllCloudThenAllLocal()
        {
            var app = Start("yes\n", cloud: true);
            var file = Save(app);
            Until(() => _out.ToString().Contains(TextResource.Configuration_SaveCompID));
            CloudRecord("1001", "pw", "LT5");
            var rows = List(2);
            TestApp.Do(app, "tap Manage");

            ConfigListViewModel.Instance.DeleteCommand.Execute(rows[1]);
            TestApp.Do(app, "row 2");
            rows = List(1, false);
            Assert.False(File.Exists(file + ".dc"));
            Assert.False(File.Exists(Index));

            ConfigListViewModel.Instance.FileCommand.Execute(rows[0]);
            List(1, false);
            TestApp.Do(app, "tap All", "row 2", "row 0");
            rows = List(1, false);
            Assert.Equal(("LT5", true, false), (rows[0].Tag, rows[0].Local, rows[0].Cloud));
            Assert.Equal("[]", CloudServer.GetFileList("1001", "pw", "1001", 1));

            TestApp.Do(app, "tap All", "row 2", "row 1");
            List(0, false);
            Assert.Empty(Directory.GetFiles(TestApp.Home + "/ZenroTra"));
        }

        [Fact]
        public void ImportCopiesAPdfDcTxtSetIntoTheRecords()
        {
            var app = Start();
            var file = Save(app);
            var download = Directory.CreateDirectory(TestApp.Home + "/Download").FullName;
            foreach (var ext in new[] { ".pdf", ".dc", ".txt" })
                File.Move(file + ext, Path.Combine(download, Path.GetFileName(file) + ext));
            File.Delete(Index);
            File.WriteAllText(Path.Combine(download, "Lone.pdf"), "%PDF-1.4");
            List(0);

            TestApp.Do(app, "tap Browse", "row 1", "tap Add File");
            var rows = List(1, false);
            Assert.Equal(("PT101", "Model 3051", DeviceId, "first"), (rows[0].Tag, rows[0].DeviceModel, rows[0].DeviceID, rows[0].Notes));
            Assert.True(File.Exists(file + ".dc"));

            TestApp.Do(app, "tap Browse", "row 0", "tap Add File");
            Assert.Contains(TextResource.BrowseFilePage_FilesMissingID, _out.ToString());
            Assert.False(File.Exists(TestApp.Home + "/ZenroTra/Lone.pdf"));
        }
    }
}
