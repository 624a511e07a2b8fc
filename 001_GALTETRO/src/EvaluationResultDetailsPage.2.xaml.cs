using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        private ListView GlobalList;

        public EvaluationResultDetailsPage()
        {
            InitializeComponent();
        }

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
            var fillInBlanksTemplate = new DataTemplate(CreateFillInBlanksCell);
            var multipleChoiceTemplate = new DataTemplate(CreateMultipleChoiceCell);
            var trueOrFalseTemplate = new DataTemplate(CreateTrueOrFalseCell);
            var freeTextTemplate = new DataTemplate(CreateFreeTextCell);
            var agreeOrNotEvaluationTemplate = new DataTemplate(CreateAgreeOrNotEvaluationCell);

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
                GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderCell)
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
    }
}
