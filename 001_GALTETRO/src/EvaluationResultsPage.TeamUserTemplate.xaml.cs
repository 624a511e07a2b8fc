/*
 * Builds the list row for one bound item: a circular profile photo on the left that overlaps a
 * rounded gradient tile showing the item's name and user type, with an arrow at the tile's right
 * end. Reading TeamUserTemplate gives a new DataTemplate, and its factory builds a separate
 * ViewCell and view tree for each row. The bindings UserName, UserTypeDisplayName, ProfileImage,
 * TileStartColor and TileEndColor resolve against the item set as the cell's binding context. The
 * fonts come from the application resources SemiBoldFont and NormalFont, which must be
 * OnPlatform<string> values or the casts throw.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class EvaluationResultsPage : ContentPage
    {
        /// <summary>
        /// The property is expression-bodied, so each read creates a new DataTemplate instead of
        /// returning a cached one.
        /// </summary>
        public DataTemplate TeamUserTemplate => new DataTemplate(() =>
        {
            var grid = new Grid { Margin = new Thickness(0, 10) };

            grid.BackgroundColor = Color.White;

            var contentGrid = new Grid { VerticalOptions = LayoutOptions.Center };

            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Column 0 sizes to the 60-unit avatar, and column 1 takes all the remaining width for
            // the tile.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var tileGrid = new Grid();

            // The gradient is added to tileGrid before the frame, so it draws underneath the
            // frame's transparent background. Horizontal = false makes the gradient run top to
            // bottom, and the 30-unit radii round its corners.
            var background = new GradientBackground
            {
                Horizontal = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand,
                xRadius = 30.0f,
                yRadius = 30.0f
            };

            // Both gradient colours are bound, so each row can show its own tile colours.
            background.SetBinding(GradientBackground.EndColorProperty, new Binding("TileEndColor"));
            background.SetBinding(GradientBackground.StartColorProperty, new Binding("TileStartColor"));

            tileGrid.Children.Add(background);

            // The resource lookup and the double cast fail if SemiBoldFont is missing or is not an
            // OnPlatform<string>.
            var userNameLabel = new Label
            {
                AutomationId = "aid_myrp_usernamel_label",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["SemiBoldFont"],
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            // The help text is the same string as the AutomationId, so UI tests can find the label
            // either way.
            AutomationProperties.SetHelpText(userNameLabel, "aid_myrp_usernamel_label");
            userNameLabel.SetBinding(Label.TextProperty, "UserName", BindingMode.TwoWay);

            var userTypeLabel = new Label
            {
                AutomationId = "aid_myrp_ustydis_label",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Small"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(userTypeLabel, "aid_myrp_ustydis_label");
            userTypeLabel.SetBinding(Label.TextProperty, "UserTypeDisplayName", BindingMode.TwoWay);

            var labelsStackLayout = new StackLayout
            {
                Children = { userNameLabel, userTypeLabel },
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // This sets column 0 of the frame's inner two-column grid, not of contentGrid.
            Grid.SetColumn((View)labelsStackLayout, 0);

            // The back-arrow asset is turned 180 degrees so that it points toward the end of the
            // row.
            var arrowImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Rotation = -180,
                Source = ImageSource.FromFile("ic_backarrow.png"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow((View)arrowImage, 0);
            Grid.SetRowSpan((View)arrowImage, 2);
            Grid.SetColumn((View)arrowImage, 1);

            var arrowStackLayout = new StackLayout
            {
                Children = { arrowImage },
                Padding = new Thickness(5, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center
            };
            // The inner grid's column 1 is Auto, so the arrow keeps its natural width and the
            // labels fill the rest.
            Grid.SetColumn((View)arrowStackLayout, 1);

            // The 35-unit left padding leaves room for the 30 units of avatar that overlap the
            // tile, so the labels stay clear of the photo.
            var frame = new Frame
            {
                Padding = new Thickness(35, 20, 0, 20),
                BackgroundColor = Color.Transparent,
                BorderColor = Color.FromRgba(233, 233, 233, 255),
                CornerRadius = 10,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions = {
                                new RowDefinition{ Height = new GridLength(1,GridUnitType.Star) },
                            },
                    ColumnDefinitions = {
                                new ColumnDefinition{ Width = new GridLength(1,GridUnitType.Star) },
                                new ColumnDefinition{ Width = new GridLength(1,GridUnitType.Auto) },
                               },
                    Children = { labelsStackLayout, arrowStackLayout }
                }
            };

            tileGrid.Children.Add(frame);

            contentGrid.Children.Add(tileGrid);
            Grid.SetColumn((View)tileGrid, 1);
            Grid.SetRow((View)tileGrid, 0);

            // One value sets both the width and the height of the placeholder and the photo, which
            // keeps them the same 60x60 square.
            var widthImage = 60;

            // The -30 right margin pushes the avatar 30 units into the tile column, so half of the
            // 60-unit image overlaps the tile.
            var absoluteLayoutRoot = new AbsoluteLayout { Margin = new Thickness(0, 0, -30, 0), VerticalOptions = LayoutOptions.Center };
            // The grey person icon at 10% opacity is added first, so it sits under the photo and
            // shows wherever ProfileImage leaves the circle empty.
            var avatarGrayPerson = new Image { AutomationId = "aid_myrp_person_image", WidthRequest = widthImage, HeightRequest = widthImage, Source = ImageSource.FromFile("ic_person.png"), Aspect = Aspect.AspectFit, Opacity = 0.10 };
            AutomationProperties.SetHelpText(avatarGrayPerson, "aid_myrp_person_image");

            absoluteLayoutRoot.Children.Add(avatarGrayPerson);

            var profileImage = new CircleImage { AutomationId = "aid_myrp_prof_image", WidthRequest = widthImage, HeightRequest = widthImage, BorderColor = Color.FromRgba(255, 255, 255, 255), BorderThickness = 1, Aspect = Aspect.AspectFill };
            AutomationProperties.SetHelpText(profileImage, "aid_myrp_prof_image");
            profileImage.SetBinding(CircleImage.SourceProperty, new Binding("ProfileImage", BindingMode.TwoWay));

            absoluteLayoutRoot.Children.Add(profileImage);

            // The avatar is added to contentGrid after tileGrid, so it draws on top of the tile
            // where the two overlap.
            contentGrid.Children.Add(absoluteLayoutRoot);
            Grid.SetColumn((View)absoluteLayoutRoot, 0);
            Grid.SetRow((View)absoluteLayoutRoot, 0);

            grid.Children.Add(contentGrid);

            // Wrapping the grid in a ViewCell lets list views use the template as a cell.
            var viewcell = new ViewCell()
            {
                View = grid
            };

            return viewcell;
        }
        );
    }
}
