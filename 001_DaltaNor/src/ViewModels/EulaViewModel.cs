/*
 * Presents the end-user license text from an embedded resource and records the user's choice under
 * the "EULA" setting. Declining stores "No" and has a platform service shut the app down.
 * Accepting stores "Yes" and moves the home page to the Bluetooth devices page when
 * App.strLicState is "FullNonExpiring", otherwise to the licensing page. Both commands are static
 * and keep no per-instance state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Acr.Settings;
using DaltaNor.TextResources;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
    public class EulaViewModel : BaseMenuPageViewModel
    {
        static Licensing.ILicenseManager _licenseManager;
        
        public EulaViewModel()
        {
            DeclineCommand = new Command(Decline);
            AcceptCommand = new Command(Accept);
        }

        public string EulaText
        {
            // The resource is reopened and read in full on every get; disposing the reader also
            // releases the resource stream.
            get { using (var input = new StreamReader(GetEmbeddedResourceStream(TextResource.EulaFileID)))
                return input.ReadToEnd(); }
        }

        public override GridLength MainBodyHeight
        {
            get { return new GridLength(.88, GridUnitType.Star); }
        }

        public ICommand DeclineCommand { get; private set; }
        public ICommand AcceptCommand { get; private set; }

        static void Decline()
        {
            Settings.Current.Set("EULA", "No");
            var nativeService = DependencyService.Get<DependencyObjects.INativeServices>();
            nativeService.Shutdown();
        }
        
        static void Accept()
        {
           Settings.Current.Set("EULA", "Yes");   
           if (App.strLicState == "FullNonExpiring") //If already have a valid full License Key bypass licensing page and goto BluetoothDevicesPage
           {  
               Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.BluetoothDevices);
           }
              else Views.HomePage.Instance.SetDetailPage(Views.HomePage.MenuPages.Licensing);
         }

        private static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            var assembly = typeof(EulaViewModel).GetTypeInfo().Assembly;

            var resources = assembly.GetManifestResourceNames();
            // Matching is by case-insensitive suffix, so Single below throws if no resource name,
            // or more than one, ends with the given ID.
            var resourceName = resources.Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase)).ToArray();

            var stream = assembly.GetManifestResourceStream(resourceName.Single());

            return stream;
        }
    }
}
