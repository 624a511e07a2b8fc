/*
 * Drives a results screen in one of two modes. By default it shows the signed-in user's own
 * results ("MR") or their team members ("TR"); when handed a UserProfileViewModel it shows that
 * person's assessment list instead. Init reads the user, type and market ids from
 * IUserPreferences, then awaits the privilege lookup, which decides which tabs appear and starts
 * the first load through GetMyAssessmentDetails and TabSelection. Each load goes to
 * App.ServiceManager when CrossConnectivity reports a connection and to App.LocalDBManager
 * otherwise. Many IUserPreferences keys are written here for other pages to read, and
 * ViewIsAppearing writes them again each time the page shows. examResults holds the unfiltered
 * list for searching, MyResultsBind's setter drives the empty-list flags, and IsNavigated stops
 * taps from starting a second navigation while one is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GALTETRO.Global;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALTETRO
{
    public class MyResultsPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Used for every alert and for every localized text lookup. Each lookup passes a language
        /// key together with a resource string.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Stays at -1 until Init reads MARKETID. Only the privilege lookup uses this field; the
        /// list loads read MARKETID from preferences again on each call.
        /// </summary>
        private int marketId = -1;
        /// <summary>
        /// Starts as the signed-in user's type. Init replaces it with the team member's type in the
        /// team-member view, which also changes IsSupervisor and the userType == 3 check in
        /// TeamUsersItemSelectedCommand.
        /// </summary>
        private int userType;
        /// <summary>
        /// Every list and result query in this class passes this id. It is the signed-in user until
        /// Init swaps in the viewed team member's id.
        /// </summary>
        private int userId;
        /// <summary>
        /// The full list for the current tab before any search filter. SearchText filters this
        /// list, and the loaders and TabSuperSelectedCommand replace it.
        /// </summary>
        private List<ReportAndResultListingModel> examResults = new List<ReportAndResultListingModel>();
        /// <summary>
        /// Non-null only when Init received a UserProfileViewModel. ViewIsAppearing uses null to
        /// mean "own results" and otherwise republishes this member's details.
        /// </summary>
        private UserProfileViewModel TeamMemberDetails;
        /// <summary>
        /// The current time in the configured zone: UTC now plus OFFSETTIME hours, captured once in
        /// Init. ItemSelectedCommand compares schedule start dates against it. Outside the
        /// team-member view it keeps its default value.
        /// </summary>
        private DateTime timezoneTime;
        /// <summary>
        /// True only in the team-member view. It makes the MyResultsBind setter toggle
        /// IsResultsVisible and IsCompleteNoRecordVisible instead of IsMyResultsVisible and
        /// IsNoRecordVisible.
        /// </summary>
        public bool isCompleteResult;
        private TimeSpan offset;
        /// <summary>
        /// A prefix for the context string passed with each error alert. The method name is
        /// appended to it.
        /// </summary>
        public string pageName = Resx.AppResources.MobileTag_MyResults + "- ";
        /// <summary>
        /// Stored under FROMPAGE before MyResultsItemSelectedCommand pushes the summary page. Init
        /// switches it to "Reports" for the team-member view.
        /// </summary>
        private string fromPage = "Results";
        /// <summary>
        /// When true, the team tab loads members through GetTeamMembersByStatus, which runs only
        /// while connected. Only GetMyAssessmentDetails sets it, and only ever to true, so once set
        /// it stays on for this instance.
        /// </summary>
        public bool IsStatusTeamMembers;
        public bool isShowResultAccountable = true;

        private bool _ShowRecord;
        private double _MyResultColumn;
        /// <summary>
        /// A grid column index, kept as 0 or 1 together with _MyResultColumn. The privilege lookup
        /// swaps the two when only the team tab is allowed.
        /// </summary>
        private double _TeamResultColumn = 1;
        /// <summary>
        /// Both tab flags start visible and keep that state until GetuserPrivilegeDetails applies
        /// the privilege codes.
        /// </summary>
        private bool _MyResultsTabVisible = true;
        private bool _TeamResultsTabVisible = true;
        /// <summary>
        /// Returned by MyResult. That property has no setter, so Init raises its change notice by
        /// hand after filling this field.
        /// </summary>
        private string ResultText = string.Empty;
        private string TeamText = string.Empty;
        /// <summary>
        /// Chooses which of the two Tabs entries is marked selected, and whether
        /// ResultsOfSelectedTab keeps attended or unattended items.
        /// </summary>
        public int StatusType = (int)Constants.Status.Completed;

        /// <summary>
        /// Runs before Init. Setting the progress state off here also moves LayoutRootOpacity from
        /// its default of 0 to 1.0 and enables the layout.
        /// </summary>
        public MyResultsPageModel()
        {
            ShowProgressDialog(false);
            // Coming from the dashboard with STATUS set to NotAttended opens the page on the Not
            // attended split. Any other combination keeps Completed.
            if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS).Equals((int)Constants.Status.NotAttended))
                {
                    StatusType = (int)Constants.Status.NotAttended;
                }
            }
        }

        /// <summary>
        /// async void override, so callers cannot await it. Any exception is reported through an
        /// alert instead of reaching FreshMvvm. The order matters: the ids are read first, the
        /// privilege lookup is awaited with them, and only then does the team-member branch
        /// overwrite userId and userType.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                userType = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                // The default is self-evaluation. The team-member branch below flips it to "N".
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "Y");

                // Awaited while userId still holds the signed-in user, so privileges and tab
                // visibility always follow the viewer, not the viewed member.
                await GetuserPrivilegeDetails(); 

                if (initData is UserProfileViewModel) //for Supervisors and Evaluators
                {
                    isShowResultAccountable = false;
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "N");

                    // An empty setting becomes "0". If parsing fails, offsetVal stays 0, so the
                    // time falls back to plain UTC. Example: "5.5" gives TimeSpan.FromHours(5.5),
                    // so 10:00 UTC becomes 15:30.
                    string offSetTime = DependencyService.Get<IUserPreferences>().GetString(Constants.OFFSETTIME);
                    if (string.IsNullOrEmpty(offSetTime))
                    {
                        offSetTime = "0";
                    }
                    double offsetVal;
                    double.TryParse(offSetTime, out offsetVal);
                    offset = TimeSpan.FromHours(offsetVal);
                    timezoneTime = DateTime.Now.ToUniversalTime();
                    timezoneTime = timezoneTime.Add(offset);
                    TeamMemberDetails = initData as UserProfileViewModel;

                    // Display name in "Last, First" order. It prefixes both tab captions below.
                    string userFullName = TeamMemberDetails.LastName + ", " + TeamMemberDetails.FirstName;

                    ResultText = userFullName + " " + globalAlert.GetLanguageText("MobileTag_RESULTS", Resx.AppResources.MobileTag_RESULTS); ;
                    TeamText = userFullName + " " + globalAlert.GetLanguageText("Common_Team", Resx.AppResources.Common_Team);
                    // MyResult and TeamResults are getter-only, so bound labels refresh only
                    // through these explicit notices.
                    RaisePropertyChanged("MyResult");
                    RaisePropertyChanged("TeamResults");
                    // A missing UserTypeId becomes 0. That makes IsSupervisor false and never
                    // matches the userType == 3 branch when selecting team users.
                    userType = TeamMemberDetails.UserTypeId.HasValue ? TeamMemberDetails.UserTypeId.Value : 0;
                    userId = TeamMemberDetails.UserId;
                    fromPage = "Reports";
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "N");
                    // Hides the own-results tabs, lists and search. This view shows
                    // ExaminationsListBind, filled by GetAssessmentDetails, and is filtered
                    // through TabSuperSelectedCommand.
                    isCompleteResult = true;
                    IsResultsVisible = false;
                    IsTabVisible = false;
                    IsMyResultsVisible = false;
                    IsTeamResultsVisible = false;
                    IsSearchVisible = false;

                    await GetAssessmentDetails(1);
                }
                else
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                    ResultText = globalAlert.GetLanguageText("Common_MyResults", Resx.AppResources.MobileTag_MyResults);
                    TeamText = globalAlert.GetLanguageText("Common_TeamResults", Resx.AppResources.MobileTag_TeamResults);
                    RaisePropertyChanged("MyResult");
                    RaisePropertyChanged("TeamResults");
                }
                // Any type above 1 counts as supervisor for the bound IsSupervisor flag. In the
                // team-member view the flag reflects the viewed member's type.
                IsSupervisor = userType > 1;
                // The tab names are localized labels. TabSelection finds the entry to select by
                // comparing TabName with Static_Completed and NotAttended, so these must stay the
                // same properties.
                Tabs = new ObservableCollection<AssesmentViewModel>
                {
                    new AssesmentViewModel() { TabName = Static_Completed, TabSelected = true },
                    new AssesmentViewModel() { TabName = NotAttended, TabSelected = false }
                };
                // A direct cast: if CurrentPage is not a MyResultsPage it throws
                // InvalidCastException, which the catch below turns into an alert.
                MyResultsPage page = (MyResultsPage)CurrentPage; 

                // When the view flags a team assessment, the page switches to its team layout and
                // the team list is loaded, even if the privilege lookup already loaded "MR".
                if (page.isteamassesment)  //From Notification
                {
                   page.History();
                   TabSelectedCommand.Execute("TR");
                   GetMyAssessmentDetails("TR");
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this,true, pageName + "Init");
            }
        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page. Pages pushed from here
        /// overwrite the same preference keys, so this restores the keys to describe this page's
        /// user again.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Set to "Y" first. The team-member branch below overwrites it with "N".
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                if (TeamMemberDetails == null)
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "Y");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                }
                else
                {
                    // Publishes the viewed member under the TEAMUSER keys. Null picture and
                    // designation are stored as empty strings.
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.TEAMUSERID, TeamMemberDetails.UserId);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_FIRSTNAME, TeamMemberDetails.FirstName);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_LASTNAME, TeamMemberDetails.LastName);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSERTYPE, TeamMemberDetails.UserType);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISEVALUATION, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_PROFILEPIC, TeamMemberDetails.ProfilePicture ?? "");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMDESIGNATION, TeamMemberDetails.Designation ?? "");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "N");
                }

                // Clears the spinner and the navigation guard. Item commands that push a page
                // leave IsNavigated set until the user comes back here.
                ShowProgressDialog(false);
                IsNavigated = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName +"ViewIsAppearing");
            }
        }

        /// <summary>
        /// Clearing SearchText goes through its setter. An empty string matches every title, so
        /// MyResultsBind is restored to the full examResults list.
        /// </summary>
        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                this.SearchText = string.Empty;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisappearing");
            }
        }

        public string Tag_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back); }
        }

        /// <summary>
        /// Maps two privilege codes to tab visibility. With both codes or only MOBASSMYRES, the own
        /// tab keeps column 0 and "MR" is loaded. With only MOBASSTEAMRES, the columns swap and
        /// "TR" is loaded. With neither code, or an empty list, ShowRecord and both tabs are turned
        /// off. A failing service call ends in the alert below.
        /// </summary>
        public async Task GetuserPrivilegeDetails()
        {
            try
            {
                var privilegeDetailsList = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);

                if (privilegeDetailsList.Count > 0)
                {
                    ShowRecord = true;
                    // FirstOrDefault yields the matching code string or null. The check below
                    // treats null or empty as "privilege absent".
                    var myAssessment = privilegeDetailsList.Where(x => x.Code == "MOBASSMYRES").Select(x => x.Code).FirstOrDefault();
                    if (!myAssessment.IsNullOrEmpty() && myAssessment.Equals("MOBASSMYRES"))
                    {
                        MyResultsTabVisible = true;
                    }
                    else
                    {
                        MyResultsTabVisible = false;
                    }
                    var teamAssessment = privilegeDetailsList.Where(x => x.Code == "MOBASSTEAMRES").Select(x => x.Code).FirstOrDefault();
                    if (!teamAssessment.IsNullOrEmpty() && teamAssessment.Equals("MOBASSTEAMRES"))
                    {
                        TeamResultsTabVisible = true;
                    }
                    else
                    {
                        TeamResultsTabVisible = false;
                    }

                    // Cast the same way as in Init. A page of another type throws here and is
                    // reported by the catch below.
                    MyResultsPage page = (MyResultsPage)CurrentPage;
                    if (MyResultsTabVisible && TeamResultsTabVisible)
                    {
                        MyResultColumn = 0;
                        TeamResultColumn = 1;
                        page.Activated();
                        // GetMyAssessmentDetails is async void and is not awaited, so this method
                        // returns while the list is still loading.
                        GetMyAssessmentDetails("MR");
                    }
                    else if (MyResultsTabVisible)
                    {
                        MyResultColumn = 0;
                        TeamResultColumn = 1;
                        page.Activated();
                        GetMyAssessmentDetails("MR");
                    }
                    else if (TeamResultsTabVisible)
                    {
                        MyResultColumn = 1;
                        TeamResultColumn = 0;
                        page.History();
                        // The team list is requested through the command and again through
                        // GetMyAssessmentDetails. Each call runs TabSelection("TR").
                        TabSelectedCommand.Execute("TR");
                        GetMyAssessmentDetails("TR");
                    }
                    else
                    {
                        ShowRecord = false;
                        MyResultsTabVisible = false;
                        TeamResultsTabVisible = false;
                    }
                }
                else
                {
                    ShowRecord = false;
                    MyResultsTabVisible = false;
                    TeamResultsTabVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this,true, pageName +"GetuserPrivilegeDetails");
            }
        }

        /// <summary>
        /// Two preference flags act as one-shot signals. ISTEAMASSESSMENT == 1 forces the team tab,
        /// and ISSTATUSTEAMMEMBER == "Y" switches on the status-filtered team list. Each flag is
        /// reset right after it is read, so it affects only this one load. Errors are reported, and
        /// the spinner is hidden afterwards in both cases.
        /// </summary>
        public async void GetMyAssessmentDetails(string tab = "MR")
        {
            try
            {
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.ISTEAMASSESSMENT).Equals(1))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                    tab = "TR";
                }
                if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISSTATUSTEAMMEMBER).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                }
                ShowProgressDialog(true);
                // The short pause comes after the progress state is switched on, before the load
                // starts, so the view can show it.
                await Task.Delay(40);
                await TabSelection(tab);


            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this,true, pageName +"GetmyAssessmentDetails");
            }
            ShowProgressDialog(false);

        }

        /// <summary>
        /// Marks the tab that matches StatusType, then fills either the own results list ("MR",
        /// matched ignoring case) or the team member list (any other name). Any exception hides
        /// both lists, shows the no-record state and raises an alert.
        /// </summary>
        public async Task TabSelection(string TabName)
        {
            
            try
            {
                // All tabs are cleared first, so only tabs whose TabName equals the label for the
                // current StatusType end up selected.
                Tabs.ToList().ForEach(x => x.TabSelected = false);
                if (StatusType.Equals((int)Constants.Status.Completed))
                {
                    Tabs.ToList().Where(x => x.TabName == Static_Completed).ToList().ForEach(x => x.TabSelected = true);
                }
                else
                {
                    Tabs.ToList().Where(x => x.TabName == NotAttended).ToList().ForEach(x => x.TabSelected = true);
                }
               

                if (TabName.Equals("MR", StringComparison.OrdinalIgnoreCase))
                {
                    // The search is cleared before the list is replaced, so the new list is shown
                    // unfiltered.
                    SearchText = string.Empty;
                    IsTeamResultsVisible = false;

                    List<ReportAndResultListingModel> myAssessmentList = new List<ReportAndResultListingModel>();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // Online, the completed list comes from the service for the market stored
                        // in preferences. Offline, the local store is queried with the stored
                        // offline assessment type.
                        myAssessmentList = await App.ServiceManager.CompletedAssesmentList(userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                    }
                    else
                    {
                        myAssessmentList = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                    }
                    // Reset before filling, so a null or empty result leaves empty lists.
                    // Assigning MyResultsBind runs its setter, which updates the no-record flags.
                    examResults = new List<ReportAndResultListingModel>();
                    MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                    if (myAssessmentList?.Count > 0)
                    {
                        // Example: items with AttendQuestionCount 3, 0 and 5 become [3, 5] under
                        // Completed and [0] under NotAttended.
                        List<ReportAndResultListingModel> assementModel = ResultsOfSelectedTab(myAssessmentList);
                        examResults = assementModel;
                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(assementModel);
                    }

                    // Set explicitly after the setter ran, so the search box and the no-record
                    // message follow the final count.
                    IsMyResultsVisible = MyResultsBind?.Count > 0;
                    IsSearchVisible = true;
                    IsNoRecordVisible = !IsMyResultsVisible;
                }
                else
                {
                    IsMyResultsVisible = false;
                    IsSearchVisible = false;
                    List<UserProfileViewModel> teamMembersList = new List<UserProfileViewModel>();
                    // The plain member list works online and offline. The status-filtered list is
                    // fetched only when connected, so offline it stays empty and the no-record
                    // message shows.
                    if (!IsStatusTeamMembers)
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            teamMembersList = await App.ServiceManager.GetTeamMembers(userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), userType);
                        }
                        else
                        {
                            teamMembersList = App.LocalDBManager.GetTeamMembersViewModel(userId, userType);
                        }
                    }
                    else
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // The status, selected assessment, market and user type all come from
                            // preferences. The user type here is the stored USERTYPEID, not the
                            // userType field.
                            teamMembersList = await App.ServiceManager.GetTeamMembersByStatus(userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS), DependencyService.Get<IUserPreferences>().GetInt(Constants.SELECTEDASSESSMENTID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID));
                        }
                    }
                    // A null or empty result still yields an empty bound collection, so the view
                    // never binds null.
                    TeamUsers = new ObservableCollection<UserProfileViewModel>();
                    if (teamMembersList?.Count > 0)
                    {
                        TeamUsers = new ObservableCollection<UserProfileViewModel>(teamMembersList);
                    }
                    IsTeamResultsVisible = TeamUsers?.Count > 0;
                    IsNoRecordVisible = !IsTeamResultsVisible;
                }
            }
            catch (Exception ex)
            {
                // On failure both lists are hidden and only the generic no-record message remains.
                IsMyResultsVisible = false;
                IsTeamResultsVisible = false;
                IsNoRecordVisible = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "TabSelection");
            }
        }

        /// <summary>
        /// The results of the selected tab: attended ones under Completed, the others under Not attended
        /// (none for no list).
        /// </summary>
        List<ReportAndResultListingModel> ResultsOfSelectedTab(List<ReportAndResultListingModel> results)
        {
            // The split is by AttendQuestionCount alone: any non-zero count counts as attended.
            if (StatusType.Equals((int)Constants.Status.Completed))
            {
                return results?.Where(asst => !asst.AttendQuestionCount.Equals(0)).ToList();
            }
            return results?.Where(asst => asst.AttendQuestionCount.Equals(0)).ToList();
        }

        /// <summary>
        /// Loads the full assessment list for the team-member view (type "E" online, the stored
        /// offline type offline) into ExaminationsListBind without filtering by status.
        /// TabSuperSelectedCommand filters it later, and ItemSelectedCommand calls this again to
        /// refresh it. The spinner is hidden on both success and error.
        /// </summary>
        public async Task GetAssessmentDetails(int tab = 1)
        {
            try
            {
                SearchText = string.Empty;
                IsTeamResultsVisible = false;
                ShowProgressDialog(true);
                await Task.Delay(100);

                List<ReportAndResultListingModel> myAssessmentList = new List<ReportAndResultListingModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // A null result from either source leaves ExaminationsListBind as the empty
                    // collection created below.
                    myAssessmentList = await App.ServiceManager.AssesmentListGet(userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "E");
                }
                else
                {
                    myAssessmentList = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                }
                ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>();
                if (myAssessmentList?.Count > 0)
                {
                    ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>(myAssessmentList);
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this,true, pageName +"GetAssessmentdetails");
            }

        }

        /// <summary>
        /// This and the following bound properties raise PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public bool ShowRecord
        {
            get { return _ShowRecord; }
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value;
                    RaisePropertyChanged("ShowRecord");
                }
            }
        }

        /// <summary>
        /// Holds 0 or 1 as a grid column. It moves between the two values with TeamResultColumn in
        /// the privilege lookup.
        /// </summary>
        public double MyResultColumn
        {
            get { return _MyResultColumn; }
            set
            {
                if (_MyResultColumn != value)
                {
                    _MyResultColumn = value;
                    RaisePropertyChanged("MyResultColumn");
                }
            }
        }

        public double TeamResultColumn
        {
            get { return _TeamResultColumn; }
            set
            {
                if (_TeamResultColumn != value)
                {
                    _TeamResultColumn = value;
                    RaisePropertyChanged("TeamResultColumn");
                }
            }
        }

        public bool MyResultsTabVisible
        {
            get { return _MyResultsTabVisible; }
            set
            {
                if (_MyResultsTabVisible != value)
                {
                    _MyResultsTabVisible = value;
                    RaisePropertyChanged("MyResultsTabVisible");
                }
            }
        }

        public bool TeamResultsTabVisible
        {
            get { return _TeamResultsTabVisible; }
            set
            {
                if (_TeamResultsTabVisible != value)
                {
                    _TeamResultsTabVisible = value;
                    RaisePropertyChanged("TeamResultsTabVisible");
                }
            }
        }

        /// <summary>
        /// The team-member view's unfiltered list. TabSuperSelectedCommand reads it, and
        /// ItemSelectedCommand looks up refreshed items in it.
        /// </summary>
        private ObservableCollection<ReportAndResultListingModel> examinationsListBind = new ObservableCollection<ReportAndResultListingModel>();
        public ObservableCollection<ReportAndResultListingModel> ExaminationsListBind
        {
            get
            {
                return examinationsListBind;
            }
            set
            {
                if (examinationsListBind != value)
                {
                    examinationsListBind = value;
                    RaisePropertyChanged("ExaminationsListBind");
                }
            }
        }

        /// <summary>
        /// The own-results or filtered list bound to the view. The setter compares references, and
        /// every assignment in this class passes a new collection, so its flag logic runs on every
        /// assignment.
        /// </summary>
        private ObservableCollection<ReportAndResultListingModel> myResultsBind = new ObservableCollection<ReportAndResultListingModel>();
        public ObservableCollection<ReportAndResultListingModel> MyResultsBind
        {
            get
            {
                return myResultsBind;
            }
            set
            {
                if (myResultsBind == value)
                    return;

                myResultsBind = value;
                // The empty and non-empty cases set complementary flags. Example: a search with no
                // matches in the own view sets IsNoRecordVisible true and IsMyResultsVisible
                // false. In the team-member view it sets IsCompleteNoRecordVisible true and
                // IsResultsVisible false instead.
                if (value.Count == 0)
                {
                    if (isCompleteResult)
                    {
                        IsCompleteNoRecordVisible = true;
                        IsResultsVisible = false;
                        IsNoRecordVisible = false;
                    }
                    else
                    {
                        IsNoRecordVisible = true;
                        IsMyResultsVisible = false;
                        IsCompleteNoRecordVisible = false;
                    }
                }
                else
                {
                    if (isCompleteResult)
                    {
                        IsCompleteNoRecordVisible = false;
                        IsResultsVisible = true;
                        IsNoRecordVisible = false;
                    }
                    else
                    {
                        IsNoRecordVisible = false;
                        IsMyResultsVisible = true;
                        IsCompleteNoRecordVisible = false;
                    }
                }
                RaisePropertyChanged("MyResultsBind");
            }
        }

        /// <summary>
        /// Members shown on the team tab. TabSelection always replaces the whole collection.
        /// </summary>
        private ObservableCollection<UserProfileViewModel> teamUsers = new ObservableCollection<UserProfileViewModel>();
        public ObservableCollection<UserProfileViewModel> TeamUsers
        {
            get
            {
                return teamUsers;
            }
            set
            {
                if (teamUsers != value)
                {
                    teamUsers = value;
                    RaisePropertyChanged("TeamUsers");
                }
            }
        }

        /// <summary>
        /// Starts visible. TabSelection and the MyResultsBind setter change it after each load.
        /// </summary>
        private bool isMyResultsVisible = true;
        public bool IsMyResultsVisible
        {
            get
            {
                return isMyResultsVisible;
            }
            set
            {
                if (isMyResultsVisible != value)
                {
                    isMyResultsVisible = value;
                    RaisePropertyChanged("IsMyResultsVisible");
                }
            }
        }

        private bool isSearchVisible = true;
        public bool IsSearchVisible
        {
            get
            {
                return isSearchVisible;
            }
            set
            {
                if (isSearchVisible != value)
                {
                    isSearchVisible = value;
                    RaisePropertyChanged("IsSearchVisible");
                }
            }
        }

       
        private bool isTeamResultsVisible = true;
        public bool IsTeamResultsVisible
        {
            get
            {
                return isTeamResultsVisible;
            }
            set
            {
                if (isTeamResultsVisible != value)
                {
                    isTeamResultsVisible = value;
                    RaisePropertyChanged("IsTeamResultsVisible");
                }
            }
        }


        /// <summary>
        /// Starts true and is recalculated after each load as the opposite of the active list's
        /// visibility.
        /// </summary>
        private bool isNoRecordVisible = true;
        public bool IsNoRecordVisible
        {
            get
            {
                return isNoRecordVisible;
            }
            set
            {
                if (isNoRecordVisible != value)
                {
                    isNoRecordVisible = value;
                    RaisePropertyChanged("IsNoRecordVisible");
                }
            }
        }

        private bool isCompleteNoRecordVisible = false;
        public bool IsCompleteNoRecordVisible
        {
            get
            {
                return isCompleteNoRecordVisible;
            }
            set
            {
                if (isCompleteNoRecordVisible != value)
                {
                    isCompleteNoRecordVisible = value;
                    RaisePropertyChanged("IsCompleteNoRecordVisible");
                }
            }
        }

        private bool isNewNoRecordVisible = true;
        public bool IsNewNoRecordVisible
        {
            get
            {
                return isNewNoRecordVisible;
            }
            set
            {
                if (isNewNoRecordVisible != value)
                {
                    isNewNoRecordVisible = value;
                    RaisePropertyChanged("IsNewNoRecordVisible");
                }
            }
        }

        /// <summary>
        /// Guards against starting a second navigation or tab load while one runs. The commands set
        /// it before awaiting and clear it on failure. After a push it is cleared in a finally
        /// block or in ViewIsAppearing.
        /// </summary>
        public bool isNavigated = false;
        public bool IsNavigated
        {
            get
            {
                return isNavigated;
            }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged("IsNavigated");
                }
            }
        }

        private bool isSupervisor = false;
        public bool IsSupervisor
        {
            get
            {
                return isSupervisor;
            }
            set
            {
                if (isSupervisor != value)
                {
                    isSupervisor = value;
                    RaisePropertyChanged("IsSupervisor");
                }
            }
        }

        /// <summary>
        /// The setter filters examResults by AssessmentTitle, ignoring case through ToLower, and
        /// rebinds MyResultsBind. Example: "saf" matches "Safety Check". With an empty examResults
        /// nothing is rebound. The filter reads SearchText after the field is updated, so it uses
        /// the new value.
        /// </summary>
        private string searchText = string.Empty;
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                if (searchText != value)
                {
                    searchText = value;

                    if (examResults.Count > 0)
                    {
                        var data = examResults.Where(k => ((k.AssessmentTitle.ToLower().Contains(SearchText.ToLower())))).ToList();
                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(data);
                    }
                    RaisePropertyChanged("SearchText");
                }
            }
        }

        private bool isResultsVisible;
        public bool IsResultsVisible
        {
            get
            {
                return isResultsVisible;
            }
            set
            {
                if (isResultsVisible != value)
                {
                    isResultsVisible = value;
                    RaisePropertyChanged("IsResultsVisible");
                }
            }
        }

        private bool isTabVisible;
        public bool IsTabVisible
        {
            get
            {
                return isTabVisible;
            }
            set
            {
                if (isTabVisible != value)
                {
                    isTabVisible = value;
                    RaisePropertyChanged("IsTabVisible");
                }
            }
        }

        /// <summary>
        /// Holds the two status tabs built in Init. Only TabSelected changes after that.
        /// </summary>
        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();
        public ObservableCollection<AssesmentViewModel> Tabs
        {
            get
            {
                return _tabs;
            }

            set
            {
                if (_tabs != value)
                {
                    _tabs = value;
                    RaisePropertyChanged("Tabs");
                }
            }
        }

        /// <summary>
        /// Each read returns a new Command. When App.IsfromNavigation is set, it clears MARKETID
        /// and pushes the home page instead of popping. Otherwise it pops once, guarded by
        /// IsNavigated, and the finally block always clears the guard.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (App.IsfromNavigation)
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, 0);
                            await CoreMethods.PushPageModel<HomePageModel>(false);
                        }
                        else
                        {
                            if (!IsNavigated)
                            {
                                IsNavigated = true;
                                await CoreMethods.PopPageModel(false, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally { IsNavigated = false; }

                });
            }
        }

        /// <summary>
        /// Opens the summary for an own result. Items with StatusId InProgress get the
        /// not-synchronized alert. An item whose SchedullerStatus is 2 is pushed as is. Otherwise
        /// the current status is fetched again. If that now reads 2, the list is reloaded and the
        /// refreshed copy is pushed. If not, the calculation alert is shown. Any exception shows
        /// the network failure text.
        /// </summary>
        public Command MyResultsItemSelectedCommand
        {
            get
            {
                return new Command(async data =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            ReportAndResultListingModel SelectedResult = data as ReportAndResultListingModel;

                            if (SelectedResult.StatusId.Equals((int)Constants.Status.InProgress)) //OfflineCompletedEvaluations
                            {
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Mobile_Assessmentnotsynchronized, StaticLanguageTags.Ok, this, false, "");
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                return;
                            }

                            // The list item already carries SchedullerStatus 2, so the summary
                            // opens without a second lookup.
                            if (SelectedResult.SchedullerStatus.Equals(2))
                            {
                                IsNavigated = true;
                                DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, fromPage);
                                await CoreMethods.PushPageModel<ResultSummaryPageModel>(data, false, false);
                            }
                            else
                            {
                                List<AssessmentResult> assesmentResultModel = new List<AssessmentResult>();
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    assesmentResultModel = await App.ServiceManager.GetAssessmentresults(SelectedResult.AssessmentScheduleId, userId);
                                }
                                else
                                {
                                    assesmentResultModel = App.LocalDBManager.GetAssesmentSchedulerStatus(SelectedResult.AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                }

                                // The fresh status is read from the first returned entry only, and
                                // must have a value equal to 2.
                                if (assesmentResultModel?.Count > 0 && assesmentResultModel[0].SchedullerStatus.HasValue && assesmentResultModel[0].SchedullerStatus.Equals(2))
                                {
                                    IsNavigated = true;
                                    // The list is cleared and reloaded before navigating, so when
                                    // the user comes back it reflects the updated status.
                                    SearchText = string.Empty;

                                    examResults = new List<ReportAndResultListingModel>();
                                    MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                                    List<ReportAndResultListingModel> itemsList = new List<ReportAndResultListingModel>();

                                    if (CrossConnectivity.Current.IsConnected)
                                    {
                                        itemsList = await App.ServiceManager.CompletedAssesmentList(userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                                    }
                                    else
                                    {
                                        itemsList = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                    }

                                    IsTeamResultsVisible = false;

                                    // The same Completed or Not attended split as TabSelection, so
                                    // the reloaded list matches the selected tab.
                                    itemsList = ResultsOfSelectedTab(itemsList);
                                    if (itemsList?.Count > 0)
                                    {
                                        examResults = itemsList;
                                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(itemsList);
                                        IsMyResultsVisible = MyResultsBind.Count > 0;
                                        IsSearchVisible = true;
                                        IsNoRecordVisible = !IsMyResultsVisible;


                                        // Pushes the matching item from the reloaded list, found
                                        // by AssessmentScheduleId, rather than the stale tapped
                                        // item.
                                        SelectedResult = MyResultsBind.Where(x => x.AssessmentScheduleId == SelectedResult.AssessmentScheduleId).FirstOrDefault();
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                                        await CoreMethods.PushPageModel<ResultSummaryPageModel>(SelectedResult, false, false);
                                    }
                                }
                                else
                                {
                                    IsNavigated = false;
                                    ShowProgressDialog(false);
                                    // The first Replace turns an "[AssessmentId]" placeholder into
                                    // "[T_ASSESSMENTID]", and the second puts the title there.
                                    // Either form in the localized text ends up showing the title.
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", SelectedResult.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok,this,true, pageName +"MyResultsItemSelectedCommand");
                    }
                    finally { IsNavigated = false; }
                });
            }
        }

        /// <summary>
        /// Publishes the tapped member under the TEAMUSER keys and then opens either another
        /// results page for that member or the reports page. A null tap does nothing beyond showing
        /// the spinner. Any exception hides the spinner and shows the network failure text.
        /// </summary>
        public Command TeamUsersItemSelectedCommand
        {
            get
            {
                return new Command(async data =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        await Task.Delay(40);

                        if (data != null)
                        {
                            UserProfileViewModel SelectedUser = data as UserProfileViewModel;

                            DependencyService.Get<IUserPreferences>().SetInt(Constants.TEAMUSERID, SelectedUser.UserId);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_FIRSTNAME, SelectedUser.FirstName);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_LASTNAME, SelectedUser.LastName);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSERTYPE, SelectedUser.UserType);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISEVALUATION, "N");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_PROFILEPIC, SelectedUser.ProfilePicture ?? "");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMDESIGNATION, SelectedUser.Designation ?? "");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISPERFORMANCERESULT, "N");
                            // A nullable UserTypeId that is null is not equal to 1. Example: with
                            // userType 3 and a member whose UserTypeId is null, the condition is
                            // true and a nested results page opens.
                            if (userType == 3 && !SelectedUser.UserTypeId.Equals(1))
                            {
                                if (IsStatusTeamMembers)
                                {
                                    // Passes status mode on to the nested page, where
                                    // GetMyAssessmentDetails reads this flag once and resets it.
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "Y");
                                }
                                // The member object becomes initData, so the new page runs Init's
                                // team-member branch for that person.
                                await CoreMethods.PushPageModel<MyResultsPageModel>(data, false, false);
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<ReportsPageModel>(data, false, false);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok,this, true, pageName +"TEamUsersItemSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Runs TabSelection with the tab code passed as the command parameter. A non-string
        /// parameter becomes null, which makes TabSelection fail inside its own catch and show the
        /// no-record state.
        /// </summary>
        public Command TabSelectedCommand
        {
            get
            {
                return new Command(async data =>
                {
                    try
                    {
                        IsNavigated = true;
                        ShowProgressDialog(true);
                        await Task.Delay(40);
                        await TabSelection(data as string);
                        IsNavigated = false;
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok,this,true, pageName +"TabSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Filters ExaminationsListBind by StatusId for the team-member view. The parameter must be
        /// a boxed int, or the cast throws and the alert below is shown. Matches are numbered
        /// through SerialNo from 1 in list order. Example: statuses [Completed, Open, Completed]
        /// filtered by Completed give SerialNo 1 and 2 on the first and third items.
        /// </summary>
        public Command TabSuperSelectedCommand
        {
            get
            {
                return new Command(async data =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            // The search is cleared while examResults still holds the previous
                            // list, before the new tab's items are gathered.
                            this.SearchText = string.Empty;
                            IsTeamResultsVisible = false;
                            IsNavigated = true;
                            int j = 0;
                            examResults = new List<ReportAndResultListingModel>();
                            MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                            List<ReportAndResultListingModel> tabResults = new List<ReportAndResultListingModel>();

                            int statusType = (int)data;

                            foreach (var item in ExaminationsListBind)
                            {
                                if (item.StatusId == statusType)
                                {

                                    j++;
                                    // SerialNo is written onto the items shared with
                                    // ExaminationsListBind, so their numbers change with each
                                    // filter.
                                    item.SerialNo = j;
                                    examResults.Add(item);
                                    tabResults.Add(item);
                                }
                            }
                            MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(tabResults);
                            // The team-member view shows either the list or its own empty message.
                            // The generic no-record message stays hidden here.
                            IsResultsVisible = MyResultsBind.Count == 0 ? false : true;
                            IsNoRecordVisible = false;
                            IsCompleteNoRecordVisible = IsResultsVisible ? false : true;
                            IsNavigated = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName +"TabSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Opens the summary from the team-member view. A completed item whose SchedullerStatus is
        /// not 2 is checked again. If the fresh status is 2, ExaminationsListBind is reloaded and
        /// the refreshed item is pushed; otherwise the calculation alert is shown. Any other item
        /// opens directly unless it is not completed and has not started yet.
        /// </summary>
        public Command ItemSelectedCommand
        {
            get
            {
                return new Command(async data =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            ReportAndResultListingModel selectedAssessment = data as ReportAndResultListingModel;

                            if (selectedAssessment.SchedullerStatus.Equals(2) == false && selectedAssessment.StatusId == (int)Constants.Status.Completed)
                            {
                                //Evaluation Inprogress
                                List<AssessmentResult> assesmentResultModel = new List<AssessmentResult>();

                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    assesmentResultModel = await App.ServiceManager.GetAssessmentresults(selectedAssessment.AssessmentScheduleId, userId);
                                }
                                else
                                {
                                    assesmentResultModel = App.LocalDBManager.GetAssesmentSchedulerStatus(selectedAssessment.AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                }

                                // An empty or null status lookup gets the same calculation alert
                                // as a status other than 2.
                                if (assesmentResultModel?.Count > 0)
                                {
                                    if (assesmentResultModel[0].SchedullerStatus.Equals(2))
                                    {
                                        IsNavigated = false;
                                        await GetAssessmentDetails(4);

                                        if (ExaminationsListBind?.Count > 0)
                                        {
                                            // Uses the refreshed instance from the reloaded list,
                                            // matched by AssessmentScheduleId, as the navigation
                                            // parameter.
                                            selectedAssessment = ExaminationsListBind.Where(x => x.AssessmentScheduleId == selectedAssessment.AssessmentScheduleId).FirstOrDefault();

                                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Reports");
                                            await CoreMethods.PushPageModel<ResultSummaryPageModel>(selectedAssessment, false, false);
                                        }
                                    }
                                    else
                                    {
                                        IsNavigated = false;
                                        ShowProgressDialog(false);
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedAssessment.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                    }
                                }
                                else
                                {
                                    IsNavigated = false;
                                    ShowProgressDialog(false);
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedAssessment.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                }

                            }
                            else
                            {
                                if (selectedAssessment.StatusId != (int)Constants.Status.Completed)
                                {
                                    // Compares against timezoneTime, which is fixed at Init.
                                    // Example: with an offset of 2 at 10:00 UTC that value is
                                    // 12:00, so a start at 13:00 shows the date-not-reached alert.
                                    // A null ScheduleStartDate throws here and is reported by the
                                    // catch.
                                    if (selectedAssessment.ScheduleStartDate.Value > timezoneTime)
                                    {
                                        IsNavigated = false;
                                        ShowProgressDialog(false);
                                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Resx.AppResources.AssessmentDateNotReached, StaticLanguageTags.Ok);
                                        return;
                                    }
                                }
                                DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Reports");
                                await CoreMethods.PushPageModel<ResultSummaryPageModel>(data, false, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok,this,true, pageName +"ItemSelectedCommand");
                    }
                });
            }
        }

        #region ProgressIndicator
        private bool isActIndRunning;
        /// <summary>
        /// The setter raises change notices under both names. The view-facing ActIndRunning wraps
        /// this property.
        /// </summary>
        private bool actIndRunning
        {
            get
            {
                return isActIndRunning;
            }

            set
            {
                if (isActIndRunning == value) return;
                isActIndRunning = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }

        public bool ActIndRunning
        {
            get
            {
                return actIndRunning;
            }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged("ActIndRunning");
                }
            }
        }

        private decimal layoutRootOpacityValue;
        /// <summary>
        /// Starts at 0 until the constructor's ShowProgressDialog(false) sets it to 1.0. It raises
        /// change notices under both names.
        /// </summary>
        private decimal layoutRootOpacity
        {
            get
            {
                return layoutRootOpacityValue;
            }

            set
            {
                if (decimal.Equals(layoutRootOpacityValue, value))
                    return;

                layoutRootOpacityValue = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("layoutRootOpacity");
            }
        }

        public decimal LayoutRootOpacity
        {
            get
            {
                return layoutRootOpacity;
            }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }
        private bool layoutIsEnabled = true;
        public bool LayoutIsEnabled
        {
            get
            {
                return layoutIsEnabled;
            }
            set
            {
                if (layoutIsEnabled == value)
                    return;

                layoutIsEnabled = value;
                RaisePropertyChanged("LayoutIsEnabled");
            }
        }

        /// <summary>
        /// Showing progress turns the spinner on, dims the root layout to 0.2 and disables input.
        /// Hiding it restores full opacity and input. Every load and navigation command in this
        /// class calls it at its start and end.
        /// </summary>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = (decimal)(show ? 0.2 : 1.0);
                LayoutIsEnabled = !show;
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Static_lang

        /// <summary>
        /// Each getter here looks up its text on every read, passing a language key and a resource
        /// string.
        /// </summary>
        public string Common_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back); }
        }

        public string Assessment_Assessment
        {
            get { return globalAlert.GetLanguageText("Common_Assessment", Resx.AppResources.Common_Assessment); }
        }

        /// <summary>
        /// Caption for the first tab: "My Results", or the member's name with a results label in
        /// the team-member view. Set only in Init.
        /// </summary>
        public string MyResult
        {
            get { return ResultText; }
        }

        public string TeamResults
        {
            get { return TeamText; }
        }

        public string Assessment_TimeTaken
        {
            get { return globalAlert.GetLanguageText("Common_TimeTaken", Resx.AppResources.Common_TimeTaken); }
        }

        public string NoRecordsFound
        {
            get { return globalAlert.GetLanguageText("Common_NoRecordsFound", Resx.AppResources.Common_NoRecordsFound); }
        }

        public string Common_Search_Assessment
        {
            get
            { return globalAlert.GetLanguageText("Mobile_SearchAssessment", Resx.AppResources.Common_Search_Assessment); }
        }

        /// <summary>
        /// The text contains an assessment placeholder. The item commands replace it with the
        /// assessment title before showing the alert.
        /// </summary>
        public string Common_CalculationInprogress
        {
            get
            { return globalAlert.GetLanguageText("Common_CalculationInprogress", Resx.AppResources.Common_CalculationInprogress); }
        }

        /// <summary>
        /// Also used as a tab name, and matched against TabName in TabSelection to mark the
        /// Completed tab.
        /// </summary>
        public string Static_Completed
        {
            get
            { return globalAlert.GetLanguageText("Common_Completed", Resx.AppResources.Completed); }
        }
        
        public string Static_Open
        {
            get
            { return globalAlert.GetLanguageText("Common_Open", Resx.AppResources.Common_Open); }
        }

        public string Static_Inprogress
        {
            get
            { return globalAlert.GetLanguageText("Common_Inprogress", Resx.AppResources.Common_Inprogress); }
        }

        /// <summary>
        /// Also used as a tab name, and matched against TabName in TabSelection when StatusType is
        /// not Completed.
        /// </summary>
        public string NotAttended
        {
            get
            { return globalAlert.GetLanguageText("Common_NotAttended", Resx.AppResources.Common_NotAttended); }
        }
        public string Mobile_Assessmentnotsynchronized
        {
            get
            { return globalAlert.GetLanguageText("Mobile_Assessmentnotsynchronized", Resx.AppResources.Mobile_Assessmentnotsynchronized); }
        }
        public string Mobile_Coachingnotsynchronized
        {
            get
            { return globalAlert.GetLanguageText("Mobile_Assessmentnotsynchronized", Resx.AppResources.Mobile_Coachingnotsynchronized); }
        }
        #endregion
    }
}
