/*
 * Title shown in a page's navigation bar: a label holding Title.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class NavigationTitleView : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationTitleView), null);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public NavigationTitleView()
        {
            // Tail truncation keeps a long title on a single line, cut at its end, instead of
            // wrapping it in the bar.
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The binding's source is this control, so the label follows every later change of
            // Title, not only its value at construction.
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            Content = titleLabel;
        }
    }
}
