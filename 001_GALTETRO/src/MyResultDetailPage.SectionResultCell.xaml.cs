/*
 * Builds, in code, the list cell for one result section: a rounded gradient card behind a
 * two-by-two grid holding the section description, a feedback banner, a pie chart and a
 * mark-over-weightage line. Every value shown comes from bindings on the cell's binding context
 * (SectionDescription, IsFeedback, Feedback, PieChartCollection, IsScore, Mark, SectionWeightage),
 * so the method only lays out controls and reads no data itself. Label fonts come from the
 * "NormalFont" resource, which FindStaticResource looks up on the page first and then on the
 * application.
 */
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Media;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Point = Xamarin.Forms.Point;

namespace GALTETRO
{
	public partial class MyResultDetailPage : ContentPage
	{
		private ViewCell CreateSectionResultCell()
		{
			var cell = new ViewCell();

			// The card grid defines no rows or columns, so the gradient and the content grid share
			// its single implicit cell and overlap.
			var cardGrid = new Grid
			{
				Margin = new Thickness(0, 10, 0, 10),
				Padding = new Thickness(10)
			};

			var activeLabel = new GradientBackground
			{
				StyleId = "Active_label",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Opacity = 0.85
			};
			// Row 0 is the only cell; because contentGrid is added after this child, it is drawn
			// on top and the gradient acts as the card's background.
			Grid.SetRow(activeLabel, 0);
			activeLabel.SetValue(GradientBackground.EndColorProperty, Color.FromRgb(1, 127, 175));
			activeLabel.SetValue(GradientBackground.HorizontalProperty, false);
			activeLabel.SetValue(GradientBackground.StartColorProperty, Color.FromRgb(0, 163, 224));
			activeLabel.SetValue(GradientBackground.xRadiusProperty, 20f);
			activeLabel.SetValue(GradientBackground.yRadiusProperty, 20f);
			cardGrid.Children.Add(activeLabel);

			var contentGrid = new Grid
			{
				Padding = new Thickness(10, 0, 10, 10)
			};

			var sectionGrid = new Grid
			{
				BackgroundColor = Color.Transparent,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// The star row takes whatever height the Auto row (feedback banner, score line) leaves
			// over.
			sectionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			sectionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// Columns split width 6:4, so a 300-unit-wide grid gives 180 to text and 120 to the
			// chart.
			sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
			sectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

			var sectionDescriptionLabel = new Label
			{
				Padding = new Thickness(0, 25, 0, 0),
				AutomationId = "aid_myresdt_secdes_label",
				FontAttributes = FontAttributes.Bold,
				FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.White
			};
			Grid.SetRow(sectionDescriptionLabel, 0);
			Grid.SetColumn(sectionDescriptionLabel, 0);
			AutomationProperties.SetHelpText(sectionDescriptionLabel, "aid_myresdt_secdes_label");
			sectionDescriptionLabel.SetBinding(Label.TextProperty, "SectionDescription", BindingMode.TwoWay);
			sectionGrid.Children.Add(sectionDescriptionLabel);

			var feedbackFrame = new Frame
			{
				Margin = new Thickness(0, 0, 1, 0),
				Padding = new Thickness(0, 3, 3, 3),
				AutomationId = "aid_myresdt_fdbk_stk1",
				BackgroundColor = Color.IndianRed
			};
			// The banner sits in the Auto row below the description and shows only while
			// IsFeedback is true.
			Grid.SetRow(feedbackFrame, 1);
			Grid.SetColumn(feedbackFrame, 0);
			AutomationProperties.SetHelpText(feedbackFrame, "aid_myresdt_fdbk_stk1");
			feedbackFrame.SetBinding(VisualElement.IsVisibleProperty, "IsFeedback");

			var feedbackLabel = new Label
			{
				AutomationId = "aid_myresdt_fdbk_label1",
				FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont"),
				FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.AliceBlue
			};
			AutomationProperties.SetHelpText(feedbackLabel, "aid_myresdt_fdbk_label1");
			feedbackLabel.SetBinding(Label.TextProperty, "Feedback");
			feedbackFrame.Content = feedbackLabel;
			sectionGrid.Children.Add(feedbackFrame);

			var chartStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(chartStack, 0);
			Grid.SetColumn(chartStack, 1);

			// On platforms other than Android and iOS the value stays 0, which becomes the chart's
			// HeightRequest.
			double chartHeight = 0;
			if (Device.RuntimePlatform == Device.Android)
				chartHeight = 100;
			else if (Device.RuntimePlatform == Device.iOS)
				chartHeight = 70;

			var pieChart = new UcChartPage
			{
				StyleId = "PieChart",
				Padding = new Thickness(-12),
				AutomationId = "aid_myresdt_piechrt_ucharpage",
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = chartHeight
			};
			AutomationProperties.SetHelpText(pieChart, "aid_myresdt_piechrt_ucharpage");
			// The chart draws whatever the PieChartCollection binding supplies, placed in the
			// right column of the top row.
			pieChart.SetBinding(UcChartPage.ItemSourceProperty, "PieChartCollection", BindingMode.TwoWay);
			chartStack.Children.Add(pieChart);
			sectionGrid.Children.Add(chartStack);

			// Mark, a fixed slash and SectionWeightage sit side by side, so Mark 7 with
			// SectionWeightage 10 reads "7/10"; the stack shows only while IsScore is true.
			var scoreStack = new StackLayout
			{
				Margin = new Thickness(35, 0, 35, 0),
				Padding = new Thickness(8, 1, 0, 0),
				AutomationId = "aid_myresdt_score_stk",
				BackgroundColor = Color.FromRgb(255, 239, 240),
				Orientation = StackOrientation.Horizontal,
				Spacing = 1
			};
			Grid.SetRow(scoreStack, 1);
			Grid.SetColumn(scoreStack, 1);
			AutomationProperties.SetHelpText(scoreStack, "aid_myresdt_score_stk");
			scoreStack.SetBinding(VisualElement.IsVisibleProperty, "IsScore");

			var markLabel = new Label
			{
				AutomationId = "aid_myresdt_mark_label",
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromRgb(253, 88, 94)
			};
			AutomationProperties.SetHelpText(markLabel, "aid_myresdt_mark_label");
			markLabel.SetBinding(Label.TextProperty, "Mark", BindingMode.TwoWay);
			scoreStack.Children.Add(markLabel);

			// The slash is static text and has no binding.
			var separatorLabel = new Label
			{
				AutomationId = "aid_myresdt_/_label",
				Text = "/",
				TextColor = Color.FromRgb(136, 137, 142)
			};
			AutomationProperties.SetHelpText(separatorLabel, "aid_myresdt_/_label");
			scoreStack.Children.Add(separatorLabel);

			var sectionWeightageLabel = new Label
			{
				AutomationId = "aid_myresdt_secweig_label",
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.FromRgb(253, 88, 94)
			};
			AutomationProperties.SetHelpText(sectionWeightageLabel, "aid_myresdt_secweig_label");
			sectionWeightageLabel.SetBinding(Label.TextProperty, "SectionWeightage", BindingMode.TwoWay);
			scoreStack.Children.Add(sectionWeightageLabel);
			sectionGrid.Children.Add(scoreStack);

			// contentGrid defines no rows, so sectionGrid fills it, inset by the 10-unit side and
			// bottom padding.
			contentGrid.Children.Add(sectionGrid);
			cardGrid.Children.Add(contentGrid);

			cell.View = cardGrid;
			return cell;
		}

		/// <summary>
		/// Page resources are checked before application resources, so a page-level key shadows an
		/// application one; null comes back when neither defines the key or when
		/// Application.Current is null.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
