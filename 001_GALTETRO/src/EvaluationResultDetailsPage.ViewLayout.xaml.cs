/*
 * Builds the evaluation result details page in code instead of markup. It registers converters, a
 * label style, six question-type cell templates and a selector that holds them as page resources.
 * It then builds the navigation title bar, the activity indicator, the assessment header, a
 * no-records panel and a grouped list bound to AssessmentQueAns. The no-records panel and the list
 * are both driven by IsNoRecordVisible, with the list's binding passed through
 * InverseValueConverter. CreateAgreeOrNotCell is one of the cell factories, and it reads the
 * StringToColorConverter entry from Resources each time it builds a cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// Assigned once in InitializeComponent. Its rows come from the question-type selector, and
        /// taps on them go to ListTapped.
        /// </summary>
        private ListView GlobalList;

        /// <summary>
        /// Resources is replaced and filled before any view is built. CreateAgreeOrNotCell later
        /// looks up "StringToColorConverter" there, whenever the list creates an agree-or-not cell.
        /// </summary>
        private void InitializeComponent()
        {
            var stringToColorConverter = new StringToColorConverter();
            var inverseValueConverter = new InverseValueConverter();

            var lblStyle = new Style(typeof(Label));
            lblStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            lblStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            lblStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            lblStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            lblStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });

            var agreeOrNotTemplate = new DataTemplate(CreateAgreeOrNotCell);
            var fillInBlanksTemplate = new DataTemplate(CreateAnswerCell);
            var multipleChoiceTemplate = new DataTemplate(CreateEvaluationResultCell);
            var trueOrFalseTemplate = new DataTemplate(new TrueOrFalseItemTemplate().LoadDataTemplate);
            var freeTextTemplate = new DataTemplate(new ResultItemTemplate().LoadDataTemplate);
            var agreeOrNotEvaluationTemplate = new DataTemplate(CreateEvaluationCell);

            var questionTypeDataTemplateSelector = new QuestionTypeDataTemplateSelector
            {
                AGREEORNOTEvaluationTemplate = agreeOrNotEvaluationTemplate,
                AGREEORNOTTemplate = agreeOrNotTemplate,
                FILLINBLANKSTemplate = fillInBlanksTemplate,
                FREETEXTTEMPLATE = freeTextTemplate,
                MULTIPLECHOICETemplate = multipleChoiceTemplate,
                TRUEORFALSETemplate = trueOrFalseTemplate
            };

            Resources = new ResourceDictionary();
            Resources.Add("StringToColorConverter", stringToColorConverter);
            Resources.Add("InverseValueConverter", inverseValueConverter);
            Resources.Add("lblStyle", lblStyle);
            Resources.Add("AGREEORNOT", agreeOrNotTemplate);
            Resources.Add("FILLINBLANKS", fillInBlanksTemplate);
            Resources.Add("MULTIPLECHOICE", multipleChoiceTemplate);
            Resources.Add("TRUEORFALSE", trueOrFalseTemplate);
            Resources.Add("FreeText", freeTextTemplate);
            Resources.Add("AGREEORNOTEVALUATION", agreeOrNotEvaluationTemplate);
            Resources.Add("QuestionTypeDataTemplateSelector", questionTypeDataTemplateSelector);

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            BackgroundColor = (Color)Application.Current.Resources["SubPageBackgroundColor"];
            NavigationPage.SetHasBackButton(this, false);

            // Navigation bar
            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var navigationTitle = new NavigationTitleView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            navigationTitle.SetBinding(NavigationTitleView.TitleProperty, "Title");
            titleLayout.Children.Add(navigationTitle);

            var backImage = new Image
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("ic_backarrow"),
                WidthRequest = 25
            };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            backImage.GestureRecognizers.Add(backTap);
            titleLayout.Children.Add(backImage);

            NavigationPage.SetTitleView(this, titleLayout);

            // Page content
            var rootGrid = new Grid();

            var indicatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var activityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = (Color)Application.Current.Resources["ActivityIndicatorColor"]
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            indicatorGrid.Children.Add(activityIndicator);
            rootGrid.Children.Add(indicatorGrid);

            var layoutRoot = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layoutRoot.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);

            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical
            };
            var assessmentTitleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            assessmentTitleLabel.SetBinding(Label.TextProperty, "AssessmentTitle");
            headerLayout.Children.Add(assessmentTitleLabel);
            headerLayout.Children.Add(new ContentView
            {
                BackgroundColor = Color.FromHex("#D9D9DB"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            mainLayout.Children.Add(headerLayout);

            var listLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var noRecordGrid = new Grid
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noRecordGrid, 2);
            Grid.SetColumn(noRecordGrid, 0);
            Grid.SetColumnSpan(noRecordGrid, 3);
            noRecordGrid.SetBinding(VisualElement.IsVisibleProperty, "IsNoRecordVisible");

            var noRecordLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("ic_no_records.png"),
                VerticalOptions = LayoutOptions.Center
            });
            var noRecordLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            noRecordLabel.SetBinding(Label.TextProperty, "Tag_NoRecordsFound");
            noRecordLayout.Children.Add(noRecordLabel);
            noRecordGrid.Children.Add(noRecordLayout);
            listLayout.Children.Add(noRecordGrid);

            GlobalList = new ListView
            {
                StyleId = "GlobalList",
                Margin = new Thickness(5, 5, 10, 0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                ItemTemplate = questionTypeDataTemplateSelector,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                GroupHeaderTemplate = LoadDataTemplate()
            };
            GlobalList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNoRecordVisible", converter: inverseValueConverter));
            GlobalList.ItemTapped += ListTapped;
            GlobalList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "AssessmentQueAns", BindingMode.TwoWay);
            listLayout.Children.Add(GlobalList);

            mainLayout.Children.Add(listLayout);
            layoutRoot.Children.Add(mainLayout);
            rootGrid.Children.Add(layoutRoot);

            Content = rootGrid;
        }

        /// <summary>
        /// The agree-or-not answer cell that EvaluationResultDetailsPage.xaml describes: the
        /// answer label, a disabled checkbox with the choice text, the agree/disagree radios, the
        /// rating and remarks, and a separator.
        /// </summary>
        private ViewCell CreateAgreeOrNotCell()
        {
            // A shared grey used by the answer label, radio group, remarks editor, and feedback
            // and rating labels.
            var greyText = Color.FromHex("#838689");

            var answerLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = greyText,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Each binding in this cell resolves against the list item that becomes the ViewCell's
            // binding context.
            answerLabel.SetBinding(VisualElement.IsVisibleProperty, "AnswerLabelVisible", BindingMode.OneWay);
            answerLabel.SetBinding(Label.TextProperty, "Tag_Answer");

            // The two star columns split the width 1:9, so a 300-wide grid gives the checkbox
            // column 30 and the text column 270.
            var choiceGrid = new Grid
            {
                Margin = new Thickness(2, 2, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) }
                }
            };

            // It is disabled, so it only displays the AgreeOrNotChecked value and cannot be
            // toggled.
            var agreeCheckbox = new Checkbox
            {
                HeightRequest = 30,
                IsEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 30
            };
            agreeCheckbox.SetValue(Checkbox.CheckboxBackgroundColorProperty, Color.FromHex("#C1CD23"));
            agreeCheckbox.SetBinding(Checkbox.CheckedProperty, "AgreeOrNotChecked");
            agreeCheckbox.SetValue(Checkbox.TickColorProperty, Color.White);
            // The arguments are column 0 and row 0.
            choiceGrid.Children.Add(agreeCheckbox, 0, 0);

            var choiceLabel = new Label
            {
                FontSize = 19,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            choiceLabel.SetBinding(Label.TextProperty, "ChoiceText");
            // The item supplies the colour as AgreeCheckTextColour, and StringToColorConverter
            // turns it into a Color. This lookup needs InitializeComponent to have registered that
            // key first.
            choiceLabel.SetBinding(Label.TextColorProperty, new Binding("AgreeCheckTextColour", converter: (IValueConverter)Resources["StringToColorConverter"]));
            choiceGrid.Children.Add(choiceLabel, 1, 0);

            // It is read-only, like the checkbox. Its options come from AgreeOrNotColour, and
            // SelectedChoiceIndex picks which one appears chosen.
            var agreeOrNotGroup = new BindableRadioGroup
            {
                IsEnabled = false,
                Margin = new Thickness(30, 5, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            agreeOrNotGroup.SetValue(BindableRadioGroup.FontSizeProperty, 18d);
            // The radios are shown only when the item's AgreeOrNotVisible is true.
            agreeOrNotGroup.SetBinding(VisualElement.IsVisibleProperty, "AgreeOrNotVisible");
            agreeOrNotGroup.SetBinding(BindableRadioGroup.ItemsSourceProperty, "AgreeOrNotColour");
            agreeOrNotGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            agreeOrNotGroup.SetBinding(BindableRadioGroup.SelectedIndexProperty, "SelectedChoiceIndex");
            agreeOrNotGroup.SetValue(BindableRadioGroup.TextColorProperty, greyText);
            // Row 1 spanning both columns puts the radios under the checkbox and choice text,
            // across the full width.
            Grid.SetRow(agreeOrNotGroup, 1);
            Grid.SetColumnSpan(agreeOrNotGroup, 2);
            choiceGrid.Children.Add(agreeOrNotGroup);

            var feedbackLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                FontSize = 18,
                TextColor = greyText,
                FontAttributes = FontAttributes.Bold
            };
            feedbackLabel.SetBinding(Label.TextProperty, "FeedbackLbl");
            // MaxLength caps the remarks at 1000 characters.
            var remarksEditor = new ExtendedEditor
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = greyText,
                MaxLength = 1000,
                HeightRequest = 100
            };
            // OneWay means anything typed in the editor is not written back to RatingRemarks.
            remarksEditor.SetBinding(Editor.TextProperty, "RatingRemarks", BindingMode.OneWay);
            var feedbackStack = new StackLayout
            {
                Children =
                {
                    feedbackLabel,
                    new Frame
                    {
                        BorderColor = Color.LightGray,
                        HasShadow = true,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(15, 0, 15, 0),
                        Padding = new Thickness(0),
                        Content = remarksEditor
                    }
                }
            };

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
            ratingDescLabel.SetBinding(Label.TextProperty, "RatingDesc", BindingMode.OneWay);
            // The rating description takes both its text and its colour from the item.
            ratingDescLabel.SetBinding(Label.TextColorProperty, "RatingColor", BindingMode.OneWay);
            var ratingStack = new StackLayout
            {
                Children =
                {
                    ratingLabel,
                    new Frame
                    {
                        HasShadow = true,
                        BackgroundColor = Color.White,
                        BorderColor = Color.FromHex("#D5D5D5"),
                        Margin = new Thickness(15, 0, 15, 0),
                        Content = ratingDescLabel
                    }
                }
            };
            // feedbackStack keeps the default row 0, so the remarks sit above the rating.
            Grid.SetRow(ratingStack, 1);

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
            // This one flag hides or shows the whole remarks-and-rating section.
            ratingGrid.SetBinding(VisualElement.IsVisibleProperty, "RatingFeedbackVisible", BindingMode.OneWay);
            ratingGrid.Children.Add(feedbackStack);
            ratingGrid.Children.Add(ratingStack);

            var separator = new ContentView
            {
                Margin = new Thickness(5),
                BackgroundColor = Color.FromHex("#D9D9D9"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // ContentViewVisible lets an item hide the divider under it.
            separator.SetBinding(VisualElement.IsVisibleProperty, "ContentViewVisible", BindingMode.OneWay);

            // The children are added in top-to-bottom display order: answer label, choice grid,
            // rating section, separator.
            var cellLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            cellLayout.Children.Add(answerLabel);
            cellLayout.Children.Add(choiceGrid);
            cellLayout.Children.Add(ratingGrid);
            cellLayout.Children.Add(separator);

            // The template calls this factory for each cell it creates, so each cell gets its own
            // set of controls.
            return new ViewCell { View = cellLayout };
        }
    }
}
