/*
 * Edits a plain text field in a list cell, storing the text in the view model when no device menu
 * is active and sending it to the device menu otherwise. OnFocused opens an edit by saving the
 * entry's text in _originalValue after a pre-edit check. OnUnfocused posts changed text, restores
 * the saved text when the post-edit check is nonzero, and clears the field.
 */
using DaltaNor.ViewModels;
using Xamarin.Forms;

namespace DaltaNor.Views.Cells
{
    public partial class EditTextItemCell
    {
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
				// A field with a nonzero WaoId first runs that menu. A true result returns without
				// saving the text, so no edit opens and the next unfocus does nothing.
				if (vm.WaoId != 0)
				{
					var ret = vm.VmDeviceExploerServices.ExecuteWaoMenu (vm.WaoId);

					if (ret) // true is OK
						return;
				}

                // As in the date cell, a pre-edit check of 0 saves the current text and any other
                // value saves an empty string.
                _originalValue = vm.CheckPreEdit(EditTextPreEdit(vm),true) == 0 ? entry.Text : string.Empty;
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
                if (_originalValue == entry.Text)
                {
                    // Unchanged text sends nothing, and the edit is closed for the next focus.
                    _originalValue = null;
                    return;
                }
                // Here the PostEdit answer itself goes to CheckPostEdit, and the device call runs
                // synchronously inside the handler rather than on a worker thread.
                if (vm.CheckPostEdit(EditTextPostEdit(vm, entry),true) != 0)
                    entry.Text = _originalValue;
                _originalValue = null;
            }
        }

        private int EditTextPreEdit (EditTextItemViewModel vm)
        {
            return vm.VmDeviceExploerServices.CurrentMenu.PreEdit(vm.ExternalId);
        }
        private int EditTextPostEdit(EditTextItemViewModel vm, Entry entry)
        {
            // The device's answer decides whether the entry keeps the new text.
            return vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, entry.Text, entry.Text.Length);
        }
    }
}
