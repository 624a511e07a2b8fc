/*
 * Builds in code the list row template for a true-or-false result: a ViewCell whose vertical stack
 * shows a bold answer label, a read-only horizontal radio group, a two-row grid of feedback
 * remarks and a rating box, and a thin divider line. Every shown value comes from bindings on the
 * item set as the cell's BindingContext, so one template serves each item. The item's properties
 * also switch the answer label, the rating grid and the divider on or off.
 */
#pragma warning disable CS1591

namespace GALTETRO
{
	public partial class EvaluationResultDetailsPage : global::Xamarin.Forms.ContentPage
	{
		private sealed partial class TrueOrFalseItemTemplate
		{
			/// <summary>
			/// Each call creates a new cell and control tree and returns it as object, so every row
			/// gets its own controls and its own name scope.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				// One gray is shared by the answer label, the radio text, both grid labels and the
				// remarks editor, so changing it here restyles all of them together.
				var grayText = global::Xamarin.Forms.Color.FromRgb (131, 136, 140);

				var cell = new global::Xamarin.Forms.ViewCell ();
				// The name scope is attached to the cell, so names registered below, such as
				// "ChoiceRadio", belong to this cell alone rather than to the page.
				var nameScope = new global::Xamarin.Forms.Internals.NameScope ();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (cell, nameScope);

				var rootLayout = new global::Xamarin.Forms.StackLayout {Orientation = global::Xamarin.Forms.StackOrientation.Vertical, Margin = new global::Xamarin.Forms.Thickness (2, 0, 0, 0), Spacing = 5, BackgroundColor = global::Xamarin.Forms.Color.White, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand, VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand};

				var answerLabel = new global::Xamarin.Forms.Label {FontAttributes = global::Xamarin.Forms.FontAttributes.Bold, FontSize = global::Xamarin.Forms.Device.GetNamedSize (global::Xamarin.Forms.NamedSize.Medium, typeof (global::Xamarin.Forms.Label)), HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand, TextColor = grayText, VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand, Margin = new global::Xamarin.Forms.Thickness (15, 5, 0, 0)};
				// The binding is one-way, so the item decides whether the answer label shows, and
				// the label never writes back.
				answerLabel.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding ("AnswerLabelVisible", global::Xamarin.Forms.BindingMode.OneWay));
				answerLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("Tag_Answer"));
				rootLayout.Children.Add (answerLabel);

				// IsEnabled is false, so the group only displays the recorded choice and the user
				// cannot change it.
				var choiceRadio = new global::GALTETRO.BindableRadioGroup {Margin = new global::Xamarin.Forms.Thickness (10, 0, 10, 10), IsEnabled = false, Orientation = global::Xamarin.Forms.StackOrientation.Horizontal};
				// StyleId is filled in only when nothing has set it yet, so an earlier value is
				// kept.
				if (choiceRadio.StyleId == null)
					choiceRadio.StyleId = "ChoiceRadio";
				((global::Xamarin.Forms.Internals.INameScope) nameScope).RegisterName ("ChoiceRadio", choiceRadio);
				choiceRadio.SetValue (global::GALTETRO.BindableRadioGroup.FontSizeProperty, 18d);
				choiceRadio.SetBinding (global::GALTETRO.BindableRadioGroup.ItemsSourceProperty, new global::Xamarin.Forms.Binding ("FillinblanksCollectionColour"));
				// The selected index is one-way: the group follows SelectedChoiceIndex, but a
				// selection in the control would not update the item.
				choiceRadio.SetBinding (global::GALTETRO.BindableRadioGroup.SelectedIndexProperty, new global::Xamarin.Forms.Binding ("SelectedChoiceIndex", global::Xamarin.Forms.BindingMode.OneWay));
				choiceRadio.SetValue (global::GALTETRO.BindableRadioGroup.TextColorProperty, grayText);
				rootLayout.Children.Add (choiceRadio);

