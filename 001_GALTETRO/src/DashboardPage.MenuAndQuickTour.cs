/*
 * Runs the dashboard's first-run quick tour and builds the module menu grid for portrait layout.
 * CreateMenuPortrait lays out tiles row by row from the page's moduleNames list and binds each
 * tile's tap to a page-model command by name. It then resets the shared loopCount index and calls
 * CreatetourPortrait, which builds the same tiles without taps into the tour overlay grid, so
 * overlay cells line up with the real ones. ShowQuickTour opens the overlay at its first step, and
 * each tap on the overlay advances the shared tapCount through the dashboard and training steps to
 * the close. PopularItemsSelected passes a picked popular item to the page model's item command.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FreshMvvm;
using GALTETRO.Global;
using Newtonsoft.Json.Linq;

namespace GALTETRO
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Shows the tour overlay and chooses the first step. When the market section is visible,
        /// the tour starts on the market step with tapCount at 0, so the first tap shows the
        /// dashboard step. Otherwise it starts on the dashboard step with tapCount at 1, so the
        /// first tap goes straight to the training steps. Being async void, any failure in the
        /// service call below is not caught here.
        /// </summary>
        public async void ShowQuickTour()
        {
            // tapCount is the step index shared with tourlayout_Tapped, so it must be reset before
            // a new tour starts.
            tapCount = 0;
            // The preference defaults to false when it was never stored. Under the condition
            // below, a missing or false value shows the tour.
            bool status = Preferences.Get("IsMobileQuickTourRequired", false);
            // isGlobal forces the tour regardless of the stored preference.
            if (isGlobal || !status) { 
                tourlayoutBG.IsVisible = true;
                tourlayout.IsVisible = true;
                taplayout.IsVisible = true;
                // The temp elements are copies placed on the overlay. Opacity picks the one
                // highlighted element while the others stay in the layout, which keeps their
                // positions aligned with the real page underneath.
                if (PageModel.IsMarketVisible)
                {
                    // Turning off the page layout for the market step keeps taps from reaching the
                    // real dashboard while the overlay is shown.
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
                    // The dashboard step has already been shown here, so the index moves past it
                    // and the first tap starts at step 1.
                    tapCount++;
                }
            }
            // The save is reported whenever there is a connection, even when the overlay was not
            // shown. It sends true with the stored user id.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await App.ServiceManager.SaveQuickTourMobile(new object[] { true, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID) });
            }
        }
        /// <summary>
        /// Each tap runs the step matching tapCount and then adds one to it. The checks are
        /// separate ifs, not else-ifs. A step whose section is hidden adds one to tapCount itself
        /// and falls through to the next check in the same tap. Steps are 0 dashboard, 1 mandatory
        /// training, 2 recommended training, 3 popular training and 4 close. For example, if all
        /// three training sections are hidden, a tap at 1 runs 1→2→3→4 and closes the tour at once.
        /// After the close, tapCount ends at 5 and later taps match no step.
        /// </summary>
        public async void tourlayout_Tapped(object sender, EventArgs e)
        {
            // Any exception is shown to the user as an alert rather than ending the handler.
            try
            {
                
                // Step 0 is reached only when the tour started on the market step. It switches the
                // highlight from market to the dashboard grid.
                if (tapCount.Equals(0))
                {

                    MarketDetailstemp.Opacity = 0;
                    Marketmessage.Opacity = 0;
                    traininglayouttemp.Opacity = 0;
                    trainingmessage.Opacity = 0;
                    dashboardmessage.Opacity = 1;
                    DashboardGridtemp.Opacity = 1;
                    dashboardmessage.IsVisible = true;
                    DashboardGridtemp.IsVisible = true;
                }
                // Step 1 highlights mandatory training inside the training copy. Only one of the
                // three training sub-sections is fully opaque at a time.
                if (tapCount.Equals(1))
                {
                    #region "Training tour"
                    if (PageModel.MadatoryTrainingIsVisible)
                    {
                        traininglayouttemp.IsVisible = true;
                        traininglayouttemp.Opacity = 1;
                        trainingmessage.Opacity = 1;
                        MarketDetailstemp.Opacity = 0;
                        Marketmessage.Opacity = 0;
                        dashboardmessage.Opacity = 0;
                        DashboardGridtemp.Opacity = 0;
                        MadatoryTrainingtemp.IsVisible = true;
                        trainingmessage.IsVisible = true;
                        MadatoryTrainingtemp.Opacity = 1;
                        PopularTrainingtemp.Opacity = 0;
                        RecommendedTrainingtemp.Opacity = 0;
                        trainingmessage.Text = "You can view the mandatory training";
                    }
                    else
                    {
                        // Skipping to step 2 lets the recommended-training check below run within
                        // the same tap.
                        tapCount++;
                    }
                    // Both scroll views are moved on step 1 even when mandatory training is
                    // skipped, so the real page and its overlay copy stay at the same offset for
                    // the training steps that follow.
                    await DashboardScroll.ScrollToAsync(PopularTraining, ScrollToPosition.End, false);
                    await DashboardScrolltemp.ScrollToAsync(PopularTrainingtemp, ScrollToPosition.End, false);
                }
                // Step 2 highlights recommended training, or skips on to step 3 when that section
                // is hidden.
                if (tapCount.Equals(2))
                {
                    if (PageModel.RecommendedTrainingIsVisible)
                    {
                        traininglayouttemp.IsVisible = true;
                        traininglayouttemp.Opacity = 1;
                        trainingmessage.Opacity = 1;
                        RecommendedTrainingtemp.Opacity = 1;
                        MarketDetailstemp.Opacity = 0;
                        Marketmessage.Opacity = 0;
                        dashboardmessage.Opacity = 0;
                        DashboardGridtemp.Opacity = 0;
                        MadatoryTrainingtemp.Opacity = 0;
                        PopularTrainingtemp.Opacity = 0;
                        trainingmessage.Text = "You can view the recommended training";
                    }
                    else
                    {
                        tapCount++;
                    }
                }
                // Step 3 highlights popular training, or skips to the close when it is hidden.
                if (tapCount.Equals(3))
                {
                    if (PageModel.PopularTrainingIsVisible)
                    {
                        traininglayouttemp.IsVisible = true;
                        traininglayouttemp.Opacity = 1;
                        trainingmessage.Opacity = 1;
                        MarketDetailstemp.Opacity = 0;
                        Marketmessage.Opacity = 0;
                        dashboardmessage.Opacity = 0;
                        DashboardGridtemp.Opacity = 0;
                        MadatoryTrainingtemp.Opacity = 0;
                        RecommendedTrainingtemp.Opacity = 0;
                        PopularTrainingtemp.Opacity = 1;
                        trainingmessage.Text = "You can view the popular training";
                    }
                    else
                    {
                        tapCount++;
                    }
                }
                // Step 4 closes the tour. It hides all three overlay layers, gives input back to
                // the page layout and scrolls both views back to the dashboard grid at the top.
                if (tapCount.Equals(4))
                {
                    #endregion

                    tourlayoutBG.IsVisible = false;
                    tourlayout.IsVisible = false;
                    taplayout.IsVisible = false;
                    // This undoes the disable from the market step. When the tour started on the
                    // dashboard step it was not disabled by ShowQuickTour.
                    PageModel.LayoutIsEnabled = true;
                    // The real scroll view and its overlay copy are reset together so that a later
                    // tour starts aligned.
                    await DashboardScroll.ScrollToAsync(DashboardGrid, ScrollToPosition.Start, false);
                    await DashboardScrolltemp.ScrollToAsync(DashboardGridtemp, ScrollToPosition.Start, false);

                   
                }
                // This runs after whichever step ran, including one reached by skipping. The next
                // tap therefore starts at the following step.
                tapCount++;
            }
            catch(Exception ex)
            {
                
                // The alert's last argument tags the source as the page name plus the handler
                // name.
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "tourlayout_Tapped");
            }
           
        }
        /// <summary>
        /// Takes the first newly selected item as a SubDocumentManagement and passes it to the page
        /// model's item command. Clearing the selection lets the same item be picked again. The
        /// command still runs when the cast gives null, so for an empty selection or an item of
        /// another type it receives null.
        /// </summary>
        public void PopularItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            var previousSelection = e.PreviousSelection;
            var currentSelection= e.CurrentSelection.FirstOrDefault() as SubDocumentManagement;
            if (Popular.SelectedItem != null)
            {
                Popular.SelectedItem = null;
            }
            this.PageModel.ItemTappedCommand.Execute(currentSelection);
        }

        /// <summary>
        /// Rebuilds the menu grid with rows × columns equal cells and fills them row-major from
        /// moduleNames, starting at the shared loopCount. For example, 7 modules in 3 rows × 3
        /// columns fill row 0 with modules 0–2, row 1 with 3–5 and row 2 column 0 with module 6,
        /// leaving two cells empty. Modules beyond rows × columns are not placed. It then rebuilds
        /// the overlay copy from the same starting index.
        /// </summary>
        private async Task CreateMenuPortrait(int rows, int columns)
        {
            try
            {
                // Clearing definitions and children first makes repeated calls, such as after a
                // rotation or resize, replace the grid rather than add to it.
                this.gridLayout_Menu.RowDefinitions.Clear();
                this.gridLayout_Menu.ColumnDefinitions.Clear();
                this.gridLayout_Menu.Children.Clear();

                for (int row = 0; row < rows; row++)
                {
                    this.gridLayout_Menu.RowDefinitions.Add(new RowDefinition());
                }
                for (int col = 0; col < columns; col++)
                {
                    this.gridLayout_Menu.ColumnDefinitions.Add(new ColumnDefinition());
                }

                // The row loop sits outside the column loop, so tiles fill left to right and then
                // move down a row.
                for (int row = 0; row < rows; row++)
                {
                    for (int col = 0; col < columns; col++)
                    {
                        // moduleCount bounds the index into moduleNames. Once every module is
                        // placed, the remaining cells stay empty.
                        if (moduleCount > loopCount)
                        {
                            // Names are compared exactly and case-sensitively, so each name in the
                            // list must match one of these strings character for character,
                            // "Assesment" included. loopCount advances only inside a matched
                            // branch.
                            if (moduleNames[loopCount].Equals("Dashboard"))
                            {
                                // Each tile's text comes from the offline language tags for the
                                // given keyword. When that lookup returns null, the bundled
                                // resource string is used.
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_Dashboard.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Dashboard") ?? GALTETRO.Resx.AppResources.MobileTag_DashBoard,
                                    TintColor = Color.FromHex("#07ADDD"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                // The command is bound by property name, not by reference. It
                                // resolves against the binding context the tile inherits, so the
                                // page model must expose a property with this name.
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "DashBoardCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);

                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Learning"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_Learning.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_MyLearning") ?? GALTETRO.Resx.AppResources.Common_MyLearning,
                                    TintColor = Color.FromHex("#04CFBB"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "MyLearningCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);

                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Assign"))
                            {
                                var ucmObj= new UCMenu
                                {
                                    Source = "menu_assign.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_AssignAssessment") ?? GALTETRO.Resx.AppResources.Common_AssignAssessment,
                                    TintColor = Color.FromHex("#F59D22"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                // The Assign tile runs a different command by role: supervisors
                                // get AssignAssessmentCommand and everyone else gets
                                // AssessmentCommand.
                                if (IsSupervisor)
                                {                                    
                                    tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AssignAssessmentCommand");
                                }
                                else
                                {
                                    tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AssessmentCommand");
                                }

                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Assesment"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_assesment.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_MyAssessments") ?? GALTETRO.Resx.AppResources.MobileTag_MyAssessments,
                                    TintColor = Color.FromHex("#594EF2"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AssessmentCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("MyResults"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_myresults.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_AssessmentResults") ?? GALTETRO.Resx.AppResources.MobileTag_ExamResults,
                                    TintColor = Color.FromHex("#FF5C5B"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "MyResultCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }   
                            else if (moduleNames[loopCount].Equals("Inbox"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_inbox.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Notifications") ?? GALTETRO.Resx.AppResources.Common_Notifications,
                                    TintColor = Color.FromHex("#6A3094"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "NotificationInboxCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Evaluation"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_evaluation.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_CoachingResults") ?? GALTETRO.Resx.AppResources.MobileTag_EvaluationResults,
                                    TintColor = Color.FromHex("#07ADDD"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "EvaluationCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Skill Set View"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_skillset.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_SkillSetView") ?? GALTETRO.Resx.AppResources.MobileTag_SkillSetView,
                                    TintColor = Color.FromHex("#449C69"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "SkillSetViewCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);

                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Performance Enhancement"))
                            {
                                // Performance Enhancement reuses the assessment icon and color,
                                // and Performance Enhancement Results reuses the results icon and
                                // color below. Only the text and command set them apart.
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_assesment.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_PerformanceEnhancement")?? GALTETRO.Resx.AppResources.PerformanceEnhancement,
                                    TintColor = Color.FromHex("#594EF2"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "PerformanceEnhancementCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Performance Enhancement Results"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_myresults.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_PerformanceEnhancementResults") ?? GALTETRO.Resx.AppResources.PerformanceEnhancementResults,
                                    TintColor = Color.FromHex("#FF5C5B"),
                                };
                                this.gridLayout_Menu.Children.Add(ucmObj, col, row);

                                var tapRecognizer = new TapGestureRecognizer();
                                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "PerformanceResultsCommand");
                                ucmObj.GestureRecognizers.Add(tapRecognizer);

                                loopCount++;
                            }
                        }
                    }
                }
                // The overlay copy must walk moduleNames from the start again, so the index is
                // reset before CreatetourPortrait reads it.
                loopCount = 0;
                // Building the overlay right after the real menu keeps both grids at the same size
                // and in the same tile order. The tour highlights depend on that alignment.
                await CreatetourPortrait(rows, columns);

            }
            catch (Exception ex)
            {
                // The alert tags this failure with the page name plus a fixed label. The same
                // label is used by CreatetourPortrait below.
                await this.PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "SetMenuTileSizes(Page)");
            }
        }
        /// <summary>
        /// Builds the overlay copy of the menu using the same grid size, names, icons, texts and
        /// colors as CreateMenuPortrait. It adds no tap recognizers because these tiles are
        /// display-only under the tour. It expects loopCount at 0 on entry and leaves it at the
        /// number of tiles placed.
        /// </summary>
        private async Task CreatetourPortrait(int rows, int columns)
        {
            try
            {
                // The overlay grid is cleared separately from the real one, so each rebuild keeps
                // the two grids the same size.
                this.gridLayout_Menutemp.RowDefinitions.Clear();
                this.gridLayout_Menutemp.ColumnDefinitions.Clear();
                this.gridLayout_Menutemp.Children.Clear();

                for (int row = 0; row < rows; row++)
                {
                    this.gridLayout_Menutemp.RowDefinitions.Add(new RowDefinition());
                }
                for (int col = 0; col < columns; col++)
                {
                    this.gridLayout_Menutemp.ColumnDefinitions.Add(new ColumnDefinition());
                }

                // The fill order here must match CreateMenuPortrait cell for cell, or the overlay
                // tiles would not sit over their real counterparts.
                for (int row = 0; row < rows; row++)
                {
                    for (int col = 0; col < columns; col++)
                    {
                        // The same moduleCount bound and loopCount index used by the real menu
                        // decide how many overlay cells get a tile.
                        if (moduleCount > loopCount)
                        {
                            if (moduleNames[loopCount].Equals("Dashboard"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_Dashboard.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Dashboard") ?? GALTETRO.Resx.AppResources.MobileTag_DashBoard,
                                    TintColor = Color.FromHex("#07ADDD"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Learning"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_Learning.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_MyLearning") ?? GALTETRO.Resx.AppResources.Common_MyLearning,
                                    TintColor = Color.FromHex("#04CFBB"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Assign"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_assign.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_AssignAssessment") ?? GALTETRO.Resx.AppResources.Common_AssignAssessment,
                                    TintColor = Color.FromHex("#F59D22"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Assesment"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_assesment.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_MyAssessments") ?? GALTETRO.Resx.AppResources.MobileTag_MyAssessments,
                                    TintColor = Color.FromHex("#594EF2"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("MyResults"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_myresults.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_AssessmentResults") ?? GALTETRO.Resx.AppResources.MobileTag_ExamResults,
                                    TintColor = Color.FromHex("#FF5C5B"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Inbox"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_inbox.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Notifications") ?? GALTETRO.Resx.AppResources.Common_Notifications,
                                    TintColor = Color.FromHex("#6A3094"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Evaluation"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_evaluation.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_CoachingResults") ?? GALTETRO.Resx.AppResources.MobileTag_EvaluationResults,
                                    TintColor = Color.FromHex("#07ADDD"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Skill Set View"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_skillset.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_SkillSetView") ?? GALTETRO.Resx.AppResources.MobileTag_SkillSetView,
                                    TintColor = Color.FromHex("#449C69"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Performance Enhancement"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_assesment.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_PerformanceEnhancement") ?? GALTETRO.Resx.AppResources.PerformanceEnhancement,
                                    TintColor = Color.FromHex("#594EF2"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                            else if (moduleNames[loopCount].Equals("Performance Enhancement Results"))
                            {
                                var ucmObj = new UCMenu
                                {
                                    Source = "menu_myresults.png",
                                    Text = App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_PerformanceEnhancementResults") ?? GALTETRO.Resx.AppResources.PerformanceEnhancementResults,
                                    TintColor = Color.FromHex("#FF5C5B"),
                                };
                                this.gridLayout_Menutemp.Children.Add(ucmObj, col, row);
                                loopCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are caught here, so they never reach the catch in CreateMenuPortrait that
                // awaits this method.
                await this.PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "SetMenuTileSizes(Page)");
            }
        }
    }
}
