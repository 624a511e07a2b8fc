/*
 * Builds the dashboard screen: it wires the XAML elements, sets header colours from language and
 * network messages, and turns the page model's visibility flags into a set of module tiles.
 * Control runs from the constructor, a market change or a language change into ChangeLanguageTags,
 * which resolves the current language and then calls LoadCategoryItems to count the enabled
 * modules and start portrait menu creation on another thread. User preferences for user type,
 * market, chosen language and default language are the shared state that the handlers read and
 * rewrite before reloading. GlobalTapped and QueueShow drive the quick-tour overlays.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using Plugin.Connectivity;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Public handles to the XAML-named grids and scroll views, assigned in the constructor so
        /// code outside the page can reach them.
        /// </summary>
        public StackLayout DashboardGridControl;
        public StackLayout DashboardGridControltemp;
        public ScrollView DashboardScrollControl;
        public ScrollView DashboardScrollControltemp;
        /// <summary>
        /// Read once when the page is created. Any stored user type above 1 (2, 3 or 4) counts as
        /// supervisor. Market_Tapped refreshes this value after a market switch, but UserTypeId is
        /// not refreshed.
        /// </summary>
        public bool IsSupervisor = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) > 1;
        public int UserTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);

        private DashboardPageModel PageModel => BindingContext as DashboardPageModel;
        private GlobalAlert GlobalAlert = new GlobalAlert();
        /// <summary>
        /// Starts as a single empty entry and is replaced only when LoadCategoryItems finds at
        /// least one enabled module, so with no modules it keeps its previous value.
        /// </summary>
        private string[] moduleNames = new string[] { string.Empty };
        /// <summary>
        /// Comma-joined names of the enabled modules, rebuilt from empty on every LoadCategoryItems
        /// call.
        /// </summary>
        public string moduleEnableDisable = string.Empty;

        /// <summary>
        /// Set by GlobalTapped so that QueueShow shows the tour even when the stored quick-tour
        /// preference is already true.
        /// </summary>
        public bool isGlobal = false;
        /// <summary>
        /// LoadCategoryItems resets moduleCount and loopCount on every call. tapCount is only
        /// incremented, by QueueShow's dashboard step.
        /// </summary>
        public int moduleCount = 0, loopCount = 0, tapCount = 0;

        /// <summary>
        /// Dashborad page info
        /// </summary>
        public DashboardPage()
        {
            try
            {
                InitializeComponent();
                DependencyService.Get<IUtils>().ChangePrimaryColor("#FFFFFF", "D");
                tourlayoutBG.IsVisible = false;
                tourlayout.IsVisible = false;
                taplayout.IsVisible = false;
                DashboardGridControl = DashboardGrid;
                DashboardGridControltemp = DashboardGridtemp;
                DashboardScrollControl = DashboardScroll;
                DashboardScrollControltemp = DashboardScrolltemp;
                // One tile template object is shared by all three collections, so a change to
                // CreateTileTemplate affects Mandatory, Recommend and Popular alike.
                Mandatory.ItemTemplate = Recommend.ItemTemplate = Popular.ItemTemplate = CreateTileTemplate();
                if (CrossConnectivity.Current.IsConnected)
                {
                    Header.BackgroundColor = Color.FromHex("#FFFFFF");
                    ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#FFFFFF");
                }
                else
                {
                    Header.BackgroundColor = Color.FromHex("#FFFFFF");
                    ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#FFFFFF");
                }

                // Any non-empty message on the language channel reloads the labels and tiles. An
                // empty or null message is ignored.
                MessagingCenter.Subscribe<string>(this, Constants.GETLANGUAGE, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        ChangeLanguageTags();
                    }
                });

                // The network message is "Y" (case ignored) for online; any other non-empty text
                // selects the offline colour.
                MessagingCenter.Subscribe<string>(this, Constants.NETWORKCHANGESTATE, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        if (message.Equals("Y", StringComparison.OrdinalIgnoreCase))
                        {
                            Header.BackgroundColor = App.OlineColor;
                        }
                        else
                        {
                            Header.BackgroundColor = App.OfflineColor;
                        }
                    }
                });

                // A stored user type of 0 hides the grid and skips loading the tiles.
                if (UserTypeId != 0)
                {
                    DashboardGrid.IsVisible = true;
                    // After the resolver has bound the page model, which the tiles read.
                    Device.BeginInvokeOnMainThread(ChangeLanguageTags);
                }
                else
                {
                    DashboardGrid.IsVisible = false;
                }
            }
            catch (Exception Ex)
            {
                PageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Constructor(Page)");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Requests the side menu to be presented
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before the send and cleared after it, so a tap that re-enters
                // during the send does not post a second "Ispresented" message.
                if (!PageModel.IsNavigated)
                {
                    PageModel.IsNavigated = true;
                    MessagingCenter.Send<string>("Start", "Ispresented");
                    PageModel.IsNavigated = false;
                }
            }
            catch (Exception Ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "TapGestureRecognizer_Tapped(Page)");
            }
        }

        /// <summary>
        /// For Changing Selected Language tags to already in laguage DB Contains
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Language_Tapped(object sender, EventArgs e)
        {
            try
            {
                //// This code is for language picker
                //Action to display in the action sheet
                string DialogHeading = App.GlobalAlertManager.GetLanguageText("Common_Language", AppResources.Common_Language);
                // The Cancel text is looked up in the same way as the heading, so the comparison
                // with the chosen action below matches the button the sheet actually showed.
                string CancelStr = App.GlobalAlertManager.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
                var ActionSheetValue = new System.Collections.Generic.List<string>();
                var LangTags = App.OfflineDataAccessManager.GetLanguage();
                // The sheet lists each language by name. The choice is later mapped back to its id
                // by matching that name.
                ActionSheetValue = LangTags.Select(x => x.LanguageName).ToList();
                string action = await DisplayActionSheet(DialogHeading, CancelStr, null, ActionSheetValue.ToArray());

                // An empty result or the Cancel text means nothing was picked, and the current
                // language is left unchanged.
                if (!string.IsNullOrEmpty(action) && !action.Equals(CancelStr))
                {
                    // This shows the language name only briefly, because ChangeLanguageTags below
                    // replaces it with the language code.
                    this.Language.Text = action;
                    var langTags = App.OfflineDataAccessManager.GetLanguage();
                    // FirstOrDefault gives 0 when no language has this name. ChangeLanguageTags
                    // treats 0 as "none chosen" and falls back to the default language.
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.CHOOSENLANGUAGE, (langTags.Where(x => x.LanguageName == action).Select(x => x.LanguageId)).FirstOrDefault());
                    ChangeLanguageTags();

                    ////change language
                    MessagingCenter.Send<string>("GetLanguage", Constants.GETLANGUAGE);
                    // Rebuilt after the new language id is stored, so the cached tags are read
                    // again in the new language.
                    App.staticLanguageTags = new StaticLanguageTags();

                    // This local variable shadows the field and reads the current stored user
                    // type.
                    int UserTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                    string UserRole = string.Empty;
                    // The role text stored under USERTYPE is relocalised: 4 is Admin, 3 Trainer, 2
                    // Supervisor and 1 Normal User. Any other value stores an empty string.
                    if (UserTypeId.Equals(4))
                    {
                        UserRole = App.GlobalAlertManager.GetLanguageText("Common_Admin", AppResources.Common_Admin);
                    }
                    else if (UserTypeId.Equals(3))
                    {
                        UserRole = App.GlobalAlertManager.GetLanguageText("Common_Trainer", AppResources.Common_Trainer);
                    }
                    else if (UserTypeId.Equals(2))
                    {
                        UserRole = App.GlobalAlertManager.GetLanguageText("Common_Supervisor", AppResources.Common_Supervisor);
                    }
                    else if (UserTypeId.Equals(1))
                    {
                        UserRole = App.GlobalAlertManager.GetLanguageText("Common_NormalUser", AppResources.Common_NormalUser);
                    }
                    DependencyService.Get<IUserPreferences>().SetString(Constants.USERTYPE, UserRole);
                }
            }
            catch (Exception Ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Language_Tapped(Page)");
            }
        }

        /// <summary>
        /// Market details selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Market_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Once shown, the progress dialog is hidden only at the end of the try block.
                PageModel.ShowProgressDialog(true);
                string DialogHeading = App.GlobalAlertManager.GetLanguageText("MobileTag_SOLVATIAMarket", AppResources.MobileTag_SOLVATIAMarket);
                string CancelStr = App.GlobalAlertManager.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
                string MarketSelected = await DisplayActionSheet(DialogHeading, CancelStr, null, this.PageModel.Markets.ToArray());

                if (!string.IsNullOrEmpty(MarketSelected) && MarketSelected != CancelStr)
                {
                    this.PageModel.Market = MarketSelected;
                    int MarketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                    // The reload below runs only when the picked market's id differs from the
                    // stored MARKETID. Picking the current market again changes only the displayed
                    // name.
                    if (!MarketId.Equals((this.PageModel.MarketsDetail.Where(x => x.DisplayName == MarketSelected).Select(x => x.MarketId)).FirstOrDefault()))
                    {
                        // The looked-up id is written to the preference and to the page model's
                        // marketId in one statement.
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, PageModel.marketId = (this.PageModel.MarketsDetail.Where(x => x.DisplayName == MarketSelected).Select(x => x.MarketId)).FirstOrDefault());
                        // Fetches the user's type for the new market. The USERTYPEID read on the
                        // next line depends on this call having updated that preference.
                        await GlobalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), (this.PageModel.MarketsDetail.Where(x => x.DisplayName == MarketSelected).Select(x => x.MarketId)).FirstOrDefault());

                        if (DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) != 0)
                        {
                            // The supervisor flag is recomputed with the same rule (type above 1)
                            // and copied to both the page and its model before the tiles are
                            // rebuilt.
                            IsSupervisor = PageModel.IsSupervisor = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) > 1;
                            DashboardGrid.IsVisible = true;
                            this.PageModel.GetMarketDetails();
                            PageModel.GetuserPrivilegeDetails();
                            ChangeLanguageTags();
                        }
                        else
                        {
                            DashboardGrid.IsVisible = false;
                        }
                    }
                }

                PageModel.ShowProgressDialog(false);
            }
            catch (Exception Ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Market_Tapped(Page)");
            }
        }

        /// <summary>
        /// For Binding the Language tags to Labels and Caption
        /// </summary>
        public async void ChangeLanguageTags()
        {
            try
            {
                var LangTags = App.OfflineDataAccessManager.GetLanguage();
                int languageId = 0;

                // A chosen language of 0 means none was picked, so the default language id is used
                // instead.
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE) == 0)
                {
                    languageId = DependencyService.Get<IUserPreferences>().GetInt(Constants.DEFAULTLANGUAGE);
                }
                else
                {
                    languageId = DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE);
                }

                // Shows the language code, not the name. If no language has this id,
                // FirstOrDefault gives null.
                this.Language.Text = LangTags.Where(x => x.LanguageId == languageId).Select(x => x.LanguageCode).FirstOrDefault();

                // The tiles are rebuilt with the page's supervisor flag, so the Assign module
                // appears only for supervisors.
                await LoadCategoryItems(IsSupervisor);
            }
            catch (Exception Ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "ChangeLAnguageTags(Page)");
            }
        }

        /// <summary>
        /// Turns the page model's visibility flags into a comma list of module names and a count,
        /// then picks the menu size from the count. Only portrait orientation builds a menu here.
        /// In any other orientation the names and count are updated but nothing is drawn.
        /// </summary>
        public async System.Threading.Tasks.Task LoadCategoryItems(bool isSupervisor = false)
        {
            try
            {
                moduleEnableDisable = string.Empty; moduleCount = 0; loopCount = 0;
                if (PageModel.DashboardVisible)
                {
                    moduleEnableDisable += "Dashboard,";
                    moduleCount++;
                }
                if (PageModel.MyLearningVisible)
                {
                    moduleEnableDisable += "Learning,";
                    moduleCount++;
                }
                // Assign is listed only when the caller passes the supervisor flag and the model
                // also enables it. Every other module depends only on its own model flag.
                if (isSupervisor && PageModel.AssignAssessmentVisible)
                {
                    moduleEnableDisable += "Assign,";
                    moduleCount++;
                }
                if (PageModel.MyAssessmentVisible)
                {
                    moduleEnableDisable += "Assesment,";
                    moduleCount++;
                }
                if (PageModel.AssessmentResultsVisible)
                {
                    moduleEnableDisable += "MyResults,";
                    moduleCount++;
                }
                if (PageModel.NotificationVisible)
                {
                    moduleEnableDisable += "Inbox,";
                    moduleCount++;
                }
                if (PageModel.CoachingResultsVisible)
                {
                    moduleEnableDisable += "Evaluation,";
                    moduleCount++;
                }
                if (PageModel.SkillSetViewVisible)
                {
                    moduleEnableDisable += "Skill Set View,";
                    moduleCount++;
                }
                if (PageModel.EnhancementVisible)
                {
                    moduleEnableDisable += "Performance Enhancement,";
                    moduleCount++;
                }
                if (PageModel.EnhancementResultsVisible)
                {
                    moduleEnableDisable += "Performance Enhancement Results,";
                    moduleCount++;
                }
                // The trailing comma is dropped before the split. For example, with Dashboard,
                // Learning and Inbox enabled the text becomes "Dashboard,Learning,Inbox", giving
                // three names and a count of 3.
                if (moduleEnableDisable.Length > 0)
                {
                    moduleEnableDisable = moduleEnableDisable.Remove(moduleEnableDisable.Length - 1);
                    moduleNames = (moduleEnableDisable.ToString()).Split(',');
                }
                if (DependencyService.Get<IDeviceOrientation>().GetOrientation().Equals(DeviceOrientations.Portrait))
                {
                    // With no enabled modules the method returns before any menu is built.
                    if (moduleCount < 1)
                    {
                        return;
                    }
                    else if (moduleCount < 4)
                    {
                        // Menu creation is handed to App.AppManager.ActionToNewThread and is not
                        // awaited, so LoadCategoryItems returns before the menu is finished.
                        App.AppManager.ActionToNewThread(async () =>
                        {
                            await CreateMenuPortrait(1, 3);
                        });
                    }
                    else if (moduleCount < 7)
                    {
                        App.AppManager.ActionToNewThread(async () =>
                        {
                            await CreateMenuPortrait(2, 3);
                        });
                    }
                    else if (moduleCount < 10)
                    {
                        App.AppManager.ActionToNewThread(async () =>
                        {
                            await CreateMenuPortrait(3, 3);
                        });
                    }
                    else
                    {
                        App.AppManager.ActionToNewThread(async () =>
                        {
                            await CreateMenuPortrait(4, 3);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "OnSizeAllocated");
            }
        }

        /// <summary>
        /// Shows the quick-tour overlay when the user tapped the global control or the stored
        /// preference says the tour has not been done. Whenever the device is connected it then
        /// records the tour as done for the current user, even if no overlay was shown.
        /// </summary>
        public async System.Threading.Tasks.Task QueueShow()
        {
            var IsMobileQuickTourRequired = Preferences.Get("IsMobileQuickTourRequired", false);
            var tourViews = new System.Collections.Generic.List<View>();
            var tourLabels = new System.Collections.Generic.List<string>();
            var tourViewsTemp = new System.Collections.Generic.List<View>();
            var tourLabelsTemp = new System.Collections.Generic.List<string>();
            PageModel.IsNullOrEmpty();

            if (isGlobal || !IsMobileQuickTourRequired)
            {
                tourlayoutBG.IsVisible = true;
                tourlayout.IsVisible = true;
                taplayout.IsVisible = true;
                // When markets can be chosen, the tour starts on the market step: only the market
                // overlay and its message are opaque, and the page layout is disabled. Otherwise
                // it starts on the dashboard step and tapCount is advanced.
                if (PageModel.IsMarketVisible)
                {
                    PageModel.LayoutIsEnabled = false;
                    MarketDetailstemp.IsVisible = true;
                    Marketmessage.IsVisible = true;
                    dashboardmessage.Opacity = 0;
                    DashboardGridtemp.Opacity = 0;
                    traininglayouttemp.Opacity = 0;
                    trainingmessage.Opacity = 0;
                    MarketDetailstemp.Opacity = 1;
                    Marketmessage.Opacity = 1;
                }
                else
                {
                    MarketDetailstemp.Opacity = 0;
                    Marketmessage.Opacity = 0;
                    traininglayouttemp.Opacity = 0;
                    trainingmessage.Opacity = 0;
                    dashboardmessage.Opacity = 1;
                    DashboardGridtemp.Opacity = 1;
                    dashboardmessage.IsVisible = true;
                    DashboardGridtemp.IsVisible = true;
                    tapCount++;
                }
            }
            // The saved flag is true and goes with the stored user id. Offline, nothing is
            // recorded, so the preference stays false and the tour can show again later.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await App.ServiceManager.SaveQuickTourMobile(new object[] { true, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID) });
            }
        }

        public void MandatoryItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            var previous = e.PreviousSelection;
            var current = e.CurrentSelection;

            // Only the first selected item is used. It is cast with as, so anything that is not a
            // SubDocumentManagement becomes null.
            var CurrentCategory = current.FirstOrDefault() as SubDocumentManagement;
            // Clearing the selection allows the same tile to raise a selection change again the
            // next time it is tapped.
            if (Mandatory.SelectedItem != null)
            {
                Mandatory.SelectedItem = null;
            }
            // The page model's command handles opening the tapped document.
            PageModel.ItemTappedCommand.Execute(CurrentCategory);
        }

        public void RecommendItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            var previous = e.PreviousSelection;
            var current = e.CurrentSelection;

            // Handled the same way as the Mandatory list: take the first selection, clear it, then
            // pass it to the shared item command.
            var CurrentCategory = current.FirstOrDefault() as SubDocumentManagement;
            if (Recommend.SelectedItem != null)
            {
                Recommend.SelectedItem = null;
            }
            PageModel.ItemTappedCommand.Execute(CurrentCategory);
        }

        public async void GlobalTapped(object sender, EventArgs e)
        {
            try
            {
                // Setting the flag before QueueShow makes the overlay show regardless of the
                // preference. The flag is never reset in this class, so later QueueShow calls also
                // show it.
                isGlobal = true;
                await QueueShow();
            }
            catch (Exception Ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "GlobalTapped");
            }
        }
    }
}
