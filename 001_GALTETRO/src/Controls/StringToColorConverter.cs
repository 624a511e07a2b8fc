/*
 * Binds colour strings ("#RRGGBB", "#AARRGGBB" or a colour name) to Color properties; an empty
 * or unreadable string gives Color.Default.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GALTETRO
{
    public class StringToColorConverter : IValueConverter
    {
        static readonly ColorTypeConverter colorConverter = new ColorTypeConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Null, non-string and blank values all map to Color.Default before any parsing is
            // tried.
            if (string.IsNullOrWhiteSpace(text))
                return Color.Default;
            // The text is trimmed first, so surrounding spaces don't spoil a valid colour. Only
            // InvalidOperationException, which ColorTypeConverter raises for text it cannot read,
            // is turned into Color.Default.
            try
            {
                return (Color)colorConverter.ConvertFromInvariantString(text.Trim());
            }
            catch (InvalidOperationException)
            {
                return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverse direction: a Color becomes its hex string, and any other value becomes null.
            return value is Color color ? color.ToHex() : null;
        }
    }
}
