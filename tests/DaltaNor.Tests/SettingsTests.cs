using System;
using System.IO;
using System.Windows.Input;
using Acr.Settings;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Xunit;
using Xunit.Abstractions;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    public class SettingsTests
    {
        readonly ITestOutputHelper _out;
        public SettingsTests(ITestOutputHelper o) { _out = o; }

        static App Licensed(string answers = "", Action<string> prepare = null)
        {
            var app = TestApp.Start(answers, prepare);
            App.strLicState = "FullNonExpiring";
            return app;
        }

        static string Said(Action act)
        {
            var was = Console.Out;
            var said = new StringWriter();
            Console.SetOut(said);
            try { act(); } finally { Console.SetOut(was); }
            return said.ToString();
        }

        [Fact]
        public void SettingsPageLoadsAndSavesAndOpensTheLiveList()
        {
            var app = Licensed();
            Settings.Current.Set("DefaultModem", "mobiLink 7|00:11:22:33:44:55");
            TestApp.Do(app, "menu", "tap Settings");
            var vm = SettingsViewModel.Instance;
            string screen = TestApp.Screen(app);
            _out.WriteLine(screen);
            Assert.Contains("mobiLink 7", screen);
            Assert.Contains("LastUnpolledAddr = 247", screen);
            Assert.True(vm.ResetCommand.CanExecute(null));

            string said = Said(() => TestApp.Do(app, "type SlotTime 9", "type FirstUnpolledAddr 100", "type LastUnpolledAddr 200", "tap Save Settings"));
            _out.WriteLine(said);
            Assert.Equal("9", Settings.Current.Get<string>("SlotTime"));
            Assert.Equal("100", Settings.Current.Get<string>("FirstUnpolledNode"));
            Assert.Equal("100", Settings.Current.Get<string>("NumConsecUnpolledNodes"));
            Assert.Equal(MenuPages.LiveList, HomePage.Instance.SelectedPage);

            TestApp.Do(app, "menu", "tap Settings");
            screen = TestApp.Screen(app);
            _out.WriteLine(screen);
            Assert.Contains("LastUnpolledAddr = 200", screen);
            Assert.Contains("17 to 99, 201 to 255", screen);
        }
    

        [Fact]
        public void CloudSwitchIsRefusedUnlessLicensedAndModemTypeAndResetSave()
        {
            var app = Licensed();
            App.strLicState = "TimeLimited";
            Settings.Current.Set("DefaultModem", "mobiLink 7|00:11:22:33:44:55");
            TestApp.Do(app, "menu", "tap Settings", "tap Disabled", "row 1");
            string said = Said(() => TestApp.Do(app, "tap Save Settings"));
            Assert.Contains("not licensed", said);
            Assert.False(Settings.Current.Contains("Cloud"));
            said = Said(() => TestApp.Do(app, "menu", "tap Settings", "tap User"));
            Assert.Contains("not licensed", said);
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);

            App.strLicState = "FullNonExpiring";
            TestApp.Do(app, "tap Disabled", "row 1", "tap Bluetooth", "row 1", "tap Save Settings");
            Assert.Equal(1, Settings.Current.Get<byte>("Cloud"));
            Assert.Equal(1, Settings.Current.Get<byte>("ModemType"));
            Assert.False(Settings.Current.Contains("DefaultModem"));
            Assert.True(App.Bluetooth.Service.IsBle);

            Settings.Current.Set("DefaultModem", "mobiLink 7|00:11:22:33:44:55");
            TestApp.Do(app, "menu", "tap Settings");
            var reset = SettingsViewModel.Instance.ResetCommand;
            Assert.True(reset.CanExecute(null));
            TestApp.Do(app, "tap Reset Command 42");
            Assert.Contains("None", TestApp.Screen(app));
            Assert.False(reset.CanExecute(null));
        }

        [Fact]
        public void UnpolledRangeOutsideTheAddressesIsRefused()
        {
            var app = Licensed();
            TestApp.Do(app, "menu", "tap Settings", "type FirstUnpolledAddr 200", "type LastUnpolledAddr 100");
            Assert.Contains("Error calculating", Said(() => TestApp.Do(app, "tap Save Settings")));
            TestApp.Do(app, "type LastUnpolledAddr 300");
            Assert.Contains("Error calculating", Said(() => TestApp.Do(app, "tap Save Settings")));
            Assert.False(Settings.Current.Contains("FirstUnpolledNode"));
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);
            TestApp.Do(app, "menu", "tap Licensing", "menu", "tap Settings");
            Assert.Contains("LastUnpolledAddr = 247", TestApp.Screen(app));
        }

        [Fact]
        public void SetupWizardSavesTheModemTypeAndLeadsOn()
        {
            var app = Licensed();
            var home = HomePage.Instance;
            home.SetDetailPage(MenuPages.SetupWizard);
            TestApp.Do(app, "type TCPIP on", "tap Continue");
            Assert.Equal(2, Settings.Current.Get<byte>("ModemType"));
            Assert.True(Settings.Current.Get<bool>("HARTIPEnabled"));
            Assert.Equal(MenuPages.DDLibrary, home.SelectedPage);

            string lib = Path.Combine(TestApp.Home, "ZenroTra", "FF", "Library");
            Directory.CreateDirectory(lib);
            File.WriteAllText(Path.Combine(lib, "DD Library Rev.dvm"), "DD Library\n1.0\n");
            home.SetDetailPage(MenuPages.SetupWizard);
            TestApp.Do(app, "tap Continue");
            Assert.Equal(MenuPages.IPSetup, home.SelectedPage);

            home.SetDetailPage(MenuPages.SetupWizard);
            TestApp.Do(app, "type USB on", "tap Continue");
            Assert.Equal(3, Settings.Current.Get<byte>("ModemType"));
            Assert.False(Settings.Current.Get<bool>("ismobiLink", true));
            Assert.Equal(MenuPages.DeviceExplorer, home.SelectedPage);

            home.SetDetailPage(MenuPages.SetupWizard);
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
            Assert.Contains("Port = 5094", TestApp.Screen(app));
            TestApp.Do(app, "type IPAddress  127.0.0.1 ", "type Port 5095", "type HARTAddress 3", "tap Save");
            Assert.Equal(MenuPages.Settings, home.SelectedPage);
            Assert.True(SettingsViewModel.Instance.bResetRequired);

            Settings.Current = null;
            Assert.Equal("127.0.0.1", Settings.Current.Get<string>("IPAddress"));
            home.DeleteDetailPage(MenuPages.IPSetup);
            home.SetDetailPage(MenuPages.IPSetup);
            string screen = TestApp.Screen(app);
            Assert.Contains("IPAddress = 127.0.0.1", screen);
            Assert.Contains("Port = 5095", screen);
            Assert.Contains("HARTAddress = 3", screen);
            TestApp.Do(app, "tap Back");
            Assert.Equal(MenuPages.Settings, home.SelectedPage);
        }
    }
}
