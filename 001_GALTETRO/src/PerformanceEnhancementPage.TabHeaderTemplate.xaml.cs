/*
 * Builds a tab-header template in code: a grid with a bound label over a thin colored strip.
 * CreateTabHeaderTemplate passes CreateTabHeaderView as the template's factory, so each templated
 * item gets its own grid. FindStaticResource supplies the label's font.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	public partial class PerformanceEnhancementPage : ContentPage
	{
		private DataTemplate CreateTabHeaderTemplate()
		{
			return new DataTemplate(CreateTabHeaderView);
		}

		private object CreateTabHeaderView()
		{
			var grid = new Grid
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Start
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			// Each grid gets its own name scope, so every instance can register the same two
			// names.
			var nameScope = new NameScope();
			NameScope.SetNameScope(grid, nameScope);

			// The font resource must be an OnPlatform<string>, or the cast throws.
			var categoryHeader = new Label
			{
				StyleId = "CategoryHeader",
				FontFamily = (string)(OnPlatform<string>)FindStaticResource("SemiBoldFont"),
				FontSize = 18,
				VerticalOptions = LayoutOptions.Start
			};
			((INameScope)nameScope).RegisterName("CategoryHeader", categoryHeader);
			// The label spans both rows and columns, so it overlaps the strip's cell.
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
			((INameScope)nameScope).RegisterName("headerView", headerView);
			// The strip sits in row 1, column 0, the 60-wide, 3-high cell.
			Grid.SetRow(headerView, 1);
			Grid.SetColumn(headerView, 0);
			Grid.SetColumnSpan(headerView, 1);
			headerView.SetBinding(VisualElement.BackgroundColorProperty, "TabStripColor");
			grid.Children.Add(headerView);

			return grid;
		}

		private object FindStaticResource(string key)
		{
			object value;
			// Page resources are searched before application resources, so a page value wins when
			// both define the key.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
