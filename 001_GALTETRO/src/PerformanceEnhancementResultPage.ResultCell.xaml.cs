/*
 * Builds, entirely in code, a list cell that shows one performance result as a rounded tile, with
 * nothing loaded from XAML. The tile stacks a gradient background, a content grid and an eye badge
 * in one grid cell. The content grid holds a circular percentage badge on the left and, on the
 * right, the title, the date and time-taken line, a status strip and the score. Every shown value
 * and every visibility switch is a binding to a property named by a string, so the item's property
 * names must match exactly. GetNormalFont supplies the font family that some of the labels share.
 */
using Plugin.CrossPlatformTintedImage.Abstractions;
using System.Text;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;
using System.Globalization;

namespace GALTETRO
{
    public partial class PerformanceEnhancementResultPage : ContentPage
    {
        /// <summary>
        /// Looks up the "NormalFont" resource, first in this page's own dictionary and then in the
        /// application's, so a page entry wins over an application entry with the same key. It
        /// returns null when neither dictionary has the key, or when the stored value is not a
        /// string, because `as` gives null instead of throwing.
        /// </summary>
        string GetNormalFont()
        {
            object font;
            if (Resources != null && Resources.TryGetValue("NormalFont", out font))
                return font as string;
            // The null checks on Application.Current and its Resources let the lookup fall through
            // to null instead of throwing when no application or dictionary is available.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue("NormalFont", out font))
                return font as string;
            return null;
        }

        /// <summary>
        /// Each call builds a new element tree and returns it in a new ViewCell, so no view
        /// instance is shared between cells. The elements are created first and put into their
        /// parents at the end of the method.
        /// </summary>
        private ViewCell CreateResultCell()
        {
            var cell = new ViewCell();
            // Resolved once per cell and reused for the title, the finished date and both
            // time-taken labels. The other labels keep the platform's default font.
            string normalFont = GetNormalFont();
            Color white = Color.FromHex("#FFFFFF");
            Color accent = Color.FromHex("#FC5861");

            var tileFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(0),
                BackgroundColor = white,
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };

            var tileGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

