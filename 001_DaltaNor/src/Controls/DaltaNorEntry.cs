/*
 * Adds a bindable HasEditUnderline flag to Entry for a platform renderer to read.
 */
using Xamarin.Forms;

namespace DaltaNor.Controls
{
    /// <summary>
    /// Entry whose underline a platform renderer may hide.
    /// </summary>
    public class DaltaNorEntry : Entry
    {
        /// <summary>
        /// Defaults to true, so the underline stays until a page sets it false.
        /// </summary>
        public static readonly BindableProperty HasEditUnderlineProperty =
            BindableProperty.Create(nameof(HasEditUnderline), typeof(bool), typeof(DaltaNorEntry), true);

        public bool HasEditUnderline
        {
            get { return (bool)GetValue(HasEditUnderlineProperty); }
            set { SetValue(HasEditUnderlineProperty, value); }
        }
    }
}
