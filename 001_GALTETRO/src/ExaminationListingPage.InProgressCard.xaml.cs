/*
 * Builds, entirely in code, the list cell for an examination that is in progress. The card has a
 * translucent gradient behind it, a percentage column on the left, a thin white divider, and a
 * title above a details grid on the right. The card's gradient colours are bound through a
 * "StringToColorConverter" resource, looked up on the page first and then on the application.
 * Every text, visibility and colour binding is a path on the cell's binding context, so the cell
 * shows row data only once a context reaches it. Two icons route taps to the page's
 * AttachmentTapped and ProgressExamStartTapped handlers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GALTETRO {
    public partial class ExaminationListingPage : ContentPage {
        /// <summary>
        /// Each call creates a new set of views and tap recognizers, so no view or recognizer is
        /// shared between two cells.
        /// </summary>
        private ViewCell CreateExaminationCell() {
            object converterResource;
            // A converter in the page's resources takes precedence over one in the application's
            // resources. If neither holds the key, converterResource stays null, the cast yields
            // null, and the two colour bindings run without a converter.
            if (!Resources.TryGetValue("StringToColorConverter", out converterResource))
                Application.Current.Resources.TryGetValue("StringToColorConverter", out converterResource);
            // This explicit cast throws InvalidCastException if the resource found under the key
            // is not an IValueConverter.
            var stringToColorConverter = (IValueConverter)converterResource;

            // Fills the single cell of cardGrid behind contentGrid. Its 0.85 opacity lets the
            // white outerStack show through slightly.
            var cardBackground = new GradientBackground {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // StartColor and EndColor are read from the row's data and passed through the
            // converter. The remaining gradient settings are fixed values shared with the
            // remaining-time badge below.
            cardBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: stringToColorConverter));
            cardBackground.SetValue(GradientBackground.HorizontalProperty, true);
            cardBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: stringToColorConverter));
            cardBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            cardBackground.SetValue(GradientBackground.yRadiusProperty, 0f);

            var statusLabel = new Label {
                AutomationId = "aid_exmlst_stainp_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The help text repeats the AutomationId, so accessibility tools and UI tests see the
            // same identifier. Every labelled view in this method follows this pattern.
            AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stainp_label");
            // The "in progress" wording comes from the binding context rather than a literal, so
            // it can change per row or per language.
            statusLabel.SetBinding(Label.TextProperty, "Static_Inprogress");

            var remainingPercentageLabel = new Label {
                AutomationId = "aid_exmlst_remper_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = 30d,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(remainingPercentageLabel, "aid_exmlst_remper_label");
            remainingPercentageLabel.SetBinding(Label.TextProperty, "RemainingPercentage");

            // Spans all three rows of column 0 in contentGrid, so the two labels are centred
            // against the title and details together. Column 0 takes 2 of the 10 star shares in
            // contentGrid.
            var percentageStack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(percentageStack, 0);
            Grid.SetRowSpan(percentageStack, 3);
            Grid.SetColumn(percentageStack, 0);
            percentageStack.Children.Add(statusLabel);
            percentageStack.Children.Add(remainingPercentageLabel);

            // A white ContentView that is 1 unit wide draws a vertical divider in contentGrid's
            // Auto column 1. The 5-unit top and bottom margins keep it short of the card's edges.
            var separator = new ContentView {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White,
                WidthRequest = 1d
            };
            Grid.SetRow(separator, 0);
            Grid.SetRowSpan(separator, 3);
            Grid.SetColumn(separator, 1);

            // Occupies row 0 of column 2, above detailGrid, and is indented 10 units from the
            // divider.
            var titleLabel = new Label {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_asmttle_label1",
                Font = Font.SystemFontOfSize(22),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 2);
            AutomationProperties.SetHelpText(titleLabel, "aid_exmlst_asmttle_label1");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");

            // The grid position is set before the label is added to detailGrid, which attached
            // properties allow. Its column span of 2 lets the duration text run across both detail
            // columns.
            var durationLabel = new Label {
                AutomationId = "aid_exmlst_durper_label1",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(durationLabel, 0);
            Grid.SetColumn(durationLabel, 0);
            Grid.SetColumnSpan(durationLabel, 2);
            AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_durper_label1");
            durationLabel.SetBinding(Label.TextProperty, "DurationPeriod");

            var inProgressLabel = new Label {
                AutomationId = "aid_exmlst_inprg_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(inProgressLabel, "aid_exmlst_inprg_label");
            inProgressLabel.SetBinding(Label.TextProperty, "InProgressLabel");

            // Unlike the card background, these gradient colours are fixed, so the remaining-time
            // badge looks the same on every card.
            var remainingTimeBackground = new GradientBackground {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            remainingTimeBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
            remainingTimeBackground.SetValue(GradientBackground.HorizontalProperty, true);
            remainingTimeBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
            remainingTimeBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            remainingTimeBackground.SetValue(GradientBackground.yRadiusProperty, 0f);

            var remainingTimeLabel = new Label {
                AutomationId = "aid_exmlst_tolremtm_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(remainingTimeLabel, "aid_exmlst_tolremtm_label");
            remainingTimeLabel.SetBinding(Label.TextProperty, "TotalRemainingTime");

            var remainingTimeStack = new StackLayout {
                Padding = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            remainingTimeStack.Children.Add(remainingTimeLabel);

            // The gradient and the text stack share one cell. They are added in that order so the
            // text draws on top, and StartAndExpand sizes the badge to its text instead of the
            // full row.
            var remainingTimeGrid = new Grid {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            remainingTimeGrid.Children.Add(remainingTimeBackground);
            remainingTimeGrid.Children.Add(remainingTimeStack);

            // Row 1, column 0 of detailGrid: the in-progress text followed directly by the
            // remaining-time badge.
            var progressStack = new StackLayout {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(progressStack, 1);
            Grid.SetColumn(progressStack, 0);
            progressStack.Children.Add(inProgressLabel);
            progressStack.Children.Add(remainingTimeGrid);

            // Icon size follows the device idiom: 25 units on a phone and 35 on a tablet.
            var attachmentImage = new Image {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_atth_image1",
                Source = ImageSource.FromFile("ic_attachment_b.png"),
                HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d },
                WidthRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
            };
            AutomationProperties.SetHelpText(attachmentImage, "aid_exmlst_atth_image1");
            // Shown or hidden per row by IsDocumentVisible. The tap recognizer below passes this
            // image as sender, and the image inherits the row's binding context.
            attachmentImage.SetBinding(VisualElement.IsVisibleProperty, "IsDocumentVisible");
            var attachmentTap = new TapGestureRecognizer();
            attachmentTap.Tapped += AttachmentTapped;
            attachmentImage.GestureRecognizers.Add(attachmentTap);

            // Sits between the attachment and play icons in actionStack and starts hidden.
            var downloadImage = new Image {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_down_image1",
                IsVisible = false,
                Source = ImageSource.FromFile("ic_download_s.png"),
                HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
            };
            AutomationProperties.SetHelpText(downloadImage, "aid_exmlst_down_image1");

            var playImage = new Image {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_play_image1",
                Source = ImageSource.FromFile("ic_play_b.png"),
                HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d },
                WidthRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
            };
            AutomationProperties.SetHelpText(playImage, "aid_exmlst_play_image1");
            // IsPlayVisible controls the icon per row. A tap calls ProgressExamStartTapped with
            // the image as sender.
            playImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayVisible");
            var playTap = new TapGestureRecognizer();
            playTap.Tapped += ProgressExamStartTapped;
            playImage.GestureRecognizers.Add(playTap);

            // EndAndExpand pushes the icons to the right end of detailGrid's narrower column 1,
            // beside the progress row.
            var actionStack = new StackLayout {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(actionStack, 1);
            Grid.SetColumn(actionStack, 1);
            actionStack.Children.Add(attachmentImage);
            actionStack.Children.Add(downloadImage);
            actionStack.Children.Add(playImage);

            // The columns split the width 3:1, so with 200 units available, column 0 gets 150 and
            // column 1 gets 50. The two star rows share the height equally, 5 units apart.
            var detailGrid = new Grid {
                Margin = new Thickness(10, 0, 0, 0),
                RowSpacing = 5d,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(detailGrid, 1);
            Grid.SetColumn(detailGrid, 2);
            detailGrid.Children.Add(durationLabel);
            detailGrid.Children.Add(progressStack);
            detailGrid.Children.Add(actionStack);

            // The columns are split 2* / Auto / 8*. After the 1-unit divider, a remaining width of
            // 300 gives column 0 60 units and column 2 240 units. Title and details use rows 0 and
            // 1, while the percentage stack and divider span all three rows.
            var contentGrid = new Grid {
                Margin = new Thickness(1),
                Padding = new Thickness(0, 5, 0, 5),
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }
                }
            };
            contentGrid.Children.Add(percentageStack);
            contentGrid.Children.Add(separator);
            contentGrid.Children.Add(titleLabel);
            contentGrid.Children.Add(detailGrid);

            // One Auto row holds both the gradient and the content, so the gradient is sized by
            // the content. Adding the background first keeps it underneath.
            var cardGrid = new Grid {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 2d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            cardGrid.Children.Add(cardBackground);
            cardGrid.Children.Add(contentGrid);

            var innerStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            innerStack.Children.Add(cardGrid);

            // The white background and 5-unit vertical margin leave a white gap between adjacent
            // cards in the list.
            var outerStack = new StackLayout {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };
            outerStack.Children.Add(innerStack);

            // The cell's whole visual tree hangs from outerStack. None of the bindings above
            // resolve until the cell receives a binding context.
            return new ViewCell { View = outerStack };
        }
    }
}
