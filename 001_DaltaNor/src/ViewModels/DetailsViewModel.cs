/*
 * Backs a page for editing one device's Address and Tag. Other code fills the properties and
 * oldAddress. Active then announces them to the bindings and listens for the app's back press.
 * Saving passes the edited values and oldAddress to the live list view model, and Return then
 * unsubscribes and navigates to the live list.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.DependencyObjects;
using DaltaNor.Views;
using GalaSoft.MvvmLight;
using Version.Plugin;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
  public class DetailsViewModel : BaseMenuPageViewModel
  {
    /// <summary>
    /// Set to the most recently constructed instance.
    /// </summary>
    public static DetailsViewModel Instance;
    public byte oldAddress;

    public DetailsViewModel()
    {
      Instance = this;

      #region Commands

      SaveCommand = new Command(SaveSettings);
      BackCommand = new Command(Return);

      #endregion
    }

    public string Address { get; set; } = string.Empty;
    public string Tag { get; set; } = string.Empty;
    public string DeviceID { get; set; } = string.Empty;

    public override GridLength MainBodyHeight
    {
      get { return new GridLength(.8, GridUnitType.Star); }
    }
    /// <summary>
    /// The six column widths are star proportions. On a tablet they sum to .05+.3+.01+.58+.01+.05 =
    /// 1.0; on other idioms they sum to .03+.27+.0005+.649+.0005+.03 = 0.98. The wide fourth column
    /// therefore takes 58% of the row on a tablet and about 66% elsewhere.
    /// </summary>
    public GridLength Width1 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.05, GridUnitType.Star)
                              : new GridLength(.03, GridUnitType.Star);
    public GridLength Width2 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.3, GridUnitType.Star)
                              : new GridLength(.27, GridUnitType.Star);
    public GridLength Width3 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.01, GridUnitType.Star)
                              : new GridLength(.0005, GridUnitType.Star);
    public GridLength Width4 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.58, GridUnitType.Star)
                              : new GridLength(.649, GridUnitType.Star);
    public GridLength Width5 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.01, GridUnitType.Star)
                              : new GridLength(.0005, GridUnitType.Star);
    public GridLength Width6 => Device.Idiom == TargetIdiom.Tablet
                              ? new GridLength(.05, GridUnitType.Star)
                              : new GridLength(.03, GridUnitType.Star);

    #region ICommands

    public ICommand SaveCommand { get; private set; }
    public ICommand BackCommand { get; private set; }

    #endregion

    public override void Active()
    {
      MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Return());

      // These properties raise no change notice in their setters, so values set before the page
      // shows reach the view only through these calls.
      RaisePropertyChanged(() => Address);
      RaisePropertyChanged(() => Tag);
      RaisePropertyChanged(() => DeviceID);
    }

    private void Return()
    {
      MessagingCenter.Unsubscribe<App>(this, "BackPressed");

      HomePage.Instance.SetDetailPage(HomePage.MenuPages.LiveList);
    }

    private void SaveSettings()
    {
      // An empty Address blocks the save and keeps the page open; Tag may be empty.
      if (Address == "")
      {
        UserDialogs.Instance.Alert("Please enter address", "Details");
        return;
      }

      // The list is cleared before the device is updated, and only then does Return go back to the
      // live list page.
      LiveListViewModel.Instance.ListClear();

      LiveListViewModel.Instance.UpdateDevice(Address, Tag, oldAddress);

      Return();
    }
  }
}
