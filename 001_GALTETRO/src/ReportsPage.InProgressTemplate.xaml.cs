/*
 * Builds a list-cell template for one in-progress assessment entry, made of a white band, a gray
 * frame and a colored grid. The grid's narrow left column shows a completion percentage between
 * two status labels. Its wide right column shows the title, the exam date, an in-progress label
 * and a time box. All text and visibility come from bindings to property names on each cell's
 * binding context, so the template holds no data of its own. One time label's visibility goes
 * through a converter that FindConverter looks up in page resources first and then in application
 * resources.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class ReportsPage : ContentPage
    {
        //for submissions
        DataTemplate LoadDataTemplate => new DataTemplate(() =>
        {
            // The property is expression-bodied, so each read returns a new DataTemplate. This
            // factory lambda runs once per cell the list creates, so every cell gets its own
            // element tree: borderStack wraps templateFrame, which wraps the NmFCBtn grid.
            ViewCell __viewcell = new ViewCell();
            // The 1-unit margin lets the gray templateFrame behind it show as a thin edge around
            // this colored grid.
            Grid NmFCBtn = new Grid
            {
                Margin = new Thickness(1d),
                BackgroundColor = new Color(0.7568627595901489, 0.8039215803146362, 0.13725490868091583, 1d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The white background fills the 5-unit top and bottom margins of the frame inside it,
            // which separates neighboring cells with white bands.
            StackLayout borderStack = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.White
            };
            StackLayout templateFrame = new StackLayout
            {
                BackgroundColor = new Color(0.8509804010391235, 0.8509804010391235, 0.8588235378265381, 1d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            StackLayout taskCompletedToggle = new StackLayout
            {
                BackgroundColor = new Color(0.5333333611488342, 0.5372549295425415, 0.5568627715110779, 1d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Only rows 0 and 1 get their own content; row 2 is reached only through the status
            // column's span.
            NmFCBtn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            NmFCBtn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            NmFCBtn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths of 1 and 3 give the status column a quarter of the width, for example
            // 100 of 400 units, leaving 300 for the details.
            NmFCBtn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            NmFCBtn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Spanning all three rows makes the status column as tall as the details stacked
            // beside it.
            Grid.SetRow(taskCompletedToggle, 0);
            Grid.SetRowSpan(taskCompletedToggle, 3);
            Grid.SetColumn(taskCompletedToggle, 0);

            // The three labels stack top to bottom in the order they are added: in-progress
            // status, percentage, completed status.
            Label statInprogressLabel = new Label
            {
                AutomationId = "aid_repts_statinp_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Help text repeats the AutomationId, so accessibility tools and UI tests see the same
            // identifier. The other labels follow the same pattern.
            AutomationProperties.SetHelpText(statInprogressLabel, "aid_repts_statinp_label");
            statInprogressLabel.SetBinding(Label.TextProperty, "Static_Inprogress");
            taskCompletedToggle.Children.Add(statInprogressLabel);

            Label topHeaderLabel = new Label
            {
                AutomationId = "aid_repts_comptperct_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(topHeaderLabel, "aid_repts_comptperct_label");
            topHeaderLabel.SetBinding(Label.TextProperty, "CompletedPercentage");
            taskCompletedToggle.Children.Add(topHeaderLabel);

            Label StatCompletedNow = new Label
            {
                AutomationId = "aid_repts_statcompt_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(StatCompletedNow, "aid_repts_statcompt_label");
            StatCompletedNow.SetBinding(Label.TextProperty, "Static_Completed");
            taskCompletedToggle.Children.Add(StatCompletedNow);
            NmFCBtn.Children.Add(taskCompletedToggle);

            Label labelAssessment = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "aid_repts_asmttlt_label2",
#pragma warning disable CS0618
                Font = Font.SystemFontOfSize(20),
#pragma warning restore CS0618
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetRow(labelAssessment, 0);
            Grid.SetColumn(labelAssessment, 1);
            AutomationProperties.SetHelpText(labelAssessment, "aid_repts_asmttlt_label2");
            labelAssessment.SetBinding(Label.TextProperty, "AssessmentTitle");
            NmFCBtn.Children.Add(labelAssessment);

            // Both children of this nested grid span its two columns, so the 3:1 column split does
            // not change their layout. The two star rows share the height equally.
            Grid labelExamGrid = new Grid
            {
                RowSpacing = 0d
            };
            Grid.SetRow(labelExamGrid, 1);
            Grid.SetColumn(labelExamGrid, 1);
            labelExamGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            labelExamGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            labelExamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            labelExamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label statCompletedTask = new Label
            {
                AutomationId = "aid_repts_exmdt_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(statCompletedTask, 0);
            Grid.SetColumn(statCompletedTask, 0);
            Grid.SetColumnSpan(statCompletedTask, 2);
            AutomationProperties.SetHelpText(statCompletedTask, "aid_repts_exmdt_label");
            statCompletedTask.SetBinding(Label.TextProperty, "ExamDate");
            labelExamGrid.Children.Add(statCompletedTask);

            // Horizontal orientation puts the in-progress text and the white time box on one line.
            StackLayout verticalContent = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(verticalContent, 1);
            Grid.SetColumn(verticalContent, 0);
            Grid.SetColumnSpan(verticalContent, 2);

            Label labelInProgress = new Label
            {
                AutomationId = "aid_repts_inproglbl_label",
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(labelInProgress, "aid_repts_inproglbl_label");
            labelInProgress.SetBinding(Label.TextProperty, "InProgressLbl");
            verticalContent.Children.Add(labelInProgress);

            StackLayout timeRemainingContent = new StackLayout
            {
                Padding = new Thickness(3, 0, 3, 0),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // When IsDuationVisible is false, the whole white box is hidden and neither time label
            // shows, whatever IsSetDuration holds.
            timeRemainingContent.SetBinding(VisualElement.IsVisibleProperty, "IsDuationVisible");

            Label timeRemainingLabel = new Label
            {
                AutomationId = "aid_repts_tmremn_label",
                TextColor = new Color(0.7372549176216125, 0.7176470756530762, 0.7176470756530762, 1d)
            };
            AutomationProperties.SetHelpText(timeRemainingLabel, "aid_repts_tmremn_label");
            // Time remaining shows when IsSetDuration is true.
            timeRemainingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSetDuration");
            timeRemainingLabel.SetBinding(Label.TextProperty, "TimeRemaining");
            timeRemainingContent.Children.Add(timeRemainingLabel);

            Label timeTakenLabel = new Label
            {
                AutomationId = "aid_repts_tmtak_label",
                TextColor = new Color(0.7372549176216125, 0.7176470756530762, 0.7176470756530762, 1d)
            };
            AutomationProperties.SetHelpText(timeTakenLabel, "aid_repts_tmtak_label");
            // The time-taken label binds the same boolean through a converter found by key. If no
            // such resource exists, FindConverter returns null and the binding passes the raw
            // value through unconverted.
            timeTakenLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSetDuration", converter: FindConverter("InverseValueConverter")));
            timeTakenLabel.SetBinding(Label.TextProperty, "TimeTaken");
            timeRemainingContent.Children.Add(timeTakenLabel);

            verticalContent.Children.Add(timeRemainingContent);
            labelExamGrid.Children.Add(verticalContent);
            NmFCBtn.Children.Add(labelExamGrid);
            templateFrame.Children.Add(NmFCBtn);
            borderStack.Children.Add(templateFrame);
            // The outer white stack becomes the cell's view, so the border bands are part of each
            // row.
            __viewcell.View = borderStack;
            return __viewcell;
        });

        /// <summary>
        /// Searches the page's resources first, then the application's, and returns null when
        /// neither has the key. A page entry that is not an IValueConverter also yields null,
        /// because the application is not searched after a page hit.
        /// </summary>
        IValueConverter FindConverter(string key)
        {
            object value;
            // The null check guards against a page with no resource dictionary assigned.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // Application.Current is checked for null in case no application instance is set when
            // the template is built.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
