/*
 * Declares locale operations: get the current value as a string, or set it with or without a
 * culture-coded item.
 */
namespace GALTETRO
{
    public interface ILocale
    {
        string GetCurrent();
        void SetLocale();
        void SetLocale(LocaleItemWithCultureCode localeItem);
    }
}
