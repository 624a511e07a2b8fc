/*
 * Builds, in code, the visual tree for one results-list row: a white outer grid holding a
 * two-column header, where a round profile image sits in the auto-width left column and a rounded,
 * gradient-backed frame showing the user's name, user type and an arrow icon fills the star-width
 * right column. Each call creates a new ViewCell with its own name scope, so rows share no
 * controls. Text, profile image and gradient colours are bound rather than set, so they come from
 * each row's binding context when the list shows it.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GALTETRO
{
    public partial class MyResultsPage : ContentPage
    {
        private sealed partial class ResultItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();
                // A separate NameScope per cell keeps names registered inside one row from
                // clashing with those of other rows built by the same template.
                NameScope.SetNameScope(viewCell, new NameScope());

                // The top and bottom margins of 10 give a 20-unit gap between neighbouring rows.
                var grid1 = new Grid
                {
                    Margin = new Thickness(0, 10, 0, 10),
                    BackgroundColor = Color.White
                };

                var headerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center
                };
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // Column 0 sizes to its content, the 60-wide circle image, and column 1 takes all
                // remaining width for the frame.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var drillFrameGrid = new Grid();
                Grid.SetRow(drillFrameGrid, 0);
                Grid.SetColumn(drillFrameGrid, 1);

                // The gradient and the transparent frame share one grid cell, so the frame's
                // border, shadow and text are drawn over the gradient.
                var grad1 = new GradientBackground
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.85
                };
                // The gradient's end colour comes from TileStartColor and its start colour from
                // TileEndColor.
                grad1.SetBinding(GradientBackground.EndColorProperty, new Binding("TileStartColor"));
                grad1.SetValue(GradientBackground.HorizontalProperty, false);
                grad1.SetBinding(GradientBackground.StartColorProperty, new Binding("TileEndColor"));
                grad1.SetValue(GradientBackground.xRadiusProperty, 30f);
                grad1.SetValue(GradientBackground.yRadiusProperty, 30f);
                drillFrameGrid.Children.Add(grad1);

                // The left padding of 35 keeps the name labels clear of the profile circle, which
                // reaches 30 units into this column because of the negative margin set further
                // down.
                var drillFrame = new Frame
                {
                    Padding = new Thickness(35, 20, 0, 20),
                    BackgroundColor = Color.Transparent,
                    BorderColor = new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1),
                    CornerRadius = 10f,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var grid2 = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The star column holds the text stack and the auto column fits the arrow icon, so
                // long names narrow the text column and don't push the arrow out.
                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var stackLayout1 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(stackLayout1, 0);

                // Both labels use white text so they stay readable on the gradient.
                var userNameLabel = new Label
                {
                    AutomationId = "aid_myrp_usernamel_label",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                AutomationProperties.SetHelpText(userNameLabel, "aid_myrp_usernamel_label");
                userNameLabel.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
                userNameLabel.SetBinding(Label.TextProperty, new Binding("UserName", BindingMode.TwoWay));
                stackLayout1.Children.Add(userNameLabel);

                var userTypeLabel = new Label
                {
                    AutomationId = "aid_myrp_ustydis_label",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                AutomationProperties.SetHelpText(userTypeLabel, "aid_myrp_ustydis_label");
                userTypeLabel.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
                userTypeLabel.SetBinding(Label.TextProperty, new Binding("UserTypeDisplayName", BindingMode.TwoWay));
                stackLayout1.Children.Add(userTypeLabel);

                grid2.Children.Add(stackLayout1);

                var stackLayout = new StackLayout
                {
                    Padding = new Thickness(5, 5, 10, 5),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stackLayout, 1);

                // The back icon is rotated by -180 degrees so it points the other way and serves
                // as a forward arrow.
                var resultImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Rotation = -180,
                    Source = ImageSource.FromFile("ic_back.png")
                };
                Grid.SetRow(resultImage, 0);
                Grid.SetRowSpan(resultImage, 2);
                Grid.SetColumn(resultImage, 1);
                stackLayout.Children.Add(resultImage);

                grid2.Children.Add(stackLayout);

                drillFrame.Content = grid2;
                drillFrameGrid.Children.Add(drillFrame);
                headerGrid.Children.Add(drillFrameGrid);

                // The right margin of -30 pulls this layout 30 units into column 1, so half of the
                // 60-wide circle overlaps the frame. Because it is added to headerGrid after
                // drillFrameGrid, it is drawn on top of the frame.
                var absoluteLayout2 = new AbsoluteLayout
                {
                    Margin = new Thickness(0, 0, -30, 0),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(absoluteLayout2, 0);
                Grid.SetColumn(absoluteLayout2, 0);

                var image = new CircleImage
                {
                    Aspect = Aspect.AspectFill,
                    AutomationId = "aid_myrp_prof_image",
                    HeightRequest = 60,
                    WidthRequest = 60
                };
                AutomationProperties.SetHelpText(image, "aid_myrp_prof_image");
                // The white border of thickness 1 outlines the circle where it overlaps the
                // gradient.
                image.SetValue(CircleImage.BorderColorProperty, new Color(1, 1, 1, 1));
                image.SetValue(CircleImage.BorderThicknessProperty, 1f);
                image.SetBinding(Image.SourceProperty, new Binding("ProfileImage", BindingMode.TwoWay));
                absoluteLayout2.Children.Add(image);

                headerGrid.Children.Add(absoluteLayout2);

                grid1.Children.Add(headerGrid);
                // The finished grid becomes the cell's only view, and the cell is returned as
                // object so it can be used as the data template's content.
                viewCell.View = grid1;
                return viewCell;
            }
        }
    }
}
