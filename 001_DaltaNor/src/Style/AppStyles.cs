/*
 * Builds one shared set of Xamarin.Forms Style objects for grids, labels, entries, buttons, the
 * check box and images, and publishes each through a public static field of AppStyles. The static
 * constructor creates every style in one pass, reading colors from ColorResources, fonts and sizes
 * from FontResources, entry settings from AttributeResources and image sources from
 * ImageResources, so those members are read once, at the first use of any AppStyles member. Many
 * setters pick a value by Device.Idiom, giving tablets (or, in one case, every non-phone) larger
 * text or wider spacing. Nothing here registers the styles in a resource dictionary; an element
 * takes one when code assigns it to the element's Style property, and a value set directly on that
 * element still overrides the matching setter.
 */
using Xamarin.Forms;

namespace DaltaNor.Style
{
    /// <summary>
    /// The class holds no instance state; each style is a single object, shared by every element
    /// that is given it.
    /// </summary>
    public static class AppStyles
    {
        //---Grid--
        public static Xamarin.Forms.Style FillAndExpandGrid;
        /// <summary>
        /// The fields are not readonly and are first set in the static constructor; assigning a new
        /// Style to one later affects only elements that read the field afterwards, because an
        /// element keeps the Style object it was given.
        /// </summary>
        public static Xamarin.Forms.Style FillAndExpandMenuGrid;
        public static Xamarin.Forms.Style ButtonBackgroundGrid;

        //---Label--
        public static Xamarin.Forms.Style CaptionText;
        /// <summary>
        /// Each label style below builds its own full list of setters; none is based on another
        /// through BasedOn, so shared values such as FontResources.ScreenFont are repeated in each
        /// and must be changed in each.
        /// </summary>
        public static Xamarin.Forms.Style PopupCaptionText;
        public static Xamarin.Forms.Style MenuTitleText;
        public static Xamarin.Forms.Style StatusText;
        public static Xamarin.Forms.Style ScreenTextDark;
        public static Xamarin.Forms.Style EnumItemText;
        public static Xamarin.Forms.Style RegistrationText;
        public static Xamarin.Forms.Style RegistrationHyperlinkText;
        public static Xamarin.Forms.Style LicenseStatusText;
        public static Xamarin.Forms.Style ScreenTextLight;
        public static Xamarin.Forms.Style ScreenTextBTAddress;
        public static Xamarin.Forms.Style ScreenTextSmall;

        //---Entry--
        public static Xamarin.Forms.Style ScreenEditText;

        //--Button--
        public static Xamarin.Forms.Style ButtonText;

        //---CheckBox--
        public static Xamarin.Forms.Style ScreenCheckbox;

        //---Button--
        public static Xamarin.Forms.Style MenuButton;
        public static Xamarin.Forms.Style HomeMenuButton;
        public static Xamarin.Forms.Style ScreenButton;
        public static Xamarin.Forms.Style SettingsButton;
        public static Xamarin.Forms.Style TransparentButton;
        public static Xamarin.Forms.Style ButtonItem;

        //---Label--
        public static Xamarin.Forms.Style LabelItem;
        /// <summary>
        /// EditTextItem, EditTextItemCenter, EditTextItemStart and PickerTextItem target
        /// DaltaNorEntry, not Label, even though they sit under the Label heading; an element must
        /// be that entry type, or derive from it, to take them.
        /// </summary>
        public static Xamarin.Forms.Style EditTextItem;
        public static Xamarin.Forms.Style EditTextItemCenter;
        public static Xamarin.Forms.Style EditTextItemStart;
        public static Xamarin.Forms.Style UnitItem;
        public static Xamarin.Forms.Style PickerTextItem;

        //---Button--
        public static Xamarin.Forms.Style BitButtonItem;

        //---Image--
        public static Xamarin.Forms.Style HamImage;
        public static Xamarin.Forms.Style BadgeImage;
        /// <summary>
        /// ConfigListText is a Label style, declared here after the image styles.
        /// </summary>
        public static Xamarin.Forms.Style ConfigListText;

