/*
 * Builds, in code, the ViewCell that shows one result section: a two-row root grid holding a
 * shadowed frame and a fixed 10-unit spacer, with the frame wrapping a two-row, three-column
 * section grid. The section grid holds a description, a percentage label or a mark/weightage
 * score, a feedback badge, a pie chart and a second percentage label. All text, visibility and
 * colour values come from bindings against the cell's binding context. Colour strings pass through
 * a converter that FindConverter looks up by key, first in parentValues and then in application
 * resources.
 */
using SkiaSharp.Views.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class MyResultDetailPage : ContentPage
    {
        private sealed partial class SectionCellTemplate
        {
            /// <summary>
            /// Each call builds a new, independent control tree and name scope, so no two cells
            /// share controls. The ViewCell is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // The scope is attached to this cell, so the name registered for the pie chart
                // below resolves within this cell only, and repeated cells can each register the
                // same name.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var rootGrid = new Grid();
                // Row 0 is the only star row, so it takes all height left after the fixed 10-unit
                // row 1; its weight of 60 has no other star row to be weighed against.
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

                var frame = new Frame
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(10),
                    HasShadow = true,
                    OutlineColor = Color.FromRgb(135, 136, 145)
                };
                Grid.SetRow(frame, 0);
                // Each colour binding calls FindConverter again, so the resources are searched
                // once per binding. If no converter is found, the binding is created with a null
                // converter.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BGColor", converter: FindConverter("StringToColorConverter")));

                var frameContent = new StackLayout();

                var sectionGrid = new Grid
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 holds the main content and stretches. Row 1 is auto-sized to the feedback
                // badge and bothLabel placed in it.
                sectionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                sectionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The columns split the width 5 : 3 : 2.2 before spacing. For example, 1020 units
                // divides by 10.2 into 100 per star, giving 500, 300 and 220.
                sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.2, GridUnitType.Star) });

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(5, 5, 5, 0),
                    AutomationId = "aid_myresdt_secdesc_label",
                    FontSize = 19,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Column 0 is the widest, and the description wraps by word within it.
                Grid.SetRow(descriptionLabel, 0);
                Grid.SetColumn(descriptionLabel, 0);
                AutomationProperties.SetHelpText(descriptionLabel, "aid_myresdt_secdesc_label");
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("SectionDescription", BindingMode.TwoWay));
                descriptionLabel.SetBinding(Label.TextColorProperty, new Binding("SectionTetxColor", converter: FindConverter("StringToColorConverter")));
                sectionGrid.Children.Add(descriptionLabel);

                var percentageLabel = new Label
                {
                    AutomationId = "aid_myresdt_secperct_label",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // percentageLabel and scoreStack occupy the same cell (0,1), so IsPercentage and
                // IsScore decide which one is seen. When both are true, both are drawn in that
                // cell.
                Grid.SetRow(percentageLabel, 0);
                Grid.SetColumn(percentageLabel, 1);
                AutomationProperties.SetHelpText(percentageLabel, "aid_myresdt_secperct_label");
                percentageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPercentage"));
                percentageLabel.SetBinding(Label.TextProperty, new Binding("SectionPercentage"));
                percentageLabel.SetBinding(Label.TextColorProperty, new Binding("TotalMarkTextolor", converter: FindConverter("StringToColorConverter")));
                sectionGrid.Children.Add(percentageLabel);

                var scoreStack = new StackLayout
                {
                    AutomationId = "aid_myresdt_score_stk1",
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(scoreStack, 0);
                Grid.SetColumn(scoreStack, 1);
                AutomationProperties.SetHelpText(scoreStack, "aid_myresdt_score_stk1");
                // scoreStack lays out horizontally, with no spacing, as the mark box, then "/",
                // then the weightage.
                scoreStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsScore"));

                // The mark sits in its own padded stack so that it gets a separate background,
                // bound to ScoredMarkBGolor, distinct from the frame colour.
                var markStack = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    Padding = new Thickness(10, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                markStack.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ScoredMarkBGolor", converter: FindConverter("StringToColorConverter")));

                var markLabel = new Label
                {
                    AutomationId = "aid_myresdt_mark_label1",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                AutomationProperties.SetHelpText(markLabel, "aid_myresdt_mark_label1");
                markLabel.SetBinding(Label.TextProperty, new Binding("Mark", BindingMode.TwoWay));
                markLabel.SetBinding(Label.TextColorProperty, new Binding("ScoredMarkTextolor", converter: FindConverter("StringToColorConverter")));
                markStack.Children.Add(markLabel);
                scoreStack.Children.Add(markStack);

                // The fixed "/" and the weightage label use the same top margin of 10 as the mark
                // box, so the three line up along the row.
                var separatorLabel = new Label
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    AutomationId = "aid_myresdt_/_label1",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "/",
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AutomationProperties.SetHelpText(separatorLabel, "aid_myresdt_/_label1");
                separatorLabel.SetBinding(Label.TextColorProperty, new Binding("TotalMarkTextolor", converter: FindConverter("StringToColorConverter")));
                scoreStack.Children.Add(separatorLabel);

                var weightageLabel = new Label
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    AutomationId = "aid_myresdt_secweig_label1",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AutomationProperties.SetHelpText(weightageLabel, "aid_myresdt_secweig_label1");
                weightageLabel.SetBinding(Label.TextProperty, new Binding("SectionWeightage", BindingMode.TwoWay));
                weightageLabel.SetBinding(Label.TextColorProperty, new Binding("TotalMarkTextolor", converter: FindConverter("StringToColorConverter")));
                scoreStack.Children.Add(weightageLabel);
                sectionGrid.Children.Add(scoreStack);

                // The badge background is a fixed colour with white text, so unlike the rest of
                // the cell it does not follow the bound colour strings.
                var feedbackStack = new StackLayout
                {
                    Padding = new Thickness(5),
                    BackgroundColor = Color.FromRgb(0, 102, 78)
                };
                // The badge sits under the score in row 1, column 1, and is shown only when
                // IsFeedback is true.
                Grid.SetRow(feedbackStack, 1);
                Grid.SetColumn(feedbackStack, 1);
                feedbackStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFeedback"));

                var feedbackLabel = new Label
                {
                    AutomationId = "aid_myresdt_fdbk_label2",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White
                };
                AutomationProperties.SetHelpText(feedbackLabel, "aid_myresdt_fdbk_label2");
                feedbackLabel.SetBinding(Label.TextProperty, new Binding("Feedback"));
                feedbackStack.Children.Add(feedbackLabel);
                sectionGrid.Children.Add(feedbackStack);

                var chartStack = new StackLayout();
                // The chart takes row 0 of the narrowest column (2).
                Grid.SetRow(chartStack, 0);
                Grid.SetColumn(chartStack, 2);

                var pieChart = new UcChartPage
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    AutomationId = "aid_myresdt_piechrt_ucharpage1",
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                ((INameScope)nameScope).RegisterName("PieChartQuailfy", pieChart);
                // The name is copied into StyleId only when none is set, so an existing StyleId on
                // the control is kept.
                if (pieChart.StyleId == null)
                {
                    pieChart.StyleId = "PieChartQuailfy";
                }
                AutomationProperties.SetHelpText(pieChart, "aid_myresdt_piechrt_ucharpage1");
                // The chart's data comes from PieChartCollection on the same binding context as
                // the labels.
                pieChart.SetBinding(UcChartPage.ItemSourceProperty, new Binding("PieChartCollection", BindingMode.TwoWay));
                // Requested height is 70 on Android and 40 on iOS. Every other platform falls
                // through to 0, so the chart requests no height there.
                pieChart.HeightRequest = Device.RuntimePlatform == Device.Android ? 70d
                    : Device.RuntimePlatform == Device.iOS ? 40d
                    : 0d;
                chartStack.Children.Add(pieChart);
                sectionGrid.Children.Add(chartStack);

                var bothLabel = new Label
                {
                    AutomationId = "aid_myresdt_both_label1",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(bothLabel, 1);
                Grid.SetColumn(bothLabel, 2);
                AutomationProperties.SetHelpText(bothLabel, "aid_myresdt_both_label1");
                bothLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBoth"));
                // This label shows the same SectionPercentage as percentageLabel, but under the
                // chart in row 1, column 2, gated by IsBoth instead of IsPercentage.
                bothLabel.SetBinding(Label.TextProperty, new Binding("SectionPercentage"));
                bothLabel.SetBinding(Label.TextColorProperty, new Binding("TotalMarkTextolor", converter: FindConverter("StringToColorConverter")));
                // On Android the top margin of -20 pulls the label up toward the chart. iOS gets a
                // small left and bottom inset. Other platforms get a zero Thickness.
                bothLabel.Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(5, 0, 0, 3)
                    : Device.RuntimePlatform == Device.Android ? new Thickness(5, -20, 0, 3)
                    : default(Thickness);
                sectionGrid.Children.Add(bothLabel);

                frameContent.Children.Add(sectionGrid);
                frame.Content = frameContent;
                rootGrid.Children.Add(frame);

                // The empty stack fills the fixed 10-unit row 1, leaving a gap below the frame
                // before the next cell.
                var spacer = new StackLayout();
                Grid.SetRow(spacer, 1);
                rootGrid.Children.Add(spacer);

                cell.View = rootGrid;
                return cell;
            }

            /// <summary>
            /// Returns the first converter found under key, searching each entry of parentValues in
            /// order and then the application's resources. The first key match ends the search. If
            /// the value found there is not an IValueConverter, the "as" cast yields null and that
            /// null is returned without looking further. A key found nowhere also gives null.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                if (parentValues != null)
                {
                    // For each parent, a VisualElement's own Resources are tried first. The parent
                    // is then also tested as a ResourceDictionary, so an entry of either kind can
                    // supply the converter.
                    foreach (var parent in parentValues)
                    {
                        object value;
                        var element = parent as VisualElement;
                        // Resources is checked for null before the lookup, so an element without a
                        // resource dictionary is skipped rather than throwing.
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value as IValueConverter;
                        }

                        var dictionary = parent as ResourceDictionary;
                        if (dictionary != null && dictionary.TryGetValue(key, out value))
                        {
                            return value as IValueConverter;
                        }
                    }
                }

                object appValue;
                // The application-level lookup runs only when no parent entry matched. It is
                // skipped when Application.Current or its Resources is null, which leads to the
                // null return below.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
                {
                    return appValue as IValueConverter;
                }

                return null;
            }
        }
    }
}
