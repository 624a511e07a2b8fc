/*
 * Builds a category header: a label bound to TabName and TabTextColor above a strip bound to
 * TabStripColor, both taking their values from the returned grid's BindingContext. The label font
 * comes from the page's resources, or else from the application's per-platform SemiBoldFont.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GALTETRO
{
	public partial class ExaminationListingPage : ContentPage
	{
		private View CreateCategoryHeaderView()
		{
			var headerGrid = new Grid
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Start
			};
			// Row 0 holds the 30-high title and row 1 a 3-high strip; column 0 fixes the strip at
			// 60 wide.
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var categoryHeader = new Label
			{
				StyleId = "CategoryHeader",
				FontFamily = FindSemiBoldFont(),
				FontSize = 18,
				VerticalOptions = LayoutOptions.Start
			};
			// Spanning every row and column keeps the text from being confined to the strip's
			// cell.
			Grid.SetRowSpan(categoryHeader, 2);
			Grid.SetColumn(categoryHeader, 0);
			Grid.SetColumnSpan(categoryHeader, 2);
			categoryHeader.SetBinding(Label.TextProperty, "TabName");
			categoryHeader.SetBinding(Label.TextColorProperty, "TabTextColor");
			headerGrid.Children.Add(categoryHeader);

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
			headerGrid.Children.Add(headerView);

			// Registering both children in the grid's own scope lets them be found by name.
			var nameScope = new NameScope();
			NameScope.SetNameScope(headerGrid, nameScope);
			((INameScope)nameScope).RegisterName("CategoryHeader", categoryHeader);
			((INameScope)nameScope).RegisterName("headerView", headerView);

			return headerGrid;
		}

		private string FindSemiBoldFont()
		{
			if (Resources != null && Resources.TryGetValue("SemiBoldFont", out var pageFont))
				return (string)pageFont;
			// Casting through OnPlatform<string> applies its implicit conversion to the current
			// platform's value.
			return (string)(OnPlatform<string>)Application.Current.Resources["SemiBoldFont"];
		}
	}
}
