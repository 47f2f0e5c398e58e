/*
 * Lets the user browse device storage and pick a DD file pair in two steps: first an .ffo file,
 * then a .cff file. After the second pick, both files are handed to the FF engine and the DD
 * library page is shown. Selecting a directory item changes the current directory and rebuilds the
 * listing in Update, and Back climbs to the parent. The fileType field carries the step between
 * calls: Active resets it to ffo, the first AddFile switches it to cff, and Update filters files
 * by it. Each Update clears the selection, so the add button stays disabled until a new file is
 * picked.
 */
using Acr.IO;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using DaltaNor.TextResources;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using FFMenu;
using Acr.Settings;



namespace DaltaNor.ViewModels
{
    public class DDFileSelectViewModel : BaseMenuPageViewModel
    {
        #region Private Fields
        /// <summary>
        /// Directory whose contents Items shows; every navigation step replaces it and then calls
        /// Update.
        /// </summary>
        private IDirectory _currentDir;
        /// <summary>
        /// Fallback for a listing that throws. It is set only when no saved search path exists, so
        /// with a saved path there is no fallback.
        /// </summary>
        private IDirectory _lastValidDir;
        private DirFile _selectedItem;
        private bool _filesVisible;
        /// <summary>
        /// Count of leading characters PathCalc strips from the full path; it stays 0 unless the
        /// storage root contains "Documents".
        /// </summary>
        private int pathsize;
        /// <summary>
        /// Which file of the pair is being chosen; Update lists only files with the matching
        /// extension.
        /// </summary>
        private DDFileTypes fileType;
        private IFile cffDDFileName;
        /// <summary>
        /// Holds the .ffo file from the first step until the .cff file is picked in the second.
        /// </summary>
        private IFile ffoDDFileName;
        private readonly ObservableCollection<DirFile> _items = new ObservableCollection<DirFile>();
        #endregion

        #region Properties
        public string CurrentPath
        {
            get { return String.Format(TextResource.PathID, PathCalc); }
        }       

