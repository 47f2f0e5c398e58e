using System.Threading.Tasks;
using DaltaNor.ViewModels;
using Xamarin.Forms;

namespace DaltaNor.Views.Cells
{
    public partial class EditTextItemCell
    {
        /// <summary>
        /// Null means no edit is in progress. Non-null holds the text restored after a rejected
        /// edit.
        /// </summary>
        private string _originalValue;

        public EditTextItemCell ()
		{
			InitializeComponent ();
        }
		
        private void OnFocused (object sender, FocusEventArgs e)
        {
            if (_originalValue != null)
                return;

            var vm = BindingContext as EditTextItemViewModel;
            var entry = sender as Entry;

            if (vm == null || entry == null)
                throw new System.Exception("Invalid Context or Entry in EditTextItemCell");

            if (vm.VmDeviceExploerServices.CurrentMenu != null)
            {
				// A nonzero WaoId runs that menu instead. When it returns true the inline edit is
				// skipped and _originalValue stays null, so the later unfocus does nothing.
				if (vm.WaoId != 0)
				{
					var ret = vm.VmDeviceExploerServices.ExecuteWaoMenu (vm.WaoId);

					if (ret) // true is OK
						return;
				}

                EditTextPreEdit(vm);
                // A failed pre-edit check stores an empty string, which still marks the edit as
                // open.
                _originalValue = vm.CheckPreEdit(0,true) == 0 ? entry.Text : string.Empty;
				entry.Focus();
            }
            else
                _originalValue = entry.Text ?? string.Empty;
        }

        private void OnUnfocused (object sender, FocusEventArgs e)
        {
            if (_originalValue == null)
                return;

            var vm = BindingContext as EditTextItemViewModel;
            var entry = sender as Entry;

            if (vm == null || entry == null)
                throw new System.Exception("Invalid Context or Entry in EditTextItemCell");

            if (vm.VmDeviceExploerServices.CurrentMenu == null)
            {
                vm.Value = entry.Text;
                _originalValue = null;
            }
            else
            {
                if (_originalValue == entry.Text) return;
                EditTextPostEdit (vm, entry);
                if (vm.CheckPostEdit(0,true) != 0)
                    entry.Text = _originalValue;
                _originalValue = null;
            }
        }

        private void EditTextPreEdit (EditTextItemViewModel vm)
        {
            Task.Run (()=> vm.VmDeviceExploerServices.CurrentMenu.PreEdit(vm.ExternalId));
        }
        private void EditTextPostEdit(EditTextItemViewModel vm, Entry entry)
        {
            // Fire-and-forget, so the device result is not read here.
            Task.Run(() => vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, entry.Text, entry.Text.Length));
        }
    }
}
