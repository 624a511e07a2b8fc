/*
 * Builds, in code, the view for one learning-item tile: a rounded gradient background beneath a
 * centered grid that holds a status icon beside a column with the name, a progress bar overlaid
 * with percentage text, and dates. Every item-specific value comes from bindings to properties of
 * the BindingContext (TileStartColor, TileEndColor, StatusIcon, Name, CompletionPercentage,
 * Percentage, Dates). The returned view therefore holds no item data itself.
 */
using FreshMvvm;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class MyLearningPage : ContentPage
    {
        /// <summary>
        /// The same color is passed as both the start and end color of the progress bar, so the bar
        /// is drawn in one flat color.
        /// </summary>
        private static readonly Color ProgressColor = Color.FromHex("#F25A73");

        /// <summary>
        /// Each call builds a new view tree, so separate tiles share no child views.
        /// </summary>
        private static View CreateLearningItemView()
        {
            var tile = new Grid
            {
                Padding = new Thickness(0)
            };

            // The background is added to the tile before the content, and later Grid children draw
            // on top, so it sits underneath the content in the same single cell.
            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            background.SetValue(GradientBackground.HorizontalProperty, true);
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            background.SetValue(GradientBackground.xRadiusProperty, 20f);
            background.SetValue(GradientBackground.yRadiusProperty, 20f);
            tile.Children.Add(background);

            // The 110 width request limits how wide the centered icon-and-details block asks to be
            // inside the tile.
            var content = new Grid
            {
                Padding = new Thickness(8),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                WidthRequest = 110
            };
            // There is one auto-sized row with two auto columns: column 0 holds the icon and
            // column 1 holds the details grid.
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusIcon = new TintedImage
            {
                HeightRequest = 30,
                WidthRequest = 30,
                TintColor = Color.White
            };
            statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
            Grid.SetRow(statusIcon, 0);
            Grid.SetColumn(statusIcon, 0);
            content.Children.Add(statusIcon);

            var details = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 1
            };
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // A single star column lets the name, progress and dates rows take the full width of
            // the details grid.
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            Grid.SetColumn(details, 1);

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.White
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(nameLabel, 0);
            details.Children.Add(nameLabel);

            var progressGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(progressGrid, 1);

            var progress = new ProgressTile
            {
                WidthRequest = 0
            };
            progress.SetValue(ProgressTile.EndColorProperty, ProgressColor);
            // The bar's value comes from the item's CompletionPercentage, while the text drawn
            // over it comes from a separate Percentage property.
            progress.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
            progress.SetValue(ProgressTile.StartColorProperty, ProgressColor);
            Grid.SetRow(progress, 0);
            progressGrid.Children.Add(progress);

            // This label shares row 0 with the bar and is added after it, so the text is drawn on
            // top of the bar.
            var percentageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 6,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");
            Grid.SetRow(percentageLabel, 0);
            progressGrid.Children.Add(percentageLabel);

            details.Children.Add(progressGrid);

            // Row 2 places the dates below the name in row 0 and the progress grid in row 1.
            var datesLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.White
            };
            datesLabel.SetBinding(Label.TextProperty, "Dates");
            Grid.SetRow(datesLabel, 2);
            details.Children.Add(datesLabel);

            content.Children.Add(details);
            tile.Children.Add(content);

            // Bindings stay unresolved until a BindingContext is supplied to this tile, either set
            // directly or inherited from a parent.
            return tile;
        }
    }
}
