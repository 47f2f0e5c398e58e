/*
 * End-to-end xUnit tests of the calibration-check pages. Each test drives one app through TestApp
 * with typed and tapped steps, then reads back the screen, the settings, the files under the test
 * home, the console output and the CloudServer account. Start builds the app, can sign it into
 * cloud account 1001, and only then points the console at _out, which Shown reads. StartAttached
 * also writes a device library, picks the mobiLink modem and attaches PT-102 before opening the
 * cal check. Record and CloudRecord seed signed records, Run fills in the Define page and saves
 * each point, and Wait polls for the pages' asynchronous changes. View models are reached through
 * static Instance properties, so their state carries over between tests unless a test resets it,
 * as do _out, _updates and statics such as MenuControl.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Acr.Settings;
using DaltaNor.Stubs.Cloud;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    /// <summary>
    /// Cal checks over the FF engine stand-in's PT-102 (Pressure 0-40 bar, reading 12.25), the
    /// cloud replacement and the Xfinium.Pdf replacement; calibrators and the Tegam page.
    /// </summary>
    public class CalCheckTests
    {
        /// <summary>
        /// Receives the app's console output since the latest Start, including the printed e-mails,
        /// the "[pdf] " lines and the messages the pages show.
        /// </summary>
        static StringWriter _out;

        static string Shown
        {
            get { lock (_out) return _out.ToString(); }
        }

        /// <summary>
        /// Checks done every 20 ms until it is true, and throws TimeoutException once more than ms
        /// milliseconds have passed. With the default of 8000, a condition that never comes true
        /// fails after about 8 s. An exception thrown by done itself ends the wait at once.
        /// </summary>
        static void Wait(Func<bool> done, int ms = 8000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > ms)
                    throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        static App Start(string answers = "", bool cloud = false, Action<string> prepare = null)
        {
            // answers feeds the app's questions in order, and prepare gets the home folder before
            // the app starts.
            var app = TestApp.Start(answers, prepare);
            App.strLicState = "FullNonExpiring";
            // Creates account 1001 on the CloudServer and stores its ID, password and the Cloud
            // flag in the settings, so the app works against that account.
            if (cloud)
            {
                CloudServer.AddAccount("1001", "pw", "ann@example.com");
                Settings.Current.Set("Cloud", (byte)1);
                Settings.Current.Set("LicenseID", "1001");
                Settings.Current.Set("Password", "pw");
            }
            // The console is redirected after start-up, so Shown holds only what the test's own
            // steps print.
            Console.SetOut(_out = new StringWriter());
            return app;
        }

        /// <summary>
        /// Starts with the DD library and the mobiLink modem and attaches PT-102 from the live list.
        /// </summary>
        static App StartAttached(string answers = "", bool cloud = false)
        {
            // The explorer instance outlives the previous test. Waiting up to 2.5 s for its menu,
            // and going on after a timeout, keeps that test's work from overlapping this one.
            var earlier = DeviceExplorerViewModel.Instance;
            try { Wait(() => earlier == null || earlier.MenuVisible, 2500); } catch (TimeoutException) { }
            var app = Start(answers, cloud);
            // A minimal DD library: a revision file and one .ffo under 00a1b2/0201. This is the
            // path the reports give as "DD: 00a1b2/0201/0101".
            var library = Path.Combine(TestApp.Home, "ZenroTra", "FF", "Library");
            Directory.CreateDirectory(Path.Combine(library, "00a1b2", "0201"));
            File.WriteAllText(Path.Combine(library, "DD Library Rev.dvm"), "ZenroTra, Ltd - DD Library Revsion\r\n9\r\n");
            File.WriteAllText(Path.Combine(library, "00a1b2", "0201", "0101.ffo"), "00a1b2|0201|Maker|Model\n");
            // Discovery must run before the modem list is searched. First throws if no discovered
            // device has mobiLink in its name.
            App.Bluetooth.Service.DoDiscovery();
            var modem = App.Bluetooth.Service.Devices.First(d => d.Name.Contains("mobiLink"));
            // Stored as "name|address", the same form the Tegam test uses for the Calibrator
            // setting.
            Settings.Current.Set("DefaultModem", modem.Name + "|" + modem.Address);
            HomePage.Instance.SetDetailPage(MenuPages.LiveList);
            // The live list fills asynchronously, so the PT-102 row is looked up only once it is
            // there, and then tapped by its index at that moment.
            Wait(() => LiveListViewModel.Instance.Items.Any(d => d.Tag == "PT-102"));
            TestApp.Do(app, "row " + LiveListViewModel.Instance.Items.ToList().FindIndex(d => d.Tag == "PT-102"));
            // Cal check opens only after the explorer shows the device's document and its menu.
            Wait(() => DeviceExplorerViewModel.Instance?.DisplayDocumentDevice == true && DeviceExplorerViewModel.Instance.MenuVisible);
            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            return app;
        }

        /// <summary>
        /// Creates the ZenroTra folder if it is missing. Local records, the index
        /// CalibrationDataFF.txt and CalibratorData.txt all live there.
        /// </summary>
        static string Folder => Directory.CreateDirectory(Path.Combine(TestApp.Home, "ZenroTra")).FullName;

        /// <summary>
        /// The current record's path without extension: the test home plus the CalFileLocation
        /// setting that the Define page fills in. During a run the report is Base + "temp.txt";
        /// after signing it is Base + ".txt".
        /// </summary>
        static string Base => TestApp.Home + Settings.Current.Get<string>("CalFileLocation");

        /// <summary>
        /// Defines the check on the Define page and runs it, saving each point once the reading
        /// shows the point's value; the last save asks for the type.
        /// </summary>
        static void Run(App app, string lrv, string urv, params string[] applied)
        {
            // NumPoints equals the number of applied values, so the loop below saves exactly once
            // per point.
            TestApp.Do(app, "type Tech Jo", "type Notes bench", "type LRV " + lrv, "type URV " + urv, "type NumPoints " + applied.Length, "tap START");
            foreach (var value in applied)
            {
                // Waits for both the prompt to apply this point and the reading, so each Save
                // stores a reading. For LRV 0, URV 20 and three points the prompts are 0.000,
                // 10.000 and 20.000 bar, and PT-102 always reads 12.250 bar.
                Wait(() => CalCheckViewModel.Instance.Apply == TextResources.TextResource.CalCheckPage_ApplyID + value + " bar" && CalCheckViewModel.Instance.PVReading == "PV = 12.250 bar");
                TestApp.Do(app, "tap Save");
            }
        }

        /// <summary>
        /// Returns the page count, ": ", and page 1's words joined by single spaces. A one-page PDF
        /// therefore gives "1: " followed by its words, so asserts can match runs of words whatever
        /// the layout.
        /// </summary>
        internal static string PdfText(string path)
        {
            using (var pdf = PdfDocument.Open(path))
                return pdf.NumberOfPages + ": " + string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
        }

        /// <summary>
        /// 17 header lines, then one "PV=&lt;value&gt; bar" line per point. The model, device ID,
        /// date, time, calibrator and As Found type are the same in every record built here.
        /// </summary>
        static string[] Report(string path, string tag, string lrv, string urv, string[] points) =>
            new[] { "FF Calibration Check", "File: " + path, "Tag: " + tag, "Model: PX200 Pressure", "Device ID: 0011", "DD: 00a1b2/0201/0101",
                "Date: 2024-03-05", "Time: 09:07:02 AM", "Technician: Jo", "Notes: bench", "PV: Pressure", "URV: " + urv + " bar", "LRV: " + lrv + " bar",
                "Number of Points: " + points.Length, "Calibrator: Fluke 754, SN: 1, Cal Due: 2026-01-01", "Calibration Type: As Found", "Signed by: Jo Smith" }
            .Concat(points.Select(p => "PV=" + p + " bar")).ToArray();

        /// <summary>
        /// A signed record as the app writes it: the report .txt, a .pdf and its line in the local
        /// index (BOM first, every later line led by a comma).
        /// </summary>
        static void Record(string name, string tag, string lrv, string urv, params string[] points)
        {
            string path = Folder + "/" + name, index = Folder + "/CalibrationDataFF.txt";
            // The .pdf written here is only a short header, not a PDF that PdfPig can read. The
            // view test deletes it and taps PDF to have the app create a real one.
            File.WriteAllLines(path + ".txt", Report(path, tag, lrv, urv, points));
            File.WriteAllText(path + ".pdf", "%PDF-1.4 " + name);
            // The index keeps the type as Found or Left, not the report's "As Found", and the
            // record's full path as filename.
            File.AppendAllText(index, (File.Exists(index) ? "," : "") + "{\"tag\":\"" + tag + "\",\"model\":\"PX200 Pressure\",\"date\":\"2024-03-05\",\"deviceID\":\"0011\",\"filename\":\""
                + path + "\",\"notes\":\"bench\",\"calType\":\"Found\",\"signature\":\"Jo Smith\"}\n", new UTF8Encoding(true));
        }

        /// <summary>
        /// A record of the account 1001 in the cloud, with its .txt and .pdf.
        /// </summary>
        static string CloudRecord(string name, string tag)
        {
            // AddFile answers JSON whose calcheck_id is the new cloud record's ID. The record is
            // of type Left, so it lists as As Left.
            var id = (string)JObject.Parse(CloudServer.AddFile("1001", "pw", tag, "PX200 Pressure", "0011", name, "bench", "2024-03-06", "Left", "Al Jones", 2))["calcheck_id"];
            // The files are written under home/upload, outside Folder, so a cloud-only record has
            // no local copy.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(TestApp.Home, "upload")).FullName, name);
            File.WriteAllLines(path + ".txt", Report(path, tag, "0", "10", new[] { "5.0" }));
            File.WriteAllText(path + ".pdf", "%PDF-1.4 " + name);
            // Both the .txt and the .pdf are sent under the returned ID. The assert fails the test
            // if either send fails.
            Assert.True(CloudServer.SendFile("1001", "pw", path + ".txt", id, 2) && CloudServer.SendFile("1001", "pw", path + ".pdf", id, 2));
            return id;
        }

        /// <summary>
        /// Counts BackVisible changes on the list view model, which the tests take as the end of a
        /// list update. The handler that counts them is attached in the list test.
        /// </summary>
        static int _updates;

        /// <summary>
        /// Does the steps on the list page and waits for the list update they end with.
        /// </summary>
        static void Updated(App app, params string[] steps)
        {
            // The count is read before the steps, so only an update that started after them ends
            // the wait.
            int seen = _updates;
            TestApp.Do(app, steps);
            Wait(() => _updates > seen);
        }

        /// <summary>
        /// Null when no row has the tag, which is how a deleted row is checked.
        /// </summary>
        static CalCheckListViewModel.DirFile Row(string tag) => CalCheckListViewModel.Instance.Items.FirstOrDefault(r => r.Tag == tag);

        /// <summary>
        /// -1 when no row has the tag.
        /// </summary>
        static int RowOf(string tag) => CalCheckListViewModel.Instance.Items.ToList().FindIndex(r => r.Tag == tag);

        [Fact]
        public void DefineListsTheDevicesVariablesAndStartsTheChosenOne()
        {
            var app = StartAttached();
            TestApp.Do(app, "tap New");

            // Typed values are printed as "Name = value" lines. The file location is the tag, an
            // 8-digit date and a 6-digit time under /ZenroTra.
            var screen = TestApp.Screen(app);
            Assert.Matches(@"FileLocation = /ZenroTra/PT-102_\d{8}_\d{6}", screen);
            Assert.Contains("[Pressure]", screen);
            Assert.Contains("bar", screen);
            // The 0 to 40 range is the device's own Pressure range, shown before anything is
            // typed.
            Assert.Contains("URV = 40\nLRV = 0\n", screen);

            // Tapping the variable lists the device's variables. Exactly rows 0 to 2 exist, with
            // Damping at row 1.
            TestApp.Do(app, "tap Pressure");
            screen = TestApp.Screen(app);
            Assert.Contains("row 2: Zero Point", screen);
            Assert.DoesNotContain("row 3:", screen);
            TestApp.Do(app, "row 1");
            Assert.Contains("[Damping]", TestApp.Screen(app));

            // The chosen variable's unit replaces bar. LRV 0, URV 2 and 5 points are saved in the
            // settings when START is tapped.
            TestApp.Do(app, "type Tech Jo", "type Notes bench", "type LRV 0", "type URV 2", "type NumPoints 5", "tap START");

            Assert.Equal(MenuPages.CalCheck, HomePage.Instance.SelectedPage);
            // The running check reads the chosen variable, Damping, at 0.500 s, not the pressure.
            Wait(() => CalCheckViewModel.Instance.PVReading == "PV = 0.500 s");
            // Units is "s", taken from the variable and not typed.
            Assert.Equal(new[] { "Jo", "bench", "Damping", "s", "0", "2", "5" }, new[] { "Tech", "Notes", "PV", "Units", "CalLRV", "CalURV", "NumPoints" }.Select(k => Settings.Current.Get<string>(k)));
            TestApp.Do(app, "tap Quit");
            Assert.Equal(MenuPages.CalCheckList, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void DefineWithoutAnAnswerFromTheDeviceReportsTheConnection()
        {
            Start();
            // This app has no device, whatever menu control an earlier test's explorer left.
            var menu = DeviceExplorerViewModel.MenuControl;
            DeviceExplorerViewModel.MenuControl = null;

            HomePage.Instance.SetDetailPage(MenuPages.CalCheckDefine);
            DeviceExplorerViewModel.MenuControl = menu;

            // With no answer from the device, the page reports this on the console and falls back
            // to the list.
            Assert.Contains("Pressure transducer appears to be disconnected", Shown);
            Assert.Equal(MenuPages.CalCheckList, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void RunAppliesEachPointAndSavesTheReadingsToTheReport()
        {
            // "As Found" answers the question the last Save asks.
            var app = StartAttached("As Found\n");

            TestApp.Do(app, "tap New");
            Run(app, "0", "20", "0.000", "10.000", "20.000");

            // The signature page takes "Found" from the chosen "As Found".
            Assert.Equal(MenuPages.Signature, HomePage.Instance.SelectedPage);
            Assert.Equal("Found", SignatureViewModel.Instance.asFound);
            // Before signing the report is temp.txt, which has 15 header lines without type or
            // signature. With 3 readings that makes 18 lines.
            var lines = File.ReadAllLines(Base + "temp.txt");
            Assert.Equal(18, lines.Length);
            // The device ID comes from PT-102 itself, unlike the fixed 0011 in Record.
            Assert.Equal(new[] { "FF Calibration Check", "File: " + Base, "Tag: PT-102", "Model: PX200 Pressure", "Device ID: 00A1B20201-PX200-00452207", "DD: 00a1b2/0201/0101" }, lines.Take(6));
            Assert.Matches(@"^Date: \d{4}-\d\d-\d\d$", lines[6]);
            Assert.Matches(@"^Time: (0[1-9]|1[0-2]):\d\d:\d\d [AP]M$", lines[7]);
            // No calibrator was chosen, so the line ends right after the label.
            Assert.Equal(new[] { "Technician: Jo", "Notes: bench", "PV: Pressure", "URV: 20 bar", "LRV: 0 bar", "Number of Points: 3", "Calibrator: " }, lines.Skip(8).Take(7));
            Assert.All(lines.Skip(15), l => Assert.Equal("PV=12.250 bar", l));
        }

        [Fact]
        public void SignWritesTheRecordItsIndexLineAndPdfAndUploadsIt()
        {
            // The answer "As Left" serves the type question. cloud: true makes the signed record
            // upload to account 1001.
            var app = StartAttached("As Left\n", cloud: true);
            // The view as a view of a cloud record leaves it.
            HomePage.Instance.SetDetailPage(MenuPages.CalCheckView);
            CalCheckViewViewModel.Instance.bCloud = true;
            CalCheckViewViewModel.Instance.CloudIndex = CloudRecord("CC_1", "CC");
            HomePage.Instance.SetDetailPage(MenuPages.CalCheckList);
            TestApp.Do(app, "tap New");
            Run(app, "10", "15", "10.000", "15.000");

            TestApp.Do(app, "type SignatureName Jo Smith", "tap Accept");

            // Accept saves the record and opens its view. The view's two PV rows show that saving
            // has finished.
            Wait(() => HomePage.Instance.SelectedPage == MenuPages.CalCheckView && CalCheckViewViewModel.Instance.ItemsPV.Count == 2);
            var lines = File.ReadAllLines(Base + ".txt");
            Assert.Equal(new[] { "Calibrator: ", "Calibration Type: As Left", "Signed by: Jo Smith", "PV=12.250 bar", "PV=12.250 bar" }, lines.Skip(14));
            Assert.False(File.Exists(Base + "temp.txt"));
            string name = Path.GetFileName(Base), date = lines[6].Substring(6);
            var index = File.ReadAllBytes(Folder + "/CalibrationDataFF.txt");
            // The index starts with a UTF-8 BOM. Everything after it equals one line, so this
            // record is the index's only entry.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, index.Take(3));
            Assert.Equal("{\"tag\":\"PT-102\",\"model\":\"PX200 Pressure\",\"date\":\"" + date + "\",\"deviceID\":\"00A1B20201-PX200-00452207\",\"filename\":\"" + Base
                + "\",\"notes\":\"bench\",\"calType\":\"Left\",\"signature\":\"Jo Smith\"}", Encoding.UTF8.GetString(index, 3, index.Length - 3).TrimEnd());
            var text = PdfText(Base + ".pdf");
            Assert.Contains("Calibration Type: As Left", text);
            // Error is |reading - point| over the span: with LRV 10 and URV 15 the span is 5.
            // Point 10 gives 2.25/5 = 45.00%, and point 15 gives 2.75/5 = 55.00%.
            Assert.Contains("1 10.000 bar 12.250 bar 45.00% 2 15.000 bar 12.250 bar 55.00%", text);
            Assert.Contains("Signed by: Jo Smith " + date, text);
            // Exactly one PDF is written for the signed record.
            Assert.Single(Shown.Split('\n'), l => l.StartsWith("[pdf] "));
            Assert.Contains("Saving complete", Shown);

            // The uploaded record keeps the local file name and lists both file types.
            var cloud = (JObject)JArray.Parse(CloudServer.GetFileList("1001", "pw", "1001", 2)).Single(r => (string)r["tag"] == "PT-102");
            Assert.Equal((name, "PT-102", "Left", "Jo Smith", true, true), ((string)cloud["file_name"], (string)cloud["tag"], (string)cloud["caltype"], (string)cloud["signature"], (bool)cloud["file_types"]["txt"], (bool)cloud["file_types"]["pdf"]));
            Assert.Equal("Calibration Type: As Left", CalCheckViewViewModel.Instance.AsFoundAsLeft);

            // With the cloud off and Copy Files disabled, the record stays local.
            Settings.Current.Set("Cloud", (byte)0);
            Settings.Current.Set("CopyLocal", (byte)0);
            // The record's name holds the second it is defined in, and a name in use asks to be overwritten.
            Thread.Sleep(1000);
            // The second record is defined a second later, so its name and Base differ from the
            // first.
            HomePage.Instance.SetDetailPage(MenuPages.CalCheckList);
            TestApp.Do(app, "tap New");
            Run(app, "10", "15", "10.000", "15.000");
            TestApp.Do(app, "type SignatureName Ann", "tap Accept");
            // Waiting for the view to show the new Base confirms the second record was saved and
            // opened.
            Wait(() => CalCheckViewViewModel.Instance.CalRecordFileName == Base && CalCheckViewViewModel.Instance.ItemsPV.Count == 2);
            Assert.True(File.Exists(Base + ".txt") && File.Exists(Base + ".pdf"));
            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            TestApp.Do(app, "row " + CalCheckListViewModel.Instance.Items.ToList().FindIndex(r => r.Signature == "Ann"), "tap View");
            // The second signer's record lists in the view with the same 55.00% for point 2.
            Assert.Contains("row 1: 2 | 15.000 bar | 12.250 bar | 55.00%", TestApp.Screen(app));
        }

        [Fact]
        public void ViewShowsExpectedReadAndSpanErrorAndCreatesThatRecordsPdf()
        {
            var app = Start("yes\n");
            // Range 0 to 100 with 5 points gives expected values 0, 25, 50, 75 and 100. The "nan"
            // reading tests a reading that cannot be computed.
            Record("PT1_20240305_090702", "PT1", "0", "100", "0.5", "25.0", "49.00", "75.3", "nan");
            // With its .pdf gone, PT1 is the record whose PDF the view must create.
            File.Delete(Folder + "/PT1_20240305_090702.pdf");
            Record("PT2_20240306_100000", "PT2", "0", "10", "1.0", "9.0");

            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            TestApp.Do(app, "row " + RowOf("PT1"), "tap View");

            var screen = TestApp.Screen(app);
            Assert.Contains("Calibration Type: As Found", screen);
            Assert.Contains("PV: Pressure", screen);
            // 0.5 off over a span of 100 is 0.50%. The expected value is printed with as many
            // decimals as the reading: 0.0 beside 0.5, and 50.00 beside 49.00.
            Assert.Contains("row 0: 1 | 0.0 bar | 0.5 bar | 0.50%", screen);
            Assert.Contains("row 2: 3 | 50.00 bar | 49.00 bar | 1.00%", screen);
            Assert.Contains("row 3: 4 | 75.0 bar | 75.3 bar | 0.30%", screen);
            // A reading of "nan" gives "Calc Err" instead of a percentage. The expected value of
            // 100 then has no decimals.
            Assert.Contains("row 4: 5 | 100 bar | nan bar | Calc Err", screen);

            // Creating the PDF prints "[pdf] " and its path.
            TestApp.Do(app, "tap PDF");
            string path = Folder + "/PT1_20240305_090702.pdf";
            Assert.Contains("[pdf] " + path, Shown);
            var text = PdfText(path);
            Assert.StartsWith("1: ", text);
            Assert.Contains("Tag: PT1", text);
            Assert.Contains("3 50.00 bar 49.00 bar 1.00%", text);
            Assert.Contains("Signed by: Jo Smith 2024-03-05", text);

            // an older record has no calibrator line: the view keeps each point, the PDF its type and signature
            Record("PT3_20240307_080000", "PT3", "0", "10", "1.0", "9.0");
            path = Folder + "/PT3_20240307_080000";
            // Drops the calibrator line, so the report has one line fewer than the view expects.
            File.WriteAllLines(path + ".txt", File.ReadAllLines(path + ".txt").Where(l => !l.StartsWith("Calibrator")));
            File.Delete(path + ".pdf");
            // Set so that reopening the list reads the files again and picks up PT3.
            CalCheckListViewModel.Instance.bUpdateList = true;
            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            TestApp.Answer("yes\n");
            TestApp.Do(app, "row " + RowOf("PT3"), "tap View", "tap PDF");
            // Both points are still shown even though the calibrator line is missing.
            Assert.Equal(2, CalCheckViewViewModel.Instance.ItemsPV.Count);
            text = PdfText(path + ".pdf");
            // The calibrator label is printed empty, directly followed by the type.
            Assert.Contains("Calibrator: Calibration Type: As Found", text);
            Assert.Contains("Signed by: Jo Smith 2024-03-05", text);
        }

        /// <summary>
        /// Points step from LRV to URV by (URV - LRV)/(points - 1), and the error is |read -
        /// expected| over |URV - LRV|. First case: step 4, so 4, 8, 12, 16 and 20, and 9.0 at point
        /// 4 is 5/16 = 31.25%. Second case: the range runs down, 100, 50 and 0, and 40 at point 100
        /// is 60/100 = 60.00%.
        /// </summary>
        [Theory]
        [InlineData("4", "20", "9.0", "4.0 bar|31.25%", "8.0 bar|6.25%", "12.0 bar|18.75%", "16.0 bar|43.75%", "20.0 bar|68.75%")]
        [InlineData("100", "0", "40", "100 bar|60.00%", "50 bar|10.00%", "0 bar|40.00%")]
        public void PointsStepFromLrvToUrvAndErrorIsOfTheSpan(string lrv, string urv, string read, params string[] rows)
        {
            Start();
            Record("PT1_1", "PT1", lrv, urv, Enumerable.Repeat(read, rows.Length).ToArray());
            HomePage.Instance.SetDetailPage(MenuPages.CalCheckView);
            // The bare name, with neither folder nor extension, is enough for the view to find the
            // record Record wrote into Folder.
            CalCheckViewViewModel.Instance.CalRecordFileName = "PT1_1";

            // Update loads the record and answers true on success.
            Assert.True(CalCheckViewViewModel.Instance.Update().Result);

            Assert.Equal(rows, CalCheckViewViewModel.Instance.ItemsPV.Select(r => r.Expected + "|" + r.Error));
        }

        [Fact]
        public void ListMergesLocalAndCloudRowsAndMovesAndDeletesOneOrAll()
        {
            var app = Start(cloud: true);
            // LA exists locally only, LB both locally and in the cloud, and CC and CD in the cloud
            // only.
            Record("LA_1", "LA", "0", "10", "1.0");
            Record("LB_1", "LB", "0", "10", "2.0");
            var lb = CloudRecord("LB_1", "LB");
            CloudRecord("CC_1", "CC");
            CloudRecord("CD_1", "CD");

            // Reset before the list opens. The handler is attached right after the command, and
            // the wait below still catches the first update.
            _updates = 0;
            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            CalCheckListViewModel.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "BackVisible")
                    Interlocked.Increment(ref _updates);
            };
            Wait(() => _updates > 0);
            Assert.Equal(4, CalCheckListViewModel.Instance.Items.Count);
            // The index's "Found" lists as "As Found".
            Assert.Equal((true, false, "As Found"), (Row("LA").Local, Row("LA").Cloud, Row("LA").AsFoundLeft));
            // LB's local and cloud records merge into one row that keeps the cloud ID and the
            // local index's date.
            Assert.Equal((true, true, lb, "2024-03-05"), (Row("LB").Local, Row("LB").Cloud, Row("LB").CloudIndex, Row("LB").Date));
            // A cloud-only row takes its type and date from the cloud record.
            Assert.Equal((false, true, "As Left", "2024-03-06"), (Row("CC").Local, Row("CC").Cloud, Row("CC").AsFoundLeft, Row("CC").Date));

            TestApp.Do(app, "tap Manage");
            // Transfer on a local-only row uploads it, leaving it both local and in the cloud.
            Updated(app, "row " + RowOf("LA") + " tap Transfer");
            Assert.Equal((true, true), (Row("LA").Local, Row("LA").Cloud));
            // Transfer on a cloud-only row downloads it, .pdf included.
            Updated(app, "row " + RowOf("CC") + " tap Transfer");
            Assert.Equal((true, true), (Row("CC").Local, Row("CC").Cloud));
            Assert.True(File.Exists(Folder + "/CC_1.pdf"));
            TestApp.Answer("yes\n");
            // "yes" confirms the delete. The row then disappears and its local files go with it.
            Updated(app, "row " + RowOf("LB") + " tap Delete", "row 2");
            Assert.Null(Row("LB"));
            Assert.False(File.Exists(Folder + "/LB_1.txt"));

            // The All action followed by row 1 leaves every record both local and in the cloud. CD
            // was the last record that was cloud-only.
            Updated(app, "tap All", "row 1");
            Assert.Equal((true, true), (Row("CD").Local, Row("CD").Cloud));
            // A downloaded record's index line starts with a comma, because the index already had
            // lines. Its filename is the bare name, not a path.
            Assert.Contains(",{\"tag\":\"CD\",\"model\":\"PX200 Pressure\",\"date\":\"2024-03-06\",\"deviceID\":\"0011\",\"filename\":\"CD_1\",\"notes\":\"bench\",\"calType\":\"Left\",\"signature\":\"Al Jones\"}",
                File.ReadAllText(Folder + "/CalibrationDataFF.txt"));
            // The All action followed by rows 2 and 0 removes every cloud record and keeps the
            // local ones. The cloud list for 1001 is then "[]".
            Updated(app, "tap All", "row 2", "row 0");
            Assert.All(CalCheckListViewModel.Instance.Items, r => Assert.Equal((true, false), (r.Local, r.Cloud)));
            Assert.Equal("[]", CloudServer.GetFileList("1001", "pw", "1001", 2));
            Assert.Equal(new[] { "CC", "CD", "LA" }, CalCheckListViewModel.Instance.Items.Select(r => r.Tag).OrderBy(t => t));
            Assert.Contains("Deletes successful", Shown);

            // LA_10's name holds LA_1's, and its line stays when LA is deleted; two cloud records
            // of one name, as a group member's beside one's own, are both listed.
            Record("LA_10", "LA10", "0", "10", "3.0");
            // The same name sent twice under different tags gives two cloud records.
            CloudRecord("CE_1", "CE");
            CloudRecord("CE_1", "CF");
            TestApp.Answer("yes\n");
            // Only LA's own record and index line go, even though "LA_1" is the start of "LA_10".
            Updated(app, "row " + RowOf("LA") + " tap Delete");
            Assert.Equal(new[] { "CC", "CD", "CE", "CF", "LA10" }, CalCheckListViewModel.Instance.Items.Select(r => r.Tag).OrderBy(t => t));
            Assert.Equal((false, true, false, true), (Row("CE").Local, Row("CE").Cloud, Row("CF").Local, Row("CF").Cloud));
        }

        [Fact]
        public void CalibratorsAreAddedEditedDeletedAndUsedFromTheDefinePage()
        {
            var app = StartAttached();
            TestApp.Do(app, "tap New", "tap Calibrator");
            // Opening calibrators from the Define page with none saved prints this message.
            Assert.Contains("No saved Calibrators", Shown);

            TestApp.Do(app, "tap New", "type Manufacturer Fluke", "type Model 754", "type SerialNum 123", "type ExpDate 2026-01-01", "tap Save", "tap Back",
                "tap New", "type Manufacturer Tegam", "type Model 940", "type SerialNum 77", "type ExpDate 2027-02-02", "tap Save", "tap Back");
            // One "manufacturer,model,serial,date" line per calibrator, in the order saved. The
            // first file is written without a BOM.
            Assert.Equal("Fluke,754,123,2026-01-01\nTegam,940,77,2027-02-02\n", File.ReadAllText(Folder + "/CalibratorData.txt"));
            Assert.Contains("row 1: Tegam | 940 | 77 | 2027-02-02", TestApp.Screen(app));

            // Changes the Tegam serial to 78, then deletes the Fluke entry, which is row 0 at that
            // point.
            TestApp.Do(app, "row 1", "tap Edit", "type SerialNum 78", "tap Save", "tap Back", "row 0", "tap Edit", "tap Delete");
            // The rewritten file may start with a BOM, so it is trimmed before comparing.
            Assert.Equal("Tegam,940,78,2027-02-02", File.ReadAllText(Folder + "/CalibratorData.txt").Trim('\uFEFF', '\n'));
            Assert.Contains("Delete successful", Shown);

            // an edit left with Back and saved on the question replaces the calibrator's line
            TestApp.Answer("yes\n");
            TestApp.Do(app, "row 0", "tap Edit", "type SerialNum 79", "tap Back");
            Assert.Equal("Tegam,940,79,2027-02-02", File.ReadAllText(Folder + "/CalibratorData.txt").Trim('\uFEFF', '\n'));

            // Use returns to the Define page and fills in the calibrator text.
            TestApp.Do(app, "row 0", "tap Use");
            Assert.Equal(MenuPages.CalCheckDefine, HomePage.Instance.SelectedPage);
            Assert.Contains("Tegam 940, SN: 79, Cal Due: 2027-02-02", TestApp.Screen(app));
            Run(app, "0", "40", "0.000", "40.000");
            // The calibrator line is the report's 15th line.
            Assert.Equal("Calibrator: Tegam 940, SN: 79, Cal Due: 2027-02-02", File.ReadAllLines(Base + "temp.txt")[14]);
        }

        [Fact]
        public void TegamPageConnectsToTheCalibratorInTheSettingsAndShowsModelAndSerialNumber()
        {
            // The modems file has to exist before the app starts, so it is written in prepare. It
            // makes the Bluetooth service list a Tegam 940 with this serial number.
            var app = Start(prepare: home => File.WriteAllText(Path.Combine(home, "modems.json"),
                "[{ 'Name': 'TEGAM 940', 'Address': '00:0E:0B:94:00:01', 'Kind': 'tegam', 'Model': '940', 'SerialNumber': 'T12345' }]"));
            // The calibrator is named in the settings as "name|address".
            Settings.Current.Set("Calibrator", "TEGAM 940|00:0E:0B:94:00:01");

            HomePage.Instance.SetDetailPage(MenuPages.Calibrator);
            // Opening the Calibrator page connects to that device as a Tegam.
            Assert.True(App.Bluetooth.Service.IsTegam);
            Assert.True(App.Bluetooth.ValidConnection);
            TestApp.Do(app, "back");

            // Model and serial number match the entry in the modems file.
            Assert.Equal(("940", "T12345"), (CalibratorViewModel.Instance.Model, CalibratorViewModel.Instance.SN));
            Assert.Contains("T12345", TestApp.Screen(app));
        }
    }
}
