/*
 * Builds, in code, the list cell that shows one result on the results page: a white framed tile
 * whose single grid cell stacks a bound gradient backdrop, a content grid and an eye button, in
 * that order. The content grid splits the tile into a circular percentage badge, a thin white
 * divider and a details grid with title, finish date, time taken and total marks. Every data field
 * comes from a binding by property name, so the cell shows whatever binding context it is given.
 * Whether the time taken box and the marks label are visible is also bound. Colours used by
 * several parts are shared static fields.
 */
using FreshMvvm;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class MyResultsPage : ContentPage
    {

        /// <summary>
        /// Shared by every cell this method builds: BorderGrey outlines the tile, PercentOrange
        /// fills the badge, and AccentRed colours the time taken text and the eye button.
        /// </summary>
        private static readonly Color BorderGrey = Color.FromRgb(233, 233, 233);
        private static readonly Color PercentOrange = Color.FromRgb(246, 172, 67);
        private static readonly Color AccentRed = Color.FromRgb(252, 88, 97);

        /// <summary>
        /// Returns a fresh cell on each call with nothing cached, so each row gets its own view
        /// tree whose bindings resolve against that row's binding context. Children are built
        /// inside out and added to their parents last, so each element is fully set up before it is
        /// placed.
        /// </summary>
        private ViewCell CreateResultCell()
        {
            // Backdrop filling the whole tile; at 0.85 opacity over the tile frame's white
            // background, the gradient colours show slightly lightened.
            var activeLabel = new GradientBackground
            {
                StyleId = "Active_label",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            Grid.SetRow(activeLabel, 0);
            // Start and end colours come from the row's TileStartColor and TileEndColor, so each
            // result can have its own tile colours. The direction and radius values set below are
            // fixed and shared by all tiles.
            activeLabel.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
            activeLabel.SetValue(GradientBackground.HorizontalProperty, false);
            activeLabel.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
            activeLabel.SetValue(GradientBackground.xRadiusProperty, 10f);
            activeLabel.SetValue(GradientBackground.yRadiusProperty, 10f);

            var percentLabel = new Label
            {
                AutomationId = "aid_myrp_perct_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            // Help text repeats the automation id, so the same id is also exposed through
            // accessibility properties.
            AutomationProperties.SetHelpText(percentLabel, "aid_myrp_perct_label2");
            percentLabel.SetBinding(Label.TextProperty, "Percentage");

            // Corner radius 40 is half of the 80 by 80 size, which rounds the orange frame into a
            // circle holding the percentage.
            var percentFrame = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = PercentOrange,
                CornerRadius = 40f,
                HeightRequest = 80,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = percentLabel
            };

            // The same 80 by 80 circle in white with 1 unit of padding, so the orange circle sits
            // inside a thin white ring; the 5 unit margin keeps the ring off the tile edge.
            var percentBorder = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                CornerRadius = 40f,
                HeightRequest = 80,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = percentFrame
            };
            Grid.SetRow(percentBorder, 0);
            Grid.SetColumn(percentBorder, 0);

            // Thin white bar in the narrow middle column; its 1 unit padding gives it a size even
            // without content.
            var divider = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                BackgroundColor = Color.White
            };
            Grid.SetRow(divider, 0);
            Grid.SetColumn(divider, 1);

            var titleLabel = new Label
            {
                AutomationId = "aid_myrp_asmttle_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(titleLabel, "aid_myrp_asmttle_label2");
            // A dynamic resource lookup makes the font follow the NormalFont resource if it is
            // defined or changed later. The percentage and total marks labels skip this and keep
            // the default font.
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            // Row 0 of detailsGrid; infoStack and totalMarksStack take rows 1 and 2, each row
            // sized to its content by the Auto heights below.
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);

            var finishedDateLabel = new Label
            {
                AutomationId = "aid_myrp_fshdt_label1",
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(finishedDateLabel, "aid_myrp_fshdt_label1");
            finishedDateLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            finishedDateLabel.SetBinding(Label.TextProperty, "FinishedDate");

            // Fixed pipe character dividing the finish date from the time taken caption; it has no
            // binding.
            var separatorLabel = new Label
            {
                AutomationId = "aid_myrp_|_label1",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "|",
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(separatorLabel, "aid_myrp_|_label");

            var timeTakenCaptionLabel = new Label
            {
                AutomationId = "aid_myrp_asmtmtk_label1",
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = AccentRed
            };
            AutomationProperties.SetHelpText(timeTakenCaptionLabel, "aid_myrp_asmtmtk_label1");
            timeTakenCaptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            // The caption text is bound too, from Assessment_TimeTaken, and stays visible even
            // when the value box below is hidden.
            timeTakenCaptionLabel.SetBinding(Label.TextProperty, "Assessment_TimeTaken");

            var timeTakenLabel = new Label
            {
                AutomationId = "aid_myrp_tmtk_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = AccentRed
            };
            AutomationProperties.SetHelpText(timeTakenLabel, "aid_myrp_tmtk_label2");
            timeTakenLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
            timeTakenLabel.SetBinding(Label.TextProperty, "TimeTaken");

            // White box behind the time value. Binding IsVisible to IsTimeTaken hides the box and
            // its label together, and the horizontal stack then leaves no gap for them.
            var timeTakenBox = new StackLayout
            {
                Padding = new Thickness(2, 0, 2, 0),
                BackgroundColor = Color.White
            };
            timeTakenBox.SetBinding(VisualElement.IsVisibleProperty, "IsTimeTaken");
            timeTakenBox.Children.Add(timeTakenLabel);

            var infoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            // The four pieces sit left to right, 5 units apart, in detailsGrid row 1.
            Grid.SetRow(infoStack, 1);
            Grid.SetColumn(infoStack, 0);
            Grid.SetColumnSpan(infoStack, 3);
            infoStack.Children.Add(finishedDateLabel);
            infoStack.Children.Add(separatorLabel);
            infoStack.Children.Add(timeTakenCaptionLabel);
            infoStack.Children.Add(timeTakenBox);

            var totalMarksLabel = new Label
            {
                AutomationId = "aid_myrp_tolmrk_label1",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(totalMarksLabel, "aid_myrp_tolmrk_label1");
            // Only this label is hidden when IsScore is false; the two stacks wrapping it stay in
            // the tree.
            totalMarksLabel.SetBinding(VisualElement.IsVisibleProperty, "IsScore");
            totalMarksLabel.SetBinding(Label.TextProperty, "TotalMarks");

            var totalMarksInner = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            totalMarksInner.Children.Add(totalMarksLabel);

            var totalMarksStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(totalMarksStack, 2);
            // No column is set, so the stack takes the default column 0.
            Grid.SetColumnSpan(totalMarksStack, 3);
            totalMarksStack.Children.Add(totalMarksInner);

            var detailsGrid = new Grid
            {
                Padding = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Placed in column 2 of contentGrid, the widest of its three columns.
            Grid.SetRow(detailsGrid, 0);
            Grid.SetColumn(detailsGrid, 2);
            detailsGrid.Children.Add(titleLabel);
            detailsGrid.Children.Add(infoStack);
            detailsGrid.Children.Add(totalMarksStack);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Star widths 2.5, 0.04 and 6 split the available width by ratio. With 854 units to
            // share, the badge column gets 250, the divider 4 and the details column 600.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            contentGrid.Children.Add(percentBorder);
            contentGrid.Children.Add(divider);
            contentGrid.Children.Add(detailsGrid);

            // Eye icon tinted white so it stands out on the red circle around it.
            var eyeImage = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_myrp_eye_image1",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_eye.png",
                TintColor = Color.White
            };
            AutomationProperties.SetHelpText(eyeImage, "aid_myrp_eye_image1");

            // A 30 by 30 frame with corner radius 15 makes the red circle behind the eye icon.
            var eyeFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = AccentRed,
                CornerRadius = 15f,
                HasShadow = true,
                HeightRequest = 30,
                WidthRequest = 30,
                Content = eyeImage
            };

            var eyeStack = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            eyeStack.Children.Add(eyeFrame);

            // With no row or column definitions, every child shares one cell, so add order sets
            // the stacking. The gradient sits at the back, the content above it, and the eye
            // button on top, pushed to the bottom right corner by its End options.
            var tileGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tileGrid.Children.Add(activeLabel);
            tileGrid.Children.Add(contentGrid);
            tileGrid.Children.Add(eyeStack);

            // Outer white card with a grey border and shadow; the 10 unit bottom margin spaces
            // consecutive cells apart.
            var tileFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = BorderGrey,
                HasShadow = true,
                Content = tileGrid
            };

            // The tile frame becomes the cell's view; the bindings above take effect once the cell
            // gets its binding context.
            return new ViewCell { View = tileFrame };
        }
    }
}
