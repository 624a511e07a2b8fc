/*
 * Builds in code the cell shown for each item in a list, returning a ViewCell whose labels,
 * visibility flags and background colours all come from bindings to the item the cell is given.
 * LoadDataTemplate nests a padded white wrapper, a one-cell grid holding a bound gradient, and on
 * top of it a three-row, three-column grid. That grid holds a large serial number on the left, a
 * thin white divider, and on the right a title, a duration, a status strip and three action icons.
 * The method reads the page through the root field, both for resources and for the three tap
 * handlers, so root must be set before it runs. Each call builds a new tree, so cells share no
 * views.
 */
namespace GALTETRO
{
    using System;
    using Xamarin.Forms;

    /// <summary>
    /// Examination listing page.
    /// </summary>
    public partial class ExaminationListingPage : ContentPage
    {
        private sealed partial class ws
        {
            /// <summary>
            /// Page that owns the template. LoadDataTemplate uses it for Resources and for the
            /// AttachmentTapped, DownloadTapped and ExamStartTapped handlers, so if it is null the
            /// first of those uses throws.
            /// </summary>
            internal ExaminationListingPage root;

            /// <summary>
            /// Builds the view tree from the inside out and attaches it to the ViewCell only at the
            /// end. Nothing here sets a BindingContext, so every binding path below resolves
            /// against the item the cell is later bound to.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // A ViewCell is the container for a page used as a cell.
                var viewCell = new ViewCell();

                // Wrapper stacklayout for padding
                var wrapperLayout = new StackLayout
                {
                    BackgroundColor = new Color(1, 1, 1, 1),
                    Margin = new Thickness(0, 5, 0, 5),
                };

                // Root layout
                var innerLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                // Outer content
                var content = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    RowSpacing = 2,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Converter resource, looked up on the page first and then on the application
                object colorConverter;
                // A converter on the page takes precedence over one on the application. If the
                // page has no resource dictionary or lacks the key, the application dictionary is
                // tried. If that also misses, TryGetValue leaves colorConverter null, so the casts
                // below give null and the bindings run without a converter. A resource stored
                // under that key that is not an IValueConverter makes the cast throw
                // InvalidCastException.
                if (root.Resources == null || !root.Resources.TryGetValue("StringToColorConverter", out colorConverter))
                {
                    Application.Current.Resources.TryGetValue("StringToColorConverter", out colorConverter);
                }

