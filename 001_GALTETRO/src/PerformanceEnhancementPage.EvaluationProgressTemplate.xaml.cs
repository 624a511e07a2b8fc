/*
 * Builds, in code, the list-item template for this page. Each item becomes a ViewCell holding a
 * card: a gradient whose colors are bound to the item's StartColor and EndColor strings, a left
 * column with a status text over a large bold percentage, a one-unit white separator, and a right
 * side with the assessment title above the duration, the member name and an in-progress row with a
 * fixed-color remaining-time badge. CreateItemLabel gives every label the same white styling and
 * text binding. FindResourceConverter supplies the color converter, looking in the page's
 * resources before the application's.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GALTETRO
{
	public partial class PerformanceEnhancementPage : ContentPage
	{
        private DataTemplate CreatePerformanceItemTemplate()
        {
            // The factory lambda runs whenever the list needs a new cell, so every view, binding
            // and converter lookup below is created for that cell and bound to its item.
            return new DataTemplate(() =>
            {
                // Found once per cell and shared by both gradient color bindings; see
                // FindResourceConverter for the lookup order and what happens when the key is
                // missing.
                var stringToColorConverter = FindResourceConverter("StringToColorConverter");
                // The platform's small Label font size is used for most labels; only the
                // percentage (30) and the title (22) use fixed sizes.
                double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                // This sits in the same single cell of cardGrid as contentGrid, so it fills the
                // card behind the text; 0.85 opacity lets the white itemStack background show
                // slightly through it.
                var cardBackground = new GradientBackground
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85
                };
                // The item stores its colors as strings, so both color bindings go through the
                // converter rather than binding Color values directly.
                cardBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: stringToColorConverter));
                cardBackground.SetValue(GradientBackground.HorizontalProperty, true);
                cardBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: stringToColorConverter));
                cardBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
                cardBackground.SetValue(GradientBackground.yRadiusProperty, 0f);

                var statusLabel = CreateItemLabel("aid_exmlst_stinp_label", "Static_Inprogress", smallSize);
                statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                statusLabel.VerticalTextAlignment = TextAlignment.Center;

                var percentageLabel = CreateItemLabel("aid_exmlst_remper_label", "RemainingPercentage", 30);
                percentageLabel.FontAttributes = FontAttributes.Bold;
                percentageLabel.HorizontalTextAlignment = TextAlignment.Center;
                percentageLabel.VerticalTextAlignment = TextAlignment.Center;

                var percentageStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { statusLabel, percentageLabel }
                };

                // The attached Grid values set below take effect only once this view is added to
                // contentGrid.
                var percentageColumn = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { percentageStack }
                };
                Grid.SetRow(percentageColumn, 0);
                Grid.SetRowSpan(percentageColumn, 3);
                Grid.SetColumn(percentageColumn, 0);

                // Column 2 is the wide 8-star column, so the title shares row 0 with the top of
                // the percentage column on the other side of the separator.
                var titleLabel = CreateItemLabel("aid_exmlst_asmttle_label3", "AssessmentTitle", 22);
                titleLabel.Margin = new Thickness(10, 0, 0, 0);
                titleLabel.FontAttributes = FontAttributes.Bold;
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 2);

                // This label and the next two stacks are positioned by detailsGrid, not
                // contentGrid, because they are added to detailsGrid.
                var durationLabel = CreateItemLabel("aid_exmlst_duper_label3", "DurationPeriod", smallSize);
                durationLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                durationLabel.VerticalOptions = LayoutOptions.FillAndExpand;

                var durationStack = new StackLayout
                {
                    Children = { durationLabel }
                };
                // Spanning both detailsGrid columns (3-star and 1-star) gives the duration the
                // full width of the details area.
                Grid.SetRow(durationStack, 0);
                Grid.SetColumn(durationStack, 0);
                Grid.SetColumnSpan(durationStack, 2);

                var memberNameLabel = CreateItemLabel("aid_exmlst_memname_label2", "MemberName", smallSize);
                memberNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;

                var memberNameStack = new StackLayout
                {
                    Children = { memberNameLabel }
                };
                // Column 0 is the 3-star column, so the member name gets three quarters of the
                // details width.
                Grid.SetRow(memberNameStack, 1);
                Grid.SetColumn(memberNameStack, 0);

                var inProgressLabel = CreateItemLabel("aid_exmlst_inpg_label", "InProgressLabel", smallSize);
                inProgressLabel.FontAttributes = FontAttributes.Bold;
                inProgressLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

                // The badge colors are fixed hex values rather than bindings, so every item shows
                // the same badge whatever its StartColor and EndColor.
                var remainingTimeBackground = new GradientBackground
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Opacity = 0.85
                };
                remainingTimeBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
                remainingTimeBackground.SetValue(GradientBackground.HorizontalProperty, true);
                remainingTimeBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
                remainingTimeBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
                remainingTimeBackground.SetValue(GradientBackground.yRadiusProperty, 0f);

                var remainingTimeLabel = CreateItemLabel("aid_exmlst_tolremtm_label1", "TotalRemainingTime", smallSize);

                var remainingTimeStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { remainingTimeLabel }
                };

                // A single Auto row and star column place the background and the label stack in
                // the same cell. With StartAndExpand alignment, the badge sizes to its label
                // instead of stretching across the row.
                var remainingTimeGrid = new Grid
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
                };
                // Children are drawn in the order they are added, so the background goes in first
                // and the time label is drawn over it.
                remainingTimeGrid.Children.Add(remainingTimeBackground);
                remainingTimeGrid.Children.Add(remainingTimeStack);

                // The horizontal orientation puts the in-progress text and the badge side by side
                // in row 2 of detailsGrid.
                var progressStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = { inProgressLabel, remainingTimeGrid }
                };
                Grid.SetRow(progressStack, 2);
                Grid.SetColumn(progressStack, 0);

                // Three Auto rows hold duration, member name and progress in that order. The whole
                // grid sits in row 1, column 2 of contentGrid, beneath the title.
                var detailsGrid = new Grid
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    RowSpacing = 5,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                detailsGrid.Children.Add(durationStack);
                detailsGrid.Children.Add(memberNameStack);
                detailsGrid.Children.Add(progressStack);
                Grid.SetRow(detailsGrid, 1);
                Grid.SetColumn(detailsGrid, 2);

                // With WidthRequest 1 in the Auto column, the column is exactly as wide as the
                // line. The 5-unit vertical margins keep the line off the card's top and bottom
                // edges.
                var separator = new ContentView
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.White,
                    WidthRequest = 1
                };
                Grid.SetRow(separator, 0);
                Grid.SetRowSpan(separator, 3);
                Grid.SetColumn(separator, 1);

                // The columns split 2:Auto:8. For example, with Xamarin's default column spacing
                // of 6 between the three columns, a content width of 313 leaves 313 − 12 − 1 = 300
                // for the star columns, which become 60 and 240 wide.
                var contentGrid = new Grid
                {
                    Margin = new Thickness(1),
                    Padding = new Thickness(0, 5, 0, 5),
                    RowSpacing = 5,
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
                // The row and column for each child were set before this; adding them here is what
                // applies those positions.
                contentGrid.Children.Add(percentageColumn);
                contentGrid.Children.Add(titleLabel);
                contentGrid.Children.Add(detailsGrid);
                contentGrid.Children.Add(separator);

                // A one-cell grid used to layer the gradient and the content. It is added
                // background first, so the content is drawn on top.
                var cardGrid = new Grid
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    RowSpacing = 2,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
                };
                cardGrid.Children.Add(cardBackground);
                cardGrid.Children.Add(contentGrid);

                var cardStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { cardGrid }
                };

                // The white background and 5-unit vertical margins separate consecutive cards in
                // the list.
                var itemStack = new StackLayout
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.White,
                    Children = { cardStack }
                };

                // The list's item template must produce a cell, so the finished view tree is
                // wrapped in a ViewCell.
                return new ViewCell { View = itemStack };
            });
        }

        /// <summary>
        /// The binding path is resolved against the cell's item. The automation id is also set as
        /// the accessibility help text, so UI automation and screen readers see the same string.
        /// </summary>
        private static Label CreateItemLabel(string automationId, string textPath, double fontSize)
        {
            var label = new Label
            {
                AutomationId = automationId,
                FontSize = fontSize,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(label, automationId);
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private IValueConverter FindResourceConverter(string key)
        {
            object value;
            // The page's own dictionary is checked first, and the null test guards a page that has
            // no resources.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (IValueConverter)value;
            // If the page lacks the key, the application dictionary is used. That indexer throws
            // if the key is absent there too, and the cast throws if the stored value is not an
            // IValueConverter.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
