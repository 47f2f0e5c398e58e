/*
 * Returns localized strings from the embedded TextResource resources in a culture read once from
 * the platform ILocalize service on first use. Later culture changes go unseen, and missing keys
 * yield null.
 */
using System.Resources;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace DaltaNor.Localize
{
    public class Localize
    {
        static readonly CultureInfo _ci;

        static Localize()
        {
            _ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public static string GetString(string key, string comment)
        {
            ResourceManager resourceManager = new
            ResourceManager("DaltaNor.TextResources.TextResource", typeof(Localize).GetTypeInfo().Assembly);
            return resourceManager.GetString(key, _ci);
        }
    }
}
