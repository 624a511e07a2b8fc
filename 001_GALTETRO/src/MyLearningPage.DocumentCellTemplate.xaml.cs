/*
 * Builds in code a list row for a page: a `ViewCell` whose circular avatar, two text lines and a
 * coloured side strip are bound to the row's data item. `LoadDataTemplate` builds the views from
 * the inside out, places them in a three-column grid and wraps that grid in two padded stacks.
 * `FindResource` resolves the shared colour converter by key, first through `parentValues` and
 * then through the current application's resources.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class MyLearningPage : ContentPage
    {
        private sealed partial class xx
        {
            /// <summary>
            /// Returns a new cell on each call, so every row gets its own views, and each binding
            /// reads properties such as `AvatarText` from that row's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // A corner radius of 28 is half of the 56 by 56 size, which rounds the frame into
                // a circle behind the avatar text.
                Frame frame = new Frame
                {
                    Padding = new Thickness(0.0),
                    CornerRadius = 28f,
                    HasShadow = false,
                    HeightRequest = 56.0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 56.0
                };
                Grid.SetRowSpan(frame, 2);
                Grid.SetColumn(frame, 0);
                // If the converter key is not found, or the resource is not an `IValueConverter`,
                // then `as` yields null and the binding runs with no converter.
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("BGColor", converter: FindResource("StringToColorConverter") as IValueConverter));

                Label label1 = new Label
                {
                    AutomationId = "aid_mylrn_avtxt_label",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                AutomationProperties.SetHelpText(label1, "aid_mylrn_avtxt_label");
                label1.SetBinding(Label.TextProperty, new Binding("AvatarText", BindingMode.OneWay));
                frame.Content = label1;

                // Holds the circle in the grid's first column, which is 80 wide and spans both
                // rows.
                AbsoluteLayout absoluteLayout = new AbsoluteLayout
                {
                    Margin = new Thickness(5.0, 1.0, 0.0, 1.0),
                    Padding = new Thickness(0.0),
                    HeightRequest = 50.0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 50.0
                };
                Grid.SetRowSpan(absoluteLayout, 2);
                Grid.SetColumn(absoluteLayout, 0);
                absoluteLayout.Children.Add(frame);

                Label label2 = new Label
                {
                    AutomationId = "aid_mylrn_docmandes_label",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The description goes in row 0 and the code in row 1, so the two texts stack in
                // the middle star-width column.
                Grid.SetRow(label2, 0);
                Grid.SetColumn(label2, 1);
                AutomationProperties.SetHelpText(label2, "aid_mylrn_docmandes_label");
                label2.SetBinding(Label.TextProperty, new Binding("DocumentManagementDescription", BindingMode.OneWay));

                Label label3 = new Label
                {
                    AutomationId = "aid_mylrn_docmancod_label",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(label3, 1);
                Grid.SetColumn(label3, 1);
                AutomationProperties.SetHelpText(label3, "aid_mylrn_docmancod_label");
                label3.SetBinding(Label.TextProperty, new Binding("DocumentManagementCode", BindingMode.OneWay));

                // The -5 top and bottom margins cancel the 5-unit vertical padding of the stack
                // that wraps the grid, so this strip reaches the full height of the row.
                StackLayout stackLayout1 = new StackLayout
                {
                    Margin = new Thickness(0.0, -5.0, 0.0, -5.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Spans both rows in the last column, which is 5 wide, so `ColBGColor` shows as a
                // thin vertical bar at the row's right edge.
                Grid.SetRowSpan(stackLayout1, 2);
                Grid.SetColumn(stackLayout1, 2);
                stackLayout1.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("ColBGColor", converter: FindResource("StringToColorConverter") as IValueConverter));

                Grid grid = new Grid
                {
                    BackgroundColor = Color.White,
                    ColumnSpacing = 1.0,
                    RowSpacing = 1.0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Two equal star rows split the height evenly between the description line and the
                // code line.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80.0) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0) });
                grid.Children.Add(absoluteLayout);
                grid.Children.Add(label2);
                grid.Children.Add(label3);
                grid.Children.Add(stackLayout1);

                StackLayout stackLayout2 = new StackLayout
                {
                    Padding = new Thickness(0.0, 5.0, 0.0, 5.0),
                    BackgroundColor = Color.White
                };
                stackLayout2.Children.Add(grid);

                // The 1-unit padding lets this stack's own colour show around the white inner
                // stack as a one-unit border.
                StackLayout stackLayout3 = new StackLayout
                {
                    Padding = new Thickness(1.0),
                    BackgroundColor = new Color(0.8509804010391235, 0.8509804010391235, 0.8588235378265381, 1.0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stackLayout3.Children.Add(stackLayout2);

                ViewCell viewCell = new ViewCell
                {
                    View = stackLayout3
                };
                return viewCell;
            }

            /// <summary>
            /// Returns the first match found and null when the key is found nowhere, including when
            /// there is no current application.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Parents are searched in the order they are stored, so a key held by an
                    // earlier entry hides the same key further on.
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                        // `Application` is not a `VisualElement`, so application entries in the
                        // list are checked by this separate test.
                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out object applicationValue))
                            return applicationValue;
                    }
                }

                // This fallback is reached when `parentValues` is null or none of its entries
                // holds the key. `TryGetValue` leaves `currentValue` null on a miss.
                object currentValue = null;
                if (Application.Current?.Resources != null)
                    Application.Current.Resources.TryGetValue(key, out currentValue);
                return currentValue;
            }
        }
    }
}
