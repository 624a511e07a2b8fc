/*
 * Builds the results page's whole view tree in code: a title bar with a back arrow, two
 * supervisor-only tabs, a search entry, a tab strip, empty-state panels, two lists and a loading
 * spinner, each bound by name to the binding context. List and tab cells come from loader objects
 * that call back into the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GALTETRO {
    
    
    public partial class EvaluationResultsPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Resources is replaced by a new dictionary holding only the converter and lblStyle, so
        /// lookups of other keys, such as NormalFont, fall through to the application's resources.
        /// </summary>
        private void InitializeComponent() {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void Register(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 22d });

            Resources = new ResourceDictionary();
            Resources.Add("InverseValueConverter", new InverseValueConverter());
            Resources.Add("lblStyle", labelStyle);

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            NavigationPage.SetHasBackButton(this, false);

            var pageTitle = new NavigationTitleView();
            pageTitle.SetBinding(NavigationTitleView.TitleProperty, new Binding("PageTitle"));
            pageTitle.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);

            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BackCommand"));
            var backImage = new Image
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_backarrow",
                WidthRequest = 25
            };
            backImage.GestureRecognizers.Add(backTap);

            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleView.Children.Add(pageTitle);
            titleView.Children.Add(backImage);
            NavigationPage.SetTitleView(this, titleView);

            var tabBorderColor = Color.FromRgb(233, 233, 233);

            // My results tab
            var activeBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            activeBackground.SetValue(Grid.RowProperty, 0);
            activeBackground.SetValue(GradientBackground.HorizontalProperty, false);
            activeBackground.SetValue(GradientBackground.xRadiusProperty, 10f);
            activeBackground.SetValue(GradientBackground.yRadiusProperty, 10f);

            var activeText = new Label { AutomationId = "aid_everes_myresult_label" };
            AutomationProperties.SetHelpText(activeText, "aid_everes_myresult_label");
            activeText.FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont");
            activeText.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            activeText.Style = (Style)FindStaticResource("lblStyle");
            activeText.SetBinding(Label.TextProperty, new Binding("MyResult"));

            var activeTextStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(activeTextStack, 0);
            activeTextStack.Children.Add(activeText);

            var activeTap = new TapGestureRecognizer();
            activeTap.Tapped += ActivatedTapped;
            var activeGrid = new Grid();
            activeGrid.GestureRecognizers.Add(activeTap);
            activeGrid.Children.Add(activeBackground);
            activeGrid.Children.Add(activeTextStack);

            var activeTab = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = tabBorderColor,
                HasShadow = true,
                Content = activeGrid
            };
            activeTab.SetBinding(IsVisibleProperty, new Binding("MyResultsTabVisible", BindingMode.TwoWay));
            activeTab.SetBinding(Grid.ColumnProperty, new Binding("MyResultColumn", BindingMode.TwoWay));
            Grid.SetRow(activeTab, 0);

            // Team results tab
            var historyBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            historyBackground.SetValue(Grid.RowProperty, 0);
            historyBackground.SetValue(GradientBackground.HorizontalProperty, false);
            historyBackground.SetValue(GradientBackground.xRadiusProperty, 10f);
            historyBackground.SetValue(GradientBackground.yRadiusProperty, 10f);

            var historyText = new Label { AutomationId = "aid_everes_teamresults_label" };
            Grid.SetColumn(historyText, 1);
            AutomationProperties.SetHelpText(historyText, "aid_everes_teamresults_label");
            historyText.FontFamily = (string)(OnPlatform<string>)FindStaticResource("NormalFont");
            historyText.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            historyText.Style = (Style)FindStaticResource("lblStyle");
            historyText.SetBinding(Label.TextProperty, new Binding("TeamResults"));

            var historyTextStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(historyTextStack, 0);
            historyTextStack.Children.Add(historyText);

            var historyTap = new TapGestureRecognizer();
            historyTap.Tapped += HistoryTapped;
            var historyGrid = new Grid();
            historyGrid.GestureRecognizers.Add(historyTap);
            historyGrid.Children.Add(historyBackground);
            historyGrid.Children.Add(historyTextStack);

            var historyTab = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = tabBorderColor,
                HasShadow = true,
                Content = historyGrid
            };
            Grid.SetRow(historyTab, 0);
            historyTab.SetBinding(IsVisibleProperty, new Binding("TeamResultsTabVisible", BindingMode.TwoWay));
            historyTab.SetBinding(Grid.ColumnProperty, new Binding("TeamResultColumn", BindingMode.TwoWay));

            var tabGrid = new Grid
            {
                ColumnSpacing = 10,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            tabGrid.SetBinding(IsVisibleProperty, new Binding("IsSupervisor"));
            tabGrid.Children.Add(activeTab);
            tabGrid.Children.Add(historyTab);

            // Search
            var searchEntry = new CustomEntry
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "aid_everes_searchbar_entry",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(searchEntry, "aid_everes_searchbar_entry");
            searchEntry.SetValue(CustomEntry.CornerRadiusProperty, 10d);
            searchEntry.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            searchEntry.SetBinding(IsVisibleProperty, new Binding("IsSearchVisible"));
            searchEntry.SetBinding(Entry.PlaceholderProperty, new Binding("Common_Search_Assessment"));
            searchEntry.SetBinding(Entry.TextProperty, new Binding("SearchText"));

            // Result tabs
            var tabListing = new DynamicStackLayout
            {
                Padding = new Thickness(5, 5, 5, 2),
                BackgroundColor = Color.Transparent,
                ClassId = "bft",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            tabListing.SetBinding(IsVisibleProperty, new Binding("IsCompleteTabVisbile"));
            tabListing.ItemTapped += TabListing_ItemTapped;
            tabListing.SetBinding(DynamicStackLayout.ItemsSourceProperty, new Binding("Tabs"));
            tabListing.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            tabListing.SetValue(StackLayout.SpacingProperty, 0d);

            // Tag without records
            var tagNoRecordsImage = new Image
            {
                AutomationId = "aid_everes_icnorecords_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(tagNoRecordsImage, "aid_everes_icnorecords_image");

            var tagNoRecordsLabel = new Label
            {
                AutomationId = "aid_everes_tagnorecordsround_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(tagNoRecordsLabel, "aid_everes_tagnorecordsround_label");
            tagNoRecordsLabel.SetBinding(Label.TextProperty, new Binding("Tag_NoRecordsFound"));

            var tagNoRecordsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            tagNoRecordsStack.Children.Add(tagNoRecordsImage);
            tagNoRecordsStack.Children.Add(tagNoRecordsLabel);

            var tagNoRecordsGrid = new Grid
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            tagNoRecordsGrid.SetBinding(IsVisibleProperty, new Binding("IsNoRecordVisible"));
            tagNoRecordsGrid.Children.Add(tagNoRecordsStack);

            // My results list
            var myResultsList = new ListView
            {
                Margin = new Thickness(5, 0, 5, 0),
                AutomationId = "aid_everes_myresults_listview",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            AutomationProperties.SetHelpText(myResultsList, "aid_everes_myresults_listview");
            myResultsList.SetBinding(IsVisibleProperty, new Binding("IsMyResultsVisible"));
            myResultsList.ItemTapped += MyResultsListItemTapped;
            myResultsList.SetBinding(ListView.ItemsSourceProperty, new Binding("MyResultsBind"));

            var myResultsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            myResultsStack.SetBinding(IsVisibleProperty, new Binding("IsMyResultsVisible"));
            myResultsStack.Children.Add(myResultsList);

            // Team users list
            var teamUsersList = new ListView
            {
                AutomationId = "aid_everes_teamusers_listview",
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(teamUsersList, "aid_everes_teamusers_listview");
            teamUsersList.ItemTapped += TeamUsersListItemTapped;
            teamUsersList.SetBinding(ListView.ItemsSourceProperty, new Binding("TeamUsers", BindingMode.TwoWay));

            var teamUsersStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            teamUsersStack.SetBinding(IsVisibleProperty, new Binding("IsTeamResultsVisible"));
            teamUsersStack.Children.Add(teamUsersList);

            var contentStack = new StackLayout { Margin = new Thickness(15, 15, 15, 10) };
            contentStack.SetBinding(OpacityProperty, new Binding("LayoutRootOpacity", BindingMode.TwoWay));
            contentStack.SetBinding(IsVisibleProperty, new Binding("ShowRecord"));
            contentStack.Children.Add(tabGrid);
            contentStack.Children.Add(searchEntry);
            contentStack.Children.Add(tabListing);
            contentStack.Children.Add(tagNoRecordsGrid);
            contentStack.Children.Add(myResultsStack);
            contentStack.Children.Add(teamUsersStack);

            // Loading
            var loadingIndicator = new ActivityIndicator { AutomationId = "aid_everes_act" };
            AutomationProperties.SetHelpText(loadingIndicator, "aid_everes_act");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("ActIndRunning", BindingMode.TwoWay));
            loadingIndicator.SetBinding(IsVisibleProperty, new Binding("ActIndRunning", BindingMode.TwoWay));
            loadingIndicator.Color = (Color)FindStaticResource("ActivityIndicatorColor");

            var loadingGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            loadingGrid.Children.Add(loadingIndicator);

            // No records
            var noRecordsImage = new Image
            {
                AutomationId = "aid_exmlst_norec_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordsImage, "aid_exmlst_norec_image");

            var noRecordsLabel = new Label
            {
                AutomationId = "aid_exmlst_norec_label",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordsLabel, "aid_exmlst_norec_label");
            noRecordsLabel.SetBinding(Label.TextProperty, new Binding("NoRecordsFound"));

            var noRecordsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordsStack.Children.Add(noRecordsImage);
            noRecordsStack.Children.Add(noRecordsLabel);

            var noRecordsGrid = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordsGrid.SetBinding(IsVisibleProperty, new Binding("ShowRecord", converter: (IValueConverter)FindStaticResource("InverseValueConverter")));
            noRecordsGrid.Children.Add(noRecordsStack);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentStack);
            rootGrid.Children.Add(loadingGrid);
            rootGrid.Children.Add(noRecordsGrid);

            var rootFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = tabBorderColor,
                HasShadow = true,
                Content = rootGrid
            };

            var pageGrid = new Grid();
            pageGrid.Children.Add(rootFrame);

            // Item templates
            var tabTemplate = new DataTemplate();
            var tabTemplateLoader = new TabItemTemplateLoader
            {
                parentValues = new object[] { tabTemplate, tabListing, contentStack, rootGrid, rootFrame, pageGrid, this },
                root = this
            };
            ((IDataTemplate)tabTemplate).LoadTemplate = tabTemplateLoader.LoadDataTemplate;
            tabListing.SetValue(DynamicStackLayout.ItemTemplateProperty, tabTemplate);

            var myResultsTemplate = new DataTemplate();
            var myResultsTemplateLoader = new MyResultItemTemplateLoader
            {
                parentValues = new object[] { myResultsTemplate, myResultsList, myResultsStack, contentStack, rootGrid, rootFrame, pageGrid, this },
                root = this
            };
            ((IDataTemplate)myResultsTemplate).LoadTemplate = myResultsTemplateLoader.LoadDataTemplate;
            myResultsList.ItemTemplate = myResultsTemplate;

            var teamUsersTemplate = new DataTemplate();
            var teamUsersTemplateLoader = new TeamUserItemTemplateLoader
            {
                parentValues = new object[] { teamUsersTemplate, teamUsersList, teamUsersStack, contentStack, rootGrid, rootFrame, pageGrid, this },
                root = this
            };
            ((IDataTemplate)teamUsersTemplate).LoadTemplate = teamUsersTemplateLoader.LoadDataTemplate;
            teamUsersList.ItemTemplate = teamUsersTemplate;

            Register("Active_label", activeBackground);
            Register("txt_Activelabel", activeText);
            Register("History_label", historyBackground);
            Register("txt_Historylabel", historyText);
            Register("searchBar", searchEntry);
            Register("TabListing", tabListing);
            Register("grid_LayoutRootLoading", loadingGrid);
            Register("ActIndicator_Loading", loadingIndicator);

            this.Active_label = activeBackground;
            this.txt_Activelabel = activeText;
            this.History_label = historyBackground;
            this.txt_Historylabel = historyText;
            this.searchBar = searchEntry;
            this.TabListing = tabListing;
            this.grid_LayoutRootLoading = loadingGrid;
            this.ActIndicator_Loading = loadingIndicator;

            Content = pageGrid;
        }

        // The named elements of the view above.
        private GradientBackground Active_label;
        private Label txt_Activelabel;
        private GradientBackground History_label;
        private Label txt_Historylabel;
        private CustomEntry searchBar;
        private DynamicStackLayout TabListing;
        private Grid grid_LayoutRootLoading;
        private ActivityIndicator ActIndicator_Loading;

        // The item templates the view above names: each hands over the cell of the page's builder.
        private sealed class TabItemTemplateLoader
        {
            internal object[] parentValues;
            internal EvaluationResultsPage root;
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        private sealed class MyResultItemTemplateLoader
        {
            internal object[] parentValues;
            internal EvaluationResultsPage root;
            internal object LoadDataTemplate() => root.CreateResultCell();
        }

        private sealed class TeamUserItemTemplateLoader
        {
            internal object[] parentValues;
            internal EvaluationResultsPage root;
            internal object LoadDataTemplate() => root.TeamUserTemplate.CreateContent();
        }

        /// <summary>
        /// When both dictionaries hold the same key, the page's value wins.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