                // Gradient background view
                var gradientBackground = new GradientBackground
                {
                    Horizontal = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85,
                    xRadius = 0,
                    yRadius = 0,
                };
                // Both gradient ends go through the same converter, taking the item's EndColor and
                // StartColor properties. The order of the two SetBinding calls does not matter.
                gradientBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: (IValueConverter)colorConverter));
                gradientBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: (IValueConverter)colorConverter));
                // This is added to the outer grid before the detail grid, and both sit in row 0,
                // column 0, so the gradient is drawn underneath the text and icons.
                content.Children.Add(gradientBackground);

                // The two star columns share, in a 2:8 ratio, the width left after padding and the
                // Auto divider column. For example, 301 units of width with a 1-unit divider leave
                // 300, so the serial column gets 60 and the detail column 240.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }
                    },
                    Margin = new Thickness(1),
                    Padding = new Thickness(10, 0, 10, 0),
                    RowSpacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // grid 0-0 spans 3 rows, aid_exmlst_asmtsno_label
                var aid_exmlst_asmtsno_label = new Label
                {
                    AutomationId = "aid_exmlst_asmtsno_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 40,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                AutomationProperties.SetHelpText(aid_exmlst_asmtsno_label, "aid_exmlst_asmtsno_label");
                aid_exmlst_asmtsno_label.SetBinding(Label.TextProperty, "AssessmentSerialNo");
                aid_exmlst_asmtsno_label.TextColor = Color.White;
                aid_exmlst_asmtsno_label.VerticalOptions = LayoutOptions.FillAndExpand;
                aid_exmlst_asmtsno_label.VerticalTextAlignment = TextAlignment.Center;
                // Spanning all three rows centres the serial number vertically beside the whole
                // right-hand column, not just beside the title row.
                Grid.SetRow(aid_exmlst_asmtsno_label, 0);
                Grid.SetRowSpan(aid_exmlst_asmtsno_label, 3);
                Grid.SetColumn(aid_exmlst_asmtsno_label, 0);
                grid.Children.Add(aid_exmlst_asmtsno_label);

                // line grid 0-1
                var line = new ContentView
                {
                    BackgroundColor = new Color(1, 1, 1, 1),
                    Margin = new Thickness(0, 5, 0, 5),
                    WidthRequest = 1
                };
                // The divider spans the same three rows. Its top and bottom margins of 5 keep it
                // short of the grid's edges.
                Grid.SetRow(line, 0);
                Grid.SetRowSpan(line, 3);
                Grid.SetColumn(line, 1);
                grid.Children.Add(line);

                // grid 0-2 aid_exmlst_asmttle_label
                var aid_exmlst_asmttle_label = new Label
                {
                    AutomationId = "aid_exmlst_asmttle_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    Margin = new Thickness(10, 0, 0, 0),
                    Padding = new Thickness(0, 10, 0, 0),
                    TextColor = new Color(1, 1, 1, 1)
                };
                AutomationProperties.SetHelpText(aid_exmlst_asmttle_label, "aid_exmlst_asmttle_label");
                aid_exmlst_asmttle_label.SetBinding(Label.TextProperty, "AssessmentTitle");
                Grid.SetRow(aid_exmlst_asmttle_label, 0);
                Grid.SetColumn(aid_exmlst_asmttle_label, 2);
                grid.Children.Add(aid_exmlst_asmttle_label);

                // grid 1-2 aid_exmlst_durper_label
                var aid_exmlst_durper_label = new Label
                {
                    AutomationId = "aid_exmlst_durper_label",
                    FontSize = Device.GetNamedSize(NamedSize.Caption , typeof (Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                AutomationProperties.SetHelpText(aid_exmlst_durper_label, "aid_exmlst_durper_label");
                // DurationPeriod is shown as it is, with no converter or string format, so any
                // formatting has to come from the bound item.
                aid_exmlst_durper_label.SetBinding(Label.TextProperty, "DurationPeriod");
                aid_exmlst_durper_label.TextColor = new Color(1, 1, 1, 1);
                // Wrapping the label in a horizontal stack gives it the same 10-unit left margin
                // as the title above it.
                var aid_exmlst_durper_label_stack = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                aid_exmlst_durper_label_stack.Children.Add(aid_exmlst_durper_label);

                Grid.SetRow(aid_exmlst_durper_label_stack, 1);
                Grid.SetColumn(aid_exmlst_durper_label_stack, 2);
                Grid.SetRowSpan(aid_exmlst_durper_label_stack, 1);
                grid.Children.Add(aid_exmlst_durper_label_stack);

                // grid 2-2 status strip
                var wrapStackLayout = new Grid
                {
                    Margin = new Thickness(10, 5, 0, 0),
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    RowSpacing = 2,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The strip is a grid with a single Auto row and a single star column, so the
                // gradient and the text stack share one cell.
                wrapStackLayout.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });

                wrapStackLayout.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });

                // Unlike the card background, these colours are fixed, so every cell shows the
                // same strip whatever its status. Each channel is a 0–255 value divided by 255.0
                // to get the 0–1 range the Color constructor takes. For example, 94 / 255.0 is
                // about 0.369, and it stays a double division because the divisor is a double.
                var statColorView = new GradientBackground
                {
                    EndColor = new Color(248.0 / 255.0, 86.0 / 255.0, 160.0 / 255.0, 1),
                    HeightRequest = 20,
                    Horizontal = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85,
                    StartColor = new Color(253.0 / 255.0, 88.0 / 255.0, 94 / 255.0, 1),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    xRadius = 0,
                    yRadius = 0,
                };
                wrapStackLayout.Children.Add(statColorView);

                var horzStack = new StackLayout 
                {
                    Padding = new Thickness(10, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                var aid_exmlst_stdes_label = new Label
                {
                    AutomationId = "aid_exmlst_stdes_label",
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                AutomationProperties.SetHelpText(aid_exmlst_stdes_label, "aid_exmlst_stdes_label");
                // The binding is TwoWay, so a Text value set on this label would also be written
                // back to the item's StatusDesc.
                aid_exmlst_stdes_label.SetBinding(Label.TextProperty, new Binding("StatusDesc", BindingMode.TwoWay));
                aid_exmlst_stdes_label.TextColor = Color.White;
                aid_exmlst_stdes_label.VerticalTextAlignment = TextAlignment.Center;
                
                horzStack.Children.Add(aid_exmlst_stdes_label);
                // The text stack is added after the gradient, so it is drawn on top of it in the
                // strip's shared cell.
                wrapStackLayout.Children.Add(horzStack);
                Grid.SetRow(wrapStackLayout, 2);
                Grid.SetColumn(wrapStackLayout, 2);
                grid.Children.Add(wrapStackLayout);

                // Static icon stackview wrapper for grid 2-2
                var icons = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 10),
                    Margin = new Thickness(10, -5, 0, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The icon row sits in the same cell as the status strip. EndAndExpand pushes it
                // to the right while the strip starts at the left, and the top margin of -5 lifts
                // it slightly.
                Grid.SetRow(icons, 2);
                Grid.SetColumn(icons, 2);
                // The size requests use OnIdiom, which resolves to 25 on phones and 35 on tablets
                // when assigned to the double-valued properties.
                var attachmentIcon = new Image
                {
                    AutomationId = "aid_exmlst_atth_image",
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0,5,0,5),
                    Source = ImageSource.FromFile("ic_attachment_b.png"),
                    HeightRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 },
                    WidthRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 }
                };
                AutomationProperties.SetHelpText(attachmentIcon, "aid_exmlst_atth_image");
                var attachmentTap = new TapGestureRecognizer();
                // Each cell gets its own recognizer, but all cells route taps to the same handler
                // on the page.
                attachmentTap.Tapped += root.AttachmentTapped;
                attachmentIcon.GestureRecognizers.Add(attachmentTap);
                icons.Children.Add(attachmentIcon);
                // Visibility comes from the item's IsDocumentVisible. The tap recognizer is
                // attached whatever that value is.
                attachmentIcon.SetBinding(Image.IsVisibleProperty, "IsDocumentVisible");

                var downloadIcon = new Image
                {
                    AutomationId = "aid_exmlst_down_image",
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 5, 0, 5),
                    Source = ImageSource.FromFile("ic_download_s.png"),
                    HeightRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 },
                    WidthRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 }
                };
                AutomationProperties.SetHelpText(downloadIcon, "aid_exmlst_down_image");
                // The download icon follows the same pattern, with visibility bound to
                // IsDownloadVisible and taps routed to the page's DownloadTapped.
                downloadIcon.SetBinding(Image.IsVisibleProperty, "IsDownloadVisible");
                icons.Children.Add(downloadIcon);

                var downloadTap = new TapGestureRecognizer();
                downloadTap.Tapped += root.DownloadTapped;
                downloadIcon.GestureRecognizers.Add(downloadTap);

                // The play icon has a right margin of 3, so it is the only one of the three icons
                // not flush with the end of the row.
                var playIcon = new Image
                {
                    AutomationId = "aid_exmlst_play_image",
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 5, 3, 5),
                    Source = ImageSource.FromFile("ic_play_b.png"),
                    HeightRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 },
                    WidthRequest = new OnIdiom<double> { Phone = 25.0, Tablet = 35.0 }
                };
                AutomationProperties.SetHelpText(playIcon, "aid_exmlst_play_image");
                playIcon.SetBinding(Image.IsVisibleProperty, "IsPlayVisible");
                icons.Children.Add(playIcon);
                var examStartTap = new TapGestureRecognizer();
                // Starting the exam is wired the same way as the other icons, through a handler on
                // root, and the icon is shown only while IsPlayVisible is true.
                examStartTap.Tapped += root.ExamStartTapped;
                playIcon.GestureRecognizers.Add(examStartTap);
                // The icons are added after the status strip, so where the two overlap the icons
                // are drawn above it.
                grid.Children.Add(icons);

                // The tree is assembled from the inside out: the detail grid goes into the
                // gradient grid, that grid into the inner stack, and the stack into the white
                // wrapper, whose vertical margin of 5 separates neighbouring cells.
                content.Children.Add(grid);
                innerLayout.Children.Add(content);
                wrapperLayout.Children.Add(innerLayout);
                // The wrapper becomes the cell's view, and the cell is returned with no
                // BindingContext of its own.
                viewCell.View = wrapperLayout;

                return viewCell;
            }
        }
    }
}
