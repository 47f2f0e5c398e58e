/*
 * Code-behind for a cell whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace DaltaNor.Views.Cells
{
    public partial class ButtonItemCell
	{
		public ButtonItemCell ()
		{
			InitializeComponent ();
		}
	}
}
