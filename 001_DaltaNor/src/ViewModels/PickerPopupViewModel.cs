/*
 * Backs a popup picker over a list of strings that reports the chosen index, or a cancel, through
 * callbacks. The constructor subscribes to the app's BackPressed message so that a back press
 * cancels. Choosing an item runs OkAction with ID and the index on the main thread, and cancelling
 * runs CancelAction there; both paths unsubscribe first. OkAction and CancelAction must be set
 * before the user can act, since both are invoked without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using GalaSoft.MvvmLight;

namespace DaltaNor.ViewModels
{
    public class PickerPopupViewModel : ViewModelBase
    {
        private bool _pickerInitDone = false;
        public List<string> Items { get; set; } = new List<string>();
        public PickerPopupViewModel()
        {
            CancelCommand = new Command(Cancel);
            //Use a messanger so we can get the hardware backpress from Device Android.
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Cancel());
        }
        public uint ID { get; set; }
        public uint OriginalValue { get; set; }
        public string Title { get; set; }
        public uint Index { get; set; }
        public ICommand CancelCommand { get; private set; }
        public Action<uint, uint> OkAction { get; set; }
        public Action CancelAction { get; set; }

        /// <summary>
        /// Header, body and footer take 0.13, 0.69 and 0.13 star shares on every idiom.
        /// </summary>
        public GridLength HeaderHeight
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.13, GridUnitType.Star) : new GridLength(0.13, GridUnitType.Star);
            }
        }
        public GridLength BodyHeight
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.69, GridUnitType.Star) : new GridLength(0.69, GridUnitType.Star);
            }
        }
        public GridLength FooterHeight
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.13, GridUnitType.Star) : new GridLength(0.13, GridUnitType.Star);
            }
        }

        public string Item
        {
            get
            {
                return Items[(int)Index];
            }
            set
            {
                // Index is updated on every set, including the initial one, so Item reads back the
                // picker's starting choice even though no callback fires.
                Index = (uint)Items.IndexOf(value);
                // I Do not know other way to detect the Picker Initialization, this will not invoke action at the Picker Initialization.
                if (_pickerInitDone)
                {
                    MessagingCenter.Unsubscribe<App>(this, "BackPressed");
                    Device.BeginInvokeOnMainThread(()=> OkAction.Invoke(ID, Index));
                }
                else
                {
                    _pickerInitDone = true;
                }
            }
        }

        private void Cancel()
        {
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            // As on the OK path, the callback is posted to the main thread rather than run on the
            // calling one.
            Device.BeginInvokeOnMainThread(CancelAction);
        }
    }
}
