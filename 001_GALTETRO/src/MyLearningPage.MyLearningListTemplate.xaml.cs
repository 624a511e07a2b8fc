/*
 * Builds the list-item template for the learning list. Each item is a white rounded frame holding
 * a two-column grid, with a tinted status icon on the left and, on the right, three stacked rows:
 * the course name, the completion date, and a progress bar with a percentage label. Every view
 * binds to a MyLearningModel property by name, so its values come from whatever item the list sets
 * as the binding context.
 */
using GALTETRO.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using DataTemplate = Xamarin.Forms.DataTemplate;

namespace GALTETRO
{
    //--------------------------------------------------------------------------
    //------This is where we adhere to the "MVVM design pattern", anything-----
    //--------------------that's related to the UI is found here.--------------
    //--------------------------------------------------------------------------
    public partial class MyLearningPage : ContentPage
    {
        /// <summary>
        /// The factory lambda builds a new view tree each time the template creates content, so no
        /// view is shared between rows. This matters because a view can have only one parent.
        /// </summary>
        DataTemplate CreateMyLearningTemplate()
        {
            #region Template
            //this code is for the listview item templates. Label title displays the course name.
            //Progress bar shows the how much percentage is done for that specific course.
            DataTemplate myLearningTemplate = new DataTemplate(() =>
            {
                // Outer card for one row. Its Content is assigned only at the end, after the grid
                // has been filled.
                Frame layoutFrame = new Frame
                {
                    Padding = 10,
                    BackgroundColor = Color.White,
                    BorderColor = Color.FromHex("#E9E9E9"),
                    CornerRadius = 5,
                    HasShadow = true
                };
                // Two auto-width columns: column 0 holds the status icon and column 1 holds the
                // text block built below.
                Grid grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                //for status tick
                Plugin.CrossPlatformTintedImage.Abstractions.TintedImage statusImage =
                new Plugin.CrossPlatformTintedImage.Abstractions.TintedImage()
                {
                    HeightRequest = 50,
                    WidthRequest = 50
                };
                Grid.SetRow(statusImage, 0);
                Grid.SetColumn(statusImage, 0);
                // The icon image comes from StatusIcon, and the tint on the next line comes from
                // TileStartColor, the same property that feeds the progress tile's start color.
                statusImage.SetBinding(Image.SourceProperty, nameof(MyLearningModel.StatusIcon));
                statusImage.SetBinding(Plugin.CrossPlatformTintedImage.Abstractions.TintedImage.TintColorProperty, nameof(MyLearningModel.TileStartColor));
                grid.Children.Add(statusImage);
                // Three auto-height rows hold the name (row 0), the date (row 1) and the progress
                // row (row 2). The single star column takes all the remaining width, so its weight
                // of 100 has no effect beyond that.
                Grid gridLeft = new Grid { Margin = new Thickness(10, 0, 5, 0), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, RowSpacing = 5, RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }, ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) } } };
                // Only the column is set, so the row stays at its default of 0, the outer grid's
                // only row.
                Grid.SetColumn(gridLeft, 1);

                #region //for training course name
                // CharacterWrap breaks long course names at any character instead of only between
                // words.
                Label myLearningLabel =
                new Label { FontAttributes = FontAttributes.Bold, FontSize = (Device.GetNamedSize(NamedSize.Medium, typeof(Label))), 
                    LineBreakMode = LineBreakMode.CharacterWrap };
                Grid.SetRow(myLearningLabel, 0);
                myLearningLabel.SetBinding(Label.TextProperty, nameof(MyLearningModel.Name));
                myLearningLabel.TextColor = Color.FromHex("#5B5B5B");
                gridLeft.Children.Add(myLearningLabel);
                #endregion

                #region //for completion date
                Label completionDateLabel = new Label
                {
                    FontSize = (Device.GetNamedSize(NamedSize.Caption, typeof(Label)))
                };
                Grid.SetRow(completionDateLabel, 1);
                // CompletedDate is shown through the Text binding with no format or converter.
                completionDateLabel.SetBinding(Label.TextProperty, nameof(MyLearningModel.CompletedDate));
                completionDateLabel.TextColor = Color.FromHex("#5B5B5B");

                gridLeft.Children.Add(completionDateLabel);
                #endregion

                #region //for progress bar

                StackLayout progresslayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10
                };
                Grid.SetRow(progresslayout, 2);
                ProgressTile progressTile = new ProgressTile();
                // The tile takes its start color, end color and fill from the model. Its height is
                // a fixed 12 units.
                progressTile.SetBinding(ProgressTile.EndColorProperty, nameof(MyLearningModel.TileEndColor));
                progressTile.HeightRequestValue = 12;
                // The bar reads CompletionPercentage, while the label beside it reads Percentage.
                // These are two separate model properties.
                progressTile.SetBinding(ProgressTile.RemainingPercentageProperty, nameof(MyLearningModel.CompletionPercentage));
                progressTile.SetBinding(ProgressTile.StartColorProperty, nameof(MyLearningModel.TileStartColor));
                // The bar has a fixed width of 250. The percent label follows it in the horizontal
                // stack, 10 units to the right.
                progressTile.WidthRequest = 250;
                progresslayout.Children.Add(progressTile);


                //for percent
                Label percentLabel = new Label
                {
                    Margin = new Thickness(0, -3, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = (Device.GetNamedSize(NamedSize.Caption, typeof(Label)))
                };
                // The label's -3 top margin shifts it upward relative to the bar in the same
                // stack.
                percentLabel.SetBinding(Label.TextProperty, nameof(MyLearningModel.Percentage));
                percentLabel.TextColor = Color.FromHex("#5B5B5B");
                progresslayout.Children.Add(percentLabel);
                #endregion
                gridLeft.Children.Add(progresslayout);

                // The frame gets its content last, after both grids are fully populated.
                grid.Children.Add(gridLeft); layoutFrame.Content = grid;
                return layoutFrame;
            });
            #endregion
            // The template is only returned here. Its lambda runs later, each time the list
            // creates a row.
            return myLearningTemplate;
        }
    }
}
