/*
 * Builds, entirely in code, the view for one row of an evaluation-results list: a rounded card
 * with a gradient tile, a circular percentage badge, a title, a date and time line, a marks line
 * and an eye icon. Every changing value comes from a binding by property name on the cell's
 * BindingContext (TileStartColor, TileEndColor, PercentageValue, AssessmentTitle, EndDate,
 * Assessment_TimeTaken, TimeTaken, IsTimeTaken, IsScore, TotalMarks), so a renamed item property
 * fails silently and leaves that part blank. Each call builds a fresh view tree, so no view is
 * shared between cells.
 */
using Xamarin.Forms;
using FreshMvvm;
using GALTETRO;
using Xamarin.Essentials;
using Plugin.CrossPlatformTintedImage.Abstractions;

namespace GALTETRO
{
    public partial class EvaluationResultsPage : ContentPage
    {
        /// <summary>
        /// Works inside out: small labels and frames first, then the grids that place them, then
        /// the card frame and the cell. Grid positions are set with the attached
        /// Grid.SetRow/SetColumn before each child is added to its parent grid.
        /// </summary>
        private ViewCell CreateResultCell()
        {
            // Background layer of the card. It sits in the same single cell of cardGrid as the
            // content and eye layers and is added first, so it is drawn underneath them. Opacity
            // 0.85 lets the white card frame show slightly through the gradient.
            var tileBackground = new GradientBackground
            {
                StyleId = "Active_label",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tileBackground, 0);
            tileBackground.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            tileBackground.SetValue(GradientBackground.HorizontalProperty, false);
            tileBackground.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            tileBackground.SetValue(GradientBackground.xRadiusProperty, 10f);
            tileBackground.SetValue(GradientBackground.yRadiusProperty, 10f);

            // The score text, centred both ways inside the circular badge built below.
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
            percentageLabel.SetBinding(Label.TextProperty, "PercentageValue");

            // The orange disc of the badge. CornerRadius 40 is half of the 80 width and height,
            // which turns the frame into a circle.
            var percentageInnerFrame = new Frame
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

            // The white ring around the badge. Padding 1 leaves a one-unit white border around the
            // orange disc. It has the same 80 size and radius 40, so it stays a circle.
            var percentageOuterFrame = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                CornerRadius = 40f,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 80,
                Content = percentageInnerFrame
            };
            Grid.SetRow(percentageOuterFrame, 0);
            Grid.SetColumn(percentageOuterFrame, 0);

            // A thin white vertical line between the badge and the text. It goes in contentGrid's
            // 0.04-star column.
            var separator = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                BackgroundColor = Color.White
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);

