/*
 * Edits a date and time field in a list cell, either offline through the view model's Value or
 * live through the device menu. Focus opens an edit by saving the entry's text in _originalValue,
 * after a device pre-edit check when a menu is active, and unfocus closes it by clearing that
 * field. On unfocus with a menu, changed text is split by field type into a packed date code and a
 * time string. These go to PostEdit on a worker thread, and a nonzero answer or a parse failure
 * puts earlier text back. Whether _originalValue is null is what pairs each unfocus with its
 * focus.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DaltaNor.ViewModels;
using Xamarin.Forms;

namespace DaltaNor.Views.Cells
{
	public partial class DateTimeItemCell
	{
		/// <summary>
		/// Null while no edit is open. Otherwise it holds the text the entry had when the edit
		/// began, or an empty string when the pre-edit check refused it, and OnUnfocused compares
		/// against it and may restore it.
		/// </summary>
		private string _originalValue;

		public DateTimeItemCell ()
		{
			InitializeComponent ();
		}
		private void OnFocused (object sender, FocusEventArgs e)
		{
			// A second Focused event during an open edit keeps the text saved at its start.
			if (_originalValue != null)
				return;

			var vm = BindingContext as DateTimeItemViewModel;
			var entry = sender as Entry;

			// A binding context other than a DateTimeItemViewModel, or a sender that is not an
			// Entry, is treated as a setup error and throws.
			if (vm == null || entry == null)
				throw new System.Exception("Invalid Context or Entry in DateTimeItemViewModel");

			if (vm.VmDeviceExploerServices.CurrentMenu != null)
			{
				// CheckPreEdit receives the device's PreEdit answer. A result of 0 saves the
				// current text as the original; any other value saves an empty string, so the edit
				// still counts as open and any later non-empty text is posted on unfocus.
				_originalValue = vm.CheckPreEdit(EditDateTimePreEdit(vm),true) == 0 ? entry.Text : string.Empty;
				entry.Focus();
			}
			else
				_originalValue = entry.Text ?? string.Empty;
		}

		/// <summary>
		/// The event handler returns to the UI before the device answers. _originalValue stays set
		/// until the awaited call completes, so a Focused event in between is ignored by OnFocused.
		/// </summary>
		private async void OnUnfocused (object sender, FocusEventArgs e)
		{
			// Nothing to close when OnFocused opened no edit.
			if (_originalValue == null)
				return;

			var vm = BindingContext as DateTimeItemViewModel;
			var entry = sender as Entry;

			if (vm == null || entry == null)
				throw new System.Exception("Invalid Context or Entry in DateTimeItemViewModel");

			// Offline mode stores the text straight into the view model without parsing it.
			if (vm.VmDeviceExploerServices.CurrentMenu == null)
			{
				vm.Value = entry.Text;
				_originalValue = null;
			}
			else
			{
				// Unchanged text sends nothing to the device, and the edit is closed for the next focus.
				if (_originalValue == entry.Text)
				{
					_originalValue = null;
					return;
				}
				// The check below waits for the device's answer. A date part that is no number in its
				// range, or text that lacks a separator, is refused with an alert, as the device would.
				try
				{
					await EditDateTimePostEdit (vm, entry);
				}
				catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentOutOfRangeException)
				{
					UserDialogs.Instance.Alert ("Improper format", "Error");
					// After a parse exception the entry shows the view model's EditText, and the
					// post-edit check below still runs.
					entry.Text = vm.EditText;
				}
				// The post-edit check is given 0 rather than the PostEdit answer; a nonzero result
				// replaces whatever the entry shows with the text saved on focus.
				if (vm.CheckPostEdit(0,true) != 0)
					entry.Text =_originalValue;
				_originalValue = null;
			}
		}
		/// <summary>
		/// Asks the active device menu whether this field may be edited; OnFocused passes the
		/// answer through CheckPreEdit.
		/// </summary>
		private int EditDateTimePreEdit (DateTimeItemViewModel vm)
		{
			return vm.VmDeviceExploerServices.CurrentMenu.PreEdit (vm.ExternalId);
		}
		/// <summary>
		/// DateTime text is "M/D/Y DDD time", Time and Timevalue text is "M/D/Y time", and Diff
		/// text is a number, one skipped word, then the time. Malformed text shows an alert and
		/// restores vm.EditText; a part that cannot be read throws, and the caller reports it.
		/// </summary>
		private async Task EditDateTimePostEdit (DateTimeItemViewModel vm, Entry entry)
		{
			// Each field type has its own block. A FormatType equals at most one of them, so only
			// one parse runs, and a type matching none sends nothing to the device.
			if (vm.MenuItem.FormatType == FFcppEngine.FieldType.DateTime) // Start Date / Time
			{
				// The first space ends the date and the second space ends the weekday.
				var iSpace = entry.Text.IndexOf (' ');
				if (iSpace == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the space character after the date", "Error");
					entry.Text = vm.EditText;
					return;
				}
				var strDate = entry.Text.Substring (0, iSpace);

				var iSpace2 = entry.Text.IndexOf (' ', iSpace + 1);
				if (iSpace2 == -1)
				{
					UserDialogs.Instance.Alert ("Could not find the space character after the day of the week", "Error");
					entry.Text = vm.EditText;
					return;
				}
				// Exactly three characters after the first space are taken as the weekday,
				// whatever stands before the second space; if fewer than three remain, Substring
				// throws ArgumentOutOfRangeException.
				var strDayOfWeek = entry.Text.Substring (iSpace + 1, 3);

				var strTime = entry.Text.Substring (iSpace2 + 1);

				var i = strDate.IndexOf ('/');
				if (i == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the / character after the month", "Error");
					entry.Text = vm.EditText;
					return;
				}
				var uiDateCode = 0u;
				// Month goes in bits 24 and up, day in bits 16 and up, the third part in the low
				// 16 bits and the weekday in bits 28-30 below. For 3/15/24 FRI the code is
				// 0x03000000 + 0x000F0000 + 0x0018 + 0x60000000 = 0x630F0018.
				uiDateCode = ((uint)Convert.ToUInt16 (strDate.Substring (0, i)) << 24);

				var i2 = strDate.IndexOf ('/', i + 1);
				if (i2 == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the / character after the day", "Error");
					entry.Text = vm.EditText;
					return;
				}
				// The day is the text between the two slashes; for 3/15/24, i is 1, i2 is 4 and
				// len2 is 2.
				var len2 = i2 - (i + 1);
				uiDateCode += ((uint)Convert.ToUInt16 (strDate.Substring (i + 1, len2)) << 16);

				// Everything after the second slash is the third part, so a third slash makes it
				// non-numeric and Convert.ToUInt16 throws.
				uiDateCode += Convert.ToUInt16 (strDate.Substring (i2 + 1));

				var dayOfWeek = 0u;
				// Upper-casing makes the weekday match case-insensitive.
				strDayOfWeek = strDayOfWeek.ToUpper ();
				// SUN to SAT map to the values 1 to 7 in bits 28-30: 1 << 29 is 2 << 28, 1 << 30
				// is 4 << 28 and 3 << 29 is 6 << 28.
				switch (strDayOfWeek) 
				{
				case "SUN":
					dayOfWeek = 1 << 28;
					break;
				case "MON":
					dayOfWeek = 1 << 29;
					break;
				case "TUE":
					dayOfWeek = 3 << 28;
					break;
				case "WED":
					dayOfWeek = 1 << 30;
					break;
				case "THU":
					dayOfWeek = 5 << 28;
					break;
				case "FRI":
					dayOfWeek = 3 << 29;
					break;
				case "SAT":
					dayOfWeek = 7 << 28;
					break;
				default:
					UserDialogs.Instance.Alert ("Invalid day of the week abreviation", "Error");
					entry.Text = vm.EditText;
					return;
				}
				uiDateCode += dayOfWeek;

				// The device call runs on a worker thread so the UI is not held while it answers.
				// It receives the time string, its length and the packed code.
				var ret = await Task.Run (()=> vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, strTime, strTime.Length, uiDateCode));
				// Answers from 100 to 699 choose an alert by their hundreds; an answer of 250, for
				// example, shows "Too Many Delimiters".
				if (ret > 99 && ret < 200)
					UserDialogs.Instance.Alert ("Invalid Delimiter, only /, :, or . can be used", "Error");
				if (ret > 199 && ret < 300)
					UserDialogs.Instance.Alert ("Too Many Delimiters", "Error");
				if (ret > 299 && ret < 400)
					UserDialogs.Instance.Alert ("Improper format", "Error");
				if (ret > 399 && ret < 500)
					UserDialogs.Instance.Alert ("non-numeric", "Error");
				if (ret > 499 && ret < 600)
					UserDialogs.Instance.Alert ("illegal decimal length", "Error");
				if (ret > 599 && ret < 700)
					UserDialogs.Instance.Alert ("not a legal number of 1/32 mS", "Error");
				// Any nonzero answer puts back EditText, including one outside those ranges that
				// shows no alert.
				if (ret != 0)
					entry.Text = vm.EditText;
			}

			// Same as the DateTime block without the weekday: the time is all text after the first
			// space and bits 28-30 stay clear, so "3/15/24 10:30" gives 0x030F0018 and time
			// "10:30".
			if (vm.MenuItem.FormatType == FFcppEngine.FieldType.Time) 
			{
				var iSpace = entry.Text.IndexOf (' ');
				if (iSpace == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the space character after the date", "Error");
					entry.Text = vm.EditText;
					return;
				}
				var strDate = entry.Text.Substring (0, iSpace);
				var strTime = entry.Text.Substring (iSpace + 1);

				var i = strDate.IndexOf ('/');
				if (i == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the / character after the month", "Error");
					entry.Text = vm.EditText;
					return;
				}
				var uiDateCode = 0u;
				uiDateCode = ((uint)Convert.ToUInt16 (strDate.Substring (0, i)) << 24);

				var i2 = strDate.IndexOf ('/', i + 1);
				if (i2 == -1) 
				{
					UserDialogs.Instance.Alert ("Could not find the / character after the day", "Error");
					entry.Text = vm.EditText;
					return;
				}
				var len2 = i2 - (i + 1);
				uiDateCode += ((uint)Convert.ToUInt16 (strDate.Substring (i + 1, len2)) << 16);

				uiDateCode += Convert.ToUInt16 (strDate.Substring (i2 + 1));

				// Answers are handled exactly as in the DateTime block.
				var ret = await Task.Run (()=> vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, strTime, strTime.Length, uiDateCode));
				if (ret > 99 && ret < 200)
					UserDialogs.Instance.Alert ("Invalid Delimiter, only /, :, or . can be used", "Error");
				if (ret > 199 && ret < 300)
					UserDialogs.Instance.Alert ("Too Many Delimiters", "Error");
				if (ret > 299 && ret < 400)
					UserDialogs.Instance.Alert ("Improper format", "Error");
				if (ret > 399 && ret < 500)
					UserDialogs.Instance.Alert ("non-numeric", "Error");
				if (ret > 499 && ret < 600)
					UserDialogs.Instance.Alert ("illegal decimal length", "Error");
				if (ret > 599 && ret < 700)
					UserDialogs.Instance.Alert ("not a legal number of 1/32 mS", "Error");
				if (ret != 0)
					entry.Text = vm.EditText;
			}

			// Diff text gets no separator checks. A missing first space makes Substring(0, -1)
			// throw ArgumentOutOfRangeException, which OnUnfocused reports, and a missing second
			// space leaves the whole text as the time.
			if (vm.MenuItem.FormatType == FFcppEngine.FieldType.Diff) 
			{
				var iSpace = entry.Text.IndexOf (' ');
				var strDate = entry.Text.Substring (0, iSpace);
				var iSpace2 = entry.Text.IndexOf (' ', iSpace + 1);
				var strTime = entry.Text.Substring (iSpace2 + 1);
				// The first word is passed as the number itself, not a packed date; for "5 x
				// 01:00" the code is 5 and the time is "01:00".
				var uiDateCode = Convert.ToUInt16 (strDate);

				var ret = await Task.Run (()=> vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, strTime, strTime.Length, uiDateCode));
				if (ret > 99 && ret < 200)
					UserDialogs.Instance.Alert ("Invalid Delimiter, only /, :, or . can be used", "Error");
				if (ret > 199 && ret < 300)
					UserDialogs.Instance.Alert ("Too Many Delimiters", "Error");
				if (ret > 299 && ret < 400)
					UserDialogs.Instance.Alert ("Improper format", "Error");
				if (ret > 399 && ret < 500)
					UserDialogs.Instance.Alert ("non-numeric", "Error");
				if (ret > 499 && ret < 600)
					UserDialogs.Instance.Alert ("illegal decimal length", "Error");
				if (ret > 599 && ret < 700)
					UserDialogs.Instance.Alert ("not a legal number of 1/32 mS", "Error");
				if (ret != 0)
					entry.Text = vm.EditText;
			}

			// Parses like the Time block but without the separator alerts. A missing space or
			// slash gives a negative Substring length, and the resulting
			// ArgumentOutOfRangeException becomes the caller's format alert.
			if (vm.MenuItem.FormatType == FFcppEngine.FieldType.Timevalue) 
			{
				var iSpace = entry.Text.IndexOf (' ');
				var strDate = entry.Text.Substring (0, iSpace);
				var strTime = entry.Text.Substring (iSpace + 1);

				// iSpace is reused here for the position of the first slash in the date.
				iSpace = strDate.IndexOf ('/');
				var uiDateCode = 0u;
				uiDateCode = ((uint)Convert.ToUInt16 (strDate.Substring (0, iSpace)) << 24);

				var i2 = strDate.IndexOf ('/', iSpace + 1);
				var len2 = i2 - (iSpace + 1);
				uiDateCode += ((uint)Convert.ToUInt16 (strDate.Substring (iSpace + 1, len2)) << 16);

				uiDateCode += Convert.ToUInt16 (strDate.Substring (i2 + 1));

				var ret = await Task.Run (()=> vm.VmDeviceExploerServices.CurrentMenu.PostEdit(vm.ExternalId, strTime, strTime.Length, uiDateCode));
				if (ret > 99 && ret < 200)
					UserDialogs.Instance.Alert ("Invalid Delimiter, only /, :, or . can be used", "Error");
				if (ret > 199 && ret < 300)
					UserDialogs.Instance.Alert ("Too Many Delimiters", "Error");
				if (ret > 299 && ret < 400)
					UserDialogs.Instance.Alert ("Improper format", "Error");
				if (ret > 399 && ret < 500)
					UserDialogs.Instance.Alert ("non-numeric", "Error");
				if (ret > 499 && ret < 600)
					UserDialogs.Instance.Alert ("illegal decimal length", "Error");
				if (ret > 599 && ret < 700)
					UserDialogs.Instance.Alert ("not a legal number of 1/32 mS", "Error");
				if (ret != 0)
					entry.Text = vm.EditText;
			}
		}
	}
}
