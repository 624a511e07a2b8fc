/*
 * Page model that lists a user's enhancement assessments and lets the user download one, start or
 * continue it, or open a result summary. GetAssessments builds the list in one of two ways. When
 * connected, it merges locally stored in-progress schedules with the server's list; offline, it
 * uses only stored schedules. It then drops finished or expired items, sorts the rest, and filters
 * for the Open or In progress tab. TakeAssessment, StartAssessmentCommand and ContinueAssessment
 * pass the chosen ids on through user preferences before pushing ExaminationDetailsPageModel. The
 * isNavigated and isNavigate flags block repeated taps, and ShowProgressDialog disables the layout
 * while work runs.
 */
using FreshMvvm;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Collections.Generic;

namespace GALTETRO
{
    public class PerformanceEnhancementPageModel : FreshBasePageModel
    {
        #region Attribute
        /// <summary>
        /// submit, evaluate and notEvaluate are sent with every server list request. In this class
        /// only Init's team path changes submit, setting it to Submitted, which puts GetAssessments
        /// in Team mode.
        /// </summary>
        public int submit;
        public int evaluate;
        public int notEvaluate;

        /// <summary>
        /// User and market are read from preferences in the constructor, and -1 stays if that
        /// fails. TakeAssessment later replaces marketId with the selected row's market, and later
        /// list loads use that value.
        /// </summary>
        public int userId = -1;
        private int marketId = -1;
        /// <summary>
        /// TakeAssessment sets these for the chosen row and StartAssessmentCommand reads them, so a
        /// start needs a prior TakeAssessment.
        /// </summary>
        private int assessmentScheduleId = -1;
        private int assessmentUserId = -1;

        private bool _ShowRecord;
        public bool isPageLoaded = false;
        /// <summary>
        /// isNavigate guards only BackCommand and is cleared in Init. isNavigated, declared further
        /// down, guards the other commands.
        /// </summary>
        public bool isNavigate = false;

        /// <summary>
        /// Column positions of the two tabs. GetuserPrivilegeDetails swaps them to 1 and 0 when
        /// only the team tab is allowed.
        /// </summary>
        private double _MyEnhancementColumn = 0;
        private double _TeamEnhancementColumn = 1;
        private bool _MyEnhancementTabVisible = true;
        private bool _TeamEnhancementTabVisible = true;
        /// <summary>
        /// GetAssessments rebuilds the working list on each load. assessmentTeamList keeps a copy
        /// taken during the last connected load, for Team mode.
        /// </summary>
        List<AssesmentViewModel> assessmentScheduleList = new List<AssesmentViewModel>();
        List<AssesmentViewModel> assessmentTeamList = new List<AssesmentViewModel>();
        ObservableCollection<AssesmentViewModel> _assessmentScheduleListBind = new ObservableCollection<AssesmentViewModel>();
        private bool _isExamStarted;
        private int _languageSelectedIndex = -1;

        private List<string> _languageBind = new List<string>();
        /// <summary>
        /// OnQuestionDownload fills this list, and QuestionDownload reads it once the background
        /// download ends.
        /// </summary>
        List<AssesmentViewModel> AssesmentQuestions = new List<AssesmentViewModel>();

        private bool _isRecordVisible = true;
        private bool _IsTabVisible = true;
        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// A value of 1 means the team view. It is read from preferences in the constructor and
        /// overwritten by GetuserPrivilegeDetails. Init resets the stored preference to 0 after
        /// seeing 1 here.
        /// </summary>
        public int isTeamAssessment=0;

        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// "EX" makes refreshes load MyRATING, and "EV" makes them load TEAMRATING. The value is
        /// also passed to ExaminationDetailsPageModel as its init data.
        /// </summary>
        public string tab = "EX";
        /// <summary>
        /// A value of 0 makes ViewIsAppearing reload the Open tab; any other value reloads In
        /// progress.
        /// </summary>
        public int tabNO;
        /// <summary>
        /// The type last passed to GetAssessments, reused by loadtabs.
        /// </summary>
        public string ExamTypeStr = string.Empty;

        /// <summary>
        /// The last selected status tab. GetAssessments saves it, and Init replaces it from
        /// preferences when the page is opened from the dashboard.
        /// </summary>
        public int SelectedType = (int)OpenStatus.Open;
        /// <summary>
        /// Prefix for the source tag given to every error alert on this page.
        /// </summary>
        public string pageName = $"PerformanceEnhancementPageModel- ";
        private bool _LayoutIsEnabled = true;
        #endregion

        #region Constructor

