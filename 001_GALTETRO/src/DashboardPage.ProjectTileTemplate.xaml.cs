/*
 * Builds the data template for dashboard project tiles. Each tile is a rounded gradient background
 * with a content grid layered over it in the same cell. The content grid puts a tinted status icon
 * beside a three-row detail column: the name, a progress bar with its percentage text drawn over
 * it, and a date line. Every changing value comes from a binding to a property of the item
 * (TileStartColor, TileEndColor, StatusIcon, Name, CompletionPercentage, Percentage, Dates), so
 * the bound item must expose those names.
 */
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Returns a template rather than a view, so each use of it runs the factory lambda and
        /// builds a fresh view tree whose bindings resolve against that item's BindingContext.
        /// </summary>
        DataTemplate CreateProjectTileTemplate()
        {
            return new DataTemplate(() =>
            {
                // The outer grid has no row or column definitions, so the background and the
                // content share its single default cell and stack in the order they are added,
                // with the content on top.
                var tile = new Grid();

                var background = new GradientBackground
                {
                    Horizontal = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    xRadius = 20f,
                    yRadius = 20f
                };
                // The gradient colours come from the item, so each tile can have its own colours.
                // The order of these two bindings does not matter because the drawing reads both
                // values at paint time.
                background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
                background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
                tile.Children.Add(background);

                // The fixed 110 width with CenterAndExpand keeps the content a centred block of
                // the same width inside every background, whatever the tile size.
                var content = new Grid
                {
                    Padding = new Thickness(5, 5, 5, 5),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 110
                };
                // There is one auto row and two auto columns: the icon goes in column 0 and the
                // details grid in column 1.
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var statusIcon = new TintedImage
                {
                    HeightRequest = 40,
                    TintColor = Color.White,
                    WidthRequest = 40
                };
                Grid.SetRow(statusIcon, 0);
                Grid.SetColumn(statusIcon, 0);
                // The image source is bound per item, and the white TintColor recolours whatever
                // icon is loaded.
                statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
                content.Children.Add(statusIcon);

                // Its three auto rows hold the name (0), the progress bar (1) and the dates (2).
                // The single star column takes the full width of the details.
                var details = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(details, 1);
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

                // The label is bold, caption size and limited to one line with tail truncation, so
                // a long name ends in an ellipsis instead of growing the tile.
                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    TextColor = Color.White
                };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                details.Children.Add(nameLabel);

                // The bar and the percentage label both sit in row 0 of this grid, so the label is
                // drawn over the bar.
                var progress = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(progress, 1);

                var progressTile = new ProgressTile
                {
                    WidthRequest = 0
                };
                Grid.SetRow(progressTile, 0);
                // The start and end colours are the same, so the bar fill is a solid colour. Only
                // the fill amount is bound, to CompletionPercentage.
                progressTile.SetValue(ProgressTile.EndColorProperty, Color.FromHex("#F6A742"));
                progressTile.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
                progressTile.SetValue(ProgressTile.StartColorProperty, Color.FromHex("#F6A742"));
                progress.Children.Add(progressTile);

                var percentageLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 6,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                Grid.SetRow(percentageLabel, 0);
                // The text is bound to Percentage, separately from the bar's CompletionPercentage,
                // so the item supplies the display string itself.
                percentageLabel.SetBinding(Label.TextProperty, "Percentage");
                progress.Children.Add(percentageLabel);

                details.Children.Add(progress);

                var datesLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.White
                };
                // The dates go in the third row, in micro size and truncated at the tail.
                Grid.SetRow(datesLabel, 2);
                datesLabel.SetBinding(Label.TextProperty, "Dates");
                details.Children.Add(datesLabel);

                content.Children.Add(details);
                tile.Children.Add(content);

                return tile;
            });
        }
    }
}
