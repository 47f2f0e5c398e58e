/*
 * Lists saved calibrator records read from a comma-separated text file and sends the user to the
 * detail, edit or previous page. Active refreshes the labels, reloads the list through Update and
 * subscribes to the "BackPressed" message. Inactive, Back and choosing an item each unsubscribe
 * it, so back-presses reach this view model only while its page is shown. Choosing an item copies
 * its four fields into the shared CalCheckCalibratorDetailViewModel instance. NewCommand blanks
 * the CalCheckCalibratorDetailEditViewModel instance and marks it as a new record. The nested
 * DirFile holds one parsed line plus column widths for the list rows.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Acr.IO;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.TextResources;
using DaltaNor.Views;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class CalCheckCalibratorViewModel : BaseMenuPageViewModel
    {
        /// <summary>
        /// Created once and only cleared and refilled afterwards, so anything bound to Items keeps
        /// the same collection object across reloads.
        /// </summary>
        private readonly ObservableCollection<DirFile> _items;
        private DirFile _selectedItem;

        // Database
        private string databasePath;

        public CalCheckCalibratorViewModel()
        {
            _items = new ObservableCollection<DirFile>();
            BackCommand = new Command(Back);
            NewCommand = new Command(NewCalibrator);

            IFileServices fileService = DependencyService.Get<IFileServices>(DependencyFetchTarget.GlobalInstance);
            String extSd = fileService.ExternalStoragePath;

            // The trailing slash lets Update append the file name directly; that combined path is
            // then checked and opened through FileSystem.Current.AppData.
            databasePath = extSd + "/ZenroTra/";

            _selectedItem = null;
            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Star widths are shares of the row's free width, not absolute sizes; the five header
        /// columns split it in the ratio these values give.
        /// </summary>
        public GridLength Width1
        {
            get
            {
                var width = Device.Idiom == TargetIdiom.Tablet
                    ? new GridLength(0.05, GridUnitType.Star)
                    : new GridLength(0.05, GridUnitType.Star);
                return width;
            }
        }

        public GridLength Width2
        {
            get
            {
                // Tablets give this column 0.3 star and phones 0.25, so on a tablet it takes a
                // larger share of the row.
                var width = Device.Idiom == TargetIdiom.Tablet
                    ? new GridLength(0.3, GridUnitType.Star)
                    : new GridLength(0.25, GridUnitType.Star);
                return width;
            }
        }


        public GridLength Width3
        {
            get
            {
                var width = Device.Idiom == TargetIdiom.Tablet
                    ? new GridLength(0.25, GridUnitType.Star)
                    : new GridLength(0.25, GridUnitType.Star);
                return width;
            }
        }

        public GridLength Width4
        {
            get
            {
                var width = Device.Idiom == TargetIdiom.Tablet
                    ? new GridLength(0.2, GridUnitType.Star)
                    : new GridLength(0.2, GridUnitType.Star);
                return width;
            }
        }

        public GridLength Width5
        {
            get
            {
                var width = Device.Idiom == TargetIdiom.Tablet
                    ? new GridLength(0.3, GridUnitType.Star)
                    : new GridLength(0.25, GridUnitType.Star);
                return width;
            }
        }

        public ObservableCollection<DirFile> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Setting a non-null item opens the detail page and fills it from the chosen record;
        /// reading returns whatever was last stored, which Update resets to null.
        /// </summary>
        public DirFile Item
        {
            get { return _selectedItem; }
            set
            {
                // A null only clears the stored selection, with no navigation and no change to the
                // message subscription.
                if (value == null)
                {
                    _selectedItem = null;
                    return;
                }

                // Dropped before leaving the page so a back-press on the detail page is not also
                // handled here by Back.
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");

                _selectedItem = value;
                // Navigation happens before the detail instance is filled; the values and
                // notifications below reach the same shared instance either way.
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibratorDetail);

                // The setter reads value straight away; a null, for example when the list clears
                // its selection, returns earlier, so value is set here.
                CalCheckCalibratorDetailViewModel.Instance.Manufacturer = _selectedItem.Manufacturer;
                CalCheckCalibratorDetailViewModel.Instance.Model = _selectedItem.Model;
                CalCheckCalibratorDetailViewModel.Instance.SerialNum = _selectedItem.SerialNum;
                CalCheckCalibratorDetailViewModel.Instance.ExpDate = _selectedItem.ExpDate;

                // Raised only after all four values are assigned, so the detail page's bindings
                // pick up the complete record.
                CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(
                    () => CalCheckCalibratorDetailViewModel.Instance.Manufacturer);
                CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(
                    () => CalCheckCalibratorDetailViewModel.Instance.Model);
                CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(
                    () => CalCheckCalibratorDetailViewModel.Instance.SerialNum);
                CalCheckCalibratorDetailViewModel.Instance.RaisePropertyChanged(
                    () => CalCheckCalibratorDetailViewModel.Instance.ExpDate);



            }
        }

        public bool BackVisible { get; private set; }

        public override GridLength MainBodyHeight
        {
            get
            {
                // Phones give the main body 0.8 star of the height, other idioms 0.83.
                var height = Device.Idiom == TargetIdiom.Phone
                    ? new GridLength(0.8, GridUnitType.Star)
                    : new GridLength(0.83, GridUnitType.Star);
                return height;
            }
        }

        public string ManufTxt
        {
            get
            {
                // Phones get abbreviated column headings to fit the narrower screen; the same
                // pattern applies to SNTxt and ExpDateTxt.
                string temp = Device.Idiom == TargetIdiom.Phone
                    ? "Manuf"
                    : "Manufacturer";
                return temp;
            }
        }

        public string SNTxt
        {
            get
            {
                string temp = Device.Idiom == TargetIdiom.Phone
                    ? "SN"
                    : "Serial Number";
                return temp;
            }
        }

        public string ExpDateTxt
        {
            get
            {
                string temp = Device.Idiom == TargetIdiom.Phone
                    ? "Exp Date"
                    : "Expiration Date";
                return temp;
            }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand NewCommand { get; private set; }

        public override void Active()
        {
            // The label properties depend on the device idiom and are re-announced each time the
            // page becomes active so its bindings refresh.
            RaisePropertyChanged(() => ManufTxt);
            RaisePropertyChanged(() => SNTxt);
            RaisePropertyChanged(() => ExpDateTxt);

            Update();

            // Each Active call subscribes again; the matching unsubscribes are in Inactive, Back
            // and the Item setter.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) =>
            {
                Back();
            });
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }





        private void Update()
        {
            // Cleared first so each reload replaces the list rather than appending to it; a
            // missing file therefore leaves the list empty.
            _items.Clear();

            // With no data file, an alert is shown and the method returns before the selection
            // reset and notifications at its end.
            if (!FileSystem.Current.AppData.FileExists(databasePath + "CalibratorData.txt"))
            {
                UserDialogs.Instance.Alert("No saved Calibrators", TextResource.CalCheckListPage_CalCheckErrorID);
                return;
            }

            IFile pData = FileSystem.Current.AppData.GetFile(databasePath + "CalibratorData.txt");
            var files = new StreamReader(pData.OpenRead());
            // Zero-based line counter stored as each DirFile's Index, so Index matches the
            // record's line position in the file.
            int index = 0;
            while (!files.EndOfStream)
            {
                // Each line is split at its first three commas; for "A,B,C,D" the first comma sits
                // at 1 giving "A", the next at 3 giving Substring(2, 1) = "B", the next at 5
                // giving Substring(4, 1) = "C".
                String txt = files.ReadLine();

                String dMan = txt;
                int pLoc = dMan.IndexOf(',');
                dMan = dMan.Substring(0, pLoc);

                String dMod = txt;
                int pLast = pLoc;
                pLoc = dMod.IndexOf(',', pLoc + 1);
                dMod = dMod.Substring(pLast + 1, pLoc - pLast - 1);

                String dSN = txt;
                pLast = pLoc;
                pLoc = dSN.IndexOf(',', pLoc + 1);
                dSN = dSN.Substring(pLast + 1, pLoc - pLast - 1);

                String dExp = txt;
                pLast = pLoc;
                // The expiration date takes everything after the third comma, so in "A,B,C,D" it
                // is Substring(6) = "D", and any further commas stay part of the date text.
                dExp = dExp.Substring(pLast + 1);

                _items.Add(new DirFile(index.ToString(), dMan, dMod, dSN, dExp));

                index++;
            }

            files.Dispose();

            // Any earlier selection is dropped because the reloaded items are new objects.
            _selectedItem = null;
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
        }

        /// <summary>
        /// Unsubscribes before navigating so that later back-presses are no longer handled here.
        /// </summary>
        private void Back()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckDefine);
        }

        /// <summary>
        /// Opens the edit page with all four fields set to empty strings and the change
        /// notifications raised, so it shows a blank form.
        /// </summary>
        private void NewCalibrator()
        {
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibratorDetailEdit);
            CalCheckCalibratorDetailEditViewModel.Instance.Manufacturer = string.Empty;
            CalCheckCalibratorDetailEditViewModel.Instance.Model = string.Empty;
            CalCheckCalibratorDetailEditViewModel.Instance.SerialNum = string.Empty;
            CalCheckCalibratorDetailEditViewModel.Instance.ExpDate = string.Empty;

            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(
                () => CalCheckCalibratorDetailEditViewModel.Instance.Manufacturer);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.Model);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.SerialNum);
            CalCheckCalibratorDetailEditViewModel.Instance.RaisePropertyChanged(() => CalCheckCalibratorDetailEditViewModel.Instance.ExpDate);

             // Marks the edit view model as working on a new record rather than one chosen from
             // this list.
             CalCheckCalibratorDetailEditViewModel.Instance.bNewCalibrator = true;
        }





        /// <summary>
        /// Immutable record for one line of the data file; every value is fixed in the constructor
        /// and exposed through read-only properties.
        /// </summary>
        public class DirFile
        {
            private readonly string _index;
            private readonly string _manufacturer;
            private readonly string _model;
            private readonly string _sn;
            private readonly string _expDate;


            public DirFile(string index, string manufacturer, string model, string sn, string expDate)
            {
                _index = index;
                _manufacturer = manufacturer;
                _model = model;
                _sn = sn;
                _expDate = expDate;

            }

            /// <summary>
            /// Line position in the data file as text, counted from zero by Update.
            /// </summary>
            public string Index
            {
                get { return _index; }
            }

            public string Manufacturer
            {
                get { return _manufacturer; }
            }

            public string Model
            {
                get { return _model; }
            }

            public string SerialNum
            {
                get { return _sn; }
            }

            public string ExpDate
            {
                get { return _expDate; }
            }

            /// <summary>
            /// These widths repeat the outer view model's Width1 to Width5 values, so the cells of
            /// each row use the same proportions as the header columns.
            /// </summary>
            public GridLength Width1
            {
                get
                {
                    var width = Device.Idiom == TargetIdiom.Tablet
                        ? new GridLength(0.05, GridUnitType.Star)
                        : new GridLength(0.05, GridUnitType.Star);
                    return width;
                }
            }

            public GridLength Width2
            {
                get
                {
                    var width = Device.Idiom == TargetIdiom.Tablet
                        ? new GridLength(0.3, GridUnitType.Star)
                        : new GridLength(0.25, GridUnitType.Star);
                    return width;
                }
            }


            public GridLength Width3
            {
                get
                {
                    var width = Device.Idiom == TargetIdiom.Tablet
                        ? new GridLength(0.25, GridUnitType.Star)
                        : new GridLength(0.25, GridUnitType.Star);
                    return width;
                }
            }

            public GridLength Width4
            {
                get
                {
                    var width = Device.Idiom == TargetIdiom.Tablet
                        ? new GridLength(0.2, GridUnitType.Star)
                        : new GridLength(0.2, GridUnitType.Star);
                    return width;
                }
            }

            public GridLength Width5
            {
                get
                {
                    var width = Device.Idiom == TargetIdiom.Tablet
                        ? new GridLength(0.3, GridUnitType.Star)
                        : new GridLength(0.25, GridUnitType.Star);
                    return width;
                }
            }

        }
    }
}
