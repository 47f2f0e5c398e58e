/*
 * Wraps a single IMenuItem as a bindable row for the device explorer UI, exposing its label,
 * value, unit and ids and choosing colors from its read-only, changed and valid flags. The static
 * CreateMenuItem factory picks a concrete subclass from the item's type, then from its drawing
 * style or field format, and throws for combinations it does not handle. Writes to Val or Value go
 * straight to the item, and then Refresh raises change notifications for the bound properties;
 * subclasses extend that list. CheckPreEdit and CheckPostEdit turn numeric edit results into
 * alerts, and HelpCommand opens the help page for the item.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Acr.UserDialogs;
using DaltaNor.FFcppEngine;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public abstract class BaseMenuItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped item. Every property below reads it afresh on each get, so nothing here
        /// caches item state, and a binding sees new values only after a change notification is
        /// raised.
        /// </summary>
        protected IMenuItem _mi;
        /// <summary>
        /// Passed through to subclasses, which use it to reach the current menu's PreEdit and
        /// PostEdit and to show pickers.
        /// </summary>
        protected IDeviceExplorerServices _deviceExploerServices;
        // Common Return Codes
        private const int ActionGood = 0;
        /// <summary>
        /// Together with ActionGood, these are the only codes CheckPreEdit and CheckPostEdit
        /// accept. CheckPreEdit also throws for OutOfRange and MemFail.
        /// </summary>
        private const int ActionFailed = 10;
        private const int OutOfRange = 11;
        private const int MemFail = 12;
        private const int NotFound = 13;

        public BaseMenuItemViewModel(IMenuItem mi, IDeviceExplorerServices deviceExploerServices)
        {
            _mi = mi;
            _deviceExploerServices = deviceExploerServices;
            HelpCommand = new Command(ShowHelp);
        }

        public IMenuItem MenuItem
        {
            get
            {
                return _mi;
            }
        }

        public string LabelText
        {
            get
            {
                // Null or empty labels become an empty string; otherwise surrounding whitespace is
                // trimmed, so "  Tag " shows as "Tag".
                return string.IsNullOrEmpty(_mi.Label) ? string.Empty : _mi.Label.Trim();
            }
        }

        public Color LabelTextColor
        {
            get { return Style.ColorResources.Label; }
        }

        public Color LabelBackgroundColor
        {
            get { return Color.Transparent; }
        }

        public Color ItemTextColor
        {
            get
            {
                // Each later check overrides the earlier one, so the priority is not-valid, then
                // changed, then read-only, then editable. For example, a read-only item that has
                // changed shows HasChangedText, and an invalid item shows NotValidText whatever
                // its other flags are.
                var result = Style.ColorResources.EditableText;

                if (_mi.IsReadOnly)
                    result = Style.ColorResources.ReadonlyText;
                if (_mi.HasChanged)
                    result = Style.ColorResources.HasChangedText;
                if (!_mi.IsValid)
                    result = Style.ColorResources.NotValidText;

                return result;
            }
        }

        public Color ItemBackgroundColor
        {
            get
            {
                // Uses the same override order as the text color but ignores validity: changed
                // beats read-only, so a changed read-only item gets the changed background.
                var result = Style.ColorResources.EnabledCellBackgronud;
                if (_mi.IsReadOnly)
                    result = Style.ColorResources.DisabledCellBackgronud;
                if (_mi.HasChanged)
                {
                    result = Style.ColorResources.HasChangedCellBackground;
                }
                return result;
            }
        }

        public Color ItemFrameColor
        {
            get
            {
                return _mi.HasChanged
                    ? Style.ColorResources.HasChangedBorder
                    : Style.ColorResources.NormalBorder;
            }
        }

        public uint Val
        {
            get
            {
                return _mi.Val;
            }
            // Writes through to the item and then calls Refresh, so colors that depend on
            // HasChanged or IsValid are re-read by bindings after the write.
            set
            {
                _mi.Val = value;
                Refresh();
            }
        }

        public string Value
        {
            get
            {
                // Trimmed the same way as LabelText.
                return string.IsNullOrEmpty(_mi.Value) ? string.Empty : _mi.Value.Trim();
            }
            set
            {
                _mi.Value = value;
                Refresh();
            }
        }

        public string UnitText
        {
            // Unlike LabelText and Value, the unit is not trimmed; only null becomes an empty
            // string.
            get { return !string.IsNullOrEmpty(_mi.Unit) ? _mi.Unit : string.Empty; }
        }

        public Color UnitTextColor
        {
            get { return Style.ColorResources.Unit; }
        }

        public Color UnitBackgroundColor
        {
            get { return Color.Transparent; }
        }

        public uint ExternalId
        {
            get { return _mi.ExternalId; }
        }

        public uint InternalId
        {
            get { return _mi.Id; }
        }

        public uint WaoId
        {
            get { return _mi.WaoId; }
        }

        /// <summary>
        /// IsEnabled and IsReadOnly are always opposites, because both come from the item's
        /// read-only flag.
        /// </summary>
        public bool IsEnabled
        {
            get { return !_mi.IsReadOnly; }
        }

        public bool IsReadOnly
        {
            get { return _mi.IsReadOnly; }
        }

        public virtual int Height
        {
            get { return Style.AttributeResources.RowHeight; }
        }

        public bool HasChanged
        {
            get { return _mi.HasChanged; }
        }

        public ICommand HelpCommand { get; private set; }

        /// <summary>
        /// Dispatch has two levels: the item type picks a builder, and that builder switches on the
        /// drawing style or field format. Types that are listed but not handled throw a plain
        /// Exception naming the type, and a value outside every case throws
        /// ArgumentOutOfRangeException, so the caller never gets null back.
        /// </summary>
        public static BaseMenuItemViewModel CreateMenuItem(IMenuItem item, IDeviceExplorerServices services)
        {
            switch (item.ItemType)
            {
                case ItemType.Variable:
                    return BuildVariableItem(item, services);

                case ItemType.Menu:
                case ItemType.EditDisplay:
                case ItemType.Method:
                    return BuildMenuItem(item, services);

                case ItemType.NotAnItemType:
                    // Entries with no real item type become editable text rows when OrigmenuID is
                    // zero, and StringItemViewModel rows otherwise.
                    if (DeviceExplorerViewModel.Instance.OrigmenuID == 0)
                    {
                       return BuildEditTextItem(item, services);
                    }
                    else
                    {
                        return BuildStringTextItem(item, services);
                    }

                case ItemType.ReservedZeta:
                case ItemType.Command:
                case ItemType.Refresh:
                case ItemType.Unit:
                case ItemType.WaO:
                case ItemType.ItemArray:
                case ItemType.Collection:
                case ItemType.ReservedOne:
                case ItemType.Block:
                case ItemType.Program:
                case ItemType.Record:
                case ItemType.Array:
                case ItemType.VariableList:
                case ItemType.ResponseCodes:
                case ItemType.Domain:
                case ItemType.Member:
                case ItemType.File:
                case ItemType.Chart:
                case ItemType.Graph:
                case ItemType.Axis:
                case ItemType.Waveform:
                case ItemType.Source:
                case ItemType.List:
                case ItemType.Grid:
                case ItemType.Image:
                case ItemType.Blob:
                case ItemType.MaxType:
                case ItemType.FormatObject:
                case ItemType.DeviceDirectory:
                case ItemType.BlockDirectory:
                case ItemType.Parameter:
                case ItemType.ParameterList:
                case ItemType.BlockCharacteristic:
                case ItemType.CriticalItem:

                    throw new Exception("Unsupported ItemType: " + item.ItemType + " in CreateMenuItem");

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Enum and Index styles become pickers, and Bit and BitEnum get their own view models. Var
        /// and ConstString go on to BuildEditTextItem, where the field format rather than the style
        /// decides the class.
        /// </summary>
        private static BaseMenuItemViewModel BuildVariableItem(IMenuItem item, IDeviceExplorerServices services)
        {
            switch (item.Style)
            {
                case DrawingStyles.Bit:
                    return new BitItemViewModel(item, services);

                case DrawingStyles.BitEnum:
                    return new BitEnumItemViewModel(item, services);

                case DrawingStyles.Var:
                case DrawingStyles.ConstString:
                    return BuildEditTextItem(item, services);

                case DrawingStyles.Enum:
                case DrawingStyles.Index:
                    return new PickerItemViewModel(item, services);

                case DrawingStyles.Window:
                case DrawingStyles.Dialog:
                case DrawingStyles.Page:
                case DrawingStyles.Group:
                case DrawingStyles.Menu:
                case DrawingStyles.Table:
                case DrawingStyles.MethodDialog:
                case DrawingStyles.EditDisplay:
                case DrawingStyles.Method:
                case DrawingStyles.Image:
                case DrawingStyles.Scope:
                case DrawingStyles.Separator:
                case DrawingStyles.Newline:
                case DrawingStyles.Tab:
                case DrawingStyles.Grid:
                case DrawingStyles.Template:
                case DrawingStyles.Parent:
                case DrawingStyles.DoNotUse:
                case DrawingStyles.WaO:

                    throw new Exception("Unsupported DrawingStyle: " + item.Style + " in BuildVariable");

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Numeric, string, password and hex formats share EditTextItemViewModel, the four date and
        /// time formats get DateTimeItemViewModel, and any other format throws.
        /// </summary>
        private static BaseMenuItemViewModel BuildEditTextItem(IMenuItem item, IDeviceExplorerServices services)
        {
            switch (item.FormatType)
            {
                case FieldType.String:
                case FieldType.UnsignedInt:
                case FieldType.SignedInt:
                case FieldType.Float:
                case FieldType.Double:
                case FieldType.Password:
                case FieldType.Hex:
                    return new EditTextItemViewModel(item, services);

                case FieldType.DateTime:
                case FieldType.Time:
                case FieldType.Diff:
                case FieldType.Timevalue:
                    return new DateTimeItemViewModel(item, services);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both case groups return StringItemViewModel, so every listed format gives the same
        /// class; only formats outside both groups throw.
        /// </summary>
        private static BaseMenuItemViewModel BuildStringTextItem(IMenuItem item, IDeviceExplorerServices services)
        {
            switch (item.FormatType)
            {
                case FieldType.String:
                case FieldType.UnsignedInt:
                case FieldType.SignedInt:
                case FieldType.Float:
                case FieldType.Double:
                case FieldType.Password:
                case FieldType.Hex:
                    return new StringItemViewModel(item, services);

                case FieldType.DateTime:
                case FieldType.Time:
                case FieldType.Diff:
                case FieldType.Timevalue:
                    return new StringItemViewModel(item, services);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only container and method styles are accepted, and each becomes a ButtonItemViewModel.
        /// Value styles such as Var or Enum throw when the item type is one of the menu kinds.
        /// </summary>
        private static BaseMenuItemViewModel BuildMenuItem(IMenuItem item, IDeviceExplorerServices services)
        {
            switch (item.Style)
            {
                case DrawingStyles.Window:
                case DrawingStyles.Dialog:
                case DrawingStyles.Page:
                case DrawingStyles.Group:
                case DrawingStyles.Menu:
                case DrawingStyles.Table:
                case DrawingStyles.EditDisplay:
                case DrawingStyles.Method:
                    return new ButtonItemViewModel(item, services);

                case DrawingStyles.MethodDialog:
                case DrawingStyles.Var:
                case DrawingStyles.Index:
                case DrawingStyles.Enum:
                case DrawingStyles.BitEnum:
                case DrawingStyles.Bit:
                case DrawingStyles.Image:
                case DrawingStyles.Scope:
                case DrawingStyles.Separator:
                case DrawingStyles.Newline:
                case DrawingStyles.ConstString:
                case DrawingStyles.Tab:
                case DrawingStyles.Grid:
                case DrawingStyles.Template:
                case DrawingStyles.Parent:
                case DrawingStyles.Record:
                case DrawingStyles.DoNotUse:
                case DrawingStyles.WaO:
                   throw new Exception("Unsupported DrawingStyle: " + item.Style + " in BuildMenu");

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Raises a change notification for each property named here, so the view re-reads them
        /// from the item. Subclasses call this base method and then notify their own properties.
        /// The lambda form lets the compiler check each property name.
        /// </summary>
        public virtual void Refresh()
        {
            RaisePropertyChanged(() => LabelText);
            RaisePropertyChanged(() => LabelTextColor);
            RaisePropertyChanged(() => LabelBackgroundColor);
            RaisePropertyChanged(() => ItemTextColor);
            RaisePropertyChanged(() => ItemBackgroundColor);
            RaisePropertyChanged(() => ItemFrameColor);
            RaisePropertyChanged(() => UnitText);
            RaisePropertyChanged(() => UnitTextColor);
            RaisePropertyChanged(() => UnitBackgroundColor);
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => IsReadOnly);
            RaisePropertyChanged(() => Val);
            RaisePropertyChanged(() => Value);


            // For the item with internal id 16527, and only when DD contains "6de6", the current
            // menu is reloaded through UpdateMenu. Because the Val and Value setters call Refresh,
            // every write to that item triggers this reload.
            if (InternalId == 16527 && DeviceExplorerViewModel.Instance.DD.Contains("6de6"))
                DeviceExplorerViewModel.Instance.UpdateMenu(DeviceExplorerViewModel.Instance.CurrentMenu.Id);
        }

        /// <summary>
        /// These are hooks with empty bodies; subclasses override the ones their edit flow needs.
        /// </summary>
        public virtual void PreEdit()
        {
        }

        public virtual void PostEdit(uint value)
        {
        }

        public virtual void PostEdit(string value)
        {
        }

        /// <summary>
        /// Returns ret unchanged so callers can compare it with zero. ActionFailed and NotFound
        /// show an alert only when showError is true, ActionGood is silent, and any other code,
        /// including OutOfRange and MemFail, throws.
        /// </summary>
        public int CheckPreEdit(int ret, bool showError = true)
        {
            switch (ret)
            {
                case ActionFailed:
                    if (showError)
                        UserDialogs.Instance.Alert(TextResources.TextResource.PreEdit_FailedErrorID,
                            TextResources.TextResource.PreEditID);
                    return ret;
                case NotFound:
                    if (showError)
                        UserDialogs.Instance.Alert(TextResources.TextResource.PreEdit_NotFoundErrorID,
                            TextResources.TextResource.PreEditID);
                    return ret;
                case ActionGood:
                    return ret;
                default:
                    throw new Exception("Unknow PreEdit return: " + ret);
            }
        }

        /// <summary>
        /// Accepts the wider set of post-edit codes: OutOfRange always alerts even when showError
        /// is false, and MemFail returns with no alert. As in CheckPreEdit, the code is returned
        /// unchanged and an unlisted value throws.
        /// </summary>
        public int CheckPostEdit(int ret, bool showError = true)
        {
            switch (ret)
            {
                case ActionFailed:
                    if (showError)
                        UserDialogs.Instance.Alert(TextResources.TextResource.PostEdit_FailedErrorID,
                            TextResources.TextResource.PostEditID);
                    return ret;
                case NotFound:
                    if (showError)
                        UserDialogs.Instance.Alert(TextResources.TextResource.PostEdit_NotFoundID,
                            TextResources.TextResource.PostEditID);
                    return ret;
                case ActionGood:
                    return ret;
                case OutOfRange:
                    UserDialogs.Instance.Alert("Value out of Range",
                        TextResources.TextResource.PostEditID);
                    return ret;
                case MemFail:
                    return ret;
                default:
                   throw new Exception("Unknow PostEdit return: " + ret);
            }
        }

        /// <summary>
        /// The help page's inputs are static fields on ItemHelpViewModel, so they are assigned
        /// before SetDetailPage switches pages. ReturnTo records the page that was selected when
        /// help was opened.
        /// </summary>
        private void ShowHelp()
        {
            ItemHelpViewModel.label = LabelText;
            ItemHelpViewModel.description = _mi.Help;
            ItemHelpViewModel.ReturnTo = Views.HomePage.Instance.SelectedPage;
            Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.ItemHelp);
        }
    }
}
