/*
 * Lets the user browse the device's storage, pick a PDF and import it, with its matching .dc and
 * .txt files, into the ZenroTra folder under external storage. The constructor picks a starting
 * folder, and Update rebuilds Items from _currentDir each time the folder changes. Choosing a
 * folder in Item moves into it, while choosing a file enables the add button. AddFile copies the
 * three files, reads fields from the .txt and appends a JSON record to ConfigurationDataFF.txt.
 * Active and Inactive tie the hardware back button to Back while the page is shown.
 */
#pragma warning disable 1998

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using GalaSoft.MvvmLight;
using Acr.IO;
using Acr.UserDialogs;
using Acr.Settings;
using Newtonsoft.Json;
using System.IO;
using DaltaNor.TextResources;
using DaltaNor.Style;
using DaltaNor.Views;
using DaltaNor.DependencyObjects;

namespace DaltaNor.ViewModels
{
    #region Main Class

    /// <summary>
    /// Page model for the file browser, shown in the home page's detail area and left by switching
    /// back to ConfigList.
    /// </summary>
    public class BrowseFileSelectViewModel : BaseMenuPageViewModel
    {
        #region Fields

        /// <summary>
        /// Folder being listed; Update, Back and the Item setter all read or replace it.
        /// </summary>
        IDirectory _currentDir;
        /// <summary>
        /// Selected file, or null; it is never left pointing at a folder, and a non-null value
        /// turns on ButtonEnabled.
        /// </summary>
        DirFile _selectedItem;
        /// <summary>
        /// Set by Update to true when there is nothing to list or listing failed.
        /// </summary>
        bool _filesVisible;

        readonly ObservableCollection<DirFile> _items =
            new ObservableCollection<DirFile>();

        #endregion

        #region Constructors

        /// <summary>
        /// The commands are created before Update runs, so they exist from the first binding.
        /// </summary>
        public BrowseFileSelectViewModel()
        {
            BackCommand = new Command(Back);
            AddFileCommand = new Command(AddFile);
            CancelCommand = new Command(CancelAddFile);

            IFileServices fServices = DependencyService.Get<IFileServices>();

            string str;

            // A saved DDSearchPath wins; otherwise browsing starts in the Download folder under
            // external storage, e.g. "/storage/emulated/0" gives "/storage/emulated/0/Download".
            if (Settings.Current.Contains("DDSearchPath"))
                str = Settings.Current.Get<string>("DDSearchPath");
            else
            {
                string temp = fServices.ExternalStoragePath;

                str = temp + "/Download";
            }
            _currentDir = FileSystem.Current.GetDirectory(str);

            Update();
        }

        #endregion

        #region Properties

        public string CurrentPath
        {
            // Same path as CurrentPathShort, but with "/Documents/" put in front before
            // formatting.
            get { return string.Format(TextResource.PathID, "/Documents/" + _currentDir.FullName); }
        }

        public string CurrentPathShort
        {
            get { return string.Format(TextResource.PathID, _currentDir.FullName); }
        }

        public ObservableCollection<DirFile> Items
        {
            get { return _items; }
        }

        public DirFile Item
        {
            get { return _selectedItem; }
            // Picking a folder opens it and clears the selection, so the add button stays off;
            // picking a file keeps it as the selection for AddFile.
            set
            {
                _selectedItem = value;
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
                
                RaisePropertyChanged(() => ButtonEnabled);
                RaisePropertyChanged(() => ButtonTextColor);
            }
        }

        public bool BackVisible
        {
            // False at the top of the tree, where the folder has no parent.
            get { return _currentDir?.Parent != null; }
        }

        public bool ButtonEnabled
        {
            get { return _selectedItem != null; }
        }

        public Color ButtonTextColor
        {
            // Follows ButtonEnabled, so it is raised wherever ButtonEnabled is raised.
            get { return ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText; }
        }

        public override GridLength MainBodyHeight
        {
            get
            {
                // Star sizing, so the body takes a share of the space in proportion to the other
                // star rows.
                return new GridLength(0.73, GridUnitType.Star);
            }
        }

        public bool FilesVisible
        {
            get { return _filesVisible; }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand AddFileCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Subscribes each time the page is shown and refreshes the listing, so changes made while
        /// it was hidden appear.
        /// </summary>
        public override void Active()
        {
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Back());
            Update();
        }


