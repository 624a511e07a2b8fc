/*
 * Builds, entirely in code, a list cell that shows one evaluated answer: the answer text, a
 * disabled radio group of choices, a feedback label with a remarks editor, a rating label with a
 * coloured description, and a thin separator. Every displayed value and most visibility flags come
 * from bindings to properties of the cell's binding context, so the same cell works for any item
 * placed in it. The remarks editor binds two-way, so typed text flows back into the item's
 * RatingRemarks. The cell gets its own name scope holding the radio group, and
 * OnRadioCellBindingChanged runs each time the cell receives a new item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// Builds the cell that shows one answer with its feedback and rating.
        /// </summary>
        private ViewCell CreateAnswerCell()
        {
            var greyText = Color.FromHex("#83888C");

            var answerLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = greyText,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Visibility is bound, so items that set AnswerLabelVisible to false hide the answer
            // text; the label then takes no space in the stack.
            answerLabel.SetBinding(VisualElement.IsVisibleProperty, "AnswerLabelVisible", BindingMode.TwoWay);
            answerLabel.SetBinding(Label.TextProperty, "Tag_Answer");

            // Disabled so the user cannot change the choice; the selected radio comes only from
            // SelectedChoiceIndex on the item.
            var choiceRadioGroup = new BindableRadioGroup
            {
                IsEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // This StyleId matches the name the radio group is registered under in the cell's name
            // scope below.
            choiceRadioGroup.StyleId = "ChoiceRadiofillinblanks";
            choiceRadioGroup.SetValue(BindableRadioGroup.FontSizeProperty, 18d);
            choiceRadioGroup.SetBinding(BindableRadioGroup.ItemsSourceProperty, "FillinblanksCollectionColour");
            choiceRadioGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
            choiceRadioGroup.SetBinding(BindableRadioGroup.SelectedIndexProperty, "SelectedChoiceIndex");
            choiceRadioGroup.SetValue(BindableRadioGroup.TextColorProperty, greyText);

            var feedbackLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                FontSize = 18,
                TextColor = greyText,
                FontAttributes = FontAttributes.Bold
            };
            feedbackLabel.SetBinding(Label.TextProperty, "FeedbackLbl");

            var remarksEditor = new ExtendedEditor
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = greyText,
                HeightRequest = 100
            };
            // Two-way binding writes the editor's text back to RatingRemarks whenever the user
            // edits it.
            remarksEditor.SetBinding(Editor.TextProperty, "RatingRemarks", BindingMode.TwoWay);

            // The frame only draws a border and shadow around the editor; zero padding lets the
            // editor fill it.
            var remarksFrame = new Frame
            {
                BorderColor = Color.LightGray,
                HasShadow = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15, 0, 15, 0),
                Padding = new Thickness(0),
                Content = remarksEditor
            };

            var feedbackStack = new StackLayout
            {
                Children = { feedbackLabel, remarksFrame }
            };
            // Placed in the first row of ratingGrid, above the rating block.
            Grid.SetRow(feedbackStack, 0);

            var ratingLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                TextColor = greyText,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };
            ratingLabel.SetBinding(Label.TextProperty, "RatingLbl");

            var ratingDescLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Both the text and the colour of the rating description come from the item, for
            // example RatingDesc and RatingColor.
            ratingDescLabel.SetBinding(Label.TextProperty, "RatingDesc", BindingMode.TwoWay);
            ratingDescLabel.SetBinding(Label.TextColorProperty, "RatingColor", BindingMode.TwoWay);

            var ratingFrame = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#D5D5D5"),
                Margin = new Thickness(15, 0, 15, 0),
                Content = ratingDescLabel
            };

            var ratingStack = new StackLayout
            {
                Children = { ratingLabel, ratingFrame }
            };
            // Placed in the second row, so the rating always sits below the remarks.
            Grid.SetRow(ratingStack, 1);

            // Both rows are Auto, so each row is as tall as its stack and the grid grows with the
            // editor's 100-unit height.
            var ratingGrid = new Grid
            {
                Margin = new Thickness(5, 5, 0, 5),
                RowSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // One flag hides or shows the whole feedback and rating block together.
            ratingGrid.SetBinding(VisualElement.IsVisibleProperty, "RatingFeedbackVisible", BindingMode.TwoWay);
            ratingGrid.Children.Add(feedbackStack);
            ratingGrid.Children.Add(ratingStack);

            // A 1-unit-tall grey strip used as a divider line between cells.
            var separator = new ContentView
            {
                Margin = new Thickness(5),
                BackgroundColor = Color.FromHex("#D9D9D9"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Bound separately, so an item can drop the divider, for example on the last row.
            separator.SetBinding(VisualElement.IsVisibleProperty, "ContentViewVisible", BindingMode.TwoWay);

            var cellLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 5, 0, 5),
                Spacing = 5,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Order of Add calls sets the vertical order: answer, choices, feedback and rating,
            // then divider.
            cellLayout.Children.Add(answerLabel);
            cellLayout.Children.Add(choiceRadioGroup);
            cellLayout.Children.Add(ratingGrid);
            cellLayout.Children.Add(separator);

            var cell = new ViewCell();
            // A cell-local name scope lets the radio group be found by its name within this cell,
            // separately from other cells built by the same method.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("ChoiceRadiofillinblanks", choiceRadioGroup);
            // The handler is attached before the view is set, so it runs on every later change of
            // item for this cell.
            cell.BindingContextChanged += OnRadioCellBindingChanged;
            cell.View = cellLayout;
            return cell;
        }
    }
}
