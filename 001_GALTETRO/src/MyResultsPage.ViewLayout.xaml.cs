/*
 * Builds the results page's whole view tree in code rather than XAML, and binds nearly every
 * visible state to paths on the page's BindingContext. InitializeComponent first installs the
 * resource dictionary, then the title bar, then the content, because the content builders look up
 * entries in that dictionary by key. CreateContent stacks a loading indicator, the results area
 * and a no-records overlay in one grid cell, and the bound visibility flags decide which of them
 * shows. The results area holds a two-way selector between own and team results, a search entry, a
 * tab strip and several lists. Some of those lists share one item source and one search text. The
 * small helpers give each element its automation id and read platform-specific values from the app
 * resources.
 */
using System;
using System.Collections.Generic;


using Newtonsoft.Json;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class MyResultsPage : ContentPage
    {
        /// <summary>
        /// Built controls are kept as fields rather than locals so they stay reachable after the
        /// content is built.
        /// </summary>
        private Grid grid_LayoutRootLoading;
        private ActivityIndicator ActIndicator_Loading;
        private GradientBackground Active_label;
        private Label txt_Activelabel;
        private GradientBackground History_label;
        private Label txt_Historylabel;
        private CustomEntry searchBar;
        private DynamicStackLayout TabListing;
        /// <summary>
        /// The three tab underline bars are created with one highlighted colour (Open) and two grey
        /// ones.
        /// </summary>
        private StackLayout OpentabBar;
        private StackLayout InProgressTabBar;
        private StackLayout CompletedTabBar;
        /// <summary>
        /// A second search entry, used inside the tab layout; it binds the same SearchText path as
        /// searchBar.
        /// </summary>
        private Entry searchBar1;

        /// <summary>
        /// Builds the page resources, title bar and content
        /// </summary>
        private void InitializeComponent()
        {
            Resources = CreateResources();

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetTitleView(this, CreateTitleView());

            Content = CreateContent();
        }

        /// <summary>
        /// Resources must be assigned before CreateContent runs, because CreateContent,
        /// CreateTypeLabel and CreateTabsLayout read these entries back by key and would find
        /// nothing otherwise.
        /// </summary>
        private ResourceDictionary CreateResources()
        {
            var resources = new ResourceDictionary();
            resources.Add("InverseValueConverter", new InverseValueConverter());

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 22d });
            resources.Add("lblStyle", labelStyle);

            // Each DataTemplate wraps a factory method and calls it once per cell, so every row
            // gets its own fresh view.
            var freshTemplate = new DataTemplate(LoadFreshTemplate);
            resources.Add("FreshTemplate", freshTemplate);
            var inProgressTemplate = new DataTemplate(LoadDataTemplate);
            resources.Add("InProgressTemplate", inProgressTemplate);
            var completeTemplate = new DataTemplate(CreateResultCell);
            resources.Add("CompleteTemplate", completeTemplate);

            // The selector object is handed the same three template instances that were registered
            // above. CreateTabsLayout later casts it to DataTemplate and uses it as a list's item
            // template.
            resources.Add("ReportsListingDataSelector", new ReportsListingDataSelector
            {
                CompleteTemplate = completeTemplate,
                FreshTemplate = freshTemplate,
                InProgressTemplate = inProgressTemplate
            });

            return resources;
        }

        /// <summary>
        /// Builds the custom navigation bar: the title binding on the left, then a back arrow
        /// pushed to the end.
        /// </summary>
        private View CreateTitleView()
        {
            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var title = new NavigationTitleView { HorizontalOptions = LayoutOptions.StartAndExpand };
            // The title text comes from a binding path rather than a literal string, so it
            // resolves against the page's BindingContext.
            title.SetBinding(NavigationTitleView.TitleProperty, "Assessment_Assessment");
            titleView.Children.Add(title);

            var backImage = new Image
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_backarrow",
                WidthRequest = 25
            };
            // The back arrow has no command of its own; its tap runs whatever BackCommand the
            // BindingContext exposes.
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            backImage.GestureRecognizers.Add(backTap);
            titleView.Children.Add(backImage);

            return titleView;
        }

        /// <summary>
        /// Every child of innerGrid sits in the same single cell, so they overlap, and later
        /// children draw above earlier ones. The order is loading indicator, then results, then the
        /// no-records overlay. Only the visibility bindings keep them from covering each other.
        /// </summary>
        private View CreateContent()
        {
            var innerGrid = new Grid();

            grid_LayoutRootLoading = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ActIndicator_Loading = WithAutomation(new ActivityIndicator(), "aid_myrp_act");
            // IsRunning and IsVisible both follow ActIndRunning, so the spinner vanishes from
            // layout as soon as it stops.
            ActIndicator_Loading.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.Color = AppResource<Color>("ActivityIndicatorColor");
            grid_LayoutRootLoading.Children.Add(ActIndicator_Loading);
            innerGrid.Children.Add(grid_LayoutRootLoading);

            innerGrid.Children.Add(CreateResultsLayout());

            var noRecordsLayout = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The overlay's visibility is ShowRecord passed through the converter registered under
            // InverseValueConverter. The results layout binds ShowRecord directly, so the same
            // flag drives both.
            noRecordsLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ShowRecord", converter: (IValueConverter)Resources["InverseValueConverter"]));
            noRecordsLayout.Children.Add(CreateNoRecordsContent("aid_exmlst_norec_image", "aid_exmlst_norec_label"));
            innerGrid.Children.Add(noRecordsLayout);

            var frame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true,
                Content = innerGrid
            };

            var layoutRoot = new Grid();
            layoutRoot.Children.Add(frame);
            return layoutRoot;
        }

        /// <summary>
        /// Builds the body under the selector, in this order: the search entry, the category strip,
        /// the own-results list, the team-users list and the tab layout. They are stacked
        /// vertically, and bound flags decide which sections are visible.
        /// </summary>
        private View CreateResultsLayout()
        {
            var resultsLayout = new StackLayout { Margin = new Thickness(10, 20, 10, 0) };
            // Opacity is bound two-way, so the view model can fade the whole results area.
            resultsLayout.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);
            resultsLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowRecord");

            resultsLayout.Children.Add(CreateResultTypeSelector());

            searchBar = WithAutomation(new CustomEntry { Margin = new Thickness(0, 10, 0, 0) }, "aid_everes_searchbar_entry");
            // CornerRadius and placeholder colour are set through bindable properties of
            // CustomEntry. The colour is passed as a hex string, not as a Color.
            searchBar.SetValue(CustomEntry.CornerRadiusProperty, 20d);
            searchBar.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            searchBar.FontFamily = AppResource<string>("NormalFont");
            searchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchBar.SetBinding(VisualElement.IsVisibleProperty, "IsSearchVisible");
            searchBar.SetBinding(Entry.PlaceholderProperty, "Common_Search_Assessment");
            searchBar.SetBinding(Entry.TextProperty, "SearchText");
            resultsLayout.Children.Add(searchBar);

            // Horizontal category strip whose items come from Tabs. Each item is built by
            // LoadCategoryHeaderTemplate, and taps reach TabListing_ItemTapped.
            TabListing = new DynamicStackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                ClassId = "bft",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            TabListing.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10, 0, 10, 0));
            TabListing.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            TabListing.SetValue(StackLayout.SpacingProperty, 0d);
            TabListing.SetBinding(VisualElement.IsVisibleProperty, "IsSearchVisible");
            TabListing.ItemTapped += TabListing_ItemTapped;
            TabListing.SetBinding(DynamicStackLayout.ItemsSourceProperty, "Tabs");
            TabListing.SetValue(DynamicStackLayout.ItemTemplateProperty, new DataTemplate(LoadCategoryHeaderTemplate));
            resultsLayout.Children.Add(TabListing);

            // The own-results list and its no-records grid share this wrapper, so IsSearchVisible
            // hides both together.
            var myResultsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            myResultsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSearchVisible");
            // Each list goes through WithAutomation as it is created, because the object
            // initializer must finish before the automation id can be applied.
            var myResultsList = WithAutomation(new ListView
            {
                Margin = new Thickness(5, 0, 5, 0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateResultCell)
            }, "aid_myrp_myres_lstview");
            myResultsList.SetBinding(VisualElement.IsVisibleProperty, "IsMyResultsVisible");
            myResultsList.ItemTapped += MyResultsListItemTapped;
            // This list and the tab layout's list both take items from MyResultsBind. Their
            // separate visibility flags decide which one shows them.
            myResultsList.SetBinding(ListView.ItemsSourceProperty, "MyResultsBind");
            myResultsLayout.Children.Add(myResultsList);
            myResultsLayout.Children.Add(CreateNoRecordsGrid("aid_myrp_norec_grid", "IsNoRecordVisible", "aid_myrp_norec_image", "aid_myrp_norec_label"));
            resultsLayout.Children.Add(myResultsLayout);

            var teamResultsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            teamResultsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTeamResultsVisible");
            var teamUsersList = WithAutomation(new ListView
            {
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(new ResultItemTemplate().LoadDataTemplate)
            }, "aid_myrp_tmusr_lstview");
            teamUsersList.ItemTapped += TeamUsersListItemTapped;
            // ItemsSource is bound two-way, so a replacement collection assigned to the list's
            // ItemsSource is written back to TeamUsers.
            teamUsersList.SetBinding(ListView.ItemsSourceProperty, "TeamUsers", BindingMode.TwoWay);
            teamResultsLayout.Children.Add(teamUsersList);
            resultsLayout.Children.Add(teamResultsLayout);

            resultsLayout.Children.Add(CreateTabsLayout());

            return resultsLayout;
        }

        /// <summary>
        /// A two-column strip with equal star widths, shown only when IsSupervisor is true. Each
        /// frame's column is bound, so the view model can swap which column holds My Results and
        /// which holds Team Results.
        /// </summary>
        private View CreateResultTypeSelector()
        {
            var selector = new Grid { ColumnSpacing = 10 };
            selector.SetBinding(VisualElement.IsVisibleProperty, "IsSupervisor");
            selector.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            selector.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            selector.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Active_label = CreateTypeBackground();
            txt_Activelabel = CreateTypeLabel("aid_everes_myresult_label", "MyResult");
            // The gradient and label built here are also stored in fields, so they stay reachable
            // after the frame is built.
            selector.Children.Add(CreateTypeFrame("MyResultsTabVisible", "MyResultColumn", ActivatedTapped, Active_label, txt_Activelabel));

            History_label = CreateTypeBackground();
            txt_Historylabel = CreateTypeLabel("aid_everes_teamresults_label", "TeamResults");
            // Grid.SetColumn on the label has no layout effect here. The label ends up inside a
            // StackLayout, and the frame's bound column decides the placement.
            Grid.SetColumn(txt_Historylabel, 1);
            selector.Children.Add(CreateTypeFrame("TeamResultsTabVisible", "TeamResultColumn", HistoryTapped, History_label, txt_Historylabel));

            return selector;
        }

        /// <summary>
        /// Wraps a gradient background and a centred label in a shadowed frame. The tap recognizer
        /// sits on the inner grid, so a tap anywhere inside the frame runs the given handler.
        /// </summary>
        private Frame CreateTypeFrame(string visiblePath, string columnPath, EventHandler tapped, GradientBackground background, Label label)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            // Visibility and column are both two-way bindings to view-model paths supplied by the
            // caller, for example MyResultsTabVisible and MyResultColumn.
            frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath, BindingMode.TwoWay);
            frame.SetBinding(Grid.ColumnProperty, columnPath, BindingMode.TwoWay);
            Grid.SetRow(frame, 0);

            var content = new Grid();
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            content.GestureRecognizers.Add(tap);

            // The background and the label layout both occupy row 0 of the content grid, so the
            // label draws on top of the gradient.
            Grid.SetRow(background, 0);
            content.Children.Add(background);

            var labelLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(labelLayout, 0);
            labelLayout.Children.Add(label);
            content.Children.Add(labelLayout);

            frame.Content = content;
            return frame;
        }

        /// <summary>
        /// Returns a new instance on every call, because one element can have only one parent. One
        /// instance is created for each selector frame.
        /// </summary>
        private GradientBackground CreateTypeBackground()
        {
            var background = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            background.SetValue(GradientBackground.HorizontalProperty, false);
            background.SetValue(GradientBackground.xRadiusProperty, 10f);
            background.SetValue(GradientBackground.yRadiusProperty, 10f);
            return background;
        }

        private Label CreateTypeLabel(string automationId, string textPath)
        {
            var label = WithAutomation(new Label(), automationId);
            label.FontFamily = AppResource<string>("NormalFont");
            // The font size is set here and then the style is applied. The style's
            // FontSizeProperty setter of 22 is lower precedence than this local value, so the
            // named small size wins.
            label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            label.Style = (Style)Resources["lblStyle"];
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Builds a 3-column grid with three rows: a 40-unit tab row, a 50-unit search row and a
        /// star row for content. Rows 1 and 2 span all three columns. The result list and the
        /// complete-no-records grid share row 2 and overlap, so IsResultsVisible and
        /// IsCompleteNoRecordVisible choose between them.
        /// </summary>
        private View CreateTabsLayout()
        {
            var tabsLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            tabsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTabVisible");

            var tabsGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            tabsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsTabVisible");
            // Fixed heights: tabs get 40 and search gets 50, and the list takes whatever height
            // remains.
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            OpentabBar = CreateTabBar("aid_myrp_opntbr_stk", Color.FromHex("#C9D441"));
            // Columns 0, 1 and 2 hold Open, In Progress and Completed in that order. Each tab gets
            // its own tap handler and its own underline bar, which is also kept in a field.
            tabsGrid.Children.Add(CreateTab(0, "aid_myrp_statopn_label", "Static_Open", OpenTapped, OpentabBar));

            InProgressTabBar = CreateTabBar("aid_myrp_inpgtbr_stk", Color.FromHex("#EAEAEB"));
            tabsGrid.Children.Add(CreateTab(1, "aid_myrp_stinp_label1", "Static_Inprogress", InProgressTapped, InProgressTabBar));

            CompletedTabBar = CreateTabBar("aid_myrp_comptbr_stk", Color.FromHex("#EAEAEB"));
            tabsGrid.Children.Add(CreateTab(2, "aid_myrp_statcomp_label2", "Static_Completed", CompleteTapped, CompletedTabBar));

            var searchLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#D1D1D1"),
                Orientation = StackOrientation.Horizontal,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10) : new Thickness(0)
            };
            Grid.SetRow(searchLayout, 1);
            Grid.SetColumn(searchLayout, 0);
            Grid.SetColumnSpan(searchLayout, 3);
            searchLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTabVisible");

            searchBar1 = WithAutomation(new Entry
            {
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.FromHex("#D1D1D1"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            }, "aid_myrp_serbr_entry1");
            searchBar1.SetBinding(Entry.PlaceholderProperty, "Common_Search_Assessment");
            // This entry binds the same SearchText path as searchBar, so both entries read and
            // write one shared value.
            searchBar1.SetBinding(Entry.TextProperty, "SearchText");
            searchLayout.Children.Add(searchBar1);
            tabsGrid.Children.Add(searchLayout);

            var resultsList = WithAutomation(new ListView
            {
                Margin = new Thickness(5, -5, 5, 0),
                HasUnevenRows = true,
                ItemTemplate = (DataTemplate)Resources["ReportsListingDataSelector"],
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            }, "aid_myrp_myres_lstview1");
            Grid.SetRow(resultsList, 2);
            Grid.SetColumn(resultsList, 0);
            Grid.SetColumnSpan(resultsList, 3);
            resultsList.SetBinding(VisualElement.IsVisibleProperty, "IsResultsVisible");
            resultsList.ItemTapped += ListItemTapped;
            resultsList.SetBinding(ListView.ItemsSourceProperty, "MyResultsBind");
            tabsGrid.Children.Add(resultsList);

            var completeNoRecords = CreateNoRecordsGrid("aid_myrp_compnorec_grid", "IsCompleteNoRecordVisible", "aid_myrp_norec_image1", "aid_myrp_norec_label1");
            Grid.SetRow(completeNoRecords, 2);
            Grid.SetColumn(completeNoRecords, 0);
            Grid.SetColumnSpan(completeNoRecords, 3);
            tabsGrid.Children.Add(completeNoRecords);

            tabsLayout.Children.Add(tabsGrid);
            return tabsLayout;
        }

        /// <summary>
        /// Builds one tab cell in row 0 at the given column: a bold grey label bound to textPath,
        /// with the 2-unit underline bar below it. A tap anywhere in the StackLayout runs the given
        /// handler.
        /// </summary>
        private View CreateTab(int column, string labelAutomationId, string textPath, EventHandler tapped, StackLayout tabBar)
        {
            var tab = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(tab, 0);
            Grid.SetColumn(tab, column);
            tab.SetBinding(VisualElement.IsVisibleProperty, "IsTabVisible");

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            tab.GestureRecognizers.Add(tap);

            var label = WithAutomation(new Label
            {
                Margin = new Thickness(0, 0, 10, 0),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#95969B"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            }, labelAutomationId);
            label.SetBinding(Label.TextProperty, textPath);
            tab.Children.Add(label);
            tab.Children.Add(tabBar);

            return tab;
        }

        /// <summary>
        /// A 2-unit-high coloured strip aligned to the bottom of its tab. It serves as the tab's
        /// underline.
        /// </summary>
        private StackLayout CreateTabBar(string automationId, Color color)
        {
            return WithAutomation(new StackLayout
            {
                BackgroundColor = color,
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.End
            }, automationId);
        }

        /// <summary>
        /// Puts the shared no-records content inside a white, margined grid. The grid's visibility
        /// is bound to the path supplied by the caller, so each section can show its own empty
        /// state.
        /// </summary>
        private Grid CreateNoRecordsGrid(string gridAutomationId, string visiblePath, string imageAutomationId, string labelAutomationId)
        {
            var grid = WithAutomation(new Grid
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            }, gridAutomationId);
            grid.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            grid.Children.Add(CreateNoRecordsContent(imageAutomationId, labelAutomationId));
            return grid;
        }

        /// <summary>
        /// The image and message are built afresh on every call, so several empty-state views can
        /// exist at once. The message always binds NoRecordsFound.
        /// </summary>
        private View CreateNoRecordsContent(string imageAutomationId, string labelAutomationId)
        {
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            layout.Children.Add(WithAutomation(new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_no_records.png",
                VerticalOptions = LayoutOptions.Center
            }, imageAutomationId));

            var label = WithAutomation(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }, labelAutomationId);
            label.SetBinding(Label.TextProperty, "NoRecordsFound");
            layout.Children.Add(label);

            return layout;
        }

        /// <summary>
        /// Gives the element the same string as both its AutomationId and its accessibility help
        /// text. It returns the element with its concrete type, so calls can wrap constructors
        /// inline. Xamarin.Forms allows AutomationId to be assigned only once, so each element
        /// should pass through here only once.
        /// </summary>
        private static T WithAutomation<T>(T element, string automationId) where T : Element
        {
            element.AutomationId = automationId;
            AutomationProperties.SetHelpText(element, automationId);
            return element;
        }

        /// <summary>
        /// Reads an application-level resource by key. For example, if NormalFont is stored as
        /// OnPlatform&lt;string&gt;, the explicit conversion returns the string for the running
        /// platform. A plain value is cast directly, and a key of the wrong type fails that cast.
        /// </summary>
        private static T AppResource<T>(string key)
        {
            object value = Application.Current.Resources[key];
            // App.xaml keeps the fonts as OnPlatform values, which convert to their own type.
            return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
        }
    }
}
