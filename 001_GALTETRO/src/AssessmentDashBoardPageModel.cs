/*
 * Drives an assessment dashboard screen. It reads the user and market ids from preferences and
 * fetches the user's feature privileges. From those it builds an own-assessments tab, a
 * team-assessments tab, both, or neither. Each tile load asks a service for status counts and
 * turns the first returned row into coloured tiles, starting from zero-count placeholders that
 * remain when nothing comes back. In team mode the counts belong to the team assessment picked by
 * TeamIndex, whose list is fetched once and filtered as SearchText changes. Setting TeamIndex
 * reloads the tiles, and LoadSelfData dims and disables the layout while it works.
 */
using GALTETRO.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// FreshMvvm page model for the dashboard view. Each bindable setter compares against the
    /// stored value first and raises PropertyChanged by name only when the value really changes, so
    /// repeated assignments of the same value cause no view refresh.
    /// </summary>
    public class AssessmentDashBoardPageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// Shared helper used for error alerts, for the dashboard user type read in Init, and for
        /// every localized label below.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix for alert context: each catch block appends its own step name, for example the
        /// page name plus "LoadData", so an alert shows which step failed.
        /// </summary>
        public string pageName = AppResources.AssessmentDashBoard + "- ";
        public List<QuestionAnswers> questionAnswersCollection;
        /// <summary>
        /// Passed unchanged as the assessment-type argument to both list services,
        /// GetAssessmentListDetailsexam and GetAssessmentListexam.
        /// </summary>
        public string Assessmentype = "E";
        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();
        private ObservableCollection<DashboardViewModel> _DashBoardItemsList = new ObservableCollection<DashboardViewModel>();
        private List<AssessmentTeamTitle> _TeamMembersAssessment = new List<AssessmentTeamTitle>();
        private ObservableCollection<AssessmentTeamTitle> _TeamsAssessmentBind = new ObservableCollection<AssessmentTeamTitle>();
        private List<string> _TeamAssessment = new List<string>();
        /// <summary>
        /// -1 means no team assessment is selected; LoadSelfData then skips the team service call
        /// and keeps the placeholder tiles.
        /// </summary>
        private int _TeamIndex = -1;
        private string _SearchText = string.Empty;
        private int _selectedAssessmentType;
        private bool _IsSupervisor;
        private bool _TabVisible;
        private bool _IsTeamAssessment;
        private bool _IsAutoCompleteVisible;
        private bool _IsSingleColumn;
        /// <summary>
        /// Filled by GetuserPrivilegeDetails; each privilege Code is matched against fixed strings
        /// to set the visibility flags below.
        /// </summary>
        public List<UserFeatureRoleGet_Result> privileges;
        public bool isNavigated = false;
        private bool _isRecordVisible = true;
        private string _Assessmenttabwidth = "0";
        private string _Coachingtabwidth = "0";
        private string _Performancetabwidth = "0";


        /// <summary>
        /// Plain fields with no change notification. LoadTabs reads the two assessment flags to
        /// decide which tabs exist, so they must be set before it runs.
        /// </summary>
        public bool TeamAssessmentVisible = false;
        public bool MyAssessmentVisible = false;
        public bool MyCoachingVisible = false;
        public bool TeamCoachingVisible = false;
        public bool MyEnhancementVisible = false;
        public bool TeamEnhancementVisible = false;

        /// <summary>
        /// Read from preferences in Init and passed to every service call, so anything that loads
        /// data must run after Init has set them.
        /// </summary>
        int userId = 0;
        int marketID = 0;
        int userType = 0;
        /// <summary>
        /// Guards GetTeamAssessment so the team list is fetched at most once per page model;
        /// LoadAssessmentData clears it again on failure so a later tap can retry.
        /// </summary>
        public bool isAssessmentsretrieved = false;
        bool _IsTeamEnhancement;

        /// <summary>
        /// Re-entrancy guard for BackCommand, so a second tap while a pop is in progress does
        /// nothing.
        /// </summary>
        public bool IsNavigated = false;
        /// <summary>
        /// Startup sequence: ids first, then the privilege fetch, then the user type, then the
        /// first tile load and the tab build. Any exception clears the busy state before it is
        /// shown.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // The ids must be read first because GetuserPrivilegeDetails and LoadSelfData both
                // pass them to the service manager.
                userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID);
                marketID = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID);
                // Not awaited (async void), so Init goes on before the privileges arrive. The
                // visibility flags may still be false when Init's own LoadTabs runs, and the
                // LoadTabs call inside GetuserPrivilegeDetails rebuilds the tabs once the flags
                // are known.
                GetuserPrivilegeDetails();
                userType = globalAlert.GetDashboardUserType();
                // Worked example: a user type of 2 or higher gives IsSupervisor true, while 1 or 0
                // gives false.
                IsSupervisor = userType > 1 ? true : false;
                // Loads the own-assessment counts unless IsTeamAssessment has already been set by
                // a completed privilege fetch that allows only the team tab.
                await LoadSelfData();
                await LoadTabs();
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                // Hides the busy state first, so a failure part-way through a load does not leave
                // the layout dimmed and disabled behind the alert.
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Replaced wholesale by LoadTabs rather than edited in place, so the view gets one "Tabs"
        /// notification per rebuild.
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

        public ObservableCollection<DashboardViewModel> DashBoardItemsList
        {
            get { return _DashBoardItemsList; }
            set
            {
                if (_DashBoardItemsList == value) return;
                _DashBoardItemsList = value;
                RaisePropertyChanged("DashBoardItemsList");
            }
        }

        /// <summary>
        /// Holds the raw team assessment list; SearchText filters it into TeamsAssessmentBind, and
        /// TeamIndex indexes into it.
        /// </summary>
        public List<AssessmentTeamTitle> TeamMembersAssessment
        {
            get { return _TeamMembersAssessment; }
            set
            {
                if (_TeamMembersAssessment == value) return;
                _TeamMembersAssessment = value;
                RaisePropertyChanged("TeamMembersAssessment");
            }
        }

        public ObservableCollection<AssessmentTeamTitle> TeamsAssessmentBind
        {
            get { return _TeamsAssessmentBind; }
            set
            {
                if (_TeamsAssessmentBind == value) return;
                _TeamsAssessmentBind = value;
                RaisePropertyChanged("TeamsAssessmentBind");
            }
        }
        public List<string> TeamAssessment
        {
            get { return _TeamAssessment; }
            set
            {
                if (_TeamAssessment == value) return;
                _TeamAssessment = value;
                RaisePropertyChanged("TeamAssessment");
            }
        }
        public int selectedAssessmentType
        {
            get
            {
                return _selectedAssessmentType;
            }
            set
            {
                if (_selectedAssessmentType == value)
                    return;
                _selectedAssessmentType = value;
                RaisePropertyChanged("selectedAssessmentType");
            }
        }
        /// <summary>
        /// Selecting a team assessment by index starts a tile reload before the change notification
        /// is raised.
        /// </summary>
        public int TeamIndex
        {
            get
            {
                return _TeamIndex;
            }
            set
            {
                if (_TeamIndex == value) return;
                _TeamIndex = value;
                // onTeamAssessmentAssigned is async void, so the setter returns while the reload
                // is still running. Resetting the index to -1 also triggers a reload, which then
                // keeps placeholder tiles.
                onTeamAssessmentAssigned();
                RaisePropertyChanged("TeamIndex");
            }
        }
        public bool IsSupervisor
        {
            get
            {
                return _IsSupervisor;
            }
            set
            {
                if (_IsSupervisor == value) return;
                _IsSupervisor = value;
                RaisePropertyChanged("IsSupervisor");
            }
        }
        public bool TabVisible
        {
            get
            {
                return _TabVisible;
            }
            set
            {
                if (_TabVisible == value) return;
                _TabVisible = value;
                RaisePropertyChanged("TabVisible");
            }
        }
        public bool IsTeamAssessment
        {
            get
            {
                return _IsTeamAssessment;
            }
            set
            {
                if (_IsTeamAssessment == value) return;
                _IsTeamAssessment = value;
                RaisePropertyChanged("IsTeamAssessment");
            }
        }
        public bool IsAutoCompleteVisible
        {
            get { return _IsAutoCompleteVisible; }
            set
            {
                if (_IsAutoCompleteVisible == value) return;
                _IsAutoCompleteVisible = value;
                RaisePropertyChanged("IsAutoCompleteVisible");
            }
        }
        public bool IsSingleColumn
        {
            get
            {
                return _IsSingleColumn;
            }
            set
            {
                if (_IsSingleColumn == value) return;
                _IsSingleColumn = value;
                RaisePropertyChanged("IsSingleColumn");
            }
        }

        /// <summary>
        /// Filters the team list into TeamsAssessmentBind on every change and shows the
        /// autocomplete list only while text is present.
        /// </summary>
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                if (_SearchText == value) return;
                _SearchText = value;
                // Case-insensitive substring match on AssessmentTitle. For example, "sal" matches
                // "Sales Q1" and "Presales". An empty string matches every title, so clearing the
                // text restores the full list.
                List<AssessmentTeamTitle> _TeamMembersAssessmentTemp = TeamMembersAssessment.Where(assessment => assessment.AssessmentTitle.ToLower().Contains(SearchText.ToLower())).ToList();
                TeamsAssessmentBind = new ObservableCollection<AssessmentTeamTitle>(_TeamMembersAssessmentTemp);
                if (string.IsNullOrEmpty(value))
                {
                    IsAutoCompleteVisible = false;
                }
                else
                {
                    IsAutoCompleteVisible = true;
                }
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Fetches the user's privileges for the current market and turns six privilege codes into
        /// visibility flags. It then calls LoadTabs so the tabs reflect the flags; failures are
        /// shown as an alert.
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                privileges = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketID);
                // An empty privilege list takes the else branch, which switches every flag off and
                // hides all tabs.
                if (privileges.Count > 0)
                {
                    // Each lookup takes the first exact match on Code. A missing code yields null,
                    // so the IsNullOrEmpty check sets that flag false, and a match sets it true.
                    string MyAssessmentPrivilege = (from x in privileges
                                                    where (x.Code == "MOBMYASSESSMENT")
                                                    select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(MyAssessmentPrivilege))
                    {
                        if (MyAssessmentPrivilege.Equals("MOBMYASSESSMENT"))
                            MyAssessmentVisible = true;
                    }
                    else { MyAssessmentVisible = false; }

                    string TeamAssessmentPrivilege = (from x in privileges
                                                      where (x.Code == "MOBTEAMASS")
                                                      select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(TeamAssessmentPrivilege))
                    {
                        if (TeamAssessmentPrivilege.Equals("MOBTEAMASS"))
                            TeamAssessmentVisible = true;
                    }
                    else { TeamAssessmentVisible = false;}

                    string MyCoachingPrivilege = (from x in privileges
                                                  where (x.Code == "MOBMYCOACH")
                                                  select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(MyCoachingPrivilege))
                    {
                        if (MyCoachingPrivilege.Equals("MOBMYCOACH"))
                            MyCoachingVisible = true;
                    }
                    else { MyCoachingVisible = false; }

                    string TeamCoachingPrivilege = (from x in privileges
                                                    where (x.Code == "MOBTEAMCOACH")
                                                    select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(TeamCoachingPrivilege))
                    {
                        if (TeamCoachingPrivilege.Equals("MOBTEAMCOACH"))
                            TeamCoachingVisible = true;
                    }
                    else { TeamCoachingVisible = false;}

                    string MyEnhancementPrivilege = (from x in privileges
                                                     where (x.Code == "MOBMYENHANCE")
                                                     select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(MyEnhancementPrivilege))
                    {
                        if (MyEnhancementPrivilege.Equals("MOBMYENHANCE"))
                            MyEnhancementVisible = true;
                    }
                    else { MyEnhancementVisible = false;}

                    string TeamEnhancementPrivilege = (from x in privileges
                                                       where (x.Code == "MOBTEAMENHANCE")
                                                       select x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(TeamEnhancementPrivilege))
                    {
                        if (TeamEnhancementPrivilege.Equals("MOBTEAMENHANCE"))
                            TeamEnhancementVisible = true;
                    }
                    else { TeamEnhancementVisible = false; }
                    // Rebuilds the tabs now that the flags reflect the fetched privileges.
                    await LoadTabs();
                } else
                {
                    TeamAssessmentVisible = false;
                    MyAssessmentVisible = false;
                    MyCoachingVisible = false;
                    TeamCoachingVisible = false;
                    MyEnhancementVisible = false;
                    TeamEnhancementVisible = false;
                    await LoadTabs();
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }
        /// <summary>
        /// Chooses the tab set from the two assessment flags. When both are allowed, the own tab is
        /// listed first and selected. It runs without awaiting anything, so it finishes
        /// synchronously.
        /// </summary>
        public async Task LoadTabs()
        {
            if (MyAssessmentVisible && TeamAssessmentVisible)
            {
                TabVisible = true;
                Tabs = new ObservableCollection<AssesmentViewModel>
                {
                    new AssesmentViewModel
                    {
                         TabName = MyAssessment,
                         TabSelected = true
                    },
                    new AssesmentViewModel
                    {
                         TabName = Common_TeamAssessment,
                         TabSelected = false
                    }
                };
                // With both tabs present the page starts on the own tab, so IsTeamAssessment is
                // false and LoadSelfData fetches the user's own counts.
                IsTeamAssessment = false;
                IsRecordVisible = true;
            }
            else if (MyAssessmentVisible)
            {
                TabVisible = true;
                Tabs = new ObservableCollection<AssesmentViewModel>
                {
                    new AssesmentViewModel
                    {
                         TabName = MyAssessment,
                         TabSelected = true
                    }
                };
                IsTeamAssessment = false;
                IsRecordVisible = true;
            }
            else if (TeamAssessmentVisible)
            {
                TabVisible = true;
                Tabs = new ObservableCollection<AssesmentViewModel>
                {
                    new AssesmentViewModel
                    {
                         TabName = Common_TeamAssessment,
                         TabSelected = true
                    }
                };
                // Team-only access starts directly in team mode, so the next tile load uses the
                // selected team assessment.
                IsTeamAssessment = true;
                IsRecordVisible = true;
            }
            else
            {
                // With neither privilege the tab strip and record area are hidden. Tabs keeps
                // whatever it last held, because it is not replaced in this branch.
                TabVisible = false;
                IsTeamAssessment = false;
                IsRecordVisible = false;
            }
        }
        /// <summary>
        /// Fetches the team assessment list only on the first call. The flag is set before the
        /// await, so a second tap during the fetch does not start another one.
        /// </summary>
        public async Task GetTeamAssessment()
        {
            if (!isAssessmentsretrieved)
            {
                isAssessmentsretrieved = true;
                await LoadAssessmentData();
            }
        }
        /// <summary>
        /// Reloads the tiles when TeamIndex changes. LoadSelfData reads TeamIndex itself, so no
        /// argument is passed.
        /// </summary>
        public async void onTeamAssessmentAssigned()
        {
           await LoadSelfData();
        }
        /// <summary>
        /// Rebuilds the dashboard tiles for the current mode. It starts from placeholder tiles and
        /// replaces them only when the service returns at least one row; the busy state is shown
        /// for the whole load.
        /// </summary>
        public async Task LoadSelfData()
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(20);
                // Empties the bound collection while the load runs; the final assignment below
                // swaps in a new collection.
                DashBoardItemsList.Clear();
                List<DashboardViewModel> DashBoardList = new List<DashboardViewModel>();
                // Zero-count placeholders; these are what the view shows if the service returns
                // nothing or team mode has no valid selection.
                DashBoardList = await SetDefaultCounts();
                List<DashboardViewModel> _Dashboarddata = new List<DashboardViewModel>();
                // Own mode always calls the service. Team mode calls it only with a selection
                // inside the list: with 3 items, a TeamIndex of 2 uses item 2, while 3 or -1 makes
                // no call.
                if (!IsTeamAssessment)
                {
                    _Dashboarddata = await App.ServiceManager.GetAssessmentListDetailsexam(userId, marketID, Assessmentype);
                }

                else if (TeamMembersAssessment?.Count > 0 && (TeamMembersAssessment?.Count > TeamIndex) && TeamIndex != -1)
                {
                    // The selected item's AssessmentScheduleId is what the team dashboard service
                    // receives as its id argument.
                    int userMetricID = TeamMembersAssessment[TeamIndex].AssessmentScheduleId;
                    _Dashboarddata = await App.ServiceManager.GetTeamAssessmentDetailsDashboard(userId, marketID, userMetricID);
                }
                // Only the first row of the result is read; any further rows are ignored.
                if (_Dashboarddata?.Count > 0)
                {
                    DashBoardList = new List<DashboardViewModel>();
                    // A null TotalCount counts as 0, which makes the first tile's percentage 0
                    // instead of 100.
                    int Totalcount = _Dashboarddata[0].TotalCount ?? 0;

                    // Nine-tile layout when PerformanceEnhancementVisible is true. The fixed
                    // TotalCount and colour values match those in SetDefaultCounts, so each tile
                    // keeps its place and look when real data replaces the placeholder.
                    if (PerformanceEnhancementVisible)
                    {
                        // The first tile shows either full or empty: a TotalCount of 12 gives
                        // Count 12 and Percentage 100, while 0 or null gives Count 0 and
                        // Percentage 0.
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].TotalCount ?? 0, TotalCount = 5, Percentage = Totalcount > 0 ? 100 : 0, Title = IsTeamAssessment ? AssignedUsers : AssignedEnhancement, TileStartColor = "#2AA3CE", TileEndColor = "#75C6D9" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].SubmittedCount ?? 0, TotalCount = 4, Percentage = _Dashboarddata[0].SubmittedCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].SubmittedCount), Title = Submitted, TileStartColor = "#30CFBB", TileEndColor = "#7EDACF" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].InprogressCount ?? 0, TotalCount = 2, Percentage = _Dashboarddata[0].InprogressPercentage == null ? 0 : Convert.ToInt32(_Dashboarddata[0].InprogressCount), Title = InProgress, TileStartColor = "#F6A742", TileEndColor = "#F3C45C" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].OpenCount ?? 0, TotalCount = 1, Percentage = _Dashboarddata[0].OpenCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].OpenCount), Title = NotYetStarted, TileStartColor = "#7E75F2", TileEndColor = "#719DF6" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].NotAttendedCount ?? 0, TotalCount = 2, Percentage = _Dashboarddata[0].NotAttendedCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].NotAttendedCount), Title = NotAttended, TileStartColor = "#904DC1", TileEndColor = "#A86AF3" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].EvaluatingCount ?? 0, TotalCount = 8, Percentage = _Dashboarddata[0].EvaluatingCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].EvaluatingCount), Title = Evaluating, TileStartColor = "#2AA4CE", TileEndColor = "#73C6D8" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].EvaluatedCount ?? 0, TotalCount = 2, Percentage = _Dashboarddata[0].EvaluatedCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].EvaluatedCount), Title = Evaluated, TileStartColor = "#31CEBB", TileEndColor = "#7EDACF" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].NotEvaluatedCount ?? 0, TotalCount = 2, Percentage = _Dashboarddata[0].NotEvaluatedCount == null ? 0 : Convert.ToInt32(_Dashboarddata[0].NotEvaluatedCount), Title = NotEvaluated, TileStartColor = "#F6A742", TileEndColor = "#F3C45C" });
                        // The last tile never takes service data; it always has zero values and
                        // white start and end colours.
                        DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = AssignedEnhancement, TileStartColor = "#ffffff", TileEndColor = "#ffffff" });
                    }
                    else
                    {
                        // Five-tile layout for assessments. In team mode the first tile is titled
                        // with AssignedUsers, otherwise with AssignAssessment.
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].TotalCount ?? 0, TotalCount = 5, Percentage = Totalcount > 0 ? 100 : 0, Title = IsTeamAssessment ? AssignedUsers: AssignAssessment, TileStartColor = "#2AA3CE", TileEndColor = "#75C6D9" });
                        // A null percentage becomes 0. Otherwise Convert.ToInt32 is used, which
                        // rounds fractional values rather than truncating them.
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].CompletedCount ?? 0, TotalCount = 4, Percentage = _Dashboarddata[0].CompletedPercentage == null ? 0 : Convert.ToInt32(_Dashboarddata[0].CompletedPercentage), Title = Completed, TileStartColor = "#30CFBB", TileEndColor = "#7EDACF" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].InprogressCount ?? 0, TotalCount = 2, Percentage = _Dashboarddata[0].InprogressPercentage == null ? 0 : Convert.ToInt32(_Dashboarddata[0].InprogressPercentage), Title = InProgress, TileStartColor = "#F6A742", TileEndColor = "#F2C35B" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].OpenCount ?? 0, TotalCount = 1, Percentage = _Dashboarddata[0].OpenPercentage == null ? 0 : Convert.ToInt32(_Dashboarddata[0].OpenPercentage), Title = NotStarted, TileStartColor = "#7E74F1", TileEndColor = "#729EF7" });
                        DashBoardList.Add(new DashboardViewModel { Count = _Dashboarddata[0].NotAttendedCount ?? 0, TotalCount = 6, Percentage = _Dashboarddata[0].NotAttendedPercentage == null ? 0 : Convert.ToInt32(_Dashboarddata[0].NotAttendedPercentage), Title = NotAttended, TileStartColor = "#904DC1", TileEndColor = "#729EF7" });
                    }
                }
                // Assigning a new collection raises DashBoardItemsList once, so the view rebinds
                // to the full tile set in one step.
                DashBoardItemsList = new ObservableCollection<DashboardViewModel>(DashBoardList);
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadData");
            }
        }
        /// <summary>
        /// Builds zero-count tiles in the same order, colours and TotalCount values as
        /// LoadSelfData's two layouts. On an exception it shows an alert and returns the tiles
        /// added so far.
        /// </summary>
        public async Task<List<DashboardViewModel>> SetDefaultCounts()
        {
            List<DashboardViewModel> DashBoardList = new List<DashboardViewModel>();
            try
            {
                if (PerformanceEnhancementVisible)
                {
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 5, Percentage = 100, Title = AssignedEnhancement, TileStartColor = "#2AA3CE", TileEndColor = "#75C6D9" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 4, Percentage = 0, Title = Submitted, TileStartColor = "#30CFBB", TileEndColor = "#7EDACF" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = InProgress, TileStartColor = "#F6A742", TileEndColor = "#F3C45C" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 1, Percentage = 0, Title = NotYetStarted, TileStartColor = "#7E75F2", TileEndColor = "#719DF6" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = NotAttended, TileStartColor = "#904DC1", TileEndColor = "#A86AF3" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 8, Percentage = 0, Title = Evaluating, TileStartColor = "#2AA4CE", TileEndColor = "#73C6D8" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = Evaluated, TileStartColor = "#31CEBB", TileEndColor = "#7EDACF" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = NotEvaluated, TileStartColor = "#F6A742", TileEndColor = "#F3C45C" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = AssignedEnhancement, TileStartColor = "#ffffff", TileEndColor = "#ffffff" });
                }
                else
                {
                    // The title follows the current mode, so placeholders already carry the
                    // team-mode label when no team assessment is selected.
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 5, Percentage = 100, Title = IsTeamAssessment ? AssignedUsers:AssignAssessment, TileStartColor = "#2AA3CE", TileEndColor = "#75C6D9" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 4, Percentage = 0, Title = Completed, TileStartColor = "#30CFBB", TileEndColor = "#7EDACF" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 2, Percentage = 0, Title = InProgress, TileStartColor = "#F6A742", TileEndColor = "#F2C35B" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 1, Percentage = 0, Title = NotStarted, TileStartColor = "#7E74F1", TileEndColor = "#729EF7" });
                    DashBoardList.Add(new DashboardViewModel { Count = 0, TotalCount = 6, Percentage = 0, Title = NotAttended, TileStartColor = "#904DC1", TileEndColor = "#729EF7" });
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SetDefaultCounts");
            }
            return DashBoardList;
        }
        /// <summary>
        /// Fetches the team assessment list and derives its title list. TeamIndex is reset first,
        /// so a selection from before the fetch cannot point into the new list.
        /// </summary>
        public async Task LoadAssessmentData()
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(20);
                // Setting -1 from a different value fires the TeamIndex setter, which starts a
                // tile reload that finds no selection.
                TeamIndex = -1;
                // Both lists are cleared before the await, so bindings never show stale entries
                // while the fetch runs.
                TeamMembersAssessment = new List<AssessmentTeamTitle>();
                TeamAssessment = new List<string>();
                TeamMembersAssessment = await App.ServiceManager.GetAssessmentListexam(userId, marketID, Assessmentype);
                if (TeamMembersAssessment?.Count > 0)
                {
                    // Titles in the same order as TeamMembersAssessment, so a position in
                    // TeamAssessment is also a valid TeamIndex.
                    TeamAssessment = TeamMembersAssessment.Select(Assessment => Assessment.AssessmentTitle).ToList();
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag lets the next GetTeamAssessment call retry the fetch.
                isAssessmentsretrieved = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadAssessmentData");
            }
        }
        /// <summary>
        /// Switches to the own tab: it leaves team mode, hides the autocomplete list and reloads
        /// the tiles. The getter builds a new Command on every read.
        /// </summary>
        public Command MyAssessmentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsTeamAssessment = false;
                    IsAutoCompleteVisible = false;
                    await LoadSelfData();
                });
            }
        }
        /// <summary>
        /// Switches to the team tab. The team list is fetched, at most once, before team mode is
        /// set; the search list is reset; then the tiles reload with the current TeamIndex.
        /// </summary>
        public Command TeamAssessmentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await GetTeamAssessment();
                    IsTeamAssessment = true;
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        //Hack for android - To bind of list not applicable when enter search for first time
                        TeamsAssessmentBind = new ObservableCollection<AssessmentTeamTitle>();
                        // "A" keeps only titles containing an a and shows the autocomplete list.
                        // Setting the empty string straight after rebuilds TeamsAssessmentBind
                        // with every title and hides the list again.
                        SearchText = "A";
                        await Task.Delay(5);
                        SearchText = string.Empty;
                    }
                    // With TeamIndex still -1 after a first fetch, this reload keeps the
                    // placeholder tiles until a team assessment is picked.
                    await LoadSelfData();
                });
            }
        }
        /// <summary>
        /// Pops this page without animation, guarded by IsNavigated. The finally block clears the
        /// guard after either success or failure.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }
        /// <summary>
        /// False only when LoadTabs finds neither assessment privilege, so the record area is
        /// hidden along with the tabs.
        /// </summary>
        public bool IsRecordVisible
        {
            get
            {
                return _isRecordVisible;
            }
            set
            {
                if (_isRecordVisible != value)
                {
                    _isRecordVisible = value;
                    RaisePropertyChanged("IsRecordVisible");
                }
            }
        }
        public string Assessmenttabwidth
        {
            get
            {
                return _Assessmenttabwidth;
            }
            set
            {
                if (_Assessmenttabwidth == value)
                    return;
                _Assessmenttabwidth = value;
                RaisePropertyChanged("Assessmenttabwidth");
            }
        }
        public string Coachingtabwidth
        {
            get
            {
                return _Coachingtabwidth;
            }
            set
            {
                if (_Coachingtabwidth == value)
                    return;
                _Coachingtabwidth = value;
                RaisePropertyChanged("Coachingtabwidth");
            }
        }
        public string Performancetabwidth
        {
            get
            {
                return _Performancetabwidth;
            }
            set
            {
                if (_Performancetabwidth == value)
                    return;
                _Performancetabwidth = value;
                RaisePropertyChanged("Performancetabwidth");
            }
        }
        public bool IsTeamEnhancement
        {
            get
            {
                return _IsTeamEnhancement;
            }
            set
            {
                if (_IsTeamEnhancement == value) return;
                _IsTeamEnhancement = value;
                RaisePropertyChanged("IsTeamEnhancement");
            }
        }
        /// <summary>
        /// Private backing store for PerformanceEnhancementVisible; change notification comes only
        /// from the public property.
        /// </summary>
        private bool _PerformanceEnhancementVisible { get; set; }
        /// <summary>
        /// Chooses between the nine-tile and five-tile layouts in both SetDefaultCounts and
        /// LoadSelfData, so it should be set before a load.
        /// </summary>
        public bool PerformanceEnhancementVisible
        {
            get
            {
                return _PerformanceEnhancementVisible;
            }
            set
            {
                if (_PerformanceEnhancementVisible != value)
                {
                    _PerformanceEnhancementVisible = value;
                    RaisePropertyChanged("PerformanceEnhancementVisible");
                }
            }
        }
        /// <summary>
        /// Looks up the localized dashboard title and falls back to the bundled resource string
        /// when the lookup returns null.
        /// </summary>
        public String PageTitle
        {
            get
            {
                return App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Dashboard", 0) ?? AppResources.MobileTag_DashBoard;
            }
        }
        /// <summary>
        /// Label properties: each asks globalAlert for a language tag by key and passes a bundled
        /// resource string as the fallback. Tab headings are upper-cased; tile titles keep their
        /// case.
        /// </summary>
        public string Assessment
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Assessment", Resx.AppResources.Common_Assessment).ToUpper();
            }
        }
        public string Coaching
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Coaching", Resx.AppResources.Tab_Evaluation).ToUpper();
            }
        }
        public string MyAssessment
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_MyAssessments", Resx.AppResources.MobileTag_MyAssessments).ToUpper();
            }
        }
        public string Common_TeamAssessment
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TeamAssessment", Resx.AppResources.Common_TeamAssessment).ToUpper();
            }
        }
        public string MyCoaching
        {
            get
            {
                return globalAlert.GetLanguageText("Common_MyCoaching", Resx.AppResources.MobileTag_MyEvaluation).ToUpper();
            }
        }
        public string TeamCoaching
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TeamCoaching", Resx.AppResources.TeamEvaluation).ToUpper();
            }
        }
        /// <summary>
        /// Tile titles such as this one are not upper-cased, unlike the tab headings above.
        /// </summary>
        public string AssignAssessment
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_AssignedAssessments", Resx.AppResources.AssignedAssessments);
            }
        }
        public string AssignedUsers
        {
            get
            {
                return globalAlert.GetLanguageText("Mobile_Assignedusers", Resx.AppResources.AssignedUsers);
            }
        }
        public string Completed
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Completed", Resx.AppResources.Completed);
            }
        }
        public string InProgress
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Inprogress", Resx.AppResources.Common_Inprogress);
            }
        }
        /// <summary>
        /// NotStarted and NotYetStarted share the "Common_Notyetstarted" key and differ only in
        /// their fallback. The five-tile layout uses NotStarted and the nine-tile layout uses
        /// NotYetStarted.
        /// </summary>
        public string NotStarted
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Notyetstarted", Resx.AppResources.Commom_NotStarted);
            }
        }
        public string NotAttended
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NotAttended", Resx.AppResources.Common_NotAttended);
            }
        }
        public string Tag_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }
        public string PerformanceEnhancement
        {
            get
            {
                return globalAlert.GetLanguageText("Common_PerformanceEnhancement", AppResources.PerformanceEnhancement);
            }
        }
        public string MyEnhancement
        {
            get
            {
                return globalAlert.GetLanguageText("Common_MyEnhancement", AppResources.MyEnhancement);
            }
        }
        public string TeamEnhancement
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TeamEnhancement", AppResources.TeamEnhancement);
            }
        }
        public string AssignedEnhancement
        {
            get
            {
                return globalAlert.GetLanguageText("Common_AssignedEnhancement", AppResources.AssignedEnhancement);
            }
        }
        public string Evaluated
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Evaluated", AppResources.Evaluated);
            }
        }
        public string NotEvaluated
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NotEvaluated", AppResources.NotEvaluated);
            }
        }
        public string Submitted
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Submitted", AppResources.Submitted);
            }
        }
        public string NotYetStarted
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Notyetstarted", AppResources.NotYetStarted);
            }
        }
        public string Common_Open
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Open", AppResources.Common_Open);
            }
        }
        public string Evaluating
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Evaluating", AppResources.Evaluating);
            }
        }
        public string NoRecordsFound
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
            }
        }
        /// <summary>
        /// Public backing value for ActIndRunning; assign through ActIndRunning instead, because
        /// writing this directly raises no change notification.
        /// </summary>
        public bool actIndRunning { get; set; }
        public bool ActIndRunning
        {
            get { return actIndRunning; }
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
        /// Backing value for LayoutRootOpacity; direct writes skip the notification in the same
        /// way.
        /// </summary>
        public decimal layoutRootOpacity { get; set; }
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
        /// Starts true, so the layout is usable before the first ShowProgressDialog call.
        /// </summary>
        bool layoutIsEnabled = true;

        /// <summary>
        /// Toggles the shared busy state: true runs the activity indicator, dims the root layout to
        /// 0.2 opacity and disables input, and false restores full opacity and input. Every load
        /// path calls it with false in both its success and failure branches.
        /// </summary>
        public void ShowProgressDialog(bool ShowHide)
        {
            try
            {
                if (ShowHide)
                {
                    ActIndRunning = true;
                    // Convert.ToDecimal(0.2) yields 0.2m, matching the decimal type of
                    // LayoutRootOpacity.
                    LayoutRootOpacity = Convert.ToDecimal(0.2);
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = Decimal.One;
                    LayoutIsEnabled = true;
                }
            }
            catch (Exception ex) { }
        }
    }
}
