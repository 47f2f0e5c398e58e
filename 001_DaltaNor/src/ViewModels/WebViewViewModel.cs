/*
 * Shows the address in the static Uri in a web view, with a back button and a button that emails
 * that file as a PDF. Callers set the static Uri, ReturnTo and bPDF before the page becomes
 * active. Active then raises change notifications so the bindings re-read the values derived from
 * them. bPDF sets the email button's enabled state and text color, and the row span.
 */
using System;
using System.Windows.Input;
using Plugin.Messaging;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class WebViewViewModel : BaseMenuPageViewModel
    {
        public static string Title;
        public static string Uri;
        public UrlWebViewSource Address
        {
            // A new source is built on each get, so it reflects Uri as it stands when Active
            // raises the notification.
            get { return new UrlWebViewSource() { Url = WebViewViewModel.Uri }; }
        }

        public static Views.HomePage.MenuPages ReturnTo;
                       
        public static bool bPDF; // Added to hider email PDF button for deviceconfigfile

        public static string sShortFilename;


        public WebViewViewModel()
        {
            BackCommand = new Command(Back);
            PDFEmailCommand = new Command(Email);
        }

        public override GridLength MainBodyHeight
        {
            get { return new GridLength(.88, GridUnitType.Star); }
        }

        public override void Active()
        {
            // These properties read static fields that change outside this instance, so without
            // these notifications the view would keep the previous page's values.
            RaisePropertyChanged(() => Address);
            RaisePropertyChanged(() => ButtonEnabled);
            RaisePropertyChanged(() => RowSpanSize);
            RaisePropertyChanged(() => ButtonTextColor);
        }

        public string RowSpanSize
        { get { return bPDF ? "1" : "2"; } }

        public bool ButtonEnabled
        { get { return bPDF; } }

         
        public Color ButtonTextColor
        { get { return ButtonEnabled ? Style.ColorResources.ButtonEnabledText : Style.ColorResources.ButtonDisabledText; } }
            
        public ICommand BackCommand { get; private set; }
        public ICommand PDFEmailCommand { get; private set; }

        private void Back()
        {
            Views.HomePage.Instance.SetDetailPage(ReturnTo);
        }

        private void Email() // Added to make ability to Email Device Config File as PDF
        {
            // When the device cannot send email, the command does nothing and gives no feedback.
            if (CrossMessaging.Current.EmailMessenger.CanSendEmail)
            {
                var MessageBuilder = new EmailMessageBuilder()
                    .To("")
                .Subject("DaltaNorFF FF Device Configuration File")
                .Body("PDF File Attached")

                .WithAttachment(WebViewViewModel.Uri, "application/pdf")
                .Build();

                var EmailContainer = CrossMessaging.Current.EmailMessenger;

                EmailContainer.SendEmail(MessageBuilder);
            }
        }
    }
}
