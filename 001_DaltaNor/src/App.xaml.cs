/*
 * Sets up the app when it is built: it creates the shared communication objects as static fields,
 * makes sure the license folder exists, then picks which HomePage menu page to open. If a license
 * manager exists and needs licensing, it runs Initialize, Refresh, RefreshStatus, the EULA check
 * and the license-state check in order. The first check that fails opens its page and returns at
 * once. Only when every check passes, or licensing is not needed, does the code go on to look for
 * the library file.
 */
using Acr.IO;
using Acr.UserDialogs;
using Xamarin.Forms;
using Acr.Settings;
using Acr.DeviceInfo;
using System;
using System.IO;
using DaltaNor.Localize;
using DaltaNor.Views;
using System.Linq;
using DaltaNor.Licensing;
using DaltaNor.DependencyObjects;

namespace DaltaNor
{
	public partial class App : Xamarin.Forms.Application
	{
        /// <summary>
        /// Static state shared across the app, set in the constructor and reached through App
        /// rather than through an instance.
        /// </summary>
        public static BluetoothNetwork Bluetooth;
        public static FF FF;
        public static FFcppEngine.ILibControl LibInt;
        public static Hart Hart;
        public static EtherNetwork Ethernet;
        public static USBNetwork USBPort;
        public static ILicenseManager LicenseManager;
        public static int MainThreadId;
        public static App Instance;
        public static bool ConnectionState = false;
        public static bool bPermissions = false;
        public static string strLicState;
        /// <summary>
        /// Engine commands: start the cal-check readings, stop the cal-point polling.
        /// </summary>
        public const uint COMMAND_CAL_CHECK1 = 18;
        public const uint COMMAND_AUTO_EXIT = 19;

        public App ()
		{
			InitializeComponent();

            // Captures the id of the thread that builds App, which is the thread that later sets
            // MainPage.
            MainThreadId = System.Environment.CurrentManagedThreadId;

            // Sets the locale before any HomePage is built, so every page built below uses it.
            DependencyService.Get<ILocalize>().SetLocale();

            Bluetooth = new BluetoothNetwork();
            FF = new FF();
            Hart = new Hart();
            Ethernet = new EtherNetwork();
            USBPort = new USBNetwork();
            Instance = this;
            string strLicenseDirectory;
            string strDDLibPath;
            string LicensePath = "";

            strLicState = "Unlicensed";
            LicenseManager = DependencyService.Get<ILicenseManager>();
            IFileServices MyFilesc = DependencyService.Get<IFileServices>();

            IFileServices MyFiles = DependencyService.Get<IFileServices>();
            string ApplicationPath = MyFiles.ExternalStoragePath + Style.StringResources.DDLibraryDirectory;
            strLicenseDirectory = ApplicationPath + "/0000f9/0083" ;
            LicensePath = strLicenseDirectory;

            // Creates the license folder if it is missing, so the folder exists before it is
            // passed as LicensePath to Initialize.
            Acr.IO.IDirectory dir = Acr.IO.FileSystem.Current.GetDirectory(strLicenseDirectory);

            if (!dir.Exists)
            {
                dir.Create();
            }
            // With no license manager, or one that needs no license, all license and EULA checks
            // are skipped.
            if ((LicenseManager != null) &&
               (LicenseManager.RequiresLicensing()))
            {
                bool bInitResult;

                string strModel = DeviceInfo.Hardware.Model.ToLower();
                // The model is lowercased so the match ignores case. On matching models, internal
                // storage is used only if LicenseFile.lfx is there; otherwise a separate folder
                // under ApplicationPath is created if needed and used.
                if ((strModel.Contains("sm-t39")) || (strModel.Contains("smart-ex")))     //SM-T390(3G) or Smart-ex
                {
                    string strLicenseBonding = MyFilesc.InternalStoragePath + "/files/LicenseFile.lfx";
                    Acr.IO.IFile file = Acr.IO.FileSystem.Current.GetFile(strLicenseBonding);
                    if (file.Exists)
                        bInitResult = LicenseManager.Initialize(MyFilesc.InternalStoragePath, LicensePath);
                    else
                    {
                        string TestLicenseDir = ApplicationPath + "/000000/0063";
                        dir = Acr.IO.FileSystem.Current.GetDirectory(TestLicenseDir);
                        if (!dir.Exists)
                        {
                            dir.Create();
                        }
                        bInitResult = LicenseManager.Initialize(TestLicenseDir, LicensePath);
                    }
                }
                else
                {
                    bInitResult = LicenseManager.Initialize(MyFilesc.InternalStoragePath, LicensePath);
                }

                if (!bInitResult)
                {
                    MainPage = new HomePage(HomePage.MenuPages.Licensing);
                    return;
                }

                if (!LicenseManager.Refresh())
                {
                    MainPage = new HomePage(HomePage.MenuPages.Licensing);
                    return;
                }

                string csSerialNo = String.Empty;
                strLicState = LicenseManager.RefreshStatus(ref csSerialNo);

                string strEula = string.Empty;

               // The EULA counts as accepted only if it is stored as exactly "Yes". A missing key
               // leaves an empty string, which opens the Eula page. This check comes before the
               // license-state check, so the EULA page wins.
               if (Acr.Settings.Settings.Current.Contains("EULA"))
                    strEula = Acr.Settings.Settings.Current.Get<string>("EULA", null);

                if (strEula != "Yes")
                {
                    MainPage = new HomePage(HomePage.MenuPages.Eula);
                    return;
                }

                // Any state other than "FullNonExpiring", including the default "Unlicensed",
                // opens the Licensing page.
                if (!strLicState.Equals("FullNonExpiring"))
                {
                    MainPage = new HomePage(HomePage.MenuPages.Licensing);
                    return;
                }
            }

            // Only reached past the license checks. The early returns above keep the manager set
            // for the Licensing and Eula pages.
            LicenseManager = null;

            //if we got to here we must be good to use the release library
            //check if its found

            string strCurrentAssetName = strDDLibPath = ApplicationPath + "/DD Library Rev.dvm";
            // If the library file is missing, the app opens the DDLibrary page instead of the
            // normal start page.
            if (!FileSystem.Current.AppData.FileExists(strCurrentAssetName))
            {
                MainPage = new HomePage(HomePage.MenuPages.DDLibrary);
                return;
            }
            else
            {
                MainPage = new HomePage(HomePage.MenuPages.None);
            }
        }

        /// <summary>
        /// The lifecycle hooks are empty, so all setup happens in the constructor.
        /// </summary>
        protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
            // Handle when your app resumes
		}
	}
}
