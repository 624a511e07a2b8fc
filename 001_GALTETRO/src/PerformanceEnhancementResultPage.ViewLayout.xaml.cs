/*
 * Builds the page's view in code: a loading spinner, two tab frames that bindings show and place,
 * a search entry, two lists whose cells come from the page's own builders, and no-record
 * placeholders.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class PerformanceEnhancementResultPage : ContentPage
    {
        // The named elements of the view below.
        private Grid grid_LayoutRootLoading;
        private ActivityIndicator ActIndicator_Loading;
        private GradientBackground Active_label;
        private Label txt_Activelabel;
        private GradientBackground History_label;
        private Label txt_Historylabel;
        private CustomEntry searchBar;

        // The item templates the view below names: each hands over the cell of the page's builder.
        private sealed class MyResultsItemTemplate
        {
            internal PerformanceEnhancementResultPage root;
            /// <summary>
            /// Each new cell calls back into the page, so root must be set before the list builds
            /// rows.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateResultCell();
        }

        private sealed class TeamUsersItemTemplate
        {
            internal PerformanceEnhancementResultPage root;
            internal object LoadDataTemplate() => root.CreateUserTileCell();
        }

        /// <summary>
        /// Resources must hold InverseValueConverter before the no-record grid's binding reads it.
        /// </summary>
        private void InitializeComponent()
        {
            var normalFont = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"];
            var smallFont = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            var borderColor = Color.FromHex("#E9E9E9");

            // Page resources
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 22d });

            Resources = new ResourceDictionary();
            Resources.Add("InverseValueConverter", new InverseValueConverter());
            Resources.Add("lblStyle", labelStyle);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasBackButton(this, false);

            // Title view
            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var titleView = new NavigationTitleView { HorizontalOptions = LayoutOptions.StartAndExpand };
            titleView.SetBinding(NavigationTitleView.TitleProperty, "PerformanceEnhancementResults");
            titleLayout.Children.Add(titleView);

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

            // Loading indicator
            grid_LayoutRootLoading = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            ActIndicator_Loading = new ActivityIndicator { AutomationId = "aid_myrp_act" };
            AutomationProperties.SetHelpText(ActIndicator_Loading, "aid_myrp_act");
            ActIndicator_Loading.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.SetBinding(IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.Color = (Color)Application.Current.Resources["ActivityIndicatorColor"];
            grid_LayoutRootLoading.Children.Add(ActIndicator_Loading);

            // Records layout
            var recordsLayout = new StackLayout
            {
                Spacing = 10,
                Margin = new Thickness(10, 10, 10, 0)
            };
            recordsLayout.SetBinding(IsVisibleProperty, "ShowRecord");
            recordsLayout.SetBinding(OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);

            // Tabs
            var tabsGrid = new Grid { ColumnSpacing = 10 };
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var myResultsFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderColor = borderColor,
                HasShadow = true
            };
            myResultsFrame.SetBinding(IsVisibleProperty, "MyResultsTabVisible", BindingMode.TwoWay);
            myResultsFrame.SetBinding(Grid.ColumnProperty, "MyResultColumn", BindingMode.TwoWay);
            Grid.SetRow(myResultsFrame, 0);

            var myResultsGrid = new Grid();
            var activatedTap = new TapGestureRecognizer();
            activatedTap.Tapped += ActivatedTapped;
            myResultsGrid.GestureRecognizers.Add(activatedTap);

            Active_label = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Active_label, 0);
            Active_label.SetValue(GradientBackground.HorizontalProperty, false);
            Active_label.SetValue(GradientBackground.xRadiusProperty, 10f);
            Active_label.SetValue(GradientBackground.yRadiusProperty, 10f);
            myResultsGrid.Children.Add(Active_label);

            var myResultsTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(myResultsTextLayout, 0);

            txt_Activelabel = new Label
            {
                AutomationId = "aid_everes_myresult_label",
                FontFamily = normalFont,
                FontSize = smallFont,
                Style = labelStyle
            };
            AutomationProperties.SetHelpText(txt_Activelabel, "aid_everes_myresult_label");
            txt_Activelabel.SetBinding(Label.TextProperty, "MyResult");
            myResultsTextLayout.Children.Add(txt_Activelabel);
            myResultsGrid.Children.Add(myResultsTextLayout);

            myResultsFrame.Content = myResultsGrid;
            tabsGrid.Children.Add(myResultsFrame);

            var teamResultsFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderColor = borderColor,
                HasShadow = true
            };
            teamResultsFrame.SetBinding(IsVisibleProperty, "TeamResultsTabVisible", BindingMode.TwoWay);
            teamResultsFrame.SetBinding(Grid.ColumnProperty, "TeamResultColumn", BindingMode.TwoWay);

            var teamResultsGrid = new Grid();
            var historyTap = new TapGestureRecognizer();
            historyTap.Tapped += HistoryTapped;
            teamResultsGrid.GestureRecognizers.Add(historyTap);

            History_label = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(History_label, 0);
            History_label.SetValue(GradientBackground.HorizontalProperty, false);
            History_label.SetValue(GradientBackground.xRadiusProperty, 10f);
            History_label.SetValue(GradientBackground.yRadiusProperty, 10f);
            teamResultsGrid.Children.Add(History_label);

            var teamResultsTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(teamResultsTextLayout, 0);

            txt_Historylabel = new Label
            {
                AutomationId = "aid_everes_teamresults_label",
                FontFamily = normalFont,
                FontSize = smallFont,
                Style = labelStyle
            };
            Grid.SetColumn(txt_Historylabel, 1);
            AutomationProperties.SetHelpText(txt_Historylabel, "aid_everes_teamresults_label");
            txt_Historylabel.SetBinding(Label.TextProperty, "TeamResults");
            teamResultsTextLayout.Children.Add(txt_Historylabel);
            teamResultsGrid.Children.Add(teamResultsTextLayout);

            teamResultsFrame.Content = teamResultsGrid;
            tabsGrid.Children.Add(teamResultsFrame);

            recordsLayout.Children.Add(tabsGrid);

            // Search
            searchBar = new CustomEntry
            {
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = "aid_everes_searchbar_entry",
                FontFamily = normalFont,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(searchBar, "aid_everes_searchbar_entry");
            searchBar.SetValue(CustomEntry.CornerRadiusProperty, 20d);
            searchBar.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            searchBar.SetBinding(IsVisibleProperty, "IsSearchVisible");
            searchBar.SetBinding(Entry.PlaceholderProperty, "Common_Search_Assessment");
            searchBar.SetBinding(Entry.TextProperty, "SearchText");
            recordsLayout.Children.Add(searchBar);

            // My results list
            var myResultsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var myResultsList = new ListView
            {
                Margin = new Thickness(5, 0, 5, 0),
                AutomationId = "aid_myrp_myres_lstview",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            AutomationProperties.SetHelpText(myResultsList, "aid_myrp_myres_lstview");
            myResultsList.SetBinding(IsVisibleProperty, "IsMyResultsVisible");
            myResultsList.ItemTapped += MyResultsListItemTapped;
            myResultsList.SetBinding(ListView.ItemsSourceProperty, "MyResultsBind");
            myResultsList.ItemTemplate = new DataTemplate(new MyResultsItemTemplate { root = this }.LoadDataTemplate);
            myResultsLayout.Children.Add(myResultsList);
            recordsLayout.Children.Add(myResultsLayout);

            // Team users list
            var teamUsersLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var teamUsersList = new ListView
            {
                AutomationId = "aid_myrp_tmusr_lstview",
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(teamUsersList, "aid_myrp_tmusr_lstview");
            teamUsersList.ItemTapped += TeamUsersListItemTapped;
            teamUsersList.SetBinding(ListView.ItemsSourceProperty, "TeamUsers", BindingMode.TwoWay);
            teamUsersList.SetBinding(IsVisibleProperty, "IsTeamResultsVisible");
            teamUsersList.ItemTemplate = new DataTemplate(new TeamUsersItemTemplate { root = this }.LoadDataTemplate);
            teamUsersLayout.Children.Add(teamUsersList);

            var noTeamRecordGrid = new Grid
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            noTeamRecordGrid.SetBinding(IsVisibleProperty, "IsNoRecordVisible", BindingMode.TwoWay);

            var noTeamRecordLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noTeamRecordLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("ic_no_records.png"),
                VerticalOptions = LayoutOptions.Center
            });

            var noTeamRecordLabel = new Label
            {
                FontSize = smallFont,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            noTeamRecordLabel.SetBinding(Label.TextProperty, "NoRecordsFound");
            noTeamRecordLayout.Children.Add(noTeamRecordLabel);

            noTeamRecordGrid.Children.Add(noTeamRecordLayout);
            teamUsersLayout.Children.Add(noTeamRecordGrid);
            recordsLayout.Children.Add(teamUsersLayout);

            // No records
            var noRecordGrid = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noRecordGrid.SetBinding(IsVisibleProperty, new Binding("ShowRecord", converter: (IValueConverter)Resources["InverseValueConverter"]));

            var noRecordLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var noRecordImage = new Image
            {
                AutomationId = "aid_exmlst_norec_image",
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("ic_no_records.png"),
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordImage, "aid_exmlst_norec_image");
            noRecordLayout.Children.Add(noRecordImage);

            var noRecordLabel = new Label
            {
                AutomationId = "aid_exmlst_norec_label",
                FontSize = smallFont,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetHelpText(noRecordLabel, "aid_exmlst_norec_label");
            noRecordLabel.SetBinding(Label.TextProperty, "NoRecordsFound");
            noRecordLayout.Children.Add(noRecordLabel);

            noRecordGrid.Children.Add(noRecordLayout);

            // Page content
            var contentGrid = new Grid();
            contentGrid.Children.Add(grid_LayoutRootLoading);
            contentGrid.Children.Add(recordsLayout);
            contentGrid.Children.Add(noRecordGrid);

            var contentFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = borderColor,
                HasShadow = true,
                Content = contentGrid
            };

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentFrame);

            Content = rootGrid;
        }
    }
}
