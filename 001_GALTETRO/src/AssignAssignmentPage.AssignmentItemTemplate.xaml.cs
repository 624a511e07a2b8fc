/*
 * Builds, in code, the row template for a list of assignments: each row is a card whose gradient
 * colours come from the item's StartColor and EndColor strings, with the SerialNo on the left, a
 * thin white divider, and AssessmentTitle over StatusDesc on the right. FindStaticResource
 * supplies the shared colour converter and platform font to the template factory. It looks in the
 * page's own resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Xamarin.Essentials;
using GALTETRO.Encryption;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace GALTETRO
{
    public partial class AssignAssignmentPage : ContentPage
	{
        /// <summary>
        /// Page-level entries win over application-level ones with the same key, so a page can
        /// override a shared resource.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary is the last place looked, and the indexer does not return
            // null for a missing key, so "StringToColorConverter" and "NormalFont" must be defined
            // somewhere.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateAssignmentItemTemplate()
        {
            // The factory runs once per cell the list creates, so every cell gets its own view
            // tree and resolves the two resources again.
            return new DataTemplate(() =>
            {
                var stringToColorConverter = (IValueConverter)FindStaticResource("StringToColorConverter");
                // The OnPlatform cast converts implicitly to the value for the platform the app is
                // running on.
                var normalFont = (string)(OnPlatform<string>)FindStaticResource("NormalFont");

                var background = new GradientBackground
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85
                };
                background.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: stringToColorConverter));
                background.SetValue(GradientBackground.HorizontalProperty, true);
                background.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: stringToColorConverter));
                background.SetValue(GradientBackground.xRadiusProperty, 0f);
                background.SetValue(GradientBackground.yRadiusProperty, 0f);

                var serialNoLabel = new Label
                {
                    AutomationId = "aid_asam_serialno_label",
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = normalFont,
                    FontSize = 40d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                AutomationProperties.SetHelpText(serialNoLabel, "aid_asam_serialno_label");
                serialNoLabel.SetBinding(Label.TextProperty, "SerialNo");

                // The negative top and bottom margins stretch the 1-unit white divider 5 units
                // past its cell into the grid's padding, so it reads as a full-height line.
                var separator = new ContentView
                {
                    Margin = new Thickness(0, -5, 0, -5),
                    BackgroundColor = Color.FromRgba(1d, 1d, 1d, 1d),
                    WidthRequest = 1d
                };

                var titleLabel = new Label
                {
                    Margin = new Thickness(10, 10, 0, 0),
                    AutomationId = "aid_asam_assessmenttitle_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.White
                };
                AutomationProperties.SetHelpText(titleLabel, "aid_asam_assessmenttitle_label");
                titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");

                var statusLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 10),
                    AutomationId = "aid_asam_statusdesc_label",
                    FontFamily = normalFont,
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                AutomationProperties.SetHelpText(statusLabel, "aid_asam_statusdesc_label");
                statusLabel.SetBinding(Label.TextProperty, "StatusDesc");

                // The auto column takes only the divider's width, and the star columns split what
                // remains 2:8. For example, 201 units of inner width leaves 200 after the divider,
                // giving 40 to the serial number and 160 to the text.
                var contentGrid = new Grid
                {
                    Margin = new Thickness(1),
                    Padding = new Thickness(10),
                    RowSpacing = 10d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }
                    }
                };
                // Spanning both rows keeps the serial number vertically centred beside the title
                // and status pair.
                Grid.SetRow(serialNoLabel, 0);
                Grid.SetRowSpan(serialNoLabel, 2);
                Grid.SetColumn(serialNoLabel, 0);
                contentGrid.Children.Add(serialNoLabel);
                Grid.SetRow(separator, 0);
                Grid.SetRowSpan(separator, 2);
                Grid.SetColumn(separator, 1);
                contentGrid.Children.Add(separator);
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 2);
                contentGrid.Children.Add(titleLabel);
                Grid.SetRow(statusLabel, 1);
                Grid.SetColumn(statusLabel, 2);
                contentGrid.Children.Add(statusLabel);

                // A single cell lets the background and the content overlap. The background is
                // added first so it sits beneath the content grid.
                var cardGrid = new Grid
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    RowSpacing = 2d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                cardGrid.Children.Add(background);
                cardGrid.Children.Add(contentGrid);

                var innerStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                innerStack.Children.Add(cardGrid);

                // The white background shows through the gradient's 0.85 opacity. The 10-unit
                // vertical margins leave a gap between consecutive cards.
                var outerStack = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 10),
                    BackgroundColor = Color.White
                };
                outerStack.Children.Add(innerStack);

                return new ViewCell { View = outerStack };
            });
        }
	}
}
