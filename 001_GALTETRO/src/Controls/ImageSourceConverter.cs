/*
 * Binds a base64 picture (such as a profile picture) to an image's Source through
 * GlobalAlert.ImageSourceConverter, which falls back to the default person icon; no picture
 * gives no source.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GALTETRO
{
    public class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var base64 = value as string;
            if (string.IsNullOrEmpty(base64))
                return null;
            return new GlobalAlert().ImageSourceConverter(base64);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
