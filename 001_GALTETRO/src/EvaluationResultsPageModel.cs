/*
 * Drives a two-tab results screen: one tab lists evaluation results of the user being viewed,
 * filtered by a status, and the other lists team members. Init reads the signed-in user's ids from
 * user preferences and asks the service which feature codes the user holds, which decides which
 * tabs show and which one loads first. When Init receives a UserProfileViewModel, userId and
 * userType switch to that team member, so the same screen shows that person's results. Loading
 * runs GetMyAssessmentDetails then TabSelection, which reads from the service when connected or
 * from the local database otherwise, then sets the list, search and empty-message flags.
 * examResults keeps the status-filtered list that SearchText narrows into MyResultsBind. Several
 * preference flags are read and written here, and IsNavigated stops commands from running twice
 * while a navigation is under way.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// EvaluationResultsPageModel
    /// </summary>
    public class EvaluationResultsPageModel : FreshBasePageModel
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// globalAlert
        /// </summary>
        ///
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Starts at -1 and is replaced in Init by the stored MARKETID before
        /// GetuserPrivilegeDetails sends it to the service.
        /// </summary>
        private int marketId = -1;

        /// <summary>
        /// Coaching Results
        /// </summary>
        private List<AssesmentViewModel> examResults = new List<AssesmentViewModel>();

        /// <summary>
        /// pName
        /// </summary>
        public string pageName = AppResources.MobileTag_EvaluationResults + "- ";
        /// <summary>
        /// Passed on as StatusDescription to the result summary page; it stays "ER" for the user's
        /// own results and becomes "RR" in Init when a team member is being viewed.
        /// </summary>
        private string fromPage = "ER";
        /// <summary>
        /// TabSelection and TabRefresh keep only results whose StatusId equals this value, and
        /// TabSelection marks the status tab that matches it; the constructor switches it from
        /// Completed to NotAttended only when both dashboard preference checks pass.
        /// </summary>
        public int StatusType = (int)SelfAssessmentStatus.Completed;
        /// <summary>
        /// Backing text for the computed MyResult and TeamResults labels; because those properties
        /// only read these fields, PropertyChanged for them has to be raised by hand after each
        /// change.
        /// </summary>
        private string ResultText = string.Empty;
        private string TeamText = string.Empty;
        /// <summary>
        /// Column values for the two result tabs start as My Results 0 and Team Results 1, and
        /// GetuserPrivilegeDetails swaps them when only the team tab is allowed.
        /// </summary>
        private double _TeamResultColumn = 1;
        /// <summary>
        /// Both tabs start visible; GetuserPrivilegeDetails overwrites these from the user's
        /// feature codes.
        /// </summary>
        private bool _MyResultsTabVisible = true;
        private bool _TeamResultsTabVisible = true;

        #endregion PRIVATE FIELDS

        #region PROPERTIES

        /// <summary>
        /// Holds the signed-in user's type and id after Init, or the team member's when Init
        /// receives one; every service and local database query in this class reads these two
        /// fields.
        /// </summary>
        private int userType;
        private int userId;
        /// <summary>
        /// Null while the user views their own results; ViewIsAppearing reads it to choose the "Y"
        /// or "N" values for the accountability and self-evaluation preference flags.
        /// </summary>
        private UserProfileViewModel TeamMemberDetails;
        /// <summary>
        /// When true, the team tab loads members through GetTeamMembersByStatus instead of
        /// GetTeamMembers; this class only ever sets it to true.
        /// </summary>
        public bool IsStatusTeamMembers = false;
        /// <summary>
        /// False when the service returns no feature roles, or none of the two result codes, so the
        /// page can hide its record area.
        /// </summary>
        private bool _ShowRecord;

        private double _MyResultColumn = 0;

        /// <summary>
        /// Like every property here, the setter raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public bool ShowRecord { get { return _ShowRecord; } set { if (_ShowRecord != value) { _ShowRecord = value; RaisePropertyChanged(nameof(ShowRecord)); } } }

        /// <summary>
        /// Either 0 or 1, as set by GetuserPrivilegeDetails, and always the opposite of
        /// TeamResultColumn.
        /// </summary>
        public double MyResultColumn
        {
            get
            {
                return _MyResultColumn;
            }
            set
            {
                if (_MyResultColumn != value)
                {
                    _MyResultColumn = value; RaisePropertyChanged(nameof(MyResultColumn));
                }
            }
        }
        /// <summary>
        /// Set to 0 only when the team tab is the only one allowed, so the team tab takes the place
        /// of the My Results tab.
        /// </summary>
        public double TeamResultColumn
        {
            get
            {
                return _TeamResultColumn;
            }
            set
            {
                if (_TeamResultColumn != value)
                {
                    _TeamResultColumn = value; RaisePropertyChanged(nameof(TeamResultColumn));
                }
            }
        }

        /// <summary>
        /// True only when the feature roles contain the "MOBCHMYRES" code.
        /// </summary>
        public bool MyResultsTabVisible
        {
            get
            {
                return _MyResultsTabVisible;
            }
            set
            {
                if (_MyResultsTabVisible != value)
                {
                    _MyResultsTabVisible = value; RaisePropertyChanged(nameof(MyResultsTabVisible));
                }
            }
        }
        /// <summary>
        /// True only when the feature roles contain the "MOBCHTEAMRES" code.
        /// </summary>
        public bool TeamResultsTabVisible
        {
            get
            {
                return _TeamResultsTabVisible;
            }
            set
            {
                if (_TeamResultsTabVisible != value)
                {
                    _TeamResultsTabVisible = value; RaisePropertyChanged(nameof(TeamResultsTabVisible));
                }
            }
        }

        /// <summary>
        /// Back
        /// </summary>
        public string Tag_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);

        /// <summary>
        /// The list bound to the My Results view, rebuilt on each load and on each search
        /// keystroke.
        /// </summary>
        private ObservableCollection<AssesmentViewModel> myResultsBind = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// Gets or sets the feedback bind.
        /// </summary>
        /// <value>The feedback bind.</value>
        public ObservableCollection<AssesmentViewModel> MyResultsBind
        {
            get { return myResultsBind; }
            set
            {
                // Compares references only, so a new collection holding the same items still
                // counts as a change.
                if (myResultsBind == value)
                {
                    return;
                }

                myResultsBind = value;

                // Assigning the list also toggles the empty message, so a search that matches
                // nothing shows "no records"; value must not be null because Count is read before
                // any check.
                if (value.Count == 0)
                {
                    IsNoRecordVisible = true;
                    IsMyResultsVisible = false;
                }
                else
                {
                    IsNoRecordVisible = false;
                    IsMyResultsVisible = true;
                }

                RaisePropertyChanged(nameof(MyResultsBind));
            }
        }



        /// <summary>
        /// Filled by the team branch of TabSelection; it is replaced with a new collection each
        /// time and never changed in place.
        /// </summary>
        private ObservableCollection<UserProfileViewModel> teamUsers = new ObservableCollection<UserProfileViewModel>();

        /// <summary>
        /// Gets or sets the team users.
        /// </summary>
        /// <value>The team users.</value>
        public ObservableCollection<UserProfileViewModel> TeamUsers
        {
            get { return teamUsers; }
            set
            {
                if (teamUsers != value)
                {
                    teamUsers = value;
                    RaisePropertyChanged(nameof(TeamUsers));
                }
            }
        }

        /// <summary>
        /// Set from MyResultsBind.Count after each load, and also by the MyResultsBind setter.
        /// </summary>
        private bool isMyResultsVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is my results visible.
        /// </summary>
        /// <value><c>true</c> if this instance is my results visible; otherwise, <c>false</c>.</value>
        public bool IsMyResultsVisible
        {
            get { return isMyResultsVisible; }
            set
            {
                if (isMyResultsVisible != value)
                {
                    isMyResultsVisible = value;
                    RaisePropertyChanged(nameof(IsMyResultsVisible));
                }
            }
        }

        /// <summary>
        /// Shown on the My Results tab and hidden on the team tab.
        /// </summary>
        private bool isCompleteTabVisbile = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is complete tab visbile.
        /// </summary>
        /// <value><c>true</c> if this instance is complete tab visbile; otherwise, <c>false</c>.</value>
        public bool IsCompleteTabVisbile
        {
            get { return isCompleteTabVisbile; }
            set
            {
                if (isCompleteTabVisbile != value)
                {
                    isCompleteTabVisbile = value;
                    RaisePropertyChanged(nameof(IsCompleteTabVisbile));
                }
            }
        }

        /// <summary>
        /// Hidden on the My Results tab and while loading; shown only when the team list has at
        /// least one member.
        /// </summary>
        private bool isTeamResultsVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is team results visible.
        /// </summary>
        /// <value><c>true</c> if this instance is team results visible; otherwise, <c>false</c>.</value>
        public bool IsTeamResultsVisible
        {
            get { return isTeamResultsVisible; }
            set
            {
                if (isTeamResultsVisible != value)
                {
                    isTeamResultsVisible = value;
                    RaisePropertyChanged(nameof(IsTeamResultsVisible));
                }
            }
        }

        /// <summary>
        /// Shown only when the My Results list has items, and hidden on the team tab.
        /// </summary>
        private bool isSearchVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is search visible.
        /// </summary>
        /// <value><c>true</c> if this instance is search visible; otherwise, <c>false</c>.</value>
        public bool IsSearchVisible
        {
            get { return isSearchVisible; }
            set
            {
                if (isSearchVisible != value)
                {
                    isSearchVisible = value;
                    RaisePropertyChanged(nameof(IsSearchVisible));
                }
            }
        }

        /// <summary>
        /// Turned on for empty lists and in the catch blocks of TabSelection and TabRefresh, so a
        /// failed load also shows the empty message.
        /// </summary>
        private bool isNoRecordVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is no record visible.
        /// </summary>
        /// <value><c>true</c> if this instance is no record visible; otherwise, <c>false</c>.</value>
        public bool IsNoRecordVisible
        {
            get { return isNoRecordVisible; }
            set
            {
                if (isNoRecordVisible != value)
                {
                    isNoRecordVisible = value;
                    RaisePropertyChanged(nameof(IsNoRecordVisible));
                }
            }
        }

        /// <summary>
        /// Recomputed as userType &gt; 1 in Init and ViewIsAppearing, e.g. type 2 gives true and
        /// type 1 or a missing type (0) gives false.
        /// </summary>
        private bool isSupervisor;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is supervisor.
        /// </summary>
        /// <value><c>true</c> if this instance is supervisor; otherwise, <c>false</c>.</value>
        public bool IsSupervisor
        {
            get { return isSupervisor; }
            set
            {
                if (isSupervisor != value)
                {
                    isSupervisor = value; RaisePropertyChanged(nameof(IsSupervisor));
                }
            }
        }

        /// <summary>
        /// Public backing field of IsNavigated, which the commands use to ignore taps while a
        /// navigation is still running.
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
                    RaisePropertyChanged(nameof(IsNavigated));
                }
            }
        }

        /// <summary>
        /// The initial title comes from the "Common_Coaching" key; GetMyAssessmentDetails replaces
        /// it with the team or personal title for the tab being loaded.
        /// </summary>
        private string pageTitle = App.GlobalAlertManager.GetLanguageText("Common_Coaching", AppResources.Common_Evaluation);

        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        /// <value>The page title.</value>
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                // Ordinal comparison, so a change of case alone still counts as a new title.
                if (string.Equals(pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }

        private string searchText = string.Empty;

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                // Filters examResults rather than the current MyResultsBind, so narrowing a search
                // and then widening it brings back the hidden items.
                if (searchText != value)
                {
                    searchText = value;

                    // Case-insensitive substring match on the title, e.g. "mat" keeps "Math Quiz"
                    // and drops "Chemistry"; an empty search text keeps every item because every
                    // string contains "".
                    var resultSearch = examResults.Where(k => k.AssessmentTitle.ToLower().Contains(SearchText.ToLower())).ToList();

                    // ToList never returns null, so an empty match falls to the else branch, and
                    // the MyResultsBind setter then shows the empty message.
                    if (resultSearch?.Count > 0)
                    {
                        MyResultsBind = new ObservableCollection<AssesmentViewModel>(resultSearch);
                    }
                    else
                    {
                        MyResultsBind = new ObservableCollection<AssesmentViewModel>();
                    }
                    RaisePropertyChanged(nameof(SearchText));
                }
            }
        }
        /// <summary>
        /// Holds the two status tabs (Completed and Not Attended) built in Init; TabSelection sets
        /// their TabSelected flags.
        /// </summary>
        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// Gets or sets the tabs.
        /// </summary>
        /// <value>The tabs.</value>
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
                    RaisePropertyChanged(nameof(Tabs));
                }
            }
        }
        #endregion PROPERTIES

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationResultsPageModel"/> class.
        /// </summary>
        public EvaluationResultsPageModel()
        {
            // Shows the busy overlay as soon as the model is created; ViewIsAppearing hides it
            // again.
            ShowProgressDialog(true);
            // The dashboard flag must be "Y" (in any case) and the stored STATUS must equal
            // NotAttended before StatusType changes; otherwise results stay filtered to Completed.
            if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS).Equals((int)SelfAssessmentStatus.NotAttended))
                {
                    StatusType = (int)SelfAssessmentStatus.NotAttended;
                }
            }
        }
        #endregion CONSTRUCTOR

        #region METHODS



        /// <summary>
        /// Called when [view is appearing].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                // Hides the overlay and resets both labels to the generic My Results and Team
                // Results text each time the view appears.
                base.ViewIsAppearing(sender, e);
                ShowProgressDialog(false);
                // Set to "Y" first, then overwritten below, so the value that remains is "N"
                // whenever a team member is being viewed.
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                ResultText = globalAlert.GetLanguageText("Common_MyResults", AppResources.MobileTag_MyResults);
                TeamText = globalAlert.GetLanguageText("Common_TeamResults", AppResources.MobileTag_TeamResults);
                // Raised by hand because MyResult and TeamResults are read-only properties over
                // ResultText and TeamText.
                RaisePropertyChanged(nameof(MyResult));
                RaisePropertyChanged(nameof(TeamResults));
                // Uses the current userType, which after Init is the team member's type when one
                // was passed in.
                IsSupervisor = userType > 1;
                IsSearchVisible = true;
                // The team list stays hidden until TabSelection loads it and finds members.
                IsTeamResultsVisible = false;
                if (TeamMemberDetails == null)
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "Y");
                }
                else
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "N");
                }
                // Clears the navigation guard, so taps work again after returning from a pushed
                // page.
                IsNavigated = false;
            }
            catch (Exception ex)
            {
                // Any failure is shown as an alert tagged with the page name and method name
                // instead of being thrown further.
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "ViewIsAppearing");
            }
        }

        /// <summary>
        /// Initializes the page model.
        /// </summary>
        public override async void Init(object initData)
        {

            try
            {
                // FreshMvvm calls Init with the object given to the push; this page receives
                // either a UserProfileViewModel or some other value.
                base.Init(initData);
                ShowProgressDialog(true);

                // Defaults to self-evaluation; the team-member branch below switches the flag to
                // "N".
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "Y");
                // These preference reads give the signed-in user's own type, id and market, which
                // the privilege lookup below needs.
                userType = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                // Awaited before the team-member switch, so feature codes are always checked for
                // the signed-in user; it may also start a tab load, which runs on without being
                // awaited.
                await GetuserPrivilegeDetails();

                // A UserProfileViewModel means a supervisor opened this page for a team member, so
                // the page then shows that person's data.
                if (initData is UserProfileViewModel)
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "N");
                    TeamMemberDetails = initData as UserProfileViewModel;
                    // Builds "LastName, FirstName", e.g. "Lee, Ana", which prefixes both tab
                    // labels.
                    var England = TeamMemberDetails.LastName + ", " + TeamMemberDetails.FirstName;
                    ResultText = England + " " + globalAlert.GetLanguageText("MobileTag_RESULTS", AppResources.MobileTag_RESULTS);
                    TeamText = England + " " + globalAlert.GetLanguageText("Common_Team", AppResources.Common_Team);
                    RaisePropertyChanged(nameof(MyResult));
                    RaisePropertyChanged(nameof(TeamResults));


                    // A team member with no UserTypeId is treated as type 0, which makes
                    // IsSupervisor false.
                    userType = TeamMemberDetails.UserTypeId.HasValue ? TeamMemberDetails.UserTypeId.Value : 0;
                    // From here on every query in TabSelection and TabRefresh uses the team
                    // member's id.
                    userId = TeamMemberDetails.UserId;
                    // Marks the page that the result summary was opened from as the team-member
                    // view.
                    fromPage = "RR";
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "N");
                }
                else
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "Y");
                    ResultText = globalAlert.GetLanguageText("Common_MyResults", AppResources.MobileTag_MyResults);
                    TeamText = globalAlert.GetLanguageText("Common_TeamResults", AppResources.MobileTag_TeamResults);
                    RaisePropertyChanged(nameof(MyResult));
                    RaisePropertyChanged(nameof(TeamResults));
                }

                IsSupervisor = userType > 1;

                // Tab names come from the same label properties that TabSelection compares
                // against, so the two must keep using the same text for selection to match.
                Tabs = new ObservableCollection<AssesmentViewModel>
                {
                    new AssesmentViewModel(){TabName= Static_Completed,TabSelected=true},
                    new AssesmentViewModel(){TabName= NotAttended,TabSelected=false}
                };

                // CurrentPage must be an EvaluationResultsPage; any other page type throws here,
                // and the catch below turns that into an alert.
                var page = (EvaluationResultsPage)CurrentPage;
                // When the page's isteamassesment flag is set, the page switches to its team view
                // and the team tab is loaded, with the team page title set by
                // GetMyAssessmentDetails.
                if (page.isteamassesment)
                {
                    page.History();
                    TabSelectedCommand.Execute("TR");
                    GetMyAssessmentDetails("TR");
                }

                // The overlay is hidden after a fixed 400 ms; loads started above through async
                // void methods are not awaited and may still be running.
                await Task.Delay(400);
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "Init");
            }
        }
        /// <summary>
        /// Reads the user's feature roles and, from the two result codes, decides which tabs are
        /// visible, how the columns are arranged and which tab loads first.
        /// </summary>
        public async Task GetuserPrivilegeDetails()
        {
            try
            {
                // Uses userId and marketId as Init left them at this point, which are the
                // signed-in user's values.
                var featureRoles = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);
                // An empty role list hides both tabs and the record area; a null list would throw
                // at Count and be caught below.
                if (featureRoles.Count > 0)
                {
                    ShowRecord = true;
                    // Yields the code itself when present and null otherwise, e.g. roles
                    // ["MOBCHMYRES"] give "MOBCHMYRES" here and null for the team lookup below.
                    var mycoaching = featureRoles.Where(x => x.Code == "MOBCHMYRES").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(mycoaching) && mycoaching.Equals("MOBCHMYRES"))
                    {
                        MyResultsTabVisible = true;
                    }
                    else
                    {
                        MyResultsTabVisible = false;
                    }


                    var team = featureRoles.Where(x => x.Code == "MOBCHTEAMRES").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(team) && team.Equals("MOBCHTEAMRES"))
                    {
                        TeamResultsTabVisible = true;
                    }
                    else
                    {
                        TeamResultsTabVisible = false;
                    }
                    // Same cast as in Init; the page's Activated and History methods switch its
                    // visual state between the two tabs.
                    var page = (EvaluationResultsPage)CurrentPage;
                    // Both codes, or only My Results, lead to the same path: My Results in column
                    // 0 and loaded first.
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
                        // With only the team code, the columns swap so the team tab takes column
                        // 0, and the team list loads.
                        MyResultColumn = 1;
                        TeamResultColumn = 0;

                        page.History();
                        TabSelectedCommand.Execute("TR");
                        GetMyAssessmentDetails("TR");
                    }
                    else
                    {
                        // Roles exist but neither result code is present, so nothing is shown.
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
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetuserPrivilegeDetails");
            }
        }
        /// <summary>
        /// Loads the assessment details for the given tab.
        /// </summary>
        /// <param name="tab">The tab code.</param>
        public async void GetMyAssessmentDetails(string tab = "MR")
        {
            try
            {
                // A one-shot flag set elsewhere: when it is 1 the team tab loads in status mode
                // whatever tab was asked for, and it is reset to 0 so it applies only once.
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.ISTEAMASSESSMENT).Equals(1))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                    tab = "TR";
                }

                // Set to "Y" by TeamUsersItemSelectedCommand before it pushes a new instance of
                // this page, so status mode carries on to the next level; it is consumed here by
                // resetting it to "N".
                if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISSTATUSTEAMMEMBER).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    IsStatusTeamMembers = true;
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                }
                await Task.Delay(40);
                // Codes other than "TR" and "MR" keep the current title, and TabSelection then
                // treats them as the team tab.
                if (ObjectsExtension.IsEquals(tab, "TR"))
                {
                    PageTitle = globalAlert.GetLanguageText("Team_Coaching", AppResources.TeamEvaluation);

                    TabSelection(tab);
                    return;
                }
                else if (ObjectsExtension.IsEquals(tab, "MR"))
                {
                    PageTitle = globalAlert.GetLanguageText("Common_Coaching", AppResources.Tab_Evaluation);
                }
                TabSelection(tab);

            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetMyAssessmentDetails");
            }
        }
        /// <summary>
        /// Tabs the selection.
        /// </summary>
        /// <param name="TabName">Name of the tab.</param>
        public async void TabSelection(string TabName)
        {
            try
            {
                // Clears every tab, then selects the status tab that matches StatusType, so the
                // selected status tab follows StatusType rather than TabName.
                Tabs.ToList().ForEach(x => { x.TabSelected = false; });

                if (StatusType.Equals((int)SelfAssessmentStatus.Completed))
                {
                    Tabs.Where(x => x.TabName == Static_Completed).ToList().ForEach(x =>
                    {
                        x.TabSelected = true;
                    });
                }
                else
                {
                    Tabs.Where(x => x.TabName == NotAttended).ToList().ForEach(x =>
                    {
                        x.TabSelected = true;
                    });
                }
                if (TabName == "MR")  //My Result tab
                {
                    List<AssesmentViewModel> uxResult = new List<AssesmentViewModel>();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // Online path: passes userId twice, then the stored market id and two
                        // fixed codes.
                        uxResult = await App.ServiceManager.AssesmentResultGridData(new object[]
                            {
                                userId, userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "MY","MYEVAL"
                            });
                    }
                    else
                    {
                        // Offline path: reads cached results for userId, filtered by the stored
                        // offline assessment type.
                        uxResult = App.LocalDBManager.GetCoachingDetailsViewModel(userId,
                            DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                    }

                    IsTeamResultsVisible = false;

                    if (uxResult?.Count > 0)
                    {
                        var fresult = new List<AssesmentViewModel>();
                        // Keeps only rows whose StatusId equals StatusType, e.g. 5 results with 3
                        // completed give 3 rows when StatusType is Completed.
                        fresult = (from asst in uxResult where asst.StatusId.Equals(StatusType) select asst).ToList();
                        // examResults must hold the same filtered list so that SearchText only
                        // searches the rows shown on the current status tab.
                        examResults = fresult;
                        MyResultsBind = new ObservableCollection<AssesmentViewModel>(fresult);
                    }
                    else
                    {
                        examResults = new List<AssesmentViewModel>();
                        MyResultsBind = new ObservableCollection<AssesmentViewModel>();
                    }

                    // Set again after the MyResultsBind setter, because that setter skips its
                    // toggles when the same collection instance is assigned.
                    IsMyResultsVisible = MyResultsBind.Count > 0;
                    IsSearchVisible = IsMyResultsVisible;
                    IsNoRecordVisible = !IsMyResultsVisible;
                    IsCompleteTabVisbile = true;
                }
                else  //Team Result tab
                {
                    List<UserProfileViewModel> uxResult = new List<UserProfileViewModel>();
                    // Normal mode lists the user's team online or from the local database; status
                    // mode asks the service for members filtered by the stored status and selected
                    // assessment.
                    if (!IsStatusTeamMembers)
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            uxResult = await App.ServiceManager.GetTeamMembers(new object[]
                            {
                                userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), userType
                            });
                        }
                        else
                        {
                            uxResult = App.LocalDBManager.GetTeamMembersViewModel(userId, userType);
                        }
                    }
                    else
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // Status mode has no offline branch, so without a connection the list
                            // stays empty and the empty message is shown.
                            uxResult = await App.ServiceManager.GetTeamMembersByStatus(new object[]
                                        {
                                            userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS),
                                            DependencyService.Get<IUserPreferences>().GetInt(Constants.SELECTEDASSESSMENTID),
                                            DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID),
                                            DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID)
                                        });
                        }
                    }

                    // Hides the My Results list, the status tabs and the search box before showing
                    // the team list.
                    IsMyResultsVisible = false;
                    IsCompleteTabVisbile = false;
                    IsSearchVisible = false;

                    if (uxResult?.Count > 0)
                    {
                        TeamUsers = new ObservableCollection<UserProfileViewModel>(uxResult);
                    }
                    else
                    {
                        TeamUsers = new ObservableCollection<UserProfileViewModel>();
                    }
                    // The team list is shown only when it has members, and the empty message
                    // otherwise.
                    IsTeamResultsVisible = TeamUsers.Count > 0;
                    IsNoRecordVisible = !IsTeamResultsVisible;
                }
            }
            catch (Exception ex)
            {
                // Shows the empty message before the alert, so a failed load does not leave stale
                // content looking current.
                IsNoRecordVisible = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "TabSelection");
            }
        }

        /// <summary>
        /// Tabs the refresh.
        /// </summary>
        /// <param name="TabName">Name of the tab.</param>
        /// <returns>The refresh.</returns>
        public async Task TabRefresh(string TabName)
        {
            try
            {
                List<AssesmentViewModel> uxResult = new List<AssesmentViewModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    uxResult = await App.ServiceManager.AssesmentResultGridData(new object[]
                            {
                                userId, userId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID),"MY","MYEVAL"
                            });
                }
                else
                {
                    uxResult = App.LocalDBManager.GetCoachingDetailsViewModel(userId,
                            DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                }

                IsTeamResultsVisible = false;
                // If the source list is null it stays null, the Count check below fails, and the
                // list is cleared.
                uxResult = uxResult?.Where(asst => asst.StatusId.Equals(StatusType)).ToList();

                if (uxResult?.Count > 0)
                {
                    examResults = uxResult;
                    MyResultsBind = new ObservableCollection<AssesmentViewModel>(uxResult);
                }
                else
                {
                    examResults = new List<AssesmentViewModel>();
                    MyResultsBind = new ObservableCollection<AssesmentViewModel>();
                }
                IsMyResultsVisible = MyResultsBind.Count > 0;
                IsSearchVisible = IsMyResultsVisible;
                IsNoRecordVisible = !IsMyResultsVisible;
            }
            catch (Exception ex)
            {
                IsNoRecordVisible = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "TabRefresh");
            }
        }
        #endregion METHODS

        #region COMMANDS

        /// <summary>
        /// Gets the back command.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                // Each read of the property builds a new Command; IsNavigated is the only thing
                // that blocks a second tap.
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            // When the page was reached through App.IsfromNavigation, the stored
                            // market id is reset to 0 and Home is pushed instead of popping back.
                            if (App.IsfromNavigation == true)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, 0);
                                await CoreMethods.PushPageModel<HomePageModel>(false);
                            }
                            else
                            {
                                await CoreMethods.PopPageModel(false, true);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "BackCommand");
                    }
                    finally
                    {
                        // Always reset after the try, so a back tap that fails to navigate does
                        // not leave the page locked.
                        IsNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// Gets the assesment item selected command.
        /// </summary>
        /// <value>The assesment item selected command.</value>
        public Command MyResultsItemSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        // Ignores taps while a previous selection is still navigating.
                        if (!IsNavigated)
                        {
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            IsNavigated = true;
                            // data must be an AssesmentViewModel; anything else leaves the
                            // variable null, and the next line's dereference throws into the
                            // catch.
                            var selectedEvaluation = data as AssesmentViewModel;

                            // Unsynchronized results cannot be opened; the user is warned and the
                            // guard and overlay are reset.
                            if (selectedEvaluation.StatusId.Equals((int)SelfAssessmentStatus.UnSynchronized))
                            {
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Mobile_Coachingnotsynchronized, StaticLanguageTags.Ok, this, IsCatch: false);
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                return;
                            }
                            // When SchedullerStatus has a value other than 2, a completed item's
                            // status is checked again, from the service or the local database,
                            // before it is opened.
                            if (selectedEvaluation.SchedullerStatus.HasValue && !selectedEvaluation.SchedullerStatus.Equals(2))
                            {
                                if (selectedEvaluation.StatusId == (int)Constants.Status.Completed)
                                {
                                    var result = new List<AssessmentResult>();
                                    if (CrossConnectivity.Current.IsConnected)
                                    {
                                        result = await App.ServiceManager.GetAssessmentresults(selectedEvaluation.AssessmentScheduleId, userId);
                                    }
                                    else
                                    {
                                        result = App.LocalDBManager.GetAssesmentSchedulerStatus(selectedEvaluation.AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                    }
                                    // The fresh status is now 2: the list is reloaded and the item
                                    // is looked up again by AssessmentScheduleId so its newer
                                    // fields are used.
                                    if (result?.Count > 0 && result[0].SchedullerStatus.HasValue && result[0].SchedullerStatus.Equals(2))
                                    {
                                        IsNavigated = false;
                                        await TabRefresh("MR");
                                        selectedEvaluation = MyResultsBind.Where(x => x.AssessmentScheduleId == selectedEvaluation.AssessmentScheduleId).FirstOrDefault();
                                    }
                                    else
                                    {
                                        // Any "[AssessmentId]" placeholder is first turned into
                                        // "[T_ASSESSMENTID]", and every "[T_ASSESSMENTID]" is then
                                        // replaced by the assessment title, so either placeholder
                                        // form shows the title.
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedEvaluation.AssessmentTitle), StaticLanguageTags.Ok, this, IsCatch: false);
                                        IsNavigated = false;
                                        ShowProgressDialog(false);
                                        return;
                                    }
                                }

                            }

                            // Builds the summary model sent to ResultSummaryPageModel, always
                            // marked Completed whatever the item's own status.
                            var result1 = new ReportAndResultListingModel()
                            {
                                AssessmentScheduleId = selectedEvaluation.AssessmentScheduleId,
                                AssessmentTitle = selectedEvaluation.AssessmentTitle,
                                StatusId = (int)Constants.Status.Completed
                            };
                            if (selectedEvaluation.TotalQuestions.HasValue)
                            { result1.TotalNumberOfQuestions = selectedEvaluation.TotalQuestions.Value; }
                            result1.AttendQuestionCount = selectedEvaluation.Attendedquestions;
                            if (!string.IsNullOrEmpty(selectedEvaluation.Duration))
                            {
                                // Duration and TimeTaken are parsed with TimeSpan.Parse; text it
                                // cannot read throws and ends in the catch alert.
                                result1.Duration = TimeSpan.Parse(selectedEvaluation.Duration);
                            }
                            if (!string.IsNullOrEmpty(selectedEvaluation.TimeTaken))
                            {
                                result1.DurationTaken = TimeSpan.Parse(selectedEvaluation.TimeTaken);
                            }
                            result1.TotalMark = selectedEvaluation.TotalMarks;
                            result1.UserScore = selectedEvaluation.Score;
                            result1.CompletedDate = selectedEvaluation.ScheduleEndDate;
                            result1.StatusDescription = fromPage;
                            result1.RemainingTime = string.Empty;
                            result1.DisplayFormat = selectedEvaluation.DisplayFormat;
                            result1.IsShowResultToAttendees = selectedEvaluation.IsShowResultToAttendees;
                            result1.IsScoreCalculationRequired = selectedEvaluation.IsScoreCalculationRequired;

                            // RemainingTime is duration minus time taken when the duration is
                            // larger, e.g. "01:00:00" and "00:45:30" give "00:14:30"; otherwise it
                            // stays empty.
                            if (!string.IsNullOrEmpty(selectedEvaluation.Duration))
                            {
                                var duration = TimeSpan.Parse(selectedEvaluation.Duration);
                                var usedTime = new TimeSpan();
                                if (!string.IsNullOrEmpty(selectedEvaluation.TimeTaken))
                                {
                                    usedTime = TimeSpan.Parse(selectedEvaluation.TimeTaken);
                                }
                                if (duration > usedTime)
                                {
                                    result1.RemainingTime = (duration - usedTime).ToString();
                                }
                            }
                            // Tells the summary page which page opened it.
                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Evaluation");
                            await CoreMethods.PushPageModel<ResultSummaryPageModel>(result1, false, false);

                            // The guard is cleared after the push returns, so the list accepts
                            // taps again when the user comes back.
                            IsNavigated = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "MyResultsItemSelectedCommand");
                    }

                });
            }
        }

        /// <summary>
        /// Gets the team users item selected command.
        /// </summary>
        /// <value>The team users item selected command.</value>
        public Command TeamUsersItemSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        // This command has no IsNavigated guard and does not hide the overlay
                        // after a push that succeeds.
                        ShowProgressDialog(true);
                        await Task.Delay(40);
                        if (data != null)
                        {
                            var userDetails = data as UserProfileViewModel;
                            // The chosen member's id, names, type, picture and designation are
                            // stored in preferences for the pages opened next; a null picture or
                            // designation is stored as "".
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.TEAMUSERID, userDetails.UserId);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_FIRSTNAME, userDetails.FirstName);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_LASTNAME, userDetails.LastName);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSERTYPE, userDetails.UserType);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISEVALUATION, "Y");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMUSER_PROFILEPIC, userDetails.ProfilePicture ?? "");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.TEAMDESIGNATION, userDetails.Designation ?? "");
                            // A user of type 2, or a selected member with UserTypeId 1, goes to
                            // the reports page; anyone else opens another copy of this page for
                            // that member.
                            if (userType.Equals(2) || userDetails.UserTypeId.Equals(1))
                            {
                                await CoreMethods.PushPageModel<ReportsPageModel>(data, false, false);
                            }
                            else
                            {
                                if (IsStatusTeamMembers)
                                {
                                    // Passes status mode on to the new instance, which reads and
                                    // clears the flag in GetMyAssessmentDetails.
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "Y");
                                }
                                await CoreMethods.PushPageModel<EvaluationResultsPageModel>(userDetails, false, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "TeamUsersItemSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Tabs the selected command.
        /// </summary>
        /// <value>The tab selected command.</value>
        public Command TabSelectedCommand
        {
            get
            {
                // data is the tab code; anything that is not a string becomes null, which
                // TabSelection treats as the team tab.
                return new Command<object>(async (data) =>
                {

                    try
                    {
                        IsNavigated = true;
                        ShowProgressDialog(true);
                        // TabSelection is async void and not awaited, so the guard is cleared and
                        // the overlay is hidden after 40 ms even if the load is still running.
                        TabSelection(data as string);
                        IsNavigated = false;
                        await Task.Delay(40);
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "TabSelectedCommand");
                    }
                });
            }
        }
        #endregion COMMANDS

        #region PROGRESSDIALOG

        private bool actIndRunning;

        /// <summary>
        /// ActIndRunning
        /// </summary>
        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }

        /// <summary>
        /// Defaults to 0 until ShowProgressDialog first sets it.
        /// </summary>
        private decimal layoutRootOpacity;

        /// <summary>
        /// LayoutRootOpacity
        /// </summary>
        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }

        private bool layoutIsEnabled = true;

        /// <summary>
        /// LayoutIsEnabled
        /// </summary>
        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled == value)
                {
                    return;
                }

                layoutIsEnabled = value;
                RaisePropertyChanged(nameof(LayoutIsEnabled));
            }
        }

        /// <summary>
        /// Shows the progress dialog.
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? 0.2m : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {

            }
        }
        #endregion PROGRESSDIALOG

        #region Labels

        /// <summary>
        /// Gets the Coaching record not found text for empty record.
        /// </summary>
        public string NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);

        /// <summary>
        /// Gets the Tag Evaluation text.
        /// </summary>
        public string Tag_MyEvaluation => globalAlert.GetLanguageText("Common_MyCoaching", AppResources.MobileTag_MyEvaluation);
        /// <summary>
        /// Gets the Evaluation text.
        /// </summary>
        public string TeamEvaluation => globalAlert.GetLanguageText("Team_Coaching", AppResources.TeamEvaluation);

        /// <summary>
        /// Gets the Tag My results text.
        /// </summary>
        /// <value>The Tag My result.</value>
        public string MyResult => ResultText;

        /// <summary>
        /// Gets the Tag Team results text.
        /// </summary>
        /// <value>The Tag Team results.</value>
        public string TeamResults => TeamText;

        /// <summary>
        /// Time Taken
        /// </summary>
        public string Assessment_TimeTaken => globalAlert.GetLanguageText("Common_TimeTaken", AppResources.Common_TimeTaken);

        /// <summary>
        /// Gets the Tag No records found text.
        /// </summary>
        /// <value>The Tag No records found.</value>
        public string Tag_NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);

        /// <summary>
        /// Gets the Tag Search Assessment_ text.
        /// </summary>
        /// <value>The Tag Search Assessment_.</value>
        public string Common_Search_Assessment => globalAlert.GetLanguageText("Mobile_SearchAssessment", AppResources.Common_Search_Assessment);

        /// <summary>
        /// Calculation in progress
        /// </summary>
        public string Common_CalculationInprogress => globalAlert.GetLanguageText("Common_CalculationInprogress", AppResources.Common_CalculationInprogress);

        /// <summary>
        /// Status tab names used both when building Tabs and when TabSelection picks the selected
        /// tab, so both lookups must return the same text.
        /// </summary>
        public string NotAttended => globalAlert.GetLanguageText("Common_NotAttended", AppResources.Common_NotAttended);

        public string Static_Completed => globalAlert.GetLanguageText("Common_Completed", AppResources.Completed);

        /// <summary>
        /// Label for an unsynchronized assessment; the item-selected command shows
        /// Mobile_Coachingnotsynchronized instead.
        /// </summary>
        public string Mobile_Assessmentnotsynchronized => globalAlert.GetLanguageText("Mobile_Assessmentnotsynchronized", AppResources.Mobile_Assessmentnotsynchronized);

        public string Mobile_Coachingnotsynchronized => globalAlert.GetLanguageText("Mobile_Coachingnotsynchronized", AppResources.Mobile_Coachingnotsynchronized);
        #endregion Labels

    }
}
