/*
 * Builds the reports page in code: a profile header, a bound tab strip, and search entries and
 * lists driven by visibility bindings.
 */
namespace GALTETRO
{
	using System.CodeDom.Compiler;
	using System.Runtime.CompilerServices;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
    using ImageCircle.Forms.Plugin.Abstractions;
    using Plugin.CrossPlatformTintedImage.Abstractions;

    public partial class ReportsPage : ContentPage
	{
        private DynamicStackLayout TabListing;

        /// <summary>
        /// Results and evaluations entries and lists share rows 2 and 3, so their visibility
        /// bindings decide which set shows.
        /// </summary>
        private void InitializeComponent()
        {
            var inverseValueConverter = new InverseValueConverter();
            var freshTemplate = CreateReportTemplate();
            var inProgressTemplate = LoadDataTemplate;
            var completeTemplate = ReportItemTemplate;
            var reportsListingDataSelector = new ReportsListingDataSelector
            {
                CompleteTemplate = completeTemplate,
                FreshTemplate = freshTemplate,
                InProgressTemplate = inProgressTemplate
            };

            Resources = new ResourceDictionary();
            Resources.Add("InverseValueConverter", inverseValueConverter);
            Resources.Add("FreshTemplate", freshTemplate);
            Resources.Add("InProgressTemplate", inProgressTemplate);
            Resources.Add("CompleteTemplate", completeTemplate);
            Resources.Add("ReportsListingDataSelector", reportsListingDataSelector);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = (Color)Application.Current.Resources["SubPageBackgroundColor"];
            NavigationPage.SetHasBackButton(this, false);

            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var titleView = new NavigationTitleView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            titleView.SetBinding(NavigationTitleView.TitleProperty, "PageTitle");
            titleLayout.Children.Add(titleView);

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
            titleLayout.Children.Add(backImage);
            NavigationPage.SetTitleView(this, titleLayout);

            var rootGrid = new Grid();
            var rootFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            var frameGrid = new Grid();

            var indicatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var activityIndicator = new ActivityIndicator
            {
                AutomationId = "aid_repts_act",
                Color = (Color)Application.Current.Resources["ActivityIndicatorColor"]
            };
            AutomationProperties.SetHelpText(activityIndicator, "aid_repts_act");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            indicatorGrid.Children.Add(activityIndicator);
            frameGrid.Children.Add(indicatorGrid);

            var layoutRoot = new StackLayout
            {
                Margin = new Thickness(10, 20, 10, 0)
            };
            layoutRoot.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);

            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 3);

