/*
 * Drives the app through TestApp command strings such as "tap", "type", "row" and "menu", then
 * checks the screen text, the stored settings, the selected page, console output and the accounts
 * kept by the stub CloudServer. Licensed starts a fully licensed app. Cloud adds three accounts
 * and signs in. Watch swaps pre-built pages into HomePage and counts their view models' property
 * raises in _raised, and Await and Until poll on those counts or on a condition because cloud
 * replies arrive later. Settings.Current, HomePage.Instance, _raised and Console.Out are static
 * and shared by every test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Acr.Settings;
using DaltaNor.Stubs.Cloud;
using Newtonsoft.Json.Linq;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The prepare callback gets the test home directory (the first test builds a library under
        /// it) before the app starts; the licence state is set only after the start, so callers
        /// wanting another state overwrite App.strLicState themselves.
        /// </summary>
        static App Licensed(string answers = "", Action<string> prepare = null)
        {
            var app = TestApp.Start(answers, prepare);
            App.strLicState = "FullNonExpiring";
            // An earlier test's explorer is no part of this start.
            DeviceExplorerViewModel.Instance = null;
            return app;
        }

        /// <summary>
        /// Licensed, cloud on, signed in as 1001 (ann, group admin to be) with 1002 (bob) and 1003 (cy) also signed up.
        /// </summary>
        static App Cloud(string answers = "")
        {
            // Accounts are added before signing in; SignIn only writes settings, so the server is
            // first asked when a page is opened later.
            var app = Licensed(answers);
            CloudServer.AddAccount("1001", "pw", "ann@example.com");
            CloudServer.AddAccount("1002", "pw", "bob@example.com");
            CloudServer.AddAccount("1003", "pw", "cy@example.com");
            SignIn("1001");
            Settings.Current.Set("Cloud", (byte)1);
            // Each Watch puts its page into HomePage's cache for that menu, so navigating there
            // later shows this instance and its raises are counted.
            Watch(MenuPages.UserManagement, new DaltaNor.Views.Pages.UserPage(), "SelectedCopy");
            Watch(MenuPages.Group, new DaltaNor.Views.Pages.GroupPage(), "Status");
            Watch(MenuPages.UserList, new DaltaNor.Views.Pages.UserListPage(), "Width7");
            Watch(MenuPages.GroupAdmin, new DaltaNor.Views.Pages.GroupAdminPage(), "State");
            return app;
        }

        /// <summary>
        /// Switching user takes effect only at the next cloud request, which Visit and Manage
        /// trigger by opening the user page.
        /// </summary>
        static void SignIn(string id)
        {
            Settings.Current.Set("LicenseID", id);
            Settings.Current.Set("Password", "pw");
        }

        /// <summary>
        /// Polls every 10 ms for at most ms/10 tries (2000 gives 200 tries, about 2 s), then
        /// asserts once more, so a condition that never holds fails the test and one already true
        /// returns without sleeping.
        /// </summary>
        static void Until(Func<bool> done, int ms = 2000)
        {
            for (int i = 0; i < ms / 10 && !done(); i++)
                Thread.Sleep(10);
            Assert.True(done());
        }

        /// <summary>
        /// Runs the commands and waits until the console has shown the text.
        /// </summary>
        static void Shows(App app, string text, params string[] commands)
        {
            // The writer is synchronized because the awaited text may be written from another
            // thread while Until reads it; the finally restores the console even when the wait
            // fails.
            var was = Console.Out;
            var said = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(said));
            try
            {
                TestApp.Do(app, commands);
                Until(() => said.ToString().Contains(text));
            }
            finally { Console.SetOut(was); }
        }

        /// <summary>
        /// Unlike Shows this does not wait, so only text written before act returns is caught; it
        /// suits messages a command writes at once.
        /// </summary>
        static string Said(Action act)
        {
            var was = Console.Out;
            var said = new StringWriter();
            Console.SetOut(said);
            try { act(); } finally { Console.SetOut(was); }
            return said.ToString();
        }

        /// <summary>
        /// Keyed by property name alone and never reset, so raises from any watched page with the
        /// same name add together; Await only compares with the count taken before its commands, so
        /// earlier totals do not matter.
        /// </summary>
        static readonly ConcurrentDictionary<string, int> _raised = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Builds the page of a cloud screen ahead and counts the raises of the property its view model raises last after a cloud reply.
        /// </summary>
        static void Watch(MenuPages menu, Xamarin.Forms.Page page, string property)
        {
            ((Xamarin.Forms.Page[])typeof(HomePage).GetField("_pages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HomePage.Instance))[(int)menu] = page;
            ((System.ComponentModel.INotifyPropertyChanged)page.BindingContext).PropertyChanged += (s, e) => { if (e.PropertyName == property) _raised.AddOrUpdate(property, 1, (k, n) => n + 1); };
        }

        /// <summary>
        /// Runs the commands and waits until the view model has raised the property once more.
        /// </summary>
        static void Await(App app, string property, params string[] commands)
        {
            // A property never raised reads as 0; any raise after this point, caused by the
            // commands or not, ends the wait.
            int n = _raised.GetValueOrDefault(property);
            TestApp.Do(app, commands);
            Until(() => _raised.GetValueOrDefault(property) > n);
        }

        static string Visit(App app, string id)
        {
            // Goes through Settings and taps User so the user page reloads the account for the
            // newly signed-in ID.
            SignIn(id);
            HomePage.Instance.SetDetailPage(MenuPages.Settings);
            Await(app, "SelectedCopy", "tap User");
            // When a membership request is still out, the wait goes on until the pending group
            // name is filled, so the returned screen includes it.
            Until(() => !UserViewModel.Instance._membershipRequested || UserViewModel.Instance.PendingGroupName != "");
            return TestApp.Screen(app);
        }

        static string Manage(App app, string id)
        {
            // Manage signs in again through Visit, which also resets the password to "pw".
            Visit(app, id);
            TestApp.Do(app, "tap Manage");
            return TestApp.Screen(app);
        }

        /// <summary>
        /// Opens the live list over a real device, attaches the explorer, then checks that saving
        /// settings stores the unpolled range, detaches and returns to the live list.
        /// </summary>
        [Fact]
        public void SettingsPageLoadsAndSavesThenDetachesAndOpensTheLiveList()
        {
            var app = Licensed("", home =>
            {
                // Writes a library revision file and one device entry under the home directory
                // before the app starts.
                string library = Path.Combine(home, "ZenroTra", "FF", "Library");
                Directory.CreateDirectory(Path.Combine(library, "00a1b2", "0102"));
                File.WriteAllText(Path.Combine(library, "DD Library Rev.dvm"), "DD Library\r\n9\r\n");
                File.WriteAllText(Path.Combine(library, "00a1b2", "0102", "0201.ffo"), "00a1b2|0102|Maker|Model\n");
            });
            App.Bluetooth.Service.DoDiscovery();
            var modem = App.Bluetooth.Service.Devices.First(d => d.Name.Contains("mobiLink"));
            // The default modem is stored as name and address joined by "|".
            Settings.Current.Set("DefaultModem", modem.Name + "|" + modem.Address);
            HomePage.Instance.SetDetailPage(MenuPages.LiveList);
            Until(() => LiveListViewModel.Instance.Items.Any(d => d.Tag == "TT-101"), 5000);
            // The row is tapped by its index in the live list, found by tag.
            TestApp.Do(app, "row " + LiveListViewModel.Instance.Items.ToList().FindIndex(d => d.Tag == "TT-101"));
            Until(() => DeviceExplorerViewModel.Instance?.AttachedToDevice == true && DeviceExplorerViewModel.Instance.MenuText == "Available Blocks", 5000);

            TestApp.Do(app, "menu", "tap Settings");
            string screen = TestApp.Screen(app);
            Assert.Contains(modem.Name, screen);
            // 247 is the default last unpolled address on a fresh settings page.
            Assert.Contains("LastUnpolledAddr = 247", screen);
            Assert.True(SettingsViewModel.Instance.ResetCommand.CanExecute(null));

            TestApp.Do(app, "type SlotTime 9", "type FirstUnpolledAddr 100", "type LastUnpolledAddr 200", "tap Save Settings");
            Assert.Equal("9", Settings.Current.Get<string>("SlotTime"));
            Assert.Equal("100", Settings.Current.Get<string>("FirstUnpolledNode"));
            // The count is stored as Last minus First: 200 − 100 gives 100, not 101.
            Assert.Equal("100", Settings.Current.Get<string>("NumConsecUnpolledNodes"));
            // Saving has detached the explorer and gone back to the live list.
            Assert.False(DeviceExplorerViewModel.Instance.AttachedToDevice);
            Assert.Equal(MenuPages.LiveList, HomePage.Instance.SelectedPage);

            TestApp.Do(app, "menu", "tap Settings");
            screen = TestApp.Screen(app);
            Assert.Contains("LastUnpolledAddr = 200", screen);
            // With 100 to 200 unpolled, the polled ranges around them show as 17 to 99 and 201 to
            // 255.
            Assert.Contains("17 to 99, 201 to 255", screen);
            // Later tests wait for the last explorer's menu, which a detached one never shows again.
            DeviceExplorerViewModel.Instance = null;
        }

        [Fact]
        public void CloudSwitchIsRefusedUnlessLicensedAndModemTypeAndResetSave()
        {
            // A time-limited licence must block the cloud switch both when saving and when opening
            // User.
            var app = Licensed();
            App.strLicState = "TimeLimited";
            Settings.Current.Set("DefaultModem", "mobiLink 7|00:11:22:33:44:55");
            // "tap Disabled" then "row 1" picks the enabled choice of the cloud switch.
            TestApp.Do(app, "menu", "tap Settings", "tap Disabled", "row 1");
            string said = Said(() => TestApp.Do(app, "tap Save Settings"));
            Assert.Contains("not licensed", said);
            // The refused save stores no Cloud key at all.
            Assert.False(Settings.Current.Contains("Cloud"));
            said = Said(() => TestApp.Do(app, "menu", "tap Settings", "tap User"));
            Assert.Contains("not licensed", said);
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);

            App.strLicState = "FullNonExpiring";
            // The same cloud choice now saves, together with Bluetooth, row 1 and language, row 2.
            TestApp.Do(app, "tap Disabled", "row 1", "tap Bluetooth", "row 1", "tap DD Library Language:", "row 2", "tap Save Settings");
            Assert.Equal(2, Settings.Current.Get<byte>("DDLanguage"));
            Assert.Equal(1, Settings.Current.Get<byte>("Cloud"));
            Assert.Equal(1, Settings.Current.Get<byte>("ModemType"));
            // Saving with these choices drops the stored default modem and turns the Bluetooth
            // service to BLE.
            Assert.False(Settings.Current.Contains("DefaultModem"));
            Assert.True(App.Bluetooth.Service.IsBle);

            Settings.Current.Set("DefaultModem", "mobiLink 7|00:11:22:33:44:55");
            TestApp.Do(app, "menu", "tap Settings");
            var reset = SettingsViewModel.Instance.ResetCommand;
            // Reset is available only while a default modem is stored; after the reset the screen
            // shows None and the command can no longer run.
            Assert.True(reset.CanExecute(null));
            TestApp.Do(app, "tap Reset Command 42");
            Assert.Contains("None", TestApp.Screen(app));
            Assert.False(reset.CanExecute(null));

            // the next start shows the stored language
            app = TestApp.Restart();
            // The licence state is set again because Licensed sets it after each start, and
            // Restart does not go through Licensed.
            App.strLicState = "FullNonExpiring";
            TestApp.Do(app, "menu", "tap Settings");
            // Language 2, stored before the restart, shows as German.
            Assert.Contains("[German]", TestApp.Screen(app));
        }

        [Fact]
        public void UnpolledRangeOutsideTheAddressesIsRefused()
        {
            // Two refused saves: First 200 above Last 100, then Last 300 beyond the address range.
            var app = Licensed();
            TestApp.Do(app, "menu", "tap Settings", "type FirstUnpolledAddr 200", "type LastUnpolledAddr 100");
            Assert.Contains("Error calculating", Said(() => TestApp.Do(app, "tap Save Settings")));
            TestApp.Do(app, "type LastUnpolledAddr 300");
            Assert.Contains("Error calculating", Said(() => TestApp.Do(app, "tap Save Settings")));
            // Neither refused save stored anything, and the page stays open.
            Assert.False(Settings.Current.Contains("FirstUnpolledNode"));
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);
            TestApp.Do(app, "menu", "tap Licensing", "menu", "tap Settings");
            // Leaving and coming back drops the unsaved edits, so the default 247 shows again.
            Assert.Contains("LastUnpolledAddr = 247", TestApp.Screen(app));
        }

        [Fact]
        public void SetupWizardSavesTheModemTypeAndLeadsOn()
        {
            var app = Licensed();
            // StartUp is set to "0" before the wizard opens.
            Settings.Current.Set("StartUp", "0");
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.SetupWizard);
            // Choosing TCPIP stores ModemType 2 and turns HART-IP on; with no library yet the
            // wizard goes on to DDLibrary.
            TestApp.Do(app, "type TCPIP on", "tap Continue");
            Assert.Equal(2, Settings.Current.Get<byte>("ModemType"));
            Assert.True(Settings.Current.Get<bool>("HARTIPEnabled"));
            Assert.Equal(MenuPages.DDLibrary, home.SelectedPage);

            // Once a library revision file exists, the same wizard goes on to IPSetup instead.
            string lib = Path.Combine(TestApp.Home, "ZenroTra", "FF", "Library");
            Directory.CreateDirectory(lib);
            File.WriteAllText(Path.Combine(lib, "DD Library Rev.dvm"), "DD Library\n1.0\n");
            home.SetDetailPage(MenuPages.SetupWizard);
            TestApp.Do(app, "tap Continue");
            Assert.Equal(MenuPages.IPSetup, home.SelectedPage);

            home.SetDetailPage(MenuPages.SetupWizard);
            TestApp.Do(app, "type USB on", "tap Continue");
            Assert.Equal(3, Settings.Current.Get<byte>("ModemType"));
            // The default true is passed so that a missing ismobiLink key would fail the check.
            Assert.False(Settings.Current.Get<bool>("ismobiLink", true));
            Assert.Equal(MenuPages.DeviceExplorer, home.SelectedPage);

            home.SetDetailPage(MenuPages.SetupWizard);
            // BLE stores ModemType 1, turns the service to BLE and goes to the Bluetooth device
            // list.
            TestApp.Do(app, "type BluetoothLE on", "tap Continue");
            Assert.Equal(1, Settings.Current.Get<byte>("ModemType"));
            Assert.True(App.Bluetooth.Service.IsBle);
            Assert.Equal(MenuPages.BluetoothDevices, home.SelectedPage);
        }

        [Fact]
        public void IPSetupSavesAndReadsBackAndReturnsToSettings()
        {
            var app = Licensed();
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.IPSetup);
            // 5094 is the port shown before anything is saved.
            Assert.Contains("Port = 5094", TestApp.Screen(app));
            // The address is typed with spaces around it; the read-back below expects it trimmed.
            TestApp.Do(app, "type IPAddress  127.0.0.1 ", "type Port 5095", "type HARTAddress 3", "tap Save");
            Assert.Equal(MenuPages.Settings, home.SelectedPage);
            // Saving the IP setup returns to Settings and marks that a reset is required.
            Assert.True(SettingsViewModel.Instance.bResetRequired);

            Settings.Current = null;
            // The address is read back after Settings.Current has been cleared.
            Assert.Equal("127.0.0.1", Settings.Current.Get<string>("IPAddress"));
            // Deleting the cached page makes the next SetDetailPage build a new one that loads the
            // stored values.
            home.DeleteDetailPage(MenuPages.IPSetup);
            home.SetDetailPage(MenuPages.IPSetup);
            string screen = TestApp.Screen(app);
            Assert.Contains("IPAddress = 127.0.0.1", screen);
            Assert.Contains("Port = 5095", screen);
            Assert.Contains("HARTAddress = 3", screen);
            TestApp.Do(app, "tap Back");
            Assert.Equal(MenuPages.Settings, home.SelectedPage);
        }

        [Fact]
        public void UserPageShowsTheCloudAccountAndUpdatesTheEmailAndCopySwitch()
        {
            // The first stored account gets a subscription end far ahead, so the user page shows
            // it as Active.
            var app = Cloud();
            string accounts = Path.Combine(CloudServer.Root, "accounts.json");
            var list = JArray.Parse(File.ReadAllText(accounts));
            list[0]["subscription_end"] = "2999-12-31";
            File.WriteAllText(accounts, list.ToString());
            // Removing Cloud makes the test turn the switch on through the settings page before
            // opening User.
            Settings.Current.Remove("Cloud");

            Await(app, "SelectedCopy", "menu", "tap Settings", "tap Disabled", "row 1", "tap User");
            Assert.Equal(MenuPages.UserManagement, HomePage.Instance.SelectedPage);
            Assert.Equal(1, Settings.Current.Get<byte>("Cloud"));
            string screen = TestApp.Screen(app);
            Assert.Contains("Email = ann@example.com", screen);
            Assert.Contains("2999-12-31", screen);
            Assert.Contains("Active", screen);
            // "None" is the group shown for a user with no group yet.
            Assert.Contains("None", screen);

            // The wait for UserEmail keeps the console captured until the cloud reply has been
            // handled.
            string said = Said(() => { TestApp.Do(app, "type Email ann@new.example", "tap Update Registration"); Until(() => Settings.Current.Contains("UserEmail")); });
            Assert.Contains("Email Update Successful", said);
            Assert.Equal("ann@new.example", Settings.Current.Get<string>("UserEmail"));
            Assert.Contains("ann@new.example", CloudServer.GetUser("1001", "pw"));

            // "tap Enabled" then "row 0" turns the copy switch off, storing CopyLocal 0.
            TestApp.Do(app, "tap Enabled", "row 0");
            Assert.Equal(0, Settings.Current.Get<byte>("CopyLocal"));
            Assert.Contains("[Disabled]", TestApp.Screen(app));
            TestApp.Do(app, "tap Back");
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);
        }

        [Fact]
        public void GroupsAreCreatedJoinedAdministeredAndLeft()
        {
            // The answers are read in order by the prompts the test meets: the group name on
            // Create New, the admin email on Join Existing and the email on Invite.
            var app = Cloud("Team1\nann@example.com\ncy@example.com\n");

            Assert.Contains("[Create New]", Manage(app, "1001"));
            Await(app, "Status", "tap Create New");
            Assert.Contains("[View Members]", TestApp.Screen(app));

            Assert.Contains("[Join Existing]", Manage(app, "1002"));
            TestApp.Do(app, "tap Join Existing");
            // Join Existing opens a popup listing the groups; row 0 picks Team1.
            Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.Top != null);
            Assert.Contains("Team1", TestApp.Screen(app));
            Await(app, "SelectedCopy", "row 0");
            Assert.Contains("Group Join Requested", TestApp.Screen(app));
            // A user waiting on a join sees only Back on the group page.
            Assert.Contains("[Back]", Manage(app, "1002"));
            Assert.Contains("Waiting on Admin", TestApp.Screen(app));

            // A new user page, as after a restart, has no requested group ID.
            Watch(MenuPages.UserManagement, new DaltaNor.Views.Pages.UserPage(), "SelectedCopy");
            Manage(app, "1001");
            // Width7 is raised by the user list page once the members have loaded.
            Await(app, "Width7", "tap View Members");
            string screen = TestApp.Screen(app);
            Assert.Contains("row 0: ann@example.com", screen);
            // Bob's row is expected to show Yes after his email.
            Assert.Matches("row 1: bob@example.com.*Yes", screen);
            TestApp.Do(app, "tap Invite");
            // Inviting cy puts group "1" into that account's group requests.
            Until(() => CloudServer.GetUser("1003", "pw").Contains("\"group_request\":[\"1\"]"));

            // Tapping Bob's row opens the admin page for him.
            TestApp.Do(app, "row 1");
            Assert.Equal(MenuPages.GroupAdmin, HomePage.Instance.SelectedPage);
            Assert.Contains("[Accept]", TestApp.Screen(app));
            TestApp.Do(app, "tap Accept");
            Until(() => !TestApp.Screen(app).Contains("[Accept]"));
            Assert.Contains("\"group_id\":\"1\"", CloudServer.GetUser("1002", "pw"));
            Await(app, "State", "tap Disable");
            Assert.Contains("\"full_rights\":false", CloudServer.GetUser("1002", "pw"));
            Await(app, "State", "tap Enable");
            Assert.Contains("\"full_rights\":true", CloudServer.GetUser("1002", "pw"));
            // Deleting returns to the user list, which no longer shows Bob.
            Await(app, "Width7", "tap Delete");
            Assert.Equal(MenuPages.UserList, HomePage.Instance.SelectedPage);
            Assert.DoesNotContain("bob@", TestApp.Screen(app));

            // The invited user sees the membership request on the user page.
            Assert.Contains("Group Membership Requested", Visit(app, "1003"));
            TestApp.Do(app, "tap Manage");
            Assert.Contains("Team1", TestApp.Screen(app));
            Await(app, "Status", "tap Accept");
            Assert.Contains("[Leave Group]", TestApp.Screen(app));
            Await(app, "SelectedCopy", "tap Leave Group");
            Assert.Contains("None", TestApp.Screen(app));
            // Leaving clears the stored group ID to an empty string.
            Assert.Contains("\"group_id\":\"\"", CloudServer.GetUser("1003", "pw"));
        }

        [Fact]
        public void CloudRepliesThatAreNotSuccessesAreShown()
        {
            // The answers supply the group name and then an email that has no account.
            var app = Cloud("Team1\nnobody@example.com\n");
            SignIn("1001");
            // A wrong password makes the cloud reply with the not-found message shown next.
            Settings.Current.Set("Password", "wrong");
            HomePage.Instance.SetDetailPage(MenuPages.Settings);
            Shows(app, "LicenseID 1001 not Found", "tap User");

            Manage(app, "1001");
            // Manage has signed in again with "pw", so the group is created.
            Shows(app, "Team1 created", "tap Create New");
            // The group admin's request to leave is refused, and the app stays on the Group page.
            Shows(app, "Group Managment: The group admin cannot leave the group", "tap Leave Group");
            Assert.Equal(MenuPages.Group, HomePage.Instance.SelectedPage);

            Manage(app, "1002");
            // An unknown admin email is refused, and the page still offers Join Existing.
            Shows(app, "Admin not found", "tap Join Existing");
            Assert.Contains("[Join Existing]", TestApp.Screen(app));
        }
    }
}
