using System.Globalization;
using DaltaNor.Localize;

namespace DaltaNor.Host
{
    /// <summary>
    /// The UI culture is this machine's.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale()
        {
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
        }
    }
}
