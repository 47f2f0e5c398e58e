/*
 * Defines a descending ladder of font sizes chosen per platform by Device.OnPlatform, whose three
 * arguments are the iOS, Android and Windows Phone values.
 */
using Xamarin.Forms;

namespace DaltaNor.Style
{
    public static class FontResources
    {
        /// <summary>
        /// In every size here iOS is two points above Android, e.g. Large is 26 on iOS and 24 on
        /// Android, while the third platform receives 0.
        /// </summary>
        public static readonly double xxLarge = Device.OnPlatform(40, 38, 0);
        public static readonly double xLarge = Device.OnPlatform(30, 28, 0);
        public static readonly double Large = Device.OnPlatform(26, 24, 0);
        public static readonly double MediumnLarge = Device.OnPlatform(24, 22, 0);
        public static readonly double Mediumn = Device.OnPlatform(22, 20, 0);
        public static readonly double SmallMediumn = Device.OnPlatform(20, 18, 0);
        public static readonly double Small = Device.OnPlatform(18, 16, 0);
        public static readonly double xSmall = Device.OnPlatform(16, 14, 0);
        public static readonly double xxSmall = Device.OnPlatform(14, 12, 0);
        public static readonly double Tiny = Device.OnPlatform(12, 10, 0);
        public static readonly double xTiny = Device.OnPlatform(10, 8, 0);
        public static readonly double Micro = Device.OnPlatform(8, 6, 0);

        /// <summary>
        /// Only Android is given a named font family, Roboto-Medium.
        /// </summary>
        public static readonly string ScreenFont = Device.OnPlatform("", "Roboto-Medium", "");
    }
}
