/*
 * XAML markup extension {i18n:Translate Key} (or Text=Key): the text of that key in
 * GALTETRO.Resx.AppResources for the current culture, or the key itself when the resources
 * hold no such entry.
 */
using System;
using GALTETRO.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
