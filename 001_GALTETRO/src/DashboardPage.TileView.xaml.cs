/*
 * Builds, in code, the view for one dashboard tile: a rounded, horizontal gradient backdrop with a
 * grid of content stacked on top of it. Every visible value comes from a binding, so the tile
 * stays blank until its binding context supplies TileStartColor, TileEndColor, StatusIcon, Name,
 * CompletionPercentage, Percentage and Dates. Each call builds a fresh tree and returns it.
 */
using GALTETRO;
using GALTETRO.Encryption;
using Plugin.CrossPlatformTintedImage.Abstractions;

using Xamarin.Forms;

namespace GALTETRO
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Static and stateless: nothing is cached, so two tiles never share child views.
        /// </summary>
        private static View CreateTileView()
        {
            // Children added without a row or column all go to cell 0,0. The background and the
            // content grid therefore overlap, and the one added first is drawn behind.
            var tileGrid = new Grid();

            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // Binding paths are plain strings, so a renamed source property leaves the colour
            // unset instead of failing to compile.
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            background.SetValue(GradientBackground.HorizontalProperty, true);
            // Equal x and y radii give evenly rounded corners.
            background.SetValue(GradientBackground.xRadiusProperty, 20f);
            background.SetValue(GradientBackground.yRadiusProperty, 20f);
            tileGrid.Children.Add(background);

            var contentGrid = new Grid
            {
                Padding = new Thickness(5, 5, 5, 5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                WidthRequest = 110
            };
            // One auto-sized row and two auto-sized columns: the icon goes in column 0 and the
            // details grid in column 1, within the 110-wide request.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusIcon = new TintedImage
            {
                HeightRequest = 40,
                WidthRequest = 40,
                TintColor = Color.White
            };
            statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
            Grid.SetRow(statusIcon, 0);
            Grid.SetColumn(statusIcon, 0);
            contentGrid.Children.Add(statusIcon);

            var detailsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 1
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // A single star column fills all the width it gets; the 100 weight has no effect when
            // it is the only column.
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            // Only the column is set, so the row stays at its default of 0, the content grid's
            // only row.
            Grid.SetColumn(detailsGrid, 1);

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.White
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(nameLabel, 0);
            detailsGrid.Children.Add(nameLabel);

            var progressGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(progressGrid, 1);

            // Start and end are the same orange, so the bar fills with one flat colour.
            var progressTile = new ProgressTile
            {
                WidthRequest = 0
            };
            progressTile.SetValue(ProgressTile.EndColorProperty, Color.FromRgb(246, 167, 66));
            progressTile.SetValue(ProgressTile.StartColorProperty, Color.FromRgb(246, 167, 66));
            // The bar's fill comes from CompletionPercentage, while the text over it comes from a
            // separate Percentage property. The source must keep the two in step.
            progressTile.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
            Grid.SetRow(progressTile, 0);
            progressGrid.Children.Add(progressTile);

            var percentageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 6,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");
            // Same cell as the progress tile, added after it, so the black 6-point text is drawn
            // on top of the bar.
            Grid.SetRow(percentageLabel, 0);
            progressGrid.Children.Add(percentageLabel);

            detailsGrid.Children.Add(progressGrid);

            var datesLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            datesLabel.SetBinding(Label.TextProperty, "Dates");
            // Row 2 puts the dates under the name in row 0 and the progress bar in row 1.
            Grid.SetRow(datesLabel, 2);
            detailsGrid.Children.Add(datesLabel);

            contentGrid.Children.Add(detailsGrid);
            // Added after the background, so the content renders above the gradient.
            tileGrid.Children.Add(contentGrid);

            return tileGrid;
        }
    }
}
