/*
 * Builds a dashboard page whose binding context is a new DashboardViewModel, plus a tile view
 * assembled in code. The tile stacks a rounded gradient background under a content grid. That grid
 * has a status icon on the left and, on the right, three rows: a name, a progress bar with
 * percentage text over it, and dates. Everything that changes per tile comes from string-path
 * bindings, so the tile shows data only once it gets a binding context with those properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GALTETRO.ViewModels;
using GALTETRO.Models;
using Plugin.CrossPlatformTintedImage.Abstractions;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            // The context is assigned before InitializeComponent, so elements created from the
            // XAML pick it up as they are built.
            BindingContext = new DashboardViewModel();
            InitializeComponent();
        }

        private static View CreateTile()
        {
            // With no row or column definitions, all children share one cell, so the background
            // added first is drawn behind the content added at the end.
            var tile = new Grid
            {
                BackgroundColor = Color.Transparent
            };

            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // Binding paths are plain strings, so a misspelt property name raises no compile error
            // and simply leaves the value unset at runtime.
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            background.SetValue(GradientBackground.HorizontalProperty, true);
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            background.SetValue(GradientBackground.xRadiusProperty, 20f);
            background.SetValue(GradientBackground.yRadiusProperty, 20f);
            tile.Children.Add(background);

            // The fixed 110 width and CenterAndExpand keep the icon and details centred inside the
            // background, whatever size the tile is given.
            var content = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 110
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // There are two auto columns: column 0 holds the 40x40 icon and column 1 holds the
            // details grid.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusIcon = new TintedImage
            {
                HeightRequest = 40,
                WidthRequest = 40,
                TintColor = Color.White
            };
            Grid.SetRow(statusIcon, 0);
            Grid.SetColumn(statusIcon, 0);
            statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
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
            // This is the only star column, so it takes all of the available width and the weight
            // of 100 has no effect beyond that.
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.White
            };
            // GetNamedSize receives the label itself, so the Caption size is resolved for a Label
            // on the current platform.
            nameLabel.FontSize = Device.GetNamedSize(NamedSize.Caption, nameLabel);
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            details.Children.Add(nameLabel);

            // This grid also has no definitions, so the progress tile and the percentage label
            // overlap in row 0 and the label, added second, draws on top.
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
            // Start and end colours are the same RGB value (242, 90, 115), so any blend between
            // them is a single colour.
            progressTile.SetValue(ProgressTile.EndColorProperty, Color.FromRgb(242, 90, 115));
            progressTile.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
            progressTile.SetValue(ProgressTile.StartColorProperty, Color.FromRgb(242, 90, 115));
            progress.Children.Add(progressTile);

            var percentageLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 6,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            Grid.SetRow(percentageLabel, 0);
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");
            progress.Children.Add(percentageLabel);

            // The progress overlay goes into details row 1, which was set earlier through
            // Grid.SetRow.
            details.Children.Add(progress);

            var datesLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            datesLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, datesLabel);
            Grid.SetRow(datesLabel, 2);
            datesLabel.SetBinding(Label.TextProperty, "Dates");
            details.Children.Add(datesLabel);

            content.Children.Add(details);
            // The content is added after the background, which places it above the background in
            // the shared cell.
            tile.Children.Add(content);

            return tile;
        }
    }
}
