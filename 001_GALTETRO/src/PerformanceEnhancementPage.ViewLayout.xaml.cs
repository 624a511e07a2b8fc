/*
 * Builds this page's whole view in code: shared resources, a label style, five list item templates
 * joined by a selector, a title bar with a back arrow, two tab frames, a horizontal tab strip, the
 * assessment list, a language picker panel and empty-state panels. Each visible element is bound
 * to a flag: on ShowRecord and on IsRecordVisible, a panel and its inverse-converted counterpart
 * take turns.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class PerformanceEnhancementPage : ContentPage
    {
        // The named elements of the view below.
        private Grid Tab;
        /// <summary>
        /// Tab's two equal star columns; which enhancement frame fills each comes from the
        /// MyEnhancementColumn and TeamEnhancementColumn bindings.
        /// </summary>
        private ColumnDefinition col1;
        private ColumnDefinition col2;
        private GradientBackground exam_gradient;
        private Label Assement_label;
        private GradientBackground evaluation_gradient;
        private Label TeamEvaluation_label;
        private DynamicStackLayout TabListing;
        private StackLayout list;
        private FreshMVVMPicker languagepicker;

        // The item templates the view below names: each hands over the cell of the page's builder.
        private sealed class FreshDataTemplate
        {
            /// <summary>
            /// LoadDataTemplate builds through root, so root must be set before the template first
            /// creates a cell.
            /// </summary>
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            internal object LoadDataTemplate() => root.LoadCells().CreateContent();
        }

        private sealed class InProgressDataTemplate
        {
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            /// <summary>
            /// Returns the page's cell itself, whereas the Fresh, Evaluation, EvaluationProgress
            /// and tab loaders call CreateContent on a template for each item.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateExamListItemCell();
        }

        private sealed class EvaluationDataTemplate
        {
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            internal object LoadDataTemplate() => root.CreateAssessmentTemplate().CreateContent();
        }

        private sealed class EvaluationProgressDataTemplate
        {
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            internal object LoadDataTemplate() => root.CreatePerformanceItemTemplate().CreateContent();
        }

        private sealed class CompletedDataTemplate
        {
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            internal object LoadDataTemplate() => root.CreatePerformanceItemCell();
        }

        private sealed class TabDataTemplate
        {
            internal object[] parentValues;
            internal PerformanceEnhancementPage root;
            internal object LoadDataTemplate() => root.CreateTabHeaderTemplate().CreateContent();
        }

        /// <summary>
        /// The selector takes all five templates, so each must be created and wired first; Content
        /// is assigned last, once the tree is complete.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            var inverseValueConverter = new InverseValueConverter();
            Resources = resources;
            resources.Add("StringToColorConverter", new StringToColorConverter());
            resources.Add("InverseValueConverter", inverseValueConverter);

            var lblStyle = new Style(typeof(Label));
            lblStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            lblStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            lblStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            lblStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 22d });
            resources.Add("lblStyle", lblStyle);

            var freshLoader = new FreshDataTemplate();
            var freshTemplate = new DataTemplate(freshLoader.LoadDataTemplate);
            freshLoader.parentValues = new object[] { freshTemplate, resources, this };
            freshLoader.root = this;
            resources.Add("FreshTemplate", freshTemplate);

            var inProgressLoader = new InProgressDataTemplate();
            var inProgressTemplate = new DataTemplate(inProgressLoader.LoadDataTemplate);
            inProgressLoader.parentValues = new object[] { inProgressTemplate, resources, this };
            inProgressLoader.root = this;
            resources.Add("InProgressTemplate", inProgressTemplate);

            var evaluationLoader = new EvaluationDataTemplate();
            var evaluationTemplate = new DataTemplate(evaluationLoader.LoadDataTemplate);
            evaluationLoader.parentValues = new object[] { evaluationTemplate, resources, this };
            evaluationLoader.root = this;
            resources.Add("EvaluationTemplate", evaluationTemplate);

            var evaluationProgressLoader = new EvaluationProgressDataTemplate();
            var evaluationProgressTemplate = new DataTemplate(evaluationProgressLoader.LoadDataTemplate);
            evaluationProgressLoader.parentValues = new object[] { evaluationProgressTemplate, resources, this };
            evaluationProgressLoader.root = this;
            resources.Add("EvaluationProgressTemplate", evaluationProgressTemplate);

            var completedLoader = new CompletedDataTemplate();
            var completedTemplate = new DataTemplate(completedLoader.LoadDataTemplate);
            completedLoader.parentValues = new object[] { completedTemplate, resources, this };
            completedLoader.root = this;
            resources.Add("CompletedTemplate", completedTemplate);

            var assessmentListingDataSelector = new AssessmentListingDataSelector
            {
                CompletedTemplate = completedTemplate,
                EvaluationProgressTemplate = evaluationProgressTemplate,
                EvaluationTemplate = evaluationTemplate,
                FreshTemplate = freshTemplate,
                InProgressTemplate = inProgressTemplate
            };
            resources.Add("AssessmentListingDataSelector", assessmentListingDataSelector);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = (Color)Application.Current.Resources["SubPageBackgroundColor"];
            NavigationPage.SetHasBackButton(this, false);

            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var navigationTitle = new NavigationTitleView { HorizontalOptions = LayoutOptions.StartAndExpand };
            navigationTitle.SetBinding(NavigationTitleView.TitleProperty, "PerformanceEnhancement");
            titleView.Children.Add(navigationTitle);
            var backImage = new Image
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_backarrow",
                WidthRequest = 25
            };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            backImage.GestureRecognizers.Add(backTap);
            titleView.Children.Add(backImage);
            NavigationPage.SetTitleView(this, titleView);

            var rootGrid = new Grid();
            var rootFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var recordGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            recordGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowRecord");

            var indicatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var activityIndicator = new ActivityIndicator { AutomationId = "aid_exmlst_act" };
            AutomationProperties.SetHelpText(activityIndicator, "aid_exmlst_act");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            activityIndicator.Color = (Color)Application.Current.Resources["ActivityIndicatorColor"];
            indicatorGrid.Children.Add(activityIndicator);
            recordGrid.Children.Add(indicatorGrid);

            var layoutRoot = new StackLayout();
            layoutRoot.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);

            Tab = new Grid
            {
                Margin = new Thickness(15, 10, 15, 0),
                ColumnSpacing = 10
            };
            Tab.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            col1 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            Tab.ColumnDefinitions.Add(col1);
            col2 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            Tab.ColumnDefinitions.Add(col2);

            var myEnhancementFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            myEnhancementFrame.SetBinding(VisualElement.IsVisibleProperty, "MyEnhancementTabVisible", BindingMode.TwoWay);
            myEnhancementFrame.SetBinding(Grid.ColumnProperty, "MyEnhancementColumn", BindingMode.TwoWay);
            Grid.SetRow(myEnhancementFrame, 0);
            var myEnhancementGrid = new Grid();
            var myEnhancementTap = new TapGestureRecognizer();
            myEnhancementTap.Tapped += MyEnhancementTapped;
            myEnhancementGrid.GestureRecognizers.Add(myEnhancementTap);
            exam_gradient = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(exam_gradient, 0);
            exam_gradient.SetValue(GradientBackground.HorizontalProperty, true);
            exam_gradient.SetValue(GradientBackground.xRadiusProperty, 10f);
            exam_gradient.SetValue(GradientBackground.yRadiusProperty, 10f);
            myEnhancementGrid.Children.Add(exam_gradient);
            var myEnhancementStack = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(myEnhancementStack, 0);
            Assement_label = new Label { AutomationId = "aid_exmlst_asmt_label" };
            Grid.SetColumn(Assement_label, 0);
            AutomationProperties.SetHelpText(Assement_label, "aid_exmlst_asmt_label");
            Assement_label.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"];
            Assement_label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            Assement_label.Style = lblStyle;
            Assement_label.SetBinding(Label.TextProperty, "MyEnhancement");
            Assement_label.TextColor = Color.FromHex("#FFFFFF");
            myEnhancementStack.Children.Add(Assement_label);
            myEnhancementGrid.Children.Add(myEnhancementStack);
            myEnhancementFrame.Content = myEnhancementGrid;
            Tab.Children.Add(myEnhancementFrame);

            var teamEnhancementFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            teamEnhancementFrame.SetBinding(VisualElement.IsVisibleProperty, "TeamEnhancementTabVisible", BindingMode.TwoWay);
            teamEnhancementFrame.SetBinding(Grid.ColumnProperty, "TeamEnhancementColumn", BindingMode.TwoWay);
            Grid.SetRow(teamEnhancementFrame, 0);
            var teamEnhancementGrid = new Grid();
            var teamEnhancementTap = new TapGestureRecognizer();
            teamEnhancementTap.Tapped += TeamEnhancementTapped;
            teamEnhancementGrid.GestureRecognizers.Add(teamEnhancementTap);
            evaluation_gradient = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(evaluation_gradient, 0);
            evaluation_gradient.SetValue(GradientBackground.HorizontalProperty, true);
            evaluation_gradient.SetValue(GradientBackground.xRadiusProperty, 10f);
            evaluation_gradient.SetValue(GradientBackground.yRadiusProperty, 10f);
            teamEnhancementGrid.Children.Add(evaluation_gradient);
            var teamEnhancementStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(teamEnhancementStack, 0);
            TeamEvaluation_label = new Label { AutomationId = "aid_exmlst_tmeve_label" };
            Grid.SetColumn(TeamEvaluation_label, 1);
            AutomationProperties.SetHelpText(TeamEvaluation_label, "aid_exmlst_tmeve_label");
            TeamEvaluation_label.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"];
            TeamEvaluation_label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            TeamEvaluation_label.Style = lblStyle;
            TeamEvaluation_label.SetBinding(Label.TextProperty, "TeamEnhancement");
            TeamEvaluation_label.TextColor = Color.FromHex("#FFFFFF");
            teamEnhancementStack.Children.Add(TeamEvaluation_label);
            teamEnhancementGrid.Children.Add(teamEnhancementStack);
            teamEnhancementFrame.Content = teamEnhancementGrid;
            Tab.Children.Add(teamEnhancementFrame);
            layoutRoot.Children.Add(Tab);

            TabListing = new DynamicStackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                ClassId = "bft",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            TabListing.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10, 0, 10, 0));
            TabListing.SetBinding(VisualElement.IsVisibleProperty, "IsTabVisible");
            TabListing.ItemTapped += TabListing_ItemTapped;
            TabListing.SetBinding(DynamicStackLayout.ItemsSourceProperty, "Tabs");
            TabListing.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            TabListing.SetValue(StackLayout.SpacingProperty, 0d);
            var tabLoader = new TabDataTemplate();
            var tabTemplate = new DataTemplate(tabLoader.LoadDataTemplate);
            tabLoader.parentValues = new object[] { tabTemplate, TabListing, layoutRoot, recordGrid, contentGrid, rootFrame, rootGrid, this };
            tabLoader.root = this;
            TabListing.SetValue(DynamicStackLayout.ItemTemplateProperty, tabTemplate);
            layoutRoot.Children.Add(TabListing);

            list = new StackLayout
            {
                Margin = new Thickness(15, 5, 15, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var assessmentList = new ListView
            {
                AutomationId = "aid_exmlst_isrec_lstview",
                HasUnevenRows = true,
                ItemTemplate = assessmentListingDataSelector,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(assessmentList, "aid_exmlst_isrec_lstview");
            assessmentList.SetBinding(VisualElement.IsVisibleProperty, "IsRecordVisible");
            assessmentList.ItemTapped += ListItemTapped;
            assessmentList.SetBinding(ListView.ItemsSourceProperty, "AssessmentScheduleListBind", BindingMode.TwoWay);
            list.Children.Add(assessmentList);
            layoutRoot.Children.Add(list);

            var listEmptyGrid = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            listEmptyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRecordVisible", converter: inverseValueConverter));
            var listEmptyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var listEmptyImage = new Image
            {
                AutomationId = "aid_exmlst_norec_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(listEmptyImage, "aid_exmlst_norec_image");
            listEmptyStack.Children.Add(listEmptyImage);
            var listEmptyLabel = new Label
            {
                AutomationId = "aid_exmlst_norec_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(listEmptyLabel, "aid_exmlst_norec_label");
            listEmptyLabel.SetBinding(Label.TextProperty, "NoRecordsFound");
            listEmptyStack.Children.Add(listEmptyLabel);
            listEmptyGrid.Children.Add(listEmptyStack);
            layoutRoot.Children.Add(listEmptyGrid);
            recordGrid.Children.Add(layoutRoot);

            var examStartedGrid = new Grid
            {
                AutomationId = "aid_exmlst_exmst_grid",
                BackgroundColor = Color.FromHex("#408D7B"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(examStartedGrid, "aid_exmlst_exmst_grid");
            examStartedGrid.SetBinding(VisualElement.IsVisibleProperty, "IsExamStarted", BindingMode.TwoWay);
            var languageFrame = new Frame
            {
                Margin = new Thickness(20),
                Padding = new Thickness(20),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HasShadow = true,
                VerticalOptions = LayoutOptions.Center
            };
            var languageStack = new StackLayout { Spacing = 20 };
            var chooseLanguageLabel = new Label
            {
                AutomationId = "aid_exmlst_cholan_label",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromHex("#8D8E93")
            };
            AutomationProperties.SetHelpText(chooseLanguageLabel, "aid_exmlst_cholan_label");
            chooseLanguageLabel.SetBinding(Label.TextProperty, "ChooseLanguage");
            languageStack.Children.Add(chooseLanguageLabel);

            languagepicker = new FreshMVVMPicker
            {
                Margin = new Thickness(10),
                AutomationId = "aid_exmlst_lanpk_fmvmmpk",
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            languagepicker.SetBinding(Picker.TitleProperty, "ChooseLanguage");
            AutomationProperties.SetHelpText(languagepicker, "aid_exmlst_lanpk_fmvmmpk");
            languagepicker.SetValue(FreshMVVMPicker.CustomBackgroundColorProperty, "#88898E");
            languagepicker.SetValue(FreshMVVMPicker.CustomTextColorProperty, "#ffffff");
            languagepicker.SetBinding(Picker.ItemsSourceProperty, "LanguageBind", BindingMode.TwoWay);
            languagepicker.SetBinding(FreshMVVMPicker.NegativeTextProperty, "CancelText");
            languagepicker.SetBinding(FreshMVVMPicker.PositiveTextProperty, "OkText");
            languagepicker.SetBinding(Picker.SelectedIndexProperty, "LanguageSelectedIndex", BindingMode.TwoWay);
            languageStack.Children.Add(languagepicker);

            var startAssessmentButton = new Button
            {
                AutomationId = "aid_exmlst_stasmt_btn",
                BackgroundColor = Color.FromHex("#C1CD23"),
                BorderRadius = 5,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(startAssessmentButton, "aid_exmlst_stasmt_btn");
            startAssessmentButton.SetBinding(Button.CommandProperty, "StartAssessmentCommand");
            startAssessmentButton.SetBinding(Button.TextProperty, "Start_Assessment");
            languageStack.Children.Add(startAssessmentButton);
            languageFrame.Content = languageStack;
            examStartedGrid.Children.Add(languageFrame);
            recordGrid.Children.Add(examStartedGrid);
            contentGrid.Children.Add(recordGrid);

            var noRecordGrid = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowRecord", converter: inverseValueConverter));
            var noRecordStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var noRecordImage = new Image
            {
                AutomationId = "aid_exmlst_norec_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordImage, "aid_exmlst_norec_image");
            noRecordStack.Children.Add(noRecordImage);
            var noRecordLabel = new Label
            {
                AutomationId = "aid_exmlst_norec_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordLabel, "aid_exmlst_norec_label");
            noRecordLabel.SetBinding(Label.TextProperty, "NoRecordsFound");
            noRecordStack.Children.Add(noRecordLabel);
            noRecordGrid.Children.Add(noRecordStack);
            contentGrid.Children.Add(noRecordGrid);

            rootFrame.Content = contentGrid;
            rootGrid.Children.Add(rootFrame);
            Content = rootGrid;
        }
    }
}
