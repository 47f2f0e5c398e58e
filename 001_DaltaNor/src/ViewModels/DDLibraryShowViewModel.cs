/*
 * Shows the engine's DD library as a two-level list: manufacturers first, then the devices of the
 * selected manufacturer. Update parses the strings in App.FF._strDDLibraryEntry, each holding a
 * manufacturer, device name, revision, file name and DD value separated by markers. _currentManuf
 * decides which level is built, with the empty string meaning the manufacturer level. Selecting a
 * manufacturer sets _currentManuf and rebuilds the list. Back returns to the manufacturer level
 * or, from there, to the DD library page. The constructor points the engine at the library folder,
 * and AddFile opens the file-selection page.
 */
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using FFMenu;

namespace DaltaNor.ViewModels
{
    public class DDLibraryShowViewModel: BaseMenuPageViewModel
    {
        #region Protected Fields
        /// <summary>
        /// Manufacturer whose devices are listed; the empty string means the manufacturer level.
        /// </summary>
        private string _currentManuf;
        private DirFile _selectedItem;
        private DirFile _selectedManufItem;
        /// <summary>
        /// Library folder taken from the "DDLibraryPath" setting, or the default under external
        /// storage.
        /// </summary>
        private string libraryPath;
        private readonly ObservableCollection<DirFile> _items = new ObservableCollection<DirFile>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Header text: the labelled library path at the manufacturer level, the manufacturer name
        /// at device level.
        /// </summary>
        public string CurrentPathShort { get; set; } = string.Empty;

        public ObservableCollection<DirFile> Items
        {
            get
            {
                return _items;
            }
        }

        public DirFile Item
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Null selections are ignored, so a deselection leaves the current item in place.
                if (value == null)
                    return;
                BackVisible = true;
                _selectedItem = value;
                RaisePropertyChanged(() => Item);
                RaisePropertyChanged(() => Items);

