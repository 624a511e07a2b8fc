/*
 * Builds, in code, the list cell for one completed performance item as a card that layers a bound
 * gradient under a three-column content grid. The left column stacks a caption and the completion
 * percentage, a one-unit white separator sits in the middle column, and the right column holds the
 * title over a nested details grid with duration, member name, a time-taken badge and a sync icon.
 * Every label's text, the card gradient's colors and the sync icon's visibility are bound by path,
 * so the cell's BindingContext supplies all item data. Taps on the sync icon in any cell go to the
 * page's SyncTapped handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.CrossPlatformTintedImage.Abstractions;

namespace GALTETRO
{
    public partial class PerformanceEnhancementPage : ContentPage
    {
        /// <summary>
        /// Each call builds a complete new control tree, so no two cells share views. The nesting,
        /// assembled at the end, is cardLayout, then cardBody, then backgroundGrid holding
        /// cardGradient and contentGrid.
        /// </summary>
        private ViewCell CreatePerformanceItemCell()
        {
            var cell = new ViewCell();

            object converterResource;
            // The page's own resources are checked first, so a converter defined there wins.
            // Otherwise the application dictionary is used, and its indexer throws
            // KeyNotFoundException if the key is missing there too.
            if (!Resources.TryGetValue("StringToColorConverter", out converterResource))
                converterResource = Application.Current.Resources["StringToColorConverter"];
            // The cast throws InvalidCastException if the resource is not an IValueConverter. This
            // one instance serves both card gradient bindings.
            var colorConverter = (IValueConverter)converterResource;

            var cardLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };

            var cardBody = new StackLayout
            {
                BackgroundColor = Color.FromHex("#D9D9DB"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var backgroundGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // A single row and a single star column mean every child of backgroundGrid lands in
            // cell 0,0. The gradient, added first, is drawn beneath contentGrid.
            backgroundGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            backgroundGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cardGradient = new GradientBackground();
            // StartColor and EndColor from the bound item pass through colorConverter before they
            // reach the gradient, so the card's tint varies per item while the badge gradient
            // below stays fixed.
            cardGradient.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: colorConverter));
            cardGradient.SetValue(GradientBackground.HorizontalProperty, true);
            cardGradient.HorizontalOptions = LayoutOptions.FillAndExpand;
            cardGradient.Opacity = 0.85;
            cardGradient.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: colorConverter));
            cardGradient.VerticalOptions = LayoutOptions.FillAndExpand;
            cardGradient.SetValue(GradientBackground.xRadiusProperty, 0f);
            cardGradient.SetValue(GradientBackground.yRadiusProperty, 0f);
            backgroundGrid.Children.Add(cardGradient);

            var contentGrid = new Grid
            {
                Margin = new Thickness(1),
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The separator's Auto column is sized first, then the remaining width splits 2:8. For
            // example, 250 units left over give 50 to the completion column and 200 to the details
            // column.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

            var completionColumn = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(completionColumn, 0);
            // Spanning all three rows lets the completion block stretch to the full height of the
            // title plus the details.
            Grid.SetRowSpan(completionColumn, 3);
            Grid.SetColumn(completionColumn, 0);

            // CenterAndExpand centres the caption and percentage as a pair within the full-height
            // column.
            var completionLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

            var staticCompletedLabel = new Label
            {
                AutomationId = "aid_exmlst_statcomp_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Each element repeats its AutomationId as accessibility help text, so both identify
            // it by the same string.
            AutomationProperties.SetHelpText(staticCompletedLabel, "aid_exmlst_statcomp_label");
            staticCompletedLabel.SetBinding(Label.TextProperty, "Static_Completed");
            completionLayout.Children.Add(staticCompletedLabel);

            var completedPercentageLabel = new Label
            {
                AutomationId = "aid_exmlst_compsyper_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(completedPercentageLabel, "aid_exmlst_compsyper_label");
            completedPercentageLabel.SetBinding(Label.TextProperty, "CompletedSyncPercentage");
            completionLayout.Children.Add(completedPercentageLabel);

            completionColumn.Children.Add(completionLayout);
            contentGrid.Children.Add(completionColumn);

            // A white ContentView that is one unit wide draws the vertical divider line. Its top
            // and bottom margins of 5 keep the line short of the card's edges.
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

            var assessmentTitleLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "aid_exmlst_asmttle_label4",
                FontSize = 22,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(assessmentTitleLabel, "aid_exmlst_asmttle_label4");
            assessmentTitleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            Grid.SetRow(assessmentTitleLabel, 0);
            Grid.SetColumn(assessmentTitleLabel, 2);
            contentGrid.Children.Add(assessmentTitleLabel);

            // Rows hold duration (0), member name (1) and time taken (2). The 3:1 columns leave
            // the right quarter for the sync icon, which spans all three rows.
            var detailsGrid = new Grid
            {
                Margin = new Thickness(10, 0, 0, 0),
                RowSpacing = 5
            };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 2);
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var durationLabel = new Label
            {
                AutomationId = "aid_exmlst_duper_label4",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_duper_label4");
            durationLabel.SetBinding(Label.TextProperty, "DurationPeriod");
            Grid.SetRow(durationLabel, 0);
            Grid.SetColumn(durationLabel, 0);
            // Spanning both columns lets long duration text run into column 1, where syncLayout
            // also sits, so the two can overlap.
            Grid.SetColumnSpan(durationLabel, 2);
            detailsGrid.Children.Add(durationLabel);

            var timeTakenLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(timeTakenLayout, 2);
            // Unlike the rows above it, time taken stays in column 0 and never reaches under the
            // sync icon.
            Grid.SetColumn(timeTakenLayout, 0);

            var timeTakenCaption = new Label
            {
                AutomationId = "aid_exmlst_tmtk_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(timeTakenCaption, "aid_exmlst_tmtk_label");
            timeTakenCaption.SetBinding(Label.TextProperty, "TimeTakenLabel");
            timeTakenLayout.Children.Add(timeTakenCaption);

            // The gradient and the label both fall into the badge's single cell, so the label sits
            // on top of the gradient. The badge sizes to the label plus its 3-unit side margins.
            var timeTakenBadge = new Grid
            {
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            timeTakenBadge.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            timeTakenBadge.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var badgeGradient = new GradientBackground();
            // These colours are fixed hex values rather than bindings, so every cell's badge looks
            // the same.
            badgeGradient.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
            badgeGradient.SetValue(GradientBackground.HorizontalProperty, true);
            badgeGradient.HorizontalOptions = LayoutOptions.FillAndExpand;
            badgeGradient.Opacity = 0.85;
            badgeGradient.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
            badgeGradient.VerticalOptions = LayoutOptions.FillAndExpand;
            badgeGradient.SetValue(GradientBackground.xRadiusProperty, 0f);
            badgeGradient.SetValue(GradientBackground.yRadiusProperty, 0f);
            timeTakenBadge.Children.Add(badgeGradient);

            var takenTimeLabel = new Label
            {
                Margin = new Thickness(3, 0, 3, 0),
                AutomationId = "aid_exmlst_tktm_label",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(takenTimeLabel, "aid_exmlst_tktm_label");
            takenTimeLabel.SetBinding(Label.TextProperty, "TakenTime");
            timeTakenBadge.Children.Add(takenTimeLabel);

            timeTakenLayout.Children.Add(timeTakenBadge);
            detailsGrid.Children.Add(timeTakenLayout);

            var memberLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(memberLayout, 1);
            Grid.SetColumn(memberLayout, 0);
            Grid.SetColumnSpan(memberLayout, 2);

            var memberNameLabel = new Label
            {
                AutomationId = "aid_exmlst_memname_label3",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AutomationProperties.SetHelpText(memberNameLabel, "aid_exmlst_memname_label3");
            memberNameLabel.SetBinding(Label.TextProperty, "MemberName");
            memberLayout.Children.Add(memberNameLabel);
            detailsGrid.Children.Add(memberLayout);

            var syncLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(syncLayout, 0);
            Grid.SetRowSpan(syncLayout, 3);
            Grid.SetColumn(syncLayout, 1);

            // The implicit conversion resolves OnIdiom once, when the cell is built, from the
            // current device idiom: 25 on a phone and 35 on a tablet. The result sets both
            // dimensions, so the icon stays square.
            double syncIconSize = new OnIdiom<double> { Phone = 25, Tablet = 35 };
            var syncImage = new TintedImage
            {
                Margin = new Thickness(2, 0, 3, 5),
                AutomationId = "aid_exmlst_menudbsy_image",
                Source = "menu_databasesync.png",
                TintColor = Color.White,
                HeightRequest = syncIconSize,
                WidthRequest = syncIconSize
            };
            AutomationProperties.SetHelpText(syncImage, "aid_exmlst_menudbsy_image");
            // When IsSyncVisible is false, the image is hidden and cannot receive taps.
            syncImage.SetBinding(VisualElement.IsVisibleProperty, "IsSyncVisible");
            var syncTap = new TapGestureRecognizer();
            // Every cell attaches its own recognizer, but all of them call the same page-level
            // SyncTapped.
            syncTap.Tapped += SyncTapped;
            syncImage.GestureRecognizers.Add(syncTap);
            syncLayout.Children.Add(syncImage);
            detailsGrid.Children.Add(syncLayout);

            // Inner containers are filled before they are attached. Adding contentGrid after
            // cardGradient is what places the content above the gradient.
            contentGrid.Children.Add(detailsGrid);
            backgroundGrid.Children.Add(contentGrid);
            cardBody.Children.Add(backgroundGrid);
            cardLayout.Children.Add(cardBody);
            // No child sets its own BindingContext, so the context given to the cell flows to
            // every binding created above.
            cell.View = cardLayout;
            return cell;
        }
    }
}
