/*
 * Builds the assignment page and, in code, the list row shown for each assignee: a rounded
 * coloured tile holding the name, an edit icon and a status checkbox, overlapped on its left by a
 * circular profile picture. Every control is bound by property path, so its values come from
 * whatever item the cell is given as its binding context. The tile and checkbox colours pass
 * through a converter looked up from resources. Taps on the edit icon and checkbox changes are
 * routed to the page's AddQuestionsTapped and StatusChanged handlers.
 */
using System;
using System.Collections.Generic;

using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;

using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GALTETRO
{
    public partial class AssignAssignmentPage : ContentPage
    {

        public AssignAssignmentPage(object sender, EventArgs e, List<CheckBox> checkboxes)
        {
            InitializeComponent();

            // Bindings declared on the page itself resolve against a new model created for each
            // page instance.
            BindingContext = new AssignAssignmentPageModel();
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's. The `as`
        /// cast returns null when the key is absent or the object is not an IValueConverter, and a
        /// binding with a null converter passes the string through unconverted.
        /// </summary>
        IValueConverter FindStringToColorConverter()
        {
            object converter;
            // Short-circuiting means the application lookup runs only when the page lookup fails
            // and an application exists.
            if (!Resources.TryGetValue("StringToColorConverter", out converter) && Application.Current != null)
                Application.Current.Resources.TryGetValue("StringToColorConverter", out converter);
            return converter as IValueConverter;
        }

        /// <summary>
        /// Each call builds a fresh control tree, so every row owns its own controls and handlers.
        /// </summary>
        ViewCell CreateAssigneeCell()
        {
            var tileGrid = new Grid
            {
                Margin = new Thickness(1),
                Padding = new Thickness(40, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            tileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The name takes all leftover width, while the edit icon and the checkbox size to
            // their content at the right.
            tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var userNameLabel = new Label
            {
                AutomationId = "aid_asam_username_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(userNameLabel, "aid_asam_username_label");
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            Grid.SetRow(userNameLabel, 0);
            Grid.SetColumn(userNameLabel, 0);
            tileGrid.Children.Add(userNameLabel);

            var editImage = new Image
            {
                AutomationId = "aid_asam_actionbar_edit_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("actionbar_edit.png"),
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(editImage, "aid_asam_actionbar_edit_image");
            editImage.SetBinding(VisualElement.IsVisibleProperty, "AddQuestionBtnVisible", BindingMode.TwoWay);
            var editTap = new TapGestureRecognizer();
            editTap.Tapped += AddQuestionsTapped;
            editImage.GestureRecognizers.Add(editTap);
            Grid.SetRow(editImage, 0);
            Grid.SetColumn(editImage, 1);
            tileGrid.Children.Add(editImage);

            var statusCheckBox = new CheckBox
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.White
            };
            statusCheckBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TileColor", converter: FindStringToColorConverter()));
            // The handler is attached before IsChecked is bound. It therefore also runs when the
            // bound Status value changes the box, for example when a cell first receives an item
            // whose Status is true, and not only on user taps.
            statusCheckBox.CheckedChanged += StatusChanged;
            statusCheckBox.SetBinding(CheckBox.IsCheckedProperty, "Status", BindingMode.TwoWay);
            statusCheckBox.SetBinding(VisualElement.IsEnabledProperty, "IsStatusEnabled", BindingMode.TwoWay);
            Grid.SetRow(statusCheckBox, 0);
            Grid.SetColumn(statusCheckBox, 2);
            tileGrid.Children.Add(statusCheckBox);

            // The -25 left margin pulls the tile into the avatar's column, so the 50-unit circle
            // overlaps the tile's edge. The tile grid's 40-unit left padding keeps the name clear
            // of it.
            var tileFrame = new Frame
            {
                Margin = new Thickness(-25, 10, 0, 10),
                Padding = new Thickness(10),
                CornerRadius = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = tileGrid
            };
            tileFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TileColor", converter: FindStringToColorConverter()));
            Grid.SetRow(tileFrame, 0);
            // Column 1 is the star column and takes the remaining row width; column 0 is
            // auto-sized to the 50-unit image.
            Grid.SetColumn(tileFrame, 1);

            var profileImage = new CircleImage
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_stfdt_cimage",
                BorderColor = Color.Transparent,
                BorderThickness = 1,
                HeightRequest = 50,
                WidthRequest = 50
            };
            AutomationProperties.SetHelpText(profileImage, "aid_stfdt_cimage");
            profileImage.SetBinding(Image.SourceProperty, "ProfileImage", BindingMode.TwoWay);
            Grid.SetRow(profileImage, 0);
            Grid.SetColumn(profileImage, 0);

            var rowGrid = new Grid
            {
                Margin = new Thickness(1),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rowGrid.Children.Add(tileFrame);
            // The image is added after the frame so it is drawn above the overlapping part of the
            // tile.
            rowGrid.Children.Add(profileImage);

            // The white background and 5-unit top and bottom margins separate adjacent rows.
            var rowLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };
            rowLayout.Children.Add(rowGrid);

            return new ViewCell { View = rowLayout };
        }
    }
}
