/*
 * Builds in code a category header: a label with the category name laid over a thin colored strip.
 * Its text, text color and strip color are all bound, so the grid needs a BindingContext with
 * TabName, TabTextColor and TabStripColor.
 */
using GALTETRO.Helpers;
using Cross.Pie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	public partial class MyResultsPage : ContentPage
	{
		private View LoadCategoryHeaderTemplate()
		{
			var grid = new Grid
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Start
			};
			// Rows are 30 and 3 units tall; the 60-unit first column sets the strip's width, while
			// the label spans both columns.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			object font;
			// Page resources win; the application is checked only on a miss, and if neither has
			// the key, font stays null and the label keeps the default font.
			if (!Resources.TryGetValue("SemiBoldFont", out font) && Application.Current != null)
			{
				Application.Current.Resources.TryGetValue("SemiBoldFont", out font);
			}

			var categoryHeader = new Label
			{
				StyleId = "CategoryHeader",
				FontFamily = font as string,
				FontSize = 17,
				VerticalOptions = LayoutOptions.Start
			};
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
			Grid.SetRow(headerView, 1);
			Grid.SetColumn(headerView, 0);
			Grid.SetColumnSpan(headerView, 1);
			headerView.SetBinding(VisualElement.BackgroundColorProperty, "TabStripColor");
			grid.Children.Add(headerView);

			return grid;
		}
	}
}
