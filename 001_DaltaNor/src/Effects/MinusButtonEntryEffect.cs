/*
 * Wraps the given effect identifier in a Xamarin.Forms RoutingEffect, which resolves the platform
 * effect registered under it.
 */
using Xamarin.Forms;

namespace DaltaNor.Effects
{
    public class MinusButtonEntryEffect : RoutingEffect
    {
        public MinusButtonEntryEffect() : base("Xamarin.MinusButtonEntryEffect")
        {
        }
    }
}
