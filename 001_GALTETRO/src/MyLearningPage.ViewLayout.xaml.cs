/*
 * Builds the My Learning page's visual tree in code rather than markup. InitializeComponent
 * registers resources, sets a custom title bar, then stacks three layers in one root Grid: the
 * bordered content, a loading indicator, and a filter popup. Almost every text, visibility flag,
 * item source and command is bound by path to the page's BindingContext, so whatever object is set
 * there drives the page. Small helper methods build the repeated pieces from the path strings they
 * are given. Each list's DataTemplate wraps a holder object whose LoadDataTemplate the framework
 * calls once per item.
 */
using System;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class MyLearningPage : ContentPage
    {
        // The named elements of the view below.
        private Grid MyLearningPageDetails;
        /// <summary>
        /// Created with IsVisible false and no visibility binding, so it stays hidden unless code
        /// sets IsVisible directly.
        /// </summary>
        private ListView MyDataList;
        private CustomEntry SalesTraining;
        private CollectionView Mandatory;
        private CollectionView Recommended;
        private CollectionView Popular;
        /// <summary>
        /// These hold the section Grids returned by CreateTrainingSection, each shown or hidden
        /// through its own *TrainingIsVisible binding; the CollectionView fields above are the
        /// horizontal lists inside them.
        /// </summary>
        private Grid MadatoryTraining;
        private Grid RecommendedTraining;
        private Grid PopularTraining;
        private CollectionView MyLearningList;
        /// <summary>
        /// Added to the root Grid after the content frame, so the indicator draws on top of it; its
        /// visibility follows ActIndRunning.
        /// </summary>
        private Grid grid_LayoutRootLoading;
        private ActivityIndicator ActIndicator_Loading;
        /// <summary>
        /// Both filter stacks bind IsVisible to FilterPopup, the same path as their enclosing
        /// frame, so the whole popup appears and disappears together.
        /// </summary>
        private StackLayout stkl_FilterLayout;
        private StackLayout stkl_FilterLayout_Scroll;
        private Label lbltv_Filter1;

        // The item templates the view below names: each hands over the item of the page's builder.
        private sealed class DocumentsTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            /// <summary>
            /// Creates a new xx for every item, so each item view is built by its own instance
            /// carrying the same page reference.
            /// </summary>
            internal object LoadDataTemplate() => new xx { parentValues = parentValues, root = root }.LoadDataTemplate();
        }

        private sealed partial class xx
        {
            internal object[] parentValues;
            internal MyLearningPage root;
        }

        private sealed class SubDocumentsTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            /// <summary>
            /// Asks the page for a DataTemplate on every call and returns one freshly created
            /// content instance from it.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
        }

        private sealed class MandatoryTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            /// <summary>
            /// The Mandatory, Recommended and Popular templates all produce item views through the
            /// same CreateLearningItemView call, so the three sections share one item layout.
            /// </summary>
            internal object LoadDataTemplate() => CreateLearningItemView();
        }

        private sealed class RecommendedTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            internal object LoadDataTemplate() => CreateLearningItemView();
        }

        private sealed class PopularTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            internal object LoadDataTemplate() => CreateLearningItemView();
        }

        private sealed class MyLearningTemplate
        {
            internal object[] parentValues;
            internal MyLearningPage root;
            /// <summary>
            /// Like SubDocumentsTemplate, but the template comes from the page's
            /// CreateMyLearningTemplate.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateMyLearningTemplate().CreateContent();
        }

        /// <summary>
        /// Children of MyLearningPageDetails are added in the order content frame, loading grid,
        /// filter frame; later children draw over earlier ones, so the filter popup covers
        /// everything. One StringToColorConverter instance is both registered in Resources and used
        /// directly by the two BackgroundColor bindings.
        /// </summary>
        private void InitializeComponent()
        {
            var stringToColorConverter = new StringToColorConverter();
            Resources = new ResourceDictionary();
            Resources.Add("InverseValueConverter", new InverseValueConverter());
            Resources.Add("StringToColorConverter", stringToColorConverter);
            var lblStyle = new Style(typeof(Label));
            lblStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            lblStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            lblStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            lblStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 22d });
            Resources.Add("lblStyle", lblStyle);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = Color.White;
            NavigationPage.SetHasBackButton(this, false);

            var titleBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var titleView = new NavigationTitleView { HorizontalOptions = LayoutOptions.StartAndExpand };
            titleView.SetBinding(NavigationTitleView.TitleProperty, "PageTitle");
            titleBar.Children.Add(titleView);
            titleBar.Children.Add(CreateHeaderImage("ic_filter", "FilterCommand"));
            titleBar.Children.Add(CreateHeaderImage("ic_backarrow", "BackCommand"));
            NavigationPage.SetTitleView(this, titleBar);

            MyLearningPageDetails = new Grid();
            MyLearningPageDetails.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor", converter: stringToColorConverter);

            var contentFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            contentFrame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor", converter: stringToColorConverter);

            var layoutRoot = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            layoutRoot.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.TwoWay);

            var allLearningGrid = new Grid();
            allLearningGrid.SetBinding(VisualElement.IsVisibleProperty, "IsMyLearningAllVisible");
            var allLearningScroll = new ScrollView();
            var allLearningStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            MyDataList = new ListView
            {
                Margin = new Thickness(2, 10, 2, 0),
                AutomationId = "aid_mylrn_mydatalst_lstview",
                HasUnevenRows = true,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(MyDataList, "aid_mylrn_mydatalst_lstview");
            MyDataList.SetBinding(ListView.ItemsSourceProperty, "Documents");
            MyDataList.ItemTemplate = new DataTemplate(new DocumentsTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            allLearningStack.Children.Add(MyDataList);

            var subDocumentsList = new ListView
            {
                Margin = new Thickness(2, 10, 2, 0),
                AutomationId = "aid_mylrn_subdoc_lstview",
                HasUnevenRows = true,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(subDocumentsList, "aid_mylrn_subdoc_lstview");
            subDocumentsList.ItemTapped += SubDocumentsListTapped;
            subDocumentsList.SetBinding(ListView.ItemsSourceProperty, "SubDocuments");
            subDocumentsList.ItemTemplate = new DataTemplate(new SubDocumentsTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            allLearningStack.Children.Add(subDocumentsList);

            var documentsGrid = new Grid();
            documentsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDocuments");
            var documentsStack = new StackLayout { Margin = new Thickness(5), Orientation = StackOrientation.Vertical };

            SalesTraining = new CustomEntry();
            ConfigureSearchEntry(SalesTraining, "SearchText");
            documentsStack.Children.Add(SalesTraining);

            Mandatory = new CollectionView();
            MadatoryTraining = CreateTrainingSection(Mandatory, "MadatoryTrainingIsVisible", "MadatoryTraining", "MadatoryTrainingCommand", "MandatoryItems", MandatoryItemsSelected,
                new DataTemplate(new MandatoryTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            documentsStack.Children.Add(MadatoryTraining);

            Recommended = new CollectionView();
            RecommendedTraining = CreateTrainingSection(Recommended, "RecommendedTrainingIsVisible", "RecommendedTraining", "RecommendedTrainingCommand", "RecommendedItems", RecommendItemsSelected,
                new DataTemplate(new RecommendedTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            documentsStack.Children.Add(RecommendedTraining);

            Popular = new CollectionView();
            PopularTraining = CreateTrainingSection(Popular, "PopularTrainingIsVisible", "PopularTraining", "PopularTrainingCommand", "PopularItems", PopularItemsSelected,
                new DataTemplate(new PopularTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            documentsStack.Children.Add(PopularTraining);

            documentsGrid.Children.Add(documentsStack);
            allLearningStack.Children.Add(documentsGrid);
            allLearningScroll.Content = allLearningStack;
            allLearningGrid.Children.Add(allLearningScroll);
            layoutRoot.Children.Add(allLearningGrid);

            var subDocumentsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            subDocumentsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSubDocuments");
            subDocumentsGrid.SetBinding(VisualElement.OpacityProperty, "ParentPageOpacity");

            var subDocumentsContent = new Grid { Margin = new Thickness(10) };
            subDocumentsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            subDocumentsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var listSearchEntry = new CustomEntry();
            ConfigureSearchEntry(listSearchEntry, "ListSearchText");
            subDocumentsContent.Children.Add(listSearchEntry);

            var myLearningSection = new Grid { RowSpacing = 15 };
            Grid.SetRow(myLearningSection, 1);
            myLearningSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            myLearningSection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            myLearningSection.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var myLearningHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(myLearningHeader, 0);
            var subDocumentTitle = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.FromHex("#5B5C5C"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            subDocumentTitle.SetBinding(Label.TextProperty, "SubDocumentTitle");
            myLearningHeader.Children.Add(subDocumentTitle);
            myLearningSection.Children.Add(myLearningHeader);

            MyLearningList = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = SelectionMode.Single,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 10 }
            };
            Grid.SetRow(MyLearningList, 1);
            MyLearningList.SetBinding(ItemsView.ItemsSourceProperty, "MyLearningTrainingItems");
            MyLearningList.SelectionChanged += DocumentsListTapped;
            MyLearningList.ItemTemplate = new DataTemplate(new MyLearningTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            myLearningSection.Children.Add(MyLearningList);

            subDocumentsContent.Children.Add(myLearningSection);
            subDocumentsGrid.Children.Add(subDocumentsContent);
            layoutRoot.Children.Add(subDocumentsGrid);

            contentFrame.Content = layoutRoot;
            MyLearningPageDetails.Children.Add(contentFrame);

            grid_LayoutRootLoading = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ActIndicator_Loading = new ActivityIndicator { AutomationId = "aid_mylrn_act" };
            AutomationProperties.SetHelpText(ActIndicator_Loading, "aid_mylrn_act");
            ActIndicator_Loading.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.TwoWay);
            ActIndicator_Loading.Color = (Color)Application.Current.Resources["ActivityIndicatorColor"];
            grid_LayoutRootLoading.Children.Add(ActIndicator_Loading);
            MyLearningPageDetails.Children.Add(grid_LayoutRootLoading);

            var filterFrame = new Frame
            {
                Margin = new Thickness(25, 0, 25, 0),
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderColor = Color.FromHex("#E9E9E9"),
                CornerRadius = 15,
                HasShadow = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            filterFrame.SetBinding(VisualElement.IsVisibleProperty, "FilterPopup", BindingMode.TwoWay);

            stkl_FilterLayout = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            stkl_FilterLayout.SetBinding(VisualElement.IsVisibleProperty, "FilterPopup", BindingMode.TwoWay);

            var filterHeader = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var filterTitleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0
            };
            lbltv_Filter1 = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            lbltv_Filter1.SetBinding(Label.TextProperty, "Filters");
            filterTitleStack.Children.Add(lbltv_Filter1);
            filterTitleStack.Children.Add(new ContentView
            {
                Margin = new Thickness(1, 0, 30, 0),
                Padding = new Thickness(0, 3, 0, 0),
                BackgroundColor = Color.FromHex("#3171F4")
            });
            filterHeader.Children.Add(filterTitleStack);

            var clearFrame = new Frame
            {
                Padding = new Thickness(20, 5, 20, 5),
                BackgroundColor = Color.FromHex("#F43031"),
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.End
            };
            var clearTap = new TapGestureRecognizer();
            clearTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClearCommand", BindingMode.TwoWay);
            clearFrame.GestureRecognizers.Add(clearTap);
            var clearStack = new StackLayout();
            var clearLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            clearLabel.SetBinding(Label.TextProperty, "Clear");
            clearStack.Children.Add(clearLabel);
            clearFrame.Content = clearStack;
            filterHeader.Children.Add(clearFrame);
            stkl_FilterLayout.Children.Add(filterHeader);

            stkl_FilterLayout_Scroll = new StackLayout
            {
                Margin = new Thickness(0, 25, 0, 0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                Spacing = 15
            };
            stkl_FilterLayout_Scroll.SetBinding(VisualElement.IsVisibleProperty, "FilterPopup", BindingMode.TwoWay);
            stkl_FilterLayout_Scroll.Children.Add(CreateFilterPicker("Common_DocumentType", "DocumentIDBind", "DocumentIDSelectedIndex"));
            stkl_FilterLayout_Scroll.Children.Add(CreateFilterPicker("Common_LearningCurriculum", "LearningCurriculumBind", "LearningCurriculumSelectedIndex"));
            stkl_FilterLayout_Scroll.Children.Add(CreateFilterPicker("Common_Hashtagkeyword", "HashtagBind", "HashtagSelectedIndex"));

            var filterButtons = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            filterButtons.Children.Add(CreateActionFrame("#334CCB", "SearchCommand", "Common_Search"));
            filterButtons.Children.Add(CreateActionFrame("#FA7C30", "CancelCommand", "Common_Cancel"));
            stkl_FilterLayout_Scroll.Children.Add(filterButtons);
            stkl_FilterLayout.Children.Add(stkl_FilterLayout_Scroll);

            filterFrame.Content = stkl_FilterLayout;
            MyLearningPageDetails.Children.Add(filterFrame);

            Content = MyLearningPageDetails;
        }

        /// <summary>
        /// The title bar adds the filter icon before the back arrow, so the filter icon sits to the
        /// left. Tapping runs whatever command sits at commandPath.
        /// </summary>
        private Image CreateHeaderImage(string source, string commandPath)
        {
            var image = new Image
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile(source),
                WidthRequest = 25
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            image.GestureRecognizers.Add(tap);
            return image;
        }

        private void ConfigureSearchEntry(CustomEntry entry, string textPath)
        {
            entry.Margin = new Thickness(0, 5, 0, 15);
            // The placeholder is always bound to SalesTraining whatever textPath is, so both
            // search entries show the same hint text.
            entry.SetValue(CustomEntry.CornerRadiusProperty, 20d);
            entry.SetValue(CustomEntry.CustomPlaceHolderColorProperty, "#CACACA");
            // The resource indexer throws if NormalFont is missing, and the cast throws if it is
            // not an OnPlatform<string>. The conversion yields the current platform's font name.
            entry.FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["NormalFont"];
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetBinding(Entry.PlaceholderProperty, "SalesTraining");
            entry.SetBinding(Entry.TextProperty, textPath);
        }

        /// <summary>
        /// The section is fixed at 150 high. The header row sizes to its content, and the single
        /// star row takes what remains. For example, a 30-high header leaves 150 - 30 - 15 spacing
        /// = 105 for the list.
        /// </summary>
        private Grid CreateTrainingSection(CollectionView itemsView, string isVisiblePath, string titlePath, string commandPath, string itemsPath, EventHandler<SelectionChangedEventArgs> selectionChanged, DataTemplate itemTemplate)
        {
            var section = new Grid
            {
                Margin = new Thickness(0, 0, 0, 10),
                HeightRequest = 150,
                RowSpacing = 15
            };
            section.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            section.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            section.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            section.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(header, 0);
            var titleLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#5B5C5C"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, titlePath);
            header.Children.Add(titleLabel);

            var viewAllLabel = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#4B9483"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            viewAllLabel.SetBinding(Label.TextProperty, "ViewAll");
            var viewAllTap = new TapGestureRecognizer();
            // The "view all" label runs the section-specific command, while its text always comes
            // from the shared ViewAll path.
            viewAllTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            viewAllLabel.GestureRecognizers.Add(viewAllTap);
            header.Children.Add(viewAllLabel);
            section.Children.Add(header);

            var itemsStack = new StackLayout { Margin = new Thickness(5, 0, 0, 0) };
            Grid.SetRow(itemsStack, 1);
            itemsView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
            // Attached with +=, so building a section twice for the same view would fire the
            // handler twice per selection.
            itemsView.SelectionChanged += selectionChanged;
            itemsView.SelectionMode = SelectionMode.Single;
            itemsView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 10 };
            itemsView.ItemTemplate = itemTemplate;
            itemsStack.Children.Add(itemsView);
            section.Children.Add(itemsStack);

            return section;
        }

        private FreshMVVMPicker CreateFilterPicker(string titlePath, string itemsPath, string selectedIndexPath)
        {
            var picker = new FreshMVVMPicker
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Picker)),
                TitleColor = Color.Black
            };
            // Title and placeholder bind to the same path. Items and SelectedIndex are two-way, so
            // a choice in the picker writes its index back to the source.
            picker.SetBinding(Picker.TitleProperty, titlePath);
            picker.SetValue(FreshMVVMPicker.CustomBackgroundColorProperty, "#E4E2E3");
            picker.SetBinding(FreshMVVMPicker.PositiveTextProperty, "Common_OK");
            picker.SetBinding(FreshMVVMPicker.NegativeTextProperty, "Common_Cancel");
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath, BindingMode.TwoWay);
            picker.SetBinding(FreshMVVMPicker.PlaceholderProperty, titlePath);
            picker.SetBinding(Picker.SelectedIndexProperty, selectedIndexPath, BindingMode.TwoWay);
            return picker;
        }

        /// <summary>
        /// Used for the Search and Cancel buttons. The colour string goes through Color.FromHex, so
        /// it must be a hex colour such as the #334CCB passed for Search.
        /// </summary>
        private Frame CreateActionFrame(string backgroundColor, string commandPath, string textPath)
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 5, 5, 5),
                BackgroundColor = Color.FromHex(backgroundColor),
                CornerRadius = 5
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath, BindingMode.TwoWay);
            frame.GestureRecognizers.Add(tap);
            var stack = new StackLayout { Padding = new Thickness(8, 0, 10, 0) };
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            label.SetBinding(Label.TextProperty, textPath);
            stack.Children.Add(label);
            frame.Content = stack;
            return frame;
        }
    }
}
