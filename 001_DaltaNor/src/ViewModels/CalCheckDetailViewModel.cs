/*
 * Shows one calibration-check record, whose fields other view models fill in, and lets the user go
 * back, open the record's view page or delete it. Deleting runs from the confirm dialog through
 * ExitConform to DeleteCalCheck. If the record is both local and in the cloud, a picker first asks
 * which copy to delete, and DeleteOptionPickerOk handles the choice. Each path ends in Return,
 * which goes back to the list and asks it to reload when the delete worked. The static Instance
 * and the list's Instance flag are how the pages share state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using DaltaNor.Views.Pages;
using DaltaNor.TextResources;
using DaltaNor.Style;
using DaltaNor.ConvertResource;
using DaltaNor.Enums;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using Acr.UserDialogs;
using Acr.Settings;
using Acr.IO;

namespace DaltaNor.ViewModels
{
    public class CalCheckDetailViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by the constructor, so it points at the most recently built instance.
        /// </summary>
        public static CalCheckDetailViewModel Instance;

        private bool _locate = false;
        private string databasePath = null;
        private string filePath = null;
        /// <summary>
        /// _allOption and _deleteOption set the picker's original value and starting index; nothing
        /// here changes them from 0, so the picker opens on "Cloud Only".
        /// </summary>
        private Byte _allOption = 0;
        private Byte _deleteOption = 0;
        /// <summary>
        /// The order must match DeleteOptionPickerOk, where index 0 deletes cloud, 1 deletes local
        /// and 2 deletes both.
        /// </summary>
        private readonly string[] _deleteOptions = new string[] { "Cloud Only", "Local Only", "Both" };
        private readonly string[] _deleteAllOptions = new string[] { "Cloud Only", "Local Only" };

        #region Properties

        public string Tag { get; set; } = string.Empty;
        
        public string DeviceID { get; set; } = string.Empty;

        public string DeviceType { get; set; } = string.Empty;

        public string Date { get; set; } = string.Empty;

        public string FileName { get; set; } = string.Empty;

        public string Notes { get; set; } = string.Empty;

        public string CurrentCal { get; set; } = string.Empty;

        public string AsFoundLeft { get; set; } = string.Empty;

        /// <summary>
        /// Cloud and Local are plain fields, not bindable properties; together they pick the delete
        /// path in DeleteCalCheck.
        /// </summary>
        public bool Cloud = false;

        public bool Local = true;

        /// <summary>
        /// Names the record in every cloud call, and CloudDelete counts a file delete as done only
        /// when the reply contains this value.
        /// </summary>
        public string CloudIndex { get; set; } = string.Empty;

        #endregion Properties 
        public CalCheckDetailViewModel()
        {
            Instance = this;

            BackCommand = new Command(ReturnBack);
            ViewCommand = new Command(ViewCal);
            DeleteCommand = new Command(DeleteCal);

            IFileServices fileService = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string extPath = fileService.ExternalStoragePath;
            // The trailing slash lets index file names be appended directly.
            databasePath = extPath + "/ZenroTra/";
        }

        /// <summary>
        /// Read fresh on each get from App.ConnectionState; Active raises its change so the button
        /// state matches the connection when the page appears.
        /// </summary>
        public bool ButtonEnabled => App.ConnectionState;

        public Color ButtonTextColor => ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;

        #region Constant Geometery Objects

        public override GridLength MainBodyHeight => new GridLength(0.8, GridUnitType.Star);

        /// <summary>
        /// The six tablet widths sum to 0.05+0.3+0.01+0.58+0.01+0.05 = 1.0 and the phone widths to
        /// 0.98; star sizes are relative, so only their ratios matter.
        /// </summary>
        public GridLength Width1 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);
        public GridLength Width2 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.3, GridUnitType.Star) : new GridLength(0.27, GridUnitType.Star);
        public GridLength Width3 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        public GridLength Width4 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.58, GridUnitType.Star) : new GridLength(0.649, GridUnitType.Star);
        public GridLength Width5 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);
        public GridLength Width6 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);


        #endregion Constant Geometery Objects 


        #region Commands

        public ICommand BackCommand { get; private set; }
        public ICommand ViewCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }

        #endregion Commands

        #region Overrides

        /// <summary>
        /// While the page is active, a hardware back press returns to the list without asking it to
        /// reload; Inactive and every navigation method remove this subscription.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Return(false);
            });
            RaisePropertyChanged(() => ButtonEnabled);
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        #endregion Overrides

        #region Command Methods

        /// <summary>
        /// Unsubscribing before navigating stops a later back press from calling Return for a page
        /// that is no longer shown.
        /// </summary>
        private void ReturnBack()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
        }

        /// <summary>
        /// bUpdate true sets the list's bUpdateList flag so the list reloads after a delete.
        /// </summary>
        private void Return(bool bUpdate)
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");            
            if (bUpdate) CalCheckListViewModel.Instance.bUpdateList = true;
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
        }


        /// <summary>
        /// The view page is shown first and its fields are filled afterwards; Update then applies
        /// them, with PDF creation turned off.
        /// </summary>
        private void ViewCal()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckView);
            CalCheckViewViewModel.Instance.CalRecordFileName = FileName;
            CalCheckViewViewModel.Instance.AsFoundAsLeft = "Calibration Type: " + AsFoundLeft;
            CalCheckViewViewModel.Instance.bCreatePDF = false;
            CalCheckViewViewModel.Instance.bCloud = Cloud;
            CalCheckViewViewModel.Instance.CloudIndex = CloudIndex;       
            CalCheckViewViewModel.Instance.Update();
        }

        /// <summary>
        /// Only asks for confirmation; ExitConform starts the delete when the user picks Yes.
        /// </summary>
        private void DeleteCal()
        {
            var conformation = new ConfirmConfig
            {
                Title = "Calibration Delete",
                CancelText = TextResource.NoID,
                OkText = TextResource.YesID,
                Message = "Are you sure?",
                OnAction = ExitConform
            };

            UserDialogs.Instance.Confirm(conformation);
        }

        /// <summary>
        /// When both flags are set, this method does not navigate; DeleteOptionPickerOk or the
        /// cancel handler finishes the flow. When both flags are false, nothing is deleted but
        /// Return(true) still runs.
        /// </summary>
        private async void DeleteCalCheck()
        {
            bool success = true; 

            if (Cloud == true && Local == true)
            {
                PickerPopupViewModel popup = new PickerPopupViewModel
                {
                    ID = 0,
                    OriginalValue = _allOption,
                    Items = _deleteOptions.ToList(),
                    Index = _deleteOption,
                    Title = "Multiple Locations, Select Delete option",
                    OkAction = DeleteOptionPickerOk,
                    CancelAction = DeleteOptionPickerCancel
                };

                PickerPopup selectPicker = new PickerPopup(popup);
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Application.Current.MainPage.Navigation, selectPicker);
            }
            else
            {
                if (Local == true && Cloud == false)
                {
                    LocalDelete();
                }

                if (Cloud == true && Local == false)
                {
                    success = await CloudDelete();
                }

                Return(success);
            }
        }

        private void LocalDelete()
        {
            IFile file = null;

            // Removes any temporary index left from an earlier run before it is rebuilt.
            file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFFNew.txt");
            if (file.Exists) file.Delete();

            IFileServices fileService = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            string extPath = fileService.ExternalStoragePath;
            filePath = extPath + StringResources.DocumentDeviceDirectory;

            // The bare name is kept for matching index lines, because FileName may be turned into
            // a full path next.
            string queryName = FileName;

            // This changes the FileName property itself, so later calls see the full path. For
            // example, "Cal01" becomes extPath + DocumentDeviceDirectory + "Cal01", and ".txt" and
            // ".pdf" are then appended to it.
            if (!FileName.Contains(extPath)) FileName = filePath + FileName;

            file = FileSystem.Current.Public.GetFile(FileName + ".txt");

            if (file.Exists) file.Delete();

            file = FileSystem.Current.Public.GetFile(FileName + ".pdf");

            if (file.Exists) file.Delete();

            System.IO.StreamReader dataReader = new
                System.IO.StreamReader(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFF.txt").OpenRead());
            string tempString;

            System.IO.StreamWriter dataWriter = new
                System.IO.StreamWriter(FileSystem.Current.AppData.GetFile(databasePath + "CalibrationDataFFNew.txt").OpenWrite(), Encoding.UTF8);


            // Every index line that contains queryName is dropped. When the very first line (count
            // 0) is dropped, the next line that is kept loses its first character. For example,
            // "A", ",B", ",C" with A deleted becomes "B", ",C". A match on a later line strips
            // nothing.
            Int32 count = 0;
            bool bRemoveComma = false;
            
            while (!dataReader.EndOfStream)
            {
                tempString = dataReader.ReadLine();

                if (tempString.Contains(queryName) == false)
                {
                    if(bRemoveComma == true) { tempString = tempString.Substring(1); bRemoveComma = false; }
                    dataWriter.WriteLine(tempString);
                }
                else 
                {                   
                    if(count == 0) bRemoveComma = true;
                }

                count++;
            }

            // Both streams are disposed before the files are deleted or copied, which flushes the
            // writer and releases the handles.
            dataReader.Dispose();
            dataReader = null;

            dataWriter.Dispose();
            dataWriter = null;

            file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFF.txt");
            file.Delete();

            file = FileSystem.Current.Public.GetFile(databasePath + "CalibrationDataFFNew.txt");

            // The rebuilt index is copied back only when it is longer than 3 bytes; otherwise no
            // CalibrationDataFF.txt is left. The temporary file is deleted either way.
            if(file.Length > 3) file.CopyTo(databasePath + "CalibrationDataFF.txt");
            file.Delete();

            UserDialogs.Instance.Alert("Local Delete successful", "Cal Check Management");
        }

        /// <summary>
        /// Reads the license ID and password from settings, using empty strings when they are
        /// missing. It then deletes the cloud .txt, then the .pdf, then the record, in that order.
        /// The first step that fails shows an alert and returns false, and the later steps are
        /// skipped. It also returns false when Cloud is false.
        /// </summary>
        private async Task<bool> CloudDelete()
        {
            string results;

            var native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);

            string LicenseID = string.Empty;
            string LicensePW = string.Empty;

            if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID");
            if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password");

            if (Cloud == true)
            {
                results = await Task.Run(() => native.DeleteCloudFileAsync(LicenseID, LicensePW, CloudIndex, "txt", (Byte)CloudFileType.calCheckRecord));

                if (!results.Contains(CloudIndex))
                {
                    UserDialogs.Instance.Alert(".txt file delete failed: " + results, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                results = await Task.Run(() => native.DeleteCloudFileAsync(LicenseID, LicensePW, CloudIndex, "pdf", (Byte)CloudFileType.calCheckRecord));

                if (!results.Contains(CloudIndex))
                {
                    UserDialogs.Instance.Alert(".pdf file delete failed: " + results, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                results = await Task.Run(() => native.DeleteCloudRecordAsync(LicenseID, LicensePW, CloudIndex, (Byte)CloudFileType.calCheckRecord));

                // Deleting the record counts as success only when the reply contains "CalCheck
                // Deleted", not the index.
                if (!results.Contains("CalCheck Deleted"))
                {
                    UserDialogs.Instance.Alert("Delete failed: " + results, TextResource.ConfigListPage_ConfigErrorID);
                    return false;
                }

                UserDialogs.Instance.Alert("Cloud Delete successful", "Cal Check Management");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only closes the popup, so the user stays on the detail page and nothing is deleted.
        /// </summary>
        private async void DeleteOptionPickerCancel()
        {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Application.Current.MainPage.Navigation);
        }

        /// <summary>
        /// The popup is closed before any delete runs. With index 2, the local delete runs even
        /// when the cloud delete failed, and Return gets the cloud result. Index 1 leaves success
        /// true. Any other index deletes nothing and returns with success true.
        /// </summary>
        private async void DeleteOptionPickerOk(uint id, uint index)
        {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Application.Current.MainPage.Navigation);

            bool success = true;

            if (index == 0)
            {
                success = await CloudDelete();
            }
            else if (index == 1)
            {
                LocalDelete();
            }
            else if (index == 2)
            {
                success = await CloudDelete();
    
                LocalDelete();
            }

            Return(success);
        }

        #endregion Command Methods

        /// <summary>
        /// exit is true when the user confirmed. DeleteCalCheck is async void, so it is started and
        /// not awaited.
        /// </summary>
        private void ExitConform(bool exit)
        {
            if (exit) DeleteCalCheck();
        }

    }
}
