/*
 * Builds in code the layout for one result row, wrapped in a ViewCell. A vertical stack shows an
 * answer heading, the choice text, a two-row grid, and a thin separator. The grid's first row has
 * a feedback heading over a framed remarks editor, and its second row has a rating heading over a
 * framed rating description. Every text, colour and visibility value is bound by property name
 * against the cell's BindingContext, so the bound item must expose those names for the row to fill
 * in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// Holds no state, so the method can be called any number of times.
        /// </summary>
        private sealed class ResultItemTemplate
        {
            /// <summary>
            /// Each call creates a fresh set of controls, so no view is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The common grey for most text; the rating description is left out because its
                // colour is bound instead.
                var textColor = Color.FromHex("#83888C");

                var answerLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(20, 5, 0, 0)
                };
                // The heading is shown or hidden by AnswerLabelVisible; TwoWay also lets a change
                // to IsVisible on the label flow back to that property.
                answerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnswerLabelVisible", BindingMode.TwoWay));
                answerLabel.SetBinding(Label.TextProperty, new Binding("Tag_Answer"));

                var choiceLabel = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    FontSize = 18,
                    TextColor = textColor
                };
                choiceLabel.SetBinding(Label.TextProperty, new Binding("Choice"));

                var feedbackLabel = new Label
                {
                    Margin = new Thickness(15, 0, 15, 0),
                    FontSize = 18,
                    TextColor = textColor,
                    FontAttributes = FontAttributes.Bold
                };
                feedbackLabel.SetBinding(Label.TextProperty, new Binding("FeedbackLbl"));

                var remarksEditor = new ExtendedEditor
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    TextColor = textColor,
                    HeightRequest = 100
                };
                // TwoWay so remarks typed by the user are written back to RatingRemarks on the
                // bound item.
                remarksEditor.SetBinding(Editor.TextProperty, new Binding("RatingRemarks", BindingMode.TwoWay));

                // The frame draws a light border and shadow around the editor, with small side
                // padding.
                var remarksFrame = new Frame
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(15, 0, 15, 0),
                    Padding = new Thickness(5, 0, 5, 0),
                    Content = remarksEditor
                };

                var feedbackStack = new StackLayout();
                // Puts the feedback block in grid row 0; without this it would default to row 0
                // and overlap the rating block.
                Grid.SetRow(feedbackStack, 0);
                feedbackStack.Children.Add(feedbackLabel);
                feedbackStack.Children.Add(remarksFrame);

                var ratingLabel = new Label
                {
                    Margin = new Thickness(15, 0, 15, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = textColor,
                    FontSize = 18
                };
                ratingLabel.SetBinding(Label.TextProperty, new Binding("RatingLbl"));

                var ratingDescLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                ratingDescLabel.SetBinding(Label.TextProperty, new Binding("RatingDesc", BindingMode.TwoWay));
                // The description's text colour comes from RatingColor, so each rating can show
                // its own colour.
                ratingDescLabel.SetBinding(Label.TextColorProperty, new Binding("RatingColor", BindingMode.TwoWay));

                var ratingFrame = new Frame
                {
                    HasShadow = true,
                    BackgroundColor = Color.White,
                    BorderColor = Color.FromHex("#D5D5D5"),
                    Margin = new Thickness(15, 0, 15, 0),
                    Content = ratingDescLabel
                };

                var ratingStack = new StackLayout();
                // Rating block goes in row 1, below the feedback block.
                Grid.SetRow(ratingStack, 1);
                ratingStack.Children.Add(ratingLabel);
                ratingStack.Children.Add(ratingFrame);

                var ratingFeedbackGrid = new Grid
                {
                    Margin = new Thickness(5, 5, 0, 5),
                    RowSpacing = 10
                };
                // Hiding the grid hides both the feedback and rating sections together.
                ratingFeedbackGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("RatingFeedbackVisible", BindingMode.TwoWay));
                // Two Auto rows match rows 0 and 1 set above, so each row takes its content's
                // height and RowSpacing puts 10 units between them.
                ratingFeedbackGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ratingFeedbackGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ratingFeedbackGrid.Children.Add(feedbackStack);
                ratingFeedbackGrid.Children.Add(ratingStack);

                // A 1-unit-high coloured ContentView serves as a horizontal divider line.
                var separator = new ContentView
                {
                    Margin = new Thickness(5),
                    BackgroundColor = Color.FromHex("#D9D9D9"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ContentViewVisible", BindingMode.TwoWay));

                var rootStack = new StackLayout
                {
                    Spacing = 5,
                    Margin = new Thickness(2, 0, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Children stack top to bottom in the order they are added: answer, choice, grid,
                // separator.
                rootStack.Children.Add(answerLabel);
                rootStack.Children.Add(choiceLabel);
                rootStack.Children.Add(ratingFeedbackGrid);
                rootStack.Children.Add(separator);

                // The stack becomes the cell's View, giving the list a custom cell layout.
                return new ViewCell { View = rootStack };
            }
        }
    }
}
