using System.IO;
using DaltaNor.Stubs.Cloud;
using FormsBackgrounding.Messages;
using Xamarin.Forms;

namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        /// <summary>
        /// The vendor's web server is the folder named by the setting "WebServer" (default: "web" under
        /// the storage root). The app passes its own download URLs; the platform's queries use Server.
        /// </summary>
        static WebServer Web => new WebServer(Acr.Settings.Settings.Current.Get("WebServer", Path.Combine(FileServices.Home, "web")));

        const string Server = "https://www.zenrotra.example/dd_library/";

        public Stream OpenWebStream(string url, ref string contentLength) => Web.Open(url, ref contentLength);

        public string GetAppVersion() => Web.Text(Server + "getappversion.php?PlatformCode=14");

        public string GetDDLibraryVersion() => Web.Text(Server + "getddlibraryversion.php");

        public byte GetDDLibraryRemaining(string licenseId, string password) => Web.DDLibraryRemaining(licenseId, password);

        /// <summary>
        /// Downloads the full library to DDLibrary.zip under the storage root, then tells the app as the
        /// phone's download service does: progress messages, then the finished message with the outcome.
        /// </summary>
        public bool DownloadDDLibraryApp()
        {
            bool done = Web.Download(Server + "DDLibrary.zip", Path.Combine(FileServices.Home, "DDLibrary.zip"),
                part => MessagingCenter.Send(new DownloadProgressMessage { Percentage = part }, "DownloadProgressMessage"));
            MessagingCenter.Send(new DownloadFinishedMessage(), "DownloadFinishedMessage", done);
            return done;
        }
    }
}
