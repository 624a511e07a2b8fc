/*
 * Builds, in code, the list cell that shows one result entry, with every changing value bound by
 * property name to the cell's BindingContext. The content is a white grid of three rows and four
 * equal columns. A coloured percentage block fills the first column, and the title, a row of
 * details and a green marks badge with an eye icon sit to its right. That grid is wrapped in a
 * gray stack that shows as a thin border, and then in an outer white stack that spaces cells
 * apart. Each call creates fresh controls, so no view instance is shared between two cells.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyResultsPage : ContentPage
    {
        private static ViewCell CreateResultCell()
        {
            // One gray is shared by the finished date, the separator and the assessment time, so
            // those secondary details look alike.
            var subtleTextColor = Color.FromRgb(188, 183, 183);

            // Placed in column 0 with a row span of 3, so the percentage forms a solid coloured
            // block down the whole left quarter of the cell.
            var percentageLabel = new Label
            {
                AutomationId = "aid_myrp_perct_label1",
                BackgroundColor = Color.FromRgb(193, 205, 35),
                FontAttributes = FontAttributes.Bold,
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(percentageLabel, 0);
            Grid.SetRowSpan(percentageLabel, 3);
            Grid.SetColumn(percentageLabel, 0);
            // The help text repeats the AutomationId string, and each control below follows the
            // same pattern.
            AutomationProperties.SetHelpText(percentageLabel, "aid_myrp_perct_label1");
            // Binding paths are plain strings resolved at runtime, so renaming a source property
            // without changing the string here is not caught when compiling.
            percentageLabel.SetBinding(Label.TextProperty, "Percentage");

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "aid_myrp_asmttle_label2",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            Grid.SetColumnSpan(titleLabel, 3);
            AutomationProperties.SetHelpText(titleLabel, "aid_myrp_asmttle_label2");
            titleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");

            // This label gets no grid position because it is placed inside detailsLayout, which
            // holds the row 1 position.
            var finishedDateLabel = new Label
            {
                AutomationId = "aid_myrp_fshdt_label",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = subtleTextColor
            };
            AutomationProperties.SetHelpText(finishedDateLabel, "aid_myrp_fshdt_label");
            finishedDateLabel.SetBinding(Label.TextProperty, "FinishedDate");

            // The separator has fixed text and no binding, so it appears even when the date or
            // time values are empty.
            var separatorLabel = new Label
            {
                AutomationId = "aid_myrp_|_label",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "|",
                TextColor = subtleTextColor
            };
            AutomationProperties.SetHelpText(separatorLabel, "aid_myrp_|_label");

            var assessmentTimeTakenLabel = new Label
            {
                AutomationId = "aid_myrp_asmtmtk_label",
                FontSize = 14,
                TextColor = subtleTextColor
            };
            AutomationProperties.SetHelpText(assessmentTimeTakenLabel, "aid_myrp_asmtmtk_label");
            assessmentTimeTakenLabel.SetBinding(Label.TextProperty, "Assessment_TimeTaken");

            var timeTakenLabel = new Label
            {
                AutomationId = "aid_myrp_tmtk_label1",
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(timeTakenLabel, "aid_myrp_tmtk_label1");
            timeTakenLabel.SetBinding(Label.TextProperty, "TimeTaken");

            // Visibility is bound on the container rather than on the label, so IsTimeTaken false
            // hides both the gray badge background and its text.
            var timeTakenLayout = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.FromRgb(136, 137, 142),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            timeTakenLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTimeTaken");
            timeTakenLayout.Children.Add(timeTakenLabel);

            // Children appear left to right in the order they are added: date, separator,
            // assessment time, then the time badge.
            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(detailsLayout, 1);
            Grid.SetColumn(detailsLayout, 1);
            Grid.SetColumnSpan(detailsLayout, 3);
            detailsLayout.Children.Add(finishedDateLabel);
            detailsLayout.Children.Add(separatorLabel);
            detailsLayout.Children.Add(assessmentTimeTakenLabel);
            detailsLayout.Children.Add(timeTakenLayout);

            var totalMarksLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                AutomationId = "aid_myrp_tolmrk_label",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(totalMarksLabel, "aid_myrp_tolmrk_label");
            // IsScore toggles only the label. The green totalMarksLayout that holds it has no
            // visibility binding of its own.
            totalMarksLabel.SetBinding(VisualElement.IsVisibleProperty, "IsScore");
            totalMarksLabel.SetBinding(Label.TextProperty, "TotalMarks");

            var totalMarksLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 5),
                BackgroundColor = Color.FromRgb(0, 102, 78),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(totalMarksLayout, 2);
            Grid.SetColumn(totalMarksLayout, 1);
            Grid.SetColumnSpan(totalMarksLayout, 2);
            totalMarksLayout.Children.Add(totalMarksLabel);

            // The OnIdiom value is cast to double when the cell is built, giving a height of 20 on
            // phones and 35 on tablets.
            var eyeImage = new Image
            {
                Margin = new Thickness(0, 0, 15, 5),
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_myrp_eye_image",
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_eye.png",
                HeightRequest = (double)new OnIdiom<double> { Phone = 20, Tablet = 35 }
            };
            Grid.SetRow(eyeImage, 2);
            Grid.SetColumn(eyeImage, 3);
            AutomationProperties.SetHelpText(eyeImage, "aid_myrp_eye_image");

            var grid = new Grid
            {
                Margin = new Thickness(1),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Rows 0 and 2 split the leftover height equally and row 1 takes its content height.
            // For example, if the grid has 100 units and the details row needs 20, rows 0 and 2
            // each get 40.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Four equal star columns: the percentage takes column 0, the title and details span
            // columns 1 to 3, and the bottom row splits into marks (1 to 2) and the eye (3).
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Children are added without position arguments, so their cells come only from the
            // Grid.SetRow and SetColumn calls made earlier.
            grid.Children.Add(percentageLabel);
            grid.Children.Add(titleLabel);
            grid.Children.Add(detailsLayout);
            grid.Children.Add(totalMarksLayout);
            grid.Children.Add(eyeImage);

            // The grid's 1-unit margin leaves a strip of this gray background visible on every
            // side, which draws the border around the white grid.
            var borderLayout = new StackLayout
            {
                BackgroundColor = Color.FromRgb(217, 217, 219),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            borderLayout.Children.Add(grid);

            // The 5-unit top and bottom margins leave white space between neighbouring cells.
            var outerLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };
            outerLayout.Children.Add(borderLayout);

            return new ViewCell { View = outerLayout };
        }
    }
}
