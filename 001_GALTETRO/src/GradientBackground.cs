/*
 * Paints a linear gradient in a rounded rectangle behind content, using a SkiaSharp canvas that
 * fills the view. Colours, direction and corner radii are bindable properties, and each paint
 * reads their current values. Changing StartColor or EndColor swaps in a new canvas, which forces
 * a fresh paint; the other colour properties take effect only when a later paint runs. The paint
 * handler works out the gradient's end from the surface size and the Horizontal flag, picks two or
 * five colours by AllColor, and fills the whole surface.
 */
using System;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
namespace GALTETRO
{
    public class GradientBackground : ContentView
    {
        /// <summary>
        /// Defaults to transparent. The change callback fires only when the stored value really
        /// changes, and it rebuilds the canvas so the new colour shows.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create("StartColor", typeof(Xamarin.Forms.Color), typeof(GradientBackground), Xamarin.Forms.Color.Transparent,BindingMode.OneWay,null, OnStartColorChanged);
        public Xamarin.Forms.Color StartColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(StartColorProperty);
            }
            set
            {
                // Setting an equal colour returns early, so neither the change callback nor the
                // extra notification runs.
                if (StartColor == value)
                {
                    return;
                }
                SetValue(StartColorProperty, value);
                OnPropertyChanged("StartColor");
            }
        }
        /// <summary>
        /// Static callback registered with the property; a bindable of any other type is ignored
        /// rather than cast.
        /// </summary>
        public static void OnStartColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is GradientBackground))
            {
                return;
            }
            ((GradientBackground)bindable).OnStartColorItemChanged((Xamarin.Forms.Color)oldValue, (Xamarin.Forms.Color)newValue);
        }

        /// <summary>
        /// Replaces Content with a new canvas wired to the same paint handler, so the new view
        /// paints with the current property values. The old and new colours are passed in, but
        /// painting reads the properties directly.
        /// </summary>
        public void OnStartColorItemChanged(Xamarin.Forms.Color oldValue,Xamarin.Forms.Color newValue)
        {
            var canvasView = new SkiaSharp.Views.Forms.SKCanvasView();
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create("EndColor", typeof(Xamarin.Forms.Color), typeof(GradientBackground), Xamarin.Forms.Color.Transparent, BindingMode.OneWay, null, OnEndColorChanged);
        public Xamarin.Forms.Color EndColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(EndColorProperty);
            }
            set
            {
                if (EndColor == value)
                {
                    return;
                }
                SetValue(EndColorProperty, value);
                OnPropertyChanged("EndColor");
            }
        }
        public static void OnEndColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is GradientBackground))
            {
                return;
            }
            ((GradientBackground)bindable).OnEndColorItemChanged((Xamarin.Forms.Color)oldValue, (Xamarin.Forms.Color)newValue);
        }

        /// <summary>
        /// Same canvas rebuild as for StartColor, so a change to either end colour repaints.
        /// </summary>
        public void OnEndColorItemChanged(Xamarin.Forms.Color oldValue, Xamarin.Forms.Color newValue)
        {
            var canvasView = new SkiaSharp.Views.Forms.SKCanvasView();
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }

        /// <summary>
        /// Used only in five-colour mode. It has no change callback, so a new value shows at the
        /// next paint started some other way, such as a StartColor change.
        /// </summary>
        public static readonly BindableProperty SecondColorColorProperty = BindableProperty.Create("SecondColor", typeof(Xamarin.Forms.Color), typeof(GradientBackground), Xamarin.Forms.Color.Transparent);
        public Xamarin.Forms.Color SecondColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(SecondColorColorProperty);
            }
            set
            {
                if (SecondColor == value)
                {
                    return;
                }
                SetValue(SecondColorColorProperty, value);
                OnPropertyChanged("SecondColor");
            }
        }
        /// <summary>
        /// Third stop of the five-colour gradient; like SecondColor, it applies at the next paint.
        /// </summary>
        public static readonly BindableProperty ThirdColorColorProperty = BindableProperty.Create("ThirdColor", typeof(Xamarin.Forms.Color), typeof(GradientBackground), Xamarin.Forms.Color.Transparent);
        public Xamarin.Forms.Color ThirdColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(ThirdColorColorProperty);
            }
            set
            {
                if (ThirdColor == value)
                {
                    return;
                }
                SetValue(ThirdColorColorProperty, value);
                OnPropertyChanged("ThirdColor");
            }
        }
        /// <summary>
        /// Fourth stop of the five-colour gradient, applied at the next paint like SecondColor.
        /// </summary>
        public static readonly BindableProperty FourthColorColorProperty = BindableProperty.Create("FourthColor", typeof(Xamarin.Forms.Color), typeof(GradientBackground), Xamarin.Forms.Color.Transparent);
        public Xamarin.Forms.Color FourthColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(FourthColorColorProperty);
            }
            set
            {
                if (FourthColor == value)
                {
                    return;
                }
                SetValue(FourthColorColorProperty, value);
                OnPropertyChanged("FourthColor");
            }
        }


        public static readonly BindableProperty StartPointProperty = BindableProperty.Create("StartPoint", typeof(SkiaSharp.SKPoint), typeof(GradientBackground));
        public SkiaSharp.SKPoint StartPoint
        {
            get
            {
                return (SkiaSharp.SKPoint)GetValue(StartPointProperty);
            }
            set
            {
                if (StartPoint == value)
                {
                    return;
                }
                SetValue(StartPointProperty, value);
                OnPropertyChanged("StartPoint");
            }
        }
        /// <summary>
        /// Overwritten at every paint from the surface size and Horizontal, so a value set from
        /// outside does not survive the next paint.
        /// </summary>
        public static readonly BindableProperty EndPointProperty = BindableProperty.Create("EndPoint", typeof(SkiaSharp.SKPoint), typeof(GradientBackground));
        public SkiaSharp.SKPoint EndPoint
        {
            get
            {
                return (SkiaSharp.SKPoint)GetValue(EndPointProperty);
            }
            set
            {
                if (EndPoint == value)
                {
                    return;
                }
                SetValue(EndPointProperty, value);
                OnPropertyChanged("EndPoint");
            }
        }
        /// <summary>
        /// True runs the gradient left to right across the width; false runs it top to bottom down
        /// the height.
        /// </summary>
        public static readonly BindableProperty HorizontalProperty = BindableProperty.Create("Horizontal", typeof(bool), typeof(GradientBackground));
        public bool Horizontal
        {
            get
            {
                return (bool)GetValue(HorizontalProperty);
            }
            set
            {
                if (Horizontal == value)
                {
                    return;
                }
                SetValue(HorizontalProperty, value);
                OnPropertyChanged("Horizontal");
            }
        }
        public static readonly BindableProperty BodyContentProperty = BindableProperty.Create("BodyContent", typeof(Xamarin.Forms.ContentView), typeof(GradientBackground));
        public ContentView BodyContent
        {
            get
            {
                return (ContentView)GetValue(BodyContentProperty);
            }
            set
            {
                if (object.Equals(BodyContent, value))
                {
                    return;
                }
                SetValue(BodyContentProperty, value);
                OnPropertyChanged("BodyContent");
            }
        }

        /// <summary>
        /// True blends Start, Second, Third, Fourth and End in that order; false blends only Start
        /// and End.
        /// </summary>
        public static readonly BindableProperty AllColorProperty = BindableProperty.Create("AllColor", typeof(bool), typeof(GradientBackground));
        public bool AllColor
        {
            get
            {
                return (bool)GetValue(AllColorProperty);
            }
            set
            {
                if (AllColor == value)
                {
                    return;
                }
                SetValue(AllColorProperty, value);
                OnPropertyChanged("AllColor");
            }
        }
        /// <summary>
        /// Corner radius along x, in surface pixels. With both radii at the default 0, the
        /// rectangle has square corners.
        /// </summary>
        public static readonly BindableProperty xRadiusProperty = BindableProperty.Create("xRadius", typeof(float), typeof(GradientBackground), 0.0f);
        public float xRadius
        {
            get
            {
                return (float)GetValue(xRadiusProperty);
            }
            set
            {
                if (xRadius == value)
                {
                    return;
                }
                SetValue(xRadiusProperty, value);
                OnPropertyChanged("xRadius");
            }
        }
        public static readonly BindableProperty yRadiusProperty = BindableProperty.Create("yRadius", typeof(float), typeof(GradientBackground), 0.0f);
        public float yRadius
        {
            get
            {
                return (float)GetValue(yRadiusProperty);
            }
            set
            {
                if (yRadius == value)
                {
                    return;
                }
                SetValue(yRadiusProperty, value);
                OnPropertyChanged("yRadius");
            }
        }
        /// <summary>
        /// Creates the first canvas so the view paints even if no colour property is ever set.
        /// </summary>
        public GradientBackground()
        {
            var canvasView = new SKCanvasView();
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }
        /// <summary>
        /// Runs on every canvas paint. Sizes come from args.Info in surface pixels, so the gradient
        /// and the rounded rectangle always span the full surface, whatever its layout size.
        /// </summary>
        public void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // Get the info about the drawing surface
            SkiaSharp.SKImageInfo info = args.Info;

            // Get the SKCanvas object from the surface
            SkiaSharp.SKCanvas canvas = args.Surface.Canvas;

            // Clears to transparent so that pixels outside the rounded corners do not keep an
            // earlier frame.
            canvas.Clear();
            canvas.Save();

            // For a 300 by 120 pixel surface, horizontal mode gives an end point of (300, 0) and
            // vertical mode gives (0, 120). The gradient always starts at (0, 0).
            if (Horizontal)
            {
                EndPoint = new SkiaSharp.SKPoint { X = info.Width, Y = 0 };
            }
            else
            {
                EndPoint = new SkiaSharp.SKPoint { X = 0, Y = info.Height };
            }
            
            SkiaSharp.SKColor[] colors = new SkiaSharp.SKColor[8];
            // With null positions, SkiaSharp spaces the colours evenly. Five colours therefore sit
            // at 0, 0.25, 0.5, 0.75 and 1 along the line, so on a 300 pixel wide horizontal view
            // ThirdColor is pure at x = 150.
            if (AllColor)
            {
                colors = new SkiaSharp.SKColor[]
                {
                    StartColor.ToSKColor() ,
                    SecondColor.ToSKColor() ,
                    ThirdColor.ToSKColor(),
                    FourthColor.ToSKColor(),
                    EndColor.ToSKColor()
                };
            }
            else
            {
                colors = new SkiaSharp.SKColor[]
                {
                    StartColor.ToSKColor() ,
                    EndColor.ToSKColor()
                };
            }
            // Clamp keeps the end colours past either end of the line, which here spans the whole
            // surface in its direction.
            using (SkiaSharp.SKShader shader = SkiaSharp.SKShader.CreateLinearGradient(
                new SkiaSharp.SKPoint(0, 0),
                EndPoint,colors,null,SkiaSharp.SKShaderTileMode.Clamp
                ))
            using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint
            {
                Style = SkiaSharp.SKPaintStyle.Fill,
                Shader = shader
            })
            {
                // Fills the full surface rectangle with the gradient, rounding the corners by xRadius
                // and yRadius.
                canvas.DrawRoundRect(new SkiaSharp.SKRoundRect(new SkiaSharp.SKRect(0,0,info.Width, info.Height),xRadius,yRadius), paint);
            }

        }

    }
}
