/*
 * Builds, in code, the list-cell template for completed reports on ReportsPage. Each cell is a
 * shadowed white card that layers a rounded gradient background, a circular percentage badge, the
 * title, date, time and marks texts, and an eye icon in the lower right corner. ReportItemTemplate
 * hands CreateCompletedReportCell to a DataTemplate as its factory, so each created cell gets its
 * own view tree. All item data arrives through bindings resolved against each item's binding
 * context: colors, Percentage, AssessmentTitle, FinishedDate, Assessment_TimeTaken, TimeTaken,
 * TotalMarks and the IsTimeTaken and IsScore visibility flags.
 */
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class ReportsPage : ContentPage
    {
        /// <summary>
        /// One shared accent used for the assessment-time text, the time-taken text and the
        /// view-button background, so changing it recolors all three.
        /// </summary>
        private static readonly Color AccentRed = Color.FromHex("#FC5861");

        /// <summary>
        /// Expression-bodied, so every read builds a new DataTemplate; the template calls the
        /// factory once per cell it needs.
        /// </summary>
        private DataTemplate ReportItemTemplate => new DataTemplate(CreateCompletedReportCell);

        /// <summary>
        /// Sets the automation id and the accessibility help text separately because callers may
        /// pass different strings; the divider label does, ending its help text in "_label" rather
        /// than "_label1".
        /// </summary>
        private static Label CreateCaptionLabel(string automationId, string helpText)
        {
            var label = new Label
            {
                AutomationId = automationId,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label))
            };
            AutomationProperties.SetHelpText(label, helpText);
            return label;
        }

        /// <summary>
        /// Returns object to fit the Func&lt;object&gt; factory that the DataTemplate constructor
        /// takes; the value it actually returns is a ViewCell.
        /// </summary>
        private static object CreateCompletedReportCell()
        {
            var background = new GradientBackground
            {
                StyleId = "Active_label",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // cardGrid declares no rows or columns, so this and the other two card layers share
            // its single cell and overlap in the order they are added.
            Grid.SetRow(background, 0);
            background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            // The orientation flag and both corner radii are fixed values, while the two tile
            // colors are bound so each item can supply its own gradient.
            background.SetValue(GradientBackground.HorizontalProperty, false);
            background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            background.SetValue(GradientBackground.xRadiusProperty, 10f);
            background.SetValue(GradientBackground.yRadiusProperty, 10f);

            var percentageLabel = new Label
            {
                AutomationId = "aid_myrp_perct_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(percentageLabel, "aid_myrp_perct_label2");
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");

            // CornerRadius 40 is half of the 80-unit width and height, which rounds the orange
            // badge into a circle.
            var percentageBadge = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#F6AC43"),
                CornerRadius = 40f,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 80,
                Content = percentageLabel
            };

            // The white ring is the same size, and its 1-unit padding lets its white background
            // show as a thin outline around the badge.
            var percentageRing = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                CornerRadius = 40f,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 80,
                Content = percentageBadge
            };
            Grid.SetRow(percentageRing, 0);
            Grid.SetColumn(percentageRing, 0);

            // Its 1-unit padding gives the white view some size inside the narrow middle column,
            // where it shows as a thin white divider between the badge and the text.
            var separator = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                BackgroundColor = Color.White
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);

            var titleLabel = new Label
            {
                AutomationId = "aid_myrp_asmttle_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(titleLabel, "aid_myrp_asmttle_label2");
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);

            var finishedDateLabel = CreateCaptionLabel("aid_myrp_fshdt_label1", "aid_myrp_fshdt_label1");
            finishedDateLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            finishedDateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            finishedDateLabel.SetBinding(Label.TextProperty, "FinishedDate");
            finishedDateLabel.TextColor = Color.White;

            // The divider has fixed "|" text and no binding; it sits between the finished date and
            // the assessment time in the horizontal details row.
            var dividerLabel = CreateCaptionLabel("aid_myrp_|_label1", "aid_myrp_|_label");
            dividerLabel.FontAttributes = FontAttributes.Bold;
            dividerLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dividerLabel.Text = "|";
            dividerLabel.TextColor = Color.White;

            var assessmentTimeLabel = CreateCaptionLabel("aid_myrp_asmtmtk_label1", "aid_myrp_asmtmtk_label1");
            assessmentTimeLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            assessmentTimeLabel.SetBinding(Label.TextProperty, "Assessment_TimeTaken");
            assessmentTimeLabel.TextColor = AccentRed;

            var timeTakenLabel = CreateCaptionLabel("aid_myrp_tmtk_label2", "aid_myrp_tmtk_label2");
            timeTakenLabel.FontAttributes = FontAttributes.Bold;
            timeTakenLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            timeTakenLabel.HorizontalTextAlignment = TextAlignment.Center;
            timeTakenLabel.SetBinding(Label.TextProperty, "TimeTaken");
            timeTakenLabel.TextColor = AccentRed;

            // The white background behind red bold text makes the time taken look like a small
            // chip, and the bottom margin of 10 keeps space under it.
            var timeTakenPanel = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 10),
                BackgroundColor = Color.White
            };
            // Binding IsVisible on the panel rather than the label hides the chip's background and
            // margin along with its text.
            timeTakenPanel.SetBinding(VisualElement.IsVisibleProperty, "IsTimeTaken");
            timeTakenPanel.Children.Add(timeTakenLabel);

            var detailsRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            Grid.SetRow(detailsRow, 1);
            Grid.SetColumn(detailsRow, 0);
            Grid.SetColumnSpan(detailsRow, 3);
            detailsRow.Children.Add(finishedDateLabel);
            detailsRow.Children.Add(dividerLabel);
            detailsRow.Children.Add(assessmentTimeLabel);
            detailsRow.Children.Add(timeTakenPanel);

            var totalMarksLabel = new Label
            {
                AutomationId = "aid_myrp_tolmrk_label1",
#pragma warning disable CS0618
                Font = Font.SystemFontOfSize(20),
#pragma warning restore CS0618
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(totalMarksLabel, "aid_myrp_tolmrk_label1");
            // Only the label is hidden when IsScore is false; its panel and marksRow stay in the
            // layout.
            totalMarksLabel.SetBinding(VisualElement.IsVisibleProperty, "IsScore");
            totalMarksLabel.SetBinding(Label.TextProperty, "TotalMarks");

            var totalMarksPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            totalMarksPanel.Children.Add(totalMarksLabel);

            var marksRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(marksRow, 2);
            // No column is set, so marksRow stays in column 0, the default.
            Grid.SetColumnSpan(marksRow, 3);
            marksRow.Children.Add(totalMarksPanel);

            // Three auto-height rows stack the title (row 0), the details row (row 1) and the
            // marks row (row 2), each as tall as its content.
            var infoGrid = new Grid
            {
                Padding = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(infoGrid, 0);
            Grid.SetColumn(infoGrid, 2);
            infoGrid.Children.Add(titleLabel);
            infoGrid.Children.Add(detailsRow);
            infoGrid.Children.Add(marksRow);

            // Star widths split the grid's width 2.5 : 0.04 : 6; for a 300-unit width that is 8.54
            // stars, about 35.1 units each, giving roughly 87.8 for the badge, 1.4 for the divider
            // and 210.8 for the text.
            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                }
            };
            contentGrid.Children.Add(percentageRing);
            contentGrid.Children.Add(separator);
            contentGrid.Children.Add(infoGrid);

            // The eye icon is tinted white so it stands out on the red 30-unit circle;
            // CornerRadius 15 is half of 30.
            var eyeImage = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_myrp_eye_image1",
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("ic_eye.png"),
                TintColor = Color.White
            };
            AutomationProperties.SetHelpText(eyeImage, "aid_myrp_eye_image1");

            var viewButton = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = AccentRed,
                CornerRadius = 15f,
                HasShadow = true,
                HeightRequest = 30,
                WidthRequest = 30,
                Content = eyeImage
            };

            // End alignment on both axes places the button in the bottom-right corner of the card,
            // above the overlapping content grid.
            var viewButtonPanel = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            viewButtonPanel.Children.Add(viewButton);

            var cardGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Adding order sets the stacking: the gradient is drawn first, beneath the text
            // content, and the view button is drawn last, on top.
            cardGrid.Children.Add(background);
            cardGrid.Children.Add(contentGrid);
            cardGrid.Children.Add(viewButtonPanel);

            // The vertical margin of 10 spaces the cards apart in the list, and zero padding lets
            // the gradient reach the card's edges.
            var card = new Frame
            {
                Margin = new Thickness(0, 10, 0, 10),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true,
                Content = cardGrid
            };

            // Wrapping the card in a ViewCell produces the cell type that the DataTemplate returns
            // for each list row.
            return new ViewCell { View = card };
        }
    }
}
