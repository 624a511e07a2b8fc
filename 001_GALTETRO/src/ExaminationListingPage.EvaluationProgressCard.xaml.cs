/*
 * Builds, in code, the template for one card in the assessment list: a white-backed cell holding a
 * gradient panel with an in-progress percentage on the left, a one-unit white divider, and the
 * title, duration, member name and remaining time on the right. LoadDataTemplate returns a
 * DataTemplate whose factory builds a new view tree and new bindings for each cell it creates.
 * Each binding resolves against the item that becomes the cell's BindingContext. The card's
 * gradient colours are bound through the converter that FindStringToColorConverter looks up, so
 * colour values on the item can arrive as strings.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Page to show the list of Assessment Lists
    /// </summary>
    public partial class ExaminationListingPage : ContentPage
    {
        /// <summary>
        /// Load data template.
        /// </summary>
        /// <returns>The data template.</returns>
        internal object LoadDataTemplate()
        {
            // Loaded DataTemplate
            var test = new DataTemplate(() =>
            {
                // A ViewCell is the Cell type returned to the template consumer; the whole card is
                // set as its View at the end of the factory.
                var viewCell = new ViewCell();
                // The lookup runs inside the factory, so it repeats for each created cell. If the
                // converter is absent, null is passed to the bindings below and the StartColor and
                // EndColor values reach the gradient unconverted.
                var colourConverter = FindStringToColorConverter();

                // StackLayout which wraps the main container
                var stack = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Background StackLayout
                var stackDarkBackground = new StackLayout()
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = new Color(1, 1, 1, 1)
                };

                // Gradient Effect
                var gradientBackground = new GradientBackground
                {
                    Horizontal = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    xRadius = 0,
                    yRadius = 0
                };
                // Both gradient ends are bound by property name on the item. A misspelt path does
                // not throw here; the property simply keeps its default.
                gradientBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: colourConverter));
                gradientBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: colourConverter));

                // in progress Label
                var inProgressLabel = new Label
                {
                    AutomationId = "aid_exmlst_stinp_label",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(1, 1, 1, 1),
                    VerticalTextAlignment = TextAlignment.Center
                };
                AutomationProperties.SetHelpText(inProgressLabel, "aid_exmlst_stinp_label");
                // This and the other text bindings in the template use path strings that must
                // match property names on the bound item exactly. Renaming a property on the item
                // silently leaves the label empty.
                inProgressLabel.SetBinding(Label.TextProperty, new Binding("Static_Inprogress"));

                // Remaining percentage Label
                var remainingPercentageLabel = new Label
                {
                    AutomationId = "aid_exmlst_remper_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 30,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(1, 1, 1, 1),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The same string is used for AutomationId and for the accessibility help text, as
                // with every label in the template. Changing one without the other splits UI-test
                // lookups from what accessibility services report.
                AutomationProperties.SetHelpText(remainingPercentageLabel, "aid_exmlst_remper_label");
                // The bound value is shown as-is, with no converter or format string. Any percent
                // sign or rounding must already be in the item's RemainingPercentage text.
                remainingPercentageLabel.SetBinding(Label.TextProperty, new Binding("RemainingPercentage"));

                // Assessment Title
                var assessmentTitleLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    AutomationId = "aid_exmlst_asmttle_label3",
                    Font = Font.BoldSystemFontOfSize(22),
                    TextColor = new Color(1, 1, 1, 1)
                };
                // Unlike the other labels, this one sets Font directly to a bold 22-point system
                // font rather than using FontSize with a named size.
                AutomationProperties.SetHelpText(assessmentTitleLabel, "aid_exmlst_asmttle_label3");
                assessmentTitleLabel.SetBinding(Label.TextProperty, new Binding("AssessmentTitle"));

                // Duration Period Label
                var durationPeriodLabel = new Label
                {
                    AutomationId = "aid_exmlst_duper_label3",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = new Color(1, 1, 1, 1),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                AutomationProperties.SetHelpText(durationPeriodLabel, "aid_exmlst_duper_label3");
                // StartAndExpand lets this label take the spare width of its row while keeping its
                // text left-aligned.
                durationPeriodLabel.SetBinding(Label.TextProperty, new Binding("DurationPeriod"));

                // Member Name Label
                var memberNameLabel = new Label
                {
                    AutomationId = "aid_exmlst_memname_label2",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = new Color(1, 1, 1, 1)
                };
                AutomationProperties.SetHelpText(memberNameLabel, "aid_exmlst_memname_label2");
                memberNameLabel.SetBinding(Label.TextProperty, new Binding("MemberName"));

                // In progress Label
                var inProgressStatusLabel = new Label
                {
                    AutomationId = "aid_exmlst_inpg_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = new Color(1, 1, 1, 1),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AutomationProperties.SetHelpText(inProgressStatusLabel, "aid_exmlst_inpg_label");
                // This label sits first in a horizontal stack, so its text width pushes the
                // remaining-time badge to the right of it.
                inProgressStatusLabel.SetBinding(Label.TextProperty, new Binding("InProgressLabel"));

                // Label which has the Total Remaining Time
                var totalRemainingTimeLabel = new Label
                {
                    AutomationId = "aid_exmlst_tolremtm_label1",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = new Color(1, 1, 1, 1)
                };
                AutomationProperties.SetHelpText(totalRemainingTimeLabel, "aid_exmlst_tolremtm_label1");
                // This text is drawn over the small fixed-colour gradient defined further down,
                // not over the card's bound gradient.
                totalRemainingTimeLabel.SetBinding(Label.TextProperty, new Binding("TotalRemainingTime"));

                // Grid to make the main container
                var grid = new Grid()
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    RowSpacing = 2,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children =
                    {
                        gradientBackground,
                        // Grid which has the main layout content
                        new Grid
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
                            },
                            Children =
                            {
                                // Time Stack Layout
                                // Rows 0-2 and Columns 0-0
                                {
                                    new StackLayout
                                    {
                                        // This left block is placed with Add(view, left, right,
                                        // top, bottom), so "0, 1, 0, 3" below means column 0 only
                                        // and rows 0 through 2. That spans the title row, the
                                        // details row and one row past the two defined on the
                                        // inner grid.
                                        VerticalOptions = LayoutOptions.FillAndExpand,
                                        Children =
                                        {
                                            // Stack layout of in progress
                                            new StackLayout
                                            {
                                                // CenterAndExpand keeps the in-progress label and
                                                // the percentage vertically centred as a pair,
                                                // whatever height the right-hand column gives the
                                                // row. The column widths 2*, Auto and 8* share the
                                                // width left after the Auto divider column. For
                                                // example, 301 units minus a 1-unit divider leaves
                                                // 300, split 60 to the left block and 240 to the
                                                // right content.
                                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                                Children =
                                                {
                                                    inProgressLabel,
                                                    remainingPercentageLabel
                                                }
                                            }
                                        }
                                    },
                                    0, 1, 0, 3
                                },
                                // Assessment Title
                                // Rows 0 and Columns 2
                                { assessmentTitleLabel, 2, 0 },
                                // Rows 1 and Columns 2
                                {
                                    new Grid
                                    {
                                        // This nested grid fills row 1 of column 2 (the
                                        // three-argument Add is view, column, row). Its 10-unit
                                        // left margin matches the title's margin so the detail
                                        // lines align under it. Its columns 3* and 1* split, for
                                        // example, 230 units into 172.5 and 57.5.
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
                                        },
                                        Children =
                                        {
                                            // Rows 0-0 and Columns 0-1
                                            {
                                                new StackLayout
                                                {
                                                    // Placed with "0, 2, 0, 1": columns 0 and 1, row 0.
                                                    // The duration line can therefore use the full width
                                                    // of the nested grid.
                                                    Children =
                                                    {
                                                        durationPeriodLabel
                                                    }
                                                },
                                                0, 2, 0, 1
                                            },
                                            // Rows 1-1 and Columns 0-0
                                            {
                                                new StackLayout
                                                {
                                                    // Placed with "0, 1" (column 0, row 1), so the
                                                    // member name is confined to the wider 3* column.
                                                    Children =
                                                    {
                                                        memberNameLabel
                                                    }
                                                },
                                                0, 1
                                            },
                                            // Rows 2-2 and Columns 0-0
                                            {
                                                new StackLayout
                                                {
                                                    // Placed with "0, 2", meaning column 0 and row 2,
                                                    // not a column span. The horizontal stack lines up
                                                    // the status text and the remaining-time badge side
                                                    // by side.
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                    {
                                                        inProgressStatusLabel,
                                                        // Gradient Effect
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(10, 0, 0, 0),
                                                            BackgroundColor = Color.Transparent,
                                                            HorizontalOptions = LayoutOptions.StartAndExpand,
                                                            VerticalOptions = LayoutOptions.CenterAndExpand,
                                                            RowDefinitions =
                                                            {
                                                                new RowDefinition { Height = GridLength.Auto }
                                                            },
                                                            ColumnDefinitions =
                                                            {
                                                                new ColumnDefinition { Width = GridLength.Star }
                                                            },
                                                            Children =
                                                            {
                                                                // Gradient Effect
                                                                new GradientBackground
                                                                {
                                                                    // The colour channels are given as 0–255 byte values
                                                                    // divided by 255, because Color's double constructor
                                                                    // expects components from 0 to 1. Unlike the card
                                                                    // gradient, these colours are fixed and not bound.
                                                                    // Both the gradient and the StackLayout after it
                                                                    // occupy row 0, column 0 of this small grid. Because
                                                                    // the gradient is added first, it is drawn beneath
                                                                    // the time text, and the Auto row makes the badge as
                                                                    // tall as the text.
                                                                    EndColor = new Color(248f / 255f, 86f / 255f, 160f / 255f, 1),
                                                                    Horizontal = true,
                                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                    Opacity = 0.85,
                                                                    StartColor = new Color(253f / 255f, 88f / 255f, 94f / 255f, 1),
                                                                    VerticalOptions = LayoutOptions.Center,
                                                                    xRadius = 0,
                                                                    yRadius = 0
                                                                },
                                                                // Stack layout to wrap label which has the time remaining
                                                                new StackLayout
                                                                {
                                                                    Margin = new Thickness(0),
                                                                    Padding = new Thickness(5, 0, 5, 0),
                                                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                                                    Children =
                                                                    {
                                                                        totalRemainingTimeLabel
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                },
                                                0, 2
                                            }
                                        }
                                    },
                                    2, 1
                                },
                                // Vertical Line Width Request 1 in Rows 0-2 Column 1
                                {
                                    new ContentView
                                    {
                                        // A 1-unit-wide white ContentView acts as the vertical
                                        // divider. With "1, 2, 0, 3" it sits in the Auto column 1,
                                        // so that column's width comes from this WidthRequest. It
                                        // spans the same rows as the left block, and its 5-unit
                                        // top and bottom margins keep it short of the card's
                                        // edges.
                                        Margin = new Thickness(0, 5, 0, 5),
                                        BackgroundColor = new Color(1, 1, 1, 1),
                                        WidthRequest = 1
                                    },
                                    1, 2, 0, 3
                                }
                            }
                        }
                    }
                };

                // The nesting order is white background stack, then the FillAndExpand stack, then
                // the outer grid. In the outer grid, the bound gradient and the content grid share
                // its single cell, with the gradient added first so it stays behind the content.
                // The grid's Auto row makes the gradient as tall as the content.
                stack.Children.Add(grid);
                stackDarkBackground.Children.Add(stack);
                // The 5-unit top and bottom margins on stackDarkBackground leave a gap above and
                // below each card inside the cell.
                viewCell.View = stackDarkBackground;
                // A new cell is returned on each factory call, so no views or bindings are shared
                // between rows.
                return viewCell;
            });
            // The DataTemplate is returned typed as object, so the caller must cast it before
            // assigning it as an item template.
            return test;
        }

        /// <summary>
        /// Finds the converter which turns colour strings into colours.
        /// </summary>
        /// <returns>The converter, or null when it is not defined.</returns>
        private IValueConverter FindStringToColorConverter()
        {
            // The key is looked up first in the page's own resources. The application-wide
            // resources are searched only if the page lacks the key.
            object converter;
            // When Application.Current is null, the fallback is skipped and converter keeps
            // whatever the failed page lookup left in it, which is null for a missing key.
            if (!Resources.TryGetValue("StringToColorConverter", out converter) && Application.Current != null)
            {
                // The result of this second lookup is not checked. If the key is also missing
                // here, converter ends as null.
                Application.Current.Resources.TryGetValue("StringToColorConverter", out converter);
            }
            // The "as" cast turns both a missing resource and a resource of another type into
            // null, never an exception. Callers therefore pass either a usable converter or no
            // converter to their bindings.
            return converter as IValueConverter;
        }
    }
}
