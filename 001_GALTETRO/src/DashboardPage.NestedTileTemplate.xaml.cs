/*
 * Builds the visual tree for one dashboard tile in code. A rounded gradient background lies under
 * a content grid with a white-tinted status icon on the left and, on the right, a column of name,
 * progress bar with percentage text, and dates. Every changing value comes from a binding by
 * property name, so the returned Grid shows data only once its binding context supplies
 * TileStartColor, TileEndColor, StatusIcon, Name, CompletionPercentage, Percentage and Dates. Each
 * call to LoadDataTemplate creates a fresh tree, and no state is shared between calls.
 */
using FreshMvvm;

namespace GALTETRO
{
    using Plugin.CrossPlatformTintedImage.Abstractions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

        private sealed partial class ur
        {
            /// <summary>
            /// The root Grid has no row or column definitions, so both children share its single
            /// cell. The background is added first and the tile last, which keeps the tile drawn on
            /// top.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new Grid();

                // Filling both directions stretches the background over the whole root cell
                // whatever size the tile takes. An opacity of 0.85 lets what lies behind show
                // through slightly.
                var background = new GradientBackground
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85
                };
                // Only the two colors are bound; the horizontal direction and the 20 radius values
                // are fixed for every tile.
                background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
                background.SetValue(GradientBackground.HorizontalProperty, true);
                background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
                background.SetValue(GradientBackground.xRadiusProperty, 20f);
                background.SetValue(GradientBackground.yRadiusProperty, 20f);
                root.Children.Add(background);

                // Width 110 with 5 units of padding on each side leaves about 100 units for the
                // icon and details columns.
                var tile = new Grid
                {
                    Padding = new Thickness(5, 5, 5, 5),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 110
                };
                // One auto row and two auto columns: the icon goes in column 0 and the details
                // grid in column 1.
                tile.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tile.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                tile.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var statusIcon = new TintedImage
                {
                    HeightRequest = 40,
                    WidthRequest = 40
                };
                Grid.SetRow(statusIcon, 0);
                Grid.SetColumn(statusIcon, 0);
                statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
                // The tint is fixed to white, so the bound icon shows in white whatever colors its
                // source has.
                statusIcon.SetValue(TintedImage.TintColorProperty, Color.White);
                tile.Children.Add(statusIcon);

                var details = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // No row is set, so the details grid takes row 0 beside the icon.
                Grid.SetColumn(details, 1);
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A single star column takes the whole details width whatever its weight, so 100
                // behaves like 1 here.
                details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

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

                var progress = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 1 places the progress area between the name in row 0 and the dates in row 2.
                Grid.SetRow(progress, 1);

                var progressTile = new ProgressTile
                {
                    WidthRequest = 0
                };
                // The bar and the percentage label both sit in row 0 of the progress grid. The
                // label is added later, so its text is drawn over the bar.
                Grid.SetRow(progressTile, 0);
                // The start and end colors are the same hex value, so the bar shows as one solid
                // color.
                progressTile.SetValue(ProgressTile.EndColorProperty, Color.FromHex("#F6A742"));
                // The bar binds to CompletionPercentage while the label text binds to Percentage.
                // The binding context must keep these two values consistent.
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
                percentageLabel.SetBinding(Label.TextProperty, "Percentage");
                progress.Children.Add(percentageLabel);

                details.Children.Add(progress);

                var datesLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.White
                };
                Grid.SetRow(datesLabel, 2);
                datesLabel.SetBinding(Label.TextProperty, "Dates");
                details.Children.Add(datesLabel);

                tile.Children.Add(details);
                root.Children.Add(tile);

                return root;
            }
        }
    }
}
