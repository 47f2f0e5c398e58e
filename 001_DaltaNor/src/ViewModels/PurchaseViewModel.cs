/*
 * Drives the licensing page: it works out a trial or activation state from stored settings,
 * exposes that state as the button text, visibility and colours the page binds to, and runs the
 * evaluation, purchase, restore and check-in flows. The constructor sets _state once, and every
 * bound property reads only that field. The purchase and restore flows go through the in-app
 * billing plugin, then pass the purchase id and device serial to the native TransferApp or
 * RegisterApp call. They store the license id and password cut out of the reply text in Settings.
 * Afterwards they rebuild HomePage so a fresh view model rereads those settings.
 */
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using DaltaNor.DependencyObjects;
using Acr.IO;
using Acr.Settings;
using Acr.UserDialogs;
using DaltaNor.TextResources;
using DaltaNor.Style;
using System.Windows.Input;
using DaltaNor.Views;
using Plugin.Messaging;

namespace DaltaNor.ViewModels
{
  public class PurchaseViewModel : BaseMenuPageViewModel
  {
    #region Instance
    /// <summary>
    /// Public static field; no code in this class assigns it.
    /// </summary>
    public static PurchaseViewModel Instance;

    /// <summary>
    /// Page modes. The constructor always maps to Trial, ExpiredTrial or Activated, so None is only
    /// the initial value of _state.
    /// </summary>
    enum ActivationState
    {
      None,
      Trial,
      ExpiredTrial,
      Activated
    }
    #endregion

    /// <summary>
    /// Set once by the constructor. Every bound property and every button handler branches on it.
    /// </summary>
    ActivationState _state = ActivationState.None;
    string _status = string.Empty;
    /// <summary>
    /// Purchase id from the last TransferApp call. ErrMsgConfirm sends it again, and ContactConfirm
    /// puts it in the support mail.
    /// </summary>
    string idXfer = string.Empty;
    /// <summary>
    /// Text typed into the license id prompt, kept so ContactConfirm can include it in the support
    /// mail.
    /// </summary>
    string userEnteredID = string.Empty;

