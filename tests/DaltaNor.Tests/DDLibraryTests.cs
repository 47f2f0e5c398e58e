/*
 * Drives the DD library pages end to end through TestApp. Each test fills a fresh home folder in
 * its prepare callback, with files under web/ answering the page's server requests. It then opens
 * a page, taps through the screen text and checks files, view models and captured console output.
 * Open starts the app with a full licence and no device menu before showing a page. Output swaps
 * the console for a synchronized StringWriter that Dispose puts back, and Until polls for work
 * finished on other threads. Settings, environment variables and the selected page are static
 * state, so tests restart or reopen pages to make a change take effect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using DaltaNor.FFcppEngine;
using DaltaNor.Host;
using DaltaNor.TextResources;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using FormsBackgrounding.Messages;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so the restores below
    /// run once per test.
    /// </summary>
    public class DDLibraryTests : IDisposable
    {
        /// <summary>
        /// The console writer at construction time, which Dispose restores because Output redirects
        /// the process-wide console.
        /// </summary>
        readonly TextWriter _shown = Console.Out;

        public void Dispose()
        {
            Console.SetOut(_shown);
            // Clears the SD card variable set by the SD toggle test, so the next test sees no SD
            // card.
            Environment.SetEnvironmentVariable("DALTANOR_SDCARD", null);
        }

        const string Header = "ZenroTra, Ltd - DD Library Revsion\r\n";
        /// <summary>
        /// 1200 characters, so a file holding exactly this text shows that a shorter or longer copy
        /// was fully replaced or left alone.
        /// </summary>
        static readonly string Padding = new string('x', 1200);

        /// <summary>
        /// The default library folder under the test home; the SD test compares DDLibraryLocation
        /// against it.
        /// </summary>
        static string Lib => TestApp.Home + "/ZenroTra/FF/Library";
        /// <summary>
        /// The path under the home's web folder where a test puts what a server request returns,
        /// e.g. Web(home, "dd_library/getddlibraryversion.php").
        /// </summary>
        static string Web(string home, string file) => Path.Combine(home, "web", file);

        /// <summary>
        /// A zip of stored entries, names kept as given; names ending in '/' are folders.
        /// </summary>
        static void Zip(string path, params (string Name, string Text)[] entries)
        {
            // File.Create needs the folder to exist. A null text writes an empty entry, which is
            // how the folder entries ending in '/' are made.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
            foreach (var (name, text) in entries)
            {
                // Each entry stream is disposed before the next entry is created, since a
                // ZipArchive in Create mode allows only one open entry at a time.
                using var entry = zip.CreateEntry(name, CompressionLevel.NoCompression).Open();
                if (text != null)
                    entry.Write(System.Text.Encoding.ASCII.GetBytes(text));
            }
        }

        static void Put(string path, string text)
        {
            // Missing folders are created first, so prepare callbacks can write deep paths in one
            // call; an existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        static bool Until(Func<bool> done)
        {
            // Polls every 20 ms for at most five seconds.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            // Checks once more after the loop, so a condition met right at the deadline still
            // passes; false means it never held.
            return done();
        }

        /// <summary>
        /// Waits until the page is both selected and the one placed in Detail, so the switch has
        /// finished and not only the selection.
        /// </summary>
        static bool Shown(MenuPages page) => Until(() => HomePage.Instance.SelectedPage == page && HomePage.Instance.Detail == HomePage.Instance.CurrentPage);

        static StringWriter Output()
        {
            var output = new StringWriter();
            // Synchronized because app threads write to the console while the test reads from it.
            Console.SetOut(TextWriter.Synchronized(output));
            return output;
        }

        static App Open(MenuPages page, string answers = "", Action<string> prepare = null)
        {
            // answers feeds console dialog replies in order, one per line; prepare fills the home
            // folder before the app starts.
            var app = TestApp.Start(answers, prepare);
            DeviceExplorerViewModel.MenuControl = null;
            // The licence is set before the page is shown; tests that restart the app set it again
            // afterwards.
            App.strLicState = "FullNonExpiring";
            HomePage.Instance.SetDetailPage(page);
            return app;
        }

        /// <summary>
        /// The model of the page now shown; the cast throws if a different page is showing.
        /// </summary>
        static T Vm<T>() => (T)HomePage.Instance.Detail.BindingContext;

        [Fact]
        public void InstallDownloadsAndExtractsTheLibraryThenMovesOn()
        {
            var output = Output();
            // Serves version 2 and a zip whose files sit under Library/, plus three entries whose
            // names point outside it: a parent step, a drive prefix and a rooted path.
            var app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                Put(Web(home, "dd_library/getddlibraryversion.php"), "2\n");
                Zip(Web(home, "api/v2/ff/dd_library/download"), ("Library/", null), ("Library/DD Library Rev.dvm", Header + "2\r\n"),
                    ("Library/000001/", null), ("Library/000001/0101.ffo", Padding), ("../outside.txt", "x"), ("C:evil.txt", "x"), ("/rooted.txt", "x"));
            });
            // With a server version and no local library, the page offers Install.
            Assert.Contains("[Install]", TestApp.Screen(app));

            TestApp.Do(app, "tap Install");

            // A finished first install moves on to the Bluetooth devices page.
            Assert.True(Shown(MenuPages.BluetoothDevices));
            // The Library/ prefix is stripped, so Library/000001/0101.ffo lands at
            // FF/Library/000001/0101.ffo.
            Assert.Equal(Header + "2\r\n", File.ReadAllText(Lib + "/DD Library Rev.dvm"));
            Assert.Equal(Padding, File.ReadAllText(Lib + "/000001/0101.ffo"));
            Assert.False(File.Exists(TestApp.Home + "/ZenroTra/outside.txt"));
            // FF itself holds no files afterwards: the outward-named entries were written nowhere
            // checked here.
            Assert.Empty(Directory.GetFiles(TestApp.Home + "/ZenroTra/FF").Select(Path.GetFileName));
            // The completion message is printed on the console output.
            Assert.Contains(TextResource.DDLibraryPage_InstallCompleteMsgID, output.ToString());

            // The next start finds the library: the page says it is up to date.
            var again = TestApp.Restart();
            App.strLicState = "FullNonExpiring";
            Assert.True(DeviceExplorerViewModel.SetLibraryPath());
            HomePage.Instance.SetDetailPage(MenuPages.DDLibrary);
            var screen = TestApp.Screen(again);
            Assert.Contains(TextResource.DDLibraryPage_LibraryUpToDateID, screen);
            // The revision shown is the line after the header in the .dvm file: Header + "2\r\n"
            // reads "DD Revision: 2".
            Assert.Contains("DD Revision: 2", screen);
        }

        [Fact]
        public void InstallOverAnExistingLibraryAsksAndKeepsItsFilesButDictionariesAndRevision()
        {
            var output = Output();
            // Revision 1 exists with a.ffo and std.dct, and the zip offers revision 2 with new
            // copies of both plus b.ffo. The answers refuse the first overwrite question and
            // accept the second.
            var app = Open(MenuPages.DDLibrary, "no\nyes\n", home =>
            {
                Put(home + "/ZenroTra/FF/Library/DD Library Rev.dvm", Header + "1\r\n");
                Put(home + "/ZenroTra/FF/Library/a.ffo", "old");
                Put(home + "/ZenroTra/FF/Library/std.dct", "old");
                Put(Web(home, "dd_library/getddlibraryversion.php"), "2");
                Zip(Web(home, "api/v2/ff/dd_library/download"), ("Library/", null), ("Library/DD Library Rev.dvm", Header + "2\r\n"),
                    ("Library/a.ffo", Padding), ("Library/b.ffo", "new"), ("Library/std.dct", "new"));
            });
            var library = Vm<DDLibraryViewModel>();

            TestApp.Do(app, "tap Install");
            Assert.True(Until(() => output.ToString().Contains(TextResource.DDLibraryPage_LibraryOverwriteQuestID)));
            // Gives any work after the refusal time to run, so the unchanged revision file proves
            // nothing was written.
            Thread.Sleep(100);
            Assert.Equal(Header + "1\r\n", File.ReadAllText(Lib + "/DD Library Rev.dvm"));

            // The second tap meets the yes answer, and the install goes ahead.
            TestApp.Do(app, "tap Install");
            Assert.True(Until(() => library.Status == TextResource.DDLibraryPage_InstallCompleteID));
            // Existing .ffo files are kept and new ones added, while the .dct dictionary and the
            // revision are replaced.
            Assert.Equal("old", File.ReadAllText(Lib + "/a.ffo"));
            Assert.Equal("new", File.ReadAllText(Lib + "/b.ffo"));
            Assert.Equal("new", File.ReadAllText(Lib + "/std.dct"));
            Assert.Equal("DD Revision: 2", library.DDVersion);
            // Unlike a first install, an overwrite stays on the library page.
            Assert.Equal(MenuPages.DDLibrary, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void AFailedDownloadIsReported()
        {
            var output = Output();
            // Only the version file is served, so downloading the zip finds nothing.
            var app = Open(MenuPages.DDLibrary, prepare: home => Put(Web(home, "dd_library/getddlibraryversion.php"), "2"));

            TestApp.Do(app, "tap Install");

            Assert.True(Until(() => Vm<DDLibraryViewModel>().Status == TextResource.DDLibraryPage_ErrorContactID));
            Assert.Contains(TextResource.DDLibraryPage_StreamErrorID, output.ToString());
            // No revision file is written when the download fails.
            Assert.False(File.Exists(Lib + "/DD Library Rev.dvm"));

            // an extraction that cannot write a file ends the install the same way
            app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                Put(Web(home, "dd_library/getddlibraryversion.php"), "2");
                Zip(Web(home, "api/v2/ff/dd_library/download"), ("Library/", null), ("Library/a.ffo", Padding));
                // A folder sitting where the file a.ffo must go makes extracting that entry fail.
                Directory.CreateDirectory(home + "/ZenroTra/FF/Library/a.ffo");
            });
            TestApp.Do(app, "tap Install");
            Assert.True(Until(() => Vm<DDLibraryViewModel>().Status == TextResource.DDLibraryPage_ErrorContactID));
            // The progress display is hidden again after the failure.
            Assert.False(Vm<DDLibraryViewModel>().ProgressVisible);
        }

        [Fact]
        public void WithoutAServerVersionTheButtonRetriesAndALicenceIdMeetsTheRefusingLicenceServer()
        {
            // Nothing is served, so with no server version the button reads Retry.
            var app = Open(MenuPages.DDLibrary);
            Assert.Contains("[" + TextResource.DDLibraryPage_RetryID + "]", TestApp.Screen(app));

            // A licence ID in settings is put into the support email body.
            Acr.Settings.Settings.Current.Set("LicenseID", "123");
            Put(Web(TestApp.Home, "dd_library/getddlibraryversion.php"), "2");
            var output = Output();
            // Retry now finds version 2, and Contact then composes the email.
            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_RetryID, "tap " + TextResource.DDLibraryPage_ContactID);

            // The body joins the ID and the licence server's refusal text with no separator.
            Assert.Contains("[email] to: support@localhost; subject: " + TextResource.DDLibraryPage_DDLibrarySupportID + "; body: License ID:123License Not Found", output.ToString());
        }

        [Fact]
        public void DownloadOfABasicLibraryExtractsTheZipThePlatformLeaves()
        {
            var app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                // The revision line reads Basic. This download is DDLibrary.zip, whose files sit
                // under FF/Library/.
                Put(home + "/ZenroTra/FF/Library/DD Library Rev.dvm", Header + "Basic\r\n");
                Zip(Web(home, "dd_library/DDLibrary.zip"), ("FF/", null), ("FF/Library/", null), ("FF/Library/DD Library Rev.dvm", Header + "3\r\n"),
                    ("FF/Library/000002/", null), ("FF/Library/000002/0202.ffo", "ffo"));
            });
            var library = Vm<DDLibraryViewModel>();
            Assert.Equal("DD Revision: Basic", library.DDVersion);

            // A failed download leaves an archive from before alone.
            var web = Web(TestApp.Home, "dd_library/DDLibrary.zip");
            // The served zip is taken away, so the download fails, and the zip is parked at
            // Home/DDLibrary.zip, where a finished download is later found and deleted.
            File.Move(web, TestApp.Home + "/DDLibrary.zip");
            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_DownloadID);
            Assert.True(Until(() => library.Status == TextResource.DDLibraryPage_DownloadErrorID));
            // The revision is still Basic: the parked archive was not extracted.
            Assert.Equal("DD Revision: Basic", library.DDVersion);
            // Putting the zip back lets the next tap succeed.
            File.Move(TestApp.Home + "/DDLibrary.zip", web);

            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_DownloadID);

            Assert.True(Until(() => library.Status == TextResource.DDLibraryPage_InstallCompleteID));
            Assert.Equal("DD Revision: 3", library.DDVersion);
            // DDFunctionVisible turns false once the install completes.
            Assert.False(library.DDFunctionVisible);
            Assert.Equal("ffo", File.ReadAllText(Lib + "/000002/0202.ffo"));
            // The downloaded archive is deleted after extraction.
            Assert.False(File.Exists(TestApp.Home + "/DDLibrary.zip"));

            // unZip has left the messages: a later finished message extracts nothing.
            File.Copy(Web(TestApp.Home, "dd_library/DDLibrary.zip"), TestApp.Home + "/DDLibrary.zip");
            // A fresh finished message, with an archive in place, leaves that archive untouched
            // because the page no longer listens.
            MessagingCenter.Send(new DownloadFinishedMessage(), "DownloadFinishedMessage", true);
            Assert.True(File.Exists(TestApp.Home + "/DDLibrary.zip"));
        }

        [Fact]
        public void TheSdCardToggleSwitchesTheLibraryPathWhichTheListingAndTheExplorerKeep()
        {
            var app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                // The default library is at revision 1; the SD library is at revision 7 and holds
                // a DD under 00a1b2/0102.
                Library(home, "000001|0001|Acme|PT100");
                Put(home + "/sd/ZenroTra/FF/Library/DD Library Rev.dvm", Header + "7\r\n");
                Put(home + "/sd/ZenroTra/FF/Library/00a1b2/0102/0201.ffo", "00a1b2|0102|Sdco|TX300\n");
            });
            var library = Vm<DDLibraryViewModel>();
            // Without the SD variable there is no SD card, so the toggle is hidden.
            Assert.DoesNotContain("[" + TextResource.DDLibraryPage_SetToSDCardID + "]", TestApp.Screen(app));
            Assert.Equal(Lib, library.DDLibraryLocation);

            // A machine with an SD card.
            var sd = TestApp.Home + "/sd/ZenroTra/FF/Library";
            // The variable names the folder treated as the SD card; Dispose clears it.
            Environment.SetEnvironmentVariable("DALTANOR_SDCARD", TestApp.Home + "/sd");
            // Leaving and reopening the page rebuilds it, so it now sees the card.
            HomePage.Instance.SetDetailPage(MenuPages.About);
            HomePage.Instance.SetDetailPage(MenuPages.DDLibrary);
            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_SetToSDCardID);
            Assert.Equal(sd, library.DDLibraryLocation);
            Assert.Equal("DD Revision: 7", library.DDVersion);
            // Adding user DD files is turned off while the SD library is chosen.
            Assert.False(library.AddButtonEnabled);

            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_SetToDefaultID);
            Assert.Equal(Lib, library.DDLibraryLocation);
            Assert.Equal("DD Revision: 1", library.DDVersion);

            // Chosen again, the SD card is where the next start's pages and the explorer look.
            TestApp.Do(app, "tap " + TextResource.DDLibraryPage_SetToSDCardID);
            // The SD choice lasts across a restart: both the About page and the library page use
            // it afterwards.
            app = TestApp.Restart();
            App.strLicState = "FullNonExpiring";
            HomePage.Instance.SetDetailPage(MenuPages.About);
            Assert.Contains("DD Revision: 7", TestApp.Screen(app));
            HomePage.Instance.SetDetailPage(MenuPages.DDLibrary);
            Assert.Equal(sd, Vm<DDLibraryViewModel>().DDLibraryLocation);
            TestApp.Do(app, "tap " + TextResource.LibraryPage_ShowFileID);
            // The listing reads the SD library, whose only manufacturer folder is 00a1b2.
            Assert.True(Until(() => TestApp.Screen(app).Contains("row 0: Sdco, 00a1b2\n")));
            Assert.Contains(TextResource.DDLibraryPage_PathID + sd + "\n", TestApp.Screen(app));

            // Choosing the mobiLink modem lets the live list scan, so TT-101 can be attached while
            // the SD library is in use.
            var modem = App.Bluetooth.Service.Devices.First(d => d.Name.Contains("mobiLink"));
            Acr.Settings.Settings.Current.Set("DefaultModem", modem.Name + "|" + modem.Address);
            HomePage.Instance.SetDetailPage(MenuPages.LiveList);
            Assert.True(Until(() => LiveListViewModel.Instance.Items.Any(d => d.Tag == "TT-101")));
            TestApp.Do(app, "row " + LiveListViewModel.Instance.Items.ToList().FindIndex(d => d.Tag == "TT-101"));
            Assert.True(Until(() => DeviceExplorerViewModel.Instance?.AttachedToDevice == true));
        }

        [Fact]
        public void ProgramUpdateComparesVersionsDownloadsTheProgramAndContactsSupport()
        {
            // The version the app reports for itself; the server first answers with this same
            // value.
            var current = Version.Plugin.CrossVersion.Current.Version;
            var app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                Put(Web(home, "dd_library/getappversion.php"), current);
                Put(Web(home, "dd_library/getdownloadprogram.php"), Padding);
                // A longer file already sits at the program's path, so the download must replace
                // it fully and leave exactly Padding.
                Put(home + "/ZenroTra/com.zenrotra.devcomff.apk", Padding + "of an older, longer program");
            });
            TestApp.Do(app, "tap " + TextResource.Menu_ProgramUpdateID);
            Assert.Equal(MenuPages.ProgramUpdate, HomePage.Instance.SelectedPage);
            // Equal versions mean the program is up to date.
            Assert.Contains(TextResource.UpdatePage_UpToDateID, TestApp.Screen(app));

            // 99.0 is above the app's version, so an update is offered.
            Put(Web(TestApp.Home, "dd_library/getappversion.php"), "99.0");
            var output = Output();
            TestApp.Do(app, "tap " + TextResource.Menu_ProgramUpdateID);
            Assert.Contains(TextResource.UpdatePage_UpdateAvailID, TestApp.Screen(app));
            TestApp.Do(app, "tap Install");
            var update = Vm<ProgramUpdateViewModel>();
            // Status is compared with a plain literal, not a text resource.
            Assert.True(Until(() => update.Status == "Download Complete"));
            Assert.Equal(Padding, File.ReadAllText(TestApp.Home + "/ZenroTra/com.zenrotra.devcomff.apk"));
            Assert.Contains("[alert] " + TextResource.UpdatePage_DownloadCompleteID, output.ToString());

            Acr.Settings.Settings.Current.Set("LicenseID", "123");
            HomePage.Instance.SetDetailPage(MenuPages.About);
            // Contact from the update page uses the update subject with the same licence body as
            // the library page.
            TestApp.Do(app, "tap " + TextResource.Menu_ProgramUpdateID, "tap " + TextResource.DDLibraryPage_ContactID);
            Assert.Contains("[email] to: support@localhost; subject: " + TextResource.UpdatePage_SupportID + "; body: License ID:123License Not Found", output.ToString());
        }

        [Fact]
        public void DocumentViewerShowsItsFileAndTheWebViewMailsThePdf()
        {
            var app = Open(MenuPages.About, prepare: home => Put(home + "/device.pdf", "%PDF"));
            // ReturnTo names the page the Return button goes back to.
            DocumentViewerViewModel.ReturnTo = MenuPages.About;
            HomePage.Instance.SetDetailPage(MenuPages.DocViewer);
            Assert.Contains(TestApp.Home + "/device.pdf", TestApp.Screen(app));
            TestApp.Do(app, "tap " + TextResource.Document_ReturnID);
            Assert.Equal(MenuPages.About, HomePage.Instance.SelectedPage);
            File.Delete(TestApp.Home + "/device.pdf");
            HomePage.Instance.SetDetailPage(MenuPages.DocViewer);
            // Once the file is gone, SourceFile is an empty string.
            Assert.Equal("", Vm<DocumentViewerViewModel>().SourceFile);

            WebViewViewModel.Uri = TestApp.Home + "/ZenroTra/T1.pdf";
            // bPDF is static, so it is set back to false at the end for later tests.
            WebViewViewModel.bPDF = true;
            HomePage.Instance.SetDetailPage(MenuPages.WebView);
            var output = Output();
            TestApp.Do(app, "tap " + TextResource.AboutPage_SendEmailID);
            Assert.Contains("[email] to: ; subject: DaltaNorFF FF Device Configuration File; body: PDF File Attached; attachments: " + WebViewViewModel.Uri, output.ToString());
            WebViewViewModel.bPDF = false;
        }

        /// <summary>
        /// Writes a revision 1 library. For each "manufacturer|device|maker|model" string it writes
        /// an .ffo holding that string at manufacturer/device/0X01.ffo, where X is the device's
        /// last character: "000001|0002|Acme|FT200" gives 000001/0002/0201.ffo.
        /// </summary>
        static void Library(string home, params string[] ffos)
        {
            Put(home + "/ZenroTra/FF/Library/DD Library Rev.dvm", Header + "1\r\n");
            foreach (var ffo in ffos)
            {
                var names = ffo.Split('|');
                Put(home + "/ZenroTra/FF/Library/" + names[0] + "/" + names[1] + "/0" + names[1].Last() + "01.ffo", ffo + "\n");
            }
        }

        /// <summary>
        /// The listing shows a file the test just wrote with today's date, in this format.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        [Fact]
        public void ShowLibraryListsManufacturersThenTheDevicesOfOne()
        {
            var app = Open(MenuPages.DDLibrary, prepare: home => Library(home, "000001|0001|Acme|PT100", "000001|0002|Acme|FT200", "000002|0001|Zeta|TT"));

            TestApp.Do(app, "tap " + TextResource.LibraryPage_ShowFileID);

            // One row per manufacturer folder, each showing the maker name and the folder name.
            Assert.True(Until(() => TestApp.Screen(app).Contains("row 0: Acme, 000001\nrow 1: Zeta, 000002\n")));
            TestApp.Do(app, "row 0");
            // FT200 comes before PT100 even though its folder 0002 follows 0001; the revisions 02
            // and 01 match the 0201 and 0101 file names.
            Assert.Contains("row 0: FT200 |   Rev: 02, DD: " + Today + "\nrow 1: PT100 |   Rev: 01, DD: " + Today + "\n", TestApp.Screen(app));
        }

        [Fact]
        public void AUserDDFileIsCopiedIntoTheLibraryFolderTheEngineNames()
        {
            var app = Open(MenuPages.DDLibrary, prepare: home =>
            {
                Library(home, "000001|0001|Acme|PT100");
                // The first line of the .ffo names manufacturer 000003 and device 0007, which
                // become the target folders.
                Put(home + "/Download/dd/0101.ffo", "000003|0007|Userco|UD1\nffo");
                Put(home + "/Download/dd/0101.sym", "sym");
                Put(home + "/Download/dd/0101.cff", "cff");
                // other.txt matches no DD file type and is never offered.
                Put(home + "/Download/dd/other.txt", "");
                // Earlier, longer copies are replaced.
                Put(Lib + "/000003/0007/0101.sym", Padding);
                Put(Lib + "/000003/0007/0101.cff", Padding);
            });
            TestApp.Do(app, "tap " + TextResource.LibraryPage_ShowFileID);
            Assert.True(Shown(MenuPages.DDFileShow));
            // Show File goes to the listing, back returns, and Add File then opens the file
            // picker.
            TestApp.Do(app, "back", "tap " + TextResource.LibraryPage_AddFileID);

            Assert.Equal(MenuPages.DDFileSelect, HomePage.Instance.SelectedPage);
            // Folders are listed first, and row 0 opens Download/dd.
            Assert.Contains("row 0: dd\n", TestApp.Screen(app));
            TestApp.Do(app, "row 0");
            // Only the .ffo is offered at first, and Add File stays off until a row is picked.
            Assert.EndsWith("row 0: 0101.ffo\n[Add File] (off)\n[Cancel]\n", TestApp.Screen(app).Replace("[Back]\n", ""));
            TestApp.Do(app, "row 0", "tap Add File");
            // After the .ffo is added, the picker asks for the .cff.
            Assert.Contains("row 0: 0101.cff\n", TestApp.Screen(app));
            var output = Output();
            TestApp.Do(app, "row 0", "tap Add File");

            var target = Lib + "/000003/0007/";
            // Only the first line of the success message is matched.
            Assert.True(Until(() => output.ToString().Contains(TextResource.HART_DD_FileAddSuccessID.Split('\n')[0])));
            // The .sym is never picked yet is copied too; both copies, shorter than the earlier
            // files, must fully replace them.
            Assert.Equal("sym", File.ReadAllText(target + "0101.sym"));
            Assert.Equal("cff", File.ReadAllText(target + "0101.cff"));
            Assert.Equal(MenuPages.DDLibrary, HomePage.Instance.SelectedPage);
            TestApp.Do(app, "tap " + TextResource.LibraryPage_ShowFileID);
            // The added manufacturer 000003 now appears as the second row.
            Assert.True(Until(() => TestApp.Screen(app).Contains("row 1: Userco, 000003")));
        }

        /// <summary>
        /// Sends a status line the way the engine does: the numeric type, a bar, then the data.
        /// </summary>
        static void Status(StatusTypes type, string data) =>
            MessagingCenter.Send(DependencyService.Get<IFFcppEngine>(), "FFcitStatusMessage", (int)type + "|" + data);

        [Fact]
        public void TheListingShowsManufacturersThenTheDevicesOfOne()
        {
            var app = Open(MenuPages.DDLibrary, prepare: home => Put(home + "/ZenroTra/FF/Library/DD Library Rev.dvm", Header + "1\r\n"));

            // A listing arrives as a start, data lines, then done.
            Status(StatusTypes.DDListStart, "");
            // Each entry holds M> maker, D> device, R> revision, the file and the DD date; the
            // Standard entry does not appear among the makers.
            foreach (var entry in new[] { "M>Zeta Inc,D>TT,R>2,tt.ffo,2021", "M>Acme,D>PT,R>1,pt.ffo,2020", "M>Acme,D>FT,R>3,ft.ffo,2019", "M>Standard, 000000,D>Std,R>1,s.ffo,2000" })
                Status(StatusTypes.DDListData, entry);
            Status(StatusTypes.DDLIistDone, "");

            Assert.True(Shown(MenuPages.DDFileShow));
            var show = Vm<DDLibraryShowViewModel>();
            // Makers are sorted, and Acme appears once though it has two devices.
            Assert.Equal(new[] { "Acme", "Zeta Inc" }, show.Items.Select(i => i.Name));
            TestApp.Do(app, "row 0");
            // Acme's devices are sorted by name, with each revision and date held in Name2.
            Assert.Equal(new[] { "FT|  Rev: 3, DD: 2019", "PT|  Rev: 1, DD: 2020" }, show.Items.Select(i => i.Name + "|" + i.Name2));
            TestApp.Do(app, "back");
            // Back returns to the two makers.
            Assert.Equal(2, show.Items.Count);
        }
    }
}
