/*
 * Collects report details (technician, notes, header and footer text) and a timestamped file name,
 * then hands off to the device explorer to save the configuration. The constructor restores the
 * saved text fields from Settings and publishes the instance through the static Instance field.
 * Active builds a fresh FileLocation from the clock and App.FF.Tag, refreshes the
 * connection-dependent bindings and subscribes to the back-press message, which Inactive and
 * Return remove again. CreatePDF asks before overwriting an existing file, and ExitConform saves
 * the fields and, only when connected, navigates and calls
 * DeviceExplorerViewModel.Instance.ExecuteConfigSave.
 */
using System;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using Acr.IO;
using Xamarin.Forms;
using DaltaNor.Views;
using DaltaNor.DependencyObjects;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.TextResources;
using DaltaNor.Style;
using System.Windows.Input;

namespace DaltaNor.ViewModels
{
    public class DocumentViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Holds the most recently constructed instance, so a newer construction replaces it for
        /// any code that reads it.
        /// </summary>
        public static DocumentViewModel Instance;

        /// <summary>
        /// Relative name without extension; CreatePDF puts the external storage path in front and
        /// ".pdf" after it.
        /// </summary>
        public string FileLocation { get; set; } = string.Empty;
        public string Tech { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string Header { get; set; } = string.Empty;
        public string Footer { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public DocumentViewModel()
        {
            Instance = this;
            // Each field is overwritten only when its key was saved before, otherwise it keeps its
            // empty initializer; FileLocation is saved by SavePDFInfo but never read back, because
            // Active rebuilds it.
            if (Settings.Current.Contains("Tech"))
                Tech = Settings.Current.Get<string>("Tech");
            if (Settings.Current.Contains("Notes"))
                Notes = Settings.Current.Get<string>("Notes");
            if (Settings.Current.Contains("Header"))
                Header = Settings.Current.Get<string>("Header");
            if (Settings.Current.Contains("Footer"))
                Footer = Settings.Current.Get<string>("Footer");
            PDFCommand = new Command(CreatePDF);
        }

        /// <summary>
        /// Reads App.ConnectionState on every get and raises no change notification of its own,
        /// which is why Active raises it and ButtonTextColor.
        /// </summary>
        public bool ButtonEnabled => (App.ConnectionState);

        public Color ButtonTextColor => (ButtonEnabled ? Style.ColorResources.ButtonEnabledText : Style.ColorResources.ButtonDisabledText);

        public override GridLength MainBodyHeight => new GridLength(0.8, GridUnitType.Star);

        /// <summary>
        /// Star widths are relative: the six desktop values add to 1.0
        /// (0.05+0.3+0.01+0.58+0.01+0.05), the others to 0.98 (0.03+0.27+0.0005+0.649+0.0005+0.03),
        /// nearly all of it in Width2 and Width4.
        /// </summary>
        public GridLength Width1 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star));
        public GridLength Width2 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star));
        public GridLength Width3 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star));
        public GridLength Width4 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star));
        public GridLength Width5 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star));
        public GridLength Width6 => (Device.Idiom == TargetIdiom.Desktop ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star));

        public ICommand PDFCommand
        {
            get;
            private set;
        }

        public override void Active()
        {
            DateTime today = DateTime.Now;
            // Year is padded to four digits and month, day, hour, minute and second to two, so a
            // month of 3 becomes "03" and the parts sort in time order.
            string date = string.Format("{0:0000}{1:00}{2:00}", today.Year, today.Month, today.Day);
            string time = string.Format("{0:00}{1:00}{2:00}", today.Hour, today.Minute, today.Second);
            // A new name is built on each activation, down to the second; two activations within
            // the same second give the same name, and CreatePDF then asks before overwriting.
            FileLocation = StringResources.DocumentDeviceDirectory + App.FF.Tag + "_" + date + "_" + time;

            RaisePropertyChanged(() => FileLocation);
            // Paired with the unsubscribe in Inactive and Return, so a back press only reaches
            // this page while it is shown.
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        private void Return()
        {
            // Unsubscribes before switching pages, so the handler does not outlive the navigation
            // it starts.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
        }

        private void CreatePDF()
        {
            var fileServices = DependencyService.Get<IFileServices>();
            string filePath = fileServices.ExternalStoragePath;
            string fqPath = filePath + FileLocation + ".pdf";

            if (FileSystem.Current.AppData.FileExists(fqPath))
            {
                ConfirmConfig config = new ConfirmConfig()
                {
                    Title = TextResource.FileOverwriteID,
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,
                    Message = TextResource.FileExistID,
                    OnAction = exit => ExitConform(exit)
                };
                UserDialogs.Instance.Confirm(config);
            }
            else
            {
                // No file at that path, so it proceeds exactly as if the overwrite had been
                // confirmed.
                ExitConform(true);
            }
        }

        private void SavePDFInfo()
        {
            Settings.Current.Set("FileLocation", FileLocation);
            Settings.Current.Set("Tech", Tech);
            Settings.Current.Set("Notes", Notes);
            Settings.Current.Set("Header", Header);
            Settings.Current.Set("Footer", Footer);
        }

        private void ExitConform(bool exit)
        {
            if (exit)
            {
                // Fields are saved before the connection check, so entered text survives even when
                // the alert below is shown instead of the save.
                SavePDFInfo();
                if (App.ConnectionState)
                {
                    // The detail page is switched to the device explorer before ExecuteConfigSave
                    // is called on that view model's static instance.
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
                    DeviceExplorerViewModel.Instance.ExecuteConfigSave();
                }
                else
                    UserDialogs.Instance.Alert(TextResource.ConnectToDeviceID);
            }
        }
    }
}