    public string MenuTitle { get; set; } = string.Empty;
    public string DeviceSN { get; set; } = string.Empty;
    public string PurchaseId { get; set; } = string.Empty;
    public string EMail { get; set; } = string.Empty;
    public string LicenseID { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string PurchaseToken { get; set; } = string.Empty;
    public string PurchaseState { get; set; } = string.Empty;

    public PurchaseViewModel()
    {
      Button1Command = new Command(Button1);
      Button2Command = new Command(Button2);
      RestoreCommand = new Command(ButtonRestore);

      string message = string.Empty;
      string szTrialState = "TimeLimited";
      // A missing Licensed setting counts as not licensed, and a missing DaysRemaining counts as
      // 0, which means an expired demo.
      var activated = Settings.Current.Get<Boolean>("Licensed", false);
      if (activated)
      {
        message = TextResource.PurchasePage_LicenseActivatedID;
        szTrialState = "FullNonExpiring";
      }
      else
      {
        int daysLeft = Settings.Current.Get<int>("DaysRemaining", 0);
        // The singular or plural resource is picked by count. For example, daysLeft 1 uses
        // ExpireCountID and daysLeft 5 uses ExpireCountsID.
        if (daysLeft == 1)
          message = string.Format(TextResource.LicensePage_ExpireCountID, daysLeft);
        else
          message = string.Format(TextResource.LicensePage_ExpireCountsID, daysLeft);

        // Zero replaces the count message with the expired text. Negative counts keep the
        // formatted message and stay TimeLimited.
        if (daysLeft == 0)
        {
          message = TextResource.PurchasePage_DemoExpiredID;
          szTrialState = "Unlicensed";
        }
      }
      _status = message;

      switch (szTrialState)
      {
        case "FullNonExpiring":
          _state = ActivationState.Activated;
          break;

        case "TimeLimited":
          _state = ActivationState.Trial;
          // The search covers the whole formatted message, resource text included. With daysLeft
          // 20 the text holds "0" but not "10", so the state becomes ExpiredTrial. With daysLeft
          // 10 it holds "10", so the state stays Trial.
          if (message.Contains("0"))
          {
            _state = ActivationState.ExpiredTrial;

            if (message.Contains("10"))
              _state = ActivationState.Trial;
          }
          break;

        case "Unlicensed":
          _state = ActivationState.ExpiredTrial;
          break;

        // Not reached, since szTrialState is only ever one of the three strings above.
        default:
          _state = ActivationState.ExpiredTrial;
          break;
      }

      if (Settings.Current.Contains("PurchaseId"))
        PurchaseId = Settings.Current.Get<string>("PurchaseId", null);
      // A stored PurchaseId is shown only while licensed. Otherwise the field is blanked, but the
      // setting itself is left alone.
      if (!activated)
        PurchaseId = string.Empty;

      // Settings that were never written fall back to empty strings rather than null, so the
      // equality checks against string.Empty in the handlers keep working.
      if (Settings.Current.Contains("PurchaseToken"))
        PurchaseToken = Settings.Current.Get<string>("PurchaseToken", null);
      else
        PurchaseToken = string.Empty;

      if (Settings.Current.Contains("PurchaseState"))
        PurchaseState = Settings.Current.Get<string>("PurchaseState", null);
      else
        PurchaseState = string.Empty;

      if (Settings.Current.Contains("EMail"))
        EMail = Settings.Current.Get<string>("EMail", null);
      else
        EMail = string.Empty;

      if (Settings.Current.Contains("LicenseID"))
        LicenseID = Settings.Current.Get<string>("LicenseID", null);
      else
        LicenseID = string.Empty;

      if (Settings.Current.Contains("Password"))
        Password = Settings.Current.Get<string>("Password", null);
      else
        Password = string.Empty;

      MenuTitle = StringResources.Licensing ?? "";
    }

    /// <summary>
    /// Only a licensed user gets the menu. The same check gates leaving the page in Return.
    /// </summary>
    public bool MenuVisible => _state == ActivationState.Activated;

    public string Status => string.Format(TextResource.LicensePage_StatusID, _status);

    /// <summary>
    /// OneButton and TwoButtons split the four states between them, and each state makes exactly
    /// one of them true.
    /// </summary>
    public bool OneButton => _state == ActivationState.ExpiredTrial || _state == ActivationState.Activated;

    public bool TwoButtons => _state == ActivationState.None || _state == ActivationState.Trial;

    /// <summary>
    /// Restore is offered in both trial states but hidden once activated.
    /// </summary>
    public bool RestoreAllowed => _state == ActivationState.ExpiredTrial || _state == ActivationState.Trial;

    /// <summary>
    /// Both branches give the same 0.4 star height, so phones and tablets lay out the same.
    /// BottomHeight below does the same at 0.2.
    /// </summary>
    public GridLength ButtonHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.4, GridUnitType.Star) : new GridLength(0.4, GridUnitType.Star);

    public GridLength BottomHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.2, GridUnitType.Star) : new GridLength(0.2, GridUnitType.Star);

    /// <summary>
    /// Star heights are proportional shares of the grid. Tablets get 0.025 here and phones get
    /// 0.04.
    /// </summary>
    public override GridLength MainBodyHeight => Device.Idiom == TargetIdiom.Tablet ? new GridLength(0.025, GridUnitType.Star) : new GridLength(0.04, GridUnitType.Star);

    // *** EDIT FIELDS ***
    public bool IsReadOnly => _state == ActivationState.Activated;
    /// <summary>
    /// Read-only text colour once activated, matching IsReadOnly. Otherwise the field uses the
    /// editable colour.
    /// </summary>
    public Color EmailTextColor
    {
      get
      {
        Color color = ColorResources.EditableText;
        if (_state == ActivationState.Activated)
          color = ColorResources.ReadonlyText;

        return color;
      }
    }
    /// <summary>
    /// Same Activated test as EmailTextColor, applied to the cell background.
    /// </summary>
    public Color EmailBackgroundColor
    {
      get
      {
        Color color = ColorResources.EnabledCellBackgronud;
        if (_state == ActivationState.Activated)
          color = ColorResources.DisabledCellBackgronud;

        return color;
      }
    }
    public Color ReadOnlyTextColor => ColorResources.ReadonlyText;
    public Color ReadOnlyBackgroundColor => ColorResources.DisabledCellBackgronud;
    // *** EDIT FIELDS ***

