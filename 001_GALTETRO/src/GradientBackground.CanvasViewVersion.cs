/*
 * Draws a filled rounded rectangle with a two-colour linear gradient on a SkiaSharp canvas.
 * Bindable properties set the colours, the direction and the corner radii. The constructor hooks
 * the paint-surface event. Each repaint reads the current property values and draws over the full
 * surface size.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace GALTETRO
{
    class GradientBackground : SKCanvasView
    {
        /// <summary>
        /// Both colour properties are bindable with TwoWay mode, and the paint handler reads them
        /// on each repaint.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientBackground), null, BindingMode.TwoWay, null, null);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientBackground), null, BindingMode.TwoWay, null, null);

        public static readonly BindableProperty HorizontalProperty = BindableProperty.Create(nameof(Horizontal), typeof(bool), typeof(GradientBackground), false, BindingMode.TwoWay, null, null);

        public bool Horizontal
        {
            set { SetValue(HorizontalProperty, value); }
            get { return (bool)GetValue(HorizontalProperty); }
        }

        /// <summary>
        /// The radii are fractions of the surface size. Drawing multiplies xRadius by the surface
        /// width and yRadius by the height. For example, the default 3.33333e-3 on a 600-pixel-wide
        /// surface gives an x radius of about 2 pixels.
        /// </summary>
        public static readonly BindableProperty xRadiusProperty = BindableProperty.Create(nameof(xRadius), typeof(float), typeof(GradientBackground), 3.33333e-3f, BindingMode.TwoWay, null, null);

        public static readonly BindableProperty yRadiusProperty = BindableProperty.Create(nameof(yRadius), typeof(float), typeof(GradientBackground), 6.66667e-3f, BindingMode.TwoWay, null, null);

        public Color StartColor
        {
            set
            {
                SetValue(StartColorProperty, value);
            }
            get
            {
                return (Color)GetValue(StartColorProperty);
            }
        }

        public Color EndColor
        {
            set
            {
                SetValue(EndColorProperty, value);
            }
            get
            {
                return (Color)GetValue(EndColorProperty);
            }
        }

        public float xRadius
        {
            set { SetValue(xRadiusProperty, value); }
            get { return (float)GetValue(xRadiusProperty); }
        }

        public float yRadius
        {
            set { SetValue(yRadiusProperty, value); }
            get { return (float)GetValue(yRadiusProperty); }
        }

        public GradientBackground()
        {
            // The handler is attached once here, so every repaint of the view goes through
            // OnCanvasViewPaintSurface.
            PaintSurface += OnCanvasViewPaintSurface;
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // The info size is in surface pixels, so the gradient end points and the corner radii
            // scale with the physical canvas, not with layout units.
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;

            SKCanvas canvas = surface.Canvas;
            if (StartColor != null)
            {
                
                SKPaint paint = new SKPaint();
                paint.Style = SKPaintStyle.Fill;
                
                // When Horizontal is true, the gradient runs from the left edge to the right edge.
                // Otherwise it runs diagonally from the top-left corner to the bottom-right
                // corner. The stops 0 and 1 put the colours exactly at the end points. Every point
                // of the rectangle projects between them, so the Repeat tile mode never shows.
                if(Horizontal)
                    paint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, 0), new SKPoint(info.Width, 0), new SKColor[] {
                        StartColor.ToSKColor(),
                        EndColor.ToSKColor() },
                        new float[] { 0, 1}, SKShaderTileMode.Repeat);

                else
                    paint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, 0), new SKPoint(info.Width, info.Height), new SKColor[] {
                        StartColor.ToSKColor(),
                        EndColor.ToSKColor() },
                        new float[] { 0, 1}, SKShaderTileMode.Repeat);

                // The rectangle covers the whole surface, and the corner radii are scaled per axis
                // as described at the radius properties.
                canvas.DrawRoundRect(new SKRect(0,0,info.Width,info.Height), xRadius * info.Width, yRadius * info.Height, paint);
            }
        }   
    }
}
