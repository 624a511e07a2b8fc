/*
 * Builds, in code, the list cell for one in-progress assessment. It is a white card with a
 * gradient whose colours come from the item. A left column holds the status text and percentage,
 * then comes a thin white divider. The right column holds the title, the duration, the progress
 * text with a remaining-time badge, and the attachment and play icons. Every text, card colour and
 * icon visibility is bound by property name to the cell's binding context, so one template serves
 * whatever item the list assigns. Tapping the icons runs the page's AttachmentTapped and
 * ProgressExamStartTapped handlers.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualStateManager;

namespace GALTETRO
{
    /// <summary>
    /// Class PerformanceEnhancementPage.
    /// Implements the <see cref="Xamarin.Forms.ContentPage" />
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    public partial class PerformanceEnhancementPage : ContentPage
    {
        /// <summary>
        /// Builds the list cell that shows one assessment with its progress.
        /// </summary>
        /// <returns>The assessment cell.</returns>
        private ViewCell CreateExamListItemCell()
        {
            // The converter is looked up first in the page's own resources and only then in the
            // application's resources, so a page-level entry with the same key takes precedence.
            object converterResource;
            if (!Resources.TryGetValue("StringToColorConverter", out converterResource))
                Application.Current.Resources.TryGetValue("StringToColorConverter", out converterResource);
            // The "as" cast leaves the converter null, rather than throwing, when neither
            // dictionary has the key or the entry is not an IValueConverter; the colour bindings
            // below are then created with no converter.
            var stringToColorConverter = converterResource as IValueConverter;

            var cell = new ViewCell();

            // The 5-unit top and bottom margin on the outermost layout is what leaves a visible
            // gap between neighbouring cells in the list.
            var outerLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };

            var fillLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // A single row and a single column make every child of this grid occupy the same cell,
            // so they stack on top of each other; the gradient is added first and the content grid
            // last, which draws the content over the gradient.
            var cardGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };

            var cardBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // The card colours are bound from the item's EndColor and StartColor strings through
            // the converter found above, so each assessment can carry its own card colours.
            cardBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: stringToColorConverter));
            cardBackground.SetValue(GradientBackground.HorizontalProperty, true);
            cardBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: stringToColorConverter));
            cardBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            cardBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            cardGrid.Children.Add(cardBackground);

            // The three auto rows hold the title, then the details. The columns split the star
            // width 2 to 8 around an auto middle column. For example, with 301 units available,
            // the 1-unit separator takes 1, the status column takes 60 and the text column takes
            // 240.
            var contentGrid = new Grid
            {
                Margin = new Thickness(1),
                Padding = new Thickness(0, 5, 0, 5),
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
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

            var statusLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Spanning all three rows lets the status block centre vertically against the whole
            // right-hand column instead of only the title row.
            Grid.SetRow(statusLayout, 0);
            Grid.SetRowSpan(statusLayout, 3);
            Grid.SetColumn(statusLayout, 0);

            var statusLabel = new Label
            {
                AutomationId = "aid_exmlst_stainp_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stainp_label");
            // The status text comes from the item's Static_Inprogress property rather than a fixed
            // string.
            statusLabel.SetBinding(Label.TextProperty, "Static_Inprogress");
            statusLayout.Children.Add(statusLabel);

            // The percentage uses a fixed size of 30, unlike the named Small size of the status
            // label, so it stands out as the main figure of the left column.
            var remainingPercentageLabel = new Label
            {
                AutomationId = "aid_exmlst_remper_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(remainingPercentageLabel, "aid_exmlst_remper_label");
            remainingPercentageLabel.SetBinding(Label.TextProperty, "RemainingPercentage");
            statusLayout.Children.Add(remainingPercentageLabel);

            contentGrid.Children.Add(statusLayout);

            // Because its column is Auto, this 1-unit-wide white view sets that column's width to
            // 1 and acts as a vertical divider; its 5-unit top and bottom margins keep it short of
            // the card edges.
            var separator = new ContentView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White,
                WidthRequest = 1
            };
            Grid.SetRow(separator, 0);
            Grid.SetRowSpan(separator, 3);
            Grid.SetColumn(separator, 1);
            contentGrid.Children.Add(separator);

            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_asmttle_label1",
                FontSize = 22,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 2);
            AutomationProperties.SetHelpText(titleLabel, "aid_exmlst_asmttle_label1");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            contentGrid.Children.Add(titleLabel);

            // The details grid fills the second row of the text column. It splits its width 3 to
            // 1, with progress on the left and icons on the right: for 240 units that is 180 and
            // 60. Its two star rows share the height equally.
            var detailsGrid = new Grid
            {
                Margin = new Thickness(10, 0, 0, 0),
                RowSpacing = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 2);

            var durationLabel = new Label
            {
                AutomationId = "aid_exmlst_durper_label1",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(durationLabel, 0);
            Grid.SetColumn(durationLabel, 0);
            // Spanning both columns gives the duration the full row width instead of only the left
            // three quarters.
            Grid.SetColumnSpan(durationLabel, 2);
            AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_durper_label1");
            durationLabel.SetBinding(Label.TextProperty, "DurationPeriod");
            detailsGrid.Children.Add(durationLabel);

            // The progress text and the remaining-time badge sit side by side in a horizontal
            // layout in the lower-left cell.
            var progressLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(progressLayout, 1);
            Grid.SetColumn(progressLayout, 0);

            var inProgressLabel = new Label
            {
                AutomationId = "aid_exmlst_inprg_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(inProgressLabel, "aid_exmlst_inprg_label");
            inProgressLabel.SetBinding(Label.TextProperty, "InProgressLabel");
            progressLayout.Children.Add(inProgressLabel);

            // This badge repeats the card's layering pattern at a smaller scale: a one-cell grid
            // with a gradient added first and the label layout added on top.
            var remainingTimeGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };

            var remainingTimeBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85
            };
            // Unlike the card, the badge colours are fixed hex values, so every assessment shows
            // the same badge gradient.
            remainingTimeBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
            remainingTimeBackground.SetValue(GradientBackground.HorizontalProperty, true);
            remainingTimeBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
            remainingTimeBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            remainingTimeBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            remainingTimeGrid.Children.Add(remainingTimeBackground);

            // The 5-unit left and right padding keeps the remaining-time text off the badge's
            // edges.
            var remainingTimeLayout = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var remainingTimeLabel = new Label
            {
                AutomationId = "aid_exmlst_tolremtm_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(remainingTimeLabel, "aid_exmlst_tolremtm_label");
            remainingTimeLabel.SetBinding(Label.TextProperty, "TotalRemainingTime");
            remainingTimeLayout.Children.Add(remainingTimeLabel);

            remainingTimeGrid.Children.Add(remainingTimeLayout);
            progressLayout.Children.Add(remainingTimeGrid);
            detailsGrid.Children.Add(progressLayout);

            // The icons are grouped in a horizontal layout and pushed to the end of the
            // lower-right cell.
            var actionsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(actionsLayout, 1);
            Grid.SetColumn(actionsLayout, 1);

            // Each icon size is chosen per device idiom, 25 on phones and 35 on tablets, and
            // OnIdiom converts to the double the size properties expect.
            var attachmentImage = new Image
            {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_atth_image1",
                Source = "ic_attachment_b.png",
                HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
                WidthRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 }
            };
            AutomationProperties.SetHelpText(attachmentImage, "aid_exmlst_atth_image1");
            // The attachment icon appears only when the item's IsDocumentVisible is true; its tap
            // is wired through a gesture recognizer because Image has no tap event of its own.
            attachmentImage.SetBinding(VisualElement.IsVisibleProperty, "IsDocumentVisible");
            var attachmentTap = new TapGestureRecognizer();
            attachmentTap.Tapped += AttachmentTapped;
            attachmentImage.GestureRecognizers.Add(attachmentTap);
            actionsLayout.Children.Add(attachmentImage);

            var downloadImage = new Image
            {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_down_image1",
                IsVisible = false,
                Source = "ic_download_s.png",
                HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 }
            };
            AutomationProperties.SetHelpText(downloadImage, "aid_exmlst_down_image1");
            actionsLayout.Children.Add(downloadImage);

            var playImage = new Image
            {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_play_image1",
                Source = "ic_play_b.png",
                HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
                WidthRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 }
            };
            AutomationProperties.SetHelpText(playImage, "aid_exmlst_play_image1");
            // The play icon appears only when the item's IsPlayVisible is true, and a tap runs
            // ProgressExamStartTapped.
            playImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayVisible");
            var playTap = new TapGestureRecognizer();
            playTap.Tapped += ProgressExamStartTapped;
            playImage.GestureRecognizers.Add(playTap);
            actionsLayout.Children.Add(playImage);

            // The tree is assembled from the inside out: actions into details, details into
            // content, content over the card background, then the card into the fill and outer
            // layouts.
            detailsGrid.Children.Add(actionsLayout);
            contentGrid.Children.Add(detailsGrid);
            cardGrid.Children.Add(contentGrid);
            fillLayout.Children.Add(cardGrid);
            outerLayout.Children.Add(fillLayout);
            // The outer layout becomes the cell's view, and the list supplies each cell's binding
            // context, which resolves every binding set above.
            cell.View = outerLayout;

            return cell;
        }
    }
}
