/*
 * Code-behind that only loads the cell's XAML layout.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Cells
{
    public partial class PickerItemCell : ViewCell
    {
        public PickerItemCell()
        {
            InitializeComponent();
        }
    }
}
