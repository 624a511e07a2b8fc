/*
 * Stand-in for Android.Graphics, Android.Graphics.Drawables and Android.Media: colours, drawables
 * that keep their settings, typefaces from the app's assets, and bitmaps that really decode, scale,
 * rotate and compress image files (through SkiaSharp), with the EXIF orientation read from the file.
 */
using System;
using System.Globalization;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;
        public Color(int argb) { this.argb = unchecked((uint)argb); }
        public Color(byte r, byte g, byte b, byte a = 255) { argb = (uint)(a << 24 | r << 16 | g << 8 | b); }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() => unchecked((int)argb);
        public override string ToString() => A == 255 ? $"#{R:X2}{G:X2}{B:X2}" : $"#{A:X2}{R:X2}{G:X2}{B:X2}";

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(0x88, 0x88, 0x88);
        public static Color Transparent => new Color(0, 0, 0, 0);

        /// <summary>"#RRGGBB", "#AARRGGBB" or one of Android's colour names; anything else throws.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
            switch (colorString?.ToLowerInvariant())
            {
                case "black": return Black;
                case "white": return White;
                case "gray": case "grey": return Gray;
                case "red": return new Color(255, 0, 0);
                case "green": return new Color(0, 255, 0);
                case "blue": return new Color(0, 0, 255);
                case "yellow": return new Color(255, 255, 0);
                case "cyan": case "aqua": return new Color(0, 255, 255);
                case "magenta": case "fuchsia": return new Color(255, 0, 255);
                case "lightgray": case "lightgrey": return new Color(0xCC, 0xCC, 0xCC);
                case "darkgray": case "darkgrey": return new Color(0x44, 0x44, 0x44);
                case "transparent": return Transparent;
            }
            // Android throws IllegalArgumentException here, and it also accepts lime, maroon,
            // navy, olive, purple, silver and teal, which this stub rejects.
            throw new Java.Lang.RuntimeException("Unknown color: " + colorString);
        }
    }

    [Flags]
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string path, TypefaceStyle style = TypefaceStyle.Normal) { Path = path; Style = style; }
        public string Path { get; }
        public TypefaceStyle Style { get; }
        public static Typeface Default { get; } = new Typeface(null);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Path, style);

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            if (!File.Exists(Android.Content.Res.AssetManager.PathOf(path))) throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface(path);
        }
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public PaintFlags Flags { get; set; }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Value = SKMatrix.Identity;
        public void SetScale(float sx, float sy, float px, float py) => Value = SKMatrix.CreateScale(sx, sy, px, py);
        public bool PostRotate(float degrees) { Value = Value.PostConcat(SKMatrix.CreateRotationDegrees(degrees)); return true; }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap Pixels;
        internal Bitmap(SKBitmap pixels) { Pixels = pixels; }
        public int Width => Pixels.Width;
        public int Height => Pixels.Height;
        public void Recycle() => Pixels.Dispose();

        public sealed class Config : Java.Lang.Object
        {
            Config() { }
            public static Config Argb8888 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat Format;
            CompressFormat(SKEncodedImageFormat format) { Format = format; }
            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);
            public static CompressFormat Webp { get; } = new CompressFormat(SKEncodedImageFormat.Webp);
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.RuntimeException("width and height must be > 0");
            var pixels = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
            pixels.Erase(SKColors.Transparent);
            return new Bitmap(pixels);
        }

        /// <summary>The part of source transformed by m, in a bitmap just large enough to hold it.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // A new bitmap is made even for the whole source under a null or identity matrix,
            // whereas Android can return the immutable source itself.
            var matrix = m?.Value ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = CreateBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), Config.Argb8888);
            using (var canvas = new SKCanvas(result.Pixels))
            {
                canvas.SetMatrix(SKMatrix.CreateTranslation(-bounds.Left, -bounds.Top).PreConcat(matrix));
                using var image = SKImage.FromBitmap(source.Pixels);
                canvas.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), filter ? new SKSamplingOptions(SKFilterMode.Linear) : SKSamplingOptions.Default);
            }
            return result;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using var image = SKImage.FromBitmap(Pixels);
            using var data = image.Encode(format.Format, quality);
            if (data == null) return false;
            data.SaveTo(stream);
            return true;
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public bool InPurgeable { get; set; }
            public bool InInputShareable { get; set; }
            public byte[] InTempStorage { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>Null when the file can't be decoded, or when only its bounds were asked for.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            using var codec = File.Exists(pathName) ? SKCodec.Create(pathName) : null;
            if (codec == null) { if (opts != null) { opts.OutWidth = -1; opts.OutHeight = -1; } return null; }
            // As on Android, the sample size is taken down to a power of 2.
            var sample = 1;
            while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2;
            var width = codec.Info.Width / sample;
            var height = codec.Info.Height / sample;
            if (opts != null) { opts.OutWidth = width; opts.OutHeight = height; }
            if (opts != null && opts.InJustDecodeBounds) return null;
            var full = SKBitmap.Decode(codec);
            if (full == null) return null;
            if (sample == 1) return new Bitmap(full);
            using (full) return new Bitmap(full.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear)));
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly SKCanvas canvas;
        Matrix matrix = new Matrix();
        public Canvas(Bitmap bitmap) { canvas = new SKCanvas(bitmap.Pixels); }
        public Matrix Matrix
        {
            // The stored Matrix object is returned here, whereas Android hands back a copy. In
            // both cases, changing the returned matrix does not reach the canvas until it is
            // assigned again.
            get => matrix;
            set { matrix = value ?? new Matrix(); canvas.SetMatrix(matrix.Value); }
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            using var image = SKImage.FromBitmap(bitmap.Pixels);
            var sampling = paint != null && paint.Flags.HasFlag(PaintFlags.FilterBitmap) ? new SKSamplingOptions(SKFilterMode.Linear) : SKSamplingOptions.Default;
            canvas.DrawImage(image, left, top, sampling);
            canvas.Flush();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

    public abstract class Drawable : Java.Lang.Object { }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public Color Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }
        public void SetShape(ShapeType shape) => Shape = shape;
        public void SetColor(Color color) => Color = color;
        public void SetColor(int argb) => Color = new Color(argb);
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}

namespace Android.Media
{
    public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

    /// <summary>Reads the orientation tag of an image file.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        readonly int orientation;

        public ExifInterface(string filename)
        {
            using var codec = File.Exists(filename) ? SKCodec.Create(filename) : null;
            if (codec == null) throw new Java.IO.IOException("Cannot read " + filename);
            orientation = (int)codec.EncodedOrigin;
        }

        /// <summary>
        /// Only the orientation tag is read, so every other tag gives defaultValue here, whereas
        /// Android's ExifInterface also reads the file's other tags.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation != 0 ? orientation : defaultValue;
    }
}
