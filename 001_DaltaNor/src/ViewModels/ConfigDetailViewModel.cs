/*
 * The view model behind a configuration detail page holds the selected record's fields, sizes a
 * six-column grid differently for tablet and phone, and offers back, view and write actions.
 * Viewing builds a .pdf path from FileName, first downloading the file when Cloud is set, and
 * opens it through the native PDF viewer. Writing runs a chain of dialogs: WriteConfig asks the
 * user, ConfigWriteConfirm shows an offline notice, and OfflineConfirm finds the .dc file and
 * checks its first two lines against the connected device. DeviceIDConfirm then hands the write to
 * the device explorer page. The constructor stores itself in Instance so other pages can reach the
 * newest instance.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using DaltaNor.Models;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using Splat;
using Version.Plugin;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class ConfigDetailViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Overwritten by every constructor call, so only the most recently created instance is
        /// reachable here.
        /// </summary>
        public static ConfigDetailViewModel Instance;
        private bool _locate;
        public string Tag { get; set; } = string.Empty;
        public string DeviceID { get; set; } = string.Empty;
        public string DeviceType { get; set; } = string.Empty;
        public string Date { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string CurrentConfig { get; set; } = string.Empty;
        /// <summary>
        /// When true, both viewing and writing first request the file from the cloud service using
        /// the stored license settings and ConfigID.
        /// </summary>
        public bool Cloud { get; set; } = false;
        public string ConfigID { get; set; } = string.Empty;

        public ConfigDetailViewModel()
        {
            ConfigDetailViewModel.Instance = this;
            BackCommand = new Command(Return);
            WriteCommand = new Command(WriteConfig);
            ViewCommand = new Command(ViewConfig);
        }

        /// <summary>
        /// Read from App.ConnectionState on every access; bindings only learn of a change when
        /// PropertyChanged is raised, which Active does each time the page becomes active.
        /// </summary>
        public bool ButtonEnabled
        {
            get { return App.ConnectionState; }
        }

        public Color ButtonTextColor
        {
            get { return ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText; }
        }
        public override GridLength MainBodyHeight
        {
            get { return new GridLength(0.8, GridUnitType.Star); }
        }
        /// <summary>
        /// Width1 to Width6 are star weights for the six grid columns. The tablet weights sum to
        /// 1.0, while the phone weights sum to 0.98, which star sizing handles proportionally. For
        /// example, column 4 gets 0.58 of the width on a tablet and 0.649/0.98, about 66 percent,
        /// on a phone.
        /// </summary>
        public GridLength Width1
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star); }
        }
        public GridLength Width2
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star); }
        }
        public GridLength Width3
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star); }
        }
        public GridLength Width4
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star); }
        }
        public GridLength Width5
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star); }
        }
        public GridLength Width6
        {
            get { return (Device.Idiom == TargetIdiom.Tablet) ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star); }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand ViewCommand { get; private set; }
        public ICommand WriteCommand { get; private set; }

        /// <summary>
        /// The hardware back press calls Return only while this page is active; Inactive and Return
        /// both unsubscribe, so the handler is not left attached for other pages.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => { Return(); });
            RaisePropertyChanged(() => ButtonEnabled);
        }
        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        private void Return()
        {
            // Unsubscribing before switching pages stops a later BackPressed message from running
            // Return again for this page.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // Coming back from the details keeps the list as it was.
            ConfigListViewModel.Instance.bUpdateList = false;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigList);
        }

        /// <summary>
        /// Does nothing without a device connection. The dialog's callback receives both answers,
        /// and ConfigWriteConfirm acts only on Yes.
        /// </summary>
        private void WriteConfig()
        {
            if (ButtonEnabled)
            {
                var cfg = new ConfirmConfig
                {
                    Title = TextResource.ConfigDetailPage_WriteConfigID,
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,
                    Message = TextResource.ConfigDetailPage_WriteConfigQID,
                    OnAction = (exit) => ConfigWriteConfirm(exit)
                };
                UserDialogs.Instance.Confirm(cfg);
            }
        }
        private async void ViewConfig()
        {
            var native = Xamarin.Forms.DependencyService.Get<INativeServices>();
            var fileserv = Xamarin.Forms.DependencyService.Get<IFileServices>();
            var path = fileserv.ExternalStoragePath;
            var dir = Style.StringResources.DocumentDeviceDirectory ?? "";
            var ok = true;
            if (Cloud)
            {
                var LicenseID = string.Empty;
                var LicensePW = string.Empty;
                if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
                if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");
                // FileName is rewritten in place to a full path when it lacks the storage path.
                // With path P and directory D, a name N becomes P+D+N, so repeated calls do not
                // prefix it twice.
                if (!FileName.Contains(path)) FileName = path + dir + FileName;
                // The download runs through Task.Run, asking for the "pdf" variant of a
                // configRecord file; its result decides whether the viewer opens.
                ok = await Task.Run(() => native.GetCloudFileAsync(LicenseID, LicensePW, FileName, ConfigID, "pdf", (byte)CloudFileType.configRecord));
            }
            var fileName = "";
            // Both branches produce a full path ending in .pdf. A local record whose name was
            // never rewritten gets the prefix added here.
            if (FileName.Contains(path)) fileName = FileName + ".pdf";
            else fileName = path + dir + FileName + ".pdf";
            if (Cloud)
            {
                if (!ok)
                {
                    UserDialogs.Instance.Alert("Error downloading file", TextResource.ConfigListPage_ConfigErrorID, null);
                    return;
                }
                // The downloaded file is copied to the fixed name DeviceConfig.pdf, replacing any
                // earlier copy, and the viewer opens that copy. This lets the source be deleted
                // below without losing what is shown.
                var sourceFile = FileSystem.Current.Public.GetFile(fileName);
                var tempFileName = path + dir + "DeviceConfig.pdf";
                var tempFile = FileSystem.Current.Public.GetFile(tempFileName);
                tempFile.DeleteIfExists();
                sourceFile.CopyTo(tempFileName);
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(tempFileName));
                // CopyLocal defaults to 1, which keeps the downloaded file; only a stored 0
                // deletes it after the copy.
                byte copyLocal = 1;
                if (Settings.Current.Contains("CopyLocal")) copyLocal = Settings.Current.Get<byte>("CopyLocal");
                if (copyLocal == 0)
                {
                    if (sourceFile.Exists) sourceFile.Delete();
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => native.LaunchPDFViewer(fileName));
            }
        }
        /// <summary>
        /// Runs for both answers of the first dialog; only Yes shows the second dialog, whose
        /// callback passes on to OfflineConfirm.
        /// </summary>
        private void ConfigWriteConfirm(bool exit)
        {
            if (exit)
            {
                var cfg = new ConfirmConfig
                {
                    Title = TextResource.ConfigDetailPage_WriteConfigID,
                    CancelText = "",
                    OkText = TextResource.OkID,
                    Message = TextResource.ConfigDetailPage_OfflineID,
                    OnAction = (choice) => OfflineConfirm(choice)
                };
                UserDialogs.Instance.Confirm(cfg);
            }
        }
        /// <summary>
        /// Locates the .dc file the same way ViewConfig locates the pdf, then checks that it
        /// belongs to the connected device before writing.
        /// </summary>
        private async void OfflineConfirm(bool exit)
        {
            var native = Xamarin.Forms.DependencyService.Get<INativeServices>();
            var fileserv = Xamarin.Forms.DependencyService.Get<IFileServices>();
            var path = fileserv.ExternalStoragePath;
            var dir = Style.StringResources.DocumentDeviceDirectory ?? "";
            if (Cloud)
            {
                var LicenseID = string.Empty;
                var LicensePW = string.Empty;
                if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
                if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");
                if (!FileName.Contains(path)) FileName = path + dir + FileName;
                // The download result is not used; the existence check below decides whether the
                // chain continues.
                bool ok = await Task.Run(() => native.GetCloudFileAsync(LicenseID, LicensePW, FileName, ConfigID, "dc", (byte)CloudFileType.configRecord));
            }
            string fileName = "";
            if (FileName.Contains(path)) fileName = FileName + ".dc";
            else fileName = path + dir + FileName + ".dc";
            // A .dc file that cannot be found ends the chain with an alert, whether the record
            // came from the cloud or not.
            if (!FileSystem.Current.AppData.FileExists(fileName))
            {
                UserDialogs.Instance.Alert("Error downloading file, .dc file not found", TextResource.ConfigListPage_ConfigErrorID, null);
                return;
            }
            byte copyLocal = 1;
            if (Settings.Current.Contains("CopyLocal")) copyLocal = Settings.Current.Get<byte>("CopyLocal");
            // With CopyLocal set to 0, the cloud file is copied to DeviceConfig.dc and the
            // original is deleted. From here on the copy is the file used for the storage path and
            // the checks.
            if (Cloud && copyLocal == 0)
            {
                var sourceFile = FileSystem.Current.Public.GetFile(fileName);
                var tempFileName = path + dir + "DeviceConfig.dc";
                var tempFile = FileSystem.Current.Public.GetFile(tempFileName);
                tempFile.DeleteIfExists();
                sourceFile.CopyTo(tempFileName);
                fileName = tempFileName;
                sourceFile.DeleteIfExists();
            }

            App.FF.Service.SetStoragePath("@" + fileName);
            // The first line must equal App.FF.DD once every '/' and '\' in both is replaced by
            // '-', so "a/b" and "a\b" both compare as "a-b". A mismatch alerts and returns before
            // the second line is read.
            var sr = new System.IO.StreamReader(FileSystem.Current.AppData.GetFile(fileName).OpenRead());
            var lines = sr.ReadLine();
            var lines2 = lines.Replace('/', '-');
            var lines3 = lines2.Replace('\\', '-');
            var DD = App.FF.DD;
            var DD1 = DD.Replace('/', '-');
            var DD2 = DD1.Replace('\\', '-');
            if (lines3 != DD2)
            {
                UserDialogs.Instance.Alert(TextResource.ConfigDetailPage_DDMatchID, TextResource.ConfigDetailPage_WriteConfigID, null);
                sr.Dispose();
                return;
            }
            // The second line is compared with the connected device's DeviceId. A mismatch only
            // asks the user, while a match goes straight to the write.
            var lines4 = sr.ReadLine();
            sr.Dispose();
            if (lines4 != App.FF.DeviceId)
            {
                var cfg = new ConfirmConfig
                {
                    Title = TextResource.ConfigDetailPage_WriteConfigID,
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,
                    Message = TextResource.ConfigDetailPage_DeviceIDMatchID,
                    OnAction = (choice) => DeviceIDConfirm(choice)
                };
                UserDialogs.Instance.Confirm(cfg);
            } 
            else
            {
                DeviceIDConfirm(true);
            }
        }

        /// <summary>
        /// The connection is checked again because dialogs were shown in between. On success it
        /// sets App.FF.bConfigWrite, switches to the device explorer page and calls its
        /// ExecuteConfigWrite, in that order.
        /// </summary>
        private void DeviceIDConfirm(bool writeit)
        {
            if (writeit)
            {
                if (App.ConnectionState)
                {
                    App.FF.bConfigWrite = true;
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
                    DeviceExplorerViewModel.Instance.ExecuteConfigWrite();
                }
                else
                {
                    UserDialogs.Instance.Alert(TextResource.ConfigDetailPage_ConnectID, null, null);
                }
            }
        }
   }
}
