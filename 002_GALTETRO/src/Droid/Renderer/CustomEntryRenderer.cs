/*
 * Renders CustomEntry on Android. When the native control is created, it can give the control a
 * rounded, bordered background, initial text and a hint colour, and it always adds horizontal
 * padding. Afterwards it copies typed text back into EntryText. DpToPixels converts the
 * density-independent sizes to pixels.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using GALTETRO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomEntry), typeof(GALTETRO.Droid.Renderer.CustomEntryRenderer))]
namespace GALTETRO.Droid.Renderer
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control and NewElement are both required; when the element is being detached,
            // NewElement is null and nothing is styled.
            if (Control != null && e.NewElement != null)
            {
                CustomEntry element = (CustomEntry)Element;

                // set up a shape drawable to display the rectangle w/ border
                if (element.IsCurvedCornersEnabled)
                {
                    GradientDrawable gd = new GradientDrawable();
                    gd.SetShape(ShapeType.Rectangle);
                    gd.SetColor(element.BackgroundColor.ToAndroid());
                    // BorderWidth goes to SetStroke as raw pixels, while the corner radius is
                    // converted: CornerRadius 10 at density 2 gives 20 px.
                    gd.SetStroke(element.BorderWidth, element.BorderColor.ToAndroid());
                    gd.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(element.CornerRadius)));
                    Control.SetBackground(gd);
                    Control.Text = element.EntryText;
                    // CustomPlaceHolderColor must be a string that Color.ParseColor accepts, such
                    // as #RRGGBB, or this line throws.
                    Control.SetHintTextColor(global::Android.Graphics.Color.ParseColor(element.CustomPlaceHolderColor));
                }

                // Add padding to the left of the box
                Control.SetPadding((int)DpToPixels(this.Context, Convert.ToSingle(12)),
                                   Control.PaddingTop,
                                   (int)DpToPixels(this.Context, Convert.ToSingle(12)),
                                   Control.PaddingBottom);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            CustomEntry element = (CustomEntry)this.Element;

            // Keeps EntryText equal to the native control's text after each Text change.
            if (e.PropertyName == "Text")
                element.EntryText = Control.Text;
        }

        // from https://forums.xamarin.com/discussion/4414/programatically-set-corner-radius-of-view
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            // ApplyDimension with Dip multiplies by the screen density: 12 dp at density 2.625
            // gives 31.5, which the padding cast truncates to 31.
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
