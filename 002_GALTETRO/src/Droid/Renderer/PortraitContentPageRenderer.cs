/*
 * Keeps every PortraitContentPage in portrait. Each time the page's window visibility changes, the
 * hosting Activity's requested orientation is set to portrait. This relies on the renderer's
 * Context being an Activity, and the cast throws if it is not.
 */
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using GALTETRO.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GALTETRO.PortraitContentPage), typeof(PortraitContentPageRenderer))]
namespace GALTETRO.Droid.Renderer
{
    public class PortraitContentPageRenderer : PageRenderer
    {
        public PortraitContentPageRenderer(Context context) : base (context)
        {

        }
       
        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);

            ((Android.App.Activity)this.Context).RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
