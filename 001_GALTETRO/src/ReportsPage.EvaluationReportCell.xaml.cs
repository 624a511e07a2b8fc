/*
 * Builds, in code, the list cell for a report entry. It is a rounded card with a gradient
 * background, a circular percentage badge, a thin white separator, and a column holding the title,
 * the date and time details and the total marks, with an eye icon laid over the bottom-right
 * corner. Every changing value is bound by property name to the cell's binding context, so each
 * item fills its own copy of the same layout. The font lookup runs once before any label is made.
 * Leaf views are built first and then nested outward into grids and frames, ending in the outer
 * card.
 */
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	public partial class ReportsPage : ContentPage
	{
		/// <summary>
		/// Looks in the page's own resources first and falls back to the application's resources.
		/// The page entry is cast straight to string. The application entry is an
		/// OnPlatform&lt;string&gt;, which converts to the value for the running platform. If
		/// neither dictionary has the key, the application indexer throws.
		/// </summary>
		private string GetNormalFont ()
		{
			if (Resources != null && Resources.TryGetValue ("NormalFont", out var font))
				return (string)font;
			return (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"];
		}

		private ViewCell LoadReportTemplate ()
		{
			// This one accent colour is shared by the time labels and the eye button's background,
			// so changing it here restyles all three.
			var accentColor = Color.FromHex ("#FC5861");
			var normalFont = GetNormalFont ();

			// The gradient sits first in the card grid, so it is drawn underneath the content and
			// the eye button. Its start and end colours come from each item's TileStartColor and
			// TileEndColor.
			var activeBackground = new GradientBackground {
				StyleId = "Active_label",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Opacity = 0.85,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (activeBackground, 0);
			activeBackground.SetBinding (GradientBackground.EndColorProperty, "TileEndColor");
			activeBackground.SetValue (GradientBackground.HorizontalProperty, false);
			activeBackground.SetBinding (GradientBackground.StartColorProperty, "TileStartColor");
			activeBackground.SetValue (GradientBackground.xRadiusProperty, 10f);
			activeBackground.SetValue (GradientBackground.yRadiusProperty, 10f);

			var percentageLabel = new Label {
				AutomationId = "aid_myrp_perct_label2",
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center
			};
			AutomationProperties.SetHelpText (percentageLabel, "aid_myrp_perct_label2");
			percentageLabel.SetBinding (Label.TextProperty, "PercentageValue");

			// With an 80x80 size and a corner radius of 40, half the side, the frame renders as a
			// circle rather than a rounded square.
			var percentageInner = new Frame {
				Padding = new Thickness (10),
				BackgroundColor = Color.FromHex ("#F6AC43"),
				CornerRadius = 40f,
				HeightRequest = 80,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 80,
				Content = percentageLabel
			};

			// The outer frame has the same 80x80 size with 1 unit of padding, which leaves a thin
			// white ring around the inner circle. Both frames must keep matching sizes and radii
			// for the ring to stay even.
			var percentageOuter = new Frame {
				Margin = new Thickness (5),
				Padding = new Thickness (1),
				BackgroundColor = Color.White,
				CornerRadius = 40f,
				HeightRequest = 80,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 80,
				Content = percentageInner
			};
			Grid.SetRow (percentageOuter, 0);
			Grid.SetColumn (percentageOuter, 0);

			// This view has no content, so only its 1-unit padding and white background show. It
			// becomes a narrow vertical line in the card's middle column.
			var separator = new ContentView {
				Margin = new Thickness (0),
				Padding = new Thickness (1),
				BackgroundColor = Color.White
			};
			Grid.SetRow (separator, 0);
			Grid.SetColumn (separator, 1);

			var titleLabel = new Label {
				AutomationId = "aid_myrp_asmttle_label2",
				FontAttributes = FontAttributes.Bold,
				FontFamily = normalFont,
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label)),
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.White
			};
			Grid.SetRow (titleLabel, 0);
			Grid.SetColumn (titleLabel, 0);
			Grid.SetColumnSpan (titleLabel, 3);
			AutomationProperties.SetHelpText (titleLabel, "aid_myrp_asmttle_label2");
			titleLabel.SetBinding (Label.TextProperty, "AssessmentTitle");

			var endDateLabel = new Label {
				AutomationId = "aid_myrp_fshdt_label1",
				FontFamily = normalFont,
				FontSize = Device.GetNamedSize (NamedSize.Caption, typeof (Label)),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = Color.White
			};
			AutomationProperties.SetHelpText (endDateLabel, "aid_myrp_fshdt_label1");
			endDateLabel.SetBinding (Label.TextProperty, "EndDate");

			var pipeLabel = new Label {
				AutomationId = "aid_myrp_|_label1",
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize (NamedSize.Caption, typeof (Label)),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Text = "|",
				TextColor = Color.White
			};
			AutomationProperties.SetHelpText (pipeLabel, "aid_myrp_|_label");

			var assessmentTimeLabel = new Label {
				AutomationId = "aid_myrp_asmtmtk_label1",
				FontFamily = normalFont,
				FontSize = Device.GetNamedSize (NamedSize.Caption, typeof (Label)),
				TextColor = accentColor
			};
			AutomationProperties.SetHelpText (assessmentTimeLabel, "aid_myrp_asmtmtk_label1");
			assessmentTimeLabel.SetBinding (Label.TextProperty, "Assessment_TimeTaken");

			var timeTakenLabel = new Label {
				AutomationId = "aid_myrp_tmtk_label2",
				FontAttributes = FontAttributes.Bold,
				FontFamily = normalFont,
				FontSize = Device.GetNamedSize (NamedSize.Caption, typeof (Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = accentColor
			};
			AutomationProperties.SetHelpText (timeTakenLabel, "aid_myrp_tmtk_label2");
			timeTakenLabel.SetBinding (Label.TextProperty, "TimeTaken");

			// The white backing makes the accent-coloured time readable on the gradient. Binding
			// IsTimeTaken to the stack rather than the label hides the backing along with the
			// text.
			var timeTakenStack = new StackLayout {
				Padding = new Thickness (2, 0, 2, 0),
				BackgroundColor = Color.White
			};
			timeTakenStack.SetBinding (VisualElement.IsVisibleProperty, "IsTimeTaken");
			timeTakenStack.Children.Add (timeTakenLabel);

			var detailsStack = new StackLayout {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 5
			};
			Grid.SetRow (detailsStack, 1);
			Grid.SetColumn (detailsStack, 0);
			Grid.SetColumnSpan (detailsStack, 3);
			detailsStack.Children.Add (endDateLabel);
			detailsStack.Children.Add (pipeLabel);
			detailsStack.Children.Add (assessmentTimeLabel);
			detailsStack.Children.Add (timeTakenStack);

			var totalMarksLabel = new Label {
				AutomationId = "aid_myrp_tolmrk_label1",
				FontSize = 20,
				FontAttributes = FontAttributes.Bold,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};
			AutomationProperties.SetHelpText (totalMarksLabel, "aid_myrp_tolmrk_label1");
			// When IsScore is false the label is hidden, but its wrapping stacks stay in row 2.
			totalMarksLabel.SetBinding (VisualElement.IsVisibleProperty, "IsScore");
			totalMarksLabel.SetBinding (Label.TextProperty, "TotalMarks");

			var totalMarksInner = new StackLayout {
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			totalMarksInner.Children.Add (totalMarksLabel);

			var totalMarksStack = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow (totalMarksStack, 2);
			Grid.SetColumnSpan (totalMarksStack, 3);
			totalMarksStack.Children.Add (totalMarksInner);

			// The three auto-height rows hold the title (row 0), the details line (row 1) and the
			// marks (row 2), each set on its child above. The grid itself goes into column 2 of
			// the content grid.
			var infoGrid = new Grid {
				Padding = new Thickness (10, 5, 0, 0),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetRow (infoGrid, 0);
			Grid.SetColumn (infoGrid, 2);
			infoGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			infoGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			infoGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			infoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			infoGrid.Children.Add (titleLabel);
			infoGrid.Children.Add (detailsStack);
			infoGrid.Children.Add (totalMarksStack);

			var contentGrid = new Grid {
				Padding = new Thickness (0, 5, 0, 5),
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			// The star weights 2.5, 0.04 and 6 sum to 8.54. That gives the badge about 29% of the
			// width, the separator about 0.5% and the info column about 70%.
			contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2.5, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.04, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Star) });
			contentGrid.Children.Add (percentageOuter);
			contentGrid.Children.Add (separator);
			contentGrid.Children.Add (infoGrid);

			var eyeImage = new TintedImage {
				Aspect = Aspect.AspectFit,
				AutomationId = "aid_myrp_eye_image1",
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile ("ic_eye.png"),
				TintColor = Color.White
			};
			AutomationProperties.SetHelpText (eyeImage, "aid_myrp_eye_image1");

			// A 30x30 size with radius 15 makes a round button. The padding of 0 lets the tinted
			// icon fill it.
			var eyeFrame = new Frame {
				Padding = new Thickness (0),
				BackgroundColor = accentColor,
				CornerRadius = 15f,
				HasShadow = true,
				HeightRequest = 30,
				WidthRequest = 30,
				Content = eyeImage
			};

			var eyeStack = new StackLayout {
				Padding = new Thickness (10),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End
			};
			eyeStack.Children.Add (eyeFrame);

			// No rows or columns are defined, so all three children share a single cell and stack
			// in the order they are added. The eye stack is added last and aligned End on both
			// axes, so it floats over the bottom-right corner.
			var cardGrid = new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			cardGrid.Children.Add (activeBackground);
			cardGrid.Children.Add (contentGrid);
			cardGrid.Children.Add (eyeStack);

			// The 10-unit bottom margin spaces consecutive cards. The outer frame's white
			// background and border frame the rounded gradient inside.
			var card = new Frame {
				Margin = new Thickness (0, 0, 0, 10),
				Padding = new Thickness (0),
				BackgroundColor = Color.White,
				BorderColor = Color.FromHex ("#E9E9E9"),
				HasShadow = true,
				Content = cardGrid
			};

			// Each call returns a new, independent view tree. A view can have only one parent, so
			// every cell needs its own instances.
			return new ViewCell { View = card };
		}
	}
}
