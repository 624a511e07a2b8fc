/*
 * Pairs a language tag keyword with its default text and its translation for one language.
 */
namespace GALTETRO
{
    public class LanguageTagMobileGet_Result
    {
        public string KeyWord { get; set; }

        public string DefaultTagText { get; set; }

        public int? LanguageId { get; set; }

        public int LanguageTagId { get; set; }

        public string TranslationLanguage { get; set; }
    }
}
