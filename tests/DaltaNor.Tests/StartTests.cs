/*
 * Checks start-up and page navigation. With the licence library refusing, the app starts
 * Unlicensed on the Licensing page, and the native binding refuses when called directly. Only the
 * pages listed in Unlicensed open without a licence. Once opened, every page is kept in HomePage's
 * private _pages array and reused. The home menu commands switch pages, and texts load from the
 * resource. The tests reach private state by reflection and set App.strLicState directly to open
 * licensed pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.Garravan.Client.Interop.Jni.Plusnative;
using Com.Garravan.Client.Interop.Jni.Plusnative.Pointers;
using DaltaNor.TextResources;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using Xamarin.Forms;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensLicensingWhileTheLicenceLibraryRefuses()
        {
            var app = TestApp.Start();

            Assert.Equal("Unlicensed", App.strLicState);
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
            Assert.Contains("[Activate License]", TestApp.Screen(app));

            var was = Console.Out;
            var said = new StringWriter();
            // Taps on hidden or disabled buttons print a notice instead of acting. Privacy Policy
            // prints nothing, so only the other two lines appear.
            Console.SetOut(said);
            TestApp.Do(app, "tap Update Registration", "tap Privacy Policy", "tap Send Email");
            Console.SetOut(was);
            Assert.Equal("button Update Registration is hidden\nbutton Send Email is disabled\n", said.ToString());
        }

        [Fact]
        public void LicenceLibraryRefusesThroughTheBinding()
        {
            var context = new SK_ApiContext();
            var result = PLUSNative.SK_ApiContextInitialize(SK_FlagsConstants.SkFlagsNone, false, 1, 1, "1.0", "any key", context);

            // Both initialisation and loading a licence file must return an error code rather than
            // SkErrorNone.
            Assert.NotEqual(SK_ResultCode.SkErrorNone, result);
            Assert.NotEqual(SK_ResultCode.SkErrorNone, PLUSNative.SK_PLUS_LicenseFileLoad(context, SK_FlagsConstants.SkFlagsNone, "/tmp/any.lfx"));
        }

        /// <summary>
        /// Pages that stay open without a licence; any other request leaves the app on Licensing.
        /// </summary>
        static readonly MenuPages[] Unlicensed = { MenuPages.Licensing, MenuPages.WebView, MenuPages.Eula, MenuPages.EulaSamsung, MenuPages.Purchase };

        [Fact]
        public void OnlyLicencePagesOpenWhileUnlicensed()
        {
            TestApp.Start();
            var home = HomePage.Instance;

            foreach (var page in System.Enum.GetValues(typeof(MenuPages)).Cast<MenuPages>().Where(p => p != MenuPages.None))
            {
                // Resetting to Licensing before each try means every page is requested from the
                // same starting point.
                home.SetDetailPage(MenuPages.Licensing);
                home.SetDetailPage(page);
                Assert.Equal(Unlicensed.Contains(page) || page == MenuPages.Licensing ? page : MenuPages.Licensing, home.SelectedPage);
            }
        }

        [Fact]
        public void EveryPageIsBuiltOnceAndCached()
        {
            // The explorer only opens: an attach running on would open its own page amid these.
            TestApp.Start(prepare: _ => Acr.Settings.Settings.Current.Set("StartUp", "0"));
            App.strLicState = "FullNonExpiring";
            var home = HomePage.Instance;
            // Reads the private page cache, indexed by the MenuPages value.
            var pages = (Page[])typeof(HomePage).GetField("_pages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(home);

            // A page whose view model moves on when it opens (no device attached, say) is still built.
            foreach (var page in System.Enum.GetValues(typeof(MenuPages)).Cast<MenuPages>().Where(p => p != MenuPages.None && p != MenuPages.BluetoothDevices))
            {
                home.SetDetailPage(page);
                // The page built for the first request, looked up by the enum's integer value.
                var built = pages[(int)page];
                Assert.IsAssignableFrom<BaseMenuPageViewModel>(built.BindingContext);
                home.SetDetailPage(MenuPages.Licensing);
                home.SetDetailPage(page);
                // Leaving and returning must give back the same instance, not a rebuilt page.
                Assert.Same(built, pages[(int)page]);
            }
            // The Bluetooth device list is left out of the loop and is only checked to open.
            home.SetDetailPage(MenuPages.BluetoothDevices);
            Assert.Equal(MenuPages.BluetoothDevices, home.SelectedPage);
        }

        [Fact]
        public void HomeMenuCommandsOpenTheirPages()
        {
            var app = TestApp.Start();
            App.strLicState = "FullNonExpiring";
            var menu = HomeMenuViewModel.Instance;

            menu.AboutCommand.Execute(null);
            Assert.Equal(MenuPages.About, HomePage.Instance.SelectedPage);
            menu.SettingsCommand.Execute(null);
            Assert.Equal(MenuPages.Settings, HomePage.Instance.SelectedPage);
            menu.LicensingCommand.Execute(null);
            Assert.Equal(MenuPages.Licensing, HomePage.Instance.SelectedPage);
            menu.DownloadCommand.Execute(null);
            Assert.Equal(MenuPages.ConfigList, HomePage.Instance.SelectedPage);

            // "menu" shows the flyout and "back" hides it again.
            TestApp.Do(app, "menu");
            Assert.True(HomePage.Instance.IsPresented);
            TestApp.Do(app, "back");
            Assert.False(HomePage.Instance.IsPresented);
        }

        [Fact]
        public void TextsLoadFromTheResource()
        {
            var app = TestApp.Start();

            Assert.False(string.IsNullOrEmpty(TextResource.ConfigHeader_TitleID));
            // Looking up the key through the XAML extension must give the same text as the
            // generated resource property.
            var translate = new Localize.TranslateExtension { Text = "ConfigHeader_TitleID" };
            Assert.Equal(TextResource.ConfigHeader_TitleID, translate.ProvideValue(null));
        }
    }
}
