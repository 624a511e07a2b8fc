/*
 * Builds the list cell for one team examination row on the examination listing page, entirely in
 * code. The card nests a gradient backdrop and a detail grid with a large serial number, a title,
 * a duration, a member name, a fixed-colour status badge and three tappable icons. Every text,
 * gradient colour and icon visibility is bound by property name, so each row's values come from
 * the BindingContext the cell receives. FindConverter supplies the colour converter for the
 * backdrop, and IconSize gives the icon edge for the device idiom.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class ExaminationListingPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's resources. A
        /// value found under the key that is not an IValueConverter makes the cast throw, and a key
        /// absent from both dictionaries makes the application indexer throw.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            // The page may have no resource dictionary at all, so a null Resources is checked
            // before TryGetValue.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// The implicit conversion from OnIdiom&lt;double&gt; to double picks the value for the
        /// current Device.Idiom, so icons are 25 units square on a phone and 35 on a tablet.
        /// </summary>
        private static double IconSize()
        {
            return new OnIdiom<double> { Phone = 25d, Tablet = 35d };
        }

        /// <summary>
        /// Each call returns a fresh, independent view tree, so no views are shared between rows.
        /// The tree is built from the inside out and attached to the cell only at the end.
        /// </summary>
        private ViewCell CreateTeamExaminationCell()
        {
            var cell = new ViewCell();

            var outerLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // With one row and one column, every child added here occupies the same cell, so the
            // gradient backdrop and the detail grid overlap.
            var cardGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };

            // Resolved once and shared by both colour bindings, so the StartColor and EndColor
            // values of the bound item both pass through it.
            var colorConverter = FindConverter("StringToColorConverter");

            var cardBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            cardBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: colorConverter));
            // A horizontal gradient with both radii at zero gives square corners, so the backdrop
            // fills the card edge to edge.
            cardBackground.SetValue(GradientBackground.HorizontalProperty, true);
            cardBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: colorConverter));
            cardBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            cardBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            // Added before detailGrid, so it sits beneath the text and icons.
            cardGrid.Children.Add(cardBackground);

            // Column 0 holds the serial number, the auto column holds the separator, and column 2
            // holds everything else. Ignoring column spacing, 300 units of width less the 1-unit
            // separator leave 299, split 2:8 into about 59.8 and 239.2.
            var detailGrid = new Grid
            {
                Margin = new Thickness(1),
                RowSpacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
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

            // Spans all four rows of column 0 with centred text, so the number stays vertically
            // centred however tall the detail rows grow.
            var serialLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_asmtsno_label1",
                FontAttributes = FontAttributes.Bold,
                FontSize = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The help text repeats the AutomationId, so accessibility tools and UI automation see
            // the same identifier; the other labels and images follow the same pattern.
            AutomationProperties.SetHelpText(serialLabel, "aid_exmlst_asmtsno_label1");
            serialLabel.SetBinding(Label.TextProperty, "AssessmentSerialNo");
            Grid.SetRow(serialLabel, 0);
            Grid.SetRowSpan(serialLabel, 4);
            Grid.SetColumn(serialLabel, 0);
            detailGrid.Children.Add(serialLabel);

            // A white view only 1 unit wide acts as a vertical divider across all four rows. Its
            // 5-unit top and bottom margins keep it short of the card edges.
            var separator = new ContentView
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White,
                WidthRequest = 1
            };
            Grid.SetRow(separator, 0);
            Grid.SetRowSpan(separator, 4);
            Grid.SetColumn(separator, 1);
            detailGrid.Children.Add(separator);

            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_asmttle_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(titleLabel, "aid_exmlst_asmttle_label2");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 2);
            detailGrid.Children.Add(titleLabel);

            // The duration label is wrapped in a horizontal stack placed at row 1, column 2. The
            // stack joins detailGrid only after its child is added.
            var durationLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(durationLayout, 1);
            Grid.SetColumn(durationLayout, 2);

            var durationLabel = new Label
            {
                AutomationId = "aid_exmlst_duper_label2",
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_duper_label2");
            durationLabel.SetBinding(Label.TextProperty, "DurationPeriod");
            durationLayout.Children.Add(durationLabel);
            detailGrid.Children.Add(durationLayout);

            // Member name goes in row 2, between the duration and the action row.
            var memberLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_memname_label",
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(memberLabel, "aid_exmlst_memname_label");
            memberLabel.SetBinding(Label.TextProperty, "MemberName");
            Grid.SetRow(memberLabel, 2);
            Grid.SetColumn(memberLabel, 2);
            detailGrid.Children.Add(memberLabel);

            // Row 3 of the detail column holds the status badge and the icon strip. It has two
            // auto-width columns.
            var actionGrid = new Grid
            {
                Padding = new Thickness(0, 5, 5, 5),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(actionGrid, 3);
            Grid.SetColumn(actionGrid, 2);

            // The badge is its own one-cell grid, so its gradient and its text overlap in the same
            // way as the card.
            var statusGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            Grid.SetRow(statusGrid, 0);
            Grid.SetColumn(statusGrid, 0);

            var statusBackground = new GradientBackground
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Unlike the card backdrop, these colours are fixed RGB values rather than bindings,
            // so every row's badge has the same gradient whatever its status text.
            statusBackground.SetValue(GradientBackground.EndColorProperty, Color.FromRgb(248, 86, 160));
            statusBackground.SetValue(GradientBackground.HorizontalProperty, true);
            statusBackground.SetValue(GradientBackground.StartColorProperty, Color.FromRgb(253, 88, 94));
            statusBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            statusBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            statusGrid.Children.Add(statusBackground);

            // Zero spacing and 5-unit side padding keep the status text tight inside the
            // 20-unit-high badge.
            var statusLayout = new StackLayout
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
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stds_label2");
            statusLabel.SetBinding(Label.TextProperty, new Binding("StatusDesc", BindingMode.TwoWay));
            statusLayout.Children.Add(statusLabel);
            statusGrid.Children.Add(statusLayout);
            actionGrid.Children.Add(statusGrid);

            // The negative margins pull the icon strip 50 units left and 10 units up from where
            // its cell would place it.
            var iconLayout = new StackLayout
            {
                Margin = new Thickness(-50, -10, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(iconLayout, 0);
            Grid.SetColumn(iconLayout, 2);

            var attachmentImage = new Image
            {
                Margin = new Thickness(0, 5, 0, 5),
                AutomationId = "aid_exmlst_atth_image2",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_attachment_b.png",
                HeightRequest = IconSize(),
                WidthRequest = IconSize()
            };
            AutomationProperties.SetHelpText(attachmentImage, "aid_exmlst_atth_image2");
            // Each icon's visibility comes from its own boolean on the bound item, so a row can
            // show any combination of attachment, download and play.
            attachmentImage.SetBinding(VisualElement.IsVisibleProperty, "IsDocumentVisible");
            // Each image gets its own recognizer. The handler receives the tapped image as sender,
            // and the image's BindingContext is the row's item.
            var attachmentTap = new TapGestureRecognizer();
            attachmentTap.Tapped += AttachmentTapped;
            attachmentImage.GestureRecognizers.Add(attachmentTap);
            iconLayout.Children.Add(attachmentImage);

            var downloadImage = new Image
            {
                Margin = new Thickness(0, 5, 0, 5),
                AutomationId = "aid_exmlst_down_image1",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_download_s.png",
                HeightRequest = IconSize(),
                WidthRequest = IconSize()
            };
            AutomationProperties.SetHelpText(downloadImage, "aid_exmlst_down_image1");
            downloadImage.SetBinding(VisualElement.IsVisibleProperty, "IsDownloadVisible");
            var downloadTap = new TapGestureRecognizer();
            downloadTap.Tapped += DownloadTapped;
            downloadImage.GestureRecognizers.Add(downloadTap);
            iconLayout.Children.Add(downloadImage);

            // A 3-unit right margin, absent on the other two icons, keeps the last icon off the
            // badge's right padding.
            var playImage = new Image
            {
                Margin = new Thickness(0, 5, 3, 5),
                AutomationId = "aid_exmlst_play_image2",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_play_b.png",
                HeightRequest = IconSize(),
                WidthRequest = IconSize()
            };
            AutomationProperties.SetHelpText(playImage, "aid_exmlst_play_image2");
            playImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayVisible");
            var playTap = new TapGestureRecognizer();
            playTap.Tapped += ExamStartTapped;
            playImage.GestureRecognizers.Add(playTap);
            iconLayout.Children.Add(playImage);

            // These additions close the nesting from the inside out: icons and badge into the
            // action row, that row into the detail grid, the detail grid over the backdrop, then
            // the card into the two outer stacks.
            actionGrid.Children.Add(iconLayout);
            detailGrid.Children.Add(actionGrid);
            cardGrid.Children.Add(detailGrid);
            contentLayout.Children.Add(cardGrid);
            outerLayout.Children.Add(contentLayout);

            // Once the list assigns the cell's BindingContext, it flows down to every child, which
            // is what makes all the named bindings above resolve.
            cell.View = outerLayout;
            return cell;
        }
    }
}
