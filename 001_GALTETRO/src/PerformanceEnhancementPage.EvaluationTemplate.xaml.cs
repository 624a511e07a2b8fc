/*
 * Builds in code the list-row template for assessments on this page. Each cell stacks a bound
 * gradient backdrop under a content grid, and the backdrop's colors come from converters that
 * FindConverter resolves. The content grid puts a large serial number and a thin divider across
 * all four rows on the left, and title, duration, member name, a status badge and action icons on
 * the right. Tapping the three icons routes to the page's AttachmentTapped, DownloadTapped and
 * ExamStartTapped handlers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	[XamlFilePath("Pages\\PerformanceEnhancement\\PerformanceEnhancementPage.xaml")]
	public partial class PerformanceEnhancementPage : ContentPage
	{
		/// <summary>
		/// Returns the converter stored under key, or null when neither the page nor the
		/// application has it. A binding given null runs without a converter.
		/// </summary>
		private IValueConverter FindConverter(string key)
		{
			object value;
			// The page's own dictionary is searched first, so a page-level entry overrides an
			// application-wide one with the same key.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			return null;
		}

		/// <summary>
		/// The factory lambda runs each time the list realizes a cell, so every cell gets its own
		/// view tree, its own tap recognizers and a fresh converter lookup.
		/// </summary>
		private DataTemplate CreateAssessmentTemplate()
		{
			return new DataTemplate(() =>
			{
				var cell = new ViewCell();

				var outerLayout = new StackLayout
				{
					Margin = new Thickness(0, 5, 0, 5),
					BackgroundColor = Color.White
				};

				var innerLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				// With one row and one star column, both children added below share cell 0,0 and
				// overlap; the gradient is added first, so it draws behind the content grid.
				var rootGrid = new Grid
				{
					Margin = new Thickness(0),
					BackgroundColor = Color.Transparent,
					RowSpacing = 2,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var background = new GradientBackground();
				// StartColor and EndColor are read from the row item and turned into colors by the
				// resolved converter.
				background.SetBinding(GradientBackground.EndColorProperty, new Binding("EndColor", converter: FindConverter("StringToColorConverter")));
				background.SetValue(GradientBackground.HorizontalProperty, true);
				background.HorizontalOptions = LayoutOptions.FillAndExpand;
				background.Opacity = 0.85;
				background.SetBinding(GradientBackground.StartColorProperty, new Binding("StartColor", converter: FindConverter("StringToColorConverter")));
				background.VerticalOptions = LayoutOptions.FillAndExpand;
				background.SetValue(GradientBackground.xRadiusProperty, 0f);
				background.SetValue(GradientBackground.yRadiusProperty, 0f);
				rootGrid.Children.Add(background);

				var contentGrid = new Grid
				{
					Margin = new Thickness(1),
					RowSpacing = 5,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// Row 0 is star-sized and takes whatever height rows 1 to 3 leave after sizing to
				// their content.
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Columns split as 2* / auto / 8*: with the 1-unit divider column measured first,
				// a remaining 300 units gives 60 to the serial number and 240 to the text column.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

				var serialLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					AutomationId = "aid_exmlst_asmtsno_label1",
					FontAttributes = FontAttributes.Bold,
					FontSize = 40,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				AutomationProperties.SetHelpText(serialLabel, "aid_exmlst_asmtsno_label1");
				serialLabel.SetBinding(Label.TextProperty, "AssessmentSerialNo");
				Grid.SetRow(serialLabel, 0);
				// Spanning all four rows lets the serial number center vertically against the full
				// card height rather than only the title row.
				Grid.SetRowSpan(serialLabel, 4);
				Grid.SetColumn(serialLabel, 0);
				contentGrid.Children.Add(serialLabel);

				// A 1-unit-wide white ContentView acts as the vertical separator in the auto
				// column; its vertical margin keeps it 5 units short of the top and bottom.
				var divider = new ContentView
				{
					Margin = new Thickness(0, 5, 0, 5),
					BackgroundColor = Color.White,
					WidthRequest = 1
				};
				Grid.SetRow(divider, 0);
				Grid.SetRowSpan(divider, 4);
				Grid.SetColumn(divider, 1);
				contentGrid.Children.Add(divider);

				var titleLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					AutomationId = "aid_exmlst_asmttle_label2",
					FontAttributes = FontAttributes.Bold,
					FontSize = 18,
					TextColor = Color.White
				};
				AutomationProperties.SetHelpText(titleLabel, "aid_exmlst_asmttle_label2");
				titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
				Grid.SetRow(titleLabel, 0);
				Grid.SetColumn(titleLabel, 2);
				contentGrid.Children.Add(titleLabel);

				var durationLayout = new StackLayout
				{
					Margin = new Thickness(10, 0, 0, 0),
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The duration label is added to this horizontal stack before the stack joins row
				// 1 of the grid.
				Grid.SetRow(durationLayout, 1);
				Grid.SetColumn(durationLayout, 2);

				var durationLabel = new Label
				{
					AutomationId = "aid_exmlst_duper_label2",
					FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					TextColor = Color.White
				};
				AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_duper_label2");
				durationLabel.SetBinding(Label.TextProperty, "DurationPeriod");
				durationLayout.Children.Add(durationLabel);
				contentGrid.Children.Add(durationLayout);

				var memberLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					AutomationId = "aid_exmlst_memname_label",
					FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					TextColor = Color.White
				};
				AutomationProperties.SetHelpText(memberLabel, "aid_exmlst_memname_label");
				// Visibility follows the item's IsMemberVisible flag, independently of the member
				// text.
				memberLabel.SetBinding(VisualElement.IsVisibleProperty, "IsMemberVisible");
				memberLabel.SetBinding(Label.TextProperty, "MemberName");
				Grid.SetRow(memberLabel, 2);
				Grid.SetColumn(memberLabel, 2);
				contentGrid.Children.Add(memberLabel);

				// Row 3 holds the status badge and the action icons, padded 5 units from the right
				// and vertically.
				var actionGrid = new Grid
				{
					Padding = new Thickness(0, 5, 5, 5)
				};
				actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				Grid.SetRow(actionGrid, 3);
				Grid.SetColumn(actionGrid, 2);

				var statusGrid = new Grid
				{
					Margin = new Thickness(10, 0, 10, 0),
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					RowSpacing = 2,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				Grid.SetRow(statusGrid, 0);
				Grid.SetColumn(statusGrid, 0);

				// Unlike the card backdrop, the badge gradient uses fixed colors and a fixed
				// height of 20; only its text comes from the item.
				var statusBackground = new GradientBackground();
				statusBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
				statusBackground.HeightRequest = 20;
				statusBackground.SetValue(GradientBackground.HorizontalProperty, true);
				statusBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
				statusBackground.Opacity = 0.85;
				statusBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
				statusBackground.VerticalOptions = LayoutOptions.FillAndExpand;
				statusBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
				statusBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
				statusGrid.Children.Add(statusBackground);

				var statusLayout = new StackLayout
				{
					Padding = new Thickness(5, 0, 5, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
					VerticalOptions = LayoutOptions.Center
				};

				var statusLabel = new Label
				{
					AutomationId = "aid_exmlst_stds_label2",
					FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stds_label2");
				// OneWay is stated explicitly, so changes to StatusDesc flow into the label and
				// never back.
				statusLabel.SetBinding(Label.TextProperty, new Binding("StatusDesc", BindingMode.OneWay));
				statusLayout.Children.Add(statusLabel);
				statusGrid.Children.Add(statusLayout);
				actionGrid.Children.Add(statusGrid);

				// The negative left and top margins pull the icon row 50 units left and 10 units
				// up, so it overlaps the space beside and above it.
				var iconLayout = new StackLayout
				{
					Margin = new Thickness(-50, -10, 0, 0),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(iconLayout, 0);
				Grid.SetColumn(iconLayout, 2);

				var attachmentImage = new Image
				{
					Margin = new Thickness(0, 5, 0, 5),
					AutomationId = "aid_exmlst_atth_image2",
					HorizontalOptions = LayoutOptions.End,
					Source = "ic_attachment_b.png",
					HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d },
					WidthRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
				};
				AutomationProperties.SetHelpText(attachmentImage, "aid_exmlst_atth_image2");
				// Each icon binds its visibility to its own flag, so the three icons show or hide
				// in any combination.
				attachmentImage.SetBinding(VisualElement.IsVisibleProperty, "IsDocumentVisible");
				var attachmentTap = new TapGestureRecognizer();
				// The tapped Image arrives as the sender, and its BindingContext is the row item,
				// so the handler can tell which assessment was tapped.
				attachmentTap.Tapped += AttachmentTapped;
				attachmentImage.GestureRecognizers.Add(attachmentTap);
				iconLayout.Children.Add(attachmentImage);

				var downloadImage = new Image
				{
					Margin = new Thickness(0, 5, 0, 5),
					AutomationId = "aid_exmlst_down_image1",
					HorizontalOptions = LayoutOptions.End,
					Source = "ic_download_s.png",
					HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d },
					WidthRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
				};
				AutomationProperties.SetHelpText(downloadImage, "aid_exmlst_down_image1");
				downloadImage.SetBinding(VisualElement.IsVisibleProperty, "IsDownloadVisible");
				var downloadTap = new TapGestureRecognizer();
				downloadTap.Tapped += DownloadTapped;
				downloadImage.GestureRecognizers.Add(downloadTap);
				iconLayout.Children.Add(downloadImage);

				var playImage = new Image
				{
					Margin = new Thickness(0, 5, 3, 5),
					AutomationId = "aid_exmlst_play_image2",
					HorizontalOptions = LayoutOptions.End,
					Source = "ic_play_b.png",
					HeightRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d },
					WidthRequest = new OnIdiom<double> { Phone = 25d, Tablet = 35d }
				};
				AutomationProperties.SetHelpText(playImage, "aid_exmlst_play_image2");
				playImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayVisible");
				var playTap = new TapGestureRecognizer();
				playTap.Tapped += ExamStartTapped;
				playImage.GestureRecognizers.Add(playTap);
				iconLayout.Children.Add(playImage);

				// The tree is assembled from the inside out: the icons join the action grid, which
				// joins the content grid, which is layered over the gradient.
				actionGrid.Children.Add(iconLayout);
				contentGrid.Children.Add(actionGrid);
				rootGrid.Children.Add(contentGrid);
				innerLayout.Children.Add(rootGrid);
				outerLayout.Children.Add(innerLayout);
				// When the list sets the cell's BindingContext to the row item, it flows down to
				// every bound element in this tree.
				cell.View = outerLayout;
				return cell;
			});
		}
	}
}
