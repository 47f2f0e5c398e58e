/*
 * Models one bit of a menu item's numeric value as a toggleable row; its current and last-saved
 * states come from masking the item value and the saved value with that bit, and each editable
 * toggle reports (set, bit) through the shared static ChangeAction, which must be assigned before
 * a toggle runs.
 */
using System;
using DaltaNor.FFcppEngine;
using DaltaNor.Style;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using Utils;
using System.Windows.Input;

namespace DaltaNor.ViewModels
{
	/// <summary>
	/// Enum item view model.
	/// </summary>
	public class EnumItemViewModel : ViewModelBase
	{
		private bool _on;
		private readonly uint _val;
		private readonly bool _lastSavedState;
		private readonly bool _readOnly;

		#region constructors
		public EnumItemViewModel(IMenuItem mi, IEnumTrilogy et, uint lastSavedValue)
		{
			Label = et.Description;
			Help = et.Help;
			_val = et.Value;
			_readOnly = mi.IsReadOnly;
			// A bit test; for example, item value 6 with entry value 4 gives 6 & 4 = 4, so the row
			// starts on.
			_on = (mi.Val & et.Value) != 0;
			_lastSavedState = (lastSavedValue & et.Value) != 0;

			HelpCommand = new Command(ShowHelp);
		}
		#endregion // constructors

		#region properties
		public bool Enabled
		{
			get { return !_readOnly; }
		}

		public bool On
		{
			get { return _on; }
			// Read-only rows keep the old state, but still raise On so a bound switch flips back.
			set {
				if (!_readOnly) {
					_on = value;
					RaisePropertyChanged(() => On);
					RaisePropertyChanged(() => LabelColor);
					Device.BeginInvokeOnMainThread(() => ChangeAction(value, _val));
				} else
					RaisePropertyChanged(() => On);
			}
		}

		public string Label { get; set; }
		public Color LabelColor
		{
			get {
				if (_readOnly)
					return ColorResources.ReadonlyText;
				// Colours the label as changed only when the current state differs from the last
				// saved one.
				return (_on != _lastSavedState) ? ColorResources.EnumHasChangedText : ColorResources.EnumEditableText; 
			}
		}

		public string Help { get; set; }
		#endregion // properties

		#region statuc properties
		/// <summary>
		/// This set from the popup view model.
		/// </summary>
		public static Action<bool, uint> ChangeAction { get; set; }
		#endregion

		public ICommand HelpCommand { get; private set; }
		private void ShowHelp()
		{
			// Label and help go out as one message, joined by "|".
			MessagingCenter.Send<Application>(Application.Current, Label + "|" + Help);
		}
	}
}
