/*
 * Builds the result detail page in code. It sets up a title bar whose back image runs BackCommand,
 * a loading spinner bound to ActIndRunning, and a gradient header with the test name, date,
 * percentage, marks and feedback. Two section lists share the SectionWiseMark source, and
 * IsSectionQualificationRequired (direct or inverted) decides which one shows.
 */
using System;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class MyResultDetailPage : ContentPage
    {
        private Grid grid_LayoutRootLoading;
        private ActivityIndicator ActIndicator_Loading;
        private GradientBackground Active_label;
        private Label Lbl_TestName;
        private Label Lbl_TestDate;
        private StackLayout Sktl_marks;
        private ListView lstView;

        // The item templates the view below names: each hands over the cell of the page's builder.
        private sealed class SectionMarkTemplate
        {
            internal MyResultDetailPage root;
            internal object LoadDataTemplate() => root.CreateSectionResultCell();
        }

        private sealed class QualifiedSectionMarkTemplate
        {
            internal MyResultDetailPage root;
            /// <summary>
            /// Each cell of the qualified list comes from SectionCellTemplate, which gets the page
            /// both as root and as its only parent value.
            /// </summary>
            internal object LoadDataTemplate() => new SectionCellTemplate { parentValues = new object[] { root }, root = root }.LoadDataTemplate();
        }

        private sealed partial class SectionCellTemplate
        {
            internal object[] parentValues;
            internal MyResultDetailPage root;
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("InverseValueConverter", new InverseValueConverter());
            Resources.Add("StringToColorConverter", new StringToColorConverter());
            var lblStyle = new Style(typeof(Label));
            lblStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            lblStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            lblStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Resources.Add("lblStyle", lblStyle);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasBackButton(this, false);

            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var navigationTitle = new NavigationTitleView();
            navigationTitle.SetValue(NavigationTitleView.TitleProperty, "Result Details");
            navigationTitle.HorizontalOptions = LayoutOptions.StartAndExpand;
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
            var contentGrid = new Grid { Margin = new Thickness(0, 10, 0, 0) };

            grid_LayoutRootLoading = new Grid
            {
                AutomationId = "aid_myresdt_layrtld_grid",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(grid_LayoutRootLoading, "aid_myresdt_layrtld_grid");
            ActIndicator_Loading = new ActivityIndicator
            {
                AutomationId = "aid_myresdt_act",
                Color = Color.Black
            };
            AutomationProperties.SetHelpText(ActIndicator_Loading, "aid_myresdt_act");
            ActIndicator_Loading.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            grid_LayoutRootLoading.Children.Add(ActIndicator_Loading);
            contentGrid.Children.Add(grid_LayoutRootLoading);

            var layoutRoot = new Grid
            {
                Margin = new Thickness(20, 20, 20, 0),
                AutomationId = "aid_myresdt_layrt_grid",
                RowSpacing = 0
            };
            AutomationProperties.SetHelpText(layoutRoot, "aid_myresdt_layrt_grid");
            layoutRoot.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            layoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);

            Active_label = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Active_label, 0);
            Active_label.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#FD585E"));
            Active_label.SetValue(GradientBackground.HorizontalProperty, false);
            Active_label.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#F856A0"));
            Active_label.SetValue(GradientBackground.xRadiusProperty, 20f);
            Active_label.SetValue(GradientBackground.yRadiusProperty, 20f);
            headerGrid.Children.Add(Active_label);

            var headerContent = new Grid { Padding = new Thickness(25, 0, 10, 10) };
            headerContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            headerContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            var testInfo = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(testInfo, 0);
            Grid.SetColumn(testInfo, 0);
            Lbl_TestName = new Label
            {
                AutomationId = "aid_myresdt_asmtname_label",
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(Lbl_TestName, "aid_myresdt_asmtname_label");
            Lbl_TestName.SetBinding(Label.TextProperty, "AssessmentName", BindingMode.TwoWay);
            testInfo.Children.Add(Lbl_TestName);
            Lbl_TestDate = new Label
            {
                AutomationId = "aid_myresdt_asmtdt_label",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(Lbl_TestDate, "aid_myresdt_asmtdt_label");
            Lbl_TestDate.SetBinding(Label.TextProperty, "AssessmentDate", BindingMode.TwoWay);
            testInfo.Children.Add(Lbl_TestDate);
            headerContent.Children.Add(testInfo);

            var feedbackFrame = new Frame
            {
                Margin = new Thickness(0, 0, 20, 5),
                Padding = new Thickness(5),
                AutomationId = "aid_myresdt_fdbk_stk",
                BackgroundColor = Color.IndianRed,
                HasShadow = true
            };
            Grid.SetRow(feedbackFrame, 1);
            Grid.SetColumn(feedbackFrame, 0);
            AutomationProperties.SetHelpText(feedbackFrame, "aid_myresdt_fdbk_stk");
            feedbackFrame.SetBinding(VisualElement.IsVisibleProperty, "IsFeedback");
            var feedbackTap = new TapGestureRecognizer();
            feedbackTap.Tapped += LevelFeedbackClicked;
            feedbackFrame.GestureRecognizers.Add(feedbackTap);
            var feedbackLabel = new Label
            {
                AutomationId = "aid_myresdt_fdbk_label",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(feedbackLabel, "aid_myresdt_fdbk_label");
            feedbackLabel.SetBinding(Label.TextProperty, "FeedbackLbl");
            feedbackFrame.Content = feedbackLabel;
            headerContent.Children.Add(feedbackFrame);

            var percentageStack = new StackLayout();
            Grid.SetRow(percentageStack, 0);
            Grid.SetColumn(percentageStack, 1);
            var percentageOuterFrame = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                CornerRadius = 35,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 70
            };
            Grid.SetRow(percentageOuterFrame, 0);
            Grid.SetColumn(percentageOuterFrame, 0);
            var percentageInnerFrame = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#F6AC43"),
                CornerRadius = 35,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 70
            };
            var percentageLabel = new Label
            {
                AutomationId = "aid_myrp_perct_label2",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(percentageLabel, "aid_myrp_perct_label2");
            percentageLabel.SetBinding(Label.TextProperty, "ScoredPercentage");
            percentageInnerFrame.Content = percentageLabel;
            percentageOuterFrame.Content = percentageInnerFrame;
            percentageStack.Children.Add(percentageOuterFrame);
            headerContent.Children.Add(percentageStack);

            Sktl_marks = new StackLayout
            {
                Margin = new Thickness(35, 0, 35, 0),
                Padding = new Thickness(0, 1, 0, 0),
                AutomationId = "aid_myresdt_shmrk_stk",
                BackgroundColor = Color.FromHex("#FFEFF0"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRow(Sktl_marks, 1);
            Grid.SetColumn(Sktl_marks, 1);
            AutomationProperties.SetHelpText(Sktl_marks, "aid_myresdt_shmrk_stk");
            Sktl_marks.SetBinding(VisualElement.IsVisibleProperty, "IsShowMarks");
            var marksLabel = new Label
            {
                AutomationId = "aid_myresdt_shmrk_label",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.IndianRed,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            AutomationProperties.SetHelpText(marksLabel, "aid_myresdt_shmrk_label");
            marksLabel.SetBinding(Label.TextProperty, "ScoredMarks");
            Sktl_marks.Children.Add(marksLabel);
            headerContent.Children.Add(Sktl_marks);

            headerGrid.Children.Add(headerContent);
            layoutRoot.Children.Add(headerGrid);

            var sectionGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(sectionGrid, 1);
            sectionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSectionQualificationRequired", converter: (IValueConverter)Resources["InverseValueConverter"]));
            lstView = new ListView
            {
                AutomationId = "aid_myresdt_secwsmk_lstview",
                HasUnevenRows = true,
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(lstView, "aid_myresdt_secwsmk_lstview");
            lstView.ItemSelected += lstView_ItemSelected;
            lstView.SetBinding(ListView.ItemsSourceProperty, "SectionWiseMark", BindingMode.TwoWay);
            lstView.ItemTemplate = new DataTemplate(new SectionMarkTemplate { root = this }.LoadDataTemplate);
            sectionGrid.Children.Add(lstView);
            layoutRoot.Children.Add(sectionGrid);

            var qualifiedSectionStack = new StackLayout
            {
                Padding = new Thickness(10),
                AutomationId = "aid_myresdt_secqufreq_stk",
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(qualifiedSectionStack, 1);
            AutomationProperties.SetHelpText(qualifiedSectionStack, "aid_myresdt_secqufreq_stk");
            qualifiedSectionStack.SetBinding(VisualElement.IsVisibleProperty, "IsSectionQualificationRequired");
            var qualifiedSectionList = new ListView
            {
                AutomationId = "aid_myresdt_secwsmrk_lstview",
                HasUnevenRows = true,
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(qualifiedSectionList, "aid_myresdt_secwsmrk_lstview");
            qualifiedSectionList.ItemSelected += lstView_ItemSelected;
            qualifiedSectionList.SetBinding(ListView.ItemsSourceProperty, "SectionWiseMark", BindingMode.TwoWay);
            qualifiedSectionList.ItemTemplate = new DataTemplate(new QualifiedSectionMarkTemplate { root = this }.LoadDataTemplate);
            qualifiedSectionStack.Children.Add(qualifiedSectionList);
            layoutRoot.Children.Add(qualifiedSectionStack);

            contentGrid.Children.Add(layoutRoot);
            rootFrame.Content = contentGrid;
            rootGrid.Children.Add(rootFrame);
            Content = rootGrid;
        }
    }
}
