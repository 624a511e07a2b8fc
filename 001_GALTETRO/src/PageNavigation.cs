/*
 * Declares a plain page base class and a routing effect that platform code resolves by its
 * group-qualified effect name.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace GALTETRO
{
    public class PortraitContentPage : ContentPage
    {
        public PortraitContentPage()
        {
        }
    }
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("GALTETRO.SafeAreaPaddingEffect")
        {
        }
    }
}
