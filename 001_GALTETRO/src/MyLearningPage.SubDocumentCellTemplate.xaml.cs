/*
 * Builds in code the row template for a list on MyLearningPage. Each row is a white item with a
 * thin grey border, holding a two-row grid: a round coloured avatar showing short text, a name
 * above a category name, and a narrow coloured strip at the right edge. The avatar and strip
 * colours come from string properties of the bound item. They pass through a converter looked up
 * first in the page's resources and then in the application's. A fresh view tree is built each
 * time the template creates content, so no cell shares controls with another.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class MyLearningPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new template, and nothing is cached on the page.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var viewCell = new ViewCell();

                // The grey background shows only through the 1-unit padding around the white item
                // layout, so it reads as a 1-unit border around each row.
                var mainStackLayout = new StackLayout
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(217, 217, 219),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var itemStackLayout = new StackLayout
                {
                    Padding = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.White
                };

                var imgGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    ColumnSpacing = 1,
                    RowSpacing = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                imgGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
                imgGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
                // There are three columns: a fixed 80 for the avatar, a star column for the text,
                // and a fixed 5 for the strip. For example, in a 400-wide grid with 1-unit column
                // spacing, the text column gets 400 - 80 - 5 - 2 = 313.
                imgGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(80, GridUnitType.Absolute)
                });
                imgGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                imgGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(5, GridUnitType.Absolute)
                });

                // This layout sits in column 0 and spans both rows, so the avatar is centred
                // against the name and the category together.
                AbsoluteLayout abslout = new AbsoluteLayout
                {
                    Margin = new Thickness(5, 1, 0, 1),
                    Padding = new Thickness(0),
                    HeightRequest = 50,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 50,
                };
                Grid.SetRowSpan(abslout, 2);
                Grid.SetColumn(abslout, 0);

                object converterResource;
                // The page's own resources take priority. If the key is missing in both
                // dictionaries, the application indexer raises an exception. If the found value is
                // not an IValueConverter, `as` yields null.
                if (!Resources.TryGetValue("StringToColorConverter", out converterResource))
                    converterResource = Application.Current.Resources["StringToColorConverter"];
                var stringToColorConverter = converterResource as IValueConverter;

                // A corner radius of 28 is half of the 56-unit width and height, which makes the
                // frame render as a circle.
                Frame frame = new Frame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 28,
                    HasShadow = false,
                    HeightRequest = 56,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 56,
                };
                Grid.SetRowSpan(frame, 2);
                Grid.SetColumn(frame, 0);
                // The circle's colour follows the item's BGColor string, converted to a Color by
                // the shared converter.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BGColor", converter: stringToColorConverter));

                Label avatarLabel = new Label
                {
                    AutomationId = "aid_mylrn_avtxt_label1",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                AutomationProperties.SetHelpText(avatarLabel, "aid_mylrn_avtxt_label1");
                // The initials or other short text shown inside the circle come from AvatarText.
                avatarLabel.SetBinding(Label.TextProperty, new Binding("AvatarText", BindingMode.TwoWay));
                frame.Content = avatarLabel;

                abslout.Children.Add(frame);
                imgGrid.Children.Add(abslout);

                // Tail truncation keeps a long name on one line ending in an ellipsis, so the row
                // height stays fixed by the avatar.
                Label Name = new Label
                {
                    AutomationId = "aid_mylrn_name_label",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(Name, 0);
                Grid.SetColumn(Name, 1);
                AutomationProperties.SetHelpText(Name, "aid_mylrn_name_label");
                Name.SetBinding(Label.TextProperty, new Binding("Name", BindingMode.TwoWay));
                imgGrid.Children.Add(Name);

                // The category uses the small named size, set below the larger name in row 1.
                Label CategoryName = new Label
                {
                    AutomationId = "aid_mylrn_catname_label",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(CategoryName, 1);
                Grid.SetColumn(CategoryName, 1);
                AutomationProperties.SetHelpText(CategoryName, "aid_mylrn_catname_label");
                CategoryName.SetBinding(Label.TextProperty, new Binding("CategoryName", BindingMode.TwoWay));
                imgGrid.Children.Add(CategoryName);
                
                // The negative top and bottom margin of 5 cancels the 5-unit vertical padding of
                // the item layout, so the coloured strip runs the full height of the white row.
                StackLayout HiddenSemaphore = new StackLayout()
                {
                    Margin = new Thickness(0, -5, 0, -5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRowSpan(HiddenSemaphore, 2);
                Grid.SetColumn(HiddenSemaphore, 2);
                // The strip's colour follows the item's ColBGColor string and uses the same
                // converter as the avatar.
                HiddenSemaphore.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColBGColor", converter: stringToColorConverter));

                imgGrid.Children.Add(HiddenSemaphore);

                itemStackLayout.Children.Add(imgGrid);

                mainStackLayout.Children.Add(itemStackLayout);
                
                // The nesting is outer grey layout, then white item layout, then grid, and the
                // outer layout becomes the cell's view.
                viewCell.View = mainStackLayout;

                return viewCell;
            });
        }
    }
}