    public string Button1Text
    {
      // Both trial states offer purchase. Activated turns the first button into license check-in,
      // which Button1 routes to Deactivate.
      get
      {
        switch (_state)
        {
          case ActivationState.None:
          case ActivationState.Trial:
            return TextResource.PurchasePage_PurchaseLicenseID;

          case ActivationState.ExpiredTrial:
            return TextResource.PurchasePage_PurchaseLicenseID;

          case ActivationState.Activated:
            return TextResource.LicenseCheckInID;
        }

        return string.Empty;
      }
    }

    public string Button2Text
    {
      get
      {
        // A second button label exists only in the states where TwoButtons is true. All other
        // states get an empty string.
        switch (_state)
        {
          case ActivationState.None:
            return TextResource.EvaluationID;

          case ActivationState.Trial:
            return TextResource.EvaluationID;
        }

        return string.Empty;
      }
    }

    // *** BEGIN COMMAND OBJECTS ***
    public ICommand Button1Command { get; private set; }
    /// <summary>
    /// All three commands are created in the constructor and bound by the page. Each calls the
    /// private handler of the same role.
    /// </summary>
    public ICommand Button2Command { get; private set; }
    public ICommand RestoreCommand { get; private set; }
    // *** END COMMAND OBJECTS ***

    public override void Active()
    {
      //Subscribe to message center
      MessagingCenter.Subscribe<App>(this, "BackPressed", (sender) => {
        // Back presses do nothing until the user is licensed. Active subscribes again each time it
        // is called.
        Return();
      });
    }

    private void Return()
    {
      // Unsubscribing before the page change keeps this instance from handling later back presses
      // after the user has left.
      if (MenuVisible)
      {
        // Unsubscribe to message center
        MessagingCenter.Unsubscribe<App>(this, "BackPressed");

        HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
      }
    }

