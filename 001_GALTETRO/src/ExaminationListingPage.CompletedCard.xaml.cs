/*
 * Builds, in code, one list-row template: a ViewCell whose card lays a gradient background under a
 * three-column grid holding a status block, a one-unit divider and a detail area. The detail area
 * shows a title, a duration, a member name, a time badge and a tappable sync icon. Every text, the
 * gradient colours and the icon's visibility are bound to property paths on the row's binding
 * context, with the two colour strings passed through a converter found in page or application
 * resources. The nested class's root field must point at the owning page before LoadDataTemplate
 * runs, because the resource lookup and the tap handler both go through it.
 */
namespace GALTETRO
{
    using System;
    using Plugin.CrossPlatformTintedImage.Abstractions;
    using Xamarin.Forms;

    public partial class ExaminationListingPage : ContentPage
    {
        private sealed partial class ww
        {
            /// <summary>
            /// Owning page, read twice per call: for its Resources when finding the converter, and
            /// for SyncTapped when wiring the icon tap. If it is unassigned, the resource lookup
            /// throws NullReferenceException before any view is built.
            /// </summary>
            internal ExaminationListingPage root;

            /// <summary>
            /// Each call builds a fresh ViewCell and a fresh view tree and repeats the converter
            /// lookup, so no views or recognizers are shared between rows. The result is returned
            /// as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                object converterResource;
                // Page resources take priority, and application resources are checked only when
                // the page has no entry with this key. On a miss, TryGetValue leaves
                // converterResource null.
                if (!root.Resources.TryGetValue("StringToColorConverter", out converterResource))
                {
                    Application.Current.Resources.TryGetValue("StringToColorConverter", out converterResource);
                }
                // The result is null when neither dictionary has the key, or when the entry is not
                // an IValueConverter. The StartColor and EndColor bindings are then created with
                // no converter at all.
                IValueConverter stringToColorConverter = converterResource as IValueConverter;

                ViewCell cell = new ViewCell();

                StackLayout outerStack = new StackLayout();
                // Thickness is (left, top, right, bottom), so each card gets 5 above and 5 below.
                // Two adjacent rows are therefore separated by 10.
                outerStack.SetValue(View.MarginProperty, new Thickness(0, 5, 0, 5));
                outerStack.SetValue(VisualElement.BackgroundColorProperty, new Color(1, 1, 1, 1));

