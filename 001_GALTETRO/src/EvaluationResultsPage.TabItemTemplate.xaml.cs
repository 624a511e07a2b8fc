/*
 * Builds a tab header view in code: a Grid with a 28-unit and a 2-unit row and two equal
 * proportional columns. A bold label shows the tab's name and text colour from its binding
 * context. A thin strip under it takes its background from that context. The semi-bold font is
 * looked up first in the page's resources, then in the application's. Each call returns a fresh
 * view tree with its own name scope.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GALTETRO
{
    public partial class EvaluationResultsPage : ContentPage
    {
        object LoadDataTemplate()
        {
            // StaticResource
            object semiBoldFont;
            // Page resources take precedence; the application resources are only consulted when
            // the page has no "SemiBoldFont" entry.
            if (!Resources.TryGetValue("SemiBoldFont", out semiBoldFont))
                Application.Current.Resources.TryGetValue("SemiBoldFont", out semiBoldFont);

            // RowDefinitions
            RowDefinition rowDefinition;
            var rowDefinitions = new RowDefinitionCollection();
            rowDefinition = new RowDefinition();
            rowDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("28"); rowDefinitions.Add(rowDefinition);
            rowDefinition = new RowDefinition();
            rowDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2"); rowDefinitions.Add(rowDefinition);

            // ColumnDefinitions
            ColumnDefinition columnDefinition;
            var columnDefinitions = new ColumnDefinitionCollection();
            columnDefinition = new ColumnDefinition();
            // Both columns use the same "50*" star weight, so each receives half of the available
            // width.
            columnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*"); columnDefinitions.Add(columnDefinition);
            columnDefinition = new ColumnDefinition();
            columnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*"); columnDefinitions.Add(columnDefinition);

            // Root View
            Grid view = new Grid
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
            };
            // A new name scope per call lets every generated header register the same element
            // names without clashing.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(view, nameScope);

            view.RowDefinitions = rowDefinitions;
            view.ColumnDefinitions = columnDefinitions;

            // Children
            Label view0;
            {
                view0 = new Label
                {
                    FontFamily = (string)(OnPlatform<string>)semiBoldFont,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Start,
                };
                // Spanning both rows and both columns makes the label cover the whole grid,
                // including the strip row.
                Grid.SetRowSpan(view0, 2);
                Grid.SetColumn(view0, 0);
                Grid.SetColumnSpan(view0, 2);
                view0.SetBinding(Label.TextProperty, new Binding("TabName"));
                view0.SetBinding(Label.TextColorProperty, new Binding("TabTextColor"));

                nameScope.RegisterName("CategoryHeader", view0);
                // An existing StyleId is kept; the registered name is only a default.
                if (view0.StyleId == null)
                    view0.StyleId = "CategoryHeader";

                view.Children.Add(view0);
            }
            StackLayout view1;
            {
                view1 = new StackLayout
                {
                    Padding = new Thickness(0),
                    HeightRequest = 10.0,
                    VerticalOptions = LayoutOptions.Start,
                };
                Grid.SetRow(view1, 1);
                Grid.SetColumn(view1, 0);
                // The strip is limited to the left column, so it covers half the header's width.
                Grid.SetColumnSpan(view1, 1);
                view1.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TabStripColor"));

                nameScope.RegisterName("headerView", view1);
                if (view1.StyleId == null)
                    view1.StyleId = "headerView";

                view.Children.Add(view1);
            }
            return view;
        }
    }
}