            var profileGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center
            };
            profileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var nameGrid = new Grid();
            Grid.SetRow(nameGrid, 0);
            Grid.SetColumn(nameGrid, 1);

            var gradientBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            gradientBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F858A2"));
            gradientBackground.SetValue(GradientBackground.HorizontalProperty, false);
            gradientBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FC5758"));
            gradientBackground.SetValue(GradientBackground.xRadiusProperty, 35f);
            gradientBackground.SetValue(GradientBackground.yRadiusProperty, 35f);
            nameGrid.Children.Add(gradientBackground);

            var nameFrame = new Frame
            {
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(20),
                BackgroundColor = Color.Transparent,
                HasShadow = true
            };
            var nameLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var userNameLabel = new Label
            {
                AutomationId = "aid_repts_username_label",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.White
            };
            AutomationProperties.SetHelpText(userNameLabel, "aid_repts_username_label");
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            nameLayout.Children.Add(userNameLabel);
            nameFrame.Content = nameLayout;
            nameGrid.Children.Add(nameFrame);
            profileGrid.Children.Add(nameGrid);

            var pictureLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 0, -25, 0),
                VerticalOptions = LayoutOptions.Center
            };
            var personImage = new Image
            {
                Aspect = Aspect.AspectFit,
                AutomationId = "aid_repts_person_image",
                HeightRequest = 55,
                Source = "ic_profile.png",
                WidthRequest = 55
            };
            AutomationProperties.SetHelpText(personImage, "aid_repts_person_image");
            personImage.SetBinding(VisualElement.OpacityProperty, "ImageOpacity");
            pictureLayout.Children.Add(personImage);

            var profileImage = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                AutomationId = "aid_repts_profile_cimage",
                HeightRequest = 55,
                WidthRequest = 55
            };
            AutomationProperties.SetHelpText(profileImage, "aid_repts_profile_cimage");
            profileImage.SetBinding(Image.SourceProperty, "ProfileImageSource", BindingMode.TwoWay);
            pictureLayout.Children.Add(profileImage);
            profileGrid.Children.Add(pictureLayout);

            headerGrid.Children.Add(profileGrid);
            contentGrid.Children.Add(headerGrid);

            TabListing = new DynamicStackLayout();
            TabListing.StyleId = "TabListing";
            Grid.SetRow(TabListing, 1);
            Grid.SetColumn(TabListing, 0);
            Grid.SetColumnSpan(TabListing, 3);
            TabListing.SetValue(View.MarginProperty, new Thickness(5, 0, 0, 0));
            TabListing.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10, 0, 10, 0));
            TabListing.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            TabListing.SetValue(Element.ClassIdProperty, "bft");
            TabListing.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            TabListing.ItemTapped += TabListing_ItemTapped;
            TabListing.SetBinding(DynamicStackLayout.ItemsSourceProperty, "Tabs");
            TabListing.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            TabListing.SetValue(StackLayout.SpacingProperty, 0d);
            TabListing.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            TabListing.SetValue(DynamicStackLayout.ItemTemplateProperty, CreateTabHeaderTemplate());
            contentGrid.Children.Add(TabListing);

            var resultsSearchEntry = new CustomEntry
            {
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = "aid_everes_searchbar_entry",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(resultsSearchEntry, 2);
            Grid.SetColumn(resultsSearchEntry, 0);
            Grid.SetColumnSpan(resultsSearchEntry, 3);
            AutomationProperties.SetHelpText(resultsSearchEntry, "aid_everes_searchbar_entry");
            resultsSearchEntry.SetValue(CustomEntry.CornerRadiusProperty, 20d);
            resultsSearchEntry.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            resultsSearchEntry.SetBinding(VisualElement.IsVisibleProperty, "IsResultsVisible");
            resultsSearchEntry.SetBinding(Entry.PlaceholderProperty, "Common_Search_Assessment");
            resultsSearchEntry.SetBinding(Entry.TextProperty, "SearchText");
            contentGrid.Children.Add(resultsSearchEntry);

            var evaluationsSearchEntry = new CustomEntry
            {
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = "aid_everes_searchbar_entry",
                FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(evaluationsSearchEntry, 2);
            Grid.SetColumn(evaluationsSearchEntry, 0);
            Grid.SetColumnSpan(evaluationsSearchEntry, 3);
            AutomationProperties.SetHelpText(evaluationsSearchEntry, "aid_everes_searchbar_entry");
            evaluationsSearchEntry.SetValue(CustomEntry.CornerRadiusProperty, 20d);
            evaluationsSearchEntry.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            evaluationsSearchEntry.SetBinding(VisualElement.IsVisibleProperty, "IsEvaluationsVisible");
            evaluationsSearchEntry.SetBinding(Entry.PlaceholderProperty, "Common_Search_Assessment");
            evaluationsSearchEntry.SetBinding(Entry.TextProperty, "SearchTextEval");
            contentGrid.Children.Add(evaluationsSearchEntry);

            var resultsListView = new ListView
            {
                Margin = new Thickness(5, -5, 5, 0),
                AutomationId = "aid_repts_myreslt_lstview",
                HasUnevenRows = true,
                ItemTemplate = reportsListingDataSelector,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(resultsListView, 3);
            Grid.SetColumn(resultsListView, 0);
            Grid.SetColumnSpan(resultsListView, 3);
            AutomationProperties.SetHelpText(resultsListView, "aid_repts_myreslt_lstview");
            resultsListView.SetBinding(VisualElement.IsVisibleProperty, "IsResultsVisible");
            resultsListView.ItemTapped += ListItemTapped;
            resultsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "MyResultsBind");
            contentGrid.Children.Add(resultsListView);

            var evaluationsListView = new ListView
            {
                Margin = new Thickness(5, 5, 5, 0),
                AutomationId = "aid_repts_eveltn_lstview",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(LoadReportTemplate)
            };
            Grid.SetRow(evaluationsListView, 3);
            Grid.SetColumn(evaluationsListView, 0);
            Grid.SetColumnSpan(evaluationsListView, 3);
            AutomationProperties.SetHelpText(evaluationsListView, "aid_repts_eveltn_lstview");
            evaluationsListView.SetBinding(VisualElement.IsVisibleProperty, "IsEvaluationsVisible");
            evaluationsListView.ItemTapped += EvalutionListItemTapped;
            evaluationsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Evaluations");
            contentGrid.Children.Add(evaluationsListView);

            var noRecordsGrid = new Grid
            {
                Margin = new Thickness(10),
                AutomationId = "aid_repts_isrec_grid",
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noRecordsGrid, 3);
            Grid.SetColumn(noRecordsGrid, 0);
            Grid.SetColumnSpan(noRecordsGrid, 3);
            AutomationProperties.SetHelpText(noRecordsGrid, "aid_repts_isrec_grid");
            noRecordsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRecordVisible", converter: inverseValueConverter));

            var noRecordsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var noRecordsImage = new Image
            {
                AutomationId = "aid_repts_norec_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordsImage, "aid_repts_norec_image");
            noRecordsLayout.Children.Add(noRecordsImage);

            var noRecordsLabel = new Label
            {
                AutomationId = "aid_repts_norec_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordsLabel, "aid_repts_norec_label");
            noRecordsLabel.SetBinding(Label.TextProperty, "NoRecordsFound");
            noRecordsLayout.Children.Add(noRecordsLabel);
            noRecordsGrid.Children.Add(noRecordsLayout);
            contentGrid.Children.Add(noRecordsGrid);

            layoutRoot.Children.Add(contentGrid);
            frameGrid.Children.Add(layoutRoot);
            rootFrame.Content = frameGrid;
            rootGrid.Children.Add(rootFrame);
            Content = rootGrid;
        }
	}
}
