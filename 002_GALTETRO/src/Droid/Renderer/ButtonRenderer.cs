/*
 * Subclasses the Xamarin.Forms Android button renderer without adding behaviour; the constructor
 * only passes the context to the base.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using GALTETRO;
using ImageCircle.Forms.Plugin.Droid;

namespace GALTETRO.Droid.Renderer
{
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ButtonRenderer(Context context) : base(context)
        {

        }

    }
}
