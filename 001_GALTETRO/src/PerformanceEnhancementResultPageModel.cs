/*
 * Backs a results screen that lists finished assessments either for the signed-in user or, when
 * opened with a UserProfileViewModel, for one team member, plus a second tab that lists team
 * members. Init picks the mode and the user whose data is loaded; ViewIsAppearing writes shared
 * preference flags and calls GetuserPrivilegeDetails, which uses privilege codes to decide which
 * tabs show and then loads one through GetMyAssessmentDetails and TabSelection. Lists come from
 * App.ServiceManager when the device is connected and from App.LocalDBManager otherwise.
 * examResults keeps the loaded list so that SearchText can filter it into MyResultsBind. Tapping
 * an item pushes ResultSummaryPageModel or another instance of this page model, with IsNavigated
 * blocking repeated navigation and ShowProgressDialog dimming and disabling the layout while work
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Resx;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Page model for both modes of the results screen; which mode applies is fixed in Init by the
    /// type of initData.
    /// </summary>
    public class PerformanceEnhancementResultPageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// Stays -1 until Init reads MARKETID from preferences; only GetuserPrivilegeDetails uses
        /// it, while the list loads read MARKETID from preferences again at call time.
        /// </summary>
        private int marketId = -1;
        /// <summary>
        /// Filled from preferences in Init, then replaced by the team member's values in
        /// team-member mode, so every later fetch on this instance is for the person being viewed.
        /// </summary>
        private int userType, userId;
        /// <summary>
        /// Non-null only in team-member mode; ViewIsAppearing tests it to decide which preference
        /// flags to write.
        /// </summary>
        private UserProfileViewModel TeamMemberDetails;
        /// <summary>
        /// Current time shifted by the stored offset, computed once in Init; ItemSelectedCommand
        /// compares schedule start dates against it.
        /// </summary>
        private DateTime timezoneTime;
        /// <summary>
        /// Full result list from the last load, kept apart from MyResultsBind so that SearchText
        /// can filter it again on each keystroke without refetching.
        /// </summary>
        List<ReportAndResultListingModel> examResults = new List<ReportAndResultListingModel>();
        /// <summary>
        /// True in team-member mode; the MyResultsBind setter uses it to choose between
        /// IsResultsVisible/IsCompleteNoRecordVisible and IsMyResultsVisible/IsNoRecordVisible.
        /// </summary>
        public bool isCompleteResult = false;
        /// <summary>
        /// Hour offset parsed from the OFFSETTIME preference in Init, for example "5.5" gives 5
        /// hours 30 minutes.
        /// </summary>
        private TimeSpan offset;
        /// <summary>
        /// When true, the team tab loads members filtered by status through GetTeamMembersByStatus
        /// instead of the plain team list; GetMyAssessmentDetails sets it from one-shot preference
        /// flags.
        /// </summary>
        public bool IsStatusTeamMembers = false;
        /// <summary>
        /// Prefix for the FunctionName passed with every caught-exception alert, so each report
        /// names this screen and the method that failed.
        /// </summary>
        public string pageName = AppResources.MobileTag_MyResults + "- ";
        /// <summary>
        /// Written to the FROMPAGE preference before a result summary is pushed; Init changes it to
        /// "Reports" in team-member mode.
        /// </summary>
        private string fromPage = "Results";
        public GlobalAlert globalAlert = new GlobalAlert();
        public PerformanceEnhancementResultPageModel()
        {
            // Starts with the layout enabled and at full opacity, with no indicator running.
            ShowProgressDialog(false);

            // StatusType becomes 6 only when the dashboard flag is "Y" (case-insensitive) and the
            // stored STATUS is exactly 6; in every other case it keeps its default of 4.
            if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                if (DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.STATUS).Equals(6))
                {
                    StatusType = 6;
                }
            }
        }


        /// <summary>
        /// async void, so callers cannot await it; any exception is caught here and shown as an
        /// alert instead of propagating.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // These reads give the signed-in user's identity; the team-member branch below
                // overwrites userType and userId.
                userType = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERTYPEID);
                userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID);
                // Defaults to self-evaluation; the team-member branch sets it back to "N" further
                // down.
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSELFEVALUATION, "Y");
                // TeamUsersItemSelectedCommand pushes a new instance of this page model with the
                // tapped item as initData, so a UserProfileViewModel here selects team-member
                // mode.
                if (initData is UserProfileViewModel)
                {
                    isShowResultAccountable = false;
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSHOWRESULTACCOUNTABLE, "N");
                    var offSetHoursString = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFSETTIME);
                    // Empty or missing offsets count as zero; TryParse also leaves offSetHours at
                    // 0 for text that does not parse, such as "abc".
                    if (string.IsNullOrEmpty(offSetHoursString))
                    {
                        offSetHoursString = "0";
                    }
                    double offSetHours = 0;
                    double.TryParse(offSetHoursString, out offSetHours);
                    this.offset = TimeSpan.FromHours((double)offSetHours);
                    // UTC now plus the offset, e.g. 10:00 UTC with an offset of -3 gives 07:00;
                    // ItemSelectedCommand compares ScheduleStartDate against this value.
                    timezoneTime = DateTime.Now.ToUniversalTime();
                    timezoneTime = timezoneTime.Add(offset);
                    TeamMemberDetails = initData as UserProfileViewModel;
                    // Shown as "Last, First", e.g. "Smith, Ann", ahead of the translated results
                    // and team labels.
                    string SelectedUserName = TeamMemberDetails.LastName + ", " + TeamMemberDetails.FirstName;
                    ResultText = SelectedUserName + " " + globalAlert.GetLanguageText("MobileTag_RESULTS", AppResources.MobileTag_RESULTS);
                    TeamText = SelectedUserName + " " + globalAlert.GetLanguageText("Common_Team", AppResources.Common_Team);
                    // MyResult and TeamResults read the plain ResultText and TeamText fields,
                    // which raise no notification themselves, so the bindings are refreshed by
                    // name here.
                    RaisePropertyChanged("MyResult");
                    RaisePropertyChanged("TeamResults");
                    // A missing UserTypeId counts as 0; from here on, privilege checks and list
                    // loads use the team member's id and type instead of the signed-in user's.
                    userType = TeamMemberDetails.UserTypeId ?? 0;
                    userId = TeamMemberDetails.UserId;
                    fromPage = "Reports";
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSELFEVALUATION, "N");
                    // Turns on the team-member branch of the MyResultsBind setter and hides the
                    // tab strip; only search stays visible.
                    isCompleteResult = true;
                    IsResultsVisible = false;
                    IsTabVisible = false;
                    IsMyResultTabVisible = false;
                    IsTeamResultTabVisible = false;
                    IsSearchVisible = true;
                    // A team member of user type 1 gets no team tab; GetuserPrivilegeDetails, run
                    // from ViewIsAppearing, assigns TeamResultsTabVisible again once its request
                    // returns.
                    if (userType.Equals(1))
                    {
                        TeamResultsTabVisible = false;
                    }
                }
                else
                {
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                    ResultText = globalAlert.GetLanguageText("Common_MyResults", AppResources.MobileTag_MyResults);
                    TeamText = globalAlert.GetLanguageText("Common_TeamResults", AppResources.MobileTag_TeamResults);
                    RaisePropertyChanged("MyResult");
                    RaisePropertyChanged("TeamResults");
                    // Only users whose type is above 1 count as supervisors; for example type 1
                    // gives false and type 2 gives true.
                    IsSupervisor = userType > 1;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported with the message and the function name "…- Init" and are
                // not rethrown.
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "Init");
            }
        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page, so the shared
        /// preference flags are rewritten to match the person this page shows each time it becomes
        /// visible.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Written as "Y" first; in team-member mode the else branch overwrites it with
                // "N", so the branch must stay after this line.
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                if (TeamMemberDetails == null)
                {
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSELFEVALUATION, "Y");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                }
                else
                {
                    // Stores the viewed team member's id, name, type, picture and designation in
                    // preferences, where pages pushed from here can read them; null picture and
                    // designation are stored as empty strings.
                    DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.TEAMUSERID, TeamMemberDetails.UserId);
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.TEAMUSER_FIRSTNAME, TeamMemberDetails.FirstName);
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.TEAMUSER_LASTNAME, TeamMemberDetails.LastName);
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.TEAMUSERTYPE, TeamMemberDetails.UserType);
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISEVALUATION, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.TEAMUSER_PROFILEPIC, TeamMemberDetails.ProfilePicture ?? "");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.TEAMDESIGNATION, TeamMemberDetails.Designation ?? "");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSELFEVALUATION, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSHOWRESULTACCOUNTABLE, "N");
                }
                // Turns off an indicator that may have been left on, e.g. by
                // TeamUsersItemSelectedCommand, which does not hide it after a successful push.
                ShowProgressDialog(false);
                // Starts the privilege request without awaiting it, so IsNavigated is cleared
                // below before the tabs and lists are loaded.
                GetuserPrivilegeDetails();
                // Releases the navigation guard that item taps leave set after a successful push,
                // so taps work again after returning.
                IsNavigated = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ViewIsAppearing");
            }
        }

        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                // Clearing the search here makes the SearchText setter rebuild MyResultsBind from
                // examResults, so the next visit starts unfiltered.
                SearchText = string.Empty;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ViewIsDisappearing");
            }
        }

        public string Tag_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);

        /// <summary>
        /// Position value that is swapped with _TeamResultColumn (0 and 1) in
        /// GetuserPrivilegeDetails, so the visible tab comes first when only the team tab is
        /// allowed.
        /// </summary>
        private double _MyResultColumn = 0;
        /// <summary>
        /// Set false by GetuserPrivilegeDetails when the user has neither results privilege or the
        /// privilege list is empty.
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

        /// <summary>
        /// Starts at 1 so that by default the my-results tab takes position 0 and the team tab
        /// position 1.
        /// </summary>
        private double _TeamResultColumn = 1;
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


        private bool _ShowRecord = true;


        private bool _MyResultsTabVisible = true;

        /// <summary>
        /// Driven by the "MOBPERFMYRESULT" privilege code in GetuserPrivilegeDetails.
        /// </summary>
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


        private bool _TeamResultsTabVisible = true;

        /// <summary>
        /// Driven by the "MOBPERFTEAMRES" privilege code in GetuserPrivilegeDetails; Init may set
        /// it false first for a type-1 team member.
        /// </summary>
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
        /// async void started from ViewIsAppearing; it decides which tabs show from the privileges
        /// of the current userId and marketId, then loads the data for the tab it selects.
        /// </summary>
        async public void GetuserPrivilegeDetails()
        {
            try
            {
                var data = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);
                // An empty privilege list hides everything, the same result as having neither
                // results code.
                if (data.Count > 0)
                {
                    ShowRecord = true;
                    // The selection yields null when no privilege has this exact code, which
                    // leaves the tab hidden.
                    var myresults = data.Where(x => x.Code == "MOBPERFMYRESULT").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(myresults) && myresults.Equals("MOBPERFMYRESULT"))
                    {
                        MyResultsTabVisible = true;
                    }
                    else
                    {
                        MyResultsTabVisible = false;
                    }
                    var teamresult = data.Where(x => x.Code == "MOBPERFTEAMRES").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(teamresult) && teamresult.Equals("MOBPERFTEAMRES"))
                    {
                        TeamResultsTabVisible = true;
                    }
                    else
                    {
                        TeamResultsTabVisible = false;
                    }
                    // CurrentPage must be a PerformanceEnhancementResultPage or this cast throws,
                    // which the catch turns into an alert.
                    PerformanceEnhancementResultPage page = (PerformanceEnhancementResultPage)CurrentPage;
                    // The first two cases behave the same: my results in position 0 and the "MR"
                    // list loaded.
                    if (MyResultsTabVisible && TeamResultsTabVisible)
                    {
                        MyResultColumn = 0;
                        TeamResultColumn = 1;
                        page.Activated();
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
                        // Only the team tab is allowed, so the positions are swapped and the team
                        // list is loaded; both the command and GetMyAssessmentDetails run a "TR"
                        // load.
                        MyResultColumn = 1;
                        TeamResultColumn = 0;
                        page.History();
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
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "GetuserPrivilegeDetails");
            }
        }
        /// <summary>
        /// async void wrapper around TabSelection that first consumes one-shot preference flags,
        /// which can redirect the load to the team tab in status mode, and shows the indicator
        /// during the load.
        /// </summary>
        async public void GetMyAssessmentDetails(string tab = "MR")
        {
            try
            {
                // ISTEAMASSESSMENT = 1 forces the team tab in status mode whatever tab was passed
                // in; it is reset to 0 at once, so it applies to this one load only.
                if (DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.ISTEAMASSESSMENT).Equals(1))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.ISTEAMASSESSMENT, 0);
                    tab = "TR";
                }
                else
                {
                    IsStatusTeamMembers = false;
                }
                // A "Y" here switches on status mode without changing the tab; it is reset to "N",
                // so it also applies only once.
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISSTATUSTEAMMEMBER).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSTATUSTEAMMEMBER, "N");
                }
                ShowProgressDialog(true);
                // Yields briefly after turning on the indicator and before the load starts.
                await Task.Delay(40);
                await TabSelection(tab);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "GetmyAssessmentDetails");
            }
            // Placed after the try/catch so the indicator is turned off on both success and
            // failure.
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Loads the list for the tab named "MR" (compared case-insensitively) or, for any other
        /// name, the team list, and sets the visibility flags to match; a null name throws and ends
        /// in the catch.
        /// </summary>
        public async Task TabSelection(string TabName)
        {
            try
            {
                // Deselects every tab model first; nothing in this method marks a tab as selected
                // again.
                Tabs.ToList().ForEach(x => x.TabSelected = false);

                if (TabName.Equals("MR", StringComparison.OrdinalIgnoreCase))
                {
                    SearchText = string.Empty;
                    IsTeamResultsVisible = false;
                    List<ReportAndResultListingModel> lst = new List<ReportAndResultListingModel>();
                    // Online results come from the service with type "P"; offline results come
                    // from the local store, filtered by the OFFLINEASSESSMENTTYPE preference.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        lst = await App.ServiceManager.AssesmentListGet(userId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID), "P");
                    }
                    else
                    {
                        lst = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                    }
                    // Reset before the check so that an empty or null response leaves no stale
                    // results and search matches nothing.
                    examResults = new List<ReportAndResultListingModel>();
                    MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                    if (lst?.Count > 0)
                    {
                        var results = new List<ReportAndResultListingModel>();
                        // Only status 6 to 9 rows are kept, e.g. statuses [4, 6, 9] keep the 6 and
                        // the 9; examResults stores this filtered list so search works on the same
                        // rows.
                        results = WithResultStatus(lst);
                        examResults = results;
                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(results);
                    }
                    // The MyResultsBind setter has already set these flags; they are set again
                    // here for this tab so search stays visible even when the list is empty.
                    IsMyResultsVisible = MyResultsBind?.Count > 0;
                    IsSearchVisible = true;
                    IsNoRecordVisible = !IsMyResultsVisible;
                }

                else
                {
                    IsMyResultsVisible = false;
                    IsSearchVisible = false;
                    List<UserProfileViewModel> lst = new List<UserProfileViewModel>();
                    // The plain team list works online and offline; the status-filtered list is
                    // fetched only when connected.
                    if (!IsStatusTeamMembers)
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            lst = await App.ServiceManager.GetTeamMembers(userId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID), userType);
                        }
                        else
                        {
                            lst = App.LocalDBManager.GetTeamMembersViewModel(userId, userType);
                        }
                    }
                    else
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {

                            // Status mode reads STATUS, SELECTEDASSESSMENTID, MARKETID and
                            // USERTYPEID from preferences, not the userId/userType fields, except
                            // for the user id passed first.
                            lst = await App.ServiceManager.GetTeamMembersByStatus(userId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.STATUS), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.SELECTEDASSESSMENTID), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERTYPEID));
                        }
                    }
                    // A fresh collection is bound even when nothing came back, so an offline
                    // status-mode load shows the no-record message.
                    TeamUsers = new ObservableCollection<UserProfileViewModel>();
                    if (lst?.Count > 0)
                    {
                        TeamUsers = new ObservableCollection<UserProfileViewModel>(lst);
                    }
                    IsTeamResultsVisible = TeamUsers?.Count > 0;
                    IsNoRecordVisible = !IsTeamResultsVisible;
                }
            }
            catch (Exception ex)
            {
                // On any failure both lists are hidden and the no-record message shows before the
                // alert.
                IsMyResultsVisible = false;
                IsTeamResultsVisible = false;
                IsNoRecordVisible = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "TabSelection");
            }
        }

        /// <summary>
        /// The enhancements of the results list: those of status 6, 7, 8 or 9.
        /// </summary>
        static List<ReportAndResultListingModel> WithResultStatus(List<ReportAndResultListingModel> enhancements)
        {
            // Callers only pass lists they have already checked to be non-empty; status 7 is kept
            // here but skipped by TabSuperSelectedCommand.
            return enhancements.Where(x => x.StatusId.Equals(6) || x.StatusId.Equals(7) || x.StatusId.Equals(8) || x.StatusId.Equals(9)).ToList();
        }

        /// <summary>
        /// Loads the unfiltered assessment list into ExaminationsListBind, then runs
        /// TabSuperSelectedCommand, which filters it into MyResultsBind; the tab number is passed
        /// through to that command.
        /// </summary>
        public async Task GetAssessmentDetails(int tab = 1)
        {
            try
            {
                SearchText = string.Empty;
                IsTeamResultsVisible = false;
                ShowProgressDialog(true);
                await Task.Delay(100);
                var lst = new List<ReportAndResultListingModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    lst = await App.ServiceManager.AssesmentListGet(userId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID), "P");
                }
                else
                {
                    lst = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                }
                // ExaminationsListBind always ends up holding a new collection, empty when the
                // load returned nothing.
                ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>();

                if (lst?.Count > 0)
                {
                    ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>(lst);
                }
                // The command body has no await before its work finishes, so MyResultsBind is
                // already filled when Execute returns; ItemSelectedCommand relies on this. The
                // command does nothing while IsNavigated is true.
                TabSuperSelectedCommand.Execute(tab);
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "GetAssessmentdetails");
            }
        }
        #region Properties

        /// <summary>
        /// Plain fields without notification; every write in Init is followed by
        /// RaisePropertyChanged for MyResult or TeamResults, which read them.
        /// </summary>
        string ResultText = string.Empty;
        string TeamText = string.Empty;


        /// <summary>
        /// Holds the unfiltered list from GetAssessmentDetails; TabSuperSelectedCommand filters it
        /// and numbers the rows it keeps.
        /// </summary>
        private ObservableCollection<ReportAndResultListingModel> examinationsListBind = new ObservableCollection<ReportAndResultListingModel>();

        public ObservableCollection<ReportAndResultListingModel> ExaminationsListBind
        {
            get { return examinationsListBind; }
            set
            {
                if (examinationsListBind != value)
                {
                    examinationsListBind = value;
                    RaisePropertyChanged("ExaminationsListBind");
                }
            }
        }

        private ObservableCollection<ReportAndResultListingModel> myResultsBind = new ObservableCollection<ReportAndResultListingModel>();

        /// <summary>
        /// Besides storing the list, the setter switches the empty or filled state flags for the
        /// current mode, so any assignment, including one made through search, updates the
        /// no-record messages.
        /// </summary>
        public ObservableCollection<ReportAndResultListingModel> MyResultsBind
        {
            get { return myResultsBind; }
            set
            {
                // Compares references; every assignment in this class passes a new collection, so
                // the flags are always recomputed.
                if (Equals(myResultsBind, value))
                    return;
                myResultsBind = value;
                if (value.Count == 0)
                {
                    // Team-member mode uses IsResultsVisible and IsCompleteNoRecordVisible;
                    // own-results mode uses IsMyResultsVisible and IsNoRecordVisible.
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


        private ObservableCollection<UserProfileViewModel> teamUsers = new ObservableCollection<UserProfileViewModel>();

        /// <summary>
        /// Filled by TabSelection on the team tab; tapping an entry runs
        /// TeamUsersItemSelectedCommand.
        /// </summary>
        public ObservableCollection<UserProfileViewModel> TeamUsers
        {
            get { return teamUsers; }
            set
            {
                if (teamUsers != value)
                {
                    teamUsers = value;
                    RaisePropertyChanged("TeamUsers");
                }
            }
        }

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

        private bool isMyResultTabVisible;
        public bool IsMyResultTabVisible
        {
            get
            {
                return isMyResultTabVisible;
            }
            set
            {
                if (isMyResultTabVisible != value)
                {
                    isMyResultTabVisible = value;
                    RaisePropertyChanged("IsMyResultTabVisible");
                }
            }
        }

        private double myResultColumnWidth;
        public double MyResultColumnWidth
        {
            get
            {
                return myResultColumnWidth;
            }
            set
            {
                if (myResultColumnWidth != value)
                {
                    myResultColumnWidth = value;
                    RaisePropertyChanged("MyResultColumnWidth");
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

        private bool isTeamResultTabVisible;
        public bool IsTeamResultTabVisible
        {
            get
            {
                return isTeamResultTabVisible;
            }
            set
            {
                if (isTeamResultTabVisible != value)
                {
                    isTeamResultTabVisible = value;
                    RaisePropertyChanged("IsTeamResultTabVisible");
                }
            }
        }

        private double teamResultColumnWidth = 1;
        public double TeamResultColumnWidth
        {
            get
            {
                return teamResultColumnWidth;
            }
            set
            {
                if (teamResultColumnWidth != value)
                {
                    teamResultColumnWidth = value;
                    RaisePropertyChanged("TeamResultColumnWidth");
                }
            }
        }

        private bool isNoRecordVisible;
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

        private bool isCompleteNoRecordVisible;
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

        public bool isNavigated = false;
        /// <summary>
        /// Guard for the navigation commands: a command that finds it true does nothing, so a
        /// double tap cannot push two pages. ViewIsAppearing clears it when the page shows again.
        /// </summary>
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

        private bool isSupervisor;

        /// <summary>
        /// Set in Init from user type only in own-results mode; it stays false in team-member mode.
        /// </summary>
        public bool IsSupervisor
        {
            get { return isSupervisor; }
            set
            {
                if (isSupervisor != value)
                {
                    isSupervisor = value;
                    RaisePropertyChanged("IsSupervisor");
                }
            }
        }


        private string searchText = string.Empty;

        public string SearchText
        {

            get { return searchText; }

            // Each change filters examResults by case-insensitive substring of AssessmentTitle,
            // e.g. "sales" matches "Q1 Sales Review"; an empty string matches every row, so
            // clearing the search restores the full list.
            set
            {
                if (searchText != value)
                {
                    searchText = value;
                    // With nothing loaded, MyResultsBind is left as it is and only the text
                    // changes.
                    if (examResults.Count > 0)
                    {
                        // Reads the SearchText property, which already holds the new value because
                        // searchText was assigned above.
                        var list = examResults.Where(k => k.AssessmentTitle.ToLower().Contains(SearchText.ToLower())).ToList();
                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(list);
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

        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// Only read by TabSelection, which clears TabSelected on every entry.
        /// </summary>
        public ObservableCollection<AssesmentViewModel> Tabs
        {
            get { return _tabs; }
            set
            {
                if (_tabs != value)
                {
                    _tabs = value;
                    RaisePropertyChanged("Tabs");
                }
            }
        }

        #region Command

        /// <summary>
        /// Each read of the property builds a new Command.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // When App.IsfromNavigation is set, back goes to a pushed HomePageModel
                        // and MARKETID is reset to 0, instead of popping this page.
                        if (App.IsfromNavigation)
                        {
                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "N");
                            DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, 0);
                            await CoreMethods.PushPageModel<HomePageModel>(false);
                            return;
                        }
                        //Prevent Multiple Page Load --Start
                        if (!IsNavigated)
                        {
                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "N");
                            IsNavigated = true;
                            // The finally block clears the guard even after the return above, so
                            // back can be used again.
                            await CoreMethods.PopPageModel(false, true);
                        }
                        //Prevent Multiple Page Load --End
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "BackCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// Opens the result summary for a tapped own result: unsynchronised rows (StatusId 2) only
        /// show an alert; rows whose scheduler status is 2 open directly; any other row opens only
        /// after a results check finds data, and then from a freshly reloaded list.
        /// </summary>
        public Command MyResultsItemSelectedCommand
        {
            get
            {

                return new Command<object>(async (data) =>
                {
                    try
                    {
                        //Prevent Multiple Page Load --Start
                        if (!IsNavigated)
                        {
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            // A value of a different type gives null here, and the next line
                            // throws; the catch shows the network-failure alert.
                            ReportAndResultListingModel SelectedResult = data as ReportAndResultListingModel;
                            var Value = SelectedResult.StatusId;
                            if (Value.Equals(2))
                            {
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Mobile_Assessmentnotsynchronized, StaticLanguageTags.Ok, this, IsCatch: false, FunctionName: "");
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                return;
                            }
                            // The same local is reused for the scheduler status; 2 means the row
                            // can be opened as it is.
                            Value = SelectedResult.SchedullerStatus;
                            if (Value.Equals(2))
                            {
                                IsNavigated = true;
                                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FROMPAGE, fromPage);
                                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "Y");
                                await CoreMethods.PushPageModel<ResultSummaryPageModel>(data, animate: false, resetNavigationHierarchy: false);
                            }
                            else
                            {
                                // Asks for the schedule's results online, or from the local store
                                // offline; an empty answer leaves the user on this page with the
                                // indicator off.
                                var lst1 = new List<AssessmentResult>();
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    lst1 = await App.ServiceManager.GetAssessmentresults(SelectedResult.AssessmentScheduleId, userId);
                                }
                                else
                                {
                                    lst1 = App.LocalDBManager.GetAssesmentSchedulerStatus(SelectedResult.AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                                }
                                if (lst1?.Count > 0)
                                {
                                    IsNavigated = true;
                                    // Clears the search and the list first, then reloads and
                                    // filters, so the summary is pushed with the reloaded row
                                    // rather than the tapped one.
                                    SearchText = string.Empty;
                                    examResults = new List<ReportAndResultListingModel>();
                                    MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                                    var lst = new List<ReportAndResultListingModel>();
                                    if (CrossConnectivity.Current.IsConnected)
                                    {
                                        lst = await App.ServiceManager.AssesmentListGet(userId, DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID), "P");
                                    }
                                    else
                                    {
                                        lst = App.LocalDBManager.GetAssesmentDetailsViewModel(userId, 0, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                                    }
                                    IsTeamResultsVisible = false;
                                    if (lst?.Count > 0)
                                    {
                                        lst = WithResultStatus(lst);
                                        examResults = lst;
                                        MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(lst);
                                        IsMyResultsVisible = MyResultsBind.Count > 0;
                                        IsSearchVisible = true;
                                        IsNoRecordVisible = !IsMyResultsVisible;

                                        // Matched by AssessmentScheduleId; if the reloaded list no
                                        // longer has that schedule this is null and null is
                                        // pushed.
                                        SelectedResult = MyResultsBind.Where(x => x.AssessmentScheduleId == SelectedResult.AssessmentScheduleId).FirstOrDefault();
                                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FROMPAGE, fromPage);
                                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "Y");
                                        await CoreMethods.PushPageModel<ResultSummaryPageModel>(SelectedResult, animate: false, resetNavigationHierarchy: false);
                                    }
                                }
                                else
                                {
                                    IsNavigated = false;
                                    ShowProgressDialog(false);
                                }
                            }
                        }
                        //Prevent Multiple Page Load --End
                    }
                    catch (Exception ex)
                    {
                        _ = ex;
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        // Any exception is reported as a network connection failure, not with its
                        // own message.
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "MyResultsItemSelectedCommand");
                    }
                    finally
                    {
                        // Runs after the awaited push or any early return, so the guard is always
                        // released when the command ends.
                        IsNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// Pushes another instance of this page model with the tapped team member, which Init opens
        /// in team-member mode; the indicator stays on until ViewIsAppearing turns it off on
        /// return.
        /// </summary>
        public Command TeamUsersItemSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        await Task.Delay(40);

                        // A null selection leaves the indicator on and pushes nothing.
                        if (data != null)
                        {
                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "Y");
                            await CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(data, animate: false, resetNavigationHierarchy: false);
                        }
                    }
                    catch (Exception ex)
                    {
                        _ = ex;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "TEamUsersItemSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Used by GetuserPrivilegeDetails with "TR" and by the tab strip; it wraps TabSelection
        /// with the indicator and holds IsNavigated while the list loads.
        /// </summary>
        public Command TabSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        IsNavigated = true;
                        ShowProgressDialog(true);
                        await Task.Delay(60);
                        // A non-string parameter becomes null, which TabSelection catches and
                        // shows as an alert.
                        await TabSelection(data as string);
                        IsNavigated = false;
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        _ = ex;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "TabSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Fills MyResultsBind from ExaminationsListBind with only the rows of status 6, 8 or 9,
        /// numbering them from 1 in list order; it does nothing while IsNavigated is true.
        /// </summary>
        public Command TabSuperSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        //Prevent Multiple Page Load --Start
                        if (!IsNavigated)
                        {
                            SearchText = string.Empty;
                            IsTeamResultsVisible = false;
                            IsMyResultTabVisible = false;
                            IsNavigated = true;
                            // Serial numbers count only the kept rows, e.g. statuses [6, 4, 8, 7,
                            // 9] give the 6, 8 and 9 rows numbers 1, 2 and 3.
                            var sno = 0;
                            examResults = new List<ReportAndResultListingModel>();
                            MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                            var templist = new List<ReportAndResultListingModel>();
                            // The parameter must be an int; any other type throws and the catch
                            // releases the guard.
                            var index = (int)data;
                            foreach (var assesment in ExaminationsListBind)
                            {
                                if (assesment.StatusId == 6 || assesment.StatusId == 8 || assesment.StatusId == 9)
                                {
                                    sno++;
                                    // Writes SerialNo on the item objects themselves, so the items
                                    // in ExaminationsListBind carry the same numbers.
                                    assesment.SerialNo = sno;
                                    examResults.Add(assesment);
                                    templist.Add(assesment);
                                }
                            }
                            MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(templist);
                            IsMyResultsVisible = MyResultsBind.Count != 0;

                            IsNavigated = false;
                        }
                        //Prevent Multiple Page Load --End
                    }
                    catch (Exception ex)
                    {
                        //Allow only one page call
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "TabSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Opens the summary for a tapped assessment. A status 4 row whose scheduler status is not
        /// 2 opens only once its results report scheduler status 2; other rows open only if their
        /// start date has passed.
        /// </summary>
        public Command ItemSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        //Prevent Multiple Page Load --Start
                        if (!IsNavigated)
                        {
                            // On a successful push the guard stays set; ViewIsAppearing clears it
                            // when this page shows again.
                            IsNavigated = true;
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            var data1 = data as ReportAndResultListingModel;
                            ReportAndResultListingModel selectedAssessment = null;
                            selectedAssessment = data1;
                            // Status 4 with scheduler status other than 2: the results must be
                            // checked before the row can be opened.
                            if (!selectedAssessment.SchedullerStatus.Equals(2) && selectedAssessment.StatusId == 4)
                            {
                                var lst = new List<AssessmentResult>();
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    lst = await App.ServiceManager.GetAssessmentresults(selectedAssessment.AssessmentScheduleId, userId);
                                }
                                else
                                {
                                    lst = App.LocalDBManager.GetAssesmentSchedulerStatus(selectedAssessment.AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Global.Constants.OFFLINEASSESSMENTTYPE));
                                }
                                if (lst?.Count > 0)
                                {
                                    // Only the first returned result's scheduler status is
                                    // checked.
                                    if (lst[0].SchedullerStatus.Equals(2))
                                    {
                                        // Released before reloading because
                                        // TabSuperSelectedCommand, run by GetAssessmentDetails,
                                        // skips its work while the guard is set.
                                        IsNavigated = false;
                                        await GetAssessmentDetails(4);
                                        if (MyResultsBind?.Count > 0)
                                        {
                                            // Uses the reloaded row with the same
                                            // AssessmentScheduleId; if the filtered list is empty
                                            // nothing is pushed, and the method returns either
                                            // way.
                                            selectedAssessment = MyResultsBind.Where(x => x.AssessmentScheduleId == selectedAssessment.AssessmentScheduleId).FirstOrDefault();
                                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FROMPAGE, "Reports");
                                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "Y");
                                            await CoreMethods.PushPageModel<ResultSummaryPageModel>(selectedAssessment, animate: false, resetNavigationHierarchy: false);
                                        }
                                        return;
                                    }
                                }
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                // Either placeholder is replaced with the title: "[AssessmentId]"
                                // is first turned into "[T_ASSESSMENTID]", and that is then
                                // replaced with AssessmentTitle.
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedAssessment.AssessmentTitle), StaticLanguageTags.Ok, this, IsCatch: false, FunctionName: "");
                                return;
                            }
                            // check with the current datetime
                            if (selectedAssessment.StatusId != 4)
                            {
                                // Compares against timezoneTime, computed once in Init, so a page
                                // left open keeps the time it had when it was set up; a null
                                // ScheduleStartDate throws here and ends in the catch.
                                if (selectedAssessment.ScheduleStartDate.Value > timezoneTime)
                                {
                                    IsNavigated = false;
                                    ShowProgressDialog(false);
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, AppResources.AssessmentDateNotReached, StaticLanguageTags.Ok);
                                    return;
                                }
                            }
                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FROMPAGE, "Reports");
                            DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISPERFORMANCERESULT, "Y");
                            await CoreMethods.PushPageModel<ResultSummaryPageModel>(data, animate: false, resetNavigationHierarchy: false);
                        }
                        //Prevent Multiple Page Load --End
                    }
                    catch (Exception ex)
                    {
                        //Allow only one page call
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, FunctionName: pageName + "ItemSelectedCommand");
                    }
                });
            }
        }
        #endregion

        #region INDICATOR ACTIVITY
        private bool actIndRunningValue;
        /// <summary>
        /// Setting this raises change notifications under both "ActIndRunning" and "actIndRunning",
        /// so bindings to either name update.
        /// </summary>
        private bool actIndRunning
        {
            get { return actIndRunningValue; }
            set
            {
                if (actIndRunningValue == value)
                    return;
                actIndRunningValue = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }

        /// <summary>
        /// Public binding target; it writes through actIndRunning, which already raises
        /// "ActIndRunning" before this setter raises it again.
        /// </summary>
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

        /// <summary>
        /// Starts at 0 until the constructor's ShowProgressDialog(false) sets it to 1.
        /// </summary>
        private decimal layoutRootOpacityValue = 0;
        /// <summary>
        /// Like actIndRunning, this raises notifications under both the public and the private
        /// name.
        /// </summary>
        private decimal layoutRootOpacity
        {
            get { return layoutRootOpacityValue; }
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
            get { return layoutRootOpacity; }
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
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled != value)
                {
                    layoutIsEnabled = value;
                    RaisePropertyChanged("LayoutIsEnabled");
                }
            }
        }

        /// <summary>
        /// All three flags change together: while busy the indicator runs, the layout drops to 0.2
        /// opacity and stops taking input; when not busy it returns to 1 and is enabled. Exceptions
        /// from the setters are discarded.
        /// </summary>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? (decimal)0.2 : decimal.One;
                LayoutIsEnabled = !show;
            }
            catch (Exception ex)
            {
                _ = ex;
            }
        }
        #endregion

        /// <summary>
        /// Each of these labels asks globalAlert.GetLanguageText for a language tag by key, passing
        /// the matching AppResources string as the second argument.
        /// </summary>
        public string Common_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
        public string PerformanceEnhancementResults => globalAlert.GetLanguageText("Common_PerformanceEnhancementResults", AppResources.PerformanceEnhancementResults);
        /// <summary>
        /// Reads the plain field set in Init, which is why Init raises "MyResult" and "TeamResults"
        /// by hand.
        /// </summary>
        public string MyResult => ResultText;
        public string TeamResults => TeamText;
        public string Assessment_TimeTaken => globalAlert.GetLanguageText("Common_TimeTaken", AppResources.Common_TimeTaken);

        public string NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
        public string Common_Search_Assessment => globalAlert.GetLanguageText("Mobile_SearchAssessment", AppResources.Common_Search_Assessment);
        /// <summary>
        /// Used by ItemSelectedCommand, which puts the assessment title in place of its
        /// placeholder.
        /// </summary>
        public string Common_CalculationInprogress => globalAlert.GetLanguageText("Common_CalculationInprogress", AppResources.Common_CalculationInprogress);
        public string Static_Completed => globalAlert.GetLanguageText("Common_Completed", AppResources.Completed);

        public string Static_Open => globalAlert.GetLanguageText("Common_Open", AppResources.Common_Open);

        public string Static_Inprogress => globalAlert.GetLanguageText("Common_Inprogress", AppResources.Common_Inprogress);
        /// <summary>
        /// Set false only in team-member mode by Init; the matching ISSHOWRESULTACCOUNTABLE
        /// preference is what ViewIsAppearing rewrites.
        /// </summary>
        public bool isShowResultAccountable = true;
        public string NotAttended => globalAlert.GetLanguageText("Common_NotAttended", AppResources.Common_NotAttended);
        /// <summary>
        /// 4 unless the constructor finds the dashboard flag "Y" with a stored STATUS of 6, in
        /// which case it is 6.
        /// </summary>
        public int StatusType = 4;
        /// <summary>
        /// Shown by MyResultsItemSelectedCommand when a tapped row has StatusId 2.
        /// </summary>
        public string Mobile_Assessmentnotsynchronized => globalAlert.GetLanguageText("Mobile_Assessmentnotsynchronized", AppResources.Mobile_Assessmentnotsynchronized);
        public string Mobile_Coachingnotsynchronized => globalAlert.GetLanguageText("Mobile_Assessmentnotsynchronized", AppResources.Mobile_Coachingnotsynchronized);

        #endregion
    }
}
