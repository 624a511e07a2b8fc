/*
 * A page that binds itself to an AssignAssignmentPageModel and builds two list row templates in
 * code: checkbox rows for a geo tree and question rows with edit and delete icons. A static field
 * can hold one shared instance, created on first request and released by destoryInctance. Checkbox
 * changes go to GeoHierarchyStatusChanged, which reads the model's Treedisabled flag to decide
 * whether to leave the page or refresh the node list. The icon taps forward to the model's editTap
 * and deleteTap without passing any row data.
 */
using GALTETRO.i18n;
using GALTETRO.Models;
using GALTETRO.Models.AppModels;
using GALTETRO.Models.LocalModels;
using GALTETRO.ViewModel;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignAssignmentPage : ContentPage
    {
        /// <summary>
        /// Shared page instance; stays null until getInstance is first called and again after
        /// destoryInctance.
        /// </summary>
        private static AssignAssignmentPage assignAssignmentPages;

        /// <summary>
        /// Lazily creates the page on first call and returns that same object on later calls until
        /// destoryInctance clears it.
        /// </summary>
        public static AssignAssignmentPage getInstance()
        {
            if (assignAssignmentPages == null)
            {
                assignAssignmentPages = new AssignAssignmentPage();
            }

            return assignAssignmentPages;
        }


        /// <summary>
        /// Only drops the static reference, so the next getInstance builds a fresh page and model;
        /// pages already on the navigation stack are not touched.
        /// </summary>
        public static void destoryInctance()
        {
            if (assignAssignmentPages != null)
            {
                assignAssignmentPages = null;
            }
        }

        public AssignAssignmentPage()
        {
            // The model is set before InitializeComponent so bindings created while loading the
            // markup already have their source; every handler below casts BindingContext back to
            // this model type.
            this.BindingContext = new AssignAssignmentPageModel();
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            // Must come after InitializeComponent, because Solidbar and AnonymousBar are the named
            // elements that call creates; before it they are null.
            Solidbar.Content = GetSolidContent();
            AnonymousBar.Content = GetAnonymousContent();
            // Lowercasing lets "iOS" match "ios".
            if (Device.RuntimePlatform.ToString().ToLower().Equals("ios"))
            {
                BackBTN.HorizontalOptions = LayoutOptions.Start;
            }
        }



        /// <summary>
        /// 页面显示
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The as cast yields null if BindingContext has been replaced, and the calls below
            // would then throw.
            AssignAssignmentPageModel model = this.BindingContext as AssignAssignmentPageModel;
            model.OnAppearing();
            // Runs after model.OnAppearing so IsolateVisibility follows whatever Treedisabled
            // value that call leaves; the two label lists are then emptied on every appearance.
            GeoHierarchyStatus(model.Treedisabled);
            model.factor_label_list.Clear();
            model.geo_label_list.Clear();

        }

        /// <summary>
        /// 页面背景点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Data_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 定义DataTemplate(方法)
        /// </summary>
        /// <returns></returns>
        protected DataTemplate GetSolidContent()
        {
            // The factory runs once per cell the list creates, so each row gets its own controls
            // and handler subscription.
            return new DataTemplate(() =>
            {

            var viewCell = new ViewCell();
            var grid = new Grid
            {
              Margin = new Thickness(0, 0, 0, 10),
              ColumnDefinitions = 
                                    {
                        new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
              Children =
                                    {
                         new ContentView{
                        }.Column(0)
                        .Bind(VisualElement.WidthRequestProperty, "NodeWidth"),
                         new Checkbox {
                            Margin = new Thickness(10, 0, 0, 0),
                            AutomationId="aid_asam_checkbox5",
                            CheckboxBackgroundColor=Color.FromRgba(82, 138, 249, 255),
                            TickColor=Color.FromRgba(255, 255, 255, 255),
                        }.Column(1)
                        .Invoke(p => AutomationProperties.SetHelpText(p, "aid_asam_checkbox5"))
                        .Bind(Checkbox.CheckedProperty, "Selected", BindingMode.TwoWay)
                        .Invoke(p=>p.CheckedChanged+= new System.EventHandler<CheckedChangedEventArgs>(this.GeoHierarchyStatusChanged))
                        .Height(30)
                        .Bind(VisualElement.IsEnabledProperty, "Treedisabled", BindingMode.TwoWay)
                        .Width(30),
                         new StackLayout {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Children = {
                                     new Label {
                                        AutomationId="aid_asam_name_label",
                                    }.Invoke(p => AutomationProperties.SetHelpText(p, "aid_asam_name_label"))
                                    .Bind(Label.TextProperty, "Name")
                                }
                        }.Column(2),
                    },
                };

                viewCell.View = grid;
                return viewCell;
            });
        }

        /// <summary>
        /// 定义DataTemplate(方法)
        /// </summary>
        /// <returns></returns>
        protected DataTemplate GetAnonymousContent()
        {
            // Question row: the text sits on the left and the two icons are pushed to the right
            // end by EndAndExpand.
            return new DataTemplate(() =>
            {

                var viewCell = new ViewCell();
                var grid = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 10),
                    Padding = new Thickness(10),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromRgba(238, 238, 238, 255),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                                    {
                        new Label {
                            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                            TextColor = Color.FromRgba(91, 92, 92, 255),
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                        }.Bind(Label.TextProperty, "QuestionText"),
                           
                               new StackLayout {
                                   Orientation = StackOrientation.Horizontal,
                                   HorizontalOptions = LayoutOptions.EndAndExpand,

                               Children = {
                                new Plugin.CrossPlatformTintedImage.Abstractions.TintedImage {
                                        Source = "actionbar_edit.png",
                                        VerticalOptions=LayoutOptions.CenterAndExpand,
                                        TintColor= Color.FromRgba(81, 188,248, 255),
                                       }.Bind(VisualElement.IsVisibleProperty, "IsEditVisible", BindingMode.TwoWay)
                                .Invoke(p => p.GestureRecognizers.Add(new TapGestureRecognizer
                                {
                                    Command = new Command(() => {
                                        // The tap passes the image as sender and null event args;
                                        // EditQuestionTapped uses neither, so the model decides
                                        // which question is affected.
                                        this.EditQuestionTapped(p, null);
                                    })
                                }))
                                ,
                                  new Plugin.CrossPlatformTintedImage.Abstractions.TintedImage {
                                        Source = "ic_actiondelete.png",
                                      VerticalOptions=LayoutOptions.CenterAndExpand,
                                       TintColor= Color.FromRgba(241, 98, 118, 255),
                                       }.Bind(VisualElement.IsVisibleProperty, "IsDeleteVisible", BindingMode.TwoWay)
                                       .Bind(VisualElement.IsEnabledProperty, "IsDeleteEnabled", BindingMode.TwoWay)
                                .Invoke(p => p.GestureRecognizers.Add(new TapGestureRecognizer
                                {
                                    Command = new Command(() => {
                                        // Same pattern as edit; IsDeleteEnabled can turn off the
                                        // image's gesture without hiding it.
                                        this.DeleteQuestionTapped(p, null);
                                    })
                                }))
                            },


                        },


                    }
                };


                viewCell.View = grid;
                return viewCell;
            });

        }

        //地理层级状态更改事件
        private void GeoHierarchyStatusChanged(object sender, CheckedChangedEventArgs e)
        {
            AssignAssignmentPageModel model = this.BindingContext as AssignAssignmentPageModel;
            // The flag is read before RefreshCanExecute so a change caused by that refresh can be
            // detected below; a null Treedisabled would throw at Equals.
            String checkvalues = model.Treedisabled;
            if (checkvalues.Equals("0"))
            {
                // With "0" the geo labels are cleared and the commands are refreshed, and nothing
                // else happens.
                model.geo_label_list.Clear();
                model.RefreshCanExecute();
            }
            else
            {
                model.RefreshCanExecute();
                // String != compares values, so this branch runs only when the refresh changed the
                // flag's text, e.g. from "1" to "0".
                if (model.Treedisabled != checkvalues)
                {
                    // PopAsync is not awaited, so the model calls below run straight away while
                    // the page is leaving.
                    Navigation.PopAsync(true);
                    model.NotCheckAssignmentListEven(0);
                    model.geo_label_list.Clear();
                    model.RefreshCanExecute();
                }

                // When the flag is unchanged, e.g. still "1", visibility is synced, the node list
                // is reloaded and NotCheckAssignmentListEven is called with 2.
                if (model.Treedisabled == checkvalues)
                {
                    GeoHierarchyStatus(model.Treedisabled);
                    model.SetNodeloadList();
                    model.NotCheckAssignmentListEven(2);
                }
            }
        }

        //Geo层级判断
        private void GeoHierarchyStatus(String checkvalues)
        {
            AssignAssignmentPageModel model = this.BindingContext as AssignAssignmentPageModel;
            // Only the exact string "1" shows the isolate area; "0", "2" or any other non-null
            // value hides it.
            if (checkvalues.Equals("1"))
            {
                model.IsolateVisibility = true;
            }
            else
            {
                model.IsolateVisibility = false;
            }
        }

        //Edit
        private void EditQuestionTapped(object sender, EventArgs e)
        {
            AssignAssignmentPageModel model = this.BindingContext as AssignAssignmentPageModel;
            // Edit and delete both delegate entirely to the model; the page passes no item or
            // index.
            model.editTap();
        }

        //Delete
        private void DeleteQuestionTapped(object sender, EventArgs e)
        {
            AssignAssignmentPageModel model = this.BindingContext as AssignAssignmentPageModel;
            model.deleteTap();
        }

    }
}