    private void Button1()
    {
      switch (_state)
      {
        case ActivationState.None:
        case ActivationState.Trial:
          // Without a stored address, the user is asked for one before buying. The prompt callback
          // then continues into InAppPurchase.
          if (EMail == string.Empty)
          {
            var prompt = new PromptConfig()
            {
              Title = TextResource.PurchasePage_EmailAddrRequestID,
              OkText = TextResource.OkID,
              CancelText = TextResource.PurchasePage_EmailDeclineID,
              Message = TextResource.PurchasePage_EmailAdvantagesID,
              OnAction = EmailMsgConfirm
            };
            UserDialogs.Instance.Prompt(prompt);
          }
          else
            InAppPurchase();
          break;

        case ActivationState.ExpiredTrial:
          if (EMail == string.Empty)
          {
            var prompt = new PromptConfig()
            {
              Title = TextResource.PurchasePage_EmailAddrRequestID,
              OkText = TextResource.OkID,
              CancelText = TextResource.PurchasePage_EmailDeclineID,
              Message = TextResource.PurchasePage_EmailAdvantagesID,
              OnAction = EmailMsgConfirm
            };
            UserDialogs.Instance.Prompt(prompt);
          }
          else
            InAppPurchase();
          break;

        // Check-in: clears the license and then shuts the app down, through Deactivate and
        // ExitConform.
        case ActivationState.Activated:
          Deactivate();
          break;

        default:
          // Not reached, since every state has a case above.
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The purchase runs whether the prompt was confirmed or declined. On decline, EMail stays
    /// empty and that empty value is what gets registered and stored.
    /// </summary>
    private void EmailMsgConfirm(PromptResult exit)
    {
      if (exit.Ok)
      {
        EMail = exit.Text;
      }

      InAppPurchase();
    }

    private void Button2()
    {
      // Evaluation is only valid in the states where TwoButtons shows this button. Any other state
      // throws.
      switch (_state)
      {
        case ActivationState.None:
          BeginTrial();
          break;

        case ActivationState.Trial:
          BeginTrial();
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Same email step as Button1, but the callback continues into Restore instead of buying.
    /// </summary>
    private void ButtonRestore()
    {
      if (EMail == string.Empty)
      {
        var prompt = new PromptConfig()
        {
          Title = TextResource.PurchasePage_EmailAddrRequestID,
          OkText = TextResource.OkID,
          CancelText = TextResource.PurchasePage_EmailDeclineID,
          Message = TextResource.PurchasePage_EmailAdvantagesID,
          OnAction = EmailMsgRestoreConfirm
        };
        UserDialogs.Instance.Prompt(prompt);
      }
      else
        Restore();
    }

    /// <summary>
    /// As with EmailMsgConfirm, Restore runs for both answers, and only a confirmed answer replaces
    /// EMail.
    /// </summary>
    private void EmailMsgRestoreConfirm(PromptResult exit)
    {
      if (exit.Ok)
      {
        EMail = exit.Text;
      }

      Restore();
    }

    /// <summary>
    /// async void, so callers never wait for it. It reports through dialogs and ends by replacing
    /// MainPage rather than by returning a result.
    /// </summary>
    private async void Restore()
    {
      var billing = CrossInAppBilling.Current;
      // Only a purchase with this product id counts as a license when deciding whether to restore.
      const string productId = "DaltaNor.iOS.Purchase";
      var success = true;

      UserDialogs.Instance.ShowLoading(TextResource.PurchasePage_RestoringPurchaseID);
      try
      {
        var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
        if (!connected)
        {
          UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreConnectErrorID, TextResource.PurchasePage_ErrorID, null);
          return;
        }

        //check purchases
        var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
        // A null list is treated as a failed restore. An empty list leaves success true but stores
        // nothing.
        if (purchases == null)
        {
          UserDialogs.Instance.Alert(TextResource.PurchasePage_RestoreFailedID, TextResource.PurchasePage_ErrorID, null);
          success = false;
        }
        else
        {
          //check for null just incase
          var purchasesList = purchases as IList<InAppBillingPurchase> ?? purchases.ToList();
          var licensePurchase = purchasesList.Any(p => p.ProductId == productId);

          if (licensePurchase)
          {
            // The id comes from the first purchase in the list, which Any has shown is not empty.
            var purchase = purchasesList.First();
            {
              var idPurchase = purchasesList.First().Id;
              idXfer = idPurchase;

              var device = DependencyService.Get<INativeServices>();
              var SN = device.GetDeviceSN();
              // "0" is sent as the license id on the first attempt. The reply text decides the
              // next step, and a reply containing "missing" stops here.
              var stat = device.TransferApp(SN, "0", idPurchase);
              if (stat.Contains("missing"))
              {
                UserDialogs.Instance.Alert(TextResource.PurchasePage_PurchaseNotFoundID, TextResource.PurchasePage_ErrorID, null);
                return;
              }

              // Recorded only after the licence server has the purchase, so a refused transfer licenses nothing.
              Settings.Current.Set("PurchaseId", idPurchase);
              Settings.Current.Set("Licensed", true);
              Settings.Current.Set("EMail", EMail);
              Settings.Current.Set("DaysRemaining", 0);

              var oldLicenseID = LicenseID;
              // The license id is the text between the first ':' and the first ','. For a reply
              // such as {"a":42,"b":"pw"}, first is 5 and last is 7, giving "42". A reply with no
              // ',' makes Substring throw, which the general catch below turns into an alert.
              var first = stat.IndexOf(':') + 1;
              var last = stat.IndexOf(',');
              LicenseID = stat.Substring(first, last - first);

              // "0" means no license id came back. The user is then asked to type one, starting
              // from the previously stored id, and ErrMsgConfirm retries the transfer with it.
              if (LicenseID == "0")
              {
                PromptConfig archiveName = new PromptConfig()
                {
                  Title = TextResource.PurchasePage_LicenseIDID,
                  OkText = TextResource.OkID,
                  CancelText = TextResource.CancelID,
                  Message = TextResource.PurchasePage_EnterLicenseIDID,
                  Text = oldLicenseID,
                  OnAction = ErrMsgConfirm
                };
                UserDialogs.Instance.Prompt(archiveName);
                UserDialogs.Instance.HideLoading();
                return;
              }

              // The password is the text after the last ':' plus one character, up to one
              // character before the last '}'. In the example above, first is 13 and last is 15,
              // giving "pw".
              first = stat.LastIndexOf(':') + 2;
              last = stat.LastIndexOf('}') - 1;
              Password = stat.Substring(first, last - first);
              oldLicenseID = null;

              Settings.Current.Set("LicenseID", LicenseID);
              Settings.Current.Set("Password", Password);
            }
          }
        }
      }
      catch (InAppBillingPurchaseException purchaseEx)
      {
        success = false;

        //Something bad has occurred, Alert user
        UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreErrorID, TextResource.PurchasePage_ErrorID, null);
      }
      catch (Exception ex)
      {
        success = false;

        //There was a problem, Alert user
        UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreErrorID, TextResource.PurchasePage_ErrorID, null);
      }
      finally
      {
        // Disconnect runs on every path out of the try, including the early returns.
        await billing.DisconnectAsync();
      }

      UserDialogs.Instance.HideLoading();

      // The next page depends on the stored flag as well as on success, so a restore that found no
      // license purchase lands back on the Purchase page.
      var activated = Settings.Current.Get<Boolean>("Licensed", false);
      if (success && activated)
      {
        // Licensed users go to the Purchase page when App.ConnectionState is set, and to the None
        // page when it is not.
        if (App.ConnectionState)
          Application.Current.MainPage = new HomePage(HomePage.MenuPages.Purchase);
        else
          Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);
      }
      else
        Application.Current.MainPage = new HomePage(HomePage.MenuPages.Purchase);
    }

