/*
 * Supplies the About page's bindable text and commands: the program version, the revision read
 * from a library file, contact details and legal text, plus actions that send a support email or
 * open the update page. Active subscribes to the app's "BackPressed" message and refreshes the
 * library revision. A back press then unsubscribes and returns to the device explorer page.
 * GetDDLibraryRev resolves the storage path from settings, passes it to App.FF.Service and reads
 * the revision from a file there.
 */
using DaltaNor.DependencyObjects;
using System;
using System.IO;
using System.Windows.Input;
using DaltaNor.Views;
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.Style;
using Xamarin.Forms;
using Plugin.Messaging;
using Version.Plugin;
using DaltaNor.TextResources;

namespace DaltaNor.ViewModels
{
    public class AboutViewModel : BaseMenuPageViewModel
    {
        public AboutViewModel()
        {
            EmailCommand = new Command(EMail);
            UpdatesCommand = new Command(CheckForUpdates);
        }

        public string Version
        {
            get
            {
                return string.Format(TextResource.AbouPaget_ProgramRevisionID, CrossVersion.Current.Version);
            }
        }

        public string DDVersion
        {
            get
            {
                // Each get reads the file from storage again, so every change notification for
                // this property causes a fresh disk read.
                return string.Format(TextResource.AboutPage_DDRevisionID, GetDDLibraryRev());
            }
        }

        public string AboutName
        {
            get
            {
                return string.Format(TextResource.AboutPage_Name, StringResources.Name);
            }
        }

        public override GridLength MainBodyHeight
        {
            get
            {
                // A star height takes 0.88 of the grid's star-proportioned space, weighed against
                // the other star rows.
                return new GridLength(0.88, GridUnitType.Star);
            }
        }

        public string PhoneNumber
        {
            get
            {
                return TextResource.AboutPage_PhoneID;
            }
        }

        public string WebPage
        {
            get
            {
                return TextResource.AboutPage_WebID;
            }
        }
        
        public string AppName
        {
            get
            {
                return StringResources.Name;
            }
        }
        
        public string ColSpan
        {
            get
            {
                return "1";
            }
        }

        public bool UpdateVisible
        {
            get
            {
                return true;
            }
        }

        public string Copyright
        {
            get
            {
                return TextResource.AboutPage_CopyrightID;
            }
        }

        public string Disclaimer
        {
            get
            {
                return TextResource.AboutPage_DisclaimerID;
            }
        }

        public ICommand EmailCommand { get; private set; }
        public ICommand UpdatesCommand { get; private set; }

        public override void Active()
        {
            // This subscription stays registered until Return removes it when a back press
            // arrives.
            MessagingCenter.Subscribe<App>(this, "BackPressed", OnBackPressed);
            // The page is built once; the revision is read again on each visit.
            RaisePropertyChanged(() => DDVersion);
        }

        private void Return()
        {
            // Unsubscribing before navigating stops later back presses on other pages from
            // reaching this handler.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        private static void EMail()
        {
            if (CrossMessaging.Current.EmailMessenger.CanSendEmail)
            {
                // The fixed platform name is placed into the subject template; the message body is
                // left null.
                CrossMessaging.Current.EmailMessenger.SendEmail(TextResource.AboutPage_EmailAddressID, String.Format(TextResource.AboutPage_Email_SupportID, "DaltaNorFF.Droid"), null);
            }
            else
        {
            // Shown when no email client can send, so the command gives feedback instead of doing
            // nothing.
            UserDialogs.Instance.Alert("Email client not available", "Email Error", null);
        }
        }

        private static void CheckForUpdates()
        {
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ProgramUpdate);
        }

        private static string GetDDLibraryRev()
        {
            string rtn = string.Empty;
            string Path = string.Empty;
            IFileServices Service = DependencyService.Get<IFileServices>();

            // A saved "DDLibraryPath" setting wins; otherwise the default is the external storage
            // path followed by the library directory.
            Path = Settings.Current.Get<string>("DDLibraryPath", Service.ExternalStoragePath + StringResources.DDLibraryDirectory);
            // Reading the revision also sets the service's storage path as a side effect.
            App.FF.Service.SetStoragePath(Path);

            // For a path "/sdcard/DD" this gives "/sdcard/DD/DD Library Rev.dvm".
            string FileName = Path + "/DD Library Rev.dvm";
            if (!FileSystem.Current.AppData.FileExists(FileName))
            {
                // A missing file yields error text instead of a revision, so the page still shows
                // a readable line.
                rtn = TextResource.AboutPage_DDErrorID;
            }
            else
            {
                Stream FileStream = FileSystem.Current.AppData.GetFile(FileName).OpenRead();
                StreamReader Reader = new StreamReader(FileStream);
                // The first line is discarded and the revision is taken from the second; a file
                // with fewer lines gives null, which string.Format renders as empty.
                rtn = Reader.ReadLine();
                rtn = Reader.ReadLine();
                // Disposing the reader also closes the underlying file stream.
                Reader.Dispose();
            }
            return rtn;
        }

        void OnBackPressed(App sender)
        {
            Return();
        }
    }
}
