/*
 * Adds a typed GetValue that casts the bindable property's stored object, so a mismatched type
 * throws on the cast.
 */
using Xamarin.Forms;

namespace DaltaNor.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}
