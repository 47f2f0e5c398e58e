using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using Xamarin.Forms;
using Utils;

namespace DaltaNor.ViewModels
{
	/// <summary>
	/// Enum popup view model.
	/// </summary>
	public class EnumPopupViewModel : ViewModelBase
	{
		#region constructors
		public EnumPopupViewModel()
		{
			OkCommand = new Command(Ok);
			// The static hook means only the most recently built popup receives item changes.
			EnumItemViewModel.ChangeAction = Change;
			MessagingCenter.Subscribe<App>(this, "BackPressed", OnBackPressed);
		}
		#endregion // constructors


		#region properties
		public uint ID { get; set; }
		public string Title { get; set; }
		public uint OriginalValue { get; set; }
		public uint Value { get; set; }
		public ObservableCollection<EnumItemViewModel> Items { get; set; }
		#endregion // properties

		#region commands
		public ICommand OkCommand { get; private set; }
		#endregion

		#region actions
		public Action<uint, uint> OkAction { get; set; }
		public Action CancelAction { get; set; }
		#endregion

		#region grid sizes
		/// <summary>
		/// Height of the header grid.
		/// </summary>
		public GridLength HeaderHeight
		{
			get {
				if (Device.Idiom == TargetIdiom.Phone)
					return new GridLength(0.13, GridUnitType.Star);
				else
					return new GridLength(0.13, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Height of the body grid.
		/// </summary>
		public GridLength BodyHeight
		{
			get {
				if (Device.Idiom == TargetIdiom.Phone)
					return new GridLength(0.69, GridUnitType.Star);
				else
					return new GridLength(0.69, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Height of the footer grid.
		/// </summary>
		public GridLength FooterHeight
		{
			get {
				if (Device.Idiom == TargetIdiom.Phone)
					return new GridLength(0.13, GridUnitType.Star);
				else
					return new GridLength(0.13, GridUnitType.Star);
				
			}
		}
		#endregion // sizes

		#region methods
		/// <summary>
		/// Change the value.
		/// </summary>
		/// <param name="set">If set to <c>true</c> set.</param>
		/// <param name="val">Value.</param>
		private void Change(bool set, uint val)
		{
			// Sets or clears just the mask bits, e.g. Value 0x05 with clear of 0x04 gives 0x01.
			if (set)
				Value |= val;
			else
				Value &= ~val;
		}

		/// <summary>
		/// Handle the ok button.
		/// </summary>
		private void Ok()
		{
			// Unsubscribing and clearing the static hook first stops a later back press or toggle
			// from reaching this closed popup.
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
			EnumItemViewModel.ChangeAction = null;
			// Hands back ID and the accumulated Value; OkAction must be set before the command
			// runs.
			Device.BeginInvokeOnMainThread(() => OkAction(ID, Value));
		}

		/// <summary>
		/// Cancel the popup.
		/// </summary>
		private void Cancel()
		{
			// Same teardown as Ok; Value is not reported, so pending changes are discarded.
			MessagingCenter.Unsubscribe<App>(this, "BackPressed");
			EnumItemViewModel.ChangeAction = null;
			Device.BeginInvokeOnMainThread(CancelAction);
		}

		/// <summary>
		/// Handles the back button message.
		/// </summary>
		/// <param name="sender"></param>
		void OnBackPressed(App sender)
		{
			// The hardware back button counts as cancel.
			Cancel();
		}
		#endregion // methods
	}
}
