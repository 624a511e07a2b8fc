/*
 * Lists a user's assessments, either their own ("EXAM") or their team's ("TEAMEVALMOBILE"), under
 * an Open tab and an In-progress tab. Init loads privileges and then GetAssessments, which merges
 * stored in-progress rows with the server list (or reads the offline store when disconnected),
 * then filters, orders and publishes them as AssessmentScheduleListBind. Row actions take an index
 * into that list. QuestionDownload stores questions offline and TakeAssessment records the chosen
 * ids. StartAssessmentCommand or ContinueAssessment then write language, schedule, market and user
 * preferences before pushing ExaminationDetailsPageModel.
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
using Xamarin.Forms.Internals;
namespace GALTETRO
{
    /// <summary>
    /// Derives from FreshMvvm's FreshBasePageModel, which supplies CoreMethods for navigation and
    /// alerts, CurrentPage, RaisePropertyChanged and the Init and ViewIsAppearing hooks overridden
    /// below.
    /// </summary>
    public class ExaminationListingPageModel : FreshBasePageModel
    {
        #region Variables
        /// <summary>
        /// userId is read from preferences in the constructor and sent to the list and privilege
        /// services. submit, evaluate and notEvaluate are not assigned in this class, so unless
        /// they are set from outside they reach GetAssessmentList as 0. When isTeamAssessment is 1,
        /// Init opens the team list; GetuserPrivilegeDetails also sets it to 1 when only the team
        /// tab is allowed.
        /// </summary>
        public int userId = -1, submit,evaluate,notEvaluate, isTeamAssessment;
        /// <summary>
        /// Backs ShowRecord, which GetuserPrivilegeDetails sets true only when the privilege list
        /// is non-empty and at least one assessment tab is allowed.
        /// </summary>
        private bool _ShowRecord = false;
        /// <summary>
        /// Grid column indices for the two tab headers. GetuserPrivilegeDetails swaps them to 1 and
        /// 0 when only the team tab is visible, so that tab takes the first column.
        /// </summary>
        private double _MyAssessmentColumn = 0;
        private double _TeamAssessmentColumn = 1;
        private bool _MyAssessmentTabVisible = true;
        private bool _TeamAssessmentTabVisible = true;
        /// <summary>
        /// Set once the first list load has been started. Init sets it early in the team-assessment
        /// case, so the explicit GetAssessments branch runs instead of TabSelectedCommand.
        /// </summary>
        bool isPageLoaded = false;
        /// <summary>
        /// isNavigate guards BackCommand against double taps. isNavigated guards
        /// StartAssessmentCommand, TabSelectedCommand and RefreshCommand. It is cleared by
        /// GetAssessments, Init, ViewIsAppearing, the QuestionDownload finally block and error
        /// paths, but not by a successful push in StartAssessmentCommand.
        /// </summary>
        bool isNavigate = false;
        public bool isNavigated;
        /// <summary>
        /// Backs IsExamStarted. TakeAssessment sets it after finding the questions stored locally.
        /// While it is true, BackCommand only leaves this state instead of leaving the page, and
        /// RefreshCommand does nothing.
        /// </summary>
        bool _isExamStarted = false;
        /// <summary>
        /// cnf backs _ActIndRunning and cng backs _LayoutRootOpacity. cng starts at 0 until the
        /// constructor's ShowProgressDialog(false) sets the opacity to 1.
        /// </summary>
        private bool cnf;
        private decimal cng;
        /// <summary>
        /// marketId starts from the stored MARKETID and is overwritten by TakeAssessment with the
        /// chosen row's market; later list loads then use that value. assessmentScheduleId and
        /// assessmentUserId stay -1 until TakeAssessment sets them, and StartAssessmentCommand
        /// reads them, so that command has to run after TakeAssessment.
        /// </summary>
        int marketId = -1, assessmentScheduleId = -1, assessmentUserId = -1;
        /// <summary>
        /// Working list that GetAssessments clears, fills, filters and reorders before copying it
        /// into AssessmentScheduleListBind.
        /// </summary>
        List<AssesmentViewModel> assessmentScheduleList = new List<AssesmentViewModel>();
        ObservableCollection<AssesmentViewModel> _assessmentScheduleListBind = new ObservableCollection<AssesmentViewModel>();
        /// <summary>
        /// Filled by OnQuestionDownload on a background task and read by QuestionDownload once that
        /// task has finished. QuestionDownload clears it before each download, and
        /// OnQuestionDownload then replaces it with the service result.
        /// </summary>
        List<AssesmentViewModel> AssesmentQuestions = new List<AssesmentViewModel>();
        /// <summary>
        /// Shared helper for localized text lookups and for error alerts. Each alert receives this
        /// page model and a source label built from pageName.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert(); //For Language handling
        #endregion
        /// <summary>
        /// Starts at -1 so that the constructor's assignment of 0 is a change and raises a
        /// notification.
        /// </summary>
        int _languageSelectedIndex = -1;
        /// <summary>
        /// Reads user, market and team flag from IUserPreferences. Field initializers, including
        /// pageName, have already run at this point, so the catch can label errors with it.
        /// </summary>
        public ExaminationListingPageModel()
        {
            try
            {
                // Resets the busy state: ActIndRunning false, LayoutIsEnabled true and opacity 1.
                // Setting the opacity raises LayoutRootOpacity because cng starts at 0.
                ShowProgressDialog(false);
                LayoutRootOpacity = Decimal.One;
                // Index 0 selects the first LanguageBind entry. StartAssessmentCommand maps 0 and
                // 1 to the LanguageCode preference.
                LanguageSelectedIndex = 0;
                LanguageBind = new List<string> {
                       "English",
                       "Regional",
                   };
                userId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.MARKETID);
                // When this stored flag is 1, Init switches to the team list and writes the flag
                // back to 0.
                isTeamAssessment = DependencyService.Get<IUserPreferences>().GetInt(Constants.ISTEAMASSESSMENT);
            }
            catch (Exception ex)
            {
                globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Constructor");
            }
        }
        /// <summary>
        /// Like the other bindable properties here, the setter raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        public bool ShowRecord
        {
            get
            {
                return _ShowRecord;

            }
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value;
                    RaisePropertyChanged("ShowRecord");
                }
            }
        }
        public double MyAssessmentColumn
        {
            get
            {
                return _MyAssessmentColumn;

            }
            set
            {
                if (_MyAssessmentColumn != value)
                {
                    _MyAssessmentColumn = value;
                    RaisePropertyChanged("MyAssessmentColumn");
                }
            }
        }
        public double TeamAssessmentColumn
        {
            get
            {
                return _TeamAssessmentColumn;

            }
            set
            {
                if (_TeamAssessmentColumn != value)
                {
                    _TeamAssessmentColumn = value;
                    RaisePropertyChanged("TeamAssessmentColumn");
                }
            }
        }
        /// <summary>
        /// Set from the privilege list in GetuserPrivilegeDetails. It defaults to true, so a failed
        /// privilege call leaves both tabs shown.
        /// </summary>
        public bool MyAssessmentTabVisible
        {
            get
            {
                return _MyAssessmentTabVisible;

            }
            set
            {
                if (_MyAssessmentTabVisible != value)
                {
                    _MyAssessmentTabVisible = value;
                    RaisePropertyChanged("MyAssessmentTabVisible");
                }
            }
        }
        public bool TeamAssessmentTabVisible
        {
            get
            {
                return _TeamAssessmentTabVisible;

            }
            set
            {
                if (_TeamAssessmentTabVisible != value)
                {
                    _TeamAssessmentTabVisible = value;
                    RaisePropertyChanged("TeamAssessmentTabVisible");
                }
            }
        }

        /// <summary>
        /// Localized back label, looked up by key through globalAlert with the compiled resource
        /// string passed as the second argument. The lookup runs on every read.
        /// </summary>
        public string Tag_Back { get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); } }

        /// <summary>
        /// GetAssessments replaces this collection as a whole. The row methods index into it, so an
        /// index coming from the view has to refer to the current collection's order.
        /// </summary>
        public ObservableCollection<AssesmentViewModel> AssessmentScheduleListBind
        {
            get { return _assessmentScheduleListBind; }
            set
            {
                if (_assessmentScheduleListBind != value)
                {
                    _assessmentScheduleListBind = value;
                    RaisePropertyChanged("AssessmentScheduleListBind");
                }
            }
        }
        public bool IsExamStarted
        {
            get
            {
                return _isExamStarted;
            }
            set
            {
                if (_isExamStarted != value)
                {
                    _isExamStarted = value;
                    RaisePropertyChanged("IsExamStarted");
                }
            }
        }
        /// <summary>
        /// Bound to the language picker over LanguageBind. StartAssessmentCommand maps 0 and 1 to
        /// the LanguageCode preference. Any other value leaves that preference as it was, but is
        /// still stored as the assessment's ChosenLanguage.
        /// </summary>
        public int LanguageSelectedIndex
        {
            get
            {
                return _languageSelectedIndex;
            }
            set
            {
                if (_languageSelectedIndex != value)
                {
                    _languageSelectedIndex = value;
                    RaisePropertyChanged("LanguageSelectedIndex");
                }
            }
        }
        List<string> _languageBind = new List<string>();
        /// <summary>
        /// Picker items; their positions 0 and 1 are the LanguageSelectedIndex values the commands
        /// map.
        /// </summary>
        public List<string> LanguageBind
        {
            get { return _languageBind; }
            set
            {
                if (_languageBind != value)
                {
                    _languageBind = value;
                    RaisePropertyChanged("LanguageBind");
                }
            }
        }

        #region Bindable Properties 
        bool _isRecordVisible = true;
        /// <summary>
        /// True when the last load produced at least one row; set to false when loading fails.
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

        bool _IsTabVisible = true;
        /// <summary>
        /// GetAssessments sets this false only for a non-EXAM list opened from the dashboard, where
        /// the list is narrowed to one assessment. Otherwise it is true.
        /// </summary>
        public bool IsTabVisible
        {
            get
            {
                return _IsTabVisible;
            }
            set
            {
                if (_IsTabVisible != value)
                {
                    _IsTabVisible = value;
                    RaisePropertyChanged("IsTabVisible");
                }
            }
        }

        ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();
        /// <summary>
        /// Holds the Open and In-progress tab entries built in Init. GetAssessments finds the entry
        /// to highlight by comparing TabName with the localized Static_Open and Static_Inprogress
        /// texts, so those must return the same text at both times.
        /// </summary>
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
        #endregion

        #region Public Properties          

        /// <summary>
        /// Remembers the type string of the most recent GetAssessments call.
        /// </summary>
        public string ExamTypeStr = string.Empty;
        /// <summary>
        /// Either "EX" or "EV". RefreshCommand and Init map "EX" to the "EXAM" list and "EV" to the
        /// "TEAMEVALMOBILE" list, and the value is passed as init data to
        /// ExaminationDetailsPageModel. Only Init changes it; TabSelectedCommand does not, so a
        /// refresh reloads the type chosen in Init.
        /// </summary>
        public string tab = "EX";
        /// <summary>
        /// Prefix for the source label given to error alerts, for example pageName + "BackCommand".
        /// </summary>
        public string pageName = ($"{AppResources.ExamListing}- ");
        /// <summary>
        /// 1 selects the Open tab and any other value selects In-progress. Init replaces it with
        /// the stored STATUS when the ISDASHBOARD preference is "Y".
        /// </summary>
        public int SelectedType = 1;
        #endregion
        /// <summary>
        /// Backs LayoutIsEnabled. ShowProgressDialog sets it false while busy, and RefreshCommand
        /// checks it so that a refresh during loading is ignored.
        /// </summary>
        bool _LayoutIsEnabled = true;

        #region Commands
        /// <summary>
        /// Each read builds a new Command around the same handler. Because of that, the isNavigate
        /// field blocks a second tap, not the Command instance.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // isNavigate stays true after a successful push or pop. Only the
                        // started-exam branch, the catch and Init clear it again.
                        if (!isNavigate)
                        {
                            isNavigate = true;
                            // When App.IsfromNavigation is set, the stored market is reset to 0
                            // and the home page is pushed instead of popping this page.
                            if (App.IsfromNavigation)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, 0);
                                await CoreMethods.PushPageModel<HomePageModel>();
                            }
                            else
                            {
                                // While an exam is started, back only cancels that state and keeps
                                // the user on this page. It sends "N" on the ToolBarItems topic,
                                // mirroring the "Y" that TakeAssessment sends, clears both guard
                                // flags and restores the opacity to 1.
                                if (IsExamStarted)
                                {
                                    MessagingCenter.Send<string>("N", Constants.ToolBarItems);
                                    isNavigate = false;
                                    isNavigated = false;
                                    IsExamStarted = false;
                                    LayoutRootOpacity = Decimal.One;
                                }
                                else
                                {
                                    await CoreMethods.PopPageModel(false, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Clearing the flag lets the user try back again after a failure.
                        isNavigate = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Starts the exam prepared by TakeAssessment, using the schedule, market and user held in
        /// the fields that method set.
        /// </summary>
        public Command StartAssessmentCommand
        {
            get
            {
                return new Command(async () =>
               {
                   try
                   {
                       // isNavigated stays true after a successful push. ViewIsAppearing clears it
                       // when this page shows again, so a second tap while leaving is ignored.
                       if (!isNavigated)
                       {
                           isNavigated = true;
                           // The picker choice becomes the global LanguageCode preference; indexes
                           // other than 0 and 1 leave it unchanged.
                           if (LanguageSelectedIndex == 0)
                           {
                               DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", 0);
                           }
                           else if (LanguageSelectedIndex == 1)
                           {
                               DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", 1);
                           }
                           // Shows the busy state, then yields for 40 ms so the UI can draw the
                           // indicator before the following work runs.
                           ShowProgressDialog(true);
                           await Task.Delay(40);
                           // Stores the chosen language and the distinct-question total on the
                           // local assessment record. The method is async void and is not awaited,
                           // but it has no await outside its catch, so its body runs to its end
                           // before the next line unless it throws.
                           UpdateAssessmentExamLanguage(assessmentScheduleId, marketId, LanguageSelectedIndex, assessmentUserId);
                           DependencyService.Get<IUserPreferences>().SetInt(Constants.ASSESSMENTSCHEDULEID, assessmentScheduleId);
                           // The market preference and the user-type details are refreshed only
                           // when the row's market differs from the stored one.
                           if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(marketId))
                           {
                               DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, marketId);
                               await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), marketId);
                           }
                           DependencyService.Get<IUserPreferences>().SetInt(Constants.SELECTEDUSERID, assessmentUserId);
                           // tab is handed to the details page as init data. The lines after this
                           // run once the push has completed.
                           await CoreMethods.PushPageModel<ExaminationDetailsPageModel>(tab, false);
                           // Leaves the started state, so the page is back to normal when the user
                           // returns.
                           LayoutRootOpacity = Decimal.One;
                           IsExamStarted = false;
                           ShowProgressDialog(false);
                       }
                   }
                   catch (Exception ex)
                   {
                       // Clearing the guard on failure allows another attempt.
                       isNavigated = false;
                       ShowProgressDialog(false);
                       await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "StartAssessmentCommand");
                   }
               });
            }
        }

        /// <summary>
        /// Resumes a row directly from the bound list. Unlike StartAssessmentCommand, it takes the
        /// language from the row's ChosenLanguage, does not check for locally stored questions, and
        /// does not touch the guard flags or IsExamStarted.
        /// </summary>
        public async void ContinueAssessment(int index)
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(40);
                // An index outside the bound list skips everything, so only the progress indicator
                // is hidden.
                if (await AssessmentScheduleHasData(index))
                {
                    var assessment = AssessmentScheduleListBind[index];
                    // A ChosenLanguage other than 0 or 1 leaves LanguageCode unchanged.
                    if (assessment.ChosenLanguage == 0)
                    {
                        DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", 0);
                    }
                    else if (assessment.ChosenLanguage == 1)
                    {
                        DependencyService.Get<IUserPreferences>().SetInt("LanguageCode", 1);
                    }
                    // Writes the schedule id under the literal key "AssessmentScheduleId".
                    DependencyService.Get<IUserPreferences>().SetInt("AssessmentScheduleId", assessment.AssessmentScheduleId);
                    // Same market check as in StartAssessmentCommand, using the row's MarketId.
                    if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(assessment.MarketId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, assessment.MarketId);
                        await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), assessment.MarketId);
                    }
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.SELECTEDUSERID, assessment.UserId);
                    await CoreMethods.PushPageModel<ExaminationDetailsPageModel>(tab, false);
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ContinueAssessment");
            }
        }
        /// <summary>
        /// Loads the list for the type string passed as the command parameter, such as "EXAM" or
        /// "TEAMEVALMOBILE", keeping SelectedType. A parameter that is not a string becomes null.
        /// GetAssessments then fails on type.Equals, catches the exception itself, hides the
        /// progress and clears isNavigated.
        /// </summary>
        public Command TabSelectedCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            await GetAssessments(data as string, SelectedType);
                            isNavigated = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "TAbSelectedCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Reloads the current list only when the layout is enabled, no navigation is pending and
        /// no exam is started.
        /// </summary>
        public Command RefreshCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        if (LayoutIsEnabled && !isNavigated && !IsExamStarted)
                        {
                            #region Refresh Code can be added here
                            // GetAssessments is started without being awaited. It clears
                            // isNavigated itself when it finishes or fails, so the guard stays set
                            // while the load runs.
                            isNavigated = true;
                            if (tab.Equals("EX", StringComparison.OrdinalIgnoreCase))
                            {
                                GetAssessments("EXAM", SelectedType);
                            }
                            else if (tab.Equals("EV", StringComparison.OrdinalIgnoreCase))
                            {
                                GetAssessments("TEAMEVALMOBILE", SelectedType);
                            }
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "TAbSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Downloads the questions of the row at indexofElement. If that assessment is not yet
        /// stored, it saves the details and questions in the offline store, updates the question
        /// total and confirms with an alert.
        /// </summary>
        public async void QuestionDownload(int indexofElement)
        {
            try
            {

                if (await AssessmentScheduleHasData(indexofElement))
                {
                    AssesmentViewModel LocalAssessmentSchedule = AssessmentScheduleListBind[indexofElement];
                    // Values are read into locals up front and the row object itself is kept, so
                    // replacing AssessmentScheduleListBind in the meantime does not change what is
                    // saved. SubType "A" is passed on as it is.
                    int assessmentScheduleId = LocalAssessmentSchedule.AssessmentScheduleId;
                    int assessmentMarketId = LocalAssessmentSchedule.MarketId, assessmentUserId = LocalAssessmentSchedule.UserId, AssessmentScheduleExamId = LocalAssessmentSchedule.AssessmentScheduleExamId;
                    string SubType = "A", assessmentExamType = LocalAssessmentSchedule.ExamType;
                    // Empties the shared list before the download; OnQuestionDownload then assigns
                    // the service result to the field.
                    AssesmentQuestions.Clear();
                    ShowProgressDialog(true);
                    await Task.Delay(40);
                    // StartNew with an async lambda returns a Task<Task>. Unwrap makes this await
                    // wait until OnQuestionDownload has fully completed, not just until it first
                    // yields. LongRunning hints the scheduler to use a dedicated thread.
                    await Task.Factory.StartNew(async () =>
                    {
                        #region GetQuestions

                        await OnQuestionDownload(assessmentScheduleId, assessmentUserId, assessmentMarketId, AssessmentScheduleExamId, SubType);

                        #endregion

                        #region Save Question in Locally     
                    }, TaskCreationOptions.LongRunning).Unwrap();
                    ShowProgressDialog(false);
                    // A null result from the question service skips every alert; an empty list
                    // shows the empty-selection message.
                    if (AssesmentQuestions != null)
                    {
                        if (AssesmentQuestions.Count > 0)
                        {
                            // When this check returns false, the assessment details and questions
                            // are inserted. When it returns true, the already-downloaded message
                            // is shown and nothing is saved.
                            bool assessmentYetToDownload = App.LocalDBManager.ValidateAssessmentScheduleDetailbyId(assessmentScheduleId, assessmentMarketId, assessmentUserId, assessmentExamType);
                            if (!assessmentYetToDownload)
                            {
                                // ScheduleStartDate and ScheduleEndDate are read with .Value, so a
                                // row missing either date throws InvalidOperationException, which
                                // the catch reports.
                                App.OfflineDataAccessManager.InsertAssessmentDetails(LocalAssessmentSchedule.AssessmentCode,
                                    assessmentScheduleId,
                                    LocalAssessmentSchedule.StatusDescription,
                                     LocalAssessmentSchedule.StatusId,
                                     LocalAssessmentSchedule.AssessmentTitle,
                                    assessmentMarketId,
                                    LocalAssessmentSchedule.ScheduleStartDate.Value,
                                    LocalAssessmentSchedule.ScheduleEndDate.Value,
                                    LocalAssessmentSchedule.StartDate,
                                     LocalAssessmentSchedule.EndDate,
                                    LocalAssessmentSchedule.Duration,
                                    LocalAssessmentSchedule.IsShowResultToAttendees,
                                    LocalAssessmentSchedule.ExamType,
                                    LocalAssessmentSchedule.FName,
                                    LocalAssessmentSchedule.LName,
                                    LocalAssessmentSchedule.Name,
                                     LocalAssessmentSchedule.UserId,
                                    LocalAssessmentSchedule.Designation,
                                    LocalAssessmentSchedule.AssessmentScheduleExamId);

                                // Saves the list in the order built by OnQuestionDownload: each
                                // visible group followed by its linked hidden questions.
                                App.OfflineDataAccessManager.SaveQuestionsAndAnswers(AssesmentQuestions, assessmentMarketId, assessmentUserId);
                                // Recounts distinct question-bank ids from the stored rows and
                                // writes that count as TotalQuestions on the local record.
                                UpdateAssessmentTotal(assessmentScheduleId, assessmentMarketId, assessmentUserId);

                                string assessmentDownloadedText = globalAlert.GetLanguageText("MobileTag_YouhavesuccessfullydownloadAssessment", AppResources.MobileTag_YouhavesuccessfullydownloadAssessment);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, assessmentDownloadedText, StaticLanguageTags.Ok);
                            }
                            else
                            {
                                string ReDownloadText = globalAlert.GetLanguageText("MobileTag_YouhavealreadydownloadedtheAssessment", AppResources.MobileTag_YouhavealreadydownloadAssessment);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, ReDownloadText, StaticLanguageTags.Ok);
                            }
                        }
                        else
                        {
                            string isQuestionNullText = globalAlert.GetLanguageText("MobileTag_SelectedQuestionEmpty", AppResources.MobileTag_SelectedQuestionEmpty);
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, isQuestionNullText, StaticLanguageTags.Ok);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "QuestionDownload");
            }
            finally
            {
                // Clears isNavigated on every exit path, including the early exit for an
                // out-of-range index.
                isNavigated = false;
            }

        }

        /// <summary>
        /// Fetches the questions and rebuilds AssesmentQuestions so that each group of visible
        /// questions sharing a QuestionBankId is followed by the hidden questions it links to. For
        /// example, visible A (bank 5, child 9) and B (bank 5, child 0) with hidden C (bank 9)
        /// become A, B, C. Hidden questions that no ChildQuestionId names are dropped.
        /// </summary>
        private async Task OnQuestionDownload(int assessmentScheduleId, int assessmentUserId, int assessmentMarketId, int AssessmentScheduleExamId, string SubType)
        {
            try
            {
                AssesmentQuestions = await App.ServiceManager.GetAssessmentQuestion(assessmentScheduleId, assessmentUserId, assessmentMarketId, AssessmentScheduleExamId, SubType);
                List<AssesmentViewModel> firstQuestionList = new List<AssesmentViewModel>();
                List<AssesmentViewModel> secondQuestionTemplateList = new List<AssesmentViewModel>();
                if (AssesmentQuestions?.Count > 0)
                {
                    // Both lists are sorted by QuestionOrder, then AssessmentQuestionId. ToList
                    // makes them copies, so clearing AssesmentQuestions below does not empty them.
                    firstQuestionList = AssesmentQuestions.Where(list => list.IsHide == false).OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId).ToList();
                    secondQuestionTemplateList = AssesmentQuestions.Where(list => list.IsHide == true).OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId).ToList();
                    AssesmentQuestions.Clear();
                    // GroupBy keeps groups in the order of their first element, so the groups
                    // follow the sorted order.
                    var parentExamGroups = firstQuestionList.GroupBy(list => list.QuestionBankId).ToList();
                    foreach (var parentQuestionGroup in parentExamGroups)
                    {
                        List<AssesmentViewModel> childExamGroups = new List<AssesmentViewModel>();
                        foreach (var item in parentQuestionGroup)
                        {
                            // A ChildQuestionId of 0 links nothing. If two visible rows in one
                            // group name the same child, that child's hidden rows are added twice.
                            if (item.ChildQuestionId != 0)
                            {
                                if (secondQuestionTemplateList.ToList().Where(list => list.QuestionBankId.Equals(item.ChildQuestionId)).ToList()?.Count != 0)
                                {
                                    childExamGroups.AddRange(secondQuestionTemplateList.Where(list => list.QuestionBankId.Equals(item.ChildQuestionId)).OrderBy(list => list.QuestionOrder).ThenBy(list => list.AssessmentQuestionId).ToList());
                                }
                            }
                        }
                        AssesmentQuestions.AddRange(parentQuestionGroup);
                        if (childExamGroups?.Count > 0)
                        {
                            AssesmentQuestions.AddRange(childExamGroups);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the field may hold the raw list, or only part of the rebuilt one if
                // the error came after the clear. QuestionDownload then works with whatever the
                // field holds.
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "OnQuestionDownload");
            }
        }
        /// <summary>
        /// Prepares a row for starting. It copies the row's market, schedule and user into the
        /// fields StartAssessmentCommand reads. It enters the started state only if the questions
        /// are already stored locally; otherwise it asks the user to download first.
        /// </summary>
        public async void TakeAssessment(int indexofElement)
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(50);
                if (await AssessmentScheduleHasData(indexofElement))
                {
                    AssesmentViewModel LocalAssessmentSchedule = AssessmentScheduleListBind[indexofElement];
                    // Overwriting marketId also changes the market that later GetAssessments calls
                    // use.
                    marketId = LocalAssessmentSchedule.MarketId;
                    assessmentScheduleId = LocalAssessmentSchedule.AssessmentScheduleId;
                    assessmentUserId = LocalAssessmentSchedule.UserId;
                    //Ready to start exam
                    //Check this question and answer locally is there is no records show Questions download button
                    if (App.LocalDBManager.ValidateQuestionAnswerDetailbyId(assessmentScheduleId, marketId, assessmentUserId))
                    {
                        // "Y" on the ToolBarItems topic is the counterpart of the "N" that
                        // BackCommand sends when leaving the started state.
                        MessagingCenter.Send<string>("Y", Constants.ToolBarItems);
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.ASSESSMENTSCHEDULEID, assessmentScheduleId);
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(marketId))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, marketId);
                            await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), marketId);
                        }
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.SELECTEDUSERID, assessmentUserId);
                        // Sets the started state that BackCommand, RefreshCommand and
                        // StartAssessmentCommand work with.
                        LayoutRootOpacity = (Decimal)(0.1);
                        IsExamStarted = true;
                    }
                    else
                    {
                        string downloadText = globalAlert.GetLanguageText("MobileTag_Downloadassessmentproceedfurther", AppResources.MobileTag_Downloadassessmentproceedfurther);
                        await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, downloadText, StaticLanguageTags.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "TakeAssessment");
            }
            finally
            {
                // The progress state is hidden on every exit, including the out-of-range index
                // case.
                ShowProgressDialog(false);
            }

        }
        #endregion
        /// <summary>
        /// Counts distinct question-bank ids among the stored question rows for the schedule,
        /// market and user, then saves that count as TotalQuestions on the local record. For
        /// example, stored rows with bank ids 3, 3 and 7 give 2. If there are no stored rows or no
        /// local record, nothing changes.
        /// </summary>
        public async void UpdateAssessmentTotal(int assessmentScheduleId, int assessmentMarketId, int userId)
        {
            try
            {
                List<AssesmentViewModel> AssessmentSchedule_Question_LocalExists = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, assessmentMarketId, userId);

                if (AssessmentSchedule_Question_LocalExists.Count > 0)
                {
                    // QuestionBankId is read with .Value, so a row with a null bank id throws and
                    // the catch reports it.
                    int questionCount = AssessmentSchedule_Question_LocalExists.GroupBy(q => q.QuestionBankId.Value)
                                    .Select(d => d.First()).ToList().Count;
                    AssessmentSchedule locallymatchAssessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleId, assessmentMarketId, userId);
                    if (locallymatchAssessment != null)
                    {
                        locallymatchAssessment.TotalQuestions = questionCount;
                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(locallymatchAssessment);
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "UpdateAssessmentTotal");
            }
        }
        /// <summary>
        /// Does the same counting as UpdateAssessmentTotal and also stores ChosenLanguage on the
        /// local record. The language is therefore saved only when questions are already stored
        /// locally.
        /// </summary>
        private async void UpdateAssessmentExamLanguage(int assessmentScheduleId, int assessmentMarketId, int ChosenLanguage, int userId)
        {
            try
            {
                List<AssesmentViewModel> AssessmentSchedule_Question_LocalExists = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, assessmentMarketId, userId);

                if (AssessmentSchedule_Question_LocalExists.Count > 0)
                {
                    int questionCount = AssessmentSchedule_Question_LocalExists.GroupBy(q => q.QuestionBankId.Value)
                                    .Select(d => d.First()).ToList().Count;
                    AssessmentSchedule locallymatchAssessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleId, assessmentMarketId, userId);
                    if (locallymatchAssessment != null)
                    {
                        locallymatchAssessment.ChosenLanguage = ChosenLanguage;
                        locallymatchAssessment.TotalQuestions = questionCount;
                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(locallymatchAssessment);
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "UpdateAssessmentExamLanguage");
            }
        }
        /// <summary>
        /// Returns true when index is below the bound list's count and is not -1. A null collection
        /// gives false, because the null-conditional Count compares as false. For example, with 3
        /// rows, index 2 gives true and index 3 gives false. It awaits only in its catch, so it
        /// normally completes synchronously.
        /// </summary>
        public async Task<bool> AssessmentScheduleHasData(int index)
        {
            try
            {
                if (AssessmentScheduleListBind?.Count > index && index != -1)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AssessmentScheduleHasData");
                return false;
            }
        }
        /// <summary>
        /// Runs when FreshMvvm initializes the page model. Privileges are loaded first because
        /// GetuserPrivilegeDetails may set isTeamAssessment to 1, which the check below reads.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            await GetuserPrivilegeDetails();

            await Task.Delay(60);

            // A team-assessment request stores "TEAMEVALMOBILE" as the tab name and clears the
            // stored flag, so the next construction of this page model reads 0.
            if (isTeamAssessment.Equals(1))
            {
                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "TEAMEVALMOBILE");
                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);

                #region Check This exam or evaluate
                tab = "EV";

                isPageLoaded = true; // so no need to refresh the content again

                #endregion
            }

            // When arriving from the dashboard, the tab comes from the stored STATUS instead of
            // the default 1.
            if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                SelectedType = DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS);
            }
            // Rebuilt on every Init with Open selected; GetAssessments then moves the highlight to
            // match SelectedType.
            Tabs = new ObservableCollection<AssesmentViewModel> { new AssesmentViewModel { TabName = Static_Open, TabSelected = true }, new AssesmentViewModel { TabName = Static_Inprogress, TabSelected = false } };
            // The first Init takes this branch only in the team case. The loads here are started
            // without being awaited.
            if (isPageLoaded)
            {
                if (tab.Equals("EX", StringComparison.OrdinalIgnoreCase))
                {
                    GetAssessments("EXAM", SelectedType);
                }
                else if (tab.Equals("EV", StringComparison.OrdinalIgnoreCase))
                {
                    GetAssessments("TEAMEVALMOBILE", SelectedType);
                }
            }
            else
            {
                // An empty stored tab name falls back to the "EXAM" list. TabSelectedCommand goes
                // through its isNavigated guard, which is not yet set in a fresh page model.
                if (DependencyService.Get<IUserPreferences>().GetString(Constants.ASSESSMENTTABNAME) == "")
                {
                    TabSelectedCommand.Execute("EXAM");
                }
                else
                {
                    TabSelectedCommand.Execute(DependencyService.Get<IUserPreferences>().GetString(Constants.ASSESSMENTTABNAME));
                }

                isPageLoaded = true;
            }
            // These resets run while a started load may still be pending, because the loads above
            // are not awaited.
            isNavigate = false;
            isNavigated = false;
            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, string.Empty);
        }

        /// <summary>
        /// Clears isNavigated each time the page appears, for example on return from the details
        /// page. This is what re-enables StartAssessmentCommand after a successful push.
        /// </summary>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                isNavigated = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        #region Sync Assessment        

        /// <summary>
        /// To get the assessment list
        /// </summary>
        public async Task GetAssessments(string type = "EXAM", int selectedTab = 1)
        {
            // Builds the list for type and selectedTab (1 means Open, anything else In-progress).
            // It merges sources, removes completed rows, de-duplicates and orders, copies server
            // sync percentages onto local in-progress rows, splits by tab and publishes the
            // result. isNavigated is cleared and progress hidden on both success and failure.
            try
            {
                #region select tab color logic
                // Clears every highlight, then highlights the tab whose TabName equals the
                // localized Open or In-progress text.
                Tabs.ToList().ForEach(x => x.TabSelected = false);
                if (selectedTab.Equals(1))
                {
                    Tabs.Where(x => x.TabName == Static_Open).ToList().ForEach(x => x.TabSelected = true);
                }
                else
                {
                    Tabs.Where(x => x.TabName == Static_Inprogress).ToList().ForEach(x => x.TabSelected = true);
                }
                #endregion

                ExamTypeStr = type;
                SelectedType = selectedTab;
                int evaluating = 0;
                var Mode = "";
                // The comparison is exact and case-sensitive. Only "TEAMEVALMOBILE" asks the
                // service for "Team" mode; anything else, including "EXAM", uses "My".
                if (type.Equals("TEAMEVALMOBILE"))
                {
                    Mode = "Team";
                }
                else
                {
                    Mode = "My";
                }


                ShowProgressDialog(true);
                await Task.Delay(40);
                assessmentScheduleList.Clear();

                // Locally stored started rows are read even offline but are merged here only when
                // connected. When offline, the offline-store rows added below come from the same
                // source.
                var InProgressList = await GetInProgressList(type);

                if (CrossConnectivity.Current.IsConnected)
                {
                    if (InProgressList?.Count > 0)
                    {
                        assessmentScheduleList.AddRange(InProgressList);
                    }
                }                

                if (CrossConnectivity.Current.IsConnected)
                {
                    // evaluating is always 0 here. The server list is reversed and appended after
                    // the local in-progress rows, so those local rows come first.
                    var assessments = await App.ServiceManager.GetAssessmentList(userId, marketId, Mode, type, submit, evaluate, notEvaluate, evaluating);
                    if (assessments?.Count > 0)
                    {
                        assessments.Reverse();
                        assessmentScheduleList.AddRange(assessments);
                    }                    
                }
                else
                {
                    // Offline, the list comes only from the offline store for this market and
                    // type.
                    var assessments = await App.OfflineDataAccessManager.AssessmentScheduleExists(marketId, type);
                    if (assessments?.Count > 0)
                    {
                        assessmentScheduleList.AddRange(assessments);
                    }
                    assessmentScheduleList.Distinct();
                }

               
                #region Removing Completed Exam

                // Rows at 100 percent completion are dropped from the list and also deleted from
                // the offline store for their market, schedule and user.
                List<AssesmentViewModel> removeCompletedExam = assessmentScheduleList.Where(assessment => assessment.CompletedPercentage.Equals(100)).ToList();
                foreach (var completedExam in removeCompletedExam)
                {
                    assessmentScheduleList.Remove(completedExam);
                    App.OfflineDataAccessManager.DeleteSynchedAssessment(completedExam.MarketId, completedExam.AssessmentScheduleId, completedExam.UserId);
                }

                if (type.Equals("EXAM", StringComparison.OrdinalIgnoreCase))
                {
                    #region Added for grouping and arranging with time taken.
                    // For "EXAM", only the first row added per schedule id survives, so when
                    // connected a local in-progress row wins over the server row. Sorting by
                    // TimeTakenInSeconds and reversing gives descending time: 0, 120 and 30 become
                    // 120, 30, 0.
                    assessmentScheduleList =
                           assessmentScheduleList.GroupBy(x => x.AssessmentScheduleId)
                           .Select(g => g.First()).OrderBy(s => s.TimeTakenInSeconds).ToList();
                    assessmentScheduleList.Reverse();

                    // Drops a row that has no completed questions stored locally when any of these
                    // holds: its RemainingPercentage contains "100", its ScheduleEndDate is before
                    // today, or its timer has run out (TotalRemainingTime "00:00:00" with a
                    // non-empty Duration other than "00:00:00"). For example, remaining "40", end
                    // tomorrow, remaining time "00:00:00" and Duration "00:30:00" is dropped; with
                    // remaining time "00:12:00" it stays.
                    List<AssesmentViewModel> removeCompletedExam1 = assessmentScheduleList.Where(x =>
                    {
                        if (App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(x.AssessmentScheduleId, x.UserId).Count.Equals(0))
                        {
                            if (!x.RemainingPercentage.Contains("100") && !(x.ScheduleEndDate < DateTime.Now.Date))
                            {
                                return (x.TotalRemainingTime == "00:00:00" && x.Duration != "00:00:00" && !string.IsNullOrEmpty(x.Duration));
                            }
                            return true;
                        }
                        return false;
                    }).ToList();
                    foreach (var completedExam in removeCompletedExam1)
                    {
                        assessmentScheduleList.Remove(completedExam);                        
                    }
                    #endregion
                }
                else
                {
                    // Other types use the same filter but keep duplicate schedule ids, then are
                    // ordered by descending TimeTakenInSeconds as above.
                    List<AssesmentViewModel> removeCompletedExam2 = assessmentScheduleList.Where(x =>
                    {
                        if (App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(x.AssessmentScheduleId, x.UserId).Count.Equals(0))
                        {
                            if (!x.RemainingPercentage.Contains("100") && !(x.ScheduleEndDate < DateTime.Now.Date))
                            {
                                return (x.TotalRemainingTime == "00:00:00" && x.Duration != "00:00:00" && !string.IsNullOrEmpty(x.Duration));
                            }
                            return true;
                        }
                        return false;
                    }).ToList();
                    foreach (var completedExam in removeCompletedExam2)
                    {
                        assessmentScheduleList.Remove(completedExam);                        
                    }

                    assessmentScheduleList = assessmentScheduleList.OrderBy(s => s.TimeTakenInSeconds).ToList();
                    assessmentScheduleList.Reverse();
                }

                #endregion

                // For each local in-progress row, a zero-time row with the same schedule and user
                // is treated as its server copy. That copy is removed, and its SyncPercentage is
                // written onto the remaining row and its stored record, with null stored as 0. For
                // example, local (schedule 12, user 4, 300 s) plus server (12, 4, 0 s, 80) leaves
                // the local row with 80.
                if (InProgressList?.Count > 0)
                {
                    for (int i = 0; i < InProgressList.Count; i++)
                    {
                        List<AssesmentViewModel> templist = assessmentScheduleList.Where(c => c.AssessmentScheduleId == InProgressList[i].AssessmentScheduleId && c.UserId == InProgressList[i].UserId && c.TimeTakenInSeconds == 0).ToList();
                        if (templist?.Count > 0)
                        {
                            for (int j = 0; j < templist.Count; j++)
                            {
                                var syncPer = templist[j].SyncPercentage;
                                assessmentScheduleList.Remove(templist[j]);
                                // Looks up the row that remains for the same schedule and user
                                // after the copy is removed. If none is left, the percentage is
                                // discarded.
                                var fromOnline = assessmentScheduleList.Where(x => templist[j].AssessmentScheduleId == x.AssessmentScheduleId && templist[j].UserId == x.UserId).FirstOrDefault();
                                if (fromOnline != null)
                                {
                                    if (assessmentScheduleList?.Count > 0)
                                    {
                                        var assID = assessmentScheduleList.IndexOf(fromOnline);
                                        if (assID != -1)
                                        {
                                            var assessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleList[assID].AssessmentScheduleId, assessmentScheduleList[assID].MarketId, assessmentScheduleList[assID].UserId);
                                            assessment.SyncPercentage = syncPer == null ? 0 : (int)syncPer;
                                            App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessment);
                                            assessmentScheduleList[assID].SyncPercentage = syncPer;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                var isFromDashboard = DependencyService.Get<IUserPreferences>().GetString(Constants.ISDASHBOARD);

                // A non-EXAM list opened from the dashboard takes its tab from the stored STATUS,
                // overriding the argument.
                if (!type.Equals("EXAM", StringComparison.OrdinalIgnoreCase) && isFromDashboard.Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    selectedTab = DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS);
                }

                // The In-progress tab keeps every row except unstarted ones whose timer has not
                // run out. Unstarted here means StatusId not 2, TimeTakenInSeconds of 0 or less,
                // and a RemainingPercentage without "100". For example, a row with status 1, 0 s,
                // remaining "0" and TotalRemainingTime "00:20:00" is removed here; the same row at
                // 150 s stays.
                if (!(selectedTab).Equals((1)))
                {
                    assessmentScheduleList = assessmentScheduleList.Where(asst =>
                    {
                        if (!asst.RemainingPercentage.Contains("100"))
                        {
                            if (!asst.StatusId.Equals(2) && asst.TimeTakenInSeconds <= 0)
                            {
                                return (asst.TotalRemainingTime == "00:00:00" && asst.Duration != "00:00:00" && !string.IsNullOrEmpty(asst.Duration));
                            }
                        }
                        return true;
                    }).ToList();
                }
                else
                {
                    // The Open tab removes exactly the rows the In-progress filter would keep.
                    // What remains are unstarted rows whose timer has not run out, such as the
                    // status 1, 0 s, "00:20:00" row above.
                    var datas = assessmentScheduleList.Where(asst =>
                    {
                        if (!asst.RemainingPercentage.Contains("100"))
                        {
                            if (!asst.StatusId.Equals(2) && asst.TimeTakenInSeconds <= 0)//Added for checking the started exam
                            {
                                return (asst.TotalRemainingTime == "00:00:00" && asst.Duration != "00:00:00" && !string.IsNullOrEmpty(asst.Duration));
                            }
                        }
                        return true;
                    }).ToList();
                    foreach (var data in datas)
                    {
                        // IndexOf finds the first equal element, so each match removes one entry.
                        int idx = assessmentScheduleList.IndexOf(data);
                        if (idx != -1)
                        {
                            assessmentScheduleList.RemoveAt(idx);
                        }
                    }
                }
                // When opened from the dashboard, a non-EXAM list is narrowed to the stored
                // SELECTEDASSESSMENTID and the tabs are hidden.
                if (!type.Equals("EXAM", StringComparison.OrdinalIgnoreCase) && isFromDashboard.Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    IsTabVisible = false;
                    int AsstID = DependencyService.Get<IUserPreferences>().GetInt(Constants.SELECTEDASSESSMENTID);
                    assessmentScheduleList = assessmentScheduleList.Where(assts => assts.AssessmentScheduleId.Equals(AsstID)).ToList();
                }
                else
                {
                    IsTabVisible = true;
                }



                // A new collection replaces the old one, so the binding sees one property change
                // instead of item-by-item updates.
                AssessmentScheduleListBind = new ObservableCollection<AssesmentViewModel>(assessmentScheduleList);
                IsRecordVisible = AssessmentScheduleListBind.Count > 0;
                isNavigated = false;
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                isNavigated = false;
                IsRecordVisible = false;
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetAssessments");
            }
        }

        #endregion

        /// <summary>
        /// To show the assessment tabs according to the user's privileges
        /// </summary>
        public async Task GetuserPrivilegeDetails()
        {
            // Maps the privilege list to tab visibility. The my-assessment tab needs an entry with
            // Code "MOBMYASSASS" and the team tab one with "MOBMYASSTEAMASS". An empty list hides
            // everything. A null list or a failed call throws into the catch and leaves the
            // previous flags, whose defaults are true.
            try
            {
                List<UserFeatureRoleGet_Result> privileges = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);
                if (privileges.Count > 0)
                {
                    ShowRecord = true;
                    string myAssessmentCode = privileges.Where(x => x.Code == "MOBMYASSASS").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(myAssessmentCode) && myAssessmentCode.Equals("MOBMYASSASS"))
                    {
                        MyAssessmentTabVisible = true;
                    }
                    else
                    {
                        MyAssessmentTabVisible = false;
                    }
                    string teamAssessmentCode = privileges.Where(x => x.Code == "MOBMYASSTEAMASS").Select(x => x.Code).FirstOrDefault();
                    if (!ObjectsExtension.IsNullOrEmpty(teamAssessmentCode) && teamAssessmentCode.Equals("MOBMYASSTEAMASS"))
                    {
                        TeamAssessmentTabVisible = true;
                    }
                    else
                    {
                        TeamAssessmentTabVisible = false;
                    }
                    // CurrentPage is cast before it is needed. If it is not an
                    // ExaminationListingPage, the cast throws and the catch reports it, after the
                    // visibility flags above are already set.
                    ExaminationListingPage page = (ExaminationListingPage)CurrentPage;
                    // If the my-assessment tab is available, it keeps column 0 and the page's
                    // MyAssessmentcolor is called. With only the team tab, the columns swap and
                    // isTeamAssessment becomes 1, so Init opens the team list. With neither, the
                    // record area and both tabs are hidden.
                    if (MyAssessmentTabVisible && TeamAssessmentTabVisible)
                    {
                        MyAssessmentColumn = 0;
                        TeamAssessmentColumn = 1;
                        page.MyAssessmentcolor();
                    }
                    else if (MyAssessmentTabVisible)
                    {
                        MyAssessmentColumn = 0;
                        TeamAssessmentColumn = 1;
                        page.MyAssessmentcolor();
                    }
                    else if (TeamAssessmentTabVisible)
                    {
                        MyAssessmentColumn = 1;
                        TeamAssessmentColumn = 0;
                        isTeamAssessment = 1;
                    }
                    else
                    {
                        ShowRecord = false;
                        MyAssessmentTabVisible = false;
                        TeamAssessmentTabVisible = false;
                    }
                }
                else
                {
                    ShowRecord = false;
                    MyAssessmentTabVisible = false;
                    TeamAssessmentTabVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }

        /// <summary>
        /// Underscore-named public wrapper over cnf. It raises both its own name and ActIndRunning,
        /// so bindings to either name refresh.
        /// </summary>
        public bool _ActIndRunning//IsBusy
        {
            get
            {
                return cnf;

            }
            set
            {
                if (cnf == value)
                    return;
                cnf = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("_ActIndRunning");
            }
        }
        /// <summary>
        /// Bound busy-indicator flag, stored through _ActIndRunning; ShowProgressDialog is its main
        /// writer.
        /// </summary>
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
                    RaisePropertyChanged("ActIndRunning");
                }
            }
        }
        /// <summary>
        /// Public wrapper over cng that raises both names, like _ActIndRunning. The values used are
        /// 1 normally, 0.2 while busy and 0.1 when TakeAssessment starts an exam.
        /// </summary>
        public decimal _LayoutRootOpacity
        {
            get
            {
                return cng;

            }
            set
            {
                if (cng == value)
                    return;
                cng = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("_LayoutRootOpacity");
            }
        }
        public decimal LayoutRootOpacity
        {
            get
            {
                return _LayoutRootOpacity;

            }
            set
            {
                if (_LayoutRootOpacity != value)
                {
                    _LayoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }
        /// <summary>
        /// Enabled state of the layout; false while ShowProgressDialog shows progress.
        /// </summary>
        public bool LayoutIsEnabled
        {
            get
            {
                return _LayoutIsEnabled;
            }
            set
            {
                if (_LayoutIsEnabled == value)
                    return;
                _LayoutIsEnabled = value;
                RaisePropertyChanged("LayoutIsEnabled");
            }
        }
        /// <summary>
        /// To show/hide progress during the process
        /// </summary>
        public void ShowProgressDialog(Boolean ShowHide)
        {
            // true dims the layout to 0.2, shows the indicator and disables the layout; false
            // restores all three. Overlapping calls are not counted, so the first false call
            // re-enables the layout even if another operation is still running. Any exception from
            // the setters is swallowed.
            try
            {
                if (ShowHide)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = (Decimal)(0.2);
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = Decimal.One;
                    LayoutIsEnabled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// To get in progress assessment/evaluation
        /// </summary>
        public async Task<List<AssesmentViewModel>> GetInProgressList(string type)
        {
            // This list is returned on every path, so callers get an empty list, never null, when
            // nothing is stored or reading fails.
            List<AssesmentViewModel> inProgressTemplate = new List<AssesmentViewModel>();
            try
            {
                List<AssesmentViewModel> storedAssessments = await App.OfflineDataAccessManager.AssessmentScheduleExists(marketId, type);
                if (storedAssessments?.Count > 0)
                {
                    // Started rows are those with non-zero TimeTakenInSeconds whose ExamType
                    // equals type exactly.
                    inProgressTemplate = storedAssessments.Where(c => c.TimeTakenInSeconds != 0 && c.ExamType == type).ToList();

                    //To hide the play icon when all questions are attended
                    inProgressTemplate.Where(c => c.TotalQuestions == c.Attendedquestions).ForEach(x =>
                    {
                        // A row whose attended count equals its total question count loses its
                        // play icon.
                        x.IsPlayVisible = false;
                    });

                    // A started row whose time taken equals its Duration, read as a time of day,
                    // also loses the play icon. For example, Duration "00:30:00" gives 1800
                    // seconds, so a row at 1800 s is hidden. Rows with an empty Duration are
                    // skipped. An unparsable one throws into the catch, which returns the list
                    // built so far.
                    for (int i = 0; i < storedAssessments.Count; i++)
                    {
                        if (!storedAssessments[i].Duration.Equals(string.Empty))
                        {
                            // The filter picks the same row as storedAssessments[i], and ToList
                            // runs it before i changes.
                            inProgressTemplate.Where(c => c == storedAssessments[i] && c.TimeTakenInSeconds == Convert.ToDateTime(c.Duration).TimeOfDay.TotalSeconds).ToList().ForEach(x =>
                            {
                                x.IsPlayVisible = false;
                            });
                        }
                    }
                }
                return inProgressTemplate;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetInProgressList");
                return inProgressTemplate;
            }
        }


        #region Language Resources
        /// <summary>
        /// Each of these properties looks up its text by key through globalAlert on every read,
        /// passing the compiled resource string as the second argument. Static_Open and
        /// Static_Inprogress also serve as the tab identities matched in GetAssessments.
        /// </summary>
        public string Assessment => globalAlert.GetLanguageText("MobileTag_MyAssessments", AppResources.MobileTag_MyAssessments);
        public string Static_Inprogress => globalAlert.GetLanguageText("Common_Inprogress", AppResources.Common_Inprogress);
        public string Static_Open => globalAlert.GetLanguageText("Common_Open", AppResources.Common_Open);
        public string Static_Completed => globalAlert.GetLanguageText("Common_Completed", AppResources.Completed);
        public string Common_Back => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
        public string Assessment_Assessment => globalAlert.GetLanguageText("Common_Assessment", AppResources.Common_Assessment);
        public string TeamEvaluation => globalAlert.GetLanguageText("Common_TeamCoaching", AppResources.TeamEvaluation);
        public string NoRecordsFound => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
        public string ChooseLanguage => globalAlert.GetLanguageText("MobileTag_ChoosePreferredLanguage", AppResources.ChooseLanguage);
        public string Start_Assessment => globalAlert.GetLanguageText("MobileTag_StartAssessment", AppResources.Start_Assessment);
        public string OkText => StaticLanguageTags.Ok;
        public string CancelText => StaticLanguageTags.Cancel;
        public string StartAssessment => globalAlert.GetLanguageText("MobileTag_StartAssessment", AppResources.StartAssessment);
        #endregion
    }
}
