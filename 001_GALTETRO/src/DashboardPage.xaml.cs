/*
 * Builds the dashboard page and a tile view, made in code, whose visuals are driven almost
 * entirely by bindings. The constructor loads the XAML layout and then clears the add button's
 * background. CreateTileTemplate puts a gradient background and a content grid in the same grid
 * cell, so the content sits on top of the gradient. The content holds a status icon beside a
 * three-row details column showing the name, progress and dates. Every binding path is resolved
 * against whatever BindingContext the returned tile receives.
 */
using GALTETRO.Data_Models;
using GALTETRO.Models;
using GALTETRO.Services_and_Manager_Classes;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
            // This is set after InitializeComponent because CategoryAddButton only exists once the
            // XAML has loaded, and it overrides any background the XAML gave the button.
            CategoryAddButton.BackgroundColor = Color.Transparent;
        }

        private static View CreateTileTemplate()
        {
            var tile = new Grid
            {
                BackgroundColor = Color.Transparent
            };

            // Added to the tile first with no row or column, so it fills the same cell as the
            // content added later and is drawn beneath it.
            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            // These values are fixed for every tile, unlike the two colors above, which come from
            // the bound item.
            background.SetValue(GradientBackground.HorizontalProperty, true);
            background.SetValue(GradientBackground.xRadiusProperty, 20f);
            background.SetValue(GradientBackground.yRadiusProperty, 20f);
            tile.Children.Add(background);

            // A width request of 110 with padding of 5 on each side leaves about 100 for the icon
            // and details columns.
            var content = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                WidthRequest = 110
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusIcon = new TintedImage
            {
                HeightRequest = 40,
                WidthRequest = 40
            };
            // Tinting white makes the bound icon show in a single color over the gradient.
            statusIcon.SetValue(TintedImage.TintColorProperty, Color.White);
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
            // With only one column, the star weight of 100 simply lets it take all the width it is
            // given.
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            Grid.SetColumn(details, 1);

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
            details.Children.Add(nameLabel);

            var progressGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(progressGrid, 1);

            // Both ends use the same color, so the progress bar is drawn as a solid color rather
            // than a gradient.
            var progressColor = Color.FromRgb(242, 90, 115);
            var progressBar = new ProgressTile
            {
                WidthRequest = 0
            };
            progressBar.SetValue(ProgressTile.EndColorProperty, progressColor);
            progressBar.SetValue(ProgressTile.StartColorProperty, progressColor);
            // The bar's RemainingPercentageProperty takes its value from the item's
            // CompletionPercentage.
            progressBar.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
            Grid.SetRow(progressBar, 0);
            progressGrid.Children.Add(progressBar);

            var percentageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 6,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            // The label sits in the same row as the bar and is added after it, so its text is
            // drawn on top of the bar.
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");
            Grid.SetRow(percentageLabel, 0);
            progressGrid.Children.Add(percentageLabel);

            details.Children.Add(progressGrid);

            var datesLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            datesLabel.SetBinding(Label.TextProperty, "Dates");
            // Row 2 is the third row of details, below the progress grid in row 1.
            Grid.SetRow(datesLabel, 2);
            details.Children.Add(datesLabel);

            content.Children.Add(details);
            tile.Children.Add(content);

            return tile;
        }
    }
}