            // Added to tileGrid first, so it is drawn beneath the content grid and eye badge added
            // later in the same cell. Its start and end colours are bound per item through
            // TileStartColor and TileEndColor, so each tile can be tinted differently.
            var activeBackground = new GradientBackground { StyleId = "Active_label" };
            Grid.SetRow(activeBackground, 0);
            activeBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("TileEndColor"));
            activeBackground.SetValue(GradientBackground.HorizontalProperty, false);
            activeBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
            activeBackground.Opacity = 0.85;
            activeBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("TileStartColor"));
            activeBackground.VerticalOptions = LayoutOptions.FillAndExpand;
            activeBackground.SetValue(GradientBackground.xRadiusProperty, 10f);
            activeBackground.SetValue(GradientBackground.yRadiusProperty, 10f);
            tileGrid.Children.Add(activeBackground);

            // The star widths split the row in the ratio 3 : 0.04 : 6 (9.04 in total). For
            // example, 904 units of width give about 300 for the badge, 4 for the spacer and 600
            // for the details.
            var contentGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

            // The 80 by 80 size with a corner radius of 40, half the side, rounds the outer frame
            // into a circle. Its 1-unit padding leaves a thin white edge around the inner coloured
            // frame.
            var percentRing = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                CornerRadius = 40f,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 80
            };
            Grid.SetRow(percentRing, 0);
            Grid.SetColumn(percentRing, 0);

            var percentFrame = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#F6AC43"),
                CornerRadius = 40f,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 80
            };

            // Shows whatever Percentage holds through the value's ToString. The binding has no
            // StringFormat, so the item must supply any percent sign or rounding.
            var percentLabel = new Label
            {
                AutomationId = "aid_myrp_perct_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = white,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The help text repeats the AutomationId, so the same identifier is exposed through
            // the accessibility properties. The other labels and the image follow the same
            // pattern.
            AutomationProperties.SetHelpText(percentLabel, "aid_myrp_perct_label2");
            percentLabel.SetBinding(Label.TextProperty, new Binding("Percentage"));
            percentFrame.Content = percentLabel;
            percentRing.Content = percentFrame;
            contentGrid.Children.Add(percentRing);

            // Fills the narrow middle column with white, so the badge and the details are kept
            // apart by a thin strip.
            var spacer = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                BackgroundColor = Color.White
            };
            Grid.SetRow(spacer, 0);
            Grid.SetColumn(spacer, 1);
            contentGrid.Children.Add(spacer);

            // Sits in column 2 of contentGrid. Its four auto-height rows hold, in order, the
            // title, the date and time-taken line, the status strip and the score, and each row
            // takes the height of its content.
            var detailsGrid = new Grid
            {
                RowSpacing = 2,
                Margin = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(detailsGrid, 0);
            Grid.SetColumn(detailsGrid, 2);
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Tail truncation keeps a long title on its line and cuts it with an ellipsis at the
            // end instead of wrapping.
            var titleLabel = new Label
            {
                AutomationId = "aid_myrp_asmttle_label2",
                FontAttributes = FontAttributes.Bold,
                FontFamily = normalFont,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            AutomationProperties.SetHelpText(titleLabel, "aid_myrp_asmttle_label2");
            titleLabel.SetBinding(Label.TextProperty, new Binding("AssessmentTitle"));
            detailsGrid.Children.Add(titleLabel);

            // Lays out, left to right: the finished date, a "|" divider, the time-taken caption,
            // and the boxed time-taken value.
            var infoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            Grid.SetRow(infoStack, 1);
            Grid.SetColumn(infoStack, 0);
            Grid.SetColumnSpan(infoStack, 3);

            var finishedDateLabel = new Label
            {
                AutomationId = "aid_myrp_fshdt_label1",
                FontFamily = normalFont,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(finishedDateLabel, "aid_myrp_fshdt_label1");
            finishedDateLabel.SetBinding(Label.TextProperty, new Binding("FinishedDate"));
            infoStack.Children.Add(finishedDateLabel);

            // A fixed divider with no binding, so it stays visible even when the time-taken value
            // is hidden.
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
            infoStack.Children.Add(separatorLabel);

            // The caption text comes from the item's Assessment_TimeTaken property rather than a
            // fixed string. This label is not tied to IsTimeTaken.
            var timeTakenTitleLabel = new Label
            {
                AutomationId = "aid_myrp_asmtmtk_label1",
                FontFamily = normalFont,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = accent
            };
            AutomationProperties.SetHelpText(timeTakenTitleLabel, "aid_myrp_asmtmtk_label1");
            timeTakenTitleLabel.SetBinding(Label.TextProperty, new Binding("Assessment_TimeTaken"));
            infoStack.Children.Add(timeTakenTitleLabel);

            // The white box and the value inside it show only while IsTimeTaken is true. Hiding
            // them leaves the date, the divider and the caption in place.
            var timeTakenStack = new StackLayout
            {
                Padding = new Thickness(2, 0, 2, 0),
                BackgroundColor = Color.White
            };
            timeTakenStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimeTaken"));

            var timeTakenLabel = new Label
            {
                AutomationId = "aid_myrp_tmtk_label2",
                FontAttributes = FontAttributes.Bold,
                FontFamily = normalFont,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = accent
            };
            AutomationProperties.SetHelpText(timeTakenLabel, "aid_myrp_tmtk_label2");
            timeTakenLabel.SetBinding(Label.TextProperty, new Binding("TimeTaken"));
            timeTakenStack.Children.Add(timeTakenLabel);
            infoStack.Children.Add(timeTakenStack);
            detailsGrid.Children.Add(infoStack);

            // One auto-height row and one star column, so the gradient and the text stack share a
            // single cell. The gradient is added first and is drawn behind the text.
            var statusGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(statusGrid, 2);
            Grid.SetColumn(statusGrid, 0);
            Grid.SetColumnSpan(statusGrid, 3);
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Unlike the tile background, these colours are fixed rather than bound,
            // HorizontalProperty is true, and both radius properties are 0 instead of 10.
            // HeightRequest sets the strip's requested height to 20.
            var statusBackground = new GradientBackground();
            statusBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
            statusBackground.SetValue(GradientBackground.HorizontalProperty, true);
            statusBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
            statusBackground.Opacity = 0.85;
            statusBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
            statusBackground.VerticalOptions = LayoutOptions.FillAndExpand;
            statusBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            statusBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            statusBackground.HeightRequest = 20;
            statusGrid.Children.Add(statusBackground);

            var statusStack = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };

            var statusLabel = new Label
            {
                AutomationId = "aid_exmlst_stds_label2",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stds_label2");
            // The status text comes from StatusDescription. This is the only binding in the cell
            // that is given an explicit mode.
            statusLabel.SetBinding(Label.TextProperty, new Binding("StatusDescription", BindingMode.TwoWay));
            statusStack.Children.Add(statusLabel);
            statusGrid.Children.Add(statusStack);
            detailsGrid.Children.Add(statusGrid);

            // No column is set, so this stack uses column 0, the default, in row 3 of detailsGrid.
            var scoreStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(scoreStack, 3);
            Grid.SetColumnSpan(scoreStack, 3);

            var scoreInnerStack = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand };

            var scoreLabel = new Label
            {
                AutomationId = "aid_myrp_tolmrk_label1",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = white
            };
            AutomationProperties.SetHelpText(scoreLabel, "aid_myrp_tolmrk_label1");
            // The score label is the only child of this row, so when IsScore is false the row
            // shows nothing.
            scoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsScore"));
            scoreLabel.SetBinding(Label.TextProperty, new Binding("UserScore"));
            scoreInnerStack.Children.Add(scoreLabel);
            scoreStack.Children.Add(scoreInnerStack);
            detailsGrid.Children.Add(scoreStack);

            contentGrid.Children.Add(detailsGrid);
            tileGrid.Children.Add(contentGrid);

            // Added to tileGrid after contentGrid and placed in the same cell, so it is drawn over
            // the content. The End alignment on both axes, plus the 10-unit padding, pins it
            // inside the tile's bottom-right corner.
            var eyeStack = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };

            // A 30 by 30 frame with a corner radius of 15, half the side, rounds into a circular
            // badge.
            var eyeFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = accent,
                CornerRadius = 15f,
                HasShadow = true,
                HeightRequest = 30,
                WidthRequest = 30
            };

            // The plugin's TintedImage draws ic_eye.png recoloured with TintColor, here white on
            // the badge. No gesture or command is attached to the image in this method.
            var eyeImage = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_myrp_eye_image1",
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("ic_eye.png"),
                TintColor = Color.White
            };
            AutomationProperties.SetHelpText(eyeImage, "aid_myrp_eye_image1");
            eyeFrame.Content = eyeImage;
            eyeStack.Children.Add(eyeFrame);
            tileGrid.Children.Add(eyeStack);

            // The tile grid becomes the frame's content, and the frame becomes the cell's view,
            // completing the tree that is returned.
            tileFrame.Content = tileGrid;
            cell.View = tileFrame;
            return cell;
        }
    }
}
