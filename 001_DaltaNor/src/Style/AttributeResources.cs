/*
 * Holds app-wide layout switches, row sizes and icon scale factors. They are mutable static
 * fields, not constants, so any code may change them at runtime. The values that depend on
 * Device.Idiom are fixed once, when the class first initializes.
 */
using Xamarin.Forms;

namespace DaltaNor.Style
{
    public static class AttributeResources
    {
        public static TextAlignment EditTextAlignment = TextAlignment.End;
        public static TextAlignment PickerAlignment = TextAlignment.End;

        public static bool EditTextUnderline = false;
        public static bool EditTextBorder = true;
        public static bool PickerBorder = true;

        public static bool ButtonFullSpan = false;

        public static bool ListViewSeperatorLines = true;
        public static bool AnimatedBluetoothIcon = false;
        public static bool ShowCheckinButton = true;

        /// <summary>
        /// Tablets get 64-unit rows and a cutoff of 20, while every other idiom gets 48 and 28.
        /// </summary>
        public static int RowHeight = Device.Idiom == TargetIdiom.Tablet ? 64 : 48;
        public static int RowCutoff = Device.Idiom == TargetIdiom.Tablet ? 20 : 28;

        public static double LiveListImageScale = .5;
        public static double BlockListImageScale = .5;
        public static double ExplorerImageScale = .7;
        public static double SettingsImageScale = .5;
        public static double BluetoothImageScale = .7;
        public static double DocumentImageScale = .5;
        public static double LibraryImageScale = .5;
        public static double LicensingImageScale = .5;
        public static double AboutImageScale = .5;
        public static double ExitImageScale = .55;
        public static double ActivityImageScale = Device.Idiom == TargetIdiom.Tablet ? .4 : .6;

        /// <summary>
        /// On tablets the back icon is drawn at 70 percent, and elsewhere at full size (1).
        /// </summary>
        public static double BackImageScale = Device.Idiom == TargetIdiom.Tablet ? .7 : 1;
    }
}