    /// <summary>
    /// Runs for both OK and Cancel, since exit.Ok is not read. The typed text is sent as the
    /// license id together with the purchase id saved in idXfer.
    /// </summary>
    private void ErrMsgConfirm(PromptResult exit)
    {
      UserDialogs.Instance.ShowLoading(TextResource.PurchasePage_RestoringPurchaseID);

      var device = DependencyService.Get<INativeServices>();
      var SN = device.GetDeviceSN();
      userEnteredID = exit.Text;
      var stat = device.TransferApp(SN, exit.Text, idXfer);
      var first = stat.IndexOf(':') + 1;
      var last = stat.IndexOf(',');
      // Uses the same reply parsing as Restore, with no exception handling around it here.
      LicenseID = stat.Substring(first, last - first);

      // A second "0" ends the automatic path and offers to email support instead.
      if (LicenseID == "0")
      {
        UserDialogs.Instance.HideLoading();
        var confirm = new ConfirmConfig()
        {
          Title = TextResource.PurchasePage_LicenseErrorID,
          OkText = TextResource.PurchasePage_EmailUsID,
          CancelText = TextResource.CancelID,
          Message = TextResource.PurchasePage_ContactUsID,
          OnAction = ContactConfirm
        };
        UserDialogs.Instance.Confirm(confirm);
      }
      else
      {
        first = stat.LastIndexOf(':') + 2;
        last = stat.LastIndexOf('}') - 1;
        Password = stat.Substring(first, last - first);

        Settings.Current.Set("LicenseID", LicenseID);
        Settings.Current.Set("Password", Password);

        UserDialogs.Instance.HideLoading();

        // Licensed was already set before this prompt was shown, so in practice this rebuilds the
        // home page.
        var activated = Settings.Current.Get<Boolean>("Licensed", false);
        if (activated)
        {
          if (App.ConnectionState)
            Application.Current.MainPage = new HomePage(HomePage.MenuPages.Purchase);
          else
            Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);
        }
      }
    }

    /// <summary>
    /// Only the OK answer acts. The mail body carries the device serial, the typed id and idXfer,
    /// one per line.
    /// </summary>
    private void ContactConfirm(bool exit)
    {
      if (exit == true)
      {
        var device = DependencyService.Get<INativeServices>();

        var SN = device.GetDeviceSN();
        if (CrossMessaging.Current.EmailMessenger.CanSendEmail)
        {
          CrossMessaging.Current.EmailMessenger.SendEmail(TextResource.AboutPage_EmailAddressID, String.Format("License Support DaltaNor.iOS"), string.Format("Vendor id {0}", SN) + string.Format("\r\nUser entered ID {0}", userEnteredID) 
            + string.Format("\r\nPurchase ID {0}\r\n", idXfer));
        }
        else
        {
          UserDialogs.Instance.Alert(TextResource.PurchasePage_NoEmailID, TextResource.PurchasePage_ErrorID, null);
        }
      }
    }

    private void BeginTrial()
    {
      // Online, the evaluation opens the device explorer directly. Offline, it first needs the
      // library file under the external storage path.
      if (App.ConnectionState)
        HomePage.Instance.SetDetailPage(HomePage.MenuPages.DeviceExplorer);
      else
      {
        string path;
        var fileService = DependencyService.Get<IFileServices>();
        path = fileService.ExternalStoragePath + StringResources.DDLibraryDirectory;
        var dvmFile = path + "/DD Library Rev.dvm";

        // A missing library file sends the user to the DDLibrary page after the alert. Otherwise
        // the home page is rebuilt with no detail page.
        if (!FileSystem.Current.AppData.FileExists(dvmFile))
        {
          UserDialogs.Instance.Alert(TextResource.DDLibraryErrorTextID, TextResource.DDLibraryErrorID, null);
          HomePage.Instance.SetDetailPage(HomePage.MenuPages.DDLibrary);
        }
        else
          Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);
      }
    }

    /// <summary>
    /// First tries to reuse an existing purchase the same way Restore does, then requests a new
    /// purchase. It is async void, with the outcome shown by dialogs and page replacement.
    /// </summary>
    private async void InAppPurchase()
    {
      var billing = CrossInAppBilling.Current;
      const string productId = "DaltaNor.iOS.Purchase";
      var success = true;

      UserDialogs.Instance.ShowLoading(TextResource.PurchasePage_PerformingPurchaseID);
      try
      {
        var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
        if (!connected)
        {
          UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreConnectErrorID, TextResource.PurchasePage_ErrorID, null);
          UserDialogs.Instance.HideLoading();
          return;
        }

        //check purchases
        var purchases = await Task.Run(() => billing.GetPurchasesAsync(ItemType.InAppPurchase));
        if (purchases != null)
        {
          //check for null just incase
          var purchasesList = purchases as IList<InAppBillingPurchase> ?? purchases.ToList();
          var licensePurchase = purchasesList.Any(p => p.ProductId == productId);

          //product already exists, just restore
          if (licensePurchase)
          {
            var purchase = purchasesList.First();
            {
              var idPurchase = purchasesList.First().Id;
              idXfer = idPurchase;

              var device = DependencyService.Get<INativeServices>();
              var SN = device.GetDeviceSN();
              // A reply containing "missing" returns before any setting is written.
              var stat = device.TransferApp(SN, "0", idPurchase);
              if (stat.Contains("missing"))
              {
                UserDialogs.Instance.Alert(TextResource.PurchasePage_PurchaseNotFoundID, TextResource.PurchasePage_ErrorID, null);
                return;
              }

              // Recorded only after the licence server has the purchase, so a refused transfer licenses nothing.
              Settings.Current.Set("PurchaseId", idPurchase);
              Settings.Current.Set("Licensed", true);
              Settings.Current.Set("EMail", EMail);
              Settings.Current.Set("DaysRemaining", 0);

              var oldLicenseID = LicenseID;
              // Parsed as in Restore. For a reply like {"a":42,"b":"pw"}, the license id is "42"
              // and the password is "pw".
              var first = stat.IndexOf(':') + 1;
              var last = stat.IndexOf(',');
              LicenseID = stat.Substring(first, last - first);

              if (LicenseID == "0")
              {
                PromptConfig archiveName = new PromptConfig()
                {
                  Title = TextResource.PurchasePage_LicenseIDID,
                  OkText = TextResource.OkID,
                  CancelText = TextResource.CancelID,
                  Message = TextResource.PurchasePage_EnterLicenseIDID,
                  Text = oldLicenseID,
                  OnAction = ErrMsgConfirm
                };
                UserDialogs.Instance.Prompt(archiveName);
                UserDialogs.Instance.HideLoading();
                return;
              }

              first = stat.LastIndexOf(':') + 2;
              last = stat.LastIndexOf('}') - 1;
              Password = stat.Substring(first, last - first);
              oldLicenseID = null;

              Settings.Current.Set("LicenseID", LicenseID);
              Settings.Current.Set("Password", Password);
            }
          }
        }

        //check purchase
        if (success)
        {
          var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, "apppayload");

          //possibility that a null came through.
          if (purchase == null)
          {
            UserDialogs.Instance.Alert(TextResource.PurchasePage_PurchaseFailedID, TextResource.PurchasePage_ErrorID, null);
            success = false;
          }
          else
          {
            var device = DependencyService.Get<INativeServices>();

            var SN = device.GetDeviceSN();
            // A new purchase is registered together with the email address, unlike the transfer
            // path, which sends a license id instead.
            var stat = device.RegisterApp(SN, EMail, purchase.Id);
            if (stat.Contains("missing"))
            {
              UserDialogs.Instance.Alert(TextResource.PurchasePage_PurchaseNotWrittenID, TextResource.PurchasePage_ErrorID, null);
              UserDialogs.Instance.HideLoading();
              return;
            }

            // Recorded only after the licence server registered the purchase, so a refusal licenses nothing.
            Settings.Current.Set("PurchaseId", purchase.Id);
            Settings.Current.Set("Licensed", true);
            Settings.Current.Set("EMail", EMail);
            Settings.Current.Set("DaysRemaining", 0);

            // Same reply parsing as the transfer path, but with no "0" check, so whatever sits
            // between ':' and ',' is stored.
            var first = stat.IndexOf(':') + 1;
            var last = stat.IndexOf(',');
            LicenseID = stat.Substring(first, last - first);

            first = stat.LastIndexOf(':') + 2;
            last = stat.LastIndexOf('}') - 1;
            Password = stat.Substring(first, last - first);

            Settings.Current.Set("LicenseID", LicenseID);
            Settings.Current.Set("Password", Password);
          }
        }
      }
      catch (InAppBillingPurchaseException purchaseEx)
      {
        // Billing exceptions fail the purchase silently, with no alert. The page is still rebuilt
        // on the Purchase page below.
        success = false;
      }
      catch (Exception ex)
      {
        success = false;

        //There was a problem, Alert user
        UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreErrorID, TextResource.PurchasePage_ErrorID, null);
      }
      finally
      {
        await billing.DisconnectAsync();
      }

      UserDialogs.Instance.HideLoading();

      var activated = Settings.Current.Get<Boolean>("Licensed", false);
      // Same navigation rule as Restore. Any failure, or a stored flag that is false, returns to
      // the Purchase page.
      if (success && activated)
      {
        if (App.ConnectionState)
          Application.Current.MainPage = new HomePage(HomePage.MenuPages.Purchase);
        else
          Application.Current.MainPage = new HomePage(HomePage.MenuPages.None);
      }
      else
        Application.Current.MainPage = new HomePage(HomePage.MenuPages.Purchase);
    }

    private void Deactivate()
    {
      // Licensed is cleared before the dialog appears, so the license is already dropped however
      // the dialog is closed.
      Settings.Current.Set<Boolean>("Licensed", false);

      // Only OK carries text, and the empty CancelText goes to the dialog as is.
      ConfirmConfig confirm = new ConfirmConfig()
      {
        Title = TextResource.LicenseCheckInID,
        CancelText = string.Empty,
        OkText = TextResource.OkID,
        Message = TextResource.LicensePage_CheckInPromptID,
        OnAction = ExitConform
      };
      UserDialogs.Instance.Confirm(confirm);
    }

    void ExitConform(bool exit)
    {
      // The answer is ignored, and the app is shut down through the native service.
      var device = DependencyService.Get<INativeServices>();
      device.Shutdown();
    }
  }
}
