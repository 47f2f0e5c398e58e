using DaltaNor.ViewModels;
using DaltaNor.Views.Cells;
using Xamarin.Forms;

namespace DaltaNor.Views.Controls
{
    /// <summary>
    /// Picks the cell for a DD menu row by the row's view model type; Bit and BitEnum rows share the button cell.
    /// </summary>
    public class MenuItemTemplateSelector : DataTemplateSelector
    {
        private static readonly DataTemplate ButtonTemplate = new DataTemplate(typeof(ButtonItemCell));
        private static readonly DataTemplate EditTextTemplate = new DataTemplate(typeof(EditTextItemCell));
        private static readonly DataTemplate DateTimeTemplate = new DataTemplate(typeof(DateTimeItemCell));
        private static readonly DataTemplate PickerTemplate = new DataTemplate(typeof(PickerItemCell));
        private static readonly DataTemplate StringTemplate = new DataTemplate(typeof(StringItemCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is EditTextItemViewModel) return EditTextTemplate;
            if (item is DateTimeItemViewModel) return DateTimeTemplate;
            if (item is PickerItemViewModel) return PickerTemplate;
            if (item is StringItemViewModel) return StringTemplate;
            return ButtonTemplate;
        }
    }
}
