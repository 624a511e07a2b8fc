/*
 * Drives a dashboard page with up to three top tabs: assessment, coaching and performance
 * enhancement. Its data lives in an AssessmentDashBoardPageModel read through BindingContext. Each
 * tab handler repaints the tab headers, builds the sub-tab list from the model's visibility flags
 * and records the mode in Assessmentype as "E", "V" or "P". It may fetch team data and then always
 * reloads with LoadSelfData. The userType and isTeamAssessment fields carry state from OnAppearing
 * and earlier taps into later handlers. Tile taps read the mode, the team flag and the privilege
 * codes to pick which page model to push, writing status and team values to user preferences first
 * so the next page can read them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALTETRO.Global;
using GALTETRO.Helpers;
using Xamarin.Essentials;
using GALTETRO.Resx;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssessmentDashBoardPage : ContentPage
    {
        /// <summary>
        /// Filled from globalAlert each time the page appears and stays 0 before that. The handlers
        /// only ever compare it with 1 and 3; any other value takes the default paths.
        /// </summary>
        int userType = 0;
        /// <summary>
        /// Only the coaching and performance handlers set this to true, and only for userType 3
        /// when they had to force team mode. AssessmentTap reads it to switch team mode back off.
        /// It is reset to false only inside those same userType 3 blocks, so once set it survives
        /// later assessment taps.
        /// </summary>
        bool isTeamAssessment = false;
        /// <summary>
        /// Cast afresh on every read, so it is null whenever BindingContext is not an
        /// AssessmentDashBoardPageModel. The constructor's catch guards it with ?. for that case.
        /// </summary>
        private AssessmentDashBoardPageModel PageModel => BindingContext as AssessmentDashBoardPageModel;
        public AssessmentDashBoardPage()
        {
            try
            {
                InitializeComponent();
                // The starting look marks Assessment as the selected tab: Assessment gets the
                // gradient and white text, and the other two headers get a plain fill with
                // coloured text. Every tab handler below repaints these same three headers with
                // the same pattern.
                Assessment.StartColor = Color.FromHex("#FD585E");
                Assessment.EndColor = Color.FromHex("#F856A0");
                Assessmenttxt.TextColor = Color.FromHex("#FFFFFF");
                Coaching.StartColor = Color.FromHex("#FFFFFF");
                Coaching.EndColor = Color.FromHex("#FFFFFF");
                Coachingtxt.TextColor = Color.FromHex("#FC5761");
                PerformanceEnhancementTab.StartColor = Color.FromHex("#FFFFFF");
                PerformanceEnhancementTab.EndColor = Color.FromHex("#FFFFFF");
                PerformanceEnhancementtxt.TextColor = Color.FromHex("#FC5761");
                // With the "Y" preference, the three columns get star weights 35/35/30, which is
                // 35%, 35% and 30% of the width. Otherwise they get 50/50/0, so the two remaining
                // tabs split the width evenly. The performance column then collapses to nothing
                // and its button is also hidden.
                if (DependencyService.Get<IUserPreferences>().GetString("Performanceprivilege").Equals("Y"))
                {
                    Assessmenttabwidth.Width = new GridLength(35, GridUnitType.Star);
                    Coachingtabwidth.Width = new GridLength(35, GridUnitType.Star);
                    Performancetabwidth.Width = new GridLength(30, GridUnitType.Star);
                }
                else
                {
                    Assessmenttabwidth.Width = new GridLength(50, GridUnitType.Star);
                    Coachingtabwidth.Width = new GridLength(50, GridUnitType.Star);
                    Performancetabwidth.Width = new GridLength(0, GridUnitType.Star);
                    PerformanceEnhancementButton.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // The alert receives the page model and a tag built from pageName plus the method
                // name, which identifies where the error came from.
                PageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Init(Page)");
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Read on every appearance, not only once, so a change in dashboard user type
                // takes effect when the user returns to this page.
                userType = PageModel.globalAlert.GetDashboardUserType();
                // Cleared to 0 each time the page shows. The team paths of DashBoardTile_Tapped
                // set it to 1 just before pushing a page, so returning here always starts from the
                // non-team value.
                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);

                if (PageModel != null)
                {
                    SearchTxtBox.Placeholder = PageModel.globalAlert.GetLanguageText("MobileTag_SelectAssessment", AppResources.MobileTag_SelectAssessment);
                    // userType 1 turns the supervisor flag off and relabels both headers with the
                    // "My" texts. userType 3 only relabels the coaching header with the team text.
                    // Other values keep whatever text the XAML gave.
                    if (userType.Equals(1))
                    {
                        PageModel.IsSupervisor = false;
                        Assessmenttxt.Text = PageModel.MyAssessment;
                        Coachingtxt.Text = PageModel.MyCoaching;
                    }
                    else if (userType.Equals(3))
                    {
                        Coachingtxt.Text = PageModel.TeamCoaching;
                    }
                }
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "OnAppearing(Page)");
            }
        }
        private async void AssessmentTap(System.Object sender, EventArgs e)
        {
            try
            {
                // Runs before the mode check, so tapping Assessment always hides the performance
                // section, even when Assessment is already the active mode.
                PageModel.PerformanceEnhancementVisible = false;
                // Acts only when switching from coaching ("V") or performance ("P"). A tap while
                // the mode is already "E" reloads nothing and leaves the headers as they are.
                if (PageModel.Assessmentype.Equals("V") || PageModel.Assessmentype.Equals("P"))
                {
                    PageModel.IsAutoCompleteVisible = false;
                    // Restores the supervisor flag that the coaching and performance handlers
                    // clear for userType 3. userType 1 keeps it false, as set in OnAppearing.
                    if (!userType.Equals(1))
                    {
                        PageModel.IsSupervisor = true;
                    }
                    SearchTxtBox.Placeholder = PageModel.globalAlert.GetLanguageText("MobileTag_SelectAssessment", AppResources.MobileTag_SelectAssessment);
                    PageModel.SearchText = string.Empty;
                    Assessment.StartColor = Color.FromHex("#FD585E");
                    Assessment.EndColor = Color.FromHex("#F856A0");
                    Assessmenttxt.TextColor = Color.FromHex("#FFFFFF");
                    Coaching.StartColor = Color.FromHex("#FFFFFF");
                    Coaching.EndColor = Color.FromHex("#FFFFFF");
                    Coachingtxt.TextColor = Color.FromHex("#FC5761");

                    PerformanceEnhancementTab.StartColor = Color.FromHex("#FFFFFF");
                    PerformanceEnhancementTab.EndColor = Color.FromHex("#FFFFFF");
                    PerformanceEnhancementtxt.TextColor = Color.FromHex("#FC5761");
                    // Builds the sub-tabs from the two visibility flags. If both are visible,
                    // there are two tabs with "My" first and selected, and own data is shown. If
                    // only "My" is visible, there is one own tab. If only team is visible, there
                    // is one team tab and IsTeamAssessment is true. If neither is visible, the tab
                    // strip and records are hidden and the previous Tabs collection is left in
                    // place.
                    if (PageModel.MyAssessmentVisible && PageModel.TeamAssessmentVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyAssessment,TabSelected = true},
                            new AssesmentViewModel(){TabName = PageModel.Common_TeamAssessment,TabSelected = false}
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.MyAssessmentVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyAssessment,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.TeamAssessmentVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.Common_TeamAssessment,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = true;
                        PageModel.IsRecordVisible = true;
                    }
                    else
                    {
                        PageModel.TabVisible = false;
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = false;
                    }

                    // The mode is switched only after the tabs are built. isAssessmentsretrieved
                    // is cleared ahead of the reload below.
                    PageModel.Assessmentype = "E";
                    PageModel.isAssessmentsretrieved = false;

                    // Undoes team mode forced earlier by a coaching or performance tap for
                    // userType 3. It overrides the branch above, including the team-only case. For
                    // example, with only TeamAssessmentVisible true and the field set,
                    // IsTeamAssessment still ends up false.
                    if (isTeamAssessment)
                    {
                        PageModel.IsTeamAssessment = false;
                    }

                    // Team data is fetched before self data, with the search text cleared first so
                    // the fetch does not start from a previous query.
                    if (PageModel.IsTeamAssessment)
                    {
                        PageModel.SearchText = string.Empty;
                        await PageModel.GetTeamAssessment();
                    }
                    // The 60 ms pause runs on every switch, whether or not team data was fetched,
                    // and LoadSelfData always follows it.
                    await Task.Delay(60);
                    await PageModel.LoadSelfData();
                }
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "AssessmentTap(Page)");
            }
        }
        private async void CoachingTap(System.Object sender, EventArgs e)
        {
            try
            {
                PageModel.PerformanceEnhancementVisible = false;
                // Acts when coming from assessment ("E") or performance ("P"). When the mode is
                // already "V", only the header colours below are applied.
                if (PageModel.Assessmentype.Equals("E") || PageModel.Assessmentype.Equals("P"))
                {
                    PageModel.IsAutoCompleteVisible = false;
                    SearchTxtBox.Placeholder = PageModel.globalAlert.GetLanguageText("MobileTag_SelectCoaching", AppResources.MobileTag_SelectCoaching);
                    PageModel.SearchText = string.Empty;
                    // Same four-way tab building as the assessment handler, driven by the coaching
                    // visibility flags and coaching labels.
                    if (PageModel.MyCoachingVisible && PageModel.TeamCoachingVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyCoaching,TabSelected = true},
                            new AssesmentViewModel(){TabName = PageModel.TeamCoaching,TabSelected = false}
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.MyCoachingVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyCoaching,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.TeamCoachingVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.TeamCoaching,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = true;
                        PageModel.IsRecordVisible = true;
                    }
                    else
                    {
                        PageModel.TabVisible = false;
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = false;
                    }

                    PageModel.Assessmentype = "V";
                    PageModel.isAssessmentsretrieved = false;

                    // For userType 3 this forces team mode whenever the tab build left it off, and
                    // records the forcing in isTeamAssessment for AssessmentTap. For example, with
                    // both coaching tabs visible the build sets IsTeamAssessment to false, and
                    // here it becomes true with the field true. The tab strip still shows "My"
                    // selected. IsSupervisor is cleared in either case.
                    if (userType.Equals(3))
                    {
                        isTeamAssessment = false;
                        PageModel.IsSupervisor = false;
                        if (!PageModel.IsTeamAssessment)
                        {
                            isTeamAssessment = true;
                            PageModel.IsTeamAssessment = true;
                        }
                    }

                    // Team data is loaded first whenever the final team flag is on, which includes
                    // the forced case above.
                    if (PageModel.IsTeamAssessment)
                    {
                        PageModel.SearchText = string.Empty;
                        await PageModel.GetTeamAssessment();
                    }
                    await Task.Delay(60);
                    await PageModel.LoadSelfData();
                }

                // Unlike AssessmentTap, the repaint sits outside the mode check, so the coaching
                // header is highlighted even on a repeated tap.
                Coaching.StartColor = Color.FromHex("#FD585E");
                Coaching.EndColor = Color.FromHex("#F856A0");
                Coachingtxt.TextColor = Color.FromHex("#FFFFFF");
                Assessment.StartColor = Color.FromHex("#FFFFFF");
                Assessment.EndColor = Color.FromHex("#FFFFFF");
                Assessmenttxt.TextColor = Color.FromHex("#FC5761");

                PerformanceEnhancementTab.StartColor = Color.FromHex("#FFFFFF");
                PerformanceEnhancementTab.EndColor = Color.FromHex("#FFFFFF");
                PerformanceEnhancementtxt.TextColor = Color.FromHex("#FC5761");
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "CoachingTap(Page)");
            }
        }
        private async void PerformanceEnhancementTapped(System.Object sender, EventArgs e)
        {
            try
            {
                // Set unconditionally before the mode check. This flag is what sends
                // DashBoardTile_Tapped into its performance branch.
                PageModel.PerformanceEnhancementVisible = true;
                // Acts when coming from assessment ("E") or coaching ("V"). The placeholder reuses
                // the assessment text rather than a performance one.
                if (PageModel.Assessmentype.Equals("E") || PageModel.Assessmentype.Equals("V"))
                {
                    PageModel.IsAutoCompleteVisible = false;
                    SearchTxtBox.Placeholder = PageModel.globalAlert.GetLanguageText("MobileTag_SelectAssessment", AppResources.MobileTag_SelectAssessment);
                    PageModel.SearchText = string.Empty;
                    // Same four-way tab building again, driven by the enhancement flags and
                    // labels.
                    if (PageModel.MyEnhancementVisible && PageModel.TeamEnhancementVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyEnhancement,TabSelected = true},
                            new AssesmentViewModel(){TabName = PageModel.TeamEnhancement,TabSelected = false}
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.MyEnhancementVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.MyEnhancement,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = true;
                    }
                    else if (PageModel.TeamEnhancementVisible)
                    {
                        PageModel.TabVisible = true;
                        PageModel.Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = PageModel.TeamEnhancement,TabSelected = true},
                        };
                        PageModel.IsTeamAssessment = true;
                        PageModel.IsRecordVisible = true;
                    }
                    else
                    {
                        PageModel.TabVisible = false;
                        PageModel.IsTeamAssessment = false;
                        PageModel.IsRecordVisible = false;
                    }

                    // Records the performance mode after the tabs are set and clears the retrieved
                    // flag before reloading.
                    PageModel.Assessmentype = "P";
                    PageModel.isAssessmentsretrieved = false;

                    // Same userType 3 forcing of team mode as the coaching handler, with the same
                    // record in isTeamAssessment.
                    if (userType.Equals(3))
                    {
                        isTeamAssessment = false;
                        PageModel.IsSupervisor = false;
                        if (!PageModel.IsTeamAssessment)
                        {
                            isTeamAssessment = true;
                            PageModel.IsTeamAssessment = true;
                        }
                    }

                    if (PageModel.IsTeamAssessment)
                    {
                        PageModel.SearchText = string.Empty;
                        await PageModel.GetTeamAssessment();
                    }
                    await Task.Delay(60);
                    await PageModel.LoadSelfData();
                }

                // Repainted outside the mode check, so the performance header stays highlighted
                // after repeated taps.
                PerformanceEnhancementTab.StartColor = Color.FromHex("#FD585E");
                PerformanceEnhancementTab.EndColor = Color.FromHex("#F856A0");
                PerformanceEnhancementtxt.TextColor = Color.FromHex("#FFFFFF");
                Assessment.StartColor = Color.FromHex("#FFFFFF");
                Assessment.EndColor = Color.FromHex("#FFFFFF");
                Assessmenttxt.TextColor = Color.FromHex("#FC5761");
                Coaching.StartColor = Color.FromHex("#FFFFFF");
                Coaching.EndColor = Color.FromHex("#FFFFFF");
                Coachingtxt.TextColor = Color.FromHex("#FC5761");
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "CoachingTap(Page)");
            }
        }
        private void AutoCompleteTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped row is read as an AssessmentTeamTitle. Its schedule id is stored in the
            // SELECTEDASSESSMENTID preference, its title fills the search box and the suggestion
            // list is closed.
            var selectedItem = e.Item as AssessmentTeamTitle;

            DependencyService.Get<IUserPreferences>().SetInt(Constants.SELECTEDASSESSMENTID, selectedItem.AssessmentScheduleId);
            PageModel.SearchText = selectedItem.AssessmentTitle;
            PageModel.IsAutoCompleteVisible = false;
            // TeamIndex moves only when the item is found in TeamMembersAssessment. For an item
            // not in that list, IndexOf gives -1 and the previous index is kept.
            int index = PageModel.TeamMembersAssessment.IndexOf(selectedItem);
            if (index != -1)
            {
                PageModel.TeamIndex = index;
            }
        }
        private async void SearchAssessmentSelected(object sender, FocusEventArgs e)
        {
            try
            {
                // An empty search text is briefly set to "A" and cleared after 5 ms. Anything
                // reacting to a change of SearchText then runs, although the final value is still
                // empty.
                if (string.IsNullOrEmpty(PageModel.SearchText))
                {
                    PageModel.SearchText = "A";
                    await Task.Delay(5);
                    PageModel.SearchText = string.Empty;
                }
                // The list opens only when the bound team list has items. If it is null, the ?.
                // comparison is false and the list stays closed.
                if (PageModel.TeamsAssessmentBind?.Count > 0)
                {
                    PageModel.IsAutoCompleteVisible = true;
                }
            }
            catch (Exception ex)
            {

            }
        }
        private async void SearchAssessmentUnSelected(object sender, FocusEventArgs e)
        {

        }
        /// <summary>
        /// Same empty-text toggle as on focus, but it never opens the suggestion list. Errors are
        /// swallowed here as in the focus handler.
        /// </summary>
        private async void EntryTapped(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(PageModel.SearchText))
                {
                    PageModel.SearchText = "A";
                    await Task.Delay(5);
                    PageModel.SearchText = string.Empty;
                }
            }
            catch (Exception ex)
            {

            }
        }
        private void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var index = e.ItemIndex;
                // All tabs are deselected and then the tapped one is selected. ToList only copies
                // the list for ForEach; the items changed are the same objects held by Tabs.
                PageModel.Tabs.ToList().ForEach(x => { x.TabSelected = false; });
                PageModel.Tabs[index].TabSelected = true;
                var tabName = PageModel.Tabs[index].TabName;
                // Index 0 runs the own-data command when its name matches any "My" label.
                // Otherwise it is a lone team tab and runs the team command. Index 1 always runs
                // the team command, because only the two-tab layouts have a second entry. For
                // example, with tabs [MyCoaching, TeamCoaching], tapping index 1 runs
                // TeamAssessmentCommand. Both commands receive an empty string.
                if (index.Equals(0))
                {
                    if (tabName.Equals(PageModel.MyAssessment) || tabName.Equals(PageModel.MyCoaching) || tabName.Equals(PageModel.MyEnhancement))
                    {
                        PageModel.MyAssessmentCommand.Execute("");
                    }
                    else
                    {
                        PageModel.TeamAssessmentCommand.Execute("");
                    }

                }
                if (index.Equals(1))
                {
                    PageModel.TeamAssessmentCommand.Execute("");
                }

            }
            catch (Exception ex)
            {
                // This handler is synchronous, so the alert task is started without being awaited.
                PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "TabListing_ItemTapped(Page)");
            }
        }
        private async void DashBoardTile_Tapped(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            try
            {
                // The first selected item is taken as a DashboardViewModel. The selection is then
                // cleared so that tapping the same tile again raises SelectionChanged. Clearing it
                // raises another SelectionChanged with no selection, and the null checks below end
                // that call early.
                var selectedItem = e.CurrentSelection.FirstOrDefault() as DashboardViewModel;
                if (Dashboard.SelectedItem != null)
                {
                    Dashboard.SelectedItem = null;
                }
                // In performance mode there is no IsNavigated guard. An empty selection just
                // clears the flag and returns.
                if (PageModel.PerformanceEnhancementVisible)
                {
                    if (selectedItem == null)
                    {
                        PageModel.IsNavigated = false;
                        return;
                    }

                    // For own data, tiles with the titles Submitted, Not Attended, Evaluating,
                    // Evaluated and Not Evaluated open the results page when MOBPERFMYRESULT is
                    // granted. In Progress and Not Yet Started open the enhancement page when
                    // MOBPERFMYENHANCE is granted. Titles are compared with AppResources strings,
                    // so a tile title matches only if it holds the same localized text.
                    if (!PageModel.IsTeamAssessment)
                    {
                        // FirstOrDefault yields null when the code is absent from privileges. The
                        // IsNullOrEmpty checks below then block navigation, so each lookup works
                        // as a presence test.
                        var Res = PageModel.privileges.Where(x => x.Code == "MOBPERFMYRESULT").Select(x => x.Code).FirstOrDefault();
                        var Enh = PageModel.privileges.Where(x => x.Code == "MOBPERFMYENHANCE").Select(x => x.Code).FirstOrDefault();
                        if (selectedItem.Title.Equals(AppResources.Submitted))
                        {
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFMYRESULT"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }

                        }
                        else if (selectedItem.Title.Equals(AppResources.Common_Inprogress))
                        {
                            if (!Enh.IsNullOrEmpty() && Enh.Equals("MOBPERFMYENHANCE"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.NotYetStarted))
                        {
                            if (!Enh.IsNullOrEmpty() && Enh.Equals("MOBPERFMYENHANCE"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Common_NotAttended))
                        {
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFMYRESULT"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Evaluating))
                        {
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFMYRESULT"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Evaluated))
                        {
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFMYRESULT"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.NotEvaluated))
                        {
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFMYRESULT"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                    }
                    else
                    {
                        // For team data, ISTEAMASSESSMENT is set to 1 before any push. Submitted
                        // and Evaluating open the enhancement page with AppResources.DashBoard
                        // passed along. In Progress and Not Yet Started have no case here, so
                        // those tiles do nothing.
                        var Enh = PageModel.privileges.Where(x => x.Code == "MOBPERFTEAMENHANCE").Select(x => x.Code).FirstOrDefault();
                        var Res = PageModel.privileges.Where(x => x.Code == "MOBPERFTEAMRES").Select(x => x.Code).FirstOrDefault();
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 1);
                        if (selectedItem.Title.Equals(AppResources.Submitted))
                        {
                            if (!Enh.IsNullOrEmpty() && Enh.Equals("MOBPERFTEAMENHANCE"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(AppResources.DashBoard, false, true);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Common_NotAttended))
                        {
                            // STATUS is written before the privilege check, so it is stored even
                            // when navigation is then blocked. Not Attended, Evaluated and Not
                            // Evaluated each store their own status value.
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, (int)Constants.Status.NotAttended);
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFTEAMRES"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Evaluating))
                        {
                            if (!Enh.IsNullOrEmpty() && Enh.Equals("MOBPERFTEAMENHANCE"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(AppResources.DashBoard, false, true);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.Evaluated))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, 8);
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFTEAMRES"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                        else if (selectedItem.Title.Equals(AppResources.NotEvaluated))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, (int)OpenStatus.Submitted);
                            if (!Res.IsNullOrEmpty() && Res.Equals("MOBPERFTEAMRES"))
                            {
                                await PageModel.CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                            }
                        }
                    }
                }
                else
                {
                    // IsNavigated keeps a second tap from starting another navigation while one is
                    // running. It is set before any work and cleared on the empty-selection return
                    // and after each push attempt.
                    if (!PageModel.IsNavigated)
                    {
                        PageModel.IsNavigated = true;
                        // The team-member flag is set to "N" before the selection check, so it is
                        // written even for an empty selection.
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                        if (selectedItem == null)
                        {
                            PageModel.IsNavigated = false;
                            return;
                        }

                        if (PageModel.IsTeamAssessment)
                        {
                            // A TotalCount of 5 skips navigation. Any other value is stored as
                            // STATUS, along with ISDASHBOARD "Y" and the team flag, for the next
                            // page to read.
                            if (!selectedItem.TotalCount.Equals(5))
                            {
                                var myTeamRes = PageModel.privileges.Where(x => x.Code == "MOBASSTEAMRES").Select(x => x.Code).FirstOrDefault();
                                var myTeamCoachingRes = PageModel.privileges.Where(x => x.Code == "MOBCHTEAMRES").Select(x => x.Code).FirstOrDefault();
                                var myTeamAss = PageModel.privileges.Where(x => x.Code == "MOBMYASSTEAMASS").Select(x => x.Code).FirstOrDefault();
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISDASHBOARD, "Y");
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, selectedItem.TotalCount.Value);
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 1);
                                // In team mode the assessment mode is checked first and leads to
                                // results. Otherwise TotalCount 4 or 6 leads to evaluation
                                // results, and any other count leads to the examination listing,
                                // each behind its own privilege code. For example, with mode "V"
                                // and count 4, EvaluationResultsPageModel is pushed if
                                // MOBCHTEAMRES is granted.
                                if (PageModel.Assessmentype.Equals("E"))
                                {
                                    if (!myTeamRes.IsNullOrEmpty() && myTeamRes.Equals("MOBASSTEAMRES"))
                                    {
                                        await PageModel.CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                    }
                                }
                                else if (selectedItem.TotalCount.Equals(4) || selectedItem.TotalCount.Equals(6))
                                {
                                    if (!myTeamCoachingRes.IsNullOrEmpty() && myTeamCoachingRes.Equals("MOBCHTEAMRES"))
                                    {
                                        await PageModel.CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                    }
                                }
                                else
                                {
                                    if (!myTeamAss.IsNullOrEmpty() && myTeamAss.Equals("MOBMYASSTEAMASS"))
                                    {
                                        await PageModel.CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                    }
                                }
                            }
                            // Cleared after the push is awaited, so the guard stays on while the
                            // push is in progress.
                            PageModel.IsNavigated = false;
                        }
                        else
                        {
                            // For own data the count is checked first. Counts 4 or 6 lead to
                            // results, chosen by mode. Other counts open the examination listing
                            // only in assessment mode, with the tab name preference cleared. In
                            // coaching mode other counts navigate nowhere.
                            if (!selectedItem.TotalCount.Equals(5))
                            {
                                var myRes = PageModel.privileges.Where(x => x.Code == "MOBASSMYRES").Select(x => x.Code).FirstOrDefault();
                                var myCoaching = PageModel.privileges.Where(x => x.Code == "MOBCHMYRES").Select(x => x.Code).FirstOrDefault();
                                var myAss = PageModel.privileges.Where(x => x.Code == "MOBMYASSASS").Select(x => x.Code).FirstOrDefault();
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISDASHBOARD, "Y");
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, selectedItem.TotalCount.Value);
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                                if (selectedItem.TotalCount.Equals(4) || selectedItem.TotalCount.Equals(6))
                                {
                                    if (PageModel.Assessmentype.Equals("E"))
                                    {
                                        if (!myRes.IsNullOrEmpty() && myRes.Equals("MOBASSMYRES"))
                                        {
                                            await PageModel.CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                        }
                                    }
                                    else
                                    {
                                        if (!myCoaching.IsNullOrEmpty() && myCoaching.Equals("MOBCHMYRES"))
                                        {
                                            await PageModel.CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                        }
                                    }
                                }
                                else
                                {
                                    if (PageModel.Assessmentype.Equals("E"))
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
                                        if (!myAss.IsNullOrEmpty() && myAss.Equals("MOBMYASSASS"))
                                        {
                                            await PageModel.CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                        }
                                    }
                                    else
                                    {
                                        PageModel.IsNavigated = false;
                                    }
                                }
                            }
                            // Cleared on every non-exception path of the own-data branch,
                            // including the count-5 and coaching no-op cases.
                            PageModel.IsNavigated = false;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure in the chain above, including a failed push, is reported with this
                // handler's tag.
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "DashBoardTile_Tapped(Page)");
            }

        }

    }
}
