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

        static ConfigListViewModel.DirFile[] List(int count)
        {
            var list = ConfigListViewModel.Instance;
            Until(() => list.Items.Count == count && _out.ToString().Contains("Generating list"));
            Thread.Sleep(50);
            return list.Items.ToArray();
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
    }
}