                // A manufacturer entry drills down: its name becomes the filter and Update
                // rebuilds the list, which also clears the selection. A device entry just stays
                // selected.
                if (value.IsManuf)
                {
                    _currentManuf = value.Manufacturer;
                    _selectedManufItem = value;
                    _selectedItem = null;
                    Update();
                }
                else
                {
                    RaisePropertyChanged(() => Item);
                }
            }
        }

        /// <summary>
        /// Set true on any selection and on every manufacturer-level rebuild; nothing here sets it
        /// false.
        /// </summary>
        public bool BackVisible { get; private set; }


        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.73, GridUnitType.Star);
            }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand AddFileCommand { get; private set; }
        #endregion

        #region Constructor
        public DDLibraryShowViewModel()
        {
            BackCommand = new Command(Back);
            AddFileCommand = new Command(AddFile);
            _currentManuf = "";

            IFileServices fileServices = DependencyService.Get<IFileServices>();

            // The path goes to the engine before the revision-file check, so the engine is pointed
            // at it even when the check then fails.
            libraryPath = Settings.Current.Get<string>("DDLibraryPath", fileServices.ExternalStoragePath + StringResources.DDLibraryDirectory);
            App.FF.Service.SetStoragePath(libraryPath);
            CurrentPathShort = libraryPath;

            // Without the revision file an error is shown.
            string fileToFind = libraryPath + "/DD Library Rev.dvm";
            if (!fileServices.FileExist(fileToFind))
            {
                UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID);
            }
        }
        #endregion

        #region Base Menu Methods
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Back());
            // Each visit shows the engine's latest listing, from the manufacturer level.
            if (App.FF._strDDLibraryEntry.Count > 0)
            {
                // The Count check guards Update, which reads the first entry without a bounds
                // check.
                _currentManuf = "";
                Update();
            }
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Rebuilds Items from the engine's entry strings and needs at least one entry, since index
        /// 0 is read unconditionally.
        /// </summary>
        private void Update()
        {
            _items.Clear();
            int counter = App.FF._strDDLibraryEntry.Count;
            int index = 0;
            int manufIndex, manufIndexNext;
            bool bExit;
            bool OneToGo = true;
            string sessionString, sessionStringNext,
                manuf, manufNext;

            if (_currentManuf == "")
            {
                // At the manufacturer level, entries of one manufacturer must be adjacent: each
                // pass adds one name and then skips the following entries with that name, so a
                // manufacturer split into two runs would be listed twice.
                while (OneToGo)
                {
                    sessionString = App.FF._strDDLibraryEntry[index];
                    manufIndex = sessionString.IndexOf(",D>");
                    // The manufacturer text lies between the first two characters and ",D>"; for
                    // example, with ",D>" at index 6 it is the four characters at indexes 2 to 5.
                    manuf = sessionString.Substring(2, manufIndex - 2);
                    //skip standard
                    if (manuf != "Standard, 000000")
                        _items.Add(new DirFile(manuf, ""));
                    //skip the remaining strings for this manufacturer
                    bExit = false;
                    // Moves index to the first entry of the next manufacturer, or ends the outer
                    // loop once the last entry is reached.
                    while (!bExit)
                    {
                        if (index < counter - 1)
                        {
                            sessionStringNext = App.FF._strDDLibraryEntry[index + 1];
                            manufIndexNext = sessionStringNext.IndexOf(",D>");
                            manufNext = sessionStringNext.Substring(2, manufIndexNext - 2);
                            if (manuf != manufNext)
                            {
                                bExit = true;
                            }
                            index++;
                        }
                        else
                        {
                            bExit = true;
                            OneToGo = false;
                        }
                    }
                }
            }
            else
            {
                // At device level every entry is scanned, so a manufacturer's devices are found
                // even when they are not adjacent.
                while (OneToGo)
                {
                    sessionString = App.FF._strDDLibraryEntry[index];
                    manufIndex = sessionString.IndexOf(",D>");
                    manuf = sessionString.Substring(2, manufIndex - 2);
                    // look for the correct manuf
                    if (manuf == _currentManuf)
                    {
                        // manufRest starts at "D>". Tracing "D>Pump,R>03,a.ffo,d1": devName is
                        // "Pump", revNum "03", fileName "a.ffo" and ddDate "d1". The row text
                        // becomes "Pump" with a second line "  Rev: 03, DD: d1".
                        string manufRest = sessionString.Substring(manufIndex + 1);
                        int devIndex = manufRest.IndexOf(",R>");
                        string devName = manufRest.Substring(2, devIndex - 2);
                        manufRest = manufRest.Substring(devIndex + 1);
                        devIndex = manufRest.IndexOf(",");
                        string revNum = manufRest.Substring(2, devIndex - 2);
                        manufRest = manufRest.Substring(devIndex + 1);
                        devIndex = manufRest.IndexOf(",");
                        string fileName = manufRest.Substring(0, devIndex);
                        string ddDate = manufRest.Substring(devIndex + 1);
                        string Name2 = devName + "\n  Rev: " + revNum + ", DD: " + ddDate;
                        // An empty manufacturer marks this as a device row; the constructor splits
                        // Name2 at the newline into the two display lines.
                        _items.Add(new DirFile("", Name2));
                    }
                    //done with this manufacturer or get next 
                    if (index < counter - 1)
                        index++;
                    else
                        OneToGo = false;
                }
            }
            
            // Sorting happens after parsing. Items are re-added in order into the same readonly
            // collection, so the bound instance never changes.
            if (_currentManuf == "")
            {
                CurrentPathShort = TextResource.DDLibraryPage_PathID + libraryPath;
                BackVisible = true;
                var sorted = _items.OrderBy(o => o.Manufacturer).ToList();
                _items.Clear();
                foreach (var item in sorted)
                    _items.Add(item);
            }
            else
            {
                CurrentPathShort = _currentManuf;
                var sorted = _items.OrderBy(o => o.DeviceName1).ToList();
                _items.Clear();
                foreach (var item in sorted)
                    _items.Add(item);
            }

            _selectedItem = null;
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => CurrentPathShort);
        }

        private void Back()
        {
            // At manufacturer level Back leaves the page and drops the back-button subscription at
            // once; at device level it returns to the manufacturer list.
            if (_currentManuf == "")
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
            }
            else
            {
                _currentManuf = "";
                Update();
            }
        }

        private void AddFile()
        {
            // Files are added on the selection page; when this page is shown again, Active relists
            // from the engine.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDFileSelect);
        }
        #endregion

        #region Private classes
        /// <summary>
        /// One list row: either a manufacturer, with the manufacturer set and device names unset,
        /// or a device, with an empty manufacturer and two device-name lines.
        /// </summary>
        public class DirFile
        {
            #region Private Fields
            private readonly string _manufacturer;
            private readonly string _deviceName1;
            private readonly string _deviceName2;

            private static ImageSource _folderImage
                = ImageSource.FromFile(ImageResources.Folder);

            private static ImageSource _fileImage
                = ImageSource.FromFile(ImageResources.File);
            #endregion
            #region Constructors
            public DirFile(string manufacturer, string deviceName)
            {
                _manufacturer = manufacturer;
                // Only a name with exactly one newline fills both lines. Otherwise both stay null,
                // as for the empty name given to manufacturer rows.
                string[] nameArray = deviceName.Split('\n');
                if(nameArray.Length == 2)
                {
                    _deviceName1 = nameArray[0];
                    _deviceName2 = nameArray[1];
                }
            }
            #endregion
            #region Public Properties
            public bool IsManuf
            {
                // The test is against the empty string that device rows are built with.
                get { return _manufacturer != ""; }
            }

            public bool IsDevice
            {
                get { return _deviceName1 != ""; }
            }

            public string Manufacturer
            {
                get { return _manufacturer; }
            }

            public string DeviceName1
            {
                get { return _deviceName1; }
            }

            public string DeviceName2
            {
                get { return _deviceName2; }
            }

            /// <summary>
            /// Shows the manufacturer for manufacturer rows and the first device line otherwise;
            /// Name2 carries the revision line.
            /// </summary>
            public string Name
            {
                get { return IsManuf ?
                        _manufacturer :
                        _deviceName1; }
            }
            public string Name2
            {
                get
                {
                    return _deviceName2;
                }
            }

            public ImageSource Image
            {
                get { return IsManuf ?
                        _folderImage :
                        _fileImage; }
            }
            #endregion
        }

        #endregion
    }
}
