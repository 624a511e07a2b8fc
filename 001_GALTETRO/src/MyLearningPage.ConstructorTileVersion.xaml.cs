/*
 * Builds a learning-item tile entirely in code. A rounded, semi-transparent gradient background
 * sits under a centred two-column content grid: a white-tinted status icon on the left, and on the
 * right a column with the item name, a progress bar with its percentage drawn over it, and the
 * dates. Each visual value that varies per item comes from a binding by property name, so the tile
 * only shows data once a binding context with those properties is set on it or inherited from a
 * parent.
 */
using FreshMvvm;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLearningPage : ContentPage
    {
        public MyLearningPage()
        {
            // Loads the page's compiled XAML; named elements declared there are only usable after
            // this call.
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new, unparented view on each call, so one tile can be created per item, for
        /// example as a data template body.
        /// </summary>
        private static View CreateLearningItemView()
        {
            var tile = new Grid();

            // Added first to the outer grid, so the content added later draws on top of it and
            // both share the same cell.
            var background = new GradientBackground();
            // Binding paths are resolved by name at runtime, so a renamed view-model property
            // leaves the colour unset without a compile error.
            background.SetBinding(GradientBackground.EndColorProperty, new Binding("TileEndColor"));
            background.SetValue(GradientBackground.HorizontalProperty, true);
            background.HorizontalOptions = LayoutOptions.FillAndExpand;
            background.Opacity = 0.85;
            background.SetBinding(GradientBackground.StartColorProperty, new Binding("TileStartColor"));
            background.VerticalOptions = LayoutOptions.FillAndExpand;
            background.SetValue(GradientBackground.xRadiusProperty, 20f);
            background.SetValue(GradientBackground.yRadiusProperty, 20f);
            tile.Children.Add(background);

            // Fixed at 110 wide and centred, so long names are cut by the label's tail truncation
            // instead of widening the tile.
            var content = new Grid
            {
                Padding = new Thickness(8),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 110
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Both columns size to their content: column 0 to the 30-unit icon, column 1 to the
            // details grid.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusIcon = new TintedImage
            {
                HeightRequest = 30,
                TintColor = Color.White,
                WidthRequest = 30
            };
            Grid.SetRow(statusIcon, 0);
            Grid.SetColumn(statusIcon, 0);
            statusIcon.SetBinding(Image.SourceProperty, new Binding("StatusIcon"));
            content.Children.Add(statusIcon);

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
            // A single star column takes all remaining width whatever its weight, so 100 has no
            // effect on its own.
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.White
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            details.Children.Add(nameLabel);

            var progressGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The bar and percentage label both go in row 0 of this grid; the label, added second,
            // is drawn over the bar.
            Grid.SetRow(progressGrid, 1);

            var progress = new ProgressTile();
            Grid.SetRow(progress, 0);
            // Start and end colours are the same fixed value, so the bar shows one flat colour
            // instead of a bound gradient.
            progress.SetValue(ProgressTile.EndColorProperty, Color.FromHex("#F6A742"));
            progress.SetBinding(ProgressTile.RemainingPercentageProperty, new Binding("CompletionPercentage"));
            progress.SetValue(ProgressTile.StartColorProperty, Color.FromHex("#F6A742"));
            progress.WidthRequest = 0;
            progressGrid.Children.Add(progress);

            var percentageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 6,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            Grid.SetRow(percentageLabel, 0);
            // Bound to Percentage, a separate property from the CompletionPercentage that drives
            // the bar, so the two must be kept consistent by the bound object.
            percentageLabel.SetBinding(Label.TextProperty, new Binding("Percentage"));
            progressGrid.Children.Add(percentageLabel);

            details.Children.Add(progressGrid);

            var datesLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.White
            };
            // Row 2 of the details grid, below the name in row 0 and the progress row in row 1.
            Grid.SetRow(datesLabel, 2);
            datesLabel.SetBinding(Label.TextProperty, new Binding("Dates"));
            details.Children.Add(datesLabel);

            content.Children.Add(details);
            tile.Children.Add(content);

            return tile;
        }
    }

}
