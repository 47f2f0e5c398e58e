/*
 * Adds horizontal and vertical TextAlignment properties to Button, both defaulting to Center. Each
 * CLR property only reads or writes its BindableProperty, so code, bindings and styles all see the
 * same stored value.
 */
using Xamarin.Forms;

namespace DaltaNor.Controls
{
    /// <summary>
    /// Button whose text alignment a platform renderer may apply.
    /// </summary>
    public class ExtendedButton : Button
    {
        /// <summary>
        /// Registered under the CLR property's name, which XAML bindings and styles use to find it;
        /// renaming one without the other breaks that lookup.
        /// </summary>
        public static readonly BindableProperty HorizontalContentAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalContentAlignment), typeof(TextAlignment), typeof(ExtendedButton), TextAlignment.Center);

        public static readonly BindableProperty VerticalContentAlignmentProperty =
            BindableProperty.Create(nameof(VerticalContentAlignment), typeof(TextAlignment), typeof(ExtendedButton), TextAlignment.Center);

        public TextAlignment HorizontalContentAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        public TextAlignment VerticalContentAlignment
        {
            get { return (TextAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }
    }
}