            // Spans three columns of infoGrid. TailTruncation keeps a long title on one line and
            // ends it with an ellipsis.
            var titleLabel = new Label
            {
                AutomationId = "aid_myrp_asmttle_label2",
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            AutomationProperties.SetHelpText(titleLabel, "aid_myrp_asmttle_label2");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");

            var endDateLabel = new Label
            {
                AutomationId = "aid_myrp_fshdt_label1",
                FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(endDateLabel, "aid_myrp_fshdt_label1");
            endDateLabel.SetBinding(Label.TextProperty, "EndDate");

            // A fixed "|" between the end date and the time-taken text. It has no binding.
            var dividerLabel = new Label
            {
                AutomationId = "aid_myrp_|_label1",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "|",
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(dividerLabel, "aid_myrp_|_label");

            // The time-taken caption is always shown. Only the boxed value after it is hidden by
            // IsTimeTaken.
            var timeTakenCaptionLabel = new Label
            {
                AutomationId = "aid_myrp_asmtmtk_label1",
                FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.FromHex("#FC5861")
            };
            AutomationProperties.SetHelpText(timeTakenCaptionLabel, "aid_myrp_asmtmtk_label1");
            timeTakenCaptionLabel.SetBinding(Label.TextProperty, "Assessment_TimeTaken");

            var timeTakenLabel = new Label
            {
                AutomationId = "aid_myrp_tmtk_label2",
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FC5861")
            };
            AutomationProperties.SetHelpText(timeTakenLabel, "aid_myrp_tmtk_label2");
            timeTakenLabel.SetBinding(Label.TextProperty, "TimeTaken");

            // The white background behind red text makes the time value look like a small badge.
            // Its visibility follows IsTimeTaken.
            var timeTakenLayout = new StackLayout
            {
                Padding = new Thickness(2, 0, 2, 0),
                BackgroundColor = Color.White
            };
            timeTakenLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTimeTaken");
            timeTakenLayout.Children.Add(timeTakenLabel);

            // Row 1 of infoGrid, laid out left to right: end date, divider, caption, then the time
            // box.
            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            Grid.SetRow(detailsLayout, 1);
            Grid.SetColumn(detailsLayout, 0);
            Grid.SetColumnSpan(detailsLayout, 3);
            detailsLayout.Children.Add(endDateLabel);
            detailsLayout.Children.Add(dividerLabel);
            detailsLayout.Children.Add(timeTakenCaptionLabel);
            detailsLayout.Children.Add(timeTakenLayout);

            // Object initializers assign in written order, so FontAttributes Bold is applied after
            // Font sets the size to 20.
            var totalMarksLabel = new Label
            {
                AutomationId = "aid_myrp_tolmrk_label1",
                Font = Font.SystemFontOfSize(20),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(totalMarksLabel, "aid_myrp_tolmrk_label1");
            // When IsScore is false the label is hidden. Its Auto-height row then takes no space.
            totalMarksLabel.SetBinding(VisualElement.IsVisibleProperty, "IsScore");
            totalMarksLabel.SetBinding(Label.TextProperty, "TotalMarks");

            var totalMarksInnerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            totalMarksInnerLayout.Children.Add(totalMarksLabel);

            var totalMarksLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(totalMarksLayout, 2);
            Grid.SetColumnSpan(totalMarksLayout, 3);
            totalMarksLayout.Children.Add(totalMarksInnerLayout);

            // Holds the three text rows: title, details and marks. Each row is Auto, so the rows
            // shrink to their content. The grid is placed in column 2 of contentGrid.
            var infoGrid = new Grid
            {
                Padding = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(infoGrid, 0);
            Grid.SetColumn(infoGrid, 2);
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            infoGrid.Children.Add(titleLabel);
            infoGrid.Children.Add(detailsLayout);
            infoGrid.Children.Add(totalMarksLayout);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The three star columns split the width 2.5 : 0.04 : 6. For example, 854 units of
            // width give 250 for the badge, 4 for the separator and 600 for the text.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            contentGrid.Children.Add(percentageOuterFrame);
            contentGrid.Children.Add(separator);
            contentGrid.Children.Add(infoGrid);

            // Tinted white so the icon shows on the red circle below.
            var eyeImage = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_myrp_eye_image1",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_eye.png"
            };
            AutomationProperties.SetHelpText(eyeImage, "aid_myrp_eye_image1");
            eyeImage.SetValue(TintedImage.TintColorProperty, Color.White);

            // A 30 by 30 frame with CornerRadius 15 gives a red circular button background.
            var eyeFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FC5861"),
                CornerRadius = 15f,
                HasShadow = true,
                HeightRequest = 30,
                WidthRequest = 30,
                Content = eyeImage
            };

            // End alignment on both axes places the eye at the bottom-right of the card. It
            // overlaps the content, because it shares cardGrid's only cell.
            var eyeLayout = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            eyeLayout.Children.Add(eyeFrame);

            // cardGrid has no row or column definitions, so all three children fill one cell and
            // stack in add order: background, content, then eye.
            var cardGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cardGrid.Children.Add(tileBackground);
            cardGrid.Children.Add(contentGrid);
            cardGrid.Children.Add(eyeLayout);

            // The bottom margin of 10 spaces consecutive cards apart in the list. The white
            // background shows under the tile's 0.85 opacity.
            var cardFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true,
                Content = cardGrid
            };

            // A new ViewCell is returned on each call. It wraps the finished card, ready to take
            // an item as its BindingContext.
            return new ViewCell
            {
                View = cardFrame
            };
        }
    }
}
