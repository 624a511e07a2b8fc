/*
 * Reads a color from the current theme: resId must be a theme attribute, resolved through
 * references to its final value, whose Data is taken as an ARGB color; any exception returns
 * white.
 */
using System;
using Android;
using Android.Graphics;
using Android.Util;
using AndroidX.Core.Widget;
using Color = Android.Graphics.Color;
using Xamarin.Forms;

namespace GALTETRO.Droid
{
    public static class ColorExtensions
    {
        public static Color GetColorByResourceId(this Android.Content.Context context, int resId)
        {
            try
            {
                TypedValue typedValue = new TypedValue();
                context.Theme.ResolveAttribute(resId, typedValue, true);
                return new Color(typedValue.Data);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
                return Color.White;
            }
        }
    }
}
