/*
 * Stand-in for SkiaSharp.Views.Forms (not served here); drawing itself is the real SkiaSharp.
 * SKCanvasView is a plain Xamarin.Forms view with nothing on screen: when it gets a size, or on
 * InvalidateSurface, it raises PaintSurface on an SKSurface of its size, so the paint handlers
 * really draw. ToSKColor converts a Xamarin.Forms colour.
 */
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public void InvalidateSurface()
        {
            var width = (int)Math.Ceiling(Width);
            var height = (int)Math.Ceiling(Height);
            if (width <= 0 || height <= 0 || PaintSurface == null)
            {
                return;
            }
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface(this, new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        static byte ToByte(double component)
        {
            return (byte)Math.Round(component * 255);
        }
    }
}