				// The whole grid is hidden or shown through RatingFeedbackVisible. Its two Auto
				// rows each take their content's height: row 0 holds the feedback and row 1 holds
				// the rating.
				var ratingGrid = new global::Xamarin.Forms.Grid {RowSpacing = 10, Margin = new global::Xamarin.Forms.Thickness (5, 5, 0, 5)};
				ratingGrid.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding ("RatingFeedbackVisible", global::Xamarin.Forms.BindingMode.OneWay));
				ratingGrid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition {Height = global::Xamarin.Forms.GridLength.Auto});
				ratingGrid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition {Height = global::Xamarin.Forms.GridLength.Auto});

				var feedbackLayout = new global::Xamarin.Forms.StackLayout ();
				global::Xamarin.Forms.Grid.SetRow (feedbackLayout, 0);
				var feedbackLabel = new global::Xamarin.Forms.Label {Margin = new global::Xamarin.Forms.Thickness (15, 0, 15, 0), FontSize = 18, TextColor = grayText, FontAttributes = global::Xamarin.Forms.FontAttributes.Bold};
				feedbackLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("FeedbackLbl"));
				feedbackLayout.Children.Add (feedbackLabel);
				var remarksFrame = new global::Xamarin.Forms.Frame {BorderColor = global::Xamarin.Forms.Color.LightGray, HasShadow = true, VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand, Margin = new global::Xamarin.Forms.Thickness (15, 0, 15, 0), Padding = new global::Xamarin.Forms.Thickness (5, 0, 5, 0)};
				var remarksEditor = new global::GALTETRO.ExtendedEditor {VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand};
				// The binding is one-way, so any text typed into the editor never flows back into
				// RatingRemarks.
				remarksEditor.SetBinding (global::Xamarin.Forms.Editor.TextProperty, new global::Xamarin.Forms.Binding ("RatingRemarks", global::Xamarin.Forms.BindingMode.OneWay));
				remarksEditor.SetValue (global::Xamarin.Forms.Editor.TextColorProperty, grayText);
				// A fixed request of 100 gives the remarks box a steady height, even when the text
				// is short.
				remarksEditor.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 100d);
				remarksFrame.Content = remarksEditor;
				feedbackLayout.Children.Add (remarksFrame);
				ratingGrid.Children.Add (feedbackLayout);

				var ratingLayout = new global::Xamarin.Forms.StackLayout ();
				global::Xamarin.Forms.Grid.SetRow (ratingLayout, 1);
				var ratingLabel = new global::Xamarin.Forms.Label {Margin = new global::Xamarin.Forms.Thickness (15, 0, 15, 0), TextColor = grayText, FontSize = 18, FontAttributes = global::Xamarin.Forms.FontAttributes.Bold};
				ratingLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("RatingLbl"));
				ratingLayout.Children.Add (ratingLabel);
				var ratingFrame = new global::Xamarin.Forms.Frame {HasShadow = true, BackgroundColor = global::Xamarin.Forms.Color.White, BorderColor = global::Xamarin.Forms.Color.FromRgb (213, 213, 213), Margin = new global::Xamarin.Forms.Thickness (15, 0, 15, 0)};
				var ratingDescLabel = new global::Xamarin.Forms.Label {FontSize = 14, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand};
				ratingDescLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("RatingDesc", global::Xamarin.Forms.BindingMode.OneWay));
				// The text colour is bound to RatingColor, so each item can colour its rating
				// description differently.
				ratingDescLabel.SetBinding (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Binding ("RatingColor", global::Xamarin.Forms.BindingMode.OneWay));
				ratingFrame.Content = ratingDescLabel;
				ratingLayout.Children.Add (ratingFrame);
				ratingGrid.Children.Add (ratingLayout);

				rootLayout.Children.Add (ratingGrid);

				// A ContentView one unit tall with a light fill draws the horizontal divider
				// between rows. ContentViewVisible can hide it.
				var separator = new global::Xamarin.Forms.ContentView {Margin = new global::Xamarin.Forms.Thickness (5), BackgroundColor = global::Xamarin.Forms.Color.FromRgb (217, 217, 217), HeightRequest = 1, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand};
				separator.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding ("ContentViewVisible", global::Xamarin.Forms.BindingMode.OneWay));
				rootLayout.Children.Add (separator);

				// The stack becomes the cell's view, and the cell, not the stack, is returned as
				// the template's content.
				cell.View = rootLayout;
				return cell;
			}
		}
	}
}
