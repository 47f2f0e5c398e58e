/*
 * Backs the help page for a menu item, showing a label and description held in static fields
 * shared by every instance and set outside this class. Active re-raises both properties and
 * subscribes to the app's BackPressed message. Return, reached from the command or that message,
 * unsubscribes and asks HomePage to show the page stored in ReturnTo.
 */
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class ItemHelpViewModel : BaseMenuPageViewModel
    {
        public static string label;
        public static string description;

        public ItemHelpViewModel()
        {
            ReturnCommand = new Command(Return);
        }
        public string Label
        {
            get { return label; }
        }
        public string Description
        {
            get { return description; }
        }
        public static HomePage.MenuPages ReturnTo { get; set; }

        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.78, GridUnitType.Star);
            }
        }
        public ICommand ReturnCommand { get; private set; }


        public override void Active()
        {
            RaisePropertyChanged(() => Label);
            RaisePropertyChanged(() => Description);
            // Add the backpress from main page of device Droid
            MessagingCenter.Subscribe<App>(this, "BackPressed", sender => Return());
        }

        private void Return()
        {
            // Unsubscribing first stops a later back press from calling Return again once this
            // page has been left.
            MessagingCenter.Unsubscribe<App>(this, "BackPressed");
            HomePage.Instance.SetDetailPage(ReturnTo);
        }
    }
}
