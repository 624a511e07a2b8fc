/*
 * Builds the list cell template for evaluation results in code. The cell is a vertical stack: a
 * bold answer heading, a read-only checkbox beside the choice text, a two-row block with a
 * feedback editor and a rating description, and a thin separator line. The displayed text,
 * checkbox state and the visibility of each section come from bindings resolved against the cell's
 * BindingContext. The choice label's text colour goes through a converter that FindConverter looks
 * up by key, first in the page's resources and then in the application's.
 */
using GALTETRO;
using FreshMvvm;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// The same grey is applied to the answer, feedback, rating and remarks text so they match.
        /// </summary>
        private static readonly Color GreyTextColor = Color.FromHex("#83888C");

        /// <summary>
        /// Each call builds a fresh ViewCell and its own controls, so no control is shared between
        /// rows.
        /// </summary>
        private object CreateEvaluationResultCell()
        {
            var cell = new ViewCell();

            var root = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5d
            };

            var answerLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = GreyTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20d, 0d, 0d, 0d)
            };
            // The heading's visibility is never set here, so the AnswerLabelVisible source
            // property alone decides whether it shows.
            answerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnswerLabelVisible", BindingMode.TwoWay));
            answerLabel.SetBinding(Label.TextProperty, new Binding("Tag_Answer"));
            root.Children.Add(answerLabel);

            var choiceGrid = new Grid
            {
                Margin = new Thickness(15d, 0d, 0d, 0d),
                VerticalOptions = LayoutOptions.Start
            };
            // The single row is auto-height, so its height follows the wrapped choice text.
            choiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // With star widths 1 and 9, the checkbox column gets a tenth of the width: on a
            // 300-unit row that is 30 units, matching the checkbox's 30-unit request, and the text
            // gets 270.
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9d, GridUnitType.Star) });

            // The checkbox is disabled so the user cannot toggle it; it only mirrors
            // MultiChoiceSelected.
            var choiceCheckbox = new Checkbox
            {
                HeightRequest = 30d,
                IsEnabled = false,
                WidthRequest = 30d
            };
            choiceCheckbox.SetValue(Checkbox.CheckboxBackgroundColorProperty, Color.FromHex("#C1CD23"));
            choiceCheckbox.SetBinding(Checkbox.CheckedProperty, new Binding("MultiChoiceSelected", BindingMode.TwoWay));
            choiceCheckbox.SetValue(Checkbox.TickColorProperty, Color.White);
            choiceGrid.Children.Add(choiceCheckbox, 0, 0);

            var choiceLabel = new Label
            {
                FontSize = 18d,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            choiceLabel.SetBinding(Label.TextProperty, new Binding("ChoiceText"));
            // CheckTextColour supplies a string, which is turned into a colour by the converter
            // stored under StringToColorConverter. The lookup runs once each time a cell is built.
            choiceLabel.SetBinding(Label.TextColorProperty, new Binding("CheckTextColour", converter: FindConverter("StringToColorConverter")));
            choiceGrid.Children.Add(choiceLabel, 1, 0);

            root.Children.Add(choiceGrid);

            var ratingGrid = new Grid
            {
                Margin = new Thickness(5d, 5d, 0d, 5d),
                RowSpacing = 10d
            };
            // Binding the grid's visibility hides the feedback and rating blocks together.
            ratingGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("RatingFeedbackVisible", BindingMode.TwoWay));
            // Row 0 holds the feedback block and row 1 the rating block, 10 units apart.
            ratingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ratingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var feedbackStack = new StackLayout();

            var feedbackLabel = new Label
            {
                Margin = new Thickness(15d, 0d, 15d, 0d),
                FontSize = 18d,
                TextColor = GreyTextColor,
                FontAttributes = FontAttributes.Bold
            };
            feedbackLabel.SetBinding(Label.TextProperty, new Binding("FeedbackLbl"));
            feedbackStack.Children.Add(feedbackLabel);

            var remarksFrame = new Frame
            {
                BorderColor = Color.LightGray,
                HasShadow = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15d, 0d, 15d, 0d),
                Padding = new Thickness(0d)
            };

            var remarksEditor = new ExtendedEditor
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = GreyTextColor,
                HeightRequest = 100d
            };
            // TwoWay mode writes the user's edits back to RatingRemarks on the bound item.
            remarksEditor.SetBinding(Editor.TextProperty, new Binding("RatingRemarks", BindingMode.TwoWay));
            remarksFrame.Content = remarksEditor;
            feedbackStack.Children.Add(remarksFrame);

            ratingGrid.Children.Add(feedbackStack, 0, 0);

            var ratingStack = new StackLayout();

            var ratingLabel = new Label
            {
                Margin = new Thickness(15d, 0d, 15d, 0d),
                TextColor = GreyTextColor,
                FontSize = 18d,
                FontAttributes = FontAttributes.Bold
            };
            ratingLabel.SetBinding(Label.TextProperty, new Binding("RatingLbl"));
            ratingStack.Children.Add(ratingLabel);

            var ratingFrame = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#D5D5D5"),
                Margin = new Thickness(15d, 0d, 15d, 0d)
            };

            var ratingDescLabel = new Label
            {
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            ratingDescLabel.SetBinding(Label.TextProperty, new Binding("RatingDesc", BindingMode.TwoWay));
            // The rating text and its colour both come from the item, so each rating level can
            // show its own colour.
            ratingDescLabel.SetBinding(Label.TextColorProperty, new Binding("RatingColor", BindingMode.TwoWay));
            ratingFrame.Content = ratingDescLabel;
            ratingStack.Children.Add(ratingFrame);

            ratingGrid.Children.Add(ratingStack, 0, 1);

            root.Children.Add(ratingGrid);

            // A 1-unit-high ContentView with a grey background serves as the divider between rows.
            // ContentViewVisible can hide it.
            var separator = new ContentView
            {
                Margin = new Thickness(5d),
                BackgroundColor = Color.FromHex("#D9D9D9"),
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ContentViewVisible", BindingMode.TwoWay));
            root.Children.Add(separator);

            // The finished stack becomes the cell's view; nothing above is shown until this
            // assignment.
            cell.View = root;
            return cell;
        }

        /// <summary>
        /// Page resources are checked first, so a page-level entry overrides an application-level
        /// one with the same key. If the page has the key but its value is not an IValueConverter,
        /// the method returns null without trying the application resources. It also returns null
        /// when neither dictionary has the key.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
