/*
 * Builds the rows of the reports list in code. Each row is a ViewCell holding a grid, with a
 * gradient background under a three-column content grid. The content shows a serial number, a thin
 * white divider, and a title above a date. Gradient colours and texts are bound to item properties
 * by name, so items need those properties to fill the row. Fonts are looked up in the page's
 * resources first and then in the application's.
 */
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class ReportsPage : ContentPage
    {
        private DataTemplate CreateReportTemplate()
        {
            // The template calls CreateReportCell for each cell it creates, so every row gets its
            // own set of controls.
            return new DataTemplate(CreateReportCell);
        }

        private ViewCell CreateReportCell()
        {
            // Background and content are both added to this grid with no row or column set, so
            // they share its one cell and the later child draws over the earlier.
            var tile = new Grid
            {
                Margin = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            // These are fixed values rather than bindings, so only the two colours vary from item
            // to item.
            background.SetValue(GradientBackground.HorizontalProperty, false);
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            background.SetValue(GradientBackground.xRadiusProperty, 0f);
            background.SetValue(GradientBackground.yRadiusProperty, 0f);
            tile.Children.Add(background);

            var content = new Grid
            {
                Margin = new Thickness(1),
                Padding = new Thickness(20),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths split the available width 1.5 : 0.04 : 6. For example, 754 units of
            // width give columns of 150, 4 and 600.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

            var serialLabel = new Label
            {
                AutomationId = "aid_repts_serialno_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The help text repeats the AutomationId string.
            AutomationProperties.SetHelpText(serialLabel, "aid_repts_serialno_label");
            serialLabel.SetBinding(Label.TextProperty, "SerialNo");
            Grid.SetRow(serialLabel, 0);
            // Spanning both rows centres the serial number against the title and date together.
            Grid.SetRowSpan(serialLabel, 2);
            Grid.SetColumn(serialLabel, 0);
            content.Children.Add(serialLabel);

            var divider = new ContentView
            {
                Margin = new Thickness(0, -8, 0, -8),
                BackgroundColor = Color.White
            };
            Grid.SetRow(divider, 0);
            Grid.SetRowSpan(divider, 2);
            Grid.SetColumn(divider, 1);
            content.Children.Add(divider);

            var titleLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                AutomationId = "aid_repts_assmttle_label",
                Font = Font.SystemFontOfSize(20),
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)(OnPlatform<string>)FindResource("SemiBoldFont"),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(titleLabel, "aid_repts_assmttle_label");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 2);
            content.Children.Add(titleLabel);

            var dateLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                AutomationId = "aid_repts_exdt_label",
                FontFamily = (string)(OnPlatform<string>)FindResource("NormalFont"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(dateLabel, "aid_repts_exdt_label");
            dateLabel.SetBinding(Label.TextProperty, "ExamDate");
            Grid.SetRow(dateLabel, 1);
            Grid.SetColumn(dateLabel, 2);
            content.Children.Add(dateLabel);

            // Added after the background, so the text draws on top of it.
            tile.Children.Add(content);

            return new ViewCell { View = tile };
        }

        private object FindResource(string key)
        {
            // Checking the page's dictionary first lets it override application-level entries with
            // the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The indexer throws if the key is missing here as well.
            return Application.Current.Resources[key];
        }
    }
}
