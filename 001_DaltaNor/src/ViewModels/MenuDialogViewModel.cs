namespace DaltaNor.ViewModels
{
    using System.Threading.Tasks;
    using TextResources;
    using Rg.Plugins.Popup.Extensions;
    using Acr.UserDialogs;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using FFcppEngine;
    using Style;
    using Views;
    using Views.Pages;
    using Xamarin.Forms;

    /// <summary>
    /// Menu Dialog View Model
    /// </summary>
    /// <seealso cref="DaltaNor.ViewModels.BaseMenuPageViewModel" />
    /// <seealso cref="DaltaNor.ViewModels.IDeviceExplorerServices" />
    public class MenuDialogViewModel : BaseMenuPageViewModel, IDeviceExplorerServices
    {
        /// <summary>
        /// Gets or sets o menu identifier.
        /// </summary>
        /// <value>
        /// o menu identifier.
        /// </value>
        public uint OldmenuID { get; set; } = 0;
        /// <summary>
        /// The menu control
        /// </summary>
        public static IMenuControl MenuControl;
        /// <summary>
        /// The instance
        /// </summary>
        public static MenuDialogViewModel Instance;
        /// <summary>
        /// The status text
        /// </summary>
        private string _connectionStatus = TextResource.ConnectedID;
        /// <summary>
        /// The network activity image index
        /// </summary>
        private int _networkActivityImageIndex;
        /// <summary>
        /// The wao active
        /// </summary>
        private bool _waoActive;
        public bool bTCPIP;
        public bool bUSB;
        public string StatusText { get; private set; } = string.Empty;
        public Color StatusBackgroundColor { get; private set; } = Color.Transparent;
        /// <summary>
        /// The menu items
        /// </summary>
        private ObservableCollection<BaseMenuItemViewModel> _menuItems = new ObservableCollection<BaseMenuItemViewModel>();
        /// <summary>
        /// The menu text
        /// </summary>
        private string _menuText;
        /// <summary>
        /// The ham scale
        /// </summary>
        public double HamScale = Device.Idiom == TargetIdiom.Tablet ? 0.4 : 0.4;

        /// <summary>
        /// Gets or sets the button1 text.
        /// </summary>
        /// <value>
        /// The button1 text.
        /// </value>
        public string Button1Text { get; set; } = "Button1";
        /// <summary>
        /// Gets or sets the button2 text.
        /// </summary>
        /// <value>
        /// The button2 text.
        /// </value>
        public string Button2Text { get; set; } = "Button2";
        /// <summary>
        /// Gets or sets the button3 text.
        /// </summary>
        /// <value>
        /// The button3 text.
        /// </value>
        public string Button3Text { get; set; } = "Button3";
        /// <summary>
        /// Gets or sets the button4 text.
        /// </summary>
        /// <value>
        /// The button4 text.
        /// </value>
        public string Button4Text { get; set; } = "Button4";

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuDialogViewModel" /> class.
        /// </summary>
        public MenuDialogViewModel()
        {
            // The static Instance always points at the most recently constructed view model, so
            // code reaching the dialog through it sees only the latest one.
            Instance = this;
            this.Command1 = new Command(this.Action1);
            this.Command2 = new Command(this.Action2);
            this.BackCommand = new Command(this.Back);
            this.Command3 = new Command(this.Action3);
            this.Command4 = new Command(this.Action4);
            this._menuText = string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether [menu visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [menu visible]; otherwise, <c>false</c>.
        /// </value>
        public bool MenuVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [status visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [status visible]; otherwise, <c>false</c>.
        /// </value>
        public bool StatusVisible
        {
            get
            {
                return App.ConnectionState;
            }
        }

        /// <summary>
        /// Gets or sets the current menu.
        /// </summary>
        /// <value>
        /// The current menu.
        /// </value>
        public IScreenMenu CurrentMenu { get; set; }

        /// <summary>
        /// Gets a value indicating whether [back visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [back visible]; otherwise, <c>false</c>.
        /// </value>
        public bool BackVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName
        {
            get { return string.Format(TextResource.DeviceModelID, App.FF.DeviceName); }
        }

        /// <summary>
        /// Gets the dd.
        /// </summary>
        /// <value>
        /// The dd.
        /// </value>
        public string DD
        {
            get { return string.Format(TextResource.DDID, App.FF.DD); }
        }

        /// <summary>
        /// Gets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public string Tag
        {
            get { return string.Format(TextResource.TagID, App.FF.Tag); }
        }

        /// <summary>
        /// Gets the BT state.
        /// </summary>
        /// <value>
        /// The BT state.
        /// </value>
        public string BTState
        {
            get { return this._connectionStatus; }
        }

        /// <summary>
        /// Gets the activity image.
        /// </summary>
        /// <value>
        /// The activity image.
        /// </value>
        public ImageSource ActivityImage
        {
            get
            {
                // TCP/IP takes precedence over USB when both flags are set. With neither set, the
                // generic activity images are used.
                if (bTCPIP)
                {
                    return ImageSource.FromFile(ImageResources.TCPIPActivityImage[this._networkActivityImageIndex]);
                }
                else if (bUSB)
                    return ImageSource.FromFile(ImageResources.USBActivityImage[this._networkActivityImageIndex]);
                else return ImageSource.FromFile(ImageResources.ActivityImage[this._networkActivityImageIndex]);

            }
        }

        /// <summary>
        /// Gets the menu text.
        /// </summary>
        /// <value>
        /// The menu text.
        /// </value>
        public string MenuText
        {
            get { return this._menuText; }
        }

        /// <summary>
        /// Gets the menu items.
        /// </summary>
        /// <value>
        /// The menu items.
        /// </value>
        public ObservableCollection<BaseMenuItemViewModel> MenuItems
        {
            get
            {
                return this._menuItems;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [attached to device].
        /// </summary>
        /// <value>
        /// <c>true</c> if [attached to device]; otherwise, <c>false</c>.
        /// </value>
        public bool AttachedToDevice { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [return from download].
        /// </summary>
        public bool ReturnFromDownload { get; set; }

        /// <summary>
        /// Gets the height of the main body.
        /// </summary>
        /// <value>
        /// The height of the main body.
        /// </value>
        public override GridLength MainBodyHeight
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(.7, GridUnitType.Star) : new GridLength(.65, GridUnitType.Star); }
        }

        /// <summary>
        /// Gets the height of the status.
        /// </summary>
        /// <value>
        /// The height of the status.
        /// </value>
        public GridLength StatusHeight
        {
            get { return Device.Idiom == TargetIdiom.Tablet ? new GridLength(.02, GridUnitType.Star) : new GridLength(.04, GridUnitType.Star); }
        }

        /// <summary>
        /// Gets or sets the method associated with this menu.
        /// </summary>
        /// <value>
        /// The menu dialog item.
        /// </value>
        public IMenuItem menuDialogItem { get; set; }

        /// <summary>
        /// Gets or sets the menu identifier.
        /// </summary>
        /// <value>
        /// The menu identifier.
        /// </value>
        public uint menuID { get; set; }

        /// <summary>
        /// Gets or sets the menu dialog device data
        /// </summary>.
        /// <value>
        /// The menu dialog device data.
        /// </value>
        public IMethodData menuDlgDlgData { get; set; }

        /// <summary>
        /// The button2
        /// </summary>
        private bool _button2 = false;
        /// <summary>
        /// The button3
        /// </summary>
        private bool _button3 = false;
        /// <summary>
        /// The button4
        /// </summary>
        private bool _button4 = false;

        /// <summary>
        /// Gets a value indicating whether [button2 visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [button2 visible]; otherwise, <c>false</c>.
        /// </value>
        public bool Button2Visible
        {
            get { return this._button2; }
        }

        /// <summary>
        /// Gets a value indicating whether [button3 visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [button3 visible]; otherwise, <c>false</c>.
        /// </value>
        public bool Button3Visible
        {
            get { return this._button3; }
        }

        /// <summary>
        /// Gets a value indicating whether [button4 visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [button4 visible]; otherwise, <c>false</c>.
        /// </value>
        public bool Button4Visible
        {
            get { return this._button4; }
        }

        /// <summary>
        /// Gets or sets the width1.
        /// </summary>
        /// <value>
        /// The width1.
        /// </value>
        public GridLength Width1
        {
            get
            {
                // Widths split the row evenly over the visible buttons. Four buttons give .25
                // each, three give .33 each, and two give .5 each. With one button, Button1 takes
                // the whole row and the others get 0.
                if (this._button4)
                {
                    return new GridLength(.25, GridUnitType.Star);
                }
                else if (this._button3)
                {
                    return new GridLength(.33, GridUnitType.Star);
                }
                else if (this._button2)
                {
                    return new GridLength(.5, GridUnitType.Star);
                }
                else
                    return new GridLength(1, GridUnitType.Star);
            }
            // The setter is empty so the property can be bound two-way, while the value always
            // comes from the button flags.
            set { }
        }

        /// <summary>
        /// Gets or sets the width2.
        /// </summary>
        /// <value>
        /// The width2.
        /// </value>
        public GridLength Width2
        {
            get
            {
                if (this._button4)
                {
                    return new GridLength(.25, GridUnitType.Star);
                }
                else if (this._button3)
                {
                    return new GridLength(.33, GridUnitType.Star);
                }
                else if (this._button2)
                {
                    return new GridLength(.5, GridUnitType.Star);
                }
                else
                    return new GridLength(0, GridUnitType.Star);
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the width3.
        /// </summary>
        /// <value>
        /// The width3.
        /// </value>
        public GridLength Width3
        {
            get
            {
                if (this._button4)
                {
                    return new GridLength(.25, GridUnitType.Star);
                }
                else if (this._button3)
                {
                    return new GridLength(.33, GridUnitType.Star);
                }
                else
                    return new GridLength(0, GridUnitType.Star);
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the width4.
        /// </summary>
        /// <value>
        /// The width4.
        /// </value>
        public GridLength Width4
        {
            get
            {
                if (this._button4)
                {
                    return new GridLength(.25, GridUnitType.Star);
                }
                else
                    return new GridLength(0, GridUnitType.Star);
            }
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether [button enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [button enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ButtonEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the color of the button text.
        /// </summary>
        /// <value>
        /// The color of the button text.
        /// </value>
        public Color ButtonTextColor
        {
            get
            {
                return ButtonEnabled ? ColorResources.ButtonEnabledText : ColorResources.ButtonDisabledText;
            }
        }

        /// <summary>
        /// Gets the command1.
        /// </summary>
        /// <value>
        /// The command1.
        /// </value>
        public ICommand Command1 { get; private set; }

        /// <summary>
        /// Gets the command2.
        /// </summary>
        /// <value>
        /// The command2.
        /// </value>
        public ICommand Command2 { get; private set; }

        /// <summary>
        /// Gets the command3.
        /// </summary>
        /// <value>
        /// The command3.
        /// </value>
        public ICommand Command3 { get; private set; }

        /// <summary>
        /// Gets the command4.
        /// </summary>
        /// <value>
        /// The command4.
        /// </value>
        public ICommand Command4 { get; private set; }

        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>
        /// The back command.
        /// </value>
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// Actives this instance.
        /// </summary>
        public override void Active()
        {
            // Each subscription here is keyed by sender type, argument type and message name, and
            // Inactive removes exactly these six. A new subscription must get a matching
            // Unsubscribe there, or the handler keeps firing after the dialog is gone.
            MessagingCenter.Subscribe<IFFcppEngine, string>(this, "FFcitStatusMessage", (sender, message) => this.StatusMessage(message));
            MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateValue", (sender, id) => this.UpdateValue(id));
            MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct", (sender, id) => this.UpdateValue(id));
            MessagingCenter.Subscribe<IFFcppEngine, uint>(this, "HARTUpdateMenu", (sender, id) => this.UpdateMenu(id));
            MessagingCenter.Subscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData", (sender, data) => this.MethodData(data));
            MessagingCenter.Subscribe<FF>(this, "NetworkActivity", (sender) => this.NetworkActivity());

            // Active takes its dialog state from DeviceExplorerViewModel.Instance, so
            // menuDlgDlgData and its MenuItem must already be set there before this view becomes
            // active. The menu id and the first build both come from that item.
            if (DeviceExplorerViewModel.Instance?.menuDlgDlgData == null)
                return;
            this.menuDlgDlgData = DeviceExplorerViewModel.Instance.menuDlgDlgData;
            this.menuDialogItem = this.menuDlgDlgData.MenuItem;
            this.CurrentMenu = DeviceExplorerViewModel.Instance.CurrentMenu;
            MenuControl = DeviceExplorerViewModel.Instance.MenuControlCopy;
            this.menuID = this.menuDialogItem.Id;
            this.UpdateMenu(this.menuID);
        }

        /// <summary>
        /// Inactives this instance.
        /// </summary>
        public override void Inactive()
        {
            MessagingCenter.Unsubscribe<IFFcppEngine, string>(this, "FFcitStatusMessage");
            MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateValue");
            MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateStruct");
            MessagingCenter.Unsubscribe<IFFcppEngine, uint>(this, "HARTUpdateMenu");
            MessagingCenter.Unsubscribe<IFFcppEngine, IMethodData>(this, "HARTMethodData");
            MessagingCenter.Unsubscribe<FF>(this, "NetworkActivity");
        }
        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public override void Refresh()
        {
            this.RebuildMenu();
        }

        /// <summary>
        /// Updates the value.
        /// </summary>
        /// <param name="id">The identifier.</param>
        private void UpdateValue(uint id)
        {
            // SingleOrDefault throws if two items share an ExternalId, so ids in one menu must be
            // unique. When no item matches, the update is ignored.
            var item = this._menuItems.SingleOrDefault(z => z.ExternalId == id);

            if (item == null)
            {
                return;
            }

            item.Refresh();
        }

        public void UpdateMenu(uint id)
        {
            IScreenMenu oldMenu = this.CurrentMenu;
            // NewMenu returns null on failure. In that case the previous menu is restored, so the
            // list on screen stays valid.
            CurrentMenu = MenuControl.NewMenu(id);

            if (this.CurrentMenu == null)
            {
                UserDialogs.Instance.Alert(TextResource.MenuUpdateErrorTextID, TextResource.MenuUpdateErrorID);
                this.CurrentMenu = oldMenu;
            }
            else
            {
                this.RebuildMenu();

                // All optional buttons are hidden first, so a dialog with fewer choices than the
                // previous one does not keep its old buttons. Button1 is never hidden.
                this._button2 = false;
                this._button3 = false;
                this._button4 = false;

                // Only counts of 1 to 4 set the button texts. With 0 or more than 4, the old texts
                // stay and only Button1 is shown.
                if (this.menuDialogItem.NumEnums == 1)
                    this.Button1Text = this.menuDialogItem.EnumItem(0).Description;
                if (this.menuDialogItem.NumEnums == 2)
                {
                    this.Button1Text = this.menuDialogItem.EnumItem(0).Description;
                    this.Button2Text = this.menuDialogItem.EnumItem(1).Description;
                    this._button2 = true;
                }
                if (this.menuDialogItem.NumEnums == 3)
                {
                    this.Button1Text = this.menuDialogItem.EnumItem(0).Description;
                    this.Button2Text = this.menuDialogItem.EnumItem(1).Description;
                    this.Button3Text = this.menuDialogItem.EnumItem(2).Description;
                    this._button2 = true;
                    this._button3 = true;
                }
                if (this.menuDialogItem.NumEnums == 4)
                {
                    this.Button1Text = this.menuDialogItem.EnumItem(0).Description;
                    this.Button2Text = this.menuDialogItem.EnumItem(1).Description;
                    this.Button3Text = this.menuDialogItem.EnumItem(2).Description;
                    this.Button4Text = this.menuDialogItem.EnumItem(3).Description;
                    this._button2 = true;
                    this._button3 = true;
                    this._button4 = true;
                }

                // The widths and visibility are computed getters, so they must be raised
                // explicitly after the flags change or the bindings keep the old layout.
                this.RaisePropertyChanged(() => this.Button1Text);
                this.RaisePropertyChanged(() => this.Button2Text);
                this.RaisePropertyChanged(() => this.Button3Text);
                this.RaisePropertyChanged(() => this.Button4Text);
                this.RaisePropertyChanged(() => this.Button2Visible);
                this.RaisePropertyChanged(() => this.Button3Visible);
                this.RaisePropertyChanged(() => this.Button4Visible);
                this.RaisePropertyChanged(() => this.Width1);
                this.RaisePropertyChanged(() => this.Width2);
                this.RaisePropertyChanged(() => this.Width3);
                this.RaisePropertyChanged(() => this.Width4);
            }
        }

        /// <summary>
        /// Updates the wao menu.
        /// </summary>
        /// <param name="id">The identifier.</param>
        private void UpdateWaoMenu(uint id)
        {
            IScreenMenu oldMenu = this.CurrentMenu;
            this.CurrentMenu = MenuControl.NewWAO(id);

            if (this.CurrentMenu == null)
            {
                UserDialogs.Instance.Alert(TextResource.WAOUpdateErrorTextID, TextResource.WAOUpdateErrorID);

                this.CurrentMenu = oldMenu;
            }
            else
            {
                this.RebuildMenu();
            }
        }
        /// <summary>
        /// Backs this instance.
        /// </summary>
        private void Back()
        {
            // An OldmenuID of 0 means there is no earlier menu to return to, so Back does nothing.
            if (OldmenuID != 0)
                this.UpdateMenu(OldmenuID);
            this.RaisePropertyChanged(() => this.BackVisible);
        }

        /// <summary>
        /// Action1s this instance.
        /// </summary>
        private void Action1()
        {
            // Command1 reports an abort. Command2 to Command4 report button one to three, so the
            // bound button index is one ahead of the flag it sets. Each command then hands control
            // back to the running method through MethodEvent with the dialog's UIId.
            this.menuDlgDlgData.AbortPressed = true;
            this.menuDlgDlgData.MethodEvent(this.menuDlgDlgData.UIId);
        }

        /// <summary>
        /// Action2s this instance.
        /// </summary>
        private void Action2()
        {
            this.menuDlgDlgData.ButtonOnePressed = true;
            this.menuDlgDlgData.MethodEvent(this.menuDlgDlgData.UIId);
        }

        /// <summary>
        /// Action3s this instance.
        /// </summary>
        private void Action3()
        {
            this.menuDlgDlgData.ButtonTwoPressed = true;
            this.menuDlgDlgData.MethodEvent(this.menuDlgDlgData.UIId);
        }

        /// <summary>
        /// Action4s this instance.
        /// </summary>
        private void Action4()
        {
            this.menuDlgDlgData.ButtonTrePressed = true;
            this.menuDlgDlgData.MethodEvent(this.menuDlgDlgData.UIId);
        }

        /// <summary>
        /// Statuses the message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void StatusMessage(string message)
        {
            // The message must have the form "code|text" with an integer code. Without a '|',
            // data[1] throws; a non-numeric code makes Convert.ToInt32 throw.
            string[] data = message.Split('|');
            int typeCode = Convert.ToInt32(data[0]);
            string msgText = data[1];

            switch ((StatusTypes)typeCode)
            {
                case StatusTypes.Status:
                    {
                        // Contains matches anywhere in the text, but Remove strips from index 0.
                        // The remainder is only the trailing argument when the phrase starts the
                        // message. "Reading Critical Parameters" is 27 characters long.
                        if (msgText.Contains("Reading Critical Parameters"))
                        {
                            var s = msgText.Remove(0, 27);

                            msgText = string.Format(TextResource.Message_CriticalParamID, s);
                        }
                        else if (msgText.Contains("ERROR: No device at address"))
                        {
                            // "ERROR: No device at address" is also 27 characters, so the device
                            // address left after it is passed to the localized format.
                            var f = msgText.Remove(0, 27);

                            msgText =  string.Format(TextResource.Message_NoDeviceID, f);
                        }
                        else if (msgText.Contains("Looking for device..."))
                        {
                            // Removes the 21 characters of "Looking for device..." and keeps
                            // whatever follows.
                            var s = msgText.Remove(0, 21);

                            msgText = string.Format(TextResource.Message_LookingID, s);
                        }
                        else if (msgText.Contains("Getting Device's Description"))
                        {
                            // "Getting Device's Description" is 28 characters long.
                            var s = msgText.Remove(0, 28);

                            msgText = string.Format(TextResource.Message_GettingDDID, s);
                        }
                        else if (msgText.Contains("Generating device"))
                        {
                            // "Generating device" is 17 characters long. Any other text is shown
                            // unchanged.
                            var f = msgText.Remove(0, 17);

                            msgText = string.Format(TextResource.Message_GeneratingDeviceID, f);
                        }
                        else if (msgText.Contains("Loading SDC base DD"))
                        {
                            // "Loading SDC base DD" is 19 characters long.
                            var s = msgText.Remove(0, 19);

                             msgText = string.Format(TextResource.Message_LoadingSDCID, s);
                        }

                        this.StatusText = msgText;
                        // An empty message clears the status strip by making its background
                        // transparent.
                        this.StatusBackgroundColor = string.IsNullOrEmpty(msgText) ? Color.Transparent : ColorResources.StatusBackground;
                        this.RaisePropertyChanged(() => this.StatusText);
                        this.RaisePropertyChanged(() => this.StatusBackgroundColor);
                    }

                    break;
                case StatusTypes.Generic:
                    string input = string.Format(TextResource.CantFindDDErrorID, msgText);
                    UserDialogs.Instance.Alert(input, TextResource.WarningID);
                    break;

                // Communication errors are deliberately ignored in this dialog.
                case StatusTypes.CommError:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the menu.
        /// </summary>
        private void RebuildMenu()
        {
            if (this.CurrentMenu == null)
            {
                // The collection is replaced rather than cleared, so MenuItems must be raised for
                // the list binding to pick up the new instance.
                this._menuItems = new ObservableCollection<BaseMenuItemViewModel>();
                this._menuText = string.Empty;
                this.RaisePropertyChanged(() => this.MenuText);
                this.RaisePropertyChanged(() => this.MenuItems);
                this.RaisePropertyChanged(() => this.BackVisible);
                this._networkActivityImageIndex = 0;
                this.RaisePropertyChanged(() => this.ActivityImage);
            }
            else
            {
                this._menuItems = new ObservableCollection<BaseMenuItemViewModel>();

                // Items are only built while connected. Otherwise the menu shows its title with an
                // empty list.
                if (App.ConnectionState)
                {
                    for (int i = 0; i < this.CurrentMenu.ItemCount; i++)
                    {
                        IMenuItem rawMenuItem = this.CurrentMenu.GetItemByIndex(i);
                        // CreateMenuItem may return null for item kinds it does not handle; those
                        // are skipped.
                        BaseMenuItemViewModel mi = BaseMenuItemViewModel.CreateMenuItem(rawMenuItem, this);

                        if (mi != null)
                        {
                            this._menuItems.Add(mi);
                        }
                    }
                }

                // Only the "Device Status" label is swapped for a localized title. Every other
                // label is shown as the device supplies it.
                if (this.CurrentMenu.Label.Equals("Device Status"))
                {
                    this._menuText = TextResource.DeviceStatusTitleID;
                }
                else
                    this._menuText = this.CurrentMenu.Label;

                this.RaisePropertyChanged(() => this.MenuText);
                this.RaisePropertyChanged(() => this.MenuItems);
                this.RaisePropertyChanged(() => this.BackVisible);
                // A rebuild resets the activity animation to its first frame.
                this._networkActivityImageIndex = 0;
                this.RaisePropertyChanged(() => this.ActivityImage);
            }
        }

        /// <summary>
        /// Networks the activity.
        /// </summary>
        private void NetworkActivity()
        {
            // The index cycles 0, 1, 2, 0, so each activity image array must hold at least three
            // entries.
            this._networkActivityImageIndex += 1;

            if (this._networkActivityImageIndex > 2)
            {
                this._networkActivityImageIndex = 0;
            }
            this.RaisePropertyChanged(() => this.ActivityImage);
        }

        /// <summary>
        /// Methods the data.
        /// </summary>
        /// <param name="data">The data.</param>
        private void MethodData(IMethodData data)
        {
            switch (data.Op)
            {
                case MethodDlgCodes.MethodDialog:
                    MethodViewModel.methodData = data;
                    UserDialogs.Instance.HideLoading();
                    // Page switching runs through SetDetailPageTask off the current thread. The
                    // loading indicator is hidden first so it does not cover the method page.
                    Task.Run(() => Views.HomePage.Instance.SetDetailPageTask(HomePage.MenuPages.Method));
                    break;

                case MethodDlgCodes.MessageBox:
                    UserDialogs.Instance.Alert(data.MessageBoxSting, data.Title);
                    break;

                case MethodDlgCodes.EndDialog:
                    UserDialogs.Instance.HideLoading();
                    break;

                case MethodDlgCodes.MenuDialog:
                    this.menuDialogItem = data.MenuItem;
                    // The current id is kept in OldmenuID before switching, so Back can return one
                    // level.
                    this.OldmenuID = menuID;
                    this.menuID = data.MenuItem.Id;
                    this.UpdateMenu(this.menuID);
                    this.RaisePropertyChanged(() => this.BackVisible);
                    break;

                case MethodDlgCodes.ApplyEdits:
                    break;
            }
        }

        /// <summary>
        /// Devices the status.
        /// </summary>
        private void DeviceStatus()
        {
            IScreenMenu oldMenu = this.CurrentMenu;

            ////Starting the Device status menu by hand
            CurrentMenu = MenuControl.NewMenu(0xDE000009);

            if (this.CurrentMenu == null)
            {
                UserDialogs.Instance.Alert(TextResource.DeviceStatusErrorID);
                this.CurrentMenu = oldMenu;
            }
            else
            {
                this.RebuildMenu();
            }
        }

        /// <summary>
        /// Executes the configuration save.
        /// </summary>
        public void ExecuteConfigSave()
        {
            // The loading indicator shown here has no matching hide in this method. It is cleared
            // when the engine later reports through MethodData.
            UserDialogs.Instance.ShowLoading(TextResource.SavingConfigurationID);
            Task.Run(() => MenuControl.Command(6)); //ApplyWADEdits
        }

        /// <summary>
        /// Executes the new menu.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void ExecuteNewMenu(uint id)
        {
            // Opening an ordinary menu clears the WAO guard.
            this._waoActive = false;
            this.UpdateMenu(id);
        }

        /// <summary>
        /// Executes the wao menu.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public bool ExecuteWaoMenu(uint id)
        {
            // This prevents a WAO menu from being opened again while one is still being built. The
            // flag is cleared once the build returns.
            if (this._waoActive)
            {
                return false;
            }

            this._waoActive = true;

            this.UpdateWaoMenu(id);

            this._waoActive = false;

            return true;
        }

        /// <summary>
        /// Executes the method.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void ExecuteMethod(uint id)
        {
            UserDialogs.Instance.ShowLoading(TextResource.StartingMethodID);
            // The method runs off the UI thread. The loading indicator stays up until the engine
            // sends MethodDialog or EndDialog, which hide it.
            Task.Run(() => { return this.CurrentMenu.ExecuteMethod(id); });
        }

        /// <summary>
        /// Executes the edit display.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void ExecuteEditDisplay(uint id)
        {
            this.UpdateMenu(id);
        }

        /// <summary>
        /// Displays the picker.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="index">The index.</param>
        /// <param name="title">The title.</param>
        /// <param name="id">The identifier.</param>
        public async void DisplayPicker(List<string> items, uint index, string title, uint id)
        {
            // OriginalValue and Index both start at the current selection, so the popup can tell
            // whether the value was changed.
            PickerPopupViewModel viewModel = new PickerPopupViewModel
            {
                ID = id,
                OriginalValue = index,
                Items = items,
                Index = index,
                Title = title,
                OkAction = this.PickerOk,
                CancelAction = this.PickerCancel
            };

            PickerPopup popup = new PickerPopup(viewModel);
            await App.Current.MainPage.Navigation.PushPopupAsync(popup);
        }

        /// <summary>
        /// Pickers the ok.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="index">The index.</param>
        private async void PickerOk(uint id, uint index)
        {
            // The popup is closed before the edit is posted, so the UI does not wait on the device
            // write.
            await App.Current.MainPage.Navigation.PopPopupAsync(true);

            var item = this._menuItems.SingleOrDefault(z => z.ExternalId == id);

            if (item != null)
            {
                // Read-only items are never written. PostEdit runs on a worker thread because it
                // talks to the device.
                if (!item.IsReadOnly)
                {
                    await Task.Run(() => 
                    {
                        item.PostEdit(index);
                    });
                }
            }
        }

        /// <summary>
        /// Pickers the cancel.
        /// </summary>
        private async void PickerCancel()
        {
            await App.Current.MainPage.Navigation.PopPopupAsync(true);
        }

        /// <summary>
        /// Displays the bit enum.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="value">The value.</param>
        /// <param name="title">The title.</param>
        /// <param name="id">The identifier.</param>
        public async void DisplayBitEnum(ObservableCollection<EnumItemViewModel> items, uint value, string title, uint id)
        {
            EnumPopupViewModel viewModel = new EnumPopupViewModel
            {
                ID = id,
                OriginalValue = value,
                Items = items,
                Title = title,
                OkAction = this.BitEnumOk,
                CancelAction = this.BitEnumCancel
            };

            EnumPopup popup = new EnumPopup(viewModel);
            await App.Current.MainPage.Navigation.PushPopupAsync(popup);
        }

        /// <summary>
        /// Bits the enum ok.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The value.</param>
        private async void BitEnumOk(uint id, uint value)
        {
            // The same order as PickerOk applies: close first, then post the combined bit value
            // for a writable item.
            await App.Current.MainPage.Navigation.PopPopupAsync(true);

            var item = this._menuItems.SingleOrDefault(z => z.ExternalId == id);

            if (item != null)
            {
                if (!item.IsReadOnly)
                {
                    await Task.Run(() => 
                    {
                        item.PostEdit(value);
                    });
                }
            }
        }

        /// <summary>
        /// Bits the enum cancel.
        /// </summary>
        private async void BitEnumCancel()
        {
            await App.Current.MainPage.Navigation.PopPopupAsync(true);
        }
    }
}
