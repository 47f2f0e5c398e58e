/*
 * Sets up a calibration check on one device variable. Active starts a background request for the
 * device's variable list and waits up to 3 s for CalVarsDone. It then parses
 * App.FF._strCalVarEntry into three parallel arrays of id, label and unit, and fills the form from
 * the device range, saved settings or defaults. _pvIndex is the shared selection into those
 * arrays; the picker popup changes it. CalCommand confirms any overwrite, saves the form to
 * settings, sends "#" plus the chosen id to SetStoragePath and opens the CalCheck page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using Rg.Plugins.Popup.Extensions;
using DaltaNor.TextResources;
using Acr.Settings;
using Acr.UserDialogs;
using Acr.IO;

namespace DaltaNor.ViewModels 
{
	public class CalCheckDefineViewModel : BaseMenuPageViewModel
	{
		/// <summary>
		/// Assigned in the constructor, so it holds the most recently created instance for code
		/// that has no reference, such as whatever sets CalVarsDone or calls CalDataRange.
		/// </summary>
		public static CalCheckDefineViewModel Instance;

        /// <summary>
        /// Slot x of _pvLabels, _pvUnits and _pvID all describe entry x of App.FF._strCalVarEntry,
        /// and _pvIndex selects one slot across all three.
        /// </summary>
        private string[] _pvLabels;
        private string[] _pvUnits;
        private ulong[] _pvID;
        private byte _pvIndex;

        /// <summary>
        /// Rebuilt by Update with one DirFile per parsed entry.
        /// </summary>
        private readonly ObservableCollection<DirFile> _items = new ObservableCollection<DirFile>();

        /// <summary>
        /// Active resets this to false and spins until it turns true, so it must be settable from
        /// outside.
        /// </summary>
        public bool CalVarsDone = false;

        public string FileLocation { get; set; } = String.Empty;

        public string Tech { get; set; } = String.Empty;

	    public string Notes { get; set; } = String.Empty;

        public string PV { get; set; } = String.Empty;

        public string URV { get; set; } = String.Empty;
        
        public string LRV { get; set; } = String.Empty;
        
                
	    public string NumPoints { get; set; } = String.Empty;

	    public string CurrentCalibrator { get; set; } = String.Empty;

        public CalCheckDefineViewModel () 
		{
            Instance = this;

            _pvLabels = new string[255];
            _pvUnits = new string[255];
            _pvID = new ulong[255];

            CalCommand = new Command(CreateCal);
            CalibratorCommand = new Command(CalCheckCalibrator);
            PVCommand = new Command(PVHit);
            BackCommand = new Command(Return);
        }

        /// <summary>
        /// Tablets get the long label and other idioms the short one.
        /// </summary>
        public string PointsText =>
            (Device.Idiom == TargetIdiom.Tablet) ? TextResource.CalCheckDefine_NumPointsID : TextResource.CalCheckDefine_NumPointsShortID;

        /// <summary>
        /// The setter discards its value; the unit always follows _pvIndex, which only the
        /// SelectedPV setter and Update change.
        /// </summary>
        public string Units
        {
            get { return _pvUnits[_pvIndex]; }
            set { }
        }
 
        /// <summary>
        /// The setter finds the slot by label text, so with duplicate labels the first matching
        /// slot wins; null, which a binding may push while clearing, is ignored.
        /// </summary>
        public string SelectedPV
        {
            get { return _pvLabels[_pvIndex]; }
            set
            {
                if (value == null)
                    return;
                _pvIndex = (byte)_pvLabels.ToList().IndexOf(value);
                RaisePropertyChanged(() => SelectedPV);
            }
        }

        public override GridLength MainBodyHeight => new GridLength(0.8, GridUnitType.Star);

        /// <summary>
        /// The six widths are star shares of one row and each idiom's set sums to 1: tablet
        /// 0.05+0.22+0.01+0.65+0.06+0.01, phone 0.03+0.35+0.0005+0.589+0.0005+0.03.
        /// </summary>
        public GridLength Width1 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.05, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);

        public GridLength Width2 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.22, GridUnitType.Star) : new GridLength(0.35, GridUnitType.Star);

        public GridLength Width3 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);

        public GridLength Width4 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.65, GridUnitType.Star) : new GridLength(0.589, GridUnitType.Star);

        public GridLength Width5 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.06, GridUnitType.Star) : new GridLength(0.0005, GridUnitType.Star);

        public GridLength Width6 => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.01, GridUnitType.Star) : new GridLength(0.03, GridUnitType.Star);

        public ICommand CalCommand { get; private set; }

        public ICommand PVCommand { get; private set; }

        public ICommand CalSetupCommand { get; private set; }

        public ICommand CalibratorCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public override void Active()
        {
            CalVarsDone = false;
            // Cleared so the empty check after the wait can tell whether CalDataRange supplied a
            // range meanwhile.
            URV = string.Empty;
            // The fetch runs on a worker thread while this thread waits; something outside this
            // class must set CalVarsDone to true once the variable list has arrived.
            Task.Run(() => DeviceExplorerViewModel.MenuControl.Command(17u));

            // No list within 3 s is treated as a connection problem: the user is alerted and sent
            // back to the list, and nothing is loaded or subscribed.
            if (!SpinWait.SpinUntil(() => CalVarsDone, 3000))
            {
                UserDialogs.Instance.Alert(TextResource.CalCheckDefine_ProbDevConnectID, TextResource.CalCheckListPage_CalCheckErrorID);
                HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
            }
            else
            {
                // Runs before the fields are refreshed so SelectedPV and Units read the freshly
                // parsed slots.
                Update();

                if (Settings.Current.Contains("Tech"))
                    Tech = Settings.Current.Get<string>("Tech");

                if (Settings.Current.Contains("Notes"))
                    Notes = Settings.Current.Get<string>("Notes");

                // The default of 3 points applies only when no earlier value was saved.
                if (Settings.Current.Contains("NumPoints"))
                    NumPoints = Settings.Current.Get<string>("NumPoints");
                else
                    NumPoints = "3";

                // The range is the one the device sent (CalDataRange); only without one does the
                // saved range, or 0 to 100, apply.
                if (URV == string.Empty)
                {
                    if (Settings.Current.Contains("CalLRV"))
                        LRV = Settings.Current.Get<string>("CalLRV");
                    else
                        LRV = "0";

                    if (Settings.Current.Contains("CalURV"))
                        URV = Settings.Current.Get<string>("CalURV");
                    else
                        URV = "100";
                }

                if (Settings.Current.Contains("CurrentCalibrator"))
                    CurrentCalibrator = Settings.Current.Get<string>("CurrentCalibrator");

                DateTime time = DateTime.Now;

                // Zero padding keeps the name fixed width, e.g. a time of 9:07:03 becomes 090703,
                // so names sort by time.
                string filenameDate = $"{time.Year:0000}{time.Month:00}{time.Day:00}";
                string filenameTime = $"{time.Hour:00}{time.Minute:00}{time.Second:00}";

                // No extension is added here; CreateCal appends ".txt" and prefixes the external
                // storage root.
                FileLocation = Style.StringResources.DocumentDeviceDirectory + App.FF.Tag + "_" + filenameDate + "_" + filenameTime;

                RaisePropertyChanged(() => FileLocation);

                // Subscribed only after a successful load; Inactive, Return and CalCheckCalibrator
                // all remove it.
                MessagingCenter.Subscribe<App>(this, "BackPressed", sender =>
                {
                    Return();
                });

                // Every bound field is raised here because the property setters above do not
                // notify.
                RaisePropertyChanged(() => SelectedPV);
                RaisePropertyChanged(() => Units);
                RaisePropertyChanged(() => Tech);
                RaisePropertyChanged(() => Notes);
                RaisePropertyChanged(() => NumPoints);
                RaisePropertyChanged(() => LRV);
                RaisePropertyChanged(() => URV);
                RaisePropertyChanged(() => CurrentCalibrator);
            }
        }

        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
        }

        /// <summary>
        /// Each entry is read as: three leading characters skipped, a decimal id up to ",LA&gt;",
        /// the label up to ",UN&gt;", then the units. For "XYZ42,LA&gt;Temp,UN&gt;degC" this gives
        /// id 42, label Temp, units degC. A missing marker makes Substring throw, and a non-numeric
        /// id makes Convert.ToUInt64 throw.
        /// </summary>
        private void Update()
        {
            _items.Clear();
            // Clearing stops labels from an earlier, longer list from lingering past the new
            // count.
            Array.Clear(_pvLabels, 0, _pvLabels.Length);
            Array.Clear(_pvUnits, 0, _pvUnits.Length);
            Array.Clear(_pvID, 0, _pvID.Length);

            int num_commands = App.FF._strCalVarEntry.Count;

            // The previous selection survives a reload when it is still in range; otherwise it
            // falls back to the first entry.
            if (_pvIndex >= num_commands)
                _pvIndex = 0;

            for (int x = 0; x < num_commands; x++)
            {
                string str = App.FF._strCalVarEntry[x];

                var LApos = str.IndexOf(",LA>");

                string substr = str.Substring(3, LApos - 3);

                ulong id = System.Convert.ToUInt64(substr);

                _pvID[x] = id;

                string label;
                
                string substr2 = str.Substring(LApos + 4);

                var unpos = substr2.IndexOf(",UN>");

                label = substr2.Substring(0, unpos);

                _pvLabels[x] = label;

                string units = substr2.Substring(unpos + 4);

                _pvUnits[x] = units;

                _items.Add(new DirFile(label, id, units));
            }
        }

        /// <summary>
        /// Four leading characters are skipped, URV runs up to ",LRV&gt;" and LRV is the rest, both
        /// trimmed. For "XXXX150,LRV&gt; -20", URV is "150" and LRV is "-20". Without the marker,
        /// Substring throws.
        /// </summary>
        public void CalDataRange(string str)
        {
            var urvpos = str.IndexOf(",LRV>");

            URV = str.Substring(4, urvpos - 4);

            URV = URV.Trim();

            LRV = str.Substring(urvpos + 5);

            LRV = LRV.Trim();

            RaisePropertyChanged(() => URV);
            RaisePropertyChanged(() => LRV);
        }

        /// <summary>
        /// Unsubscribing before leaving stops later back presses from calling Return on this
        /// instance.
        /// </summary>
        private void Return()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckList);
        }

        /// <summary>
        /// The existence check uses the same full path that the confirmation is about. With no
        /// file, the flow goes straight to ExitConform as if the user had confirmed.
        /// </summary>
        private void CreateCal()
        {
            IFileServices fileService = DependencyService.Get<IFileServices>();

            string sdcardrootpath = fileService.ExternalStoragePath;

            string fullpath = sdcardrootpath + FileLocation + ".txt";

            if (FileSystem.Current.AppData.FileExists(fullpath))
            {
                // OnAction receives true for the Yes button and false for No.
                ConfirmConfig conf = new ConfirmConfig
                {
                    Title = TextResource.FileOverwriteID,
                    CancelText = TextResource.NoID,
                    OkText = TextResource.YesID,
                    Message = TextResource.FileExistID,
                    OnAction = this.ExitConform
                };

                UserDialogs.Instance.Confirm(conf);
            }
            else
            {
                ExitConform(true);
            }
        }

        /// <summary>
        /// Active reads Tech, Notes, NumPoints, CalLRV and CalURV back on the next visit; the other
        /// keys are only written here.
        /// </summary>
        private void SaveCalInfo()
        {
            Settings.Current.Set("CalFileLocation", FileLocation);
            Settings.Current.Set("Tech", Tech);
            Settings.Current.Set("Notes", Notes);
            Settings.Current.Set("PV", SelectedPV);
            Settings.Current.Set("Units", Units);
            Settings.Current.Set("CalURV", URV);
            Settings.Current.Set("CalLRV", LRV);
            Settings.Current.Set("NumPoints", NumPoints);
        }

        /// <summary>
        /// A false answer leaves the user on this page with nothing saved. A true answer stores
        /// settings before the command is sent and the page changes, e.g. id 42 sends "#42".
        /// </summary>
        private void ExitConform(bool exit)
        {
            if (exit)
            {
                SaveCalInfo();

                string checkvar_command = "#" + _pvID[_pvIndex];

                App.FF.Service.SetStoragePath(checkvar_command);

                HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheck);
            }
        }

        private async void PVHit()
        {
            // The popup works on indexes into _pvLabels; only the slots loaded from this device's
            // entries are offered.
            PickerPopupViewModel model = new PickerPopupViewModel
            {
                ID = 0,
                OriginalValue = _pvIndex,
                Items = _pvLabels.Take(App.FF._strCalVarEntry.Count).ToList(),
                Index = _pvIndex,
                Title = "Variable selection",
                OkAction = this.PVPickerOk,
                CancelAction = this.PVPickerCancel
            };

            Views.Pages.PickerPopup pop = new Views.Pages.PickerPopup(model);

            await Application.Current.MainPage.Navigation.PushPopupAsync(pop);
        }

        /// <summary>
        /// index is a position in the popup list, which is a prefix of _pvLabels, so it is also the
        /// array slot; the id argument is not used. The Units assignment has no effect, and Units
        /// is raised by hand because the SelectedPV setter raises only SelectedPV.
        /// </summary>
        private async void PVPickerOk(uint id, uint index)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();

            SelectedPV = _pvLabels[index];

            Units = _pvUnits[index];

            RaisePropertyChanged(() => Units);
        }

        private async void PVPickerCancel()
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// The back handler is removed just as in Return; Active subscribes again when this page
        /// becomes active.
        /// </summary>
        private void CalCheckCalibrator()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");

            HomePage.Instance.SetDetailPage(HomePage.MenuPages.CalCheckCalibrator);
        }
        
        /// <summary>
        /// Read-only record of one parsed entry, holding its label, numeric id and units as Update
        /// extracted them.
        /// </summary>
        public class DirFile
        {
            private readonly string _label;
            private readonly ulong _id;
            private readonly string _units;

            public DirFile(string label, ulong id, string units)
            {
                _label = label;
                _id = id;
                _units = units;
            }

            public string Label => _label;
            public ulong ID => _id;
            public string Units => _units;
        }
    }
}
