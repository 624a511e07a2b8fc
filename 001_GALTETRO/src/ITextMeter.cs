/*
 * Returns a double measured for text at a given width and font size, with an optional font name.
 */
namespace GALTETRO
{
    public interface ITextMeter
    {
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
    }
}
