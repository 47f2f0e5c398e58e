/*
 * Shows the DD license text and records the user's choice under the "EULA" setting. Accepting
 * moves on to the Licensing page; declining stores "No" and shuts the app down through the native
 * service. The text comes from an embedded resource located by file-name suffix.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using Acr.Settings;
using DaltaNor.DependencyObjects;
using DaltaNor.TextResources;
using DaltaNor.Views;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace DaltaNor.ViewModels
{
    public class DDLicenseViewModel : BaseMenuPageViewModel
    {
        #region Public Properties
        /// <summary>
        /// Reads the embedded text again on every get; disposing the reader also closes the
        /// resource stream.
        /// </summary>
        public string EulaText
        {
            get
            {
                string output;
                using (StreamReader streamReader = new StreamReader(GetEmbeddedResourceStream("DDLicense.txt")))
                {
                    output = streamReader.ReadToEnd();
                }
                return output;
            }
        }

        public override GridLength MainBodyHeight
        {
            get
            {
                return new GridLength(0.88, GridUnitType.Star);
            }
        }

        public ICommand DeclineCommand { get; private set; }
        public ICommand AcceptCommand { get; private set; }
        #endregion

        #region Constructor
        public DDLicenseViewModel()
        {
            DeclineCommand = new Command(Decline);
            AcceptCommand = new Command(Accept);          
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// The setting is written before shutdown, so the refusal is stored.
        /// </summary>
        private static void Decline()
        {
            Settings.Current.Set<string>("EULA", "No");
            INativeServices nativeServices = DependencyService.Get<INativeServices>();
            nativeServices.Shutdown();
        }

        /// <summary>
        /// Stores "Yes" first, then moves on to the Licensing page.
        /// </summary>
        private static void Accept()
        {
            Settings.Current.Set<string>("EULA", "Yes");
            HomePage.Instance.SetDetailPage(HomePage.MenuPages.Licensing);
        }


        /// <summary>
        /// Searches the assembly containing EulaViewModel for a resource name ending in the given
        /// file name, ignoring case; Single throws unless exactly one name matches.
        /// </summary>
        private static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            var assembly = typeof(EulaViewModel).GetTypeInfo().Assembly;
            var resourceName = assembly.GetManifestResourceNames()
                .Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase))
                .ToArray()
                .Single();
            var resourceStream = assembly.GetManifestResourceStream(resourceName);

            return resourceStream;
        }


        #endregion
    }
}