        /// <summary>
        /// Matches the subscription in Active so Back is not called once the page is gone.
        /// </summary>
        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Rebuilds the list in place: folders first, then files, each sorted by name. The
        /// selection is always cleared and every bound property is raised at the end.
        /// </summary>
        void Update()
        {
            // prepare display list
            _items.Clear();

            // A failure while listing shows an alert and leaves whatever entries were added before
            // it.
            try
            {
                // get subdirectories
                foreach (IDirectory subDir in _currentDir.Directories.OrderBy(o => o.Name))
                    _items.Add(new DirFile(subDir));

                // get files
                foreach (IFile file in _currentDir.Files.OrderBy(o => o.Name))
                {
                    // only add PDF files
                    if (file.Name.EndsWith(".pdf"))
                        _items.Add(new DirFile(file));
                }
                // Each listed folder counts, so a folder with subfolders but no PDFs still gives
                // false.
                if (_items.Count == 0)
                    _filesVisible = true;
                else
                    _filesVisible = false;
            }
            catch
            {
                UserDialogs.Instance.Alert(TextResource.BrowseFilePage_DirectoryID, TextResource.BrowseFilePage_BrowseErrorID);
                _filesVisible = true;
            }
            
            _selectedItem = null;

            // update visual
            RaisePropertyChanged(() => CurrentPath);
            RaisePropertyChanged(() => CurrentPathShort);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => BackVisible);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => ButtonTextColor);
            RaisePropertyChanged(() => FilesVisible);
        }

        /// <summary>
        /// Below "/" this moves up one level and relists. At "/" it leaves the page for ConfigList
        /// instead, dropping the back-button subscription first.
        /// </summary>
        void Back()
        {
            if (_currentDir.FullName != "/")
                _currentDir = _currentDir.Parent;
            else
            {
                MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigList);
                return;
            }
            Update();
        }

        // add a file from the memory Explorer
        void AddFile()
        {
            // Does nothing while no file is selected.
            if (ButtonEnabled)
            {
                var model = string.Empty;
                var deviceID = string.Empty;
                var filename = string.Empty;
                var notes = string.Empty;
                var manufacturer = string.Empty;
                var date = string.Empty;
                bool noConfigFile = false;
                StreamReader readText;
                string base_file, file;

                IFile rootFile = Item.File;

                // Extension isn't in the user interface, so remove it if it exists
                // strip any existing extension
                file = rootFile.Name;
                // Drops only the last extension, e.g. "pump.v2.pdf" becomes "pump.v2", which names
                // the copies and the title.
                int pos = file.LastIndexOf('.');
                if (pos >= 0)
                    file = file.Substring(0, pos);
                string title = file;

                // Full path without its extension, e.g. "/x/Download/pump.pdf" gives
                // "/x/Download/pump". It is used to find the sibling .dc and .txt files.
                base_file = rootFile.FullName;
                pos = base_file.LastIndexOf('.');
                if (pos >= 0)
                    base_file = base_file.Substring(0, pos);

                IFileServices fServices = DependencyService.Get<IFileServices>();

                string temp = fServices.ExternalStoragePath;
                // Imported files are copied into the ZenroTra folder under external storage, which
                // also holds the configuration list.
                String destination = temp + "/ZenroTra/";

                // check if pdf file exists in local directory already
                var checkExisting = FileSystem.Current.GetFile(destination + file + ".pdf");
                // A PDF of the same name already in the destination stops the import, and the page
                // returns to ConfigList.
                if (checkExisting.Exists)
                {
                    UserDialogs.Instance.Alert(TextResource.BrowseFilePage_FileExistsID, TextResource.BrowseFilePage_TitleID);
                    MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                    HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigList);
                }
                else
                {
                    // copy pdf file to local directory
                    checkExisting = FileSystem.Current.GetFile(base_file + ".pdf");
                    // The PDF is copied before the companions are checked, which is why the
                    // missing-file branch below deletes copies.
                    checkExisting.CopyTo(destination + file + ".pdf");

                    checkExisting = FileSystem.Current.GetFile(base_file + ".dc");
                    if (checkExisting.Exists)
                        checkExisting.CopyTo(destination + file + ".dc");
                    else
                        noConfigFile = true;

                    checkExisting = FileSystem.Current.GetFile(base_file + ".txt");
                    if (checkExisting.Exists)
                    {
                        checkExisting.CopyTo(destination + file + ".txt");

                        // now open the TXT file to gather the information out of it
                        readText = new StreamReader(FileSystem.Current.AppData.GetFile(base_file + ".txt").OpenRead());
                        String text = readText.ReadLine();
                        text = readText.ReadLine();
                        text = base_file;

                        text = readText.ReadLine();
                        pos = text?.IndexOf(':') ?? -1;
                        // pos+2 skips the colon and one following space, e.g. "ID: 42" gives "42".
                        // A missing line, or one that ends at its colon, leaves the field empty.
                        if (pos >= 0 && text.Length > pos+2)
                            deviceID = text.Substring(pos+2);

                        // When this line contains "Manufacturer:", the value is taken from the
                        // next line instead, and every later read shifts down by one.
                        text = readText.ReadLine();
                        if (text?.Contains("Manufacturer:") == true)
                            text = readText.ReadLine();
                        pos = text?.IndexOf(':') ?? -1;
                        if (pos >= 0 && text.Length > pos+2)
                            manufacturer = text.Substring(pos+2);

                        text = readText.ReadLine();
                        pos = text?.IndexOf(':') ?? -1;
                        if (pos >= 0 && text.Length > pos+2)
                            model = text.Substring(pos+2);

                        text = readText.ReadLine();
                        text = readText.ReadLine();
                        pos = text?.IndexOf(':') ?? -1;
                        if (pos >= 0 && text.Length > pos+2)
                            date = text.Substring(pos+2);

                        text = readText.ReadLine();
                        text = readText.ReadLine();
                        text = readText.ReadLine();
                        pos = text?.IndexOf(':') ?? -1;
                        // Notes keep everything after ": ", so further colons stay in the text.
                        if (pos >= 0)
                        {
                            if (text.Length > pos+2)
                                notes = text.Substring(pos+2);
                        }

                        readText.Dispose();
                    }
                    else
                        noConfigFile = true;

                    // The files are copied as they are checked. When the .dc or .txt is missing,
                    // every copied file is removed so no partial import stays in the destination
                    // folder.
                    if (noConfigFile)
                    {
                        UserDialogs.Instance.Alert(TextResource.BrowseFilePage_FilesMissingID, TextResource.BrowseFilePage_TitleID);
                        // delete the copied files
                        foreach (string ext in new[] { ".pdf", ".dc", ".txt" })
                        {
                            checkExisting = FileSystem.Current.GetFile(destination + file + ext);
                            if (checkExisting.Exists)
                                checkExisting.Delete();
                        }
                    }
                    else
                    {
                        // update Config list text file
                        StreamWriter writeText;
                        // Records are appended. An existing list uses an encoder without a byte
                        // order mark, so only the new text is added. A new list uses
                        // Encoding.UTF8, which has one.
                        var addNLfirst = FileSystem.Current.GetFile(destination + "ConfigurationDataFF.txt");
                        if (addNLfirst.Exists)
                        {
                            System.Text.Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);
                            writeText = new StreamWriter(FileSystem.Current.AppData.GetFile(destination + "ConfigurationDataFF.txt").OpenWrite(), utf8WithoutBom);
                        }
                        else
                            writeText = new StreamWriter(FileSystem.Current.AppData.GetFile(destination + "ConfigurationDataFF.txt").OpenWrite(), System.Text.Encoding.UTF8);

                        // Moves to the end of the file so the new record goes after any already
                        // there.
                        writeText.BaseStream.Seek(0, SeekOrigin.End);
            
                        ConfigDBData data = new ConfigDBData
                        {
                            tag = deviceID,
                            model = manufacturer,
                            date = date,
                            deviceID = model,
                            filename = destination + file,
                            notes = notes
                        };

                        String str = JsonConvert.SerializeObject(data);
                        // Every record but the first starts with a comma, e.g. the file holds
                        // {"tag":...} then ,{"tag":...} on separate lines.
                        if (writeText.BaseStream.Position > 0)
                            str = str.Insert(0, ",");
                        writeText.WriteLine(str);
                        writeText.Dispose();
                        writeText = null;

                        // After a successful import, the alert is shown and the page returns to
                        // ConfigList.
                        UserDialogs.Instance.Alert(TextResource.BrowseFilePage_SuccessID, TextResource.BrowseFilePage_TitleID);
                        MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                        HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigList);
                    }
                }
            }
        }

        // cancel returns to ConfigList
        void CancelAddFile()
        {
            // Unlike Back and AddFile, this leaves the BackPressed subscription in place.
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.ConfigList);
        }

        #endregion

        #region Sub Classes

        /// <summary>
        /// Holds one list entry: a folder or a file, depending on which constructor built it.
        /// </summary>
        public class DirFile
        {
            readonly IDirectory _dir;
            readonly IFile _file;

            public DirFile(IDirectory dir)
            {
                _dir = dir;
            }
            public DirFile(IFile file)
            {
                _file = file;
            }

            /// <summary>
            /// Shared by all entries, so each icon is loaded only once.
            /// </summary>
            static ImageSource _folderImage =
                ImageSource.FromFile(ImageResources.Folder);
            static ImageSource _fileImage =
                ImageSource.FromFile(ImageResources.File);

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
                // Uses whichever of _dir or _file was set.
                get { return IsDirectory ? _dir.Name : _file.Name; }
            }

            public ImageSource Image
            {
                get { return IsDirectory ? _folderImage : _fileImage; }
            }
        }

        /// <summary>
        /// One record in ConfigurationDataFF.txt; Json.NET writes the property names as they are
        /// spelled here, in lower case.
        /// </summary>
        public class ConfigDBData
        {
            public string tag { get; set; }

            public string model { get; set; }

            public string date { get; set; }

            public string deviceID { get; set; }

            public string filename { get; set; }

            public string notes { get; set; }

        }

        #endregion
    }

    #endregion
}
