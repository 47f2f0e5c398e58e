using System.Globalization;

namespace DaltaNor.Localize
{
    /// <summary>
    /// Platform culture: SetLocale applies the UI culture to the process, GetCurrentCultureInfo
    /// returns it for resource look-ups.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale();
    }
}
