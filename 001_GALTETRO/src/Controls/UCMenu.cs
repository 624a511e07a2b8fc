/*
 * Dashboard menu tile: an icon (Source, tinted with TintColor by the platform) above its caption
 * (Text). The dashboard adds the tap gesture that opens the menu's page.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class UCMenu : StackLayout
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(UCMenu), null);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(UCMenu), null);

        /// <summary>
        /// Only stored. The constructor binds neither child to it, so the tint is not applied by
        /// this class.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(UCMenu), Color.Default);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }

        /// <summary>
        /// Builds the two children once. Both bind back to this control's own properties, so later
        /// changes to Source or Text update the icon and caption.
        /// </summary>
        public UCMenu()
        {
            Spacing = 5;
            // A fixed 40 by 40 icon, centred, with the caption 5 units below it, set by Spacing.
            var icon = new Image { HeightRequest = 40, WidthRequest = 40, HorizontalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Source), source: this));
            var caption = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 14 };
            caption.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            // The icon is added before the caption, so it sits above it: a StackLayout stacks
            // vertically by default.
            Children.Add(icon);
            Children.Add(caption);
        }
    }
}
