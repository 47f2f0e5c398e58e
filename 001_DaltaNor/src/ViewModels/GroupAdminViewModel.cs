/*
 * Backs an admin page for one user in a group, with commands to toggle the user's login state,
 * remove the user, or accept a pending user. Each command makes a native service call run off the
 * UI thread. Other code fills the user and group properties and the _state and _pending fields.
 * Active loads the license ID, password and email from stored settings and refreshes the bindings.
 * Each command shows the server's reply or a success message in an alert, and successful removals
 * go back to the user list through Return, which also drops the back-press subscription made in
 * Active.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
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
  public class GroupAdminViewModel : BaseMenuPageViewModel
  {
    /// <summary>
    /// Set to the most recently constructed instance.
    /// </summary>
    public static GroupAdminViewModel Instance;
    /// <summary>
    /// Current login state of the user, read by State; true makes the button offer Disable.
    /// </summary>
    public bool _state;
    /// <summary>
    /// True while the user awaits acceptance; it shows the pending controls and makes DeleteUser
    /// reject the user rather than delete them.
    /// </summary>
    public bool _pending;

    public GroupAdminViewModel()
    {
      Instance = this;

      #region Commands

      StateCommand = new Command(StateChange);
      DeleteCommand = new Command(DeleteUser);
      AcceptCommand = new Command(AcceptUser);
      BackCommand = new Command(Return);

      #endregion

    }

    public string Email { get; set; } = string.Empty;
    public string LicensePW { get; set; } = string.Empty;
    public string UserID { get; set; } = string.Empty;
    public string UserEmail { get; set; } = string.Empty;
    public string GroupID { get; set; } = string.Empty;
    public string GroupName { get; set; } = string.Empty;
    public string LicenseID { get; set; } = string.Empty;
    /// <summary>
    /// Names the action the button will take, the opposite of the current state.
    /// </summary>
    public string State => _state ? "Disable" : "Enable";
    public string Status { get; set; } = string.Empty;

    public bool IsPendingVisible => _pending;
    public override GridLength MainBodyHeight
    {
      get { return new GridLength(.8, GridUnitType.Star); }
    }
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

    public ICommand BackCommand { get; private set; }
    public ICommand StateCommand { get; private set; }
    public ICommand DeleteCommand { get; private set; }
    public ICommand AcceptCommand { get; private set; }

    #endregion

    public override void Active()
    {
      MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => Return());

      // Each setting is read only if stored, so a missing key leaves the current value, which
      // starts empty.
      if (Settings.Current.Contains("LicenseID")) LicenseID = Settings.Current.Get<string>("LicenseID", null);
      if (Settings.Current.Contains("Password")) LicensePW = Settings.Current.Get<string>("Password", null);
      if (Settings.Current.Contains("UserEmail")) Email = Settings.Current.Get<string>("UserEmail", null);

      Email = Email.Trim();

      // _state, _pending and Status can be set without notice, so these calls bring their current
      // values to the view.
      RaisePropertyChanged(() => IsPendingVisible);
      RaisePropertyChanged(() => State);
      RaisePropertyChanged(() => Status);
    }

    private void Return()
    {
      MessagingCenter.Unsubscribe<App>(this, "BackPressed");

      HomePage.Instance.SetDetailPage(HomePage.MenuPages.UserList);
    }

    private async void StateChange()
    {
      // The state is flipped before the call so that the new value is what gets sent; a failed
      // reply flips it back.
      _state = !_state;

      var native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);
      var result = await Task.Run(() => native.GroupLoginState(LicenseID, LicensePW, UserID, _state));

      // A reply whose errors array is not empty is taken as failure. For a reply containing
      // errors":["Bad id"], the text between the brackets, without its quotes, becomes the alert
      // message. A reply without an error array followed by "]," is shown as it is.
      if (result.Contains("errors\":[]") == false)
      {
        var i = result.IndexOf("errors\":[");
        var x = i < 0 ? -1 : result.IndexOf("],", i + 9);
        // The marker errors":[ is 9 characters, so i+10 skips the opening quote and the length
        // x-i-11 drops the closing one. For a reply starting errors":["Bad id"], i is 0, x is 17,
        // and Substring(10, 6) gives Bad id. If no ]," follows, x is -1 and the length goes
        // negative.
        var status = (i >= 0 && x - i - 11 >= 0) ? result.Substring(i + 10, x - i - 11) : result;
        UserDialogs.Instance.Alert($"{status}", "Group Admin");
        _state = !_state;
        status = null;
      }
      else
      {
        string state;
        if (_state) state = "User " + UserEmail + " Enabled";
        else state = "User " + UserEmail + " Disabled";
        UserDialogs.Instance.Alert(state, "Group Admin");
        state = null;
      }
      // Raised on both paths, so after a failure the button shows the restored state.
      RaisePropertyChanged(() => State);
    }

    private async void DeleteUser()
    {
      var native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);

      // A pending user is rejected through AcceptUser with no rather than deleted; success here
      // means an empty errors array, as in StateChange.
      if (IsPendingVisible)
      {
        var result1 = await Task.Run(() => native.AcceptUser(LicenseID, LicensePW, UserID, "no"));

        if (result1.Contains("errors\":[]") == false)
        {
          var i = result1.IndexOf("errors\":[");
          var x = i < 0 ? -1 : result1.IndexOf("],", i + 9);
          var status = (i >= 0 && x - i - 11 >= 0) ? result1.Substring(i + 10, x - i - 11) : result1;
          UserDialogs.Instance.Alert($"{status}", "Group Admin");
          result1 = "0";
          status = null;
        }
        else
        {
          var result = $"User {UserEmail} removed from {GroupName}";
          UserDialogs.Instance.Alert($"{result}", "Group Admin");
          Return();
          result = null;
        }
        result1 = null;
      }
      else
      {
        var result = await Task.Run(() => native.DeleteUser(LicenseID, LicensePW, UserID));

        var result1 = result;
        result = null;
        // Here success is judged only by the reply containing license_id; any other reply is shown
        // as is and the page stays open.
        if (result1.Contains("license_id") == false)
        {
          UserDialogs.Instance.Alert($"{result1}", "Group Admin");
        }
        else
        {
          var status = $"User {UserEmail} removed from {GroupName}";
          UserDialogs.Instance.Alert($"{status}", "Group Admin");
          Return();
          status = null;
        }
        result1 = null;
      }
    }

    private async void AcceptUser()
    {
      var native = DependencyService.Get<INativeServices>(DependencyFetchTarget.GlobalInstance);

      var result = await Task.Run(() => native.AcceptUser(LicenseID, LicensePW, UserID, "yes"));

      // Success is judged by the reply containing this license ID; on success the pending controls
      // are hidden and the page stays open.
      if (result.Contains(LicenseID) == false)
      {
        UserDialogs.Instance.Alert($"{result}", "Group Admin");
        result = "0";
      }
      else
      {
        string status = $"User {UserEmail} accepted into {GroupName}";
        UserDialogs.Instance.Alert($"{status}", "Group Admin");
        _pending = false;
        RaisePropertyChanged(() => IsPendingVisible);
        status = null;
      }
    }
  }
}
