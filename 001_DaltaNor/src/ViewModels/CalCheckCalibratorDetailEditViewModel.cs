/*
 * Edits one calibrator record (manufacturer, model, serial number, expiry date) that is stored as
 * a comma-joined line in CalibratorData.txt, and writes the changes back to that file. InitValues
 * takes a snapshot of the starting field values. Return compares the fields with that snapshot to
 * decide whether to offer a save, and SaveIt and DeleteIt join the snapshot into a line to find
 * the record in the file. An existing record is rewritten by copying every line through
 * CalibratorDataNew.txt and then swapping that file in; a new record is appended. EditIt in the
 * detail view model fills the fields, clears bNewCalibrator and then calls InitValues through the
 * static Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using Acr.IO;
using Acr.UserDialogs;
using Acr.Settings;

namespace DaltaNor.ViewModels
{
    public class CalCheckCalibratorDetailEditViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Each constructor sets this to the newest object, so the detail view model reaches the
        /// live edit page's state through it.
        /// </summary>
        public static CalCheckCalibratorDetailEditViewModel Instance;
        /// <summary>
        /// Chooses the save path: true appends a new line, false replaces the lines that match the
        /// snapshot.
        /// </summary>
        public bool bNewCalibrator;

        #region InitValues
        /// <summary>
        /// These stay null until InitValues runs. Before that, Return sees every field as changed,
        /// because string.Empty never equals null.
        /// </summary>
        private string InitManufacturer;
        private string InitModel;
        private string InitSerialNum;
        private string InitExpDate;
        #endregion

        /// <summary>
        /// Setters raise no change notification, so callers set the value and then call
        /// RaisePropertyChanged, as EditIt does.
        /// </summary>
        public string Manufacturer { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string SerialNum { get; set; } = string.Empty;
        public string ExpDate { get; set; } = string.Empty;

        #region Constructor
        public CalCheckCalibratorDetailEditViewModel()
        {
            Instance = this;

            BackCommand = new Command(Return);
            DeleteCommand = new Command(DeleteIt);
            EditCommand = new Command(SaveIt);
        }
        #endregion

        #region MainBodyHeight
        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.8, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Widths 1 to 6 are proportional star columns. On a tablet they sum to 1.0, so Width4
        /// takes 0.58 of the row. Elsewhere they sum to 0.98, so Width4 gets 0.649/0.98, about
        /// 0.66.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.05, GridUnitType.Star);
                else return new GridLength(0.03, GridUnitType.Star);
            }
        }

        public GridLength Width2
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.3, GridUnitType.Star);
                else return new GridLength(0.27, GridUnitType.Star);
            }
        }

        public GridLength Width3
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.01, GridUnitType.Star);
                else return new GridLength(0.0005, GridUnitType.Star);
            }
        }

        public GridLength Width4
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.58, GridUnitType.Star);
                else return new GridLength(0.649, GridUnitType.Star);
            }
        }

        public GridLength Width5
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.01, GridUnitType.Star);
                else return new GridLength(0.0005, GridUnitType.Star);
            }
        }

        public GridLength Width6
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet) return new GridLength(0.05, GridUnitType.Star);
                else return new GridLength(0.03, GridUnitType.Star);
            }
        }
        #endregion

        #region Commands
        public ICommand BackCommand
        {
            private set;
            get;
        }

        public ICommand DeleteCommand
        {
            private set;
            get;
        }

        public ICommand EditCommand
        {
            private set;
            get;
        }
        #endregion

        #region OnkeyDown
        public override void Active()
        {
            // Hardware back runs the same Return as BackCommand. Inactive removes the
            // subscription, and the exit paths remove it before switching pages.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Return();
            });
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        #endregion

        #region Function

        /// <summary>
        /// Call this only after the four fields are filled. The snapshot is both the baseline for
        /// change detection and the key that finds the record's line in the file.
        /// </summary>
        public void InitValues()
        {
            InitManufacturer = Manufacturer;
            InitModel = Model;
            InitSerialNum = SerialNum;
            InitExpDate = ExpDate;
        }

        private void Return()
        {
            // A single difference is enough; for example, changing only SerialNum from A1 to A2
            // sets bChange and brings up the save prompt.
            bool bChange = false;
            if (InitManufacturer != Manufacturer) bChange = true;
            if (InitModel != Model) bChange = true;
            if (InitSerialNum != SerialNum) bChange = true;
            if (InitExpDate != ExpDate) bChange = true;
            if (bChange) {
                var config = new ConfirmConfig
                {
                    Title = DaltaNor.TextResources.TextResource.CalCheckPage_CalibrationTypeID,
                    CancelText = "No",
                    OkText = "Yes",
                    Message = "Calibrator not saved, save it?",
                    OnAction = (exit) => CalSaveChoice(exit)
                };

                // The answer comes back later through OnAction into CalSaveChoice; the lines below
                // run without waiting for it.
                UserDialogs.Instance.Confirm(config);
            }

            // Leaves for the calibrator list whether or not anything changed.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibrator);
        }

        /// <summary>
        /// Yes saves the current values as Save does: an existing calibrator's line is replaced, a
        /// new one is appended.
        /// </summary>
        private void CalSaveChoice(bool exit)
        {
            // Yes on an existing record goes through SaveIt; Yes on a new one appends here; No
            // writes nothing. Every path then ends on the calibrator list, even after SaveIt has
            // shown the detail page.
            if (exit && !bNewCalibrator)
                SaveIt();
            else if (exit)
            {
                string strFilePath = "/ZenroTra/";
                IFileServices fileServices = DependencyService.Get<IFileServices>();
                var path = fileServices.ExternalStoragePath;
                var calibratorData = FileSystem.Current.AppData.GetFile(path + strFilePath + "CalibratorData.txt");
                StreamWriter sw = new StreamWriter(calibratorData.OpenWrite(), new UTF8Encoding(false));
                // OpenWrite is not assumed to append, so the writer seeks to the end before
                // writing, which keeps existing lines intact; no BOM goes in front of the line.
                sw.BaseStream.Seek(0, SeekOrigin.End);
                // Uses the same field order and separator as SaveIt, so this line matches later
                // snapshot comparisons.
                string sLine = Manufacturer + "," + Model + "," + SerialNum + "," + ExpDate;
                sw.WriteLine(sLine);

                // Disposing flushes the buffered line to the file and closes the stream.
                sw.Dispose();
                sw = null;
            }

            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibrator);
        }

        /// <summary>
        /// Copies every line except the record's line into CalibratorDataNew.txt. It then deletes
        /// CalibratorData.txt, copies the new file back under the original name and removes the
        /// temporary file.
        /// </summary>
        private void DeleteIt()
        {
            string strFilePath;
            IFileServices fileServices = DependencyService.Get<IFileServices>();
            var path = fileServices.ExternalStoragePath;
            // Builds the same folder string that SaveIt builds as path + "/ZenroTra/".
            strFilePath = path + "/" + "ZenroTra/";
            var publicCalibratorData = FileSystem.Current.Public.GetFile(strFilePath + "CalibratorDataNew.txt");
            // A leftover temporary file is removed first, so the new file holds only what this
            // pass writes.
            if (publicCalibratorData.Exists) publicCalibratorData.Delete();

            // The match uses the snapshot, not the current fields, so edits typed before Delete
            // don't change which line is removed.
            string sLastLine = InitManufacturer + "," + InitModel + "," + InitSerialNum + "," + InitExpDate;

            StreamReader sr = new StreamReader(FileSystem.Current.AppData.GetFile(strFilePath + "CalibratorData.txt").OpenRead());
            string line;
            StreamWriter sw = new StreamWriter(FileSystem.Current.AppData.GetFile(strFilePath + "CalibratorDataNew.txt").OpenWrite(), Encoding.UTF8);
            while (true)
            {
                if (sr.EndOfStream) break;
                line = sr.ReadLine();
                // The comparison is exact and case-sensitive, and every equal line is dropped; two
                // identical lines both disappear.
                if (line != sLastLine)
                    sw.WriteLine(line);
            }
            sr.Dispose();
            sr = null;

            sw.Dispose();
            sw = null;

            publicCalibratorData = FileSystem.Current.Public.GetFile(strFilePath + "CalibratorData.txt");
            publicCalibratorData.Delete();
            publicCalibratorData = FileSystem.Current.Public.GetFile(strFilePath + "CalibratorDataNew.txt");
            // The file is copied back only when it is longer than 3 bytes. Otherwise
            // CalibratorData.txt stays deleted and the temporary file is still removed.
            if (publicCalibratorData.Length > 3) publicCalibratorData.CopyTo(strFilePath + "CalibratorData.txt");
            publicCalibratorData.Delete();

            // After the alert is shown, the subscription is removed and the page returns to the
            // calibrator list.
            UserDialogs.Instance.Alert("Delete successful", "Calibration Management", null);

            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibrator);
        }

        /// <summary>
        /// Writes the edited values to the file and then shows them on the detail page through its
        /// static Instance.
        /// </summary>
        private void SaveIt()
        {
            string strFilePath = "/ZenroTra/";
            IFileServices fileServices = DependencyService.Get<IFileServices>();
            var path = fileServices.ExternalStoragePath;
            var publicCalibratorData = FileSystem.Current.Public.GetFile(path + strFilePath + "CalibratorDataNew.txt");
            if (publicCalibratorData.Exists) publicCalibratorData.Delete();

            string sLastLine = InitManufacturer + "," + InitModel + "," + InitSerialNum + "," + InitExpDate;
            string sNewLine = Manufacturer + "," + Model + "," + SerialNum + "," + ExpDate;

            string line;
            // A new record needs no temporary file: it opens the data file, seeks to the end and
            // writes one line without a byte-order mark.
            if (bNewCalibrator)
            {
                StreamWriter sw1 = new StreamWriter(FileSystem.Current.AppData.GetFile(path + strFilePath + "CalibratorData.txt").OpenWrite(), new UTF8Encoding(false));
                sw1.BaseStream.Seek(0, SeekOrigin.End);
                sw1.WriteLine(sNewLine);
                sw1.Dispose();
                sw1 = null;
            } else
            {
                // The rewrite uses Encoding.UTF8, which puts a byte-order mark at the start,
                // unlike the append writers.
                StreamWriter sw = new StreamWriter(FileSystem.Current.AppData.GetFile(path + strFilePath + "CalibratorDataNew.txt").OpenWrite(), Encoding.UTF8);
                StreamReader sr = new StreamReader(FileSystem.Current.AppData.GetFile(path + strFilePath + "CalibratorData.txt").OpenRead());
                while (true)
                {
                    if (sr.EndOfStream) break;
                    line = sr.ReadLine();
                    // Each line equal to the snapshot is replaced. For example, snapshot A,B,1,X
                    // edited to A,B,2,X writes A,B,2,X in its place. If no line matches, the file
                    // keeps its old content and the new values are not added.
                    if (line != sLastLine)
                    {
                        sw.WriteLine(line);
                    }
                    else
                    {
                        sw.WriteLine(sNewLine);
                    }
                }
                sr.Dispose();
                sr = null;

                sw.Dispose();
                sw = null;

                publicCalibratorData = FileSystem.Current.Public.GetFile(path + strFilePath + "CalibratorData.txt");
                publicCalibratorData.Delete();
                publicCalibratorData = FileSystem.Current.Public.GetFile(path + strFilePath + "CalibratorDataNew.txt");
                // Same swap as in DeleteIt: copy back only above 3 bytes, then delete the
                // temporary file.
                if (publicCalibratorData.Length > 3) publicCalibratorData.CopyTo(path + strFilePath + "CalibratorData.txt");
                publicCalibratorData.Delete();
            }

            // The page switches first, then the detail view model's fields are set and notified so
            // its bound labels show the saved values.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibratorDetail);

            CalCheckCalibratorDetailViewModel.Instance.Manufacturer = Manufacturer;
            CalCheckCalibratorDetailViewModel.Instance.Model = Model;
            CalCheckCalibratorDetailViewModel.Instance.SerialNum = SerialNum;
            CalCheckCalibratorDetailViewModel.Instance.ExpDate = ExpDate;
            CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailViewModel.Instance.Manufacturer);
            CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailViewModel.Instance.Model);
            CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailViewModel.Instance.SerialNum);
            CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailViewModel.Instance.ExpDate);
        }
        #endregion
    }
}
