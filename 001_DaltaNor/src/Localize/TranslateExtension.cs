/*
 * A XAML markup extension that swaps its Text key for the matching string in the TextResource
 * resources. It uses the culture that the platform ILocalize service reports when the extension is
 * constructed.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaNor.Localize
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo _ci;
        const string _resourceId = "DaltaNor.TextResources.TextResource";

        public TranslateExtension()
        {
            _ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key yields an empty string without touching the resources.
            if (Text == null)
                return string.Empty;

            var resourceManager = new ResourceManager(_resourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resourceManager.GetString(Text, _ci);
            // A key with no translation is shown as the raw key, so missing entries stay visible
            // on screen.
            if (translation == null)
                return Text; // returns the Key

            return translation;
        }
    }
}
