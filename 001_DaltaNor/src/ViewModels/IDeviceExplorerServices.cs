using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaltaNor.FFcppEngine;

namespace DaltaNor.ViewModels
{
    /// <summary>
    /// What a menu row needs from the page that shows it: the live menu for edits, navigation into
    /// sub-menus, edit displays, WAO menus and methods, and the picker and bit-enum popups.
    /// </summary>
    public interface IDeviceExplorerServices
    {
        IScreenMenu CurrentMenu { get; }
        void ExecuteNewMenu(uint id);
        bool ExecuteWaoMenu(uint id);
        void ExecuteMethod(uint id);
        void ExecuteEditDisplay(uint id);
        void DisplayPicker(List<string> items, uint index, string title, uint id);
        void DisplayBitEnum(ObservableCollection<EnumItemViewModel> items, uint value, string title, uint id);
    }
}
