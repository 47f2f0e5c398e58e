/*
 * Displays one calibration-check record as a table of expected versus read values, each with a
 * percentage error. Update finds the record's text file, either by downloading its .pdf and .txt
 * copies from the cloud or by prefixing the storage path to a local name. It then reads the fixed
 * header for the ID line, two endpoint values and a point count, and turns each later line into a
 * DirFile row in ItemsPV. The PDF command opens the record's PDF or offers to build one, and Back
 * returns to the calibration list.
 */
using Acr.IO;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Enums;
using DaltaNor.Services;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    /// <summary>
    /// View model for the record view. The caller fills CalRecordFileName, bCloud and CloudIndex
    /// before calling Update, because Update reads them to locate the file.
    /// </summary>
    public class CalCheckViewViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Set by the constructor, so it always refers to the most recently created instance.
        /// </summary>
        public static CalCheckViewViewModel Instance;

        private readonly ObservableCollection<DirFile> _itemsPV;
        private readonly ObservableCollection<DirFile> _itemsAO;
        private DirFile _selectedItem;
        /// <summary>
        /// Before Update this is a name relative to the storage folder, or is ignored in cloud
        /// mode. Update replaces it with the full path without extension, and ViewPDF and
        /// ExitConform append ".pdf" to that path. A second Update in local mode would therefore
        /// prefix the path twice.
        /// </summary>
        public string CalRecordFileName;
        /// <summary>
        /// Set to true only once the user agrees to generate a missing PDF in ExitConform.
        /// </summary>
        public bool bCreatePDF = false;
        /// <summary>
        /// Chooses where Update gets the record: true downloads it using CloudIndex, false uses the
        /// local CalRecordFileName.
        /// </summary>
        public bool bCloud;
        public string CloudIndex;
        public string SignatureDate;
        public string Signature = string.Empty;

        public CalCheckViewViewModel()
        {
            _itemsPV = new ObservableCollection<DirFile>();
            _itemsAO = new ObservableCollection<DirFile>();

            Instance = this;

            BackCommand = new Command(Back);
            PDFCommand = new Command(ViewPDF);

            _selectedItem = null;

            RaisePropertyChanged(() => ItemsPV);
        }

        /// <summary>
        /// Get and set the Index Grid width
        /// </summary>
        public GridLength Width1
        {
            // Tablets give the index column 0.1 star and other devices 0.15 star. The other three
            // widths differ by idiom only for the read column.
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.1, GridUnitType.Star);
                }
                else
                {
                    return new GridLength(0.15, GridUnitType.Star);
                }
            }
        }
        /// <summary>
        /// Get and set the Expected Calibration Grid width
        /// </summary>
        public GridLength Width2
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.25, GridUnitType.Star);
                }
                else
                {
                    return new GridLength(0.25, GridUnitType.Star);
                }
            }
        }
        /// <summary>
        /// Get and set the Read Calibration Grid width
        /// </summary>
        public GridLength Width3
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.30, GridUnitType.Star);
                }
                else
                {
                    return new GridLength(0.25, GridUnitType.Star);
                }
            }
        }
        /// <summary>
        /// Get and set the Error Grid width 
        /// </summary>
        public GridLength Width4
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new GridLength(0.2, GridUnitType.Star);
                }
                else
                {
                    return new GridLength(0.2, GridUnitType.Star);
                }
            }
        }
        /// <summary>
        /// Calibration As Found Or As Left 
        /// </summary>
        public string AsFoundAsLeft
        {
            get;
            set;
        }
        /// <summary>
        /// Update sets this to the whole eleventh line of the record file, with no parsing.
        /// </summary>
        public string PV { get; set; }
        /// <summary>
        /// Get the list of calibration recording 
        /// </summary>
        public ObservableCollection<DirFile> ItemsPV
        {
            get
            {
                return _itemsPV;
            }
        }
        /// <summary>
        /// Get the currently selected Item
        /// </summary>
        public DirFile Item
        {
            // The setter ignores the assigned value, so this returns only what the constructor and
            // Update store, which is null.
            get
            {
                return _selectedItem;
            }
            set
            {
            }
        }
        public bool BackVisible
        {
            get;
            private set;
        }
        public override GridLength MainBodyHeight
        {
            get { return new GridLength(0.73, GridUnitType.Star); }
        }

        public override void Active()
        {
            // Lets the App's back message run Back while the page is active. Back and Inactive
            // both remove this subscription.
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Back());
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Get the back button command
        /// </summary>
        public ICommand BackCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Get the PDF button command
        /// </summary>
        public ICommand PDFCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Rebuilds ItemsPV from the record file. It returns false, after an alert, when a cloud
        /// download fails or the text file is missing, and true once all lines are read.
        /// </summary>
        public async Task<bool> Update()
        {
            _itemsPV.Clear();

            IFileServices iFiles = DependencyService.Get<IFileServices>();
            string internalPath = iFiles.ExternalStoragePath;

            if (bCloud)
            {
                INativeServices native = DependencyService.Get<INativeServices>();
                string LicenseID = string.Empty;
                string LicensePW = string.Empty;
                // Each credential stays empty when its setting has never been stored.
                if (Acr.Settings.Settings.Current.Contains("LicenseID")) LicenseID = Acr.Settings.Settings.Current.Get<string>("LicenseID");
                if (Acr.Settings.Settings.Current.Contains("Password")) LicensePW = Acr.Settings.Settings.Current.Get<string>("Password");

                // Cloud records are always saved under the same fixed name, so each download
                // overwrites the previous one.
                CalRecordFileName = internalPath + "/ZenroTra/DeviceCalcheck";
                // The PDF is fetched before the text file, and either failure stops Update before
                // any parsing.
                bool Result = await Task.Run(async () => { return await native.GetCloudFileAsync(LicenseID, LicensePW, CalRecordFileName, CloudIndex, "pdf", (byte)CloudFileType.calCheckRecord); });
                if (!Result)
                {
                    UserDialogs.Instance.Alert("Error reading .pdf file from cloud", TextResource.CalCheckListPage_CalCheckErrorID, null);
                    return false;
                }
                Result = await Task.Run(async () => { return await native.GetCloudFileAsync(LicenseID, LicensePW, CalRecordFileName, CloudIndex, "txt", (byte)CloudFileType.calCheckRecord); });
                if (!Result)
                {
                    UserDialogs.Instance.Alert("Error reading .txt file from cloud", TextResource.CalCheckListPage_CalCheckErrorID, null);
                    return false;
                }
            }
            else
            {
                CalRecordFileName = internalPath + "/ZenroTra/" + CalRecordFileName;
            }

            // Only the .txt file is needed here. A missing .pdf is handled later by ViewPDF.
            if (!Acr.IO.FileSystem.Current.AppData.FileExists(CalRecordFileName + ".txt"))
            {
                UserDialogs.Instance.Alert(TextResource.CalCheckViewPage_InvalidFileID, TextResource.CalCheckListPage_CalCheckErrorID, null);
                return false;
            }

            StreamReader file = new StreamReader(Acr.IO.FileSystem.Current.AppData.GetFile(CalRecordFileName + ".txt").OpenRead());

            int _idx = 0;
            // The header has a fixed layout, so lines are read by position and the first ten are
            // skipped unused.
            string Line = file.ReadLine();      // Title line
            Line = file.ReadLine();             // EXECUTABLE
            Line = file.ReadLine();             // COMPANY
            Line = file.ReadLine();             // OWNER
            Line = file.ReadLine();         
            Line = file.ReadLine();             // FIRMWARE VERSION
            Line = file.ReadLine();             // DEVICE TYPE PART NO
            Line = file.ReadLine();         
            Line = file.ReadLine();             // PERFORMED BY
            Line = file.ReadLine();             // DATE
            PV = file.ReadLine();               // CALIBRATION ID
            Line = file.ReadLine();             // POSITION 
            string s = Line;
            // The value starts two characters after the colon, which skips the colon and one
            // space, and ends at the next space if there is one. For example, "Min: 4.0 mA" gives
            // "4.0".
            int i = s.IndexOf(':');
            s = s.Substring(i + 2);
            i = s.IndexOf(' ');
            if (i != -1) s = s.Substring(0, i);
            string EnteredMinValue = s;
            Line = file.ReadLine();             // POSITION 
            s = Line;
            i = s.IndexOf(':');
            s = s.Substring(i + 2);
            i = s.IndexOf(' ');
            if (i != -1) s = s.Substring(0, i);
            string EnteredMaxValue = s;
            // The point count is everything after the colon and the following space, with no
            // trimming of trailing text.
            Line = file.ReadLine();             // POSITION 
            s = Line;
            i = s.IndexOf(':');
            s = s.Substring(i + 2);
            string ArraySize = s;
            Line = AsFoundAsLeft;                 // POSITION 
            Line = file.ReadLine();             // Blank Line
            // Older records have no calibrator line, and their next line is read here already.
            if (Line == null || Line.Contains("Calibrator"))
                Line = file.ReadLine();         // Cal Points Label Line
            Line = file.ReadLine();             // Cal Points Separator Line

            CultureInfo tmpCulture = new CultureInfo("en-US");

            // The span is the first endpoint minus the second. For a first endpoint of 0, a second
            // of 100 and 5 points, the span is -100 and the step is -25.
            float finalspace = Convert.ToSingle(EnteredMinValue, tmpCulture) - Convert.ToSingle(EnteredMaxValue, tmpCulture);
            // A point count of 1 divides by zero, giving an infinite step.
            float stepSize = finalspace / (Convert.ToInt16(ArraySize) - 1);

            float CalculatedValue;

            while (true)
            {
                // Each loop pass reads one data line. The loop ends at end of stream, or at the
                // first empty line.
                if (file.EndOfStream)
                {
                    break;
                }
                Line = file.ReadLine();   // Blank Line
                // An empty line shows the "no records" alert and navigates back. Update still
                // returns true with the rows read so far.
                if (Line == "")
                {
                    UserDialogs.Instance.Alert("No Calibration Records in file", "CalCheck");
                    Back();
                    break;
                }

                // A data line needs at least three leading characters before the reading and a
                // space after it. Otherwise Substring throws.
                string DSPValue = Line.Substring(3);
                i = DSPValue.IndexOf(' ');
                string Read = DSPValue.Substring(0, i);

                // The units keep their leading space, so they append directly to the formatted
                // expected value.
                string Units = DSPValue.Substring(i);

                string Format = string.Empty;
                // The number of digits after the decimal point in the reading sets the display
                // format of the expected value. For example, "12.345 mA" gives ".345", k = 3,
                // format "0.000"; more than six digits stay at six.
                int j = DSPValue.IndexOf('.');
                if (j == -1)
                    Format = "0";
                else
                {
                    s = DSPValue.Substring(j, i - j);
                    int k = s.Length - 1;

                    switch (k)
                    {
                        case 0:
                            Format = "0";
                            break;
                        case 1:
                            Format = "0.0";
                            break;
                        case 2:
                            Format = "0.00";
                            break;
                        case 3:
                            Format = "0.000";
                            break;
                        case 4:
                            Format = "0.0000";
                            break;
                        case 5:
                            Format = "0.00000";
                            break;
                        case 6:
                            Format = "0.000000";
                            break;
                        default:
                            Format = "0.000000";
                            break;
                    }
                }

                // Uses _idx before its increment, so the first row expects the second endpoint.
                // With the example above, the expected values are 100, 75, 50, 25, 0.
                CalculatedValue = Convert.ToSingle(EnteredMaxValue, tmpCulture) + _idx * stepSize;
                bool ErroCalc = false;
                float Error;
                // The error is the absolute difference as a percent of the span. For an expected
                // value of 75 and a reading of 74.5, that is |0.5 / -100 × 100| = 0.50%. A reading
                // of "nan" is shown as "Calc Err" instead.
                if (Read != "nan")
                    Error = Math.Abs((CalculatedValue - Convert.ToSingle(Read, tmpCulture)) / finalspace * 100);
                else
                {
                    Error = 100;
                    ErroCalc = true;
                }

                // The increment comes before the row is built, so displayed indexes start at 1.
                ++_idx;
                if (ErroCalc)
                    _itemsPV.Add(new DirFile(_idx.ToString(), (CalculatedValue.ToString(Format) + Units), DSPValue, "Calc Err"));
                else
                    _itemsPV.Add(new DirFile(_idx.ToString(), (CalculatedValue.ToString(Format) + Units), DSPValue, Error.ToString("0.00") + "%"));
            }
            // Only reached through a break, so the reader is released on both the end-of-file path
            // and the empty-line path.
            file.Dispose();

            _selectedItem = null;
            // Change notifications are raised after the loop ends, once all rows are in place.
            RaisePropertyChanged(() => ItemsPV);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => AsFoundAsLeft);
            RaisePropertyChanged(() => PV);
            return true;
        }

        private void Back()
        {
            // Unsubscribes here as well as in Inactive, so a repeated back press cannot navigate
            // twice.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
        }

        /// <summary>
        /// open the pdf calibration report file.  If the file doesn't exists, ask the user if file should be created. 
        /// </summary>
        private void ViewPDF()
        {
            var native = DependencyService.Get<INativeServices>();

            // The PDF is looked up in public storage, while Update checks the .txt file in app
            // data. Both use the same base path.
            var pdffFile = FileSystem.Current.Public.GetFile(CalRecordFileName + ".pdf");
            string FileName = CalRecordFileName + ".pdf";

            if (pdffFile.Exists)
            {
                // The viewer is launched on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    native.LaunchPDFViewer(CalRecordFileName + ".pdf");
                });
            }
            else
            {
                var Choice = new ConfirmConfig();
                Choice.Title = "CalCheck";
                Choice.CancelText = TextResource.NoID;
                Choice.OkText = TextResource.YesID;
                Choice.Message = "PDF file could not be opened.  Create a PDF file from the calibration data?";
                // The OK ("yes") answer passes true to ExitConform, and cancel passes false.
                Choice.OnAction = exit => ExitConform(exit);
                UserDialogs.Instance.Confirm(Choice);
            }
        }

        private static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            var assembly = typeof(CalCheckViewViewModel).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();
            // Matches resource names by suffix, ignoring case. Single throws when no resource
            // matches or when more than one does.
            var resources = resourceNames.Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase));
            var resourceStream = assembly.GetManifestResourceStream(resources.Single());
            return resourceStream;
        }

        private void ExitConform(bool exit)
        {
            if (exit)
            {
                // The flag is set before the PDF is generated from the record at
                // CalRecordFileName.
                bCreatePDF = true;
                ConfigureService.CreateCalCheckPDF(CalRecordFileName);
            }
        }

        /// <summary>
        /// One read-only table row holding the index, the expected value with units, the raw
        /// reading and the error text, all as strings. Its column widths repeat the view model's
        /// values.
        /// </summary>
        public class DirFile
        {
            private readonly string _index;
            private readonly string _expected;
            private readonly string _read;
            private readonly string _error;

            public DirFile(string index, string expected, string read, string error)
            {
                _index = index;
                _expected = expected;
                _read = read;
                _error = error;
            }


            public string Index
            {
                get
                {
                    return _index;
                }
            }
            public string Expected
            {
                get
                {
                    return _expected;
                }
            }
            public string Read
            {
                get
                {
                    return _read;
                }
            }
            public string Error
            {
                get
                {
                    return _error;
                }
            }

            /// <summary>
            /// Get and set the Index Grid width
            /// </summary>
            public GridLength Width1
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        return new GridLength(0.1, GridUnitType.Star);
                    }
                    else
                    {
                        return new GridLength(0.15, GridUnitType.Star);
                    }
                }
            }
            /// <summary>
            /// Get and set the Expected Calibration Grid width
            /// </summary>
            public GridLength Width2
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        return new GridLength(0.25, GridUnitType.Star);
                    }
                    else
                    {
                        return new GridLength(0.25, GridUnitType.Star);
                    }
                }
            }
            /// <summary>
            /// Get and set the Read Calibration Grid width
            /// </summary>
            public GridLength Width3
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        return new GridLength(0.30, GridUnitType.Star);
                    }
                    else
                    {
                        return new GridLength(0.25, GridUnitType.Star);
                    }
                }
            }
            /// <summary>
            /// Get and set the Error Grid width 
            /// </summary>
            public GridLength Width4
            {
                get
                {
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        return new GridLength(0.2, GridUnitType.Star);
                    }
                    else
                    {
                        return new GridLength(0.2, GridUnitType.Star);
                    }
                }
            }

        }
    }
}
