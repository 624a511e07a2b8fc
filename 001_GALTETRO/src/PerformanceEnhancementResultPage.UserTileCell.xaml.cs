/*
 * Builds the row cell for a list on the performance enhancement result page: a round profile
 * picture that overlaps the left edge of a rounded, gradient-backed tile holding the user's name,
 * the user type and a forward arrow. Everything is built in code, and every value it shows comes
 * from bindings on the cell's binding context (UserName, UserTypeDisplayName, ProfileImage,
 * TileStartColor and TileEndColor).
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	public partial class PerformanceEnhancementResultPage : ContentPage
	{
		/// <summary>
		/// Each call builds a fresh view tree, so cells never share controls.
		/// </summary>
		private ViewCell CreateUserTileCell()
		{
			var userNameLabel = new Label
			{
				AutomationId = "aid_myrp_usernamel_label",
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center
			};
			AutomationProperties.SetHelpText(userNameLabel, "aid_myrp_usernamel_label");
			userNameLabel.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
			userNameLabel.SetBinding(Label.TextProperty, "UserName", BindingMode.TwoWay);

			var userTypeLabel = new Label
			{
				AutomationId = "aid_myrp_ustydis_label",
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center
			};
			AutomationProperties.SetHelpText(userTypeLabel, "aid_myrp_ustydis_label");
			userTypeLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
			userTypeLabel.SetBinding(Label.TextProperty, "UserTypeDisplayName", BindingMode.TwoWay);

			// Name above type, in the star-width column 0 of contentGrid.
			var textStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(textStack, 0);
			textStack.Children.Add(userNameLabel);
			textStack.Children.Add(userTypeLabel);

			// A rotation of -180 degrees turns the back-arrow image to point the other way, as a
			// forward marker.
			var arrowImage = new Image
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Rotation = -180d,
				Source = ImageSource.FromFile("ic_backarrow.png"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(arrowImage, 0);
			Grid.SetRowSpan(arrowImage, 2);
			Grid.SetColumn(arrowImage, 1);

			var arrowStack = new StackLayout
			{
				Padding = new Thickness(5, 5, 10, 5),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(arrowStack, 1);
			arrowStack.Children.Add(arrowImage);

			// Column 1 is Auto and holds only the arrow, so column 0 gets the rest of the width
			// for the text.
			var contentGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			contentGrid.Children.Add(textStack);
			contentGrid.Children.Add(arrowStack);

			var gradient = new GradientBackground
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Opacity = 0.85,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			gradient.SetBinding(GradientBackground.EndColorProperty, "TileStartColor");
			gradient.SetBinding(GradientBackground.StartColorProperty, "TileEndColor");
			gradient.SetValue(GradientBackground.HorizontalProperty, false);
			gradient.SetValue(GradientBackground.xRadiusProperty, 30f);
			gradient.SetValue(GradientBackground.yRadiusProperty, 30f);

			// The transparent background lets the gradient behind show through. The 35-unit left
			// padding keeps the text clear of the profile picture that overlaps the tile's left
			// edge.
			var frame = new Frame
			{
				Padding = new Thickness(35, 20, 0, 20),
				BackgroundColor = Color.Transparent,
				BorderColor = Color.FromHex("#E9E9E9"),
				CornerRadius = 10f,
				HasShadow = true,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = contentGrid
			};

			// Children drawn later sit on top, so the gradient is the backdrop and the frame draws
			// over it.
			var tileGrid = new Grid();
			Grid.SetRow(tileGrid, 0);
			Grid.SetColumn(tileGrid, 1);
			tileGrid.Children.Add(gradient);
			tileGrid.Children.Add(frame);

			var profileImage = new CircleImage
			{
				Aspect = Aspect.AspectFill,
				AutomationId = "aid_myrp_prof_image",
				BorderColor = Color.White,
				BorderThickness = 1f,
				HeightRequest = 60d,
				WidthRequest = 60d
			};
			AutomationProperties.SetHelpText(profileImage, "aid_myrp_prof_image");
			profileImage.SetBinding(Image.SourceProperty, "ProfileImage", BindingMode.TwoWay);

			// The -30 right margin lets the 60-wide picture reach 30 units into the tile column,
			// so half of it overlaps the tile.
			var profileLayout = new AbsoluteLayout
			{
				Margin = new Thickness(0, 0, -30, 0),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(profileLayout, 0);
			Grid.SetColumn(profileLayout, 0);
			profileLayout.Children.Add(profileImage);

			var rowGrid = new Grid
			{
				VerticalOptions = LayoutOptions.Center
			};
			rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			rowGrid.Children.Add(tileGrid);
			// Added after tileGrid, so the picture draws above the tile where they overlap.
			rowGrid.Children.Add(profileLayout);

			// The 10-unit top and bottom margins space the rows apart on a white background.
			var rootGrid = new Grid
			{
				Margin = new Thickness(0, 10, 0, 10),
				BackgroundColor = Color.White
			};
			rootGrid.Children.Add(rowGrid);

			return new ViewCell { View = rootGrid };
		}
	}
}