        /// <summary>
        /// The runtime runs this once, before the first access to any AppStyles member; if any
        /// resource read here throws, the type initializer fails and every later access to
        /// AppStyles throws TypeInitializationException.
        /// </summary>
        static AppStyles()
        {
            // General Attributes
            var FillAndExpandGridStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Grid))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Grid.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.ColumnSpacingProperty, Value = 0},
                    new Setter { Property = Xamarin.Forms.Grid.RowSpacingProperty, Value = 0}
                }
            };
            // The grid just built fills and expands both ways with zero row and column spacing, so
            // its children sit edge to edge; the Expand part only matters when the grid's parent
            // is a StackLayout, where it claims the leftover space.
            FillAndExpandGrid = FillAndExpandGridStyle;

            // Same four setters as FillAndExpandGrid plus ColorResources.MenuBackground as the
            // background; it does not use BasedOn, so a change to the shared layout values has to
            // be made in both styles.
            var FillAndExpandMenuGridStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Grid))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Grid.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.ColumnSpacingProperty, Value = 0},
                    new Setter { Property = Xamarin.Forms.Grid.RowSpacingProperty, Value = 0},
                    new Setter { Property = Xamarin.Forms.Grid.BackgroundColorProperty, Value = ColorResources.MenuBackground}
                }
            };
            FillAndExpandMenuGrid = FillAndExpandMenuGridStyle;

            // ColumnSpacing comes from the idiom: a phone gets 1 and every other idiom (tablet,
            // desktop and so on) gets 2, unlike most styles here, which test for tablet. With
            // DarkGrey as the grid's background, each column gap shows as a line of that color
            // between the children.
            var ButtonBackgroundGridStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Grid))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Grid.BackgroundColorProperty, Value = ColorResources.DarkGrey},
                    new Setter { Property = Xamarin.Forms.Grid.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Grid.ColumnSpacingProperty, Value = Device.Idiom != TargetIdiom.Phone ? 2 : 1},
                    new Setter { Property = Xamarin.Forms.Grid.RowSpacingProperty, Value = 0}
                }
            };
            ButtonBackgroundGrid = ButtonBackgroundGridStyle;

            // Caption labels are start-aligned and vertically centered. Font size: a tablet gets
            // FontResources.Mediumn and every other idiom SmallMediumn; a desktop or TV, for
            // example, takes the phone size, because the test is against Tablet.
            var CaptionTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.CaptionText},
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start},
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.SmallMediumn : FontResources.Mediumn }
                }
            };
            CaptionText = CaptionTextStyle;

            // Same as CaptionText except that the text is centered horizontally and, off tablets,
            // the size is Small instead of SmallMediumn; tablets still get Mediumn.
            var PopupCaptionTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.CaptionText},
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.Small : FontResources.Mediumn }
                }
            };
            PopupCaptionText = PopupCaptionTextStyle;

            // Menu titles use the ScreenHeaderText color and TailTruncation, so a title wider than
            // its space is cut at the end with an ellipsis instead of wrapping onto more lines.
            // Sizes are Mediumn off tablets and Large on tablets.
            var MenuTitleTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.LineBreakModeProperty, Value = Xamarin.Forms.LineBreakMode.TailTruncation},
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.Mediumn : FontResources.Large }
                }
            };
            MenuTitleText = MenuTitleTextStyle;

            // Status text uses the smallest size pair here, xxSmall off tablets and xSmall on
            // tablets, and sets no alignment, so alignment stays at the Label defaults unless set
            // on the element.
            var StatusTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.StatusText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xxSmall : FontResources.xSmall }
                }
            };
            StatusText = StatusTextStyle;

            // ScreenTextDark and the four registration and license styles below share the
            // ScreenHeaderText color, a transparent background and ScreenFont; they differ only in
            // the font-size pair chosen by idiom, here xSmall off tablets and Small on tablets.
            var ScreenTextDarkStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small }
                }
            };
            ScreenTextDark = ScreenTextDarkStyle;

            // EnumItemText carries the same setters and values as RegistrationText, xxSmall off
            // tablets and xSmall on tablets; they are separate objects, so either can be changed
            // without touching the other.
            var EnumItemTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xxSmall : FontResources.xSmall }
                }
            };
            EnumItemText = EnumItemTextStyle;

            var RegistrationTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xxSmall : FontResources.xSmall }
                }
            };
            RegistrationText = RegistrationTextStyle;

            // No setter here adds an underline, a gesture or a link color; the only difference
            // from RegistrationText is the larger size pair, xSmall off tablets and Small on
            // tablets.
            var RegistrationHyperlinkTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small }
                }
            };
            RegistrationHyperlinkText = RegistrationHyperlinkTextStyle;

            // License status text has the widest gap between idioms: Small off tablets and Large
            // on tablets.
            var LicenseStatusTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenHeaderText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.Small : FontResources.Large }
                }
            };
            LicenseStatusText = LicenseStatusTextStyle;

            // ScreenTextLight, ScreenTextBTAddress and ScreenTextSmall set a fixed font size with
            // no idiom test, so a phone and a tablet render them at the same size. ScreenTextLight
            // uses the ScreenText color at Small.
            var ScreenTextLightStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = FontResources.Small }
                }
            };
            ScreenTextLight = ScreenTextLightStyle;

            // Same shape as ScreenTextSmall, also at xSmall, but colored with
            // ColorResources.BTAddress.
            var ScreenTextBTAddressStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.BTAddress},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = FontResources.xSmall }
                }
            };
            ScreenTextBTAddress = ScreenTextBTAddressStyle;

            var ScreenTextSmallStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenText},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = FontResources.xSmall }
                }
            };
            ScreenTextSmall = ScreenTextSmallStyle;

            // Targets DaltaNor.Controls.DaltaNorEntry so it can set that control's
            // HasEditUnderlineProperty; the underline choice comes from
            // AttributeResources.EditTextUnderline, which every entry style here shares. The font
            // size is a fixed Small, unlike the EditTextItem family, which follows the idiom.
            var ScreenEditTextStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.DaltaNorEntry))
            {
                Setters =
                {
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.HasEditUnderlineProperty, Value = AttributeResources.EditTextUnderline },
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center},
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.FontSizeProperty, Value = FontResources.Small }
                }
            };
            ScreenEditText = ScreenEditTextStyle;

            // The setters mix properties reached through Xamarin.Forms.Button with
            // ExtendedButton's own content-alignment properties; since the TargetType is
            // ExtendedButton, Xamarin.Forms refuses to apply this style to an element that is not
            // an ExtendedButton or derived from it. Border radius and width are zeroed and both
            // colors are transparent, leaving only the start-aligned xSmall text visible.
            var ButtonTextStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.ExtendedButton))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = DaltaNor.Controls.ExtendedButton.HorizontalContentAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start},
                    new Setter { Property = DaltaNor.Controls.ExtendedButton.VerticalContentAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.xSmall }
                }
            };
            ButtonText = ButtonTextStyle;

            // BackgroundColorProperty reached through Button is the VisualElement property, so it
            // applies to the CheckBox too; text color, font and size use the CheckBox's own
            // properties, with FontNameProperty in place of FontFamilyProperty. Start options keep
            // the control at the top-left of its space instead of stretching it.
            var ScreenCheckBoxStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.CheckBox))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = DaltaNor.Controls.CheckBox.TextColorProperty, Value = ColorResources.ScreenText },
                    new Setter { Property = DaltaNor.Controls.CheckBox.FontNameProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = DaltaNor.Controls.CheckBox.FontSizeProperty, Value = FontResources.Small },
                    new Setter { Property = DaltaNor.Controls.CheckBox.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Start },
                    new Setter { Property = DaltaNor.Controls.CheckBox.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Start }
                }
            };
            ScreenCheckbox = ScreenCheckBoxStyle;

            // Menu buttons are borderless and transparent, so only their text shows, at
            // SmallMediumn on every idiom; Start and Center options keep each button at its
            // content width at the start of the row.
            var MenuButtonStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.SmallMediumn },
                    new Setter { Property = Xamarin.Forms.Button.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Start },
                    new Setter { Property = Xamarin.Forms.Button.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center }
                }
            };
            MenuButton = MenuButtonStyle;


            // Identical to MenuButton except for the font size, which is Small instead of
            // SmallMediumn.
            var HomeMenuButtonStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.Small },
                    new Setter { Property = Xamarin.Forms.Button.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Start },
                    new Setter { Property = Xamarin.Forms.Button.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center }
                }
            };
            HomeMenuButton = HomeMenuButtonStyle;

            // Screen buttons get a ColorResources.Button fill with no border and a fixed Small
            // font; no layout options are set, so size and position come from the element or its
            // container.
            var ScreenButtonStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = ColorResources.Button },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.Small }
                }
            };
            ScreenButton = ScreenButtonStyle;

            // SettingsButton repeats ScreenButton except that tablets get Mediumn text instead of
            // Small.
            var SettingsButtonStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = ColorResources.Button },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.Small : FontResources.Mediumn }
                }
            };
            SettingsButton = SettingsButtonStyle;

            // With a transparent fill and border and FillAndExpand both ways, the button stretches
            // over its whole space while drawing nothing of its own; no font is set, so any text
            // uses the Button defaults.
            var TransparentButtonStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Xamarin.Forms.Button.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.Button.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.FillAndExpand }
                }
            };
            TransparentButton = TransparentButtonStyle;

            // Only the font is set, ScreenFont at Small; colors, border and layout stay at the
            // Button defaults or at values set on the element.
            var ButtonItemStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.Small },
                }
            };
            ButtonItem = ButtonItemStyle;

            // LabelItem and UnitItem below have the same four setters: start-aligned, vertically
            // centered, xSmall off tablets and Small on tablets. Neither sets a color or
            // background, so both take the Label defaults.
            var LabelItemStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start},
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            LabelItem = LabelItemStyle;

            // Text alignment inside the entry comes from AttributeResources.EditTextAlignment, so
            // EditTextItem and EditTextItemStart align the same way and one change there moves
            // both.
            var EditTextItemStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.DaltaNorEntry))
            {
                Setters =
                {
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.HasEditUnderlineProperty, Value = AttributeResources.EditTextUnderline},
                    new Setter { Property = Xamarin.Forms.Entry.HorizontalTextAlignmentProperty, Value = AttributeResources.EditTextAlignment},
                    new Setter { Property = Xamarin.Forms.Entry.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center},
                    new Setter { Property = Xamarin.Forms.Entry.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Entry.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            EditTextItem = EditTextItemStyle;

            // Instead of aligning the text, this variant sets HorizontalOptions to Center, so the
            // entry itself is placed in the middle of its container at its requested width, rather
            // than filling the width with text aligned inside it.
            var EditTextItemCenterStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.DaltaNorEntry))
            {
                Setters =
                {
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.HasEditUnderlineProperty, Value = AttributeResources.EditTextUnderline},
                    new Setter { Property = Xamarin.Forms.Entry.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center},
                    new Setter { Property = Xamarin.Forms.Entry.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center},
                    new Setter { Property = Xamarin.Forms.Entry.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Entry.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            EditTextItemCenter = EditTextItemCenterStyle;


            // Same as EditTextItem except for VerticalOptions Start, which pins the entry to the
            // top of a taller space instead of centering it.
            var EditTextItemStartStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.DaltaNorEntry))
            {
                Setters =
                {
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.HasEditUnderlineProperty, Value = AttributeResources.EditTextUnderline},
                    new Setter { Property = Xamarin.Forms.Entry.HorizontalTextAlignmentProperty, Value = AttributeResources.EditTextAlignment},
                    new Setter { Property = Xamarin.Forms.Entry.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Start},
                    new Setter { Property = Xamarin.Forms.Entry.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Entry.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            EditTextItemStart = EditTextItemStartStyle;

            // The local is named LabelUnitItemStyle but is stored in UnitItem; its setters match
            // LabelItem.
            var LabelUnitItemStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start},
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center},
                    new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            UnitItem = LabelUnitItemStyle;

            // IsReadOnly is true, so the user cannot type into the entry and only code or a
            // binding changes its text. Alignment comes from AttributeResources.PickerAlignment
            // rather than EditTextAlignment, so these fields can align differently from the
            // editable ones.
            var PickerTextItemStyle = new Xamarin.Forms.Style(typeof(DaltaNor.Controls.DaltaNorEntry))
            {
                Setters =
                {
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.IsReadOnlyProperty, Value = true},
                    new Setter { Property = DaltaNor.Controls.DaltaNorEntry.HasEditUnderlineProperty, Value = AttributeResources.EditTextUnderline},
                    new Setter { Property = Xamarin.Forms.Entry.HorizontalTextAlignmentProperty, Value = AttributeResources.PickerAlignment},
                    new Setter { Property = Xamarin.Forms.Entry.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center},
                    new Setter { Property = Xamarin.Forms.Entry.FontFamilyProperty, Value = FontResources.ScreenFont},
                    new Setter { Property = Xamarin.Forms.Entry.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small}
                }
            };
            PickerTextItem = PickerTextItemStyle;

            // Like ButtonItem, ScreenFont at Small, but with ColorResources.BitButtonBackground as
            // the fill.
            var BitButtonItemStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Button))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Button.FontFamilyProperty, Value = FontResources.ScreenFont },
                    new Setter { Property = Xamarin.Forms.Button.FontSizeProperty, Value = FontResources.Small },
                    new Setter { Property = Xamarin.Forms.Button.BackgroundColorProperty, Value = ColorResources.BitButtonBackground }
                }
            };
            BitButtonItem = BitButtonItemStyle;

            // Scale is a render transform applied after layout, so the image keeps its laid-out
            // size while drawing at 0.50 on every non-tablet and 0.40 on tablets; for example, a
            // 48-unit-wide image draws 24 or about 19 units wide. The style also sets Source, so
            // the element needs none of its own, and End and Center place it at the end of its
            // space, vertically centered.
            var HamImageStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Image))
            {
                Setters =
                {
					new Setter { Property = Xamarin.Forms.Image.ScaleProperty, Value = Device.Idiom != TargetIdiom.Tablet ? 0.50 : 0.40 },
                    new Setter { Property = Xamarin.Forms.Image.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.End },
                    new Setter { Property = Xamarin.Forms.Image.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.Image.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Xamarin.Forms.Image.SourceProperty, Value = ImageResources.HamburgerImage },
                }
            };
            HamImage = HamImageStyle;


			// The badge draws at scale 1, centered both ways, with the image from
			// ImageResources.Badge; as with HamImage, a Source set directly on the element
			// overrides the style's.
			var BadgeImageImageStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Image))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.Image.ScaleProperty, Value = 1 },
					new Setter { Property = Xamarin.Forms.Image.HorizontalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center },
					new Setter { Property = Xamarin.Forms.Image.VerticalOptionsProperty, Value = Xamarin.Forms.LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.Image.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = Xamarin.Forms.Image.SourceProperty, Value = ImageResources.Badge },
				}
			};
			BadgeImage = BadgeImageImageStyle;

			// Same setters as ScreenTextSmall apart from the size, which here follows the idiom:
			// xSmall off tablets and Small on tablets.
			var ConfigListTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.Label.BackgroundColorProperty, Value = Color.Transparent},
					new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = ColorResources.ScreenText},
					new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = FontResources.ScreenFont},
					new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = Device.Idiom != TargetIdiom.Tablet ? FontResources.xSmall : FontResources.Small }
				}
			};
			ConfigListText = ConfigListTextStyle;
		}
    }
}