                StackLayout cardStack = new StackLayout();
                // This colour shows through the gradient laid over it, because that gradient is
                // drawn at 0.85 opacity. Changing it shifts the visible card colour.
                cardStack.SetValue(VisualElement.BackgroundColorProperty, new Color(0.8509804010391235, 0.8509804010391235, 0.8588235378265381, 1));
                cardStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                Grid containerGrid = new Grid();
                containerGrid.SetValue(View.MarginProperty, new Thickness(0));
                containerGrid.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
                containerGrid.SetValue(Grid.RowSpacingProperty, 2d);
                containerGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                // Single-cell grid used for layering. Neither cardBackground nor contentGrid sets
                // Grid.Row or Grid.Column, so both land in cell (0,0). Because cardBackground is
                // added first, it is drawn beneath the content.
                containerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                containerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                GradientBackground cardBackground = new GradientBackground();
                // The colour comes from the row item's EndColor value, passed through the
                // converter found above. StartColor is bound the same way further down.
                cardBackground.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: stringToColorConverter));
                cardBackground.SetValue(GradientBackground.HorizontalProperty, true);
                cardBackground.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                // The 0.85 opacity affects only the gradient. contentGrid is its sibling, not its
                // child, so the labels above it stay fully opaque.
                cardBackground.SetValue(VisualElement.OpacityProperty, 0.85);
                cardBackground.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: stringToColorConverter));
                cardBackground.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                cardBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
                cardBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
                containerGrid.Children.Add(cardBackground);

                Grid contentGrid = new Grid();
                contentGrid.SetValue(View.MarginProperty, new Thickness(1));
                contentGrid.SetValue(Grid.RowSpacingProperty, 2d);
                contentGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The middle Auto column takes the separator's width, and the rest is split 2:8.
                // For example, 500 units left after the Auto column and spacing gives 100 to the
                // status column and 400 to the detail column.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

                StackLayout statusColumn = new StackLayout();
                statusColumn.SetValue(Grid.RowProperty, 0);
                // Spans all three rows of contentGrid, so the status block stays vertically
                // centred against the whole height of the title and detail area.
                statusColumn.SetValue(Grid.RowSpanProperty, 3);
                statusColumn.SetValue(Grid.ColumnProperty, 0);
                statusColumn.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                StackLayout statusStack = new StackLayout();
                statusStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

                Label statusLabel = new Label();
                statusLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_statcomp_label");
                statusLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_statcomp_label");
                // GetNamedSize is evaluated once, when the template is built. The result is stored
                // as a fixed value rather than tracking later changes.
                statusLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, statusLabel));
                statusLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                // This path, and every other binding path below, resolves against the binding
                // context the ViewCell passes down to its views. A path the row object lacks
                // leaves the label's text unset.
                statusLabel.SetBinding(Label.TextProperty, new Binding("Static_Completed"));
                statusLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                statusLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                statusStack.Children.Add(statusLabel);

                Label percentageLabel = new Label();
                percentageLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_compsyper_label");
                percentageLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_compsyper_label");
                percentageLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
                percentageLabel.SetValue(Label.FontSizeProperty, 30d);
                percentageLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                percentageLabel.SetBinding(Label.TextProperty, new Binding("CompletedSyncPercentage"));
                percentageLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                percentageLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                statusStack.Children.Add(percentageLabel);

                statusColumn.Children.Add(statusStack);
                contentGrid.Children.Add(statusColumn);

                // Sits in the Auto column, so that column's width is this view's 1-unit
                // WidthRequest. The 5 top and bottom margins stop the line short of the card
                // edges.
                ContentView separator = new ContentView();
                separator.SetValue(Grid.RowProperty, 0);
                separator.SetValue(Grid.RowSpanProperty, 3);
                separator.SetValue(Grid.ColumnProperty, 1);
                separator.SetValue(View.MarginProperty, new Thickness(0, 5, 0, 5));
                separator.SetValue(VisualElement.BackgroundColorProperty, new Color(1, 1, 1, 1));
                separator.SetValue(VisualElement.WidthRequestProperty, 1d);
                contentGrid.Children.Add(separator);

                Label titleLabel = new Label();
                titleLabel.SetValue(Grid.RowProperty, 0);
                titleLabel.SetValue(Grid.ColumnProperty, 2);
                titleLabel.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 0));
                titleLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_asmttle_label4");
                titleLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_asmttle_label4");
                // FontAttributes is set after Font so that the 22-point system font ends up bold.
                titleLabel.SetValue(Label.FontProperty, Font.SystemFontOfSize(22));
                titleLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
                titleLabel.SetBinding(Label.TextProperty, new Binding("AssessmentTitle"));
                titleLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                contentGrid.Children.Add(titleLabel);

                // Goes in contentGrid row 1, under the title. Row 2 of contentGrid is given no
                // child here. Inside, the columns split 3:1, and column 1 is shared by the sync
                // stack and the two labels that span both columns.
                Grid detailGrid = new Grid();
                detailGrid.SetValue(Grid.RowProperty, 1);
                detailGrid.SetValue(Grid.ColumnProperty, 2);
                detailGrid.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 0));
                detailGrid.SetValue(Grid.RowSpacingProperty, 5d);
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label durationLabel = new Label();
                durationLabel.SetValue(Grid.RowProperty, 0);
                durationLabel.SetValue(Grid.ColumnProperty, 0);
                // Spans both detail columns. The sync stack also occupies column 1 and is added
                // later, so the icon is drawn over the right quarter of this row.
                durationLabel.SetValue(Grid.ColumnSpanProperty, 2);
                durationLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_duper_label4");
                durationLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_duper_label4");
                durationLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, durationLabel));
                durationLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                durationLabel.SetBinding(Label.TextProperty, new Binding("DurationPeriod"));
                durationLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                durationLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                detailGrid.Children.Add(durationLabel);

                StackLayout timeTakenStack = new StackLayout();
                // Placed in row 2 but added before the row-1 member stack. Grid position comes
                // only from Grid.Row and Grid.Column, and child order affects only which view
                // draws on top.
                timeTakenStack.SetValue(Grid.RowProperty, 2);
                timeTakenStack.SetValue(Grid.ColumnProperty, 0);
                timeTakenStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                timeTakenStack.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                // Zero spacing keeps the caption and the badge adjacent. The badge's own left
                // margin of 10 then sets the gap between them.
                timeTakenStack.SetValue(StackLayout.SpacingProperty, 0d);

                Label timeTakenCaption = new Label();
                timeTakenCaption.SetValue(Element.AutomationIdProperty, "aid_exmlst_tmtk_label");
                timeTakenCaption.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_tmtk_label");
                timeTakenCaption.SetBinding(Label.TextProperty, new Binding("TimeTakenLabel"));
                timeTakenCaption.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                timeTakenCaption.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                timeTakenStack.Children.Add(timeTakenCaption);

                // Single-cell grid that layers badgeBackground and the time label in the same
                // cell. The badge's size follows the label plus that label's margins.
                Grid timeBadge = new Grid();
                timeBadge.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 0));
                timeBadge.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
                timeBadge.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                timeBadge.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                timeBadge.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                timeBadge.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                GradientBackground badgeBackground = new GradientBackground();
                // Unlike the card gradient, these badge colours are fixed values rather than
                // bindings, so every row's badge looks the same.
                badgeBackground.SetValue(GradientBackground.EndColorProperty, new Color(0.9725490212440491, 0.33725491166114807, 0.6274510025978088, 1));
                badgeBackground.SetValue(GradientBackground.HorizontalProperty, true);
                badgeBackground.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                badgeBackground.SetValue(VisualElement.OpacityProperty, 0.85);
                badgeBackground.SetValue(GradientBackground.StartColorProperty, new Color(0.9921568632125854, 0.3450980484485626, 0.3686274588108063, 1));
                badgeBackground.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                badgeBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
                badgeBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
                timeBadge.Children.Add(badgeBackground);

                Label takenTimeLabel = new Label();
                // The 3-unit left and right margins keep the text off the badge edges, widening
                // the badge by 6 beyond the text.
                takenTimeLabel.SetValue(View.MarginProperty, new Thickness(3, 0, 3, 0));
                takenTimeLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_tktm_label");
                takenTimeLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_tktm_label");
                takenTimeLabel.SetBinding(Label.TextProperty, new Binding("TakenTime"));
                takenTimeLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                takenTimeLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                timeBadge.Children.Add(takenTimeLabel);

                timeTakenStack.Children.Add(timeBadge);
                detailGrid.Children.Add(timeTakenStack);

                StackLayout memberStack = new StackLayout();
                // Row 1 of the detail grid, between the duration row and the time-taken row,
                // spanning both columns like the duration label.
                memberStack.SetValue(Grid.RowProperty, 1);
                memberStack.SetValue(Grid.ColumnProperty, 0);
                memberStack.SetValue(Grid.ColumnSpanProperty, 2);
                memberStack.SetValue(StackLayout.SpacingProperty, 0d);

                Label memberNameLabel = new Label();
                memberNameLabel.SetValue(Element.AutomationIdProperty, "aid_exmlst_memname_label3");
                memberNameLabel.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_memname_label3");
                memberNameLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, memberNameLabel));
                memberNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                memberNameLabel.SetBinding(Label.TextProperty, new Binding("MemberName"));
                memberNameLabel.SetValue(Label.TextColorProperty, new Color(1, 1, 1, 1));
                memberNameLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
                memberStack.Children.Add(memberNameLabel);
                detailGrid.Children.Add(memberStack);

                StackLayout syncStack = new StackLayout();
                syncStack.SetValue(Grid.RowProperty, 0);
                // Spans all three detail rows in column 1. With End alignment and CenterAndExpand,
                // it sits at the right edge, vertically centred on the detail block.
                syncStack.SetValue(Grid.RowSpanProperty, 3);
                syncStack.SetValue(Grid.ColumnProperty, 1);
                syncStack.SetValue(View.MarginProperty, new Thickness(0, 0, 10, 0));
                syncStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                syncStack.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                syncStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

                TintedImage syncImage = new TintedImage();
                syncImage.SetValue(View.MarginProperty, new Thickness(2, 0, 3, 5));
                syncImage.SetValue(Element.AutomationIdProperty, "aid_exmlst_menudbsy_image");
                syncImage.SetValue(AutomationProperties.HelpTextProperty, "aid_exmlst_menudbsy_image");
                // When the row's IsSyncVisible is false, the icon is hidden and the tap recognizer
                // attached below cannot be triggered for that row.
                syncImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSyncVisible"));
                syncImage.SetValue(Image.SourceProperty, ImageSource.FromFile("menu_databasesync.png"));
                syncImage.SetValue(TintedImage.TintColorProperty, Color.White);
                // The explicit casts below resolve each OnIdiom when the template is built. Each
                // of the two sizes gives 25 on a phone and 35 on a tablet, keeping the icon
                // square.
                OnIdiom<double> syncImageHeight = new OnIdiom<double>();
                syncImageHeight.Phone = 25d;
                syncImageHeight.Tablet = 35d;
                syncImage.SetValue(VisualElement.HeightRequestProperty, (double)syncImageHeight);
                OnIdiom<double> syncImageWidth = new OnIdiom<double>();
                syncImageWidth.Phone = 25d;
                syncImageWidth.Tablet = 35d;
                syncImage.SetValue(VisualElement.WidthRequestProperty, (double)syncImageWidth);
                TapGestureRecognizer syncTapRecognizer = new TapGestureRecognizer();
                // Each cell gets its own recognizer, but all of them route to the owning page's
                // SyncTapped. The sender passed to SyncTapped is the tapped recognizer, and the
                // row can be identified from its binding context.
                syncTapRecognizer.Tapped += new EventHandler(root.SyncTapped);
                syncImage.GestureRecognizers.Add(syncTapRecognizer);
                syncStack.Children.Add(syncImage);
                detailGrid.Children.Add(syncStack);

                contentGrid.Children.Add(detailGrid);
                containerGrid.Children.Add(contentGrid);
                cardStack.Children.Add(containerGrid);
                outerStack.Children.Add(cardStack);
                // Views are nested innermost-first into outerStack, which becomes the cell's
                // content. The detail grid goes into the content grid, then the container grid,
                // then the card stack.
                cell.View = outerStack;
                return cell;
            }
        }
    }
}