        public PerformanceEnhancementPageModel()
        {
            // Reads the user, market and team flag from preferences and stores TeamEnhancement
            // under FROMPAGE. Any failure is shown as an alert and leaves the field defaults.
            try
            {
                ShowProgressDialog(true);
                LayoutRootOpacity = (decimal)1;
                LanguageSelectedIndex = 0;
                // Index 0 is English and index 1 is Regional, matching how StartAssessmentCommand
                // maps LanguageSelectedIndex.
                LanguageBind = new List<string>() { "English", "Regional" };

                userId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID);
                isTeamAssessment = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.ISTEAMASSESSMENT);
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FROMPAGE, Resx.AppResources.TeamEnhancement);
                ShowProgressDialog(false);
            }
            catch (Exception eConstructor)
            {
                globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eConstructor.Message, StaticLanguageTags.Ok, this, true, $"{pageName}Constructor");
            }
        }
        #endregion
        #region Base Class Method
        /// <summary>
        /// initializing data after the constructor is called
        /// </summary>
        /// <param name="initData"></param>
        public override void Init(object initData)
        {
            base.Init(initData);
            // GetuserPrivilegeDetails is async void and is not awaited. The tab visibility,
            // columns and isTeamAssessment it sets can therefore arrive after the rest of Init has
            // run.
            GetuserPrivilegeDetails();
            // A team request stored in preferences is used up here: the stored tab name becomes
            // TEAMRATING, the stored flag goes back to 0, the tabs are hidden, and submit switches
            // the list to Team mode.
            if (isTeamAssessment.Equals(1))
            {
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ASSESSMENTTABNAME, "TEAMRATING");
                DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.ISTEAMASSESSMENT, 0);
                tab = "EV";
                submit = (int)ExamStatus.Submitted;
                IsTabVisible = false;
                isPageLoaded = true;
            }
            // When the page is opened from the dashboard, the status tab stored there replaces the
            // default Open selection.
            if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                SelectedType = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.STATUS);
            }
            // Tab names are the localized Open and In progress texts, which GetAssessments
            // compares by name to mark the selected tab.
            Tabs = new ObservableCollection<AssesmentViewModel>()
                {
                new AssesmentViewModel()
                {
                TabName=Static_Open,
                  TabSelected=true,
                },

                 new AssesmentViewModel()
                 {
                   TabName=Static_Inprogress,
                   TabSelected=false,
                 },
                };
            // On the team path, the list reloads directly using tab. Otherwise the stored tab
            // name, or MyRATING when it is empty, goes through TabSelectedCommand, whose
            // isNavigated guard can skip the load.
            if (isPageLoaded)
            {
                if (tab.Equals("EX", StringComparison.OrdinalIgnoreCase)) { GetAssessments("MyRATING", SelectedType); }
                else if (tab.Equals("EV", StringComparison.OrdinalIgnoreCase)) { GetAssessments("TEAMRATING", SelectedType); }
            }
            else
            {
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ASSESSMENTTABNAME) == "")
                {
                    TabSelectedCommand.Execute("MyRATING");
                }
                else
                {
                    TabSelectedCommand.Execute(DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ASSESSMENTTABNAME));
                }
                isPageLoaded = true;
            }
            isNavigate = false;
            isNavigated = false;
            // Only the dashboard's init text highlights the team tab indicator.
            if (initData is string && initData.Equals(Resx.AppResources.DashBoard))
            {
                ((PerformanceEnhancementPage)CurrentPage).Teamenhancement();
            }

        }
        /// <summary>
        /// Called whenever the page appears
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                // Each time the page shows, this waits 100 ms and reloads the tab chosen by tabNO.
                // It then clears isNavigated, so commands work again after returning from another
                // page.
                base.ViewIsAppearing(sender, e);
                await Task.Delay(100);
                if (tabNO == 0)
                {
                    loadtabs(0);
                }

                else
                {
                    loadtabs(1);
                }

                await Task.Delay(100);
                isNavigated = false;
            }
            catch (Exception eViewIsAppearing)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eViewIsAppearing.Message, StaticLanguageTags.Ok, this, true, $"{pageName}ViewIsAppearing");
            }
        }

        /// <summary>
        /// Reloads the last exam type: the Open list for 0, the In progress list for 1. Other
        /// values do nothing. The method is async void, so callers do not wait for the load.
        /// </summary>
        public async void loadtabs(int i=1)
        {
            if (i.Equals(0))
            {
               await GetAssessments(ExamTypeStr,(int)SubStatus.Open );
            }
            if (i.Equals(1))
            {
                await GetAssessments(ExamTypeStr, (int)SubStatus.Inprogress);
            }
        }
        #endregion
        #region Get Team Enhancement Menu details
        /// <summary>
        /// Get user specific Enhancement menu details
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {

                // Fetches the user's privilege codes for the market from the server. An empty
                // result hides both tabs and the record view.
                var ListuserPrivilegeData = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);
                if (ListuserPrivilegeData.Count > 0)
                {
                    ShowRecord = true;
                    // for work flow
                    var myenhancement = ListuserPrivilegeData.Where(x => x.Code == Global.Constants.MOBPERFMYENHANCE).Select(x => x.Code).FirstOrDefault();
                    // The My tab shows only when the MOBPERFMYENHANCE code is present, and the
                    // team tab only when MOBPERFTEAMENHANCE is present.
                    if (!ObjectsExtension.IsNullOrEmpty(myenhancement) && (myenhancement.Equals(Global.Constants.MOBPERFMYENHANCE)))
                    { MyEnhancementTabVisible = true; }
                    else { MyEnhancementTabVisible = false; }

                    var teamenhancement = ListuserPrivilegeData.Where(x => x.Code == Global.Constants.MOBPERFTEAMENHANCE).Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(teamenhancement) && (teamenhancement.Equals(Global.Constants.MOBPERFTEAMENHANCE)))
                    { TeamEnhancementTabVisible = true; }
                    else { TeamEnhancementTabVisible = false; }

                    var currentpage = (PerformanceEnhancementPage)CurrentPage;

                    // With both tabs or only My, My sits in column 0 with the highlight and
                    // isTeamAssessment is 0. With only Team, the columns swap so Team takes column
                    // 0 and isTeamAssessment becomes 1. With neither, everything is hidden.
                    if (MyEnhancementTabVisible && TeamEnhancementTabVisible)
                    {
                        MyEnhancementColumn = 0;
                        TeamEnhancementColumn = 1;
                        isTeamAssessment = 0;
                        currentpage.MyEnhancementColor();
                    }

                    else if (MyEnhancementTabVisible)
                    {
                        MyEnhancementColumn = 0;
                        TeamEnhancementColumn = 1;
                        isTeamAssessment = 0;
                        currentpage.MyEnhancementColor();
                        currentpage.isPageLoded = true;
                    }
                    else if (TeamEnhancementTabVisible)
                    {
                        MyEnhancementColumn = 1;
                        TeamEnhancementColumn = 0;
                        isTeamAssessment = 1;
                    }
                    else
                    { ShowRecord = false; MyEnhancementTabVisible = false; TeamEnhancementTabVisible = false; }
                }
                else { ShowRecord = false; MyEnhancementTabVisible = false; TeamEnhancementTabVisible = false; }
            }

            catch (Exception eGetuserPrivilegeDetails)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eGetuserPrivilegeDetails.Message, StaticLanguageTags.Ok, this, true, $"{pageName}GetuserPrivilegeDetails");
            }
        }
        #endregion
        #region Properties


        /// <summary>
        /// Like the other properties here, the setter raises PropertyChanged only when the value
        /// actually changes, so repeated assignments cause no extra binding updates.
        /// </summary>
        public bool ShowRecord
        {
            get => _ShowRecord;
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value;

                    RaisePropertyChanged(nameof(ShowRecord));
                }
            }
        }

        public double MyEnhancementColumn
        {
            get => _MyEnhancementColumn;
            set
            {
                if (_MyEnhancementColumn != value)
                {
                    _MyEnhancementColumn = value;
                    RaisePropertyChanged(nameof(MyEnhancementColumn));
                }
            }
        }

        public double TeamEnhancementColumn
        {
            get => _TeamEnhancementColumn;
            set
            {
                if (_TeamEnhancementColumn != value)
                {
                    _TeamEnhancementColumn = value;
                    RaisePropertyChanged(nameof(TeamEnhancementColumn));
                }
            }
        }

        public bool MyEnhancementTabVisible
        {
            get => _MyEnhancementTabVisible;
            set
            {
                if (_MyEnhancementTabVisible != value)
                {
                    _MyEnhancementTabVisible = value;
                    RaisePropertyChanged(nameof(MyEnhancementTabVisible));
                }
            }
        }

        public bool TeamEnhancementTabVisible
        {
            get => _TeamEnhancementTabVisible;
            set
            {
                if (_TeamEnhancementTabVisible != value)
                {
                    _TeamEnhancementTabVisible = value;
                    RaisePropertyChanged(nameof(TeamEnhancementTabVisible));
                }
            }
        }

        public string Tag_Back
        {
            get => globalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back);
        }
        /// <summary>
        /// GetAssessments replaces this collection as a whole, so a single change notice refreshes
        /// the list. The index-based methods below read rows from it.
        /// </summary>
        public ObservableCollection<AssesmentViewModel> AssessmentScheduleListBind
        {
            get
            {
                return _assessmentScheduleListBind;
            }
            set
            {
                if (_assessmentScheduleListBind != value)
                {
                    _assessmentScheduleListBind = value;
                    RaisePropertyChanged(nameof(AssessmentScheduleListBind));
                }
            }
        }

        /// <summary>
        /// True while the exam-start state opened by TakeAssessment is showing. BackCommand closes
        /// it, and RefreshCommand does not run while it is set.
        /// </summary>
        public bool IsExamStarted
        {
            get => _isExamStarted;
            set
            {
                if (_isExamStarted != value)
                {
                    _isExamStarted = value;
                    RaisePropertyChanged(nameof(IsExamStarted));
                }
            }
        }
        /// <summary>
        /// When StartAssessmentCommand runs, 0 selects English and 1 selects Regional. The value is
        /// -1 until the constructor sets it to 0.
        /// </summary>
        public int LanguageSelectedIndex
        {
            get => _languageSelectedIndex;
            set
            {
                if (_languageSelectedIndex != value)
                {
                    _languageSelectedIndex = value;
                    RaisePropertyChanged(nameof(LanguageSelectedIndex));
                }
            }
        }
        public List<string> LanguageBind
        {
            get
            {
                return _languageBind;
            }
            set
            {
                if (_languageBind != value)
                {
                    _languageBind = value;
                    RaisePropertyChanged(nameof(LanguageBind));
                }
            }
        }

        /// <summary>
        /// GetAssessments sets this to whether any assessment is listed, and to false when loading
        /// fails.
        /// </summary>
        public bool IsRecordVisible
        {
            get => _isRecordVisible;
            set
            {
                if (_isRecordVisible != value)
                {
                    _isRecordVisible = value;
                    RaisePropertyChanged(nameof(IsRecordVisible));
                }
            }
        }

        /// <summary>
        /// False in Team mode, where the Open and In progress tabs do not apply.
        /// </summary>
        public bool IsTabVisible
        {
            get => _IsTabVisible;
            set
            {
                if (_IsTabVisible != value)
                {
                    _IsTabVisible = value;
                    RaisePropertyChanged(nameof(IsTabVisible));
                }
            }
        }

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

        /// <summary>
        /// On selecting a team enhancement item
        /// </summary>
        public Command TeamEnhancementItemSelectedCommand
        {
            get
            {
                // Each get builds a new Command. The tapped item is passed to
                // ResultSummaryPageModel. On failure the alert shows the network failure text
                // rather than the exception message, and IsNavigated is cleared in every case.
                return new Command(async (data) =>
                {
                    try
                    {
                        IsNavigated = true;
                        await CoreMethods.PushPageModel<ResultSummaryPageModel>(data, false, false);
                    }
                    catch (Exception eEvaluateAssessmentItemSelectedCommand)
                    {
                        _ = eEvaluateAssessmentItemSelectedCommand;
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, true, $"{pageName}MyResultsItemSelectedCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }
        /// <summary>
        /// On clicking back button
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // isNavigate blocks repeated back taps. It stays true after a push or pop
                        // and is cleared by Init or by the exam-start branch below.
                        if (!isNavigate)
                        {
                            isNavigate = true;
                            // When App.IsfromNavigation is set, the stored market is reset to 0
                            // and the home page is pushed instead of popping this page.
                            if (App.IsfromNavigation)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, 0);
                                await CoreMethods.PushPageModel<HomePageModel>(false);
                            }
                            else if (IsExamStarted)
                            {
                                // While the exam-start state is showing, back only closes it: "N"
                                // is sent on ToolBarItems, reversing the "Y" sent by
                                // TakeAssessment, and the layout is restored.
                                MessagingCenter.Send("N", Global.Constants.ToolBarItems);
                                isNavigate = false;
                                isNavigated = false;
                                IsExamStarted = false;
                                LayoutRootOpacity = (decimal)1;
                            }
                            else
                            {
                                await CoreMethods.PopPageModel(false, true);
                            }
                        }
                    }
                    catch (Exception eBackCommand_EXAM)
                    {
                        isNavigate = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eBackCommand_EXAM.Message, StaticLanguageTags.Ok, this, true, $"{pageName}BackCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Preparing for Examination -  on clicking START ASSESSMENT
        /// </summary>
        public Command StartAssessmentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // isNavigated stays true after a successful push and is cleared by
                        // ViewIsAppearing or Init when this page shows again.
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            // The choice is stored under the key "LanguageCode", the same text as
                            // Constants.LanguageCode. Indexes other than 0 and 1 leave the stored
                            // value unchanged.
                            if (LanguageSelectedIndex == 0)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", (int)SupportedLanguage.English);
                            }
                            else if (LanguageSelectedIndex == 1)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", (int)SupportedLanguage.Regional);
                            }
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            // Saves the chosen index and the question count on the stored
                            // schedule. The call is not awaited, and its write lands after a
                            // further 100 ms delay.
                            UpdateAssessmentExamLanguage(assessmentScheduleId, marketId, LanguageSelectedIndex, assessmentUserId);
                            DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.ASSESSMENTSCHEDULEID, assessmentScheduleId);
                            // When the chosen row's market differs from the stored one, the
                            // preference is updated and user type details are fetched for that
                            // market before the exam page opens.
                            if (!DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID).Equals(marketId))
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, marketId);
                                await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID), marketId);
                            }
                            DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.SELECTEDUSERID, assessmentUserId);
                            // tab ("EX" or "EV") is the init data for the exam page.
                            await CoreMethods.PushPageModel<ExaminationDetailsPageModel>(tab, false, false);
                            LayoutRootOpacity = (decimal)1;
                            IsExamStarted = false;
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception eStartAssessment_EXAM)
                    {
                        isNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eStartAssessment_EXAM.Message, StaticLanguageTags.Ok, this, true, $"{pageName}StartAssessmentCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Examination - going to continue assessment module.
        /// </summary>
        /// <param name="index"></param>
        public async void ContinueAssessment(int index)
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(40);
                // Resumes the row at the index in the language it was started with: 0 stores
                // English, 1 stores Regional. An index out of range only shows and hides the
                // progress dialog.
                if (await AssessmentScheduleHasData(index))
                {
                    var AssessmentSchedule = AssessmentScheduleListBind[index];
                    if (AssessmentSchedule.ChosenLanguage == 0)
                    {
                        DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", (int)SupportedLanguage.English);
                    }
                    else if (AssessmentSchedule.ChosenLanguage == 1)
                    {
                        DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", (int)SupportedLanguage.Regional);
                    }

                    // The schedule id is stored under the literal key "AssessmentScheduleId".
                    // TakeAssessment and StartAssessmentCommand store it under
                    // Global.Constants.ASSESSMENTSCHEDULEID instead.
                    DependencyService.Get<IUserPreferences>().SetInt("AssessmentScheduleId", AssessmentSchedule.AssessmentScheduleId);

                    if (!DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID).Equals(AssessmentSchedule.MarketId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, AssessmentSchedule.MarketId);
                        await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID), AssessmentSchedule.MarketId);
                    }
                    DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.SELECTEDUSERID, AssessmentSchedule.UserId);
                    await CoreMethods.PushPageModel<ExaminationDetailsPageModel>(tab, false, false);
                }
                ShowProgressDialog(false);
            }
            catch (Exception eContinueAssessment)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eContinueAssessment.Message, StaticLanguageTags.Ok, this, true, $"{pageName}ContinueAssessment");
            }
        }

        public Command TabSelectedCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    try
                    {
                        // The command parameter is the exam type, and a parameter that is not a
                        // string becomes null. The load is skipped while isNavigated is set.
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            await GetAssessments(data as string, SelectedType);
                            isNavigated = false;
                        }
                    }
                    catch (Exception eTabSelectedCommand_TAB)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eTabSelectedCommand_TAB.Message, StaticLanguageTags.Ok, this, true, $"{pageName}TAbSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Load data from local db
        /// </summary>
        /// <returns></returns>
        public async Task GetAssessments(string type = "MyRATING", int selectedTab = (int)SubStatus.Open)
        {
            try
            {
                // Clears every tab's selection, then selects the Open tab when selectedTab is
                // SubStatus.Open and the In progress tab otherwise.
                Tabs.ToList().ForEach(x => x.TabSelected = false);

                if (selectedTab.Equals((int)SubStatus.Open))
                {
                    Tabs.Where(x => x.TabName == Static_Open).ToList().ForEach(x => x.TabSelected = true);
                }
                else
                {
                    Tabs.Where(x => x.TabName == Static_Inprogress).ToList().ForEach(x => x.TabSelected = true);
                }

                // Saved so that loadtabs, Init and RefreshCommand can repeat this load later.
                ExamTypeStr = type;
                SelectedType = selectedTab;
                int evaluating = 0;
                // Team mode follows from submit, not from type.
                string Mode = submit.Equals((int)ExamStatus.Submitted) ? "Team" : "My";
                ShowProgressDialog(true);
                await Task.Delay(40);
                assessmentScheduleList.Clear();
                // Locally stored schedules for this type with a nonzero time taken, already
                // started on this device.
                var InProgressList = await GetInProgressList(type);

                // When connected, the local in-progress rows are added first. The My-mode
                // de-duplication below keeps the first row per schedule, so it keeps the local
                // copy over the server's.
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (InProgressList?.Count > 0)
                        assessmentScheduleList.AddRange(InProgressList);
                }

                if (CrossConnectivity.Current.IsConnected)
                {
                    // assessmentTeamList is cleared and refilled only when the server returns
                    // rows, as a copy of the combined list at that point. An empty reply leaves it
                    // empty.
                    assessmentTeamList.Clear();
                    var tempscheduleList = await App.ServiceManager.GetAssessmentList(userId, marketId, Mode, type, submit, evaluate, notEvaluate, evaluating);
                    if (tempscheduleList?.Count > 0)
                    {
                        //sort by Story 8410,order by method applied in api. so we are reversing it to maintain same sort order. 
                        tempscheduleList.Reverse();
                        assessmentScheduleList.AddRange(tempscheduleList);
                        assessmentTeamList = assessmentScheduleList.ToList();
                    }
                }
                else
                {
                    // Offline, the list is just the stored schedules for this market and type. The
                    // local in-progress rows are a subset of these, so they are not added again.
                    var dummy = await App.OfflineDataAccessManager.AssessmentScheduleExists(marketId, type);
                    if (dummy?.Count > 0)
                    {
                        assessmentScheduleList.AddRange(dummy);
                    }
                    assessmentScheduleList.Distinct();
                }
                // Rows at 100% completed are removed from the list, and their stored schedule and
                // question rows are deleted, whichever tab is loading.
                var completedList = assessmentScheduleList.Where(assessment => assessment.CompletedPercentage.Equals(100)).ToList();
                foreach (var assessment in completedList)
                {
                    assessmentScheduleList.Remove(assessment);
                    App.OfflineDataAccessManager.DeleteSynchedAssessment(assessment.MarketId, assessment.AssessmentScheduleId, assessment.UserId);
                }
                if (type.Equals("MyRATING", StringComparison.OrdinalIgnoreCase) && Mode.Equals("My"))
                {
                    // MyRATING in My mode keeps the first row per schedule id, then orders by time
                    // taken, which becomes largest first after the Reverse below.
                    assessmentScheduleList = assessmentScheduleList.GroupBy(x => x.AssessmentScheduleId).
                    Select(g => g.First()).OrderBy(s => s.TimeTakenInSeconds).ToList();
                    // sort by Story 8410
                    // Open and In progress - bring recently modified on top
                    assessmentScheduleList.Reverse();
                    // An item is removed only when none of its questions is stored as attempted
                    // and it is finished (RemainingPercentage contains "100"), past its end date,
                    // or out of time. Out of time means TotalRemainingTime is "00:00:00" and
                    // Duration is non-empty and not "00:00:00". For example, Duration "00:30:00"
                    // with no time left and no attempted answer is removed, but one attempted
                    // answer keeps the item.
                    var removeList = assessmentScheduleList.
                           Where(x => (App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(x.AssessmentScheduleId, x.UserId).Count.Equals(0)) &&
                          ((x.RemainingPercentage.Contains("100")) ||
                          (x.ScheduleEndDate < DateTime.Now.Date)
                          ||
                    ((x.TotalRemainingTime == "00:00:00") && (x.Duration != "00:00:00") && (!string.IsNullOrEmpty(x.Duration))))).ToList();
                    foreach (var asst in removeList)
                        assessmentScheduleList.Remove(asst);
                }
                else
                {
                    // Other types, and Team mode, apply the same removal rule without
                    // de-duplicating, then sort by time taken, largest first.
                    var removeList = assessmentScheduleList.
                        Where(x => (App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(x.AssessmentScheduleId, x.UserId).Count.Equals(0)) &&
                        ((x.RemainingPercentage.Contains("100")) || 
                        (x.ScheduleEndDate < DateTime.Now.Date) 
                        ||
                        ((x.TotalRemainingTime == "00:00:00") && (x.Duration != "00:00:00") && (!string.IsNullOrEmpty(x.Duration))))).ToList();
                    foreach (var x in removeList)
                    {
                        assessmentScheduleList.Remove(x);
                    }

                    // sort by Story 8410
                    assessmentScheduleList = assessmentScheduleList.OrderBy(s => s.TimeTakenInSeconds).ToList();
                    // sort by Story 8410
                    // Open and In progress - bring recently modified on top
                    assessmentScheduleList.Reverse();
                }

                // For each local in-progress schedule, any row with the same schedule and user but
                // zero time taken is removed. Its SyncPercentage is copied onto the remaining row
                // with those ids and saved to the stored schedule, with null saved as 0.
                if (InProgressList?.Count > 0)
                {
                    for (int i = 0; i < InProgressList.Count; i++)
                    {
                        var templist = assessmentScheduleList.Where(c => c.AssessmentScheduleId == InProgressList[i].AssessmentScheduleId && c.UserId == InProgressList[i].UserId && c.TimeTakenInSeconds == 0).ToList();
                        if (templist?.Count > 0)
                        {
                            for (int j = 0; j < templist.Count; j++)
                            {
                                int? SyncPercentage = templist[j].SyncPercentage;
                                assessmentScheduleList.Remove(templist[j]);
                                AssesmentViewModel assessment = assessmentScheduleList.Where(x => templist[j].AssessmentScheduleId == x.AssessmentScheduleId && templist[j].UserId == x.UserId).FirstOrDefault();
                                if (assessment != null)
                                {
                                    if (assessmentScheduleList?.Count > 0)
                                    {
                                        int index = assessmentScheduleList.IndexOf(assessment);
                                        if (index != -1)
                                        {
                                            var updatescheduleAssessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleList[index].AssessmentScheduleId, assessmentScheduleList[index].MarketId, assessmentScheduleList[index].UserId);
                                                updatescheduleAssessment.SyncPercentage = (SyncPercentage != null) ? (int)SyncPercentage : 0;
                                                App.OfflineDataAccessManager.UpdateAssessmentQuestions(updatescheduleAssessment);
                                                assessmentScheduleList[index].SyncPercentage = SyncPercentage;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // For types other than MyRATING, opening from the dashboard replaces the requested
                // tab with the status stored there.
                var openStatus = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISDASHBOARD);
                if ((!type.Equals("MyRATING", StringComparison.OrdinalIgnoreCase)) && (openStatus.Equals("Y", StringComparison.OrdinalIgnoreCase)))
                {
                    selectedTab = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.STATUS);
                }

                // In progress keeps rows that are finished, marked InProgress, have time taken, or
                // are out of time. The out-of-time test is its three conditions joined by &&,
                // which binds tighter than ||. Open keeps only rows whose StatusId is Open.
                if (!(selectedTab.Equals((int)OpenStatus.Open)))
                {
                    assessmentScheduleList = assessmentScheduleList.Where(asst => ((asst.RemainingPercentage.Contains("100")) || 
                                                                                (asst.StatusId.Equals((int)OpenStatus.InProgress) || 
                                                                                (asst.TimeTakenInSeconds > 0) || 
                                                                                (asst.TotalRemainingTime == "00:00:00") &&
                                                                                 (asst.Duration != "00:00:00") &&
                                                                                  (!string.IsNullOrEmpty(asst.Duration))))).ToList(); // removing (asst.RemainingPercentage == "0%") condition as we have to allow the user to retake the assessment. 
                }
                else
                {
                    assessmentScheduleList = assessmentScheduleList.Where(asst => (asst.StatusId.Equals((int)OpenStatus.Open))).ToList();
                }

                // Team mode discards all of the filtering above and lists the assessmentTeamList
                // rows with status Submitted or Reopen. Offline, that list still holds whatever
                // the last connected load stored.
                if (Mode.Equals("Team"))
                {
                    IsTabVisible = false;

                    assessmentScheduleList.Clear();
                    assessmentScheduleList = assessmentTeamList.Where(assts => assts.StatusId.Equals((int)OpenStatus.Submitted) || assts.StatusId.Equals((int)SubStatus.Reopen)).ToList();
                }
                else { IsTabVisible = true; }

                // A new collection is bound each time, so one change notice refreshes the view.
                // IsRecordVisible switches to the empty state when nothing is left.
                AssessmentScheduleListBind = new ObservableCollection<AssesmentViewModel>(assessmentScheduleList);
                IsRecordVisible = AssessmentScheduleListBind.Count > 0;

                isNavigated = false;
                ShowProgressDialog(false);
            }
            catch (Exception eGetAssessments_EXAM)
            {
                // Any failure clears the guard and hides the list before the alert is shown.
                isNavigated = false;
                IsRecordVisible = false;
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eGetAssessments_EXAM.Message, StaticLanguageTags.Ok, this, true, $"{pageName}GetAssessments");
            }
        }

        public Command RefreshCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    try
                    {
                        // Runs only when the layout is enabled (no progress dialog), no navigation
                        // is under way, and the exam-start state is closed. GetAssessments is not
                        // awaited; it clears isNavigated itself when it finishes or fails.
                        if (LayoutIsEnabled && !isNavigated && !IsExamStarted)
                        {
                            isNavigated = true;
                            if (tab.Equals("EX", StringComparison.OrdinalIgnoreCase)) { GetAssessments("MyRATING", SelectedType); }
                            else if (tab.Equals("EV", StringComparison.OrdinalIgnoreCase)) { GetAssessments("TEAMRATING", SelectedType); }
                        }
                    }
                    catch (Exception eTabSelectedCommand_TAB)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eTabSelectedCommand_TAB.Message, StaticLanguageTags.Ok, this, true, $"{pageName}TAbSelectedCommand");
                    }
                });
            }
        }

        public async void QuestionDownload(int indexofElement)
        {
            try
            {
                // Downloads the questions for the row at the index and stores them with the row's
                // schedule, unless that schedule is already stored for the same ids and exam type.
                if (await AssessmentScheduleHasData(indexofElement))
                {
                    var LocalAssessmentSchedule = AssessmentScheduleListBind[indexofElement];
                    int assessmentScheduleId = LocalAssessmentSchedule.AssessmentScheduleId;
                    int assessmentMarketId = LocalAssessmentSchedule.MarketId;
                    int assessmentUserId = LocalAssessmentSchedule.UserId;
                    string assessmentExamType = LocalAssessmentSchedule.ExamType;
                    int AssessmentScheduleExamId = LocalAssessmentSchedule.AssessmentScheduleExamId;
                    string SubType = "M";
                    
                    AssesmentQuestions.Clear();
                    ShowProgressDialog(true);
                    await Task.Delay(40);
                    // OnQuestionDownload runs on a long-running task. Unwrap makes the await wait
                    // for the async download itself, not just for the task to start.
                    await Task.Factory.StartNew(async () =>
                    {
                        await OnQuestionDownload(assessmentScheduleId, assessmentUserId, assessmentMarketId, AssessmentScheduleExamId, SubType);
                    }, TaskCreationOptions.LongRunning).Unwrap();
                    ShowProgressDialog(false);
                    // If the service returned null, OnQuestionDownload leaves AssesmentQuestions
                    // null and no message is shown.
                    if (AssesmentQuestions != null)
                    {
                        if (AssesmentQuestions.Count > 0)
                        {
                            if (!App.LocalDBManager.ValidateAssessmentScheduleDetailbyId(assessmentScheduleId, assessmentMarketId, assessmentUserId, assessmentExamType))
                            {
                                // The stored copy is written by async void helpers that each wait
                                // 100 ms, so these calls return before the rows exist.
                                // ScheduleStartDate and ScheduleEndDate must have values, or
                                // .Value throws into the catch below.
                                App.OfflineDataAccessManager.InsertAssessmentDetails(LocalAssessmentSchedule.AssessmentCode, assessmentScheduleId, LocalAssessmentSchedule.StatusDescription, LocalAssessmentSchedule.StatusId,
                                    LocalAssessmentSchedule.AssessmentTitle, assessmentMarketId, LocalAssessmentSchedule.ScheduleStartDate.Value, LocalAssessmentSchedule.ScheduleEndDate.Value,
                                    LocalAssessmentSchedule.StartDate, LocalAssessmentSchedule.EndDate, LocalAssessmentSchedule.Duration, LocalAssessmentSchedule.IsShowResultToAttendees,
                                    LocalAssessmentSchedule.ExamType, LocalAssessmentSchedule.FName, LocalAssessmentSchedule.LName, LocalAssessmentSchedule.Name, LocalAssessmentSchedule.UserId, LocalAssessmentSchedule.Designation, LocalAssessmentSchedule.AssessmentScheduleExamId);
                                App.OfflineDataAccessManager.SaveQuestionsAndAnswers(AssesmentQuestions, assessmentMarketId, assessmentUserId);
                                UpdateAssessmentTotal(assessmentScheduleId, assessmentMarketId, assessmentUserId);
                                var downloadAssessement = globalAlert.GetLanguageText("MobileTag_YouhavesuccessfullydownloadAssessment", Resx.AppResources.MobileTag_YouhavesuccessfullydownloadAssessment);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, downloadAssessement, StaticLanguageTags.Ok);
                                await Task.Delay(100);
                                // RefreshCommand reloads the list after the user closes the
                                // success alert.
                                RefreshCommand.Execute("");
                                await Task.Delay(100);
                            }
                            else
                            {
                                var downloadedAssessement = globalAlert.GetLanguageText("MobileTag_YouhavealreadydownloadedtheAssessment", Resx.AppResources.MobileTag_YouhavealreadydownloadAssessment);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, downloadedAssessement, StaticLanguageTags.Ok);
                            }
                        }
                        else
                        {
                            var SelectedQuestionEmpty = globalAlert.GetLanguageText("MobileTag_SelectedQuestionEmpty", Resx.AppResources.MobileTag_SelectedQuestionEmpty);
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName,SelectedQuestionEmpty, StaticLanguageTags.Ok);
                        }
                    }

                }
            }
            catch (Exception eQuestionDownload)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eQuestionDownload.Message, StaticLanguageTags.Ok, this, true, $"{pageName}QuestionDownload");
            }
            finally
            {
                // isNavigated is cleared in every case so the other commands work again.
                isNavigated = false;
            }
        }

        private async Task OnQuestionDownload(int assessmentScheduleId, int assessmentUserId, int assessmentMarketId, int AssessmentScheduleExamId, string SubType)
        {
            try
            {
                // Replaces AssesmentQuestions with the server result, then reorders it so each
                // parent question is followed by its child questions.
                AssesmentQuestions = await App.ServiceManager.GetAssessmentQuestion(assessmentScheduleId, assessmentUserId, assessmentMarketId, AssessmentScheduleExamId, SubType);
                if (AssesmentQuestions?.Count > 0)
                {
                    // Visible rows with a nonzero QuestionOrder are the parents, and hidden rows
                    // with order 0 are the children. Each set is sorted by QuestionOrder, then
                    // AssessmentQuestionId. Rows that fit neither set are dropped.
                    var templistwithorder = AssesmentQuestions.Where(list => list.IsHide == false && list.QuestionOrder != 0).OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId).ToList();
                    var templistwithoutorder = AssesmentQuestions.Where(list => list.IsHide == true && list.QuestionOrder == 0).OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId).ToList();

                    AssesmentQuestions.Clear();
                    #region Grouping Child Question
                    // Parents are grouped by question bank id in first-seen order. For each group,
                    // the hidden rows whose QuestionBankId equals a member's nonzero
                    // ChildQuestionId are appended after the group. For example, bank 10 rows
                    // naming child 20 are followed by the hidden bank 20 rows. Children that no
                    // parent names are left out.
                    var groupquestions = templistwithorder.GroupBy(list => list.QuestionBankId);
                    foreach (var AQ in groupquestions)
                    {
                        var tempchildlist = new List<AssesmentViewModel>();
                        foreach (var item in AQ)
                        {
                            if (item.ChildQuestionId != 0)
                            {
                                if (templistwithoutorder.Where(list => list.QuestionBankId == item.ChildQuestionId).ToList()?.Count != 0)
                                {
                                    tempchildlist.AddRange(templistwithoutorder.Where(list => list.QuestionBankId == item.ChildQuestionId).ToList().OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId));
                                }
                            }
                        }
                        AssesmentQuestions.AddRange(AQ);
                        if(tempchildlist?.Count>0)
                        AssesmentQuestions.AddRange(tempchildlist);
                    }
                    #endregion
                }
            }
            catch (Exception eOnQuestionDownload)
            {
                // A failure hides the progress dialog and shows an alert. AssesmentQuestions may
                // be left empty or only partly rebuilt.
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eOnQuestionDownload.Message, StaticLanguageTags.Ok, this, true, $"{pageName}OnQuestionDownload");
            }
        }

        public async void TakeAssessment(int indexofElement)
        {
            ShowProgressDialog(true);
            await Task.Delay(50);
            try
            {
                // Selects the row at the index, storing its market, schedule and user in the
                // fields that StartAssessmentCommand reads. Only when its questions are stored
                // locally does it send "Y" on ToolBarItems, store the ids in preferences, dim the
                // layout and open the exam-start state. Otherwise it asks the user to download the
                // assessment first.
                if (await AssessmentScheduleHasData(indexofElement))
                {
                    var LocalAssessmentSchedule = AssessmentScheduleListBind[indexofElement];
                    marketId = LocalAssessmentSchedule.MarketId;
                    assessmentScheduleId = LocalAssessmentSchedule.AssessmentScheduleId;
                    assessmentUserId = LocalAssessmentSchedule.UserId;
                    if (App.LocalDBManager.ValidateQuestionAnswerDetailbyId(assessmentScheduleId, marketId, assessmentUserId))
                    {
                        MessagingCenter.Send("Y", Global.Constants.ToolBarItems);
                        DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.ASSESSMENTSCHEDULEID, assessmentScheduleId);
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID).Equals(marketId))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, marketId);
                            await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERID), marketId);
                        }
                        DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.SELECTEDUSERID, assessmentUserId);
                        LayoutRootOpacity = (decimal).1;
                        IsExamStarted = true;
                    }
                    else
                    {
                        var downloadAssessement = globalAlert.GetLanguageText("MobileTag_Downloadassessmentproceedfurther", Resx.AppResources.MobileTag_Downloadassessmentproceedfurther);
                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, downloadAssessement, StaticLanguageTags.Ok);
                    }
                }
            }
            catch (Exception eTakeAssessment)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eTakeAssessment.Message, StaticLanguageTags.Ok, this, true, $"{pageName}TakeAssessment");
            }
            finally
            {
                ShowProgressDialog(false);
            }
        }

        public async void UpdateAssessmentTotal(int assessmentScheduleId, int assessmentMarketId, int userId)
        {
            try
            {
               
                var localexamtable = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, assessmentMarketId, userId);

                if (localexamtable.Count > 0)
                {
                    // Counts distinct question bank ids, so several rows sharing a bank count
                    // once; for example, bank ids 5, 5 and 7 give 2. The count is saved as
                    // TotalQuestions after UpdateAssessmentQuestions' 100 ms delay.
                    var totalExamCount = localexamtable.GroupBy(q => (int)q.QuestionBankId).Select(d => d.First()).ToList().Count;
                    var assessmentscheduleDetails = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleId, assessmentMarketId, userId);
                    if (assessmentscheduleDetails != null)
                    {
                        assessmentscheduleDetails.TotalQuestions = totalExamCount;
                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessmentscheduleDetails);
                    }
                }
            }
            catch (Exception eUpdateAssessment)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eUpdateAssessment.Message, StaticLanguageTags.Ok, this, true, $"{pageName}UpdateAssessmentTotal");
            }
        }

        private async void UpdateAssessmentExamLanguage(int assessmentScheduleId, int assessmentMarketId, int ChosenLanguage, int userId)
        {
            try
            {
                var localexamtable = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, assessmentMarketId, userId);

                if (localexamtable.Count > 0)
                {                   
                        var totalExamCount = localexamtable.GroupBy(q => (int)q.QuestionBankId).Select(d => d.First()).ToList().Count;
                        var assessmentscheduleDetails = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleId, assessmentMarketId, userId);
                        if (assessmentscheduleDetails != null)
                        {
                            // The language index is stored as ChosenLanguage, where
                            // ContinueAssessment later reads 0 as English and 1 as Regional. The
                            // question total is refreshed at the same time.
                            assessmentscheduleDetails.ChosenLanguage = ChosenLanguage;
                            assessmentscheduleDetails.TotalQuestions = totalExamCount;
                            App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessmentscheduleDetails);
                        }                    
                }
            }
            catch (Exception eUpdateAssessment)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eUpdateAssessment.Message, StaticLanguageTags.Ok, this, true, $"{pageName}UpdateAssessmentExamLanguage");
            }
        }

        public async Task<bool> AssessmentScheduleHasData(int index)
        {
            try
            {
                // True when the index is not -1 and is below the bound list's count. A null list
                // gives false, because the lifted comparison is false.
                if ((AssessmentScheduleListBind?.Count > index) && (index != -1))
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception eAssessmentScheduleHasData)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eAssessmentScheduleHasData.Message, StaticLanguageTags.Ok, this, true, $"{pageName}AssessmentScheduleHasData");
                return false;
            }
        }

        /// <summary>
        /// Backing value for the activity indicator. _ActIndRunning wraps it and ActIndRunning
        /// wraps that, and both setters raise ActIndRunning, so bindings on either name update.
        /// </summary>
        private bool dtn;

        public bool ActIndRunning
        {
            get
            {
                return _ActIndRunning;
            }
            set
            {
                if (_ActIndRunning != value)
                {
                    _ActIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }

        /// <summary>
        /// Wraps the public isNavigated field. Code that writes the field directly raises no change
        /// notice.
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
                    RaisePropertyChanged(nameof(IsNavigated));
                }
            }
        }

        public bool _ActIndRunning
        {
            get
            {
                return dtn;
            }
            set
            {
                if (dtn == value) return;
                dtn = value;
                RaisePropertyChanged(nameof(ActIndRunning));
                RaisePropertyChanged(nameof(_ActIndRunning));
            }
        }

        public bool isNavigated = false;

        /// <summary>
        /// Backing value for the layout opacity, wrapped by _LayoutRootOpacity and then by
        /// LayoutRootOpacity in the same two-layer way as dtn.
        /// </summary>
        private decimal dto;

        public decimal _LayoutRootOpacity
        {
            get
            {
                return dto;
            }
            set
            {
                if (Decimal.Equals(dto, value)) return;
                dto = value;
                RaisePropertyChanged(nameof(LayoutRootOpacity));
                RaisePropertyChanged(nameof(_LayoutRootOpacity));
            }
        }
        public decimal LayoutRootOpacity
        {
            get { 
                return _LayoutRootOpacity; }
            set
            {
                if (_LayoutRootOpacity != value)
                {
                    _LayoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }

        public bool LayoutIsEnabled
        {
            get
            {
                return _LayoutIsEnabled;
            }
            set
            {
                if (_LayoutIsEnabled == value) return;
                _LayoutIsEnabled = value;
                RaisePropertyChanged(nameof(LayoutIsEnabled));
            }
        }

        /// <summary>
        /// Showing sets the indicator, dims the layout to 0.2 and disables it; hiding restores
        /// opacity 1 and re-enables the layout. RefreshCommand checks LayoutIsEnabled, so refreshes
        /// are ignored while progress is shown. Any exception here is ignored.
        /// </summary>
        public void ShowProgressDialog(bool ShowHide)
        {
            try
            {
                if (ShowHide)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = (decimal).2;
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

        /// <summary>
        /// Returns the stored schedules for the market whose ExamType equals type and whose time
        /// taken is nonzero. The play action is hidden when all questions are attended or when the
        /// whole duration has been used.
        /// </summary>
        public async Task<List<AssesmentViewModel>> GetInProgressList(string type)
        {
            var inProgressTemplate = new List<AssesmentViewModel>();
            try
            {
                var assessmentsOffline = await App.OfflineDataAccessManager.AssessmentScheduleExists(marketId, type);
                if (assessmentsOffline?.Count > 0)
                {


                    inProgressTemplate = assessmentsOffline.Where(c => c.TimeTakenInSeconds != 0 && c.ExamType == type).ToList();
                    inProgressTemplate.Where(c => c.TotalQuestions == c.Attendedquestions).ForEach(x => x.IsPlayVisible = false);

                    // The duration check runs only when the first row's Duration is non-empty.
                    // Duration is parsed as a time of day, so "00:30:00" gives 1800 seconds, and a
                    // row with 1800 seconds taken loses its play action.
                    if ((inProgressTemplate.Count > 0) && (!inProgressTemplate[0].Duration.Equals(string.Empty)))
                    {
                        inProgressTemplate.Where(c => !c.Duration.Equals(string.Empty) && c.TimeTakenInSeconds == Convert.ToDateTime(c.Duration).TimeOfDay.TotalSeconds).ForEach(x => x.IsPlayVisible = false);
                    }
                }
                return inProgressTemplate;
            }
            catch (Exception eGetInProgressList)
            {
                // On failure the alert is shown and whatever list was built so far is returned,
                // possibly empty.
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, eGetInProgressList.Message, StaticLanguageTags.Ok, this, true, $"{pageName}GetInProgressList");
                return inProgressTemplate;
            }
        }
        #endregion

        #region MultiLang
        /// <summary>
        /// Each localized text is fetched through GetLanguageText on every read, passing a tag and
        /// a resource string.
        /// </summary>
        public string Assessment => globalAlert.GetLanguageText("MobileTag_MyAssessments", Resx.AppResources.MobileTag_MyAssessments);
        public string Static_Inprogress => globalAlert.GetLanguageText("Common_Inprogress", Resx.AppResources.Common_Inprogress);
        public string Static_Open => globalAlert.GetLanguageText("Common_Open", Resx.AppResources.Common_Open);
        public string Static_Completed => globalAlert.GetLanguageText("Common_Completed", Resx.AppResources.Completed);
        public string Common_Back => globalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back);
        public string Assessment_Assessment => globalAlert.GetLanguageText("Common_Assessment", Resx.AppResources.Common_Assessment);
        public string TeamEvaluation => globalAlert.GetLanguageText("Common_TeamCoaching", Resx.AppResources.TeamEvaluation);
        public string NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", Resx.AppResources.Common_NoRecordsFound);
        public string ChooseLanguage => globalAlert.GetLanguageText("MobileTag_ChoosePreferredLanguage", Resx.AppResources.ChooseLanguage);
        public string Start_Assessment => globalAlert.GetLanguageText("MobileTag_StartAssessment", Resx.AppResources.Start_Assessment);
        public string OkText => StaticLanguageTags.Ok;
        public string CancelText => StaticLanguageTags.Cancel;
        public string StartAssessment => globalAlert.GetLanguageText("MobileTag_StartAssessment", Resx.AppResources.StartAssessment);
        public string PerformanceEnhancement => globalAlert.GetLanguageText("Common_PerformanceEnhancement", Resx.AppResources.PerformanceEnhancement);
        public string MyEnhancement => globalAlert.GetLanguageText("Common_MyEnhancement", Resx.AppResources.MyEnhancement);
        public string TeamEnhancement => globalAlert.GetLanguageText("Common_TeamEnhancement", Resx.AppResources.TeamEnhancement);


        #endregion

    }
}
