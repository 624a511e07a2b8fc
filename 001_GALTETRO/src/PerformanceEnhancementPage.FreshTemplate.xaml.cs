/*
 * Builds the row template for a list of assessments, one fresh ViewCell per row, with every
 * visible value bound by property path to the row's data item. Each cell shows a large serial
 * number on the left, a thin white divider, and a right column holding the title, the duration, a
 * status badge and up to three action icons. The icons call the page's AttachmentTapped,
 * DownloadTapped and ExamStartTapped handlers, which every row shares. The color converter is read
 * from this page's Resources each time a cell is built, so it must be registered there before the
 * list creates rows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class PerformanceEnhancementPage : ContentPage
    {
		public DataTemplate LoadCells()
		{
			// The factory lambda runs once for each cell the list realizes, so every view and
			// gesture recognizer below is new per cell and no control is shared between rows.
			return new DataTemplate(() =>
			{
				GradientBackground background = new GradientBackground()
				{
					Horizontal = true,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Opacity = 0.85,
					VerticalOptions = LayoutOptions.FillAndExpand,
					xRadius = 0,
					yRadius = 0
				};
				// The ResourceDictionary indexer throws if the key is absent, and the cast fails
				// if the resource is not an IValueConverter; the item's EndColor and StartColor
				// values go through this converter to become the gradient colors.
				background.SetBinding(GradientBackground.EndColorProperty, new Binding() { Converter = (IValueConverter)Resources["StringToColorConverter"], Path = "EndColor" });
				background.SetBinding(GradientBackground.StartColorProperty, new Binding() { Converter = (IValueConverter)Resources["StringToColorConverter"], Path = "StartColor" });

				Label serialNoLabel = new Label
				{
					AutomationId = "aid_exmlst_asmtsno_label",
					FontAttributes = FontAttributes.Bold,
					FontSize = 40,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				AutomationProperties.SetHelpText(serialNoLabel, "aid_exmlst_asmtsno_label");
				// Spanning rows 0 to 2 of column 0 centers the serial number against the whole
				// height of the title, duration and status rows.
				Grid.SetRow(serialNoLabel, 0);
				Grid.SetRowSpan(serialNoLabel, 3);
				Grid.SetColumn(serialNoLabel, 0);
				serialNoLabel.SetBinding(Label.TextProperty, new Binding() { Path = "AssessmentSerialNo" });

				// WidthRequest 1 sets the width of the Auto column 1; the vertical margin of 5
				// keeps the white line off the top and bottom edges of the row.
				ContentView divider = new ContentView
				{
					Margin = new Thickness(0, 5),
					BackgroundColor = new Color(1, 1, 1, 1),
					WidthRequest = 1
				};
				Grid.SetRow(divider, 0);
				Grid.SetRowSpan(divider, 3);
				Grid.SetColumn(divider, 1);

				Label titleLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					Padding = new Thickness(0, 10, 0, 0),
					AutomationId = "aid_exmlst_asmttle_label",
					FontAttributes = FontAttributes.Bold,
					FontSize = 18,
					TextColor = new Color(1, 1, 1, 1)
				};
				AutomationProperties.SetHelpText(titleLabel, "aid_exmlst_asmttle_label");
				Grid.SetRow(titleLabel, 0);
				// Column 2 is the 8-star column, so the title, duration, badge and icons share the
				// widest part of the row.
				Grid.SetColumn(titleLabel, 2);
				titleLabel.SetBinding(Label.TextProperty, new Binding() { Path = "AssessmentTitle" });

				Label durationLabel = new Label
				{
					AutomationId = "aid_exmlst_durper_label",
					FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					TextColor = new Color(1, 1, 1, 1)
				};
				AutomationProperties.SetHelpText(durationLabel, "aid_exmlst_durper_label");
				durationLabel.SetBinding(Label.TextProperty, new Binding() { Path = "DurationPeriod" });

				StackLayout durationStack = new StackLayout
				{
					Margin = new Thickness(10, 0, 0, 0),
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children =
					{
						durationLabel
					}
				};
				// Row 1 sits between the title in row 0 and the status and icons in row 2.
				Grid.SetRow(durationStack, 1);
				Grid.SetColumn(durationStack, 2);

				Label statusLabel = new Label
				{
					AutomationId = "aid_exmlst_stdes_label",
					FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				AutomationProperties.SetHelpText(statusLabel, "aid_exmlst_stdes_label");
				statusLabel.SetBinding(Label.TextProperty, new Binding() { Path = "StatusDesc", Mode = BindingMode.TwoWay });

				// Both children fall into the single cell at row 0, column 0, and the later child
				// is drawn on top, so the status text sits over a fixed pink gradient with 10
				// units of padding each side and a height of at least 20.
				Grid statusGrid = new Grid
				{
					Margin = new Thickness(10, 5, 0, 0),
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					RowSpacing = 2,
					VerticalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					},
					Children = 
					{
						new GradientBackground() { Horizontal = true, HeightRequest = 20, HorizontalOptions = LayoutOptions.FillAndExpand, Opacity = 0.85, VerticalOptions = LayoutOptions.FillAndExpand, EndColor = new Color(0.9725490212440491, 0.33725491166114807, 0.6274510025978088, 1), StartColor = new Color(0.9921568632125854, 0.3450980484485626, 0.3686274588108063, 1), xRadius = 0, yRadius = 0 },
						new StackLayout
						{
							Padding = new Thickness(10, 0, 10, 0),
							HorizontalOptions = LayoutOptions.StartAndExpand,
							Orientation = StackOrientation.Vertical,
							Spacing = 0,
							VerticalOptions = LayoutOptions.Center,
							Children =
							{
								statusLabel
							}
						}
					}
				};
				// The badge and the action icons share row 2, column 2; StartAndExpand here and
				// EndAndExpand on the icon stack push them to opposite ends of that cell.
				Grid.SetRow(statusGrid, 2);
				Grid.SetColumn(statusGrid, 2);

				Image attachmentImage = new Image()
				{
					AutomationId = "aid_exmlst_atth_image",
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 5),
					HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					WidthRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					Source = "ic_attachment_b.png"
				};
				AutomationProperties.SetHelpText(attachmentImage, "aid_exmlst_atth_image");
				// The icon is hidden when IsDocumentVisible is false; an invisible child takes no
				// space in the horizontal stack, so the remaining icons close up toward the right
				// end.
				attachmentImage.SetBinding(Image.IsVisibleProperty, new Binding() { Path = "IsDocumentVisible" });
				TapGestureRecognizer attachmentTap = new TapGestureRecognizer();
				// The handler receives the tapped image as sender, and that image's BindingContext
				// is the row item, which is the only link from the tap back to its row.
				attachmentTap.Tapped += AttachmentTapped;
				attachmentImage.GestureRecognizers.Add(attachmentTap);

				Image downloadImage = new Image()
				{
					AutomationId = "aid_exmlst_down_image",
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 5),
					HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					WidthRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					Source = "ic_download_s.png"
				};
				AutomationProperties.SetHelpText(downloadImage, "aid_exmlst_down_image");
				downloadImage.SetBinding(Image.IsVisibleProperty, new Binding() { Path = "IsDownloadVisible" });
				TapGestureRecognizer downloadTap = new TapGestureRecognizer();
				downloadTap.Tapped += DownloadTapped;
				downloadImage.GestureRecognizers.Add(downloadTap);

				Image playImage = new Image()
				{
					AutomationId = "aid_exmlst_play_image",
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 5, 3, 5),
					HeightRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					WidthRequest = new OnIdiom<double> { Phone = 25, Tablet = 35 },
					Source = "ic_play_b.png"
				};
				AutomationProperties.SetHelpText(playImage, "aid_exmlst_play_image");
				playImage.SetBinding(Xamarin.Forms.Image.IsVisibleProperty, new Binding() { Path = "IsPlayVisible" });
				TapGestureRecognizer playTap = new TapGestureRecognizer();
				playTap.Tapped += ExamStartTapped;
				playImage.GestureRecognizers.Add(playTap);

				StackLayout actionStack = new StackLayout
				{
					Margin = new Thickness(10, -5, 0, 0),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(0, 0, 0, 10),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Children =
					{
						attachmentImage,
						downloadImage,
						playImage
					}
				};
				Grid.SetRow(actionStack, 2);
				Grid.SetColumn(actionStack, 2);

				// The gradient and the inner grid both sit in the single cell of this grid, so the
				// gradient fills the space behind the content; the inner grid's Margin of 1 leaves
				// a 1-unit gradient strip around it.
				Grid result = new Grid
				{
					Margin = 0,
					BackgroundColor = Color.Transparent,
					RowSpacing = 2,
					VerticalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					},
					Children =
					{
						background,
						new Grid()
						{
							Margin = 1,
							Padding = new Thickness(10, 0, 10, 0),
							RowSpacing = 5,
							VerticalOptions = LayoutOptions.FillAndExpand,
							RowDefinitions =
							{
								new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
								new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
								new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
							},
							ColumnDefinitions =
							{
								new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
								new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
								new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
							},
							Children =
							{
								serialNoLabel,
								divider,
								titleLabel,
								durationStack,
								statusGrid,
								actionStack
							}
						},
					}
				};
				// The white outer stack with a vertical margin of 5 puts gaps between rows, and
				// the 0.85 opacity gradient is drawn over that white background.
				return new ViewCell
				{
					View = new StackLayout
					{
						Margin = new Thickness(0, 5),
						BackgroundColor = new Color(1, 1, 1, 1),
						Children =
						{
							new StackLayout
							{
								// This wrapper lets the card grid fill the cell's height
								// vertically.
								VerticalOptions = LayoutOptions.FillAndExpand,
								Children =
								{
									result
								}
							}
						}
					}
				};

			});
		}
	}
}
