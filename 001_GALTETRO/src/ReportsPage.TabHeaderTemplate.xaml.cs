/*
 * Builds in code the data template for each tab header on the reports page: a two-row grid holding
 * a bold label bound to the item's tab name and text colour, with a thin strip under it coloured
 * from the bound strip colour. Every header grid gets a name scope of its own, so the two element
 * names registered in it are kept per header.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;

namespace GALTETRO
{
    public partial class ReportsPage : ContentPage
    {
        private static DataTemplate CreateTabHeaderTemplate()
        {
            // The factory is passed rather than a built view, so each time the template creates
            // content it gets a fresh grid.
            return new DataTemplate(CreateTabHeader);
        }

        private static object CreateTabHeader()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start
            };
            // Row heights of 30 and 3 make a header 33 units tall.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            // The first column is fixed at 60 units and the second takes whatever width is left.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);

            var categoryHeader = new Label
            {
                StyleId = "CategoryHeader",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.Start
            };
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("CategoryHeader", categoryHeader);
            // Spanning both rows and columns lets the label overlap the strip.
            Grid.SetRowSpan(categoryHeader, 2);
            Grid.SetColumn(categoryHeader, 0);
            Grid.SetColumnSpan(categoryHeader, 2);
            categoryHeader.SetBinding(Label.TextProperty, "TabName");
            categoryHeader.SetBinding(Label.TextColorProperty, "TabTextColor");
            grid.Children.Add(categoryHeader);

            var headerView = new StackLayout
            {
                StyleId = "headerView",
                Padding = new Thickness(0),
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.Start
            };
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("headerView", headerView);
            // Row 1, column 0 only, so the strip sits under the first 60 units of the header.
            Grid.SetRow(headerView, 1);
            Grid.SetColumn(headerView, 0);
            Grid.SetColumnSpan(headerView, 1);
            headerView.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, "TabStripColor");
            grid.Children.Add(headerView);

            return grid;
        }
    }
}
