/*
 * Drives the licensing, agreement, purchase and About screens through TestApp's typed and tapped
 * commands. It then checks the rendered screen, the console output, the stored settings and the
 * selected menu page. Two doubles replace outside services. StartWith registers a Licence as the
 * ILicenseManager singleton, so a test picks the licence state, the status text and the server's
 * answer. PaidBilling is swapped into CrossInAppBilling for the purchase cases. Several tests set
 * the static App.strLicState to a full licence before opening pages that are closed while
 * unlicensed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.Settings;
using DaltaNor.Host;
using DaltaNor.Licensing;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    /// <summary>
    /// Each test begins with TestApp.Start, which gives it a fresh storage folder and fresh
    /// settings. Tests run one at a time because they share statics such as App.strLicState and
    /// HomePage.Instance.
    /// </summary>
    public class LicensingTests
    {
        /// <summary>
        /// A licence as the test states it, in place of the refusing library.
        /// </summary>
        class Licence : ILicenseManager
        {
            /// <summary>
            /// StartWith copies State into App.strLicState and RefreshStatus returns it.
            /// RefreshStatus hands Status back through its ref argument, and the page shows it
            /// after "Status: ".
            /// </summary>
            public string State, Status;
            /// <summary>
            /// One answer serves Activate, Register and Deactivate alike, so a test decides in one
            /// place whether the server agrees.
            /// </summary>
            public bool Answer;
            /// <summary>
            /// Counts calls so a test can check that Check In reached the manager exactly once.
            /// </summary>
            public int Deactivations;

            public bool RequiresLicensing() => true;
            public bool Initialize(string storageDir, string licenseDir) => true;
            public bool Refresh() => true;
            /// <summary>
            /// Overwrites the caller's status every time, even with null when Status is unset.
            /// </summary>
            public string RefreshStatus(ref string status) { status = Status; return State; }
            public bool Activate(int licenseId, string password, string email) => Answer;
            public bool Register(int licenseId, string password, string deviceSN, string company, string email) => Answer;
            public bool Deactivate() { Deactivations++; return Answer; }
        }

        /// <summary>
        /// A store that has taken the payment; the licence server (RegisterApp/TransferApp) still refuses.
        /// </summary>
        class PaidBilling : IInAppBilling
        {
            /// <summary>
            /// The same purchase object comes back from PurchaseAsync and, when owned, from
            /// GetPurchasesAsync, so both paths see one order.
            /// </summary>
            readonly InAppBillingPurchase _purchase = new InAppBillingPurchase { Id = "order-1", ProductId = "DaltaNor.iOS.Purchase" };
            /// <summary>
            /// Decides whether GetPurchasesAsync lists the purchase. The theory below pairs false
            /// and true with different reports.
            /// </summary>
            public bool Owned;

            public Task<bool> ConnectAsync(ItemType itemType) => Task.FromResult(true);
            public Task DisconnectAsync() => Task.CompletedTask;
            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Owned ? new[] { _purchase } : Enumerable.Empty<InAppBillingPurchase>());
            /// <summary>
            /// Every purchase succeeds, whatever the product id or payload.
            /// </summary>
            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload) => Task.FromResult(_purchase);
        }

        /// <summary>
        /// What the app prints while doing the action; purchase and restore finish on a worker
        /// thread, so the caller may wait until the output shows their end.
        /// </summary>
        static string Output(Action action, Func<string, bool> until = null)
        {
            // The original writer is kept so the finally block can restore it even if the action
            // throws.
            var shown = Console.Out;
            var output = new StringWriter();
            // Synchronized because a worker thread may write while the SpinUntil predicate reads
            // the captured text.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                action();
                // With no until, the predicate is true at once and nothing waits. Otherwise it
                // polls for up to 5000 ms. A timeout does not fail here; the caller's asserts then
                // judge whatever was captured.
                SpinWait.SpinUntil(() => until?.Invoke(output.ToString()) ?? true, 5000);
            }
            finally { Console.SetOut(shown); }
            // Read after the console is restored, so output written later is not included.
            return output.ToString();
        }

        /// <summary>
        /// Order matters: Start builds a fresh app, then the licence is registered and its State
        /// copied, and only then is HomePage built, so the new pages see the test's licence.
        /// </summary>
        static App StartWith(Licence licence, MenuPages page)
        {
            var app = TestApp.Start();
            DependencyService.RegisterSingleton<ILicenseManager>(licence);
            App.strLicState = licence.State;
            app.MainPage = new HomePage(page);
            return app;
        }

        /// <summary>
        /// Creates the library folders and writes the revision on the second line. For example,
        /// "Rev 2.7" gives "DD Library\nRev 2.7\n", which About shows as "DD Revision: Rev 2.7".
        /// </summary>
        static void WriteDDLibrary(string home, string revision) =>
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(home, "ZenroTra", "FF", "Library")).FullName, "DD Library Rev.dvm"), "DD Library\n" + revision + "\n");

        [Fact]
        public void ActivationIsRefusedAndTheAppStaysUnlicensed()
        {
            // No Licence double is registered here, so the app's own manager answers.
            var app = TestApp.Start();

            // The e-mail goes into the TabletSN field; activation takes the e-mail as its third
            // argument.
            TestApp.Do(app, "type LicenseId 12345", "type Password secret", "type TabletSN me@localhost", "tap Activate License");

            Assert.Equal("Unlicensed", App.strLicState);
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
            Assert.Contains("Status: Not Currently Licensed", TestApp.Screen(app));
            Assert.Contains("[Activate License]", TestApp.Screen(app));
        }

        [Fact]
        public void LicenceManagerMapsEveryRefusalToFalse()
        {
            TestApp.Start();
            var manager = new LicenseManager();
            string status = null;

            // Every call is refused, and the state reported afterwards is "Unlicensed".
            Assert.False(manager.Initialize(TestApp.Home, TestApp.Home));
            Assert.False(manager.Activate(12345, "secret", "me@localhost"));
            Assert.False(manager.Register(12345, "secret", "SN1", "ZenroTra", "me@localhost"));
            Assert.False(manager.Deactivate());
            Assert.Equal("Unlicensed", manager.RefreshStatus(ref status));
        }

        /// <summary>
        /// Three bad inputs: an empty id, an id with a letter and an empty e-mail. All of them give
        /// the same alert and keep the Licensing page.
        /// </summary>
        [Theory]
        [InlineData("", "secret", "me@localhost")]
        [InlineData("12a45", "secret", "me@localhost")]
        [InlineData("12345", "secret", "")]
        public void MissingOrNonNumericFieldIsReported(string id, string password, string email)
        {
            var app = TestApp.Start();

            var output = Output(() => TestApp.Do(app, "type LicenseId " + id, "type Password " + password, "type TabletSN " + email, "tap Activate License"));

            Assert.Contains("[alert] License Registration: Please enter valid license and password!", output);
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
        }

        /// <summary>
        /// Only TimeLimited with days left shows Evaluation; "0 days remaining" hides it although
        /// the state is the same. A full licence shows Check In in place of Activate License.
        /// </summary>
        [Theory]
        [InlineData("FullNonExpiring", "Serial Number: 7", "[Check In]", false)]
        [InlineData("TimeLimited", "5 days remaining", "[Activate License]", true)]
        [InlineData("TimeLimited", "10 days remaining", "[Activate License]", true)]
        [InlineData("TimeLimited", "0 days remaining", "[Activate License]", false)]
        [InlineData("Unlicensed", "Not Currently Licensed", "[Activate License]", false)]
        public void LicensingPageShowsTheManagersStatus(string state, string status, string button, bool evaluation)
        {
            var app = StartWith(new Licence { State = state, Status = status }, MenuPages.Licensing);
            var screen = TestApp.Screen(app);

            Assert.Contains("Status: " + status, screen);
            Assert.Contains(button, screen);
            Assert.Equal(evaluation, screen.Contains("[Evaluation]"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CheckInDeactivatesAndShutsDownWhenTheServerAgrees(bool agrees)
        {
            var licence = new Licence { State = "FullNonExpiring", Status = "Serial Number: 7", Answer = agrees };
            var app = StartWith(licence, MenuPages.Licensing);

            TestApp.Do(app, "tap Check In");

            // Deactivate runs once whatever the answer, but the app shuts down only when it
            // returns true.
            Assert.Equal(1, licence.Deactivations);
            Assert.Equal(agrees, TestApp.ShutDown);
        }

        [Fact]
        public void EvaluationGoesToTheModemsWhenNoneIsChosen()
        {
            var app = StartWith(new Licence { State = "TimeLimited", Status = "5 days remaining" }, MenuPages.Licensing);
            // Evaluation needs the library file, as the purchase-page test without it shows. With
            // the file present and no modem chosen, the app moves on to the Bluetooth device list.
            WriteDDLibrary(TestApp.Home, "Rev 1");

            TestApp.Do(app, "tap Evaluation");

            Assert.Equal(MenuPages.BluetoothDevices, HomePage.Instance.SelectedPage);
        }

        [Theory]
        [InlineData("Privacy Policy", "http://www.partner.example/site/privacy/")]
        [InlineData("Download and Install Demo", "https://www.vendor.example/online_store/devcomffdroid/")]
        public void WebPagesShowTheAddressAndReturnToLicensing(string button, string address)
        {
            var app = TestApp.Start();

            TestApp.Do(app, "tap " + button);
            Assert.Equal(MenuPages.WebView, HomePage.Instance.SelectedPage);
            Assert.Contains(address, TestApp.Screen(app));

            // Back returns to Licensing, where these web pages are opened from.
            TestApp.Do(app, "tap Back");
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
        }

        [Theory]
        [InlineData("Unlicensed", "Accept", "Yes", MenuPages.Licensing)]
        [InlineData("FullNonExpiring", "Accept", "Yes", MenuPages.BluetoothDevices)]
        [InlineData("Unlicensed", "Do Not Accept", "No", MenuPages.Eula)]
        public void EulaAnswerIsStoredAndDeclineShutsDown(string state, string button, string stored, MenuPages next)
        {
            var app = TestApp.Start();
            TestApp.Do(app, "tap End User License Agreement");
            Assert.Contains("END USER LICENCE AGREEMENT", TestApp.Screen(app));
            // Set after the EULA page is open so the state only decides where Accept leads:
            // licensed goes to the Bluetooth devices, unlicensed back to Licensing.
            App.strLicState = state;

            TestApp.Do(app, "tap " + button);

            Assert.Equal(stored, Settings.Current.Get<string>("EULA"));
            Assert.Equal(next, HomePage.Instance.SelectedPage);
            // Only a decline shuts down, and the page then stays on Eula.
            Assert.Equal(stored == "No", TestApp.ShutDown);
        }

        [Fact]
        public void DeviceEulaShowsItsTextAndReturnsToLicensing()
        {
            var app = TestApp.Start();

            ((LicensingViewModel)HomePage.Instance.Detail.BindingContext).EULADeviceCommand.Execute(null);
            Assert.Contains("DEVICE LICENCE AGREEMENT", TestApp.Screen(app));

            TestApp.Do(app, "tap OK");
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
        }

        [Theory]
        [InlineData("Accept", "Yes")]
        [InlineData("Do Not Accept", "No")]
        public void DDLicenseAnswerIsStoredUnderTheAppEulaKey(string button, string stored)
        {
            var app = TestApp.Start();
            // DDLicense is not among the pages open while unlicensed, so a full licence is set
            // before navigating there.
            App.strLicState = "FullNonExpiring";
            HomePage.Instance.SetDetailPage(MenuPages.DDLicense);
            Assert.Contains("DEVICE DESCRIPTION LIBRARY LICENCE", TestApp.Screen(app));

            TestApp.Do(app, "tap " + button);

            // The answer lands in the same "EULA" setting that the app's own agreement uses.
            Assert.Equal(stored, Settings.Current.Get<string>("EULA"));
            Assert.Equal(stored == "No", TestApp.ShutDown);
            // Accepting returns to Licensing; declining shuts down and stays on DDLicense.
            Assert.Equal(stored == "No" ? MenuPages.DDLicense : MenuPages.Licensing, HomePage.Instance.SelectedPage);
        }

        [Theory]
        [InlineData("Purchase License", "Invalid purchase response received from server.")]
        [InlineData("Restore Last Purchase", null)]
        public void UnpaidStoreLicensesNothing(string button, string report)
        {
            // Queues one line of console input for the dialogs the purchase flow reads.
            var app = TestApp.Start("me@localhost\n");
            HomePage.Instance.SetDetailPage(MenuPages.Purchase);
            // No Licence double is registered, so the purchase page reports the trial as over.
            Assert.Contains("Status: Your free trial period has ended.", TestApp.Screen(app));

            var main = app.MainPage;
            // Replacing MainPage marks the end of the worker-thread purchase or restore, so the
            // wait ends there. The restore case has no report to check, hence the null.
            var output = Output(() => TestApp.Do(app, "tap " + button), _ => app.MainPage != main);

            if (report != null)
                Assert.Contains(report, output);
            // A default of false means the check fails only if "Licensed" was stored as true.
            Assert.False(Settings.Current.Get<bool>("Licensed", false));
            Assert.Equal(MenuPages.Purchase, HomePage.Instance.SelectedPage);
            Assert.Equal("Unlicensed", App.strLicState);
        }

        [Theory]
        [InlineData(false, "Purchase License", "Purchase connot be written")]
        [InlineData(true, "Purchase License", "Purchase connot be found")]
        [InlineData(true, "Restore Last Purchase", "Purchase connot be found")]
        public void LicenceServerRefusalLicensesNothing(bool owned, string button, string report)
        {
            var app = TestApp.Start("me@localhost\n");
            HomePage.Instance.SetDetailPage(MenuPages.Purchase);
            // The paid store is swapped in for this test, and the finally block puts back an
            // unpaid store for later tests.
            CrossInAppBilling.Current = new PaidBilling { Owned = owned };
            try
            {
                // Waits until the expected report appears, since the refusal is printed from a
                // worker thread.
                var output = Output(() => TestApp.Do(app, "tap " + button), shown => shown.Contains(report));

                Assert.Contains(report, output);
                // Contains, not Get: neither key may be written at all, not even as false.
                Assert.False(Settings.Current.Contains("Licensed"));
                Assert.False(Settings.Current.Contains("PurchaseId"));
            }
            finally
            {
                CrossInAppBilling.Current = new UnpaidBilling();
            }
        }

        [Fact]
        public void PurchaseCheckInDropsThePurchaseAndShutsDown()
        {
            var app = TestApp.Start();
            // Marked licensed before HomePage is built, so the purchase page opens as licensed.
            Settings.Current.Set("Licensed", true);
            app.MainPage = new HomePage(MenuPages.Purchase);

            TestApp.Do(app, "tap Check In");

            // With a default of true, this passes only if "Licensed" is now stored as false;
            // removing the key would read back as true and fail.
            Assert.False(Settings.Current.Get<bool>("Licensed", true));
            Assert.True(TestApp.ShutDown);
        }

        [Fact]
        public void PurchaseEvaluationNeedsTheDDLibrary()
        {
            var app = TestApp.Start();
            // Five days left shows on the purchase page as "License expires in 5 days".
            Settings.Current.Set("DaysRemaining", 5);
            app.MainPage = new HomePage(MenuPages.Purchase);
            Assert.Contains("License expires in 5 days", TestApp.Screen(app));

            var output = Output(() => TestApp.Do(app, "tap Evaluation"));

            // No library file was written in this storage folder, so Evaluation alerts.
            Assert.Contains("[alert] DD Library Error", output);
        }

        [Theory]
        [InlineData("Rev 2.7", "DD Revision: Rev 2.7")]
        [InlineData(null, "DD Revision: DD Libary Errors")]
        public void AboutShowsTheRevisionsAndContacts(string revision, string shown)
        {
            var app = TestApp.Start();
            // The null case writes no file, so About shows the library error text.
            if (revision != null)
                WriteDDLibrary(TestApp.Home, revision);
            App.strLicState = "FullNonExpiring";

            HomePage.Instance.SetDetailPage(MenuPages.About);
            var screen = TestApp.Screen(app);

            // The program revision is read from the CrossVersion plugin.
            Assert.Contains("Program Revision: " + Version.Plugin.CrossVersion.Current.Version, screen);
            Assert.Contains(shown, screen);
            Assert.Contains("000-000-0000", screen);
            Assert.Contains("http://localhost/", screen);

            // A library installed meanwhile is shown on the next visit.
            WriteDDLibrary(TestApp.Home, "Rev 3");
            // Check Version opens ProgramUpdate and Back returns to About, which reads the library
            // file again and shows the new revision.
            TestApp.Do(app, "tap Check Version", "tap Back");
            Assert.Contains("DD Revision: Rev 3", TestApp.Screen(app));
        }

        [Fact]
        public void AboutSendsTheSupportEmail()
        {
            var app = TestApp.Start();
            App.strLicState = "FullNonExpiring";
            HomePage.Instance.SetDetailPage(MenuPages.About);

            // Send Email acts only once licensed; at start it is reported as disabled while
            // unlicensed.
            var output = Output(() => TestApp.Do(app, "tap Send Email"));
            Assert.Contains("[email] to: support@localhost; subject: Email 'Support' DaltaNorFF.Droid", output);
        }

        [Fact]
        public void AboutUpdatesOpensProgramUpdate()
        {
            var app = TestApp.Start();
            App.strLicState = "FullNonExpiring";
            HomePage.Instance.SetDetailPage(MenuPages.About);

            TestApp.Do(app, "tap Check Version");
            Assert.Equal(MenuPages.ProgramUpdate, HomePage.Instance.SelectedPage);
        }
    }
}
