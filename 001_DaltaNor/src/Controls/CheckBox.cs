using Xamarin.Forms;

namespace DaltaNor.Controls
{
    /// <summary>
    /// Check box drawn by a platform renderer; text colour and size come from Button, the font by name.
    /// </summary>
    public class CheckBox : Button
    {
        public static readonly BindableProperty FontNameProperty =
            BindableProperty.Create(nameof(FontName), typeof(string), typeof(CheckBox), null);

        public string FontName
        {
            get { return (string)GetValue(FontNameProperty); }
            set { SetValue(FontNameProperty, value); }
        }
    }
}
