/*
 * Runs a page that assigns assessments, coaching and performance-enhancement schedules to users,
 * and on the performance tab manages extra questions for the chosen users. Init reads the user's
 * special privilege and feature codes, which decide the visible tabs and which schedule grid
 * LoadAssessmentAsync loads. For a chosen schedule, GetGeoHierarchyData collects the selected geo
 * filters and GetAssessmentUsers pages team and all-user lists from App.ServiceManager and clones
 * snapshots of them. Checkbox changes collect in ChangedSet, which AssignCommand and
 * AddQuestionsCommand compare against the snapshots so that only real status changes are sent. The
 * supervisor and normal-user toggles, the search box and the geo filter rebuild AssignedUsersList
 * and the sorted AssignedUsers collection the view binds to, while three progress overlays dim the
 * page, the user popup and the question popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Global;
using GALTETRO.Resx;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Extends FreshMvvm's FreshBasePageModel, which supplies CoreMethods for alerts and
    /// navigation, CurrentPage, and the Init and ViewIsAppearing/ViewIsDisappearing overrides used
    /// below. Every command and data method catches its own exceptions and reports them through
    /// globalAlert with pageName plus its own name, so a failing service call shows an alert
    /// instead of propagating.
    /// </summary>
    public class AssignAssignmentPageModel : FreshMvvm.FreshBasePageModel
    {
        #region Global Declarations

        /// <summary>
        /// Shared helper for two jobs: every Tag_ property resolves localized text through
        /// GetLanguageText, and every catch block shows the exception message through its
        /// DisplayAlert overload.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix for the source name passed to globalAlert in catch blocks; the failing method's
        /// name is appended, e.g. pageName + "AssignCommand".
        /// </summary>
        public string pageName = AppResources.Common_AssignAssessment + "- ";
        /// <summary>
        /// Exam type of the schedule grid currently shown, set by LoadAssessmentAsync to "E", "V"
        /// or "P". AssignCommand picks its success message from it ("E", "V", anything else), and
        /// it is sent with every save and compared in GetAssessmentUsers.
        /// </summary>
        private string examType = "E";
        public bool isNavigated;
        public bool isStatusChanged, isAssignNavigated;
        /// <summary>
        /// Only scheduleId gets the -1 initializer; userId starts at 0 until Init reads it from
        /// IUserPreferences.
        /// </summary>
        private int userId, scheduleId = -1;
        private int marketID;
        /// <summary>
        /// Holds the string returned by ToGetSpecialPrivilege. A value equal to Constants.N
        /// (ignoring case) means the team list is shown and edited; anything else switches the page
        /// to the all-users list.
        /// </summary>
        private string showAllUsers = Constants.N;
        /// <summary>
        /// Raw geo hierarchy returned for the current schedule; GetGeoHierarchyData sorts its
        /// selected entries into the four lists below.
        /// </summary>
        public List<UserGeoViewModel> GeoHierarchylist = new List<UserGeoViewModel>();
        /// <summary>
        /// Team users paged in by GetAssessmentUsers with Constants.N as the list type; compared
        /// against OriginalTeamlist when IsShowAllusers is false.
        /// </summary>
        public List<AssignAssessmentUserViewModel> Teamlist = new List<AssignAssessmentUserViewModel>();
        /// <summary>
        /// All users paged in with list type "A"; SetSupervisors and SetNormalUsers draw users from
        /// here when a filter is switched on.
        /// </summary>
        public List<AssignAssessmentUserViewModel> AllUserslist = new List<AssignAssessmentUserViewModel>();
        /// <summary>
        /// Deep copies made by ObjectCopier.Clone right after loading. Because the copies are
        /// separate objects, later checkbox edits on Teamlist and AllUserslist do not reach them,
        /// so a user counts as changed when no snapshot entry has the same UserId and Status.
        /// </summary>
        public List<AssignAssessmentUserViewModel> OriginalTeamlist = new List<AssignAssessmentUserViewModel>();
        public List<AssignAssessmentUserViewModel> OriginalAllUserslist = new List<AssignAssessmentUserViewModel>();
        /// <summary>
        /// Users last sent as changed, cloned after a successful single-batch assign or before
        /// opening the question popup; GetAssessmentUsers resets it to the loaded list.
        /// </summary>
        public List<AssignAssessmentUserViewModel> StatusUserslist = new List<AssignAssessmentUserViewModel>();
        /// <summary>
        /// Pending status changes as separate AssignAssessmentUserModel records. IsSelectAllChecked
        /// removes any earlier record for a UserId before adding a new one, so its own entries stay
        /// at one per user. GetAssessmentUsers starts it empty for each load.
        /// </summary>
        public List<AssignAssessmentUserModel> ChangedSet = new List<AssignAssessmentUserModel>();
        /// <summary>
        /// Selected geo ids by level, each still carrying its letter prefix (D, Z, T, A);
        /// GetAssessmentUsers strips the letter and joins them into comma lists for the service.
        /// </summary>
        public List<string> DivisionList = new List<string>();
        public List<string> ZoneList = new List<string>();
        public List<string> TerritoryList = new List<string>();
        public List<string> AreaList = new List<string>();
        /// <summary>
        /// The user list after the supervisor/normal-user filters but before the search text;
        /// SearchText filters it into AssignedUsers. IsSelectAllChecked mirrors status changes into
        /// it by UserId.
        /// </summary>
        public List<AssignAssessmentUserViewModel> AssignedUsersList = new List<AssignAssessmentUserViewModel>();
        /// <summary>
        /// While isSelectAllCalled is false, setting IsSelectAllChecked only moves the checkbox.
        /// Search and the filter methods clear it while they recompute the checkbox, so no user
        /// statuses are changed as a side effect. isUsersRetrived gates SearchText until a load has
        /// finished.
        /// </summary>
        public bool isSelectAllCalled = true, isUsersRetrived;
        /// <summary>
        /// isReplicateChanges lets SetSupervisors/SetNormalUsers skip rebuilding the visible list
        /// when both filters are off and the team fallback has already been applied.
        /// </summary>
        public bool isPageSelectAllCalled, isReplicateChanges = true;
        /// <summary>
        /// The two Show flags are flipped (not set) by the IsShowSupervisors/IsShowNormalUser
        /// setters, so two toggles before a search cancel out. isTeamUserUserChanged records that
        /// the team-list fallback was used once while both filters were off.
        /// </summary>
        public bool isShowSupervisorChanged, isShowNormalUserChanged, isTeamUserUserChanged;
        /// <summary>
        /// True while a selected question is being edited; AddQuestionsToList then updates
        /// QuestionsBind[questionIndex] instead of only adding a new row.
        /// </summary>
        public bool isEditClicked;
        /// <summary>
        /// refreshType, refreshScheduleId and refreshStatusId keep the arguments of the last
        /// GetAssessmentUsers call so RefreshCommand and SearchCommand can repeat it.
        /// </summary>
        private string refreshType;
        private int refreshScheduleId;
        private int refreshStatusId;
        /// <summary>
        /// assessmentId is a string but goes through Convert.ToInt32 before service calls, so it
        /// must hold an integer; a non-numeric value raises FormatException, which the surrounding
        /// catch reports.
        /// </summary>
        public string assessmentId, assessmentExamId;
        public int examId, maxQuestionCount;
        public string privilege = "F";
        private AssignAssignmentPage page;
        private bool _ShowRecord;
        /// <summary>
        /// Active tab letter, set to "E", "C" or "P" by GetuserPrivilegeDetails. Only "P" is
        /// tested, to show the add-question buttons.
        /// </summary>
        public string selectedTab = "A";
        private double _AssessmentColumn;
        private List<Level> levelList = new List<Level>();
        private List<Section> sectionList = new List<Section>();
        /// <summary>
        /// When this equals 2, LoadQuestionsList disables save, assign and delete, and
        /// SearchCommand hides the add-question button.
        /// </summary>
        public int assessmentStatusId = -1;
        /// <summary>
        /// Users the question popup applies to, rebuilt by AddQuestionsCommand and narrowed to
        /// those with Status true; sent with every question check and save.
        /// </summary>
        public List<AssignAssessmentUserGet_Result> SelectedUsersList = new List<AssignAssessmentUserGet_Result>();
        public AssignAssessmentQuestionDetail_Result selectedQuestion = new AssignAssessmentQuestionDetail_Result();
        /// <summary>
        /// Index into QuestionsBind of the question being edited, or -1 when none was picked.
        /// </summary>
        public int questionIndex = -1;
        /// <summary>
        /// Working copy of the questions sent by AssignQuestionsCommand, including the Flag each
        /// row carries. After LoadQuestionsList it holds the same objects as QuestionsBind, and
        /// AddQuestionsToList appends new rows to both.
        /// </summary>
        List<AssignAssessmentQuestionDetail_Result> lstQuestion = new List<AssignAssessmentQuestionDetail_Result>();
        #endregion

        /// <summary>
        /// Starts with empty picker sources and the main overlay cleared; all data loading waits
        /// for Init.
        /// </summary>
        public AssignAssignmentPageModel()
        {
            LevelsBind = new List<string>();
            SectionBind = new List<string>();
            ShowProgressDialog(false);
        }

        #region Properties

        /// <summary>
        /// Turned on once the user has any feature roles, and off again when none of the three tab
        /// codes is present.
        /// </summary>
        public bool ShowRecord
        {
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value; RaisePropertyChanged(nameof(ShowRecord));
                }
            }
            get
            {
                return _ShowRecord;
            }
        }
        private bool _AssessmentVisible = true;
        /// <summary>
        /// AssessmentVisible, CoachingVisible and PerformanceVisible follow the feature codes found
        /// by GetuserPrivilegeDetails; they start true so all three tabs show until that check
        /// returns.
        /// </summary>
        public bool AssessmentVisible
        {
            set
            {
                if (_AssessmentVisible != value)
                {
                    _AssessmentVisible = value; RaisePropertyChanged(nameof(AssessmentVisible));
                }
            }
            get
            {
                return _AssessmentVisible;
            }
        }
        private bool _CoachingVisible = true;
        public bool CoachingVisible
        {
            set
            {
                if (_CoachingVisible != value)
                {
                    _CoachingVisible = value; RaisePropertyChanged(nameof(CoachingVisible));
                }
            }
            get
            {
                return _CoachingVisible;
            }
        }
        private bool _PerformanceVisible = true;
        public bool PerformanceVisible
        {
            set
            {
                if (_PerformanceVisible != value)
                {
                    _PerformanceVisible = value; RaisePropertyChanged(nameof(PerformanceVisible));
                }
            }
            get
            {
                return _PerformanceVisible;
            }
        }
        /// <summary>
        /// Grid column of the assessment tab. It starts at 0, matching the default 1 and 2 of the
        /// coaching and performance columns, and GetuserPrivilegeDetails reorders the three so the
        /// visible tabs come first.
        /// </summary>
        public double AssessmentColumn
        {
            set
            {
                if (_AssessmentColumn != value)
                {
                    _AssessmentColumn = value; RaisePropertyChanged(nameof(AssessmentColumn));
                }
            }
            get
            {
                return _AssessmentColumn;
            }
        }
        private double _CoachingColumn = 1;
        public double CoachingColumn
        {
            set
            {
                if (_CoachingColumn != value)
                {
                    _CoachingColumn = value; RaisePropertyChanged(nameof(CoachingColumn));
                }
            }
            get
            {
                return _CoachingColumn;
            }
        }
        private double _PerformanceColumn = 2;
        public double PerformanceColumn
        {
            set
            {
                if (_PerformanceColumn != value)
                {
                    _PerformanceColumn = value; RaisePropertyChanged(nameof(PerformanceColumn));
                }
            }
            get
            {
                return _PerformanceColumn;
            }
        }

        /// <summary>
        /// Localized label for the back button, read through globalAlert on each get.
        /// </summary>
        public string Tag_Back =>
                 globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);

        private ObservableCollection<AssignAssessmentViewModel> assignmentsBind = new ObservableCollection<AssignAssessmentViewModel>();

        /// <summary>
        /// Schedule grid source. Besides raising the change, the setter recomputes IsRecordVisible
        /// from the count on every assignment, even when the same instance is set again, e.g. an
        /// empty collection hides the record area.
        /// </summary>
        public ObservableCollection<AssignAssessmentViewModel> AssignmentsBind
        {
            set
            {
                if (assignmentsBind != value)
                {
                    assignmentsBind = value; RaisePropertyChanged(nameof(AssignmentsBind));
                }

                if (value.Count > 0)
                {
                    IsRecordVisible = true;
                }
                else
                {
                    IsRecordVisible = false;
                }
            }
            get
            {
                return assignmentsBind;
            }
        }

        private ObservableCollection<UserGeoViewModel> geoHierarchyBind = new ObservableCollection<UserGeoViewModel>();

        /// <summary>
        /// Geo filter tree shown in the geo popup, replaced as a whole by GetGeoHierarchyData.
        /// </summary>
        public ObservableCollection<UserGeoViewModel> GeoHierarchyBind
        {
            set
            {
                if (geoHierarchyBind != value)
                {
                    geoHierarchyBind = value;
                    RaisePropertyChanged(nameof(GeoHierarchyBind));
                }
            }
            get
            {
                return geoHierarchyBind;
            }
        }

        private ObservableCollection<AssignAssessmentQuestionDetail_Result> questionsBind = new ObservableCollection<AssignAssessmentQuestionDetail_Result>();

        /// <summary>
        /// Questions shown in the add-question popup. Items are edited in place and the collection
        /// is sometimes reassigned to force the binding to refresh.
        /// </summary>
        public ObservableCollection<AssignAssessmentQuestionDetail_Result> QuestionsBind
        {
            set
            {
                if (questionsBind != value)
                {
                    questionsBind = value;
                    RaisePropertyChanged(nameof(QuestionsBind));
                }
            }
            get
            {
                return questionsBind;
            }
        }

        private bool isRecordVisible = true;

        public bool IsRecordVisible
        {
            set
            {
                if (isRecordVisible != value)
                {
                    isRecordVisible = value; RaisePropertyChanged(nameof(IsRecordVisible));
                }
            }
            get
            {
                return isRecordVisible;
            }
        }

        private bool showPopup;
        /// <summary>
        /// Controls the user-assignment popup. GetAssessmentUsers opens it, BackCommand and a
        /// successful assign close it, and ShowThirdProgressDialog sets it to the opposite of its
        /// argument.
        /// </summary>
        public bool ShowPopup
        {
            set
            {
                if (showPopup != value)
                {
                    showPopup = value;
                    RaisePropertyChanged(nameof(ShowPopup));
                }
            }
            get
            {
                return showPopup;
            }
        }

        private bool _BackEnabled = true;
        /// <summary>
        /// Disabled while BackCommand pops the page so a second tap cannot pop again.
        /// </summary>
        public bool BackEnabled
        {
            set
            {
                if (_BackEnabled != value)
                {
                    _BackEnabled = value;
                    RaisePropertyChanged(nameof(BackEnabled));
                }
            }
            get
            {
                return _BackEnabled;
            }
        }

        private bool addQuestionBtnVisible;
        /// <summary>
        /// Page-level add-question button; shown only on the performance tab and only while the
        /// schedule status is not 2.
        /// </summary>
        public bool AddQuestionBtnVisible
        {
            set
            {
                if (addQuestionBtnVisible != value)
                {
                    addQuestionBtnVisible = value;
                    RaisePropertyChanged(nameof(AddQuestionBtnVisible));
                }
            }
            get
            {
                return addQuestionBtnVisible;
            }
        }

        private bool assignBtnVisible = true;
        /// <summary>
        /// Hidden by GetAssessmentUsers when status 2 and every user in AllUserslist already has
        /// Status true.
        /// </summary>
        public bool AssignBtnVisible
        {
            set
            {
                if (assignBtnVisible != value)
                {
                    assignBtnVisible = value;
                    RaisePropertyChanged(nameof(AssignBtnVisible));
                }
            }
            get
            {
                return assignBtnVisible;
            }
        }

        private bool addQuestionsPopup;
        /// <summary>
        /// Opens the question popup; AddQuestionsCommand sets it and CloseQuestionPopUpCommand
        /// clears it.
        /// </summary>
        public bool AddQuestionsPopup
        {
            set
            {
                if (addQuestionsPopup != value)
                {
                    addQuestionsPopup = value;
                    RaisePropertyChanged(nameof(AddQuestionsPopup));
                }
            }
            get
            {
                return addQuestionsPopup;
            }
        }

        private bool _isPerformanceTabVisible;
        public bool IsPerformanceTabVisible
        {
            set
            {
                if (_isPerformanceTabVisible != value)
                {
                    _isPerformanceTabVisible = value; RaisePropertyChanged(nameof(IsPerformanceTabVisible));
                }
            }
            get
            {
                return _isPerformanceTabVisible;
            }
        }
        private bool _isLevelEnabled;
        /// <summary>
        /// Level picker enablement; LoadAssessmentLevels disables it after selecting the first
        /// level, and ClearQuestionsCommand enables it again.
        /// </summary>
        public bool IsLevelEnabled
        {
            set
            {
                if (_isLevelEnabled != value)
                {
                    _isLevelEnabled = value; RaisePropertyChanged(nameof(IsLevelEnabled));
                }
            }
            get
            {
                return _isLevelEnabled;
            }
        }

        private bool _isSectionEnabled = true;
        /// <summary>
        /// IsSectionEnabled and IsQuestionEnabled are turned off while editing an existing question
        /// and on again after save, clear or failure.
        /// </summary>
        public bool IsSectionEnabled
        {
            set
            {
                if (_isSectionEnabled != value)
                {
                    _isSectionEnabled = value; RaisePropertyChanged(nameof(IsSectionEnabled));
                }
            }
            get
            {
                return _isSectionEnabled;
            }
        }

        private bool _isQuestionEnabled = true;
        public bool IsQuestionEnabled
        {
            set
            {
                if (_isQuestionEnabled != value)
                {
                    _isQuestionEnabled = value; RaisePropertyChanged(nameof(IsQuestionEnabled));
                }
            }
            get
            {
                return _isQuestionEnabled;
            }
        }

        private bool _isAssignQuestionsEnabled = true;
        /// <summary>
        /// IsAssignQuestionsEnabled and IsSaveEnabled are set by LoadQuestionsList to false when
        /// assessmentStatusId is 2.
        /// </summary>
        public bool IsAssignQuestionsEnabled
        {
            set
            {
                if (_isAssignQuestionsEnabled != value)
                {
                    _isAssignQuestionsEnabled = value; RaisePropertyChanged(nameof(IsAssignQuestionsEnabled));
                }
            }
            get
            {
                return _isAssignQuestionsEnabled;
            }
        }
        private bool isSaveEnabled = true;
        public bool IsSaveEnabled
        {
            set
            {
                if (isSaveEnabled != value)
                {
                    isSaveEnabled = value; RaisePropertyChanged(nameof(IsSaveEnabled));
                }
            }
            get
            {
                return isSaveEnabled;
            }
        }

        private bool showGeoFilterPopUp;
        public bool ShowGeoFilterPopUp
        {
            set
            {
                if (showGeoFilterPopUp != value)
                {
                    showGeoFilterPopUp = value;
                    RaisePropertyChanged(nameof(ShowGeoFilterPopUp));
                }
            }
            get
            {
                return showGeoFilterPopUp;
            }
        }

        private bool isShowAllusers;
        /// <summary>
        /// Set by Init from showAllUsers; decides whether commands diff ChangedSet against the
        /// all-users lists or the team lists.
        /// </summary>
        public bool IsShowAllusers
        {
            set
            {
                if (isShowAllusers != value)
                {
                    isShowAllusers = value; RaisePropertyChanged(nameof(IsShowAllusers));
                }
            }
            get
            {
                return isShowAllusers;
            }
        }

        /// <summary>
        /// Backing store for the searched, sorted user list; replaced, never edited in place, by
        /// the setter below.
        /// </summary>
        private ObservableCollection<AssignAssessmentUserViewModel> assignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>();

        public ObservableCollection<AssignAssessmentUserViewModel> AssignedUsers
        {
            set
            {
                if (assignedUsers != value)
                {
                    // OrderBy is stable, so sorting by name and then by Status descending leaves
                    // users grouped by status with each group in name order. For nullable Status,
                    // true comes first, then false, then null. E.g. [Bo:false, Al:true, Cy:false]
                    // becomes [Al, Bo, Cy].
                    List<AssignAssessmentUserViewModel> AssignedUsers = value.ToList().OrderBy(x => x.UserName).ToList().OrderByDescending(x => x.Status).ToList();
                    assignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(AssignedUsers);
                    RaisePropertyChanged(nameof(AssignedUsers));
                }
            }
            get
            {
                return assignedUsers;
            }
        }

        private bool assignEnabled;
        /// <summary>
        /// Whether assignment is allowed for the loaded schedule. GetAssessmentUsers and
        /// OrganizeUserList set it, and AssignCommand returns at once while it is false.
        /// </summary>
        public bool AssignEnabled
        {
            set
            {
                if (assignEnabled != value)
                {
                    assignEnabled = value;
                    // The button background moves between two fixed colour strings when the value
                    // changes; unchanged values leave the colour alone.
                    if (!value)
                    {
                        AssignBGcolor = "#88898E";
                    }
                    else
                    {
                        AssignBGcolor = "#FFFFFF";
                    }

                    RaisePropertyChanged(nameof(AssignEnabled));
                }
            }
            get
            {
                return assignEnabled;
            }
        }

        private bool isShowSupervisors = true;
        /// <summary>
        /// Flipping isShowSupervisorChanged instead of setting it means only an odd number of
        /// toggles since the last SearchCommand makes it reapply the supervisor filter.
        /// </summary>
        public bool IsShowSupervisors
        {
            set
            {
                if (isShowSupervisors != value)
                {
                    isShowSupervisorChanged = !isShowSupervisorChanged;
                    isShowSupervisors = value;
                    RaisePropertyChanged(nameof(IsShowSupervisors));
                }
            }
            get
            {
                return isShowSupervisors;
            }
        }
        private bool isShowNormalUser = true;
        /// <summary>
        /// Same toggle scheme as IsShowSupervisors, feeding SetNormalUsers through
        /// isShowNormalUserChanged.
        /// </summary>
        public bool IsShowNormalUser
        {
            set
            {
                if (isShowNormalUser != value)
                {
                    isShowNormalUserChanged = !isShowNormalUserChanged;
                    isShowNormalUser = value;
                    RaisePropertyChanged(nameof(IsShowNormalUser));
                }
            }
            get
            {
                return isShowNormalUser;
            }
        }

        private bool isSelectAllChecked;
        /// <summary>
        /// Select-all checkbox. When isSelectAllCalled is true, a change is applied to every
        /// visible user whose IsStatusEnabled is true and mirrored into AssignedUsersList and
        /// Teamlist by UserId. A fresh record of that user then replaces any earlier one in
        /// ChangedSet. Users with the checkbox locked keep their status.
        /// </summary>
        public bool IsSelectAllChecked
        {
            set
            {
                if (isSelectAllChecked != value)
                {
                    // Skipped when search or the filter methods are only syncing the checkbox to
                    // the visible selection.
                    if (isSelectAllCalled)
                    {
                        foreach (AssignAssessmentUserViewModel user in AssignedUsers)
                        {
                            if (user.IsStatusEnabled)
                            {
                                // Positions are looked up by UserId because AssignedUsers,
                                // AssignedUsersList and Teamlist may hold different objects for
                                // the same user; -1 marks a list that lacks the user.
                                int index = -1, indextm = -1;
                                var assignuser = AssignedUsersList.Where(x => x.UserId.Equals(user.UserId)).FirstOrDefault();

                                if (assignuser != null)
                                {
                                    index = AssignedUsersList.IndexOf(assignuser);
                                }
                                var tmuser = Teamlist.Where(x => x.UserId.Equals(user.UserId)).FirstOrDefault();
                                if (tmuser != null)
                                {
                                    indextm = Teamlist.IndexOf(tmuser);
                                }

                                // Each branch writes only when the status differs, but the
                                // ChangedSet record below is written for every enabled user.
                                // AssignCommand later drops records whose status matches the
                                // original snapshot.
                                if (value)
                                {
                                    if (user.Status.Value != value)
                                    {
                                        if (!index.Equals(-1))
                                        {
                                            AssignedUsersList[index].Status = true;
                                        }
                                        if (indextm != -1)
                                        {
                                            Teamlist[indextm].Status = true;
                                        }
                                        user.Status = true;
                                    }
                                }
                                else
                                {
                                    if (user.Status.Value != value)
                                    {
                                        if (!index.Equals(-1))
                                        {
                                            AssignedUsersList[index].Status = false;
                                        }
                                        if (indextm != -1)
                                        {
                                            Teamlist[indextm].Status = false;
                                        }
                                        user.Status = false;
                                    }
                                }
                                // Removing the previous record first keeps one ChangedSet entry
                                // per UserId, so the last checkbox state wins.
                                var changeduser = ChangedSet.Where(x => x.UserId.Equals(user.UserId)).FirstOrDefault();
                                if (changeduser != null)
                                {
                                    var ind = ChangedSet.IndexOf(changeduser);
                                    if (ind != -1)
                                    {
                                        ChangedSet.RemoveAt(ind);
                                    }
                                }
                                // Copies the fields the save needs into a separate model, so later
                                // edits to the view item do not alter what is queued.
                                AssignAssessmentUserModel model = new AssignAssessmentUserModel
                                {
                                    UserId = user.UserId,
                                    Status = user.Status,
                                    UserName = user.UserName,
                                    StatusId = user.StatusId,
                                    UserAssessmentId = user.UserAssessmentId,
                                    AssessmentScheduleId = user.AssessmentScheduleId,
                                    UserTypeDescription = user.UserTypeDescription,
                                    StatusDescription = user.StatusDescription
                                };
                                ChangedSet.Add(model);
                            }
                        }
                    }
                    isSelectAllChecked = value;
                    RaisePropertyChanged(nameof(IsSelectAllChecked));
                }
            }
            get
            {
                return isSelectAllChecked;
            }
        }

        private string assignBGcolor = "#FFFFFF";
        public string AssignBGcolor
        {
            get
            {
                return assignBGcolor;
            }
            set
            {
                if (assignBGcolor != value)
                {
                    assignBGcolor = value; RaisePropertyChanged(nameof(AssignBGcolor));
                }
            }
        }

        string searchText = string.Empty;
        /// <summary>
        /// Search box. The user list is filtered only after a load has finished (isUsersRetrived);
        /// before that the setter returns without storing the text. Equal text returns early, so
        /// assigning string.Empty when already empty does nothing.
        /// </summary>
        public string SearchText
        {
            set
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (searchText != value && isUsersRetrived)
                {
                    ShowSecProgressDialog(true);

                    // Case-insensitive substring match on UserName over the full filtered list,
                    // e.g. "an" keeps "Anna" and "Dan".
                    var userList = AssignedUsersList.Where(user => user.UserName.ToLower().Contains(value.ToLower()) == true)
                                       .ToList();
                    AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(userList);
                    // With isSelectAllCalled false, the checkbox below only reports the visible
                    // state: checked when every shown user has Status true, e.g. 3 of 3. With 2 of
                    // 3, or none, it is unchecked.
                    isSelectAllCalled = false;
                    var userCount = AssignedUsers?.Where(Selecteduser =>
                    Selecteduser.Status.Value)?.ToList()?.Count;
                    if (!userCount.Equals(0))
                    {
                        if (userCount.Equals(AssignedUsers?.Count))
                        {
                            IsSelectAllChecked = true;
                        }
                        else
                        {
                            IsSelectAllChecked = false;
                        }
                    }
                    else
                    {
                        IsSelectAllChecked = false;
                    }
                    isSelectAllCalled = true;
                    searchText = value;
                    ShowSecProgressDialog(false);
                    RaisePropertyChanged(nameof(SearchText));
                }
            }

            get
            {
                return searchText;
            }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// Each get returns a new Command. Back first closes an open user popup and its overlay;
        /// only when no popup is open does it pop the page, guarded by isNavigated so it pops once.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (ShowPopup)
                        {
                            ShowPopup = false;
                            ShowGeoFilterPopUp = false;
                            ShowSecProgressDialog(false);
                            SecLayoutRootOpacity = 0;
                            return;
                        }

                        if (!isNavigated)
                        {
                            BackEnabled = false;
                            isNavigated = true;
                            // Pops without animation and as a modal; ViewIsAppearing and
                            // ViewIsDisappearing reset isNavigated for the next visit.
                            await CoreMethods.PopPageModel(false, true);
                            BackEnabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Sends the pending assignment changes. It builds changedset from ChangedSet, keeping only
        /// users whose status differs from the loaded snapshot, then saves in batches of 200 and
        /// reports success or the service message.
        /// </summary>
        public Command AssignCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!AssignEnabled)
                        {
                            return;
                        }

                        // Without a connection nothing is built or sent; only the network-failure
                        // alert is shown.
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            ShowSecProgressDialog(true);
                            // The short delay lets the overlay render before the work starts.
                            await Task.Delay(100);
                            List<AssignAssessmentUserViewModel> changedset = new List<AssignAssessmentUserViewModel>();
                            // In all-users mode every ChangedSet record is checked against
                            // OriginalAllUserslist; a record whose UserId and Status both match a
                            // snapshot entry is unchanged and skipped.
                            if (IsShowAllusers)
                            {
                                foreach (AssignAssessmentUserModel user in ChangedSet)
                                {
                                    var originaluser = OriginalAllUserslist.Where(x => x.UserId.Equals(user.UserId) && x.Status.Equals(user.Status)).FirstOrDefault();
                                    if (originaluser == null)
                                    {
                                        var changeduser = AllUserslist.Where(x => x.UserId.Equals(user.UserId)).FirstOrDefault();
                                        // The pending status is written onto the live list item,
                                        // which is then sent; the snapshot stays untouched for
                                        // later comparisons.
                                        changeduser.Status = user.Status;
                                        changedset.Add(changeduser);
                                    }
                                }
                            }
                            else
                            {
                                // In team mode only records for users present in Teamlist are
                                // considered, so changes made to non-team users are ignored here.
                                foreach (AssignAssessmentUserModel Teamuser in ChangedSet.Where(x => Teamlist.Any(user => user.UserId.Equals(x.UserId))))
                                {
                                    var originaluser = OriginalTeamlist.Where(x => x.UserId.Equals(Teamuser.UserId) && x.Status == Teamuser.Status).FirstOrDefault();
                                    if (originaluser == null)
                                    {
                                        var changeduser = Teamlist.Where(x => x.UserId.Equals(Teamuser.UserId)).FirstOrDefault();
                                        changeduser.Status = Teamuser.Status;
                                        changedset.Add(changeduser);
                                    }
                                }
                            }
                            if (changedset?.Count > 0)
                            {
                                string AssignmentSuccess = string.Empty;
                                // examType picks the success text: "E" for assessment, "V" for
                                // coaching, anything else for enhancement.
                                if (examType.Equals("E"))
                                {
                                    AssignmentSuccess = globalAlert.GetLanguageText("MobileTag_AssessmentAssignedSuccessfully", AppResources.MobileTag_AssessmentAssignedSuccessfully);
                                }
                                else if (examType.Equals("V"))
                                {
                                    AssignmentSuccess = globalAlert.GetLanguageText("MobileTag_CoachingAssignedSuccessfully", AppResources.MobileTag_CoachingAssignedSuccessfully);
                                }
                                else
                                {
                                    AssignmentSuccess = globalAlert.GetLanguageText("MobileTag_EnhancementAssignedSuccessfully", AppResources.MobileTag_EnhancementAssignedSuccessfully);
                                }

                                string resMsg = string.Empty;
                                // Above 200 changes, the save is split into chunks of 200 plus a
                                // final remainder; exactly 200 or fewer go in one call.
                                int IncrementCount = 200;
                                if (changedset.Count > IncrementCount)
                                {
                                    int start = 0;
                                    int SentCount = 0;
                                    // Worked example for 450 changes: chunks 0-199 and 200-399 go
                                    // in the loop, RecordCount reaches 600, and the remainder of
                                    // 450 % 200 = 50 starting at 400 is sent after it.
                                    int remainigItem = changedset.Count % IncrementCount;
                                    bool isSaved = true;
                                    List<AssignAssessmentUserViewModel> updatelist = new List<AssignAssessmentUserViewModel>();
                                    int RecordCount = (SentCount + 1) * IncrementCount;
                                    // Each pass sends the chunk at start; the first non-success
                                    // reply stops the loop and skips the remainder.
                                    while (RecordCount <= changedset.Count)
                                    {
                                        updatelist = changedset.GetRange(start, IncrementCount);
                                        resMsg = await App.ServiceManager.SaveAssessmentAssignUserData(updatelist, examType, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE));
                                        if (!resMsg.Equals(Constants.SUCCESS, StringComparison.OrdinalIgnoreCase))
                                        {
                                            isSaved = false;
                                            break;
                                        }
                                        // When the count is an exact multiple, e.g. 400, the loop
                                        // stops after the chunk ending at 400; RecordCount then
                                        // equals the count and the remainder step below is
                                        // skipped.
                                        if (RecordCount.Equals(changedset?.Count))
                                        {
                                            break;
                                        }
                                        SentCount += 1;
                                        start = SentCount * IncrementCount;
                                        RecordCount = (SentCount + 1) * IncrementCount;
                                    }
                                    // Runs only when earlier chunks succeeded and a partial chunk
                                    // is left; remainigItem is the size of that last chunk.
                                    if (isSaved && RecordCount > changedset.Count)
                                    {
                                        updatelist = changedset.GetRange(start, remainigItem);
                                        resMsg = await App.ServiceManager.SaveAssessmentAssignUserData(updatelist, examType, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE));
                                        if (!resMsg.Equals(Constants.SUCCESS, StringComparison.OrdinalIgnoreCase))
                                        {
                                            isSaved = false;
                                        }
                                    }
                                    // The batched path shows success without checking whether any
                                    // user ended with Status true and without copying into
                                    // StatusUserslist, unlike the single-call path below.
                                    if (isSaved)
                                    {
                                        ShowSecProgressDialog(false);
                                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, AssignmentSuccess, StaticLanguageTags.Ok);
                                        SecLayoutRootOpacity = 0;
                                        ShowPopup = false;
                                    }
                                    else
                                    {
                                        ShowSecProgressDialog(false);
                                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, resMsg, StaticLanguageTags.Ok);
                                    }
                                }
                                else
                                {
                                    // One call sends all changes when there are 200 or fewer.
                                    resMsg = await App.ServiceManager.SaveAssessmentAssignUserData(changedset, examType, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE));
                                    if (resMsg.Equals(Constants.SUCCESS, StringComparison.OrdinalIgnoreCase))
                                    {
                                        ShowSecProgressDialog(false);
                                        // Success with no user set to true shows the no-items
                                        // alert and returns with the popup still open; otherwise
                                        // the changed users are cloned into StatusUserslist before
                                        // the success alert.
                                        if (changedset.Where(x => x.Status == true).ToList().Count > 0)
                                        {
                                            StatusUserslist = ObjectCopier.Clone(changedset);
                                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, AssignmentSuccess, StaticLanguageTags.Ok);
                                        }
                                        else
                                        {
                                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, No_items_selected_alert, StaticLanguageTags.Ok);
                                            return;
                                        }
                                        SecLayoutRootOpacity = 0;
                                        ShowPopup = false;
                                    }
                                    else
                                    {
                                        ShowSecProgressDialog(false);
                                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, resMsg, StaticLanguageTags.Ok);
                                    }
                                }
                            }
                            else
                            {
                                // Reached when every ChangedSet record matched its snapshot, e.g.
                                // a user ticked and unticked again.
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_NoChangesfound, StaticLanguageTags.Ok);
                            }
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowSecProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AssignCommand");
                    }
                    ShowSecProgressDialog(false);
                });
            }
        }

        /// <summary>
        /// Opens the question popup for the users who end up with Status true. The same change diff
        /// as AssignCommand writes pending statuses onto the live list. SelectedUsersList is then
        /// built from that whole list, and the popup opens only if at least one changed user has
        /// Status true.
        /// </summary>
        public Command AddQuestionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            SelectedUsersList = new List<AssignAssessmentUserGet_Result>();
                            List<AssignAssessmentUserViewModel> changedset = new List<AssignAssessmentUserViewModel>();

                            if (IsShowAllusers)
                            {

                                foreach (AssignAssessmentUserModel user in ChangedSet)
                                {
                                    var originaluser = OriginalAllUserslist.Where(x => x.UserId.Equals(user.UserId) && x.Status.Equals(user.Status)).FirstOrDefault();

                                    if (originaluser == null)
                                    {
                                        var changeduser = AllUserslist.Where(x => x.UserId.Equals(user.UserId)).FirstOrDefault();
                                        changeduser.Status = user.Status;
                                        changedset.Add(changeduser);
                                    }
                                }
                            }
                            else
                            {
                                foreach (AssignAssessmentUserModel Teamuser in ChangedSet.Where(x => Teamlist.Any(user => user.UserId.Equals(x.UserId))))
                                {
                                    var originaluser = OriginalTeamlist.Where(x => x.UserId.Equals(Teamuser.UserId) && x.Status == Teamuser.Status).FirstOrDefault();
                                    if (originaluser == null)
                                    {
                                        var changeduser = Teamlist.Where(x => x.UserId.Equals(Teamuser.UserId)).FirstOrDefault();
                                        changeduser.Status = Teamuser.Status;
                                        changedset.Add(changeduser);
                                    }
                                }
                            }
                            // SelectedUsersList takes every user of the active list, not just the
                            // changed ones, and is narrowed to Status true below.
                            foreach (AssignAssessmentUserViewModel user in IsShowAllusers ? AllUserslist : Teamlist)
                            {
                                SelectedUsersList.Add(new AssignAssessmentUserGet_Result
                                {
                                    UserId = user.UserId,
                                    Status = user.Status,
                                    UserName = user.UserName,
                                    UserAssessmentId = user.UserAssessmentId,
                                    UserTypeDescription = user.UserTypeDescription,
                                    StatusId = user.StatusId,
                                    AssessmentScheduleId = user.AssessmentScheduleId,
                                    AssessmentScheduleExamId = user.AssessmentScheduleExamId,
                                });
                            }

                            if (SelectedUsersList?.Count > 0)
                            {
                                // Requires at least one newly set user; unchanged or only-unticked
                                // selections show the select-users alert instead.
                                if (changedset.Where(x => x.Status == true).ToList().Count > 0)
                                {
                                    StatusUserslist = ObjectCopier.Clone(changedset);
                                    ShowThirdProgressDialog(true);
                                    await Task.Delay(10);
                                    AddQuestionsPopup = true;
                                    // Sets the backing field directly, so no change notification
                                    // for ThirdLayoutRootOpacity is raised here.
                                    thirdLayoutRootOpacity = 1;
                                    // Narrows the popup's users to those with Status true before
                                    // levels and questions load, because LoadQuestionsList sends
                                    // this list to the service.
                                    SelectedUsersList = SelectedUsersList.Where(x => x.Status == true).Distinct().ToList();
                                    await LoadAssessmentLevels();
                                    await LoadQuestionsList();
                                    ShowThirdProgressDialog(false);
                                }
                                else
                                {
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_SelectUsers, StaticLanguageTags.Ok);
                                }
                            }
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowThirdProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AddQuestionsCommand");
                    }
                    // Hiding the third overlay also sets ShowPopup to true through
                    // ShowThirdProgressDialog, which brings the user popup back behind the
                    // question popup.
                    ShowThirdProgressDialog(false);
                });
            }
        }

        public Command OnLoadMoreCommand
        {
            get
            {
                return new Command(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                    });
                });
            }
        }

        /// <summary>
        /// Validates and adds or updates the question typed in the popup. isNavigated guards
        /// against repeated taps while the checks run, and it is cleared afterwards on both paths.
        /// </summary>
        public Command SaveQuestionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            ShowThirdProgressDialog(true);
                            await Task.Delay(100);
                            isNavigated = true;
                            string Message = string.Empty;
                            // Both checks can fail at once, giving a two-line message: the section
                            // prompt, a newline, then the question prompt.
                            if (SectionSelectedIndex == -1)
                            {
                                Message = Tag_PleaseSelectSection + "\n";
                            }
                            if (string.IsNullOrEmpty(QuestionText))
                            {
                                Message += Tag_PleaseEnterQuestion;
                            }
                            if (string.IsNullOrEmpty(Message))
                            {
                                // AddQuestionsToList decides between editing the selected row and
                                // adding a new one, based on isEditClicked and questionIndex.
                                await AddQuestionsToList(QuestionText);
                                IsQuestionEnabled = true;
                                isNavigated = false;
                            }
                            else
                            {
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Message, StaticLanguageTags.Ok);
                            }
                            isNavigated = false;
                            ShowThirdProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowThirdProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AssignQuestionsCommand");
                    }
                    ShowThirdProgressDialog(false);
                });
            }
        }

        /// <summary>
        /// Resets the question form. Setting LevelSelectedIndex to 0 reloads sections only when the
        /// index actually changes, because the setter ignores equal values.
        /// </summary>
        public Command ClearQuestionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    isEditClicked = false;
                    LevelSelectedIndex = 0;
                    SectionSelectedIndex = 0;
                    QuestionText = string.Empty;
                    IsSectionEnabled = true;
                    IsQuestionEnabled = true;
                    IsLevelEnabled = true;
                });
            }
        }
        /// <summary>
        /// Loads the selected question into the form. Level and section indices are found by id,
        /// and IndexOf returns -1 when no match exists. The section and question inputs are locked
        /// and the row's position is kept for AddQuestionsToList.
        /// </summary>
        public Command EditQuestionCommand
        {
            get
            {
                return new Command(async () =>
                {
                    isEditClicked = true;
                    if (selectedQuestion.IsNotNull())
                    {
                        LevelSelectedIndex = levelList.IndexOf(levelList.Where(x => x.LevelId == selectedQuestion.LevelId).FirstOrDefault());
                        SectionSelectedIndex = sectionList.IndexOf(sectionList.Where(x => x.SectionId == selectedQuestion.SectionId).FirstOrDefault());
                        IsSectionEnabled = false;
                        IsQuestionEnabled = false;
                        QuestionText = selectedQuestion.QuestionText.IsStringEmpty();
                        questionIndex = QuestionsBind.IndexOf(selectedQuestion);
                    }
                });
            }
        }

        /// <summary>
        /// Removes the selected question from the bound list and clears the text box; it does
        /// nothing when no question is selected.
        /// </summary>
        public Command DeleteQuestionCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (selectedQuestion.IsNotNull())
                    {
                        isEditClicked = false;
                        selectedQuestion.Flag = 4;
                        var index = QuestionsBind.IndexOf(selectedQuestion);
                        // IndexOf returns -1 when selectedQuestion is not in QuestionsBind, and
                        // RemoveAt(-1) then throws; this command has no catch block.
                        QuestionsBind.RemoveAt(index);
                        if (selectedQuestion.Flag.Equals(1))
                        {
                            int ind = lstQuestion.IndexOf(lstQuestion.Where(x => x.RowNum == selectedQuestion.RowNum).FirstOrDefault());
                            lstQuestion[ind].Flag = 4;
                        }
                        QuestionText = string.Empty;
                    }
                });
            }
        }

        /// <summary>
        /// Closes the question popup and clears its text; the opacity backing field is reset
        /// directly, without a change notification.
        /// </summary>
        public Command CloseQuestionPopUpCommand
        {
            get
            {
                return new Command(async () =>
                {
                    QuestionText = string.Empty;
                    if (AddQuestionsPopup)
                    {
                        AddQuestionsPopup = false;
                        thirdLayoutRootOpacity = 0;
                    }
                    else
                    {
                        AddQuestionsPopup = false;
                    }
                });
            }
        }
        /// <summary>
        /// Saves the question list for all selected users in one service call. isAssignNavigated
        /// stops overlapping sends, and the list is reloaded from the server afterwards whatever
        /// the reply, so flags reflect the stored state.
        /// </summary>
        public Command AssignQuestionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            ShowThirdProgressDialog(true);
                            await Task.Delay(100);
                            if (!isAssignNavigated)
                            {
                                isAssignNavigated = true;
                                string resMsg = await App.ServiceManager.SaveAssessmentQuestionData(Convert.ToInt32(assessmentId), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), SelectedUsersList, lstQuestion, examId);
                                if (resMsg.IsEquals(Constants.SUCCESS))
                                {
                                    isAssignNavigated = false;
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_QuestionUpdated, StaticLanguageTags.Ok);
                                    // On success the popup closes through
                                    // CloseQuestionPopUpCommand before the reload below
                                    // repopulates the questions.
                                    CloseQuestionPopUpCommand.Execute("");
                                }
                                else
                                {
                                    isAssignNavigated = false;
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, resMsg, StaticLanguageTags.Ok);
                                }
                                // LoadQuestionsList also clears isAssignNavigated, so the flag is
                                // reset even if its own call fails.
                                await LoadQuestionsList();
                                isAssignNavigated = false;
                                ShowThirdProgressDialog(false);
                            }
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowThirdProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AssignQuestionsCommand");
                    }
                    ShowThirdProgressDialog(false);
                });
            }
        }

        /// <summary>
        /// Drops rows with Flag 2, the rows AddQuestionsToList adds locally, from the bound list,
        /// then closes the popup. A copy of the list is walked so removal does not disturb the
        /// loop.
        /// </summary>
        public Command CancelQuestionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    foreach (AssignAssessmentQuestionDetail_Result obj in QuestionsBind.ToList())
                    {
                        if (obj.Flag == 2)
                        {
                            QuestionsBind.Remove(obj);
                        }
                    }
                    QuestionText = string.Empty;
                    CloseQuestionPopUpCommand.Execute("");
                });
            }
        }

        /// <summary>
        /// Reloads geo filters and users for the last schedule. On the performance exam type both
        /// user filters start off; otherwise both start on. SearchCommand then fetches again and
        /// applies the filters.
        /// </summary>
        public Command RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            ShowSecProgressDialog(true);
                            await Task.Delay(100);
                            // The setters flip the change flags, so the flags are then set
                            // explicitly: true when both filters were turned off, so SearchCommand
                            // rebuilds the list from the team fallback, and false when both are
                            // on.
                            if (examType.IsEquals("P"))
                            {
                                IsShowSupervisors = false;
                                IsShowNormalUser = false;
                                isShowNormalUserChanged = true;
                                isShowSupervisorChanged = true;
                            }
                            else
                            {
                                IsShowSupervisors = true;
                                IsShowNormalUser = true;
                                isShowNormalUserChanged = false;
                                isShowSupervisorChanged = false;
                            }
                            // The geo lists must be refreshed first, because GetAssessmentUsers
                            // builds its division, zone, territory and area filters from them.
                            await GetGeoHierarchyData(refreshScheduleId);
                            await GetAssessmentUsers(refreshType, refreshScheduleId, refreshStatusId);
                            SearchCommand.Execute("");
                        }
                        else
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowSecProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "RefreshCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Applying the geo popup reruns SearchCommand, which refetches users with the current geo
        /// selections.
        /// </summary>
        public Command GeoHierarchySearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        SearchCommand.Execute("");
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GeoHierarchySearchCommand");
                    }
                });
            }
        }


        /// <summary>
        /// Refetches users, then reapplies any supervisor or normal-user toggle flagged since the
        /// last search. It also sets the add-question buttons for the active tab and closes the geo
        /// popup.
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowSecProgressDialog(true);
                        await Task.Delay(100);
                        await GetAssessmentUsers(refreshType, refreshScheduleId, refreshStatusId);

                        // When both toggles changed, the visible lists are emptied so the filter
                        // methods rebuild them from scratch rather than from the previous
                        // selection.
                        if (isShowNormalUserChanged && isShowSupervisorChanged)
                        {
                            AssignedUsersList = new List<AssignAssessmentUserViewModel>();
                            AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>();
                        }

                        // Normal users are applied before supervisors; each method starts from
                        // AssignedUsersList only when the other category is shown, so the order
                        // decides what carries over.
                        if (isShowNormalUserChanged || isShowSupervisorChanged)
                        {
                            isTeamUserUserChanged = false;

                            if (isShowNormalUserChanged)
                            {
                                await SetNormalUsers(IsShowNormalUser);
                                isShowNormalUserChanged = false;
                            }
                            if (isShowSupervisorChanged)
                            {
                                await SetSupervisors(IsShowSupervisors);
                                isShowSupervisorChanged = false;
                            }
                            // isSelectAllCalled is restored here because the filter methods leave
                            // it false after recomputing the checkbox.
                            isSelectAllCalled = true;
                        }
                        // On the performance tab every row shows its add-question button, and the
                        // page-level button shows unless assessmentStatusId is 2.
                        if (selectedTab.IsEquals("P"))
                        {
                            AssignedUsers.ToList().ForEach(x => x.AddQuestionBtnVisible = true);
                            AddQuestionBtnVisible = assessmentStatusId.Equals(2) ? false : true;
                        }
                        else
                        {
                            AssignedUsers.ToList().ForEach(x => x.AddQuestionBtnVisible = false);
                            AddQuestionBtnVisible = false;
                        }
                        ShowGeoFilterPopUp = false;
                    }
                    catch (Exception ex)
                    {
                        isSelectAllCalled = true;
                        ShowSecProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SearchCommand");
                    }
                    ShowSecProgressDialog(false);
                });
            }
        }
        /// <summary>
        /// Only opens the geo popup; filters are applied by GeoHierarchySearchCommand.
        /// </summary>
        public Command GeoFilterCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowGeoFilterPopUp = true;
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GeoFilterCommand");
                    }
                });
            }
        }
        #endregion Commands

        #region Data Methods

        /// <summary>
        /// Clears the navigation and edit guards each time the page shows, so buttons left locked
        /// by an earlier visit work again.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                isNavigated = false;
                isAssignNavigated = false;
                isEditClicked = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                isNavigated = false;
                isAssignNavigated = false;
                isEditClicked = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisappearing");
            }
        }

        /// <summary>
        /// Reads the user and market ids, asks the service for the special privilege, and starts
        /// the tab setup. GetuserPrivilegeDetails is async void and not awaited, so it runs
        /// alongside the privilege check below.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                BackEnabled = true;
                userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                marketID = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                // The returned string decides whether the page works on the team list or on all
                // users (see showAllUsers).
                showAllUsers = await App.ServiceManager.ToGetSpecialPrivilege(userId);
                GetuserPrivilegeDetails();

                if (showAllUsers.Equals(Constants.N, StringComparison.OrdinalIgnoreCase))
                {
                    IsShowAllusers = false;
                }
                else
                {
                    IsShowAllusers = true;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Reads the user's feature roles and shows one tab per code found: MOBASSESSMENT,
        /// MOBCOACH, MOBASSPERFENHANCE. It then lays the visible tabs out from column 0, highlights
        /// the first and loads its schedule grid. No roles, or none of these codes, hides
        /// everything.
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                var userFeatureRoles = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketID);
                if (userFeatureRoles.Count > 0)
                {
                    ShowRecord = true;
                    // Each lookup takes the first role whose Code equals the constant; a missing
                    // code yields null and hides that tab.
                    string listCodeable = userFeatureRoles.Where(x => x.Code == Constants.MOBASSESSMENT).Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(listCodeable) && listCodeable.Equals(Constants.MOBASSESSMENT))
                    {
                        AssessmentVisible = true;
                    }
                    else
                    {
                        AssessmentVisible = false;
                    }
                    string addCodeable = userFeatureRoles.Where(x => x.Code == Constants.MOBCOACH).Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(addCodeable) && addCodeable.Equals(Constants.MOBCOACH))
                    {
                        CoachingVisible = true;
                    }
                    else
                    {
                        CoachingVisible = false;
                    }
                    string performanceCodeable = userFeatureRoles.Where(x => x.Code == Constants.MOBASSPERFENHANCE).Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(performanceCodeable) && performanceCodeable.Equals(Constants.MOBASSPERFENHANCE))
                    {
                        PerformanceVisible = true;
                    }
                    else
                    {
                        PerformanceVisible = false;
                    }
                    // The cast assumes the page bound to this model is an AssignAssignmentPage;
                    // the colour methods it calls are defined on that page.
                    AssignAssignmentPage assignmentPage = (AssignAssignmentPage)CurrentPage;
                    // Layouts by visible tabs: assessment with or without coaching uses columns
                    // 0,1,2; assessment with performance puts performance at 1 and coaching at 2;
                    // coaching with performance puts coaching at 0, performance 1, assessment 2.
                    // Singles start at 0, and the first visible tab's grid loads as "E", "V" or
                    // "P".
                    if (AssessmentVisible && CoachingVisible && PerformanceVisible)
                    {
                        AssessmentColumn = 0;
                        CoachingColumn = 1;
                        PerformanceColumn = 2;
                        assignmentPage.AssessmentColor();
                        selectedTab = "E";
                        LoadAssessmentAsync("E");
                    }
                    else if (AssessmentVisible && CoachingVisible)
                    {
                        AssessmentColumn = 0;
                        CoachingColumn = 1;
                        PerformanceColumn = 2;
                        assignmentPage.AssessmentColor();
                        selectedTab = "E";
                        LoadAssessmentAsync("E");
                    }
                    else if (AssessmentVisible && PerformanceVisible)
                    {
                        AssessmentColumn = 0;
                        CoachingColumn = 2;
                        PerformanceColumn = 1;
                        assignmentPage.AssessmentColor();
                        selectedTab = "E";
                        LoadAssessmentAsync("E");
                    }
                    else if (CoachingVisible && PerformanceVisible)
                    {
                        AssessmentColumn = 2;
                        CoachingColumn = 0;
                        PerformanceColumn = 1;
                        assignmentPage.CoachingColor();
                        selectedTab = "C";
                        LoadAssessmentAsync("V");
                    }
                    else if (AssessmentVisible)
                    {
                        AssessmentColumn = 0;
                        CoachingColumn = 1;
                        PerformanceColumn = 2;
                        assignmentPage.AssessmentColor();
                        selectedTab = "E";
                        LoadAssessmentAsync("E");
                    }
                    else if (CoachingVisible)
                    {
                        AssessmentColumn = 2;
                        CoachingColumn = 0;
                        PerformanceColumn = 1;
                        assignmentPage.CoachingColor();
                        selectedTab = "C";
                        LoadAssessmentAsync("V");
                    }
                    else if (PerformanceVisible)
                    {
                        AssessmentColumn = 2;
                        CoachingColumn = 1;
                        PerformanceColumn = 0;
                        assignmentPage.PerformanceColor();
                        selectedTab = "P";
                        LoadAssessmentAsync("P");
                    }
                    else
                    {
                        // Roles exist but none of the three codes matched, so the page shows no
                        // tabs or records.
                        ShowRecord = false;
                        AssessmentVisible = false;
                        CoachingVisible = false;
                        PerformanceVisible = false;
                    }
                }
                else
                {
                    ShowRecord = false;
                    AssessmentVisible = false;
                    CoachingVisible = false;
                    PerformanceVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }

        /// <summary>
        /// Switches the grid to the given exam type and loads its schedules. examType is stored
        /// first so later assign and user-load calls use the same type, and the grid is cleared
        /// before the fetch so an empty result leaves it empty.
        /// </summary>
        public async void LoadAssessmentAsync(string type)
        {
            try
            {
                examType = type;
                ShowProgressDialog(true);
                await Task.Delay(40);
                AssignmentsBind = new ObservableCollection<AssignAssessmentViewModel>();
                var allAssessment = await App.ServiceManager.ScheduleAssessmentGridData(type, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                if (allAssessment?.Count > 0)
                {
                    AssignmentsBind = new ObservableCollection<AssignAssessmentViewModel>(allAssessment);
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadAssessmantSync");
            }
        }

        /// <summary>
        /// Fetches the geo tree for a schedule and sorts each selected id into the division, zone,
        /// territory or area list by the letter it contains. The id tests run in that order, so an
        /// id containing both "D" and "Z" lands only in DivisionList.
        /// </summary>
        public async Task GetGeoHierarchyData(int scheduleId)
        {
            DivisionList.Clear();
            ZoneList.Clear();
            TerritoryList.Clear();
            AreaList.Clear();
            GeoHierarchylist = await App.ServiceManager.GeoHierarchyListData(scheduleId, Constants.EDITASSESSMENT, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
            if (GeoHierarchylist?.Count != 0)
            {
                for (int i = 0; i < GeoHierarchylist.Count; i++)
                {
                    if (GeoHierarchylist[i].Selected)
                    {
                        if (GeoHierarchylist[i].Id.Contains("D"))
                        {
                            // Remove-then-Add keeps one copy of an id that appears twice in the
                            // result.
                            DivisionList.Remove(GeoHierarchylist[i].Id);
                            DivisionList.Add(GeoHierarchylist[i].Id);
                        }
                        else if (GeoHierarchylist[i].Id.Contains("Z"))
                        {
                            ZoneList.Remove(GeoHierarchylist[i].Id);
                            ZoneList.Add(GeoHierarchylist[i].Id);
                        }
                        else if (GeoHierarchylist[i].Id.Contains("T"))
                        {
                            TerritoryList.Remove(GeoHierarchylist[i].Id);
                            TerritoryList.Add(GeoHierarchylist[i].Id);
                        }
                        else if (GeoHierarchylist[i].Id.Contains("A"))
                        {
                            AreaList.Remove(GeoHierarchylist[i].Id);
                            AreaList.Add(GeoHierarchylist[i].Id);
                        }
                    }
                }
                // Rebinding happens only when the result is non-empty; an empty result leaves the
                // previous tree shown.
                GeoHierarchyBind = new ObservableCollection<UserGeoViewModel>(GeoHierarchylist);
            }
        }
        /// <summary>
        /// Loads every team and all-user record for a schedule and picks the active list. It locks
        /// checkboxes according to the status, fills the visible lists, sets select-all and clones
        /// snapshots for later change detection. The arguments are kept so Refresh and Search can
        /// repeat the load.
        /// </summary>
        public async Task GetAssessmentUsers(string type, int scheduleId, int statusId)
        {
            try
            {
                refreshType = type;
                refreshScheduleId = scheduleId;
                refreshStatusId = statusId;
                // Runs before ChangedSet is cleared below, so any records the select-all setter
                // adds here are discarded by that reset.
                IsSelectAllChecked = false;
                isPageSelectAllCalled = false;
                isUsersRetrived = false;
                // Assignment is enabled only for status 1 or 2; OrganizeUserList may narrow this
                // further for status 2.
                AssignEnabled = (statusId.Equals(1) || statusId.Equals(2)) ? true : false;
                this.scheduleId = scheduleId;
                ShowProgressDialog(true);
                await Task.Delay(40);
                ShowPopup = true;
                SecLayoutRootOpacity = 1;
                ChangedSet = new List<AssignAssessmentUserModel>();
                AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>();
                List<AssignAssessmentUserViewModel> UserList = new List<AssignAssessmentUserViewModel>();
                Teamlist = new List<AssignAssessmentUserViewModel>();
                AllUserslist = new List<AssignAssessmentUserViewModel>();
                OriginalTeamlist = new List<AssignAssessmentUserViewModel>();
                OriginalAllUserslist = new List<AssignAssessmentUserViewModel>();
                // Ids are joined and their letter stripped, e.g. ["D12","D7"] gives "D12,D7" and
                // then "12,7"; an empty list gives an empty string.
                var division = string.Join(",", DivisionList.ToArray()).Replace("D", string.Empty);
                var zone = string.Join(",", ZoneList.ToArray()).Replace("Z", string.Empty);
                var territory = string.Join(",", TerritoryList.ToArray()).Replace("T", string.Empty);
                var area = string.Join(",", AreaList.ToArray()).Replace("A", string.Empty);
                int pageNo = 0;
                List<AssignAssessmentUserViewModel> AssessmentUserDetails = new List<AssignAssessmentUserViewModel>();

                // Pages of 1000 are requested from page 0 until a page returns a different count,
                // e.g. 1000 then 340 rows gives two calls and 1340 team users. Both exam-type
                // branches send the same arguments.
                while (true)
                {
                    AssessmentUserDetails = new List<AssignAssessmentUserViewModel>();
                    if (examType.Equals("P"))
                    {
                        AssessmentUserDetails = await App.ServiceManager.AssessmentAssignUserGridData(type, scheduleId, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID),
                            DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), Constants.N, pageNo, division, zone, territory, area, examId);
                    }
                    else
                    {
                        AssessmentUserDetails = await App.ServiceManager.AssessmentAssignUserGridData(type, scheduleId, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID),
                            DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), Constants.N, pageNo, division, zone, territory, area, examId);
                    }
                    Teamlist.AddRange(AssessmentUserDetails.ToList());
                    if (AssessmentUserDetails?.Count != 1000)
                    {
                        break;
                    }
                    pageNo = pageNo + 1;
                }
                pageNo = 0;
                List<AssignAssessmentUserViewModel> AssessmentAllUserDetails;
                // Same paging for the all-users list, requested with list type "A".
                while (true)
                {
                    AssessmentAllUserDetails =
                        await App.ServiceManager.AssessmentAssignUserGridData(type, scheduleId, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID),
                            DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "A", pageNo, division, zone, territory, area, examId);
                    AllUserslist.AddRange(AssessmentAllUserDetails.ToList());
                    if (AssessmentAllUserDetails?.Count != 1000)
                    {
                        break;
                    }
                    pageNo = pageNo + 1;
                }
                isUsersRetrived = true;

                // With status 2 the assign button hides only when every user in AllUserslist
                // already has Status true; any unassigned user, or none assigned, keeps it
                // visible.
                if (statusId.Equals(2))
                {
                    var assignedUser = AllUserslist.Where(x => x.Status.Value).ToList()?.Count;
                    if (!assignedUser.Equals(0))
                    {
                        if (assignedUser.Equals(AllUserslist?.Count))
                        {
                            AssignBtnVisible = false;
                        }
                        else
                        {
                            AssignBtnVisible = true;
                        }
                    }
                    else
                    {
                        AssignBtnVisible = true;
                    }
                }
                else
                {
                    AssignBtnVisible = true;
                }

                // In team mode UserList is the Teamlist instance itself, so OrganizeUserList below
                // changes Teamlist's items. In all-users mode Teamlist is organised separately so
                // its lock states match.
                if (showAllUsers.Equals(Constants.N, StringComparison.OrdinalIgnoreCase))
                {
                    UserList = Teamlist;
                }
                else
                {
                    UserList = AllUserslist;
                    Teamlist = OrganizeUserList(Teamlist, statusId);
                }
                StatusUserslist = UserList;
                if (UserList?.Count > 0)
                {
                    AssignEnabled = (statusId.Equals(1) || statusId.Equals(2)) ? true : false;

                    // Locks rows according to status before the list becomes AssignedUsersList
                    // and, through the sorting setter, AssignedUsers.
                    UserList = OrganizeUserList(UserList, statusId);
                    AssignedUsersList = UserList;
                    if (selectedTab.IsEquals("P"))
                    {
                        UserList.ForEach(x => x.AddQuestionBtnVisible = true);
                        AddQuestionBtnVisible = statusId.Equals(2) ? false : true;
                    }
                    else
                    {
                        UserList.ForEach(x => x.AddQuestionBtnVisible = false);
                        AddQuestionBtnVisible = false;
                    }
                    AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>();
                    AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(UserList);

                }
                // Checks select-all only when every visible user has Status true; otherwise it
                // stays false from the reset at the start.
                var userCount = AssignedUsers?.Where(Selecteduser =>
                    Selecteduser.Status.Value)?.ToList()?.Count;
                if (!userCount.Equals(0))
                {
                    if (userCount.Equals(AssignedUsers?.Count))
                    {
                        IsSelectAllChecked = true;
                    }
                }

                // Deep copies taken after all setup, so the later diff in AssignCommand sees the
                // statuses as loaded.
                OriginalAllUserslist = ObjectCopier.Clone(AllUserslist);
                OriginalTeamlist = ObjectCopier.Clone(Teamlist);
                isUsersRetrived = true;
                isPageSelectAllCalled = true;
                // Because SearchText ignores equal values, this clears the filter text only when
                // some search was active, and then re-filters to the full list.
                SearchText = string.Empty;
                ShowProgressDialog(false);
                ShowSecProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowSecProgressDialog(false);
                ShowProgressDialog(false);
                isUsersRetrived = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetAssessmentUsers");
            }
        }

        /// <summary>
        /// Loads the levels for the current assessment, selects the first one, which triggers the
        /// section load through LevelSelectedIndex, and locks the level picker.
        /// </summary>
        public async Task LoadAssessmentLevels()
        {
            try
            {
                levelList = await App.ServiceManager.GetLevelMobileList(assessmentId.IsStringEmpty());
                if (levelList.Count > 0)
                {
                    LevelsBind = levelList.Select(x => x.LevelDescription).ToList();
                    LevelSelectedIndex = 0;
                    IsLevelEnabled = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadAssessmentLevels");
            }
        }

        /// <summary>
        /// Fetches the questions stored for the assessment and selected users. Rows with Flag 1 get
        /// edit and delete buttons, and delete is disabled for status 2. QuestionsBind and
        /// lstQuestion both restart empty, so a failed fetch leaves both empty.
        /// </summary>
        public async Task LoadQuestionsList()
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(40);
                QuestionsBind = new ObservableCollection<AssignAssessmentQuestionDetail_Result>();
                lstQuestion = new List<AssignAssessmentQuestionDetail_Result>();
                List<AssignAssessmentQuestionDetail_Result> AssignedQuestions = await App.ServiceManager.AssignAssessmentQuestionGridData(assessmentId, assessmentExamId, SelectedUsersList);

                // assessmentStatusId 2 makes the question list read-only for saving and assigning.
                IsSaveEnabled = assessmentStatusId != 2;
                IsAssignQuestionsEnabled = assessmentStatusId != 2;
                if (AssignedQuestions?.Count > 0)
                {
                    AssignedQuestions.Where(x => x.Flag == 1).ToList().ForEach(x => x.IsEditVisible = true);
                    AssignedQuestions.Where(x => x.Flag == 1).ToList().ForEach(x => x.IsDeleteVisible = true);
                    if (assessmentStatusId == 2)
                    {
                        AssignedQuestions.ForEach(x => x.IsDeleteEnabled = false);
                    }
                    else
                    {
                        AssignedQuestions.ForEach(x => x.IsDeleteEnabled = true);
                    }
                    QuestionsBind = new ObservableCollection<AssignAssessmentQuestionDetail_Result>(AssignedQuestions);
                    // ToList copies the list, not its items, so both collections reference the
                    // same question objects.
                    lstQuestion = QuestionsBind.ToList();
                }
                isAssignNavigated = false;
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                isAssignNavigated = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadQuestionsList");
            }
        }

        /// <summary>
        /// Loads sections for the level at the given picker index and selects the first. It is
        /// async void and started from the LevelSelectedIndex setter, so the section list may
        /// arrive after the setter returns. An index outside levelList is caught and reported.
        /// </summary>
        public async void LoadAssessmentSections(int index)
        {
            try
            {
                int levelId = levelList[index].LevelId;
                sectionList = await App.ServiceManager.GetSectionMobileList(0, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), levelId);
                if (sectionList.Count > 0)
                {
                    SectionBind = sectionList.Select(x => x.SectionDescription).ToList();
                    SectionSelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadAssessmentSections");
            }
        }

        /// <summary>
        /// Adds or removes supervisor and trainer users from the visible list. It starts from
        /// AssignedUsersList when normal users are shown, otherwise from an empty list, and then
        /// recomputes select-all without touching statuses.
        /// </summary>
        public async Task SetSupervisors(bool isValue)
        {
            try
            {
                isReplicateChanges = true;
                isPageSelectAllCalled = false;
                isSelectAllCalled = false;
                ShowProgressDialog(true);
                await Task.Delay(10);
                List<AssignAssessmentUserViewModel> ToSetSupervisorsList = new List<AssignAssessmentUserViewModel>();

                if (IsShowNormalUser)
                {
                    ToSetSupervisorsList = AssignedUsersList.ToList();
                }
                // Supervisors and trainers are taken from AllUserslist here even in team mode;
                // users already in the list are skipped.
                if (isValue)
                {
                    foreach (AssignAssessmentUserViewModel user in AllUserslist)
                    {
                        if (user.UserTypeDescription.Equals(Constants.SUPERVISOR) || user.UserTypeDescription.Equals(Constants.TRAINER))
                        {
                            if (!ToSetSupervisorsList.Contains(user))
                            {
                                ToSetSupervisorsList.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    // The loop walks a copy so removing from ToSetSupervisorsList inside it is
                    // allowed.
                    foreach (AssignAssessmentUserViewModel user in ToSetSupervisorsList.ToList())
                    {
                        if (user.UserTypeDescription.Equals(Constants.SUPERVISOR) || user.UserTypeDescription.Equals(Constants.TRAINER))
                        {
                            ToSetSupervisorsList.Remove(user);
                        }
                    }
                }
                // With both categories off, the first call falls back to the full Teamlist; a
                // later call in the same state leaves the visible list as it was.
                if (!IsShowNormalUser && !isValue)
                {
                    if (!isTeamUserUserChanged)
                    {
                        isTeamUserUserChanged = true;
                        ToSetSupervisorsList = Teamlist;
                    }
                    else
                    {
                        isReplicateChanges = false;
                    }
                }
                if (isReplicateChanges)
                {
                    // With search text present, AssignedUsersList gets the unfiltered set and
                    // AssignedUsers only the matching names, so clearing the search later restores
                    // the full set.
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        AssignedUsersList = ToSetSupervisorsList;
                        AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(ToSetSupervisorsList);
                    }
                    else
                    {
                        AssignedUsersList = ToSetSupervisorsList.ToList();
                        var userList = ToSetSupervisorsList.Where(user => user.UserName.ToLower().Contains(searchText.ToLower()) == true)
                                           .ToList();
                        AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(userList);
                    }
                }
                // isSelectAllCalled is false at this point, so setting the checkbox reports the
                // state without changing any user.
                var SelectedUsersCount = AssignedUsers?.Where(Selecteduser =>
                Selecteduser.Status.Value)?.ToList()?.Count;
                if (!SelectedUsersCount.Equals(0))
                {
                    if (SelectedUsersCount.Equals(AssignedUsers?.Count))
                    {
                        IsSelectAllChecked = true;
                    }
                    else
                    {
                        IsSelectAllChecked = false;
                    }
                }
                else
                {
                    IsSelectAllChecked = false;
                }
                ShowProgressDialog(false);
                isPageSelectAllCalled = true;
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SetSupervisors");
            }
        }

        /// <summary>
        /// Mirror of SetSupervisors for users whose type is Constants.NORMAL, starting from
        /// AssignedUsersList only when supervisors are shown.
        /// </summary>
        public async Task SetNormalUsers(bool isValue)
        {
            try
            {
                isReplicateChanges = true;
                isSelectAllCalled = false;
                isPageSelectAllCalled = false;
                ShowProgressDialog(true);
                await Task.Delay(10);
                List<AssignAssessmentUserViewModel> ToSetNormalUsersList = new List<AssignAssessmentUserViewModel>();
                if (IsShowSupervisors)
                {
                    ToSetNormalUsersList = AssignedUsersList.ToList();
                }
                if (isValue)
                {
                    foreach (AssignAssessmentUserViewModel user in AllUserslist)
                    {
                        if (user.UserTypeDescription.Equals(Constants.NORMAL))
                        {
                            if (!ToSetNormalUsersList.Contains(user))
                            {
                                ToSetNormalUsersList.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    foreach (AssignAssessmentUserViewModel user in ToSetNormalUsersList.ToList())
                    {
                        if (user.UserTypeDescription.Equals(Constants.NORMAL))
                        {
                            ToSetNormalUsersList.Remove(user);
                        }
                    }
                }

                // Shares isTeamUserUserChanged with SetSupervisors, so the Teamlist fallback is
                // applied by whichever of the two runs first while both filters are off.
                if (!IsShowSupervisors && !isValue)
                {
                    if (!isTeamUserUserChanged)
                    {
                        isTeamUserUserChanged = true;
                        ToSetNormalUsersList = Teamlist;
                    }
                    else
                    {
                        isReplicateChanges = false;
                    }
                }
                if (isReplicateChanges)
                {
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        AssignedUsersList = ToSetNormalUsersList;
                        AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(ToSetNormalUsersList);
                    }
                    else
                    {
                        AssignedUsersList = ToSetNormalUsersList.ToList();
                        var userList = ToSetNormalUsersList.Where(user => user.UserName.ToLower().Contains(searchText.ToLower()) == true)
                                           .ToList();
                        AssignedUsers = new ObservableCollection<AssignAssessmentUserViewModel>(userList);
                    }
                }
                var count = AssignedUsers?.Where(Selecteduser =>
                    Selecteduser.Status.Value)?.ToList()?.Count;
                if (!count.Equals(0))
                {
                    if (count.Equals(AssignedUsers?.Count))
                    {
                        IsSelectAllChecked = true;
                    }
                    else
                    {
                        IsSelectAllChecked = false;
                    }
                }
                else
                {
                    IsSelectAllChecked = false;
                }
                ShowProgressDialog(false);
                isPageSelectAllCalled = true;
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SetSupervisors");
            }
        }

        /// <summary>
        /// Sets IsStatusEnabled on each user in place and may narrow AssignEnabled; it returns the
        /// same list instance. When assigning is disabled every row is locked.
        /// </summary>
        public List<AssignAssessmentUserViewModel> OrganizeUserList(List<AssignAssessmentUserViewModel> UserList, int statusId)
        {
            try
            {
                if (!AssignEnabled)
                {
                    for (int i = 0; i < UserList.Count; i++)
                    {
                        UserList[i].IsStatusEnabled = false;
                    }
                }
                else
                {
                    // For status 2 assigning stays enabled only if some user is still unassigned,
                    // e.g. [true,false] locks the first row, unlocks the second and leaves
                    // AssignEnabled true; [true,true] locks both and disables it.
                    if (statusId.Equals(2))
                    {
                        AssignEnabled = false;
                    }
                    for (int i = 0; i < UserList.Count; i++)
                    {
                        // With status 1 every row stays editable, including already assigned
                        // users.
                        if (!UserList[i].Status.Value || statusId.Equals(1))
                        {
                            AssignEnabled = true;
                            UserList[i].IsStatusEnabled = true;
                        }
                        else
                        {
                            UserList[i].IsStatusEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Not awaited, because this method is synchronous; the list is still returned
                // after the alert starts.
                globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "OrganizeUserList");
            }
            return UserList;
        }

        /// <summary>
        /// Either updates the question being edited or, after two service checks, appends a new
        /// question. Edits mark server rows (Flag 1) as Flag 3, and new rows get Flag 2. On a
        /// validation failure the alert wording depends on whether more than one user is selected.
        /// </summary>
        public async Task AddQuestionsToList(string text)
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(10);
                string resMsg = string.Empty;
                // The edit path runs only when the text, level or section differs from the stored
                // row; an unchanged edit continues into the add path below.
                if (isEditClicked && questionIndex != -1)
                {
                    if (!QuestionText.Equals(QuestionsBind[questionIndex].QuestionText) || !(levelList[LevelSelectedIndex].LevelId.Equals(QuestionsBind[questionIndex].LevelId)
                        && sectionList[SectionSelectedIndex].SectionId.Equals(QuestionsBind[questionIndex].SectionId)))
                    {
                        // Rows with Flag 1 become 3; rows already at 2 or 3 keep their flag, so a
                        // locally added row edited before saving is still sent as new.
                        if (QuestionsBind[questionIndex].Flag.Equals(1))
                        {
                            QuestionsBind[questionIndex].Flag = 3;
                        }
                        QuestionsBind[questionIndex].QuestionText = QuestionText;
                        QuestionsBind[questionIndex].LevelId = levelList[LevelSelectedIndex].LevelId;
                        QuestionsBind[questionIndex].SectionId = sectionList[SectionSelectedIndex].SectionId;

                        // lstQuestion is matched by RowNum rather than by index, since the two
                        // lists need not share positions.
                        int ind = lstQuestion.IndexOf(lstQuestion.Where(x => x.RowNum == QuestionsBind[questionIndex].RowNum).FirstOrDefault());
                        if (lstQuestion[ind].Flag.Equals(1))
                        {
                            lstQuestion[ind].Flag = 3;
                        }
                        lstQuestion[ind].QuestionText = QuestionText;
                        lstQuestion[ind].LevelId = levelList[LevelSelectedIndex].LevelId;
                        lstQuestion[ind].SectionId = sectionList[SectionSelectedIndex].SectionId;
                        // Reassigning a new collection with the same items raises QuestionsBind's
                        // change so the popup list redraws with the edited text.
                        QuestionsBind = new ObservableCollection<AssignAssessmentQuestionDetail_Result>(QuestionsBind);
                        isEditClicked = false;
                        QuestionText = string.Empty;
                        IsSectionEnabled = true;
                        IsQuestionEnabled = true;
                        isNavigated = false;
                        ShowProgressDialog(false);
                        return;
                    }
                }

                //TO VALIDATE THE QUESTION LIMIT 
                resMsg = await App.ServiceManager.CheckQuestionCountMobile(Convert.ToInt32(assessmentId), examId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), SelectedUsersList, lstQuestion);
                // The count check runs first; if it fails, the text-exists check is skipped and
                // the maximum-questions message is shown.
                if (resMsg.IsEquals(Constants.SUCCESS))
                {
                    // The candidate row number is the next position, e.g. 4 when three questions
                    // are listed; the current lists are sent so unsaved rows count too.
                    resMsg = await App.ServiceManager.CheckQuestionTextExistMobile("P", levelList[LevelSelectedIndex].LevelId, sectionList[SectionSelectedIndex].SectionId, 0, 0,
                        QuestionText, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), Convert.ToInt32(assessmentId), (QuestionsBind.Count + 1), SelectedUsersList, lstQuestion);

                    if (resMsg.IsEquals(Constants.SUCCESS))
                    {
                        // New rows are marked Flag 2 and added to both QuestionsBind and
                        // lstQuestion so that AssignQuestionsCommand sends them; zeros fill the
                        // category and bank ids.
                        AssignAssessmentQuestionDetail_Result model = new AssignAssessmentQuestionDetail_Result
                        {
                            QuestionText = QuestionText,
                            AssessmentScheduleId = Convert.ToInt32(assessmentId),
                            IsEditVisible = true,
                            IsDeleteVisible = true,
                            LevelId = levelList[LevelSelectedIndex].LevelId,
                            SectionId = sectionList[SectionSelectedIndex].SectionId,
                            RowNum = (QuestionsBind.Count + 1),
                            Flag = 2,
                            AssessmentScheduleExamId = examId,
                            StatusId = 0,
                            CategoryId = 0,
                            SubCategoryId = 0,
                            QuestionBankId = 0
                        };
                        QuestionsBind.Add(model);
                        lstQuestion.Add(model);
                        QuestionText = string.Empty;
                    }
                    else
                    {
                        // With several users the service reply is appended after a colon; with one
                        // user only the localized message is shown.
                        if (SelectedUsersList.Count > 1)
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_QuesTextExceededForMultipleUser + ":" + resMsg, StaticLanguageTags.Ok);
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_QuesTextExceeded, StaticLanguageTags.Ok);
                        }
                    }
                }
                else
                {
                    if (SelectedUsersList.Count > 1)
                    {
                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_MaxNoOfQuesExceededForMultipleUsers + ":" + resMsg, StaticLanguageTags.Ok);
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_MaxNoOfQuesExceeded, StaticLanguageTags.Ok);
                    }
                }
                isNavigated = false;
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                // On failure the section and question inputs are unlocked and the guard cleared,
                // so the form is usable again.
                IsSectionEnabled = true;
                IsQuestionEnabled = true;
                isNavigated = false;
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SetSupervisors");
            }
        }

        #endregion Data Methods
        #region Indicator

        public bool actIndRunning;
        /// <summary>
        /// Spinner for the main page overlay, driven by ShowProgressDialog.
        /// </summary>
        public bool ActIndRunning
        {
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
            get
            {
                return actIndRunning;
            }
        }

        public decimal layoutRootOpacity;
        /// <summary>
        /// Main layout opacity: 0.2 while busy, 1 otherwise.
        /// </summary>
        public decimal LayoutRootOpacity
        {
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
            get
            {
                return layoutRootOpacity;
            }
        }

        private bool layoutIsEnabled = true;
        /// <summary>
        /// Disables the main layout while ShowProgressDialog(true) is in effect.
        /// </summary>
        public bool LayoutIsEnabled
        {
            set
            {
                if (layoutIsEnabled == value)
                {
                    return;
                }
                layoutIsEnabled = value;
                RaisePropertyChanged(nameof(LayoutIsEnabled));
            }
            get
            {
                return layoutIsEnabled;
            }
        }
        public bool secActIndRunning;

        /// <summary>
        /// Spinner for the user popup overlay, driven by ShowSecProgressDialog.
        /// </summary>
        public bool SecActIndRunning
        {
            set
            {
                if (secActIndRunning != value)
                {
                    secActIndRunning = value;
                    RaisePropertyChanged(nameof(SecActIndRunning));
                }
            }
            get
            {
                return secActIndRunning;
            }
        }

        public bool thirdActIndRunning;
        /// <summary>
        /// Spinner for the question popup overlay, driven by ShowThirdProgressDialog.
        /// </summary>
        public bool ThirdActIndRunning
        {
            set
            {
                if (thirdActIndRunning != value)
                {
                    thirdActIndRunning = value;
                    RaisePropertyChanged(nameof(ThirdActIndRunning));
                }
            }
            get
            {
                return thirdActIndRunning;
            }
        }
        private List<string> levelsBind = new List<string>();
        /// <summary>
        /// Level picker source. Equals here compares list references, so only a new list instance
        /// raises a change.
        /// </summary>
        public List<string> LevelsBind
        {
            get { return levelsBind; }
            set
            {
                if (Equals(levelsBind, value))
                {
                    return;
                }
                levelsBind = value; RaisePropertyChanged(nameof(LevelsBind));
            }
        }
        private List<string> sectionBind = new List<string>();
        /// <summary>
        /// Section picker source, replaced by LoadAssessmentSections with the descriptions of the
        /// loaded sections.
        /// </summary>
        public List<string> SectionBind
        {
            get { return sectionBind; }
            set
            {
                if (Equals(sectionBind, value))
                {
                    return;
                }
                sectionBind = value; RaisePropertyChanged(nameof(SectionBind));
            }
        }

        private int levelSelectedIndex = -1;
        /// <summary>
        /// Changing the level reloads sections for it, except for -1, which means nothing is
        /// selected.
        /// </summary>
        public int LevelSelectedIndex
        {
            get
            {
                return levelSelectedIndex;
            }
            set
            {
                if (levelSelectedIndex == value)
                {
                    return;
                }
                levelSelectedIndex = value;
                if (value != -1)
                {
                    LoadAssessmentSections(value);
                }
                RaisePropertyChanged(nameof(LevelSelectedIndex));
            }
        }

        private int sectionSelectedIndex = -1;
        /// <summary>
        /// Section picker index; -1 means no section, which SaveQuestionsCommand rejects.
        /// </summary>
        public int SectionSelectedIndex
        {
            get => sectionSelectedIndex;
            set
            {
                if (sectionSelectedIndex == value) return;
                sectionSelectedIndex = value;
                RaisePropertyChanged(nameof(SectionSelectedIndex));
            }
        }

        private string questionText = string.Empty;
        /// <summary>
        /// Question text box; equal strings are ignored so no extra change is raised.
        /// </summary>
        public string QuestionText
        {
            set
            {
                if (string.Equals(questionText, value, StringComparison.Ordinal))
                {
                    return;
                }
                if (!isEditClicked)
                {
                    isEditClicked = false;
                }
                questionText = value;
                RaisePropertyChanged(nameof(QuestionText));
            }

            get
            {
                return questionText;
            }
        }

        public bool showParentLayout = true;
        /// <summary>
        /// Hidden while the user or question overlays show their spinners.
        /// </summary>
        public bool ShowParentLayout
        {
            set
            {
                if (showParentLayout != value)
                {
                    showParentLayout = value; RaisePropertyChanged(nameof(ShowParentLayout));
                }
            }
            get
            {
                return showParentLayout;
            }
        }

        public decimal secLayoutRootOpacity;
        /// <summary>
        /// User popup opacity; commands set it to 0 when the popup closes and ShowSecProgressDialog
        /// moves it between 0.2 and 1.
        /// </summary>
        public decimal SecLayoutRootOpacity
        {
            set
            {
                if (secLayoutRootOpacity != value)
                {
                    secLayoutRootOpacity = value;
                    RaisePropertyChanged(nameof(SecLayoutRootOpacity));
                }
            }
            get
            {
                return secLayoutRootOpacity;
            }
        }

        public decimal thirdLayoutRootOpacity;
        /// <summary>
        /// Question popup opacity, moved between 0.2 and 1 by ShowThirdProgressDialog.
        /// </summary>
        public decimal ThirdLayoutRootOpacity
        {
            set
            {
                if (thirdLayoutRootOpacity != value)
                {
                    thirdLayoutRootOpacity = value; RaisePropertyChanged(nameof(ThirdLayoutRootOpacity));
                }
            }
            get
            {
                return thirdLayoutRootOpacity;
            }
        }
        #endregion

        #region Functional Methods

        /// <summary>
        /// Busy state for the user popup: spinner on, popup dimmed to 0.2 and parent layout hidden;
        /// passing false restores opacity 1 and shows the parent.
        /// </summary>
        public void ShowSecProgressDialog(bool show)
        {
            try
            {
                SecActIndRunning = show;
                SecLayoutRootOpacity = show ? 0.2M : 1;
                ShowParentLayout = !show;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Busy state for the question popup. Besides the spinner and opacity, it hides the user
        /// popup while busy and sets ShowPopup to true when done.
        /// </summary>
        private void ShowThirdProgressDialog(bool show)
        {
            try
            {
                ThirdActIndRunning = show;
                ThirdLayoutRootOpacity = show ? 0.2M : 1;
                ShowPopup = !show;
                ShowParentLayout = !show;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Busy state for the main page: spinner on, opacity 0.2 and input disabled; false reverses
        /// all three.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                if (show)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = 0.2M;
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = 1;
                    LayoutIsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Functional Methods

        #region Tags

        /// <summary>
        /// Each tag asks globalAlert for the text under a language key, passing the matching
        /// AppResources string; the key and resource names do not always match.
        /// </summary>
        public string No_items_selected_alert =>
            globalAlert.GetLanguageText("Inbox_Noitemsselected", AppResources.Noitems_alert);

        public string Tag_Evaluation =>
            globalAlert.GetLanguageText("Common_Coaching", AppResources.Common_Evaluation);

        public string Tag_PerformanceEnhancement =>
            globalAlert.GetLanguageText("Common_PerformanceEnhancement", AppResources.PerformanceEnhancement);

        public string Tag_Exam =>
            globalAlert.GetLanguageText("Common_Assessment", AppResources.Common_Exam);
        public string Tag_NoRecordsFound =>
            globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
        public string Tag_Assignto =>
           globalAlert.GetLanguageText("MobileTag_Assignto", AppResources.MobileTag_Assignto);
        public string Tag_GeoHierarchy =>
          globalAlert.GetLanguageText("Common_GeoHierarchy", AppResources.Common_GeoHierarchy);
        public string Tag_Apply =>
          globalAlert.GetLanguageText("Common_Apply", AppResources.Common_Apply);
        public string Tag_Cancel =>
          globalAlert.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
        public string Tag_Assign =>
          globalAlert.GetLanguageText("Common_Assign", AppResources.AssAss_Assign);
        public string Tag_AssignAssessment =>
         globalAlert.GetLanguageText("Common_AssignAssessment", AppResources.Common_AssignAssessment);

        /// <summary>
        /// The search label is padded with a space on each side.
        /// </summary>
        public string Tag_Search =>
        " " + globalAlert.GetLanguageText("Common_Search", AppResources.Search) + " ";
        public string Tag_Select_All =>
         globalAlert.GetLanguageText("Common_SelectAll", AppResources.SelectAll);

        public string Tag_Show_Supervisor =>
         globalAlert.GetLanguageText("Common_ShowallSupervisor", AppResources.ShowSupervisor);

        public string Tag_Show_NormalUser =>
         globalAlert.GetLanguageText("Common_ShowallNormalUser", AppResources.ShowNormalUser);

        public string Tag_NoChangesfound =>
          globalAlert.GetLanguageText("Common_NoChangesfound", AppResources.Common_NoChangesfound);
        public string Tag_QuestionUpdated =>
          globalAlert.GetLanguageText("Common_Questionsupdatedsuccessfully", AppResources.MobileTagQuestionUpdatedSuccessfully);
        public string Tag_SelectUsers =>
           globalAlert.GetLanguageText("Common_Pleaseselecttheuserstoaddquestions", AppResources.MobileTag_SelectUsersToAddQuestions);
        public string Tag_PleaseSelectSection =>
          globalAlert.GetLanguageText("Common_PleaseselectSection", AppResources.MobileTagPleaseSelectSection);
        public string Tag_PleaseEnterQuestion =>
          globalAlert.GetLanguageText("Common_PleaseenterQuestionText", AppResources.MobileTag_PleaseEnterQuestionText);
        public string Tag_MaxNoOfQuesExceededForMultipleUsers =>
         globalAlert.GetLanguageText("Common_Maximumnoofquestionsexceedusers", AppResources.MobileTagMaxNoOfQuesExceededForMultipleUsers);
        public string Tag_MaxNoOfQuesExceeded =>
         globalAlert.GetLanguageText("Common_Maximumnoofquestionsexceed", AppResources.MobileTagMaxNoOfQuesExceeded);
        public string Tag_QuesTextExceededForMultipleUser =>
         globalAlert.GetLanguageText("Common_QuestionTextExist", AppResources.MobileTagQuesTextExceededForMultipleUser);
        public string Tag_QuesTextExceeded =>
         globalAlert.GetLanguageText("Common_QuestionTextalreadyexists", AppResources.MobileTagQuesTextExceeded);
        public string Common_Save =>
         globalAlert.GetLanguageText("Common_Save", AppResources.Common_Save);
        public string Common_Clear =>
         globalAlert.GetLanguageText("MobileTag_Clear", AppResources.Clear);
        public string Question =>
         globalAlert.GetLanguageText("MobileTag_Question", AppResources.MobileTag_Question);
        public string Section =>
         globalAlert.GetLanguageText("Common_Section", AppResources.Section);
        public string Level =>
         globalAlert.GetLanguageText("Common_Level", AppResources.Level);
        public string AddQuestion =>
        globalAlert.GetLanguageText("Common_AddQuestion", AppResources.AddQuestion);
        #endregion
    }
}