        public string PathCalc
        {
            get
            {
                // Example: with pathsize 9 and full name "/var/app/Documents/Download", the first
                // 9 characters are removed, giving "Documents/Download". When the full name is no
                // longer than pathsize, "/" is shown instead.
                if (_currentDir.FullName.Length > pathsize)
                    return _currentDir.FullName.Remove(0, pathsize);
                else
                    return "/";
            }
        }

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
                _selectedItem = value;
                // Picking a directory navigates into it and clears the selection, so folders never
                // enable the add button; picking a file keeps it selected.
                if (value.IsDirectory)
                {
                    _currentDir = value.Directory;
                    _selectedItem = null;
                    Update();
                }
                else
                {
                    RaisePropertyChanged(() => Item);
                }
                // Both depend on _selectedItem, which either branch may have changed.
                RaisePropertyChanged(() => ButtonEnabled);
                RaisePropertyChanged(() => ButtonTextColor);
            }
        }

        public bool BackVisible
        {
            // Hidden at the file-system root, where the directory has no parent.
            get { return _currentDir?.Parent != null; }
        }

        public bool ButtonEnabled
        {
            get { return _selectedItem != null; }
        }

        public Color ButtonTextColor
        {
            get { return ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;  }
        }

        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.73, GridUnitType.Star);
            }
        }

        public bool FilesVisible
        {
            get
            {
                return _filesVisible;
            }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand AddFileCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }       
        #endregion

        #region Constructor
        public DDFileSelectViewModel()
        {
            BackCommand = new Command(Back);
            AddFileCommand = new Command(AddFile);
            CancelCommand = new Command(CancelAddFile);
 
            IFileServices fileServices = DependencyService.Get<IFileServices>();

            string path;

            // A saved search path takes priority; otherwise the default is the Download folder
            // under external storage.
            if (Settings.Current.Contains("DDSearchPath"))
            {
                path = Settings.Current.Get<string>("DDSearchPath");
            }
            else
            {
                var root = fileServices.ExternalStoragePath;
                path = root + "/Download";
                // When root ends in the nine-character "Documents", pathsize covers the part
                // before it, so displayed paths start at "Documents".
                if (root.Contains("Documents"))
                    pathsize = root.Length - 9;
            
                // Only this branch sets the fallback directory used when a listing fails.
                _lastValidDir = FileSystem.Current.GetDirectory(root);
            }
            _currentDir = FileSystem.Current.GetDirectory(path);

            // Shown each time the view model is built, before any listing.
            UserDialogs.Instance.Alert("FF DD files for DaltaNorFF consist of 3 files - *.ffo, *.cff, and *.sym. Place your files in /download directory on your Android device.  You will then be prompted to select the .ffo and .cff files", "DD File Add Instructions", null);
   
        }
        #endregion

        #region Base Menu Methods
        public override void Active()
        {
            // The hardware back button reaches Back only while this page is active; Inactive
            // removes the subscription.
            MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Back());
            // Each activation restarts at the .ffo step, discarding a half-finished pair.
            fileType = DDFileTypes.ffo;
            Update();
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }
        #endregion

        #region Protected methods
        private void Update()
        {
            _items.Clear();
            try
            {
                // Directories come first, sorted by name, so navigation still works when no file
                // matches.
                foreach (var dir in _currentDir.Directories.OrderBy(o => o.Name))
                    _items.Add(new DirFile(dir));

                foreach (var file in _currentDir.Files.OrderBy(o => o.Name))
                {
                    // The extension match is case-sensitive, so a name such as "X.FFO" is not
                    // listed.
                    if (fileType == DDFileTypes.cff)
                    {
                        if (file.Name.EndsWith(".cff"))
                            _items.Add(new DirFile(file));
                    }
                    else
                    {
                        if (file.Name.EndsWith(".ffo"))
                            _items.Add(new DirFile(file));
                    }
                }
                // _filesVisible is true only when nothing at all is listed, directories included.
                if (_items.Count == 0)
                    _filesVisible = true;
                else
                    _filesVisible = false;
            }
            catch
            {
                //This read only directory cause an exception
                UserDialogs.Instance.Alert("Directory Invalid. Going back to last valid directory", TextResource.DDLibraryErrorID);
                _filesVisible = true;
                // Falls back once: the recursive call runs with _currentDir equal to
                // _lastValidDir, so if that listing also fails the condition is false and
                // recursion stops.
                if (_lastValidDir != null && _currentDir != _lastValidDir)
                {
                    _currentDir = _lastValidDir;
                    Update();
                }
            }

            // Any old selection belongs to the previous listing, so it is dropped and the add
            // button disabled.
            _selectedItem = null;
            RaisePropertyChanged(() => CurrentPath);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => FilesVisible);
        }

        private void Back()
        {
            // The root is recognised by the full name "/"; any other directory moves to its
            // parent.
            if (_currentDir.FullName == "/")
            {
                return;// Don’t go back past the root
            }
            else
            {
                _currentDir = _currentDir.Parent;
            }
            Update();
        }

        private void AddFile()
        {
            // First step: remember the chosen .ffo, switch to .cff and relist the same directory.
            // This step reads _selectedItem without testing ButtonEnabled, so it expects a file to
            // be selected.
            if(fileType == DDFileTypes.ffo)
            {
                ffoDDFileName = _selectedItem.File;
                fileType = DDFileTypes.cff;
                Update();
            }
            else if (ButtonEnabled)
            {
                // The engine menu is created on first use; if the library path cannot be set,
                // nothing is stored and the page stays open.
                if (DeviceExplorerViewModel.MenuControl == null)
                {
                    if (DeviceExplorerViewModel.SetLibraryPath() == false)
                        return;
                    DeviceExplorerViewModel.SetDefaultLanguage();
                    DeviceExplorerViewModel.MenuControl = App.FF.Service.InitializeMenu((uint)FFDLLClasses.MenuType.idTypeMenuPic);
                }
                cffDDFileName = _selectedItem.File;
                // Both files and the "$"-prefixed .ffo path are set before the added-file command
                // is sent to the menu.
                App.FF.UserAddedcffDDFile = cffDDFileName;
                App.FF.UserAddedffoDDFile = ffoDDFileName;
                string fileToAdd = "$" + ffoDDFileName.FullName;
                App.FF.Service.SetStoragePath(fileToAdd);
                DeviceExplorerViewModel.MenuControl.Command((uint)MenuCommandNotification.idCommandUserDDFileAdded);
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
            }
        }

        private void CancelAddFile()
        {
 
            // Leaves without storing anything; the next activation restarts at the .ffo step.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
        }
        #endregion
        #region Private classes
        /// <summary>
        /// List entry wrapping either a directory or a file. Each constructor sets one and leaves
        /// the other null, and IsDirectory and IsFile test which one is set.
        /// </summary>
        public class DirFile
        {
            #region Private Fields
            private readonly IDirectory _dir;
            private readonly IFile _file;

            /// <summary>
            /// Static, so all entries share one image source per kind.
            /// </summary>
            private static ImageSource _folderImage
                = ImageSource.FromFile(ImageResources.Folder);

            private static ImageSource _fileImage
                = ImageSource.FromFile(ImageResources.File);
            #endregion
            #region Constructors
            public DirFile(IDirectory dir)
            {
                _dir = dir;
            }

            public DirFile(IFile file)
            {
                _file = file;
            }
            #endregion
            #region Public Properties
            public bool IsDirectory
            {
                get { return _dir != null; }
            }

            public bool IsFile
            {
                get { return _file != null; }
            }

            public IDirectory Directory
            {
                get { return _dir; }
            }

            public IFile File
            {
                get { return _file; }
            }

            public string Name
            {
                // Name and Image use the directory form whenever _dir is set.
                get { return IsDirectory ?
                        _dir.Name :
                        _file.Name; }
            }

            public ImageSource Image
            {
                get { return IsDirectory ?
                        _folderImage :
                        _fileImage; }
            }
            #endregion


        }

        #endregion
    }
}
