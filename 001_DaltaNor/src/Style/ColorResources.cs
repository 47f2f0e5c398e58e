/*
 * Defines the app's palette as static readonly Xamarin.Forms colors, built from hex strings or
 * named colors when the class first initializes. The fields are grouped by screen role: captions,
 * buttons, menus, list cells, edit borders and state text. Several roles share the same value, so
 * changing one hex string does not retheme every element that looks alike.
 */
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace DaltaNor.Style
{
    public static class ColorResources
    {
        /// <summary>
        /// Color.FromHex reads a six-digit string as RRGGBB, with or without a leading #, so f2f2f2
        /// gives equal red, green and blue channels of 0xf2.
        /// </summary>
        public static readonly Color Background = Color.FromHex("f2f2f2");

        public static readonly Color Caption = Color.FromHex("18417C");
        public static readonly Color CaptionText = Color.White;

        public static readonly Color Button = Color.FromHex("0572BA");

        public static readonly Color ButtonEnabledText = Color.White;

        /// <summary>
        /// The same ffc20e value recurs below for changed borders, changed cell backgrounds,
        /// changed enum text and changed bit items, so it acts as the has-changed highlight.
        /// </summary>
        public static readonly Color ButtonComCanEnabledText = Color.FromHex("ffc20e");
        public static readonly Color ButtonDisabledText = Color.Silver;

        public static readonly Color MenuBackground = Color.White;
        public static readonly Color MenuText = Color.Black;
        public static readonly Color MenuDisabledText = Color.Silver;
        public static readonly Color ButtonSeperator = Color.FromHex("666666");

        public static readonly Color ScreenText = Color.FromHex("6d6e6e");
        public static readonly Color ScreenHeaderText = Color.FromHex("333333");

        public static readonly Color StatusBackground = Color.FromHex("ffffff");
        public static readonly Color StatusText = Color.FromHex("6d6e6e");

        public static readonly Color BTName = Color.Black;
        public static readonly Color BTAddress = Color.FromHex("6d6e6e");

        public static readonly Color ListViewSeperator = Color.FromHex("dfdfdf");
        public static readonly Color EnabledCellBackgronud = Color.FromHex("ffffff");
        public static readonly Color DisabledCellBackgronud = Color.FromHex("f2f2f1");

        public static readonly Color NormalBorder = Color.Black;
        public static readonly Color HasChangedBorder = Color.FromHex("ffc20e");
        public static readonly Color ReadOnlyBorder = Color.FromHex("6d6e6e");

        public static readonly Color Label = Color.FromHex("666666");
        public static readonly Color Unit = Color.FromHex("999999");
 
        public static readonly Color HasChangedCellBackground = Color.FromHex("ffc20e");
        /// <summary>
        /// Transparent lets whatever lies beneath a read-only cell show through instead of painting
        /// a fill.
        /// </summary>
        public static readonly Color ReadonlyBackground = Color.Transparent;

        public static readonly Color ReadonlyText = Color.FromHex("4d4d4d");
        /// <summary>
        /// FF7832 differs from the ffc20e highlight, so an invalid value and a merely changed value
        /// are coloured differently.
        /// </summary>
        public static readonly Color NotValidText = Color.FromHex("FF7832");
        public static readonly Color HasChangedText = Color.FromHex("4d4d4d");
        public static readonly Color EditableText = Color.Black;

        public static readonly Color MethodText = Color.White;
        public static readonly Color MethodBackground = Color.Blue;

        /// <summary>
        /// EditDisplay and EditDisplayBackground both use the named Green, while the text uses the
        /// same f2f2f2 as the page background.
        /// </summary>
        public static readonly Color EditDisplay = Color.Green;
        public static readonly Color EditDisplayText = Color.FromHex("f2f2f2");
        public static readonly Color EditDisplayBackground = Color.Green;

        public static readonly Color ButtonText = Color.FromHex("f2f2f2");
        public static readonly Color ButtonBackground = Color.FromHex("333333");

        public static readonly Color BitButtonText = Color.FromHex("f2f2f2");
        public static readonly Color BitButtonBackground = Color.FromHex("333333");

        public static readonly Color EnumButtonText = Color.FromHex("f2f2f2");
        public static readonly Color EnumButtonBackground = Color.FromHex("333333");
        public static readonly Color EnumHasChangedText = Color.FromHex("ffc20e");
        public static readonly Color EnumEditableText = Color.Black;
        public static readonly Color BitItemHasChanged = Color.FromHex("ffc20e");
        public static readonly Color BitItemNotChanged = Color.FromHex("f2f2f2");

        public static readonly Color DarkGrey = Color.FromHex("6d6e6e");
        public static readonly Color LightGrey = Color.FromHex("ececec");
        /// <summary>
        /// FromRgb with integer arguments takes 0 to 255 per channel, so 220,220,220 matches hex
        /// dcdcdc.
        /// </summary>
        public static readonly Color LightLtGrey = Color.FromRgb(220,220,220);

        /// <summary>
        /// An eight-digit hex string is read as AARRGGBB, so its 00 alpha makes this colour fully
        /// transparent.
        /// </summary>
        public static readonly Color Zero = Color.FromHex("00000000");
        public static readonly Color ListViewSelected = Color.FromHex("6b949e");
    }
}
