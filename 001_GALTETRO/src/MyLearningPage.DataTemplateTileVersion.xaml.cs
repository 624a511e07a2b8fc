/*
 * Builds the list item template for the learning page. Each item becomes a rounded gradient card
 * with a white status icon beside a column holding the name, a progress bar with a percentage
 * overlay, and dates. Every changing value comes from a binding on the item's binding context, so
 * any item exposing TileStartColor, TileEndColor, StatusIcon, Name, CompletionPercentage,
 * Percentage and Dates can be shown. The lambda builds a new view tree each time the template
 * creates content, so tiles share no views.
 */
using System;

using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.CrossPlatformTintedImage.Abstractions;

namespace GALTETRO
{
	public partial class MyLearningPage : ContentPage
	{
		
			DataTemplate LoadDataTemplate()
			{ 
				// Nothing is built here; the factory runs only when the template's content is
				// created.
				var template = new DataTemplate(() => {

					Grid mainMask = new Grid();

					// Added to mainMask before tileGrid, and both sit in the single default cell,
					// so the gradient lies underneath the tile content.
					var background = new GradientBackground
					{

						Horizontal = true,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Opacity = .85f,
						VerticalOptions = LayoutOptions.FillAndExpand,
						xRadius = 20,
						yRadius = 20
					};
					background.SetBinding(GradientBackground.EndColorProperty, "TileEndColor");
					background.SetBinding(GradientBackground.StartColorProperty, "TileStartColor");
					mainMask.Children.Add(background);

					Grid tileGrid = new Grid()
					{
						Padding=new Thickness(8),
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						RowSpacing = 0,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						WidthRequest=110
					};

					// Converting "Auto" gives GridLength.Auto, so this row and both columns size
					// to their content.
					tileGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
					tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter().ConvertFromInvariantString("Auto")) });
					tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

					var statusIcon = new TintedImage
					{
						HeightRequest = 30,
						TintColor = Color.White,
						WidthRequest = 30
					};
					statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
					// The icon takes column 0 and the details grid takes column 1 of the same row.
					tileGrid.Children.Add(statusIcon, 0, 0);

					// The three Auto rows stack the name, the progress area and the dates, from
					// top to bottom.
					Grid detailsGrid = new Grid 
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						RowSpacing=1,
						VerticalOptions = LayoutOptions.FillAndExpand,
						RowDefinitions = {
						new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },  
						new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }, 
						new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }, 
					},
						ColumnDefinitions =
						{
						new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("100*") },
					},
					};

					var nameLabel = new Label()
					{
						FontAttributes=(FontAttributes)(new FontAttributesConverter().ConvertFromInvariantString("Bold")),
						FontSize=(Double)(new FontSizeConverter().ConvertFromInvariantString("Medium")),
						LineBreakMode=LineBreakMode.TailTruncation,
						MaxLines=1,
						TextColor=Color.White,
					};
					nameLabel.SetBinding(Label.TextProperty, "Name");
					detailsGrid.Children.Add(nameLabel, 0, 0);

					Grid progressGrid = new Grid
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
					};

					// Start and end share one color, so the bar is drawn as one flat color.
					var progressTile = new ProgressTile
					{
						EndColor = Color.FromRgba (242, 90, 115, 255),
						StartColor = Color.FromRgba (242, 90, 115, 255),
					};
					progressTile.SetBinding(ProgressTile.RemainingPercentageProperty, "CompletionPercentage");
					progressGrid.Children.Add(progressTile, 0, 0);

					var percentageLabel = new Label()
					{
						FontAttributes=(FontAttributes)(new FontAttributesConverter().ConvertFromInvariantString("Bold")),
						FontSize=(Double)(new FontSizeConverter().ConvertFromInvariantString("6")),
						HorizontalTextAlignment=(TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
						TextColor=Color.White,
					};
					percentageLabel.SetBinding(Label.TextProperty, "Percentage");
					// This shares cell 0,0 with progressTile and is added after it, so the text is
					// drawn over the bar.
					progressGrid.Children.Add(percentageLabel, 0, 0);

					detailsGrid.Children.Add(progressGrid, 0, 1);

					var datesLabel = new Label()
					{
						FontSize=(Double)(new FontSizeConverter().ConvertFromInvariantString("Caption")),
						TextColor=Color.White,
					};
					datesLabel.SetBinding(Label.TextProperty, "Dates");
					detailsGrid.Children.Add(datesLabel, 0, 2);

					tileGrid.Children.Add(detailsGrid, 1, 0);

					mainMask.Children.Add(tileGrid);

					return mainMask;

				});
				return template;
			}



	}

}
