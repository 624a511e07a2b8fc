/*
 * Builds the exam-question page's visual tree in code instead of markup. Its resources hold two
 * converters, two styles, five question-type templates and a selector that chooses among them for
 * each list item. Each template wraps a small content object whose LoadDataTemplate calls back
 * into the page to build a fresh cell. The views bind by property name to the page's binding
 * context for texts, commands, timer, loading state and the answer list. The styles and templates
 * must be registered before the list is built and before any cell reads "frmStyle".
 */
using System.Threading;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class ExaminationDetailsPage : ContentPage
    {
        /// <summary>
        /// Shows the question answers; its items come from AssessmentQueAns, and its header is
        /// bound to "." so the header gets the page's own binding context.
        /// </summary>
        private ListView GlobalList;
        /// <summary>
        /// Holds the activity indicator and is added to the root grid before the content frame, so
        /// the frame is drawn above it.
        /// </summary>
        private Grid grid_LayoutRootLoading;

        /// <summary>
        /// Registers the resources before any view that uses them is created. The background cast
        /// needs the application resource "SubPageBackgroundColor" to exist and to hold a Color.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("StringToColorConverter", new StringToColorConverter());
            resources.Add("InverseValueConverter", new InverseValueConverter());

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            resources.Add("lblStyle", labelStyle);

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            frameStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            frameStyle.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = Color.FromHex("#ffffff") });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") });
            frameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) });
            resources.Add("frmStyle", frameStyle);

            var agreeOrNotContent = new AgreeOrNotTemplateContent { root = this };
            var agreeOrNotTemplate = new DataTemplate(agreeOrNotContent.LoadDataTemplate);
            agreeOrNotContent.parentValues = new object[] { agreeOrNotTemplate, resources, this };
            resources.Add("AGREEORNOT", agreeOrNotTemplate);

            var fillInBlanksContent = new FillInBlanksTemplateContent { root = this };
            var fillInBlanksTemplate = new DataTemplate(fillInBlanksContent.LoadDataTemplate);
            fillInBlanksContent.parentValues = new object[] { fillInBlanksTemplate, resources, this };
            resources.Add("FILLINBLANKS", fillInBlanksTemplate);

            var multipleChoiceContent = new MultipleChoiceTemplateContent { root = this };
            var multipleChoiceTemplate = new DataTemplate(multipleChoiceContent.LoadDataTemplate);
            multipleChoiceContent.parentValues = new object[] { multipleChoiceTemplate, resources, this };
            resources.Add("MULTIPLECHOICE", multipleChoiceTemplate);

            var trueOrFalseContent = new TrueOrFalseTemplateContent { root = this };
            var trueOrFalseTemplate = new DataTemplate(trueOrFalseContent.LoadDataTemplate);
            trueOrFalseContent.parentValues = new object[] { trueOrFalseTemplate, resources, this };
            resources.Add("TRUEORFALSE", trueOrFalseTemplate);

            var freeTextContent = new FreeTextTemplateContent { root = this };
            var freeTextTemplate = new DataTemplate(freeTextContent.LoadDataTemplate);
            freeTextContent.parentValues = new object[] { freeTextTemplate, resources, this };
            resources.Add("FREETEXT", freeTextTemplate);

            var questionTypeSelector = new QuestionTypeDataTemplateSelector
            {
                AGREEORNOTTemplate = agreeOrNotTemplate,
                FILLINBLANKSTemplate = fillInBlanksTemplate,
                FREETEXTTEMPLATE = freeTextTemplate,
                MULTIPLECHOICETemplate = multipleChoiceTemplate,
                TRUEORFALSETemplate = trueOrFalseTemplate
            };
            resources.Add("QuestionTypeDataTemplateSelector", questionTypeSelector);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = (Color)Application.Current.Resources["SubPageBackgroundColor"];
            NavigationPage.SetHasBackButton(this, false);

            // Navigation bar: title and back arrow
            var navigationTitle = new NavigationTitleView { HorizontalOptions = LayoutOptions.StartAndExpand };
            navigationTitle.SetBinding(NavigationTitleView.TitleProperty, "Assessment_Assessment");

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

            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleLayout.Children.Add(navigationTitle);
            titleLayout.Children.Add(backImage);
            NavigationPage.SetTitleView(this, titleLayout);

            // Containers
            var rootGrid = new Grid();

            grid_LayoutRootLoading = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var contentFrame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.FromHex("#E9E9E9"),
                HasShadow = true
            };
            contentFrame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");

            var contentLayout = new StackLayout();

            var contentGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            contentGrid.SetBinding(VisualElement.OpacityProperty, "LayoutRootOpacity", BindingMode.OneWay);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6.8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var questionArea = new Grid();
            questionArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            questionArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            questionArea.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var listContainer = new Grid
            {
                Margin = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            listContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Loading indicator
            var activityIndicator = new ActivityIndicator
            {
                AutomationId = "aid_exmdt_act",
                Color = (Color)Application.Current.Resources["ActivityIndicatorColor"]
            };
            AutomationProperties.SetHelpText(activityIndicator, "aid_exmdt_act");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "ActIndRunning", BindingMode.OneWay);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "ActIndRunning", BindingMode.OneWay);
            grid_LayoutRootLoading.Children.Add(activityIndicator);
            rootGrid.Children.Add(grid_LayoutRootLoading);

            // Level and section header
            var headerGrid = new Grid { Padding = new Thickness(10, 10, 10, 0) };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var levelLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#88898E"),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            var levelLabel = new Label { AutomationId = "aid_exmdt_lvldesc_label", Style = labelStyle };
            AutomationProperties.SetHelpText(levelLabel, "aid_exmdt_lvldesc_label");
            levelLabel.SetBinding(Label.TextProperty, "LevelDescription", BindingMode.OneWay);
            levelLayout.Children.Add(levelLabel);
            headerGrid.Children.Add(levelLayout, 0, 0);

            var sectionLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#88898E"),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            var sectionLabel = new Label { AutomationId = "aid_exmdt_secdesc_label", Style = labelStyle };
            AutomationProperties.SetHelpText(sectionLabel, "aid_exmdt_secdesc_label");
            sectionLabel.SetBinding(Label.TextProperty, "SectionDescription", BindingMode.OneWay);
            sectionLayout.Children.Add(sectionLabel);
            headerGrid.Children.Add(sectionLayout, 1, 0);

            var headerScroll = new ScrollView { Content = headerGrid };
            mainGrid.Children.Add(headerScroll, 0, 0);

            // Exam title
            var examTitleLabel = new Label
            {
                AutomationId = "aid_exmdt_exmtlt_label",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetHelpText(examTitleLabel, "aid_exmdt_exmtlt_label");
            examTitleLabel.SetBinding(Label.TextProperty, "ExamTitle", BindingMode.OneWay);
            mainGrid.Children.Add(examTitleLabel, 0, 1);

            // Question number and timer
            var infoGrid = new Grid
            {
                ColumnSpacing = 0,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var questionInfoGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            questionInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            questionInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var questionBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            questionBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#5750F5"));
            questionBackground.SetValue(GradientBackground.HorizontalProperty, true);
            questionBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#457BF9"));
            questionBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            questionBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            questionInfoGrid.Children.Add(questionBackground);

            var questionLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            var questionLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                AutomationId = "aid_exmdt_qust_label",
                FontSize = 17,
                TextColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(questionLabel, "aid_exmdt_qust_label");
            questionLabel.SetBinding(Label.TextProperty, "Question");
            questionLayout.Children.Add(questionLabel);

            var questionSnoLabel = new Label
            {
                Margin = new Thickness(3, 0, 0, 0),
                AutomationId = "aid_exmdt_qustsno_label",
                FontSize = 17,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(questionSnoLabel, "aid_exmdt_qustsno_label");
            questionSnoLabel.SetBinding(Label.TextProperty, "QuestionSno");
            questionLayout.Children.Add(questionSnoLabel);
            questionInfoGrid.Children.Add(questionLayout);
            infoGrid.Children.Add(questionInfoGrid, 0, 0);

            var timerGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            timerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            timerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var timerBackground = new GradientBackground
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.85,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            timerBackground.SetValue(GradientBackground.EndColorProperty, Color.FromHex("#F856A0"));
            timerBackground.SetValue(GradientBackground.HorizontalProperty, true);
            timerBackground.SetValue(GradientBackground.StartColorProperty, Color.FromHex("#FD585E"));
            timerBackground.SetValue(GradientBackground.xRadiusProperty, 0f);
            timerBackground.SetValue(GradientBackground.yRadiusProperty, 0f);
            timerGrid.Children.Add(timerBackground);

            var timerLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            var timerLabel = new Label
            {
                Margin = new Thickness(10, 0, 2, 0),
                AutomationId = "aid_exmdt_timer_label",
                FontSize = 17,
                TextColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(timerLabel, "aid_exmdt_timer_label");
            timerLabel.SetBinding(Label.TextProperty, "Timer");
            timerLayout.Children.Add(timerLabel);

            var examTimeLabel = new Label
            {
                Margin = new Thickness(2, 0, 2, 0),
                AutomationId = "aid_exmdt_exmtime_label",
                FontSize = 17,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetHelpText(examTimeLabel, "aid_exmdt_exmtime_label");
            examTimeLabel.SetBinding(Label.TextProperty, "ExamTime");
            timerLayout.Children.Add(examTimeLabel);
            timerGrid.Children.Add(timerLayout);
            infoGrid.Children.Add(timerGrid, 1, 0);
            questionArea.Children.Add(infoGrid, 0, 0);

            // Answers list
            GlobalList = new ListView
            {
                Margin = new Thickness(5, 5, 10, 0),
                AutomationId = "aid_exmdt_glblst_lstview",
                BackgroundColor = Color.FromHex("#CEE6E8"),
                HasUnevenRows = true
            };
            AutomationProperties.SetHelpText(GlobalList, "aid_exmdt_glblst_lstview");
            GlobalList.SetBinding(ListView.HeaderProperty, new Binding("."));
            GlobalList.ItemTapped += ListItemTapped;
            GlobalList.ItemTemplate = questionTypeSelector;
            GlobalList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "AssessmentQueAns", BindingMode.OneWay);
            GlobalList.SeparatorVisibility = SeparatorVisibility.None;
            GlobalList.VerticalOptions = LayoutOptions.StartAndExpand;

            var headerContent = new ListHeaderTemplateContent { root = this };
            var headerTemplate = new DataTemplate(headerContent.LoadDataTemplate);
            headerContent.parentValues = new object[]
            {
                headerTemplate, GlobalList, listContainer, questionArea, mainGrid,
                contentGrid, contentLayout, contentFrame, rootGrid, this
            };
            GlobalList.HeaderTemplate = headerTemplate;

            listContainer.Children.Add(GlobalList);
            questionArea.Children.Add(listContainer, 0, 1);
            mainGrid.Children.Add(questionArea, 0, 2);

            // Save and next
            var footerGrid = new Grid();
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var saveFrame = new Frame
            {
                Padding = new Thickness(50, 10, 50, 10),
                BackgroundColor = Color.FromHex("#664C59"),
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveAnsweredQuestion");
            saveFrame.GestureRecognizers.Add(saveTap);

            var saveLabel = new Label
            {
                FontSize = 22,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            saveLabel.SetBinding(Label.TextProperty, "Common_Save");
            saveFrame.Content = saveLabel;
            footerGrid.Children.Add(saveFrame, 0, 2, 0, 1);

            var nextImage = new Image
            {
                Margin = new Thickness(0, 3, 0, 3),
                AutomationId = "aid_exmdt_back_image",
                Source = "ic_arrow.png"
            };
            AutomationProperties.SetHelpText(nextImage, "aid_exmdt_back_image");
            var nextTap = new TapGestureRecognizer();
            nextTap.SetBinding(TapGestureRecognizer.CommandProperty, "NextQuestionTapped");
            nextImage.GestureRecognizers.Add(nextTap);
            footerGrid.Children.Add(nextImage, 1, 0);
            mainGrid.Children.Add(footerGrid, 0, 3);

            contentGrid.Children.Add(mainGrid);
            contentLayout.Children.Add(contentGrid);
            contentFrame.Content = contentLayout;
            rootGrid.Children.Add(contentFrame);

            Content = rootGrid;
        }

        // The item templates the view above names: each hands its cell over from the page's builders.
        private sealed class AgreeOrNotTemplateContent
        {
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
            /// <summary>
            /// Called by the data template each time the list needs a new agree-or-not cell.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateAgreeOrNotCell();
        }

        private sealed class FillInBlanksTemplateContent
        {
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
            /// <summary>
            /// Called each time the list needs a new fill-in-the-blanks cell.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateFillInBlanksCell();
        }

        private sealed class MultipleChoiceTemplateContent
        {
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
            /// <summary>
            /// Called each time the list needs a new multiple-choice cell.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateMultipleChoiceCell();
        }

        private sealed class TrueOrFalseTemplateContent
        {
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
            /// <summary>
            /// Called each time the list needs a new true-or-false cell.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateTrueOrFalseCell();
        }

        private sealed class FreeTextTemplateContent
        {
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
            /// <summary>
            /// Called each time the list needs a new free-text cell.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateFreeTextCell();
        }

        private sealed partial class ListHeaderTemplateContent
        {
            /// <summary>
            /// Holds the header template and the chain of enclosing layouts down to the page, set
            /// when the header template is created.
            /// </summary>
            internal object[] parentValues;
            internal ExaminationDetailsPage root;
        }

        // The multiple-choice, true/false and free-text cells as ExaminationDetailsPage.xaml
        // describes them (its item template, "boolCell" and "freeTextCell").
        private ViewCell CreateMultipleChoiceCell()
        {
            // Each multiple-choice cell gets its own name scope, so "ChoiceLabel" is looked up
            // within that cell and does not clash with the same name in other rows.
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            // Attached before any binding context arrives, so the handler also runs for the first
            // item shown in the cell.
            cell.BindingContextChanged += OnMultipleCellBindingChanged;

            var grid = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                BackgroundColor = Color.FromHex("#CEE6E8"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The 1:9 star split gives the checkbox a tenth of the row width and the choice text
            // the rest.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

            var choiceCheckbox = new Checkbox
            {
                AutomationId = "aid_exmdt_multcho_chkbx",
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30
            };
            AutomationProperties.SetHelpText(choiceCheckbox, "aid_exmdt_multcho_chkbx");
            choiceCheckbox.SetValue(Checkbox.CheckboxBackgroundColorProperty, Color.FromHex("#4F7779"));
            // The two-way binding writes the tick back to the item's MultiChoiceSelected, and the
            // CheckedChanged handler runs as well.
            choiceCheckbox.SetBinding(Checkbox.CheckedProperty, "MultiChoiceSelected", BindingMode.TwoWay);
            choiceCheckbox.SetValue(Checkbox.TickColorProperty, Color.White);
            choiceCheckbox.CheckedChanged += OnMultiChoiceCheckChanged;
            grid.Children.Add(choiceCheckbox, 0, 0);

            var choiceLabel = new Label
            {
                AutomationId = "aid_exmdt_choice_label",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#4F7779"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetHelpText(choiceLabel, "aid_exmdt_choice_label");
            ((INameScope)nameScope).RegisterName("ChoiceLabel", choiceLabel);
            choiceLabel.StyleId = "ChoiceLabel";
            choiceLabel.SetBinding(Label.TextProperty, "Choice");
            grid.Children.Add(choiceLabel, 1, 0);

            cell.View = grid;
            return cell;
        }

        private ViewCell CreateTrueOrFalseCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            // The per-cell scope lets "ChoiceRadio" be found within this cell only.
            NameScope.SetNameScope(cell, nameScope);
            cell.BindingContextChanged += OnboolCellBindingChanged;

            var choiceRadio = new BindableRadioGroup
            {
                Margin = new Thickness(10),
                AutomationId = "aid_exmdt_chorad_bindradgrp"
            };
            AutomationProperties.SetHelpText(choiceRadio, "aid_exmdt_chorad_bindradgrp");
            ((INameScope)nameScope).RegisterName("ChoiceRadio", choiceRadio);
            choiceRadio.StyleId = "ChoiceRadio";
            choiceRadio.SetBinding(BindableRadioGroup.ItemsSourceProperty, "TrueorFalse");
            choiceRadio.SetBinding(StackLayout.OrientationProperty, "Orientation");
            // The selected radio follows the item's SelectedChoiceIndex.
            choiceRadio.SetBinding(BindableRadioGroup.SelectedIndexProperty, "SelectedChoiceIndex");
            choiceRadio.SetValue(BindableRadioGroup.FontSizeProperty, 18d);
            choiceRadio.SetValue(BindableRadioGroup.TextColorProperty, Color.FromHex("#4F7779"));
            choiceRadio.CheckedChanged += OnTrueOrFalseChanged;

            cell.View = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.FromHex("#CEE6E8"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { choiceRadio }
            };
            return cell;
        }

        private ViewCell CreateFreeTextCell()
        {
            var feedbackLabel = new Label
            {
                FontSize = 19,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#4F7779")
            };
            feedbackLabel.SetBinding(Label.TextProperty, "FeedbackText");

            // With TextChanges the editor grows as the user types, and the list's uneven rows let
            // the cell height follow it.
            var answerEditor = new Editor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                BackgroundColor = Color.FromHex("#408D7B"),
                IsSpellCheckEnabled = false,
                TextColor = Color.White
            };
            // The two-way binding stores the typed answer in the item's FreeTextDescription.
            answerEditor.SetBinding(Editor.TextProperty, "FreeTextDescription", BindingMode.TwoWay);

            // The Resources lookup of "frmStyle" throws KeyNotFoundException if
            // InitializeComponent has not registered that style yet.
            return new ViewCell
            {
                View = new StackLayout
                {
                    Margin = new Thickness(10, 10, 5, 0),
                    BackgroundColor = Color.FromHex("#CEE6E8"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        feedbackLabel,
                        new Frame { Style = (Style)Resources["frmStyle"], Content = answerEditor }
                    }
                }
            };
        }
    }
}
