/*
 * Runs one sitting of an assessment screen, showing one question at a time from locally stored
 * question and choice rows, recording the chosen answers and keeping an on-screen clock. Init
 * loads the schedule and its rows, groups them into one ordered choice list per question in
 * answers, starts the clock through RunTimer and shows the first question with LoadQuestion. The
 * Next and Save commands check the input with ValidateMandatory, write it through
 * OfflineDataAccessManager, update the schedule totals in UpdateAssessmentTotal, and then either
 * load the next question, go back, or mark the assessment complete. The shared fields
 * currentIndex, serialNo, chosenAnswers, totalTime and isNavigated carry state between these
 * steps. MessagingCenter messages end the exam when the countdown runs out and pause or resume the
 * clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using FreshMvvm;
using System.Threading;
using Plugin.Connectivity;
using GALTETRO.Global;
using GALTETRO.Resx;
namespace GALTETRO
{
    public class ExaminationDetailsPageModel : FreshBasePageModel
    {
        /// <summary>
        /// One representative row per question (the first row of each QuestionBankId group) built
        /// in Init; its count decides how many per-question lists go into answers, and an empty
        /// list makes ViewIsAppearing report completion and leave.
        /// </summary>
        List<AssesmentViewModel> questionsInitial = new List<AssesmentViewModel>();
        public List<QuestionAnswers> questionAnswersCollection;
        /// <summary>
        /// Stays true until a RunTimer call with Value false runs its first tick; after that the
        /// "EndTime" handler ignores the message, so a finished or exited exam is not closed a
        /// second time by the countdown.
        /// </summary>
        bool timerEnd = true;
        public GlobalAlert globalFuctionClass = new GlobalAlert();
        public ObservableCollection<QuestionAnswers> questionsAnswersList = new ObservableCollection<QuestionAnswers>();
        /// <summary>
        /// Display text for the question number, fed from serialNo by LoadQuestion.
        /// </summary>
        string questionSno = "0"; 
        decimal rootOpacity;
        string examTime = string.Empty;
        string levelDescription = string.Empty;
        string sectionDescription = string.Empty;
        bool activityIndicatorRunning; ObservableCollection<AssesmentViewModel> assessmentQueAns = new ObservableCollection<AssesmentViewModel>();
        string question = string.Empty;
        string examTitle = string.Empty;
        string tab = string.Empty;
        string timer = string.Empty;
        /// <summary>
        /// totalTime is the live clock value shared by the timer callback, DisableTimer,
        /// UpdateAssessmentTotal and BackCommand: remaining time when counting down, elapsed time
        /// when counting up. currentIndex is the position in answers of the next question to load,
        /// not of the one on screen, because LoadQuestion advances it after displaying a question.
        /// </summary>
        TimeSpan totalTime; public int currentIndex;
        /// <summary>
        /// One list of choice rows per question, in the order questions are shown.
        /// ValidateMandatory moves child-question lists inside it, so positions can change while
        /// the exam runs.
        /// </summary>
        public List<List<AssesmentViewModel>> answers = new List<List<AssesmentViewModel>>();
        /// <summary>
        /// Privilege rows fetched for the user and market; the three code fields below are filled
        /// from them and decide which results page, if any, is opened after completion.
        /// </summary>
        public List<UserFeatureRoleGet_Result> privileges; bool timerEnabled = true;
        public int questionSerialNo;
        int assessmentScheduledId;
        int AssessmentScheduleExamId;
        int selectedUserId;
        int marketId;
        int serialNo;
        public int UserId;
        public int marketID;
        /// <summary>
        /// Set only by the "EndTime" handler, so the final UpdateAssessmentTotal made when time
        /// runs out does not add one to NoOfAttendedQuestions.
        /// </summary>
        bool timeEnd;
        AssessmentSchedule assessmentSchedule;
        /// <summary>
        /// Guards the commands against a second tap while one navigation or save is still running;
        /// each command sets it on entry and clears it on exit or error.
        /// </summary>
        bool isNavigated;
        public string MOBPERFMYRESULT;
        public string MOBCHMYRES;
        public string MOBASSMYRES;
        bool layoutIsEnabled = true;
        /// <summary>
        /// Read once when the model is built; comparing it with AppResources.TeamEnhancement
        /// switches labels, messages, the ExamType stamped on answers and the results page used
        /// after completion.
        /// </summary>
        string frompage = DependencyService.Get<IUserPreferences>().GetString(Constants.FROMPAGE);
        /// <summary>
        /// Rows the user has picked for the question on screen. ValidateMandatory reads it and may
        /// add a free-text row to it, and UpdateAssessmentTotal empties it when its isClear
        /// argument is true.
        /// </summary>
        public List<AssesmentViewModel> chosenAnswers = new List<AssesmentViewModel>();
        /// <summary>
        /// Prefix for the context text passed with every error alert, followed by the method name,
        /// such as the exam details label followed by "- Init".
        /// </summary>
        public string pageName = AppResources.ExamDetails + "- ";
        /// <summary>
        /// Puts the progress overlay into its idle state, reads the user and market ids used for
        /// the privilege lookup, and subscribes to the two messages that drive the clock;
        /// ViewIsDisappearing removes both subscriptions and nothing here adds them again.
        /// </summary>
        public ExaminationDetailsPageModel()
        {
            ShowProgressDialog(false);
            UserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
            marketID = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
            questionAnswersCollection = new List<QuestionAnswers>();

            // Sent by RunTimer when the countdown display reaches 00:00:00. Records the totals
            // without counting another question, tells the user that time is up and pops the page
            // as a non-modal, animated pop.
            MessagingCenter.Subscribe<string>
            (this, "EndTime", async (message) =>
            {
                if (timerEnd)
                {
                    timeEnd = true;
                    UpdateAssessmentTotal(assessmentScheduledId, marketId);
                    var result = globalFuctionClass.GetLanguageText("MobileTag_YourExaminationtimefinished", AppResources.MobileTag_YourExaminationtimefinished);
                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok);
                    await CoreMethods.PopPageModel(false, true);
                }
            });

            // Message text "Y" resumes the clock from the shown time; any other text pauses it and
            // stores the time taken so far.
            MessagingCenter.Subscribe<string>(this, Constants.Timer,
                                            (message) =>
                                            {
                                                if (message.Equals("Y"))
                                                {
                                                    EnableTimer();
                                                }
                                                else
                                                {
                                                    DisableTimer();
                                                }
                                            }
                );
        }
        /// <summary>
        /// Runs once with the navigation data. A string argument is kept as the tab code ("EX" or
        /// "EV") that picks the results page later; the ids come from user preferences and must
        /// already be set by the calling page.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // Not awaited, so the privilege fields can still be null while the rest of Init
                // runs; they are read only when an assessment completes.
                GetuserPrivilegeDetails();
                if (initData is string)
                {
                    tab = initData as string;
                }

                assessmentScheduledId = DependencyService.Get<IUserPreferences>().GetInt(Constants.ASSESSMENTSCHEDULEID);
                marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                selectedUserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.SELECTEDUSERID);
                AssessmentScheduleExamId = DependencyService.Get<IUserPreferences>().GetInt("AssessmentScheduleExamId");
                assessmentSchedule = App.LocalDBManager.GetAssessmentScheduleDetailbyId(assessmentScheduledId, marketId, selectedUserId);
                // One row per choice, so a question with four choices yields four rows sharing the
                // same QuestionBankId.
                var assessmentQuestionresult = App.OfflineDataAccessManager.GetSubmittedQuestionAnswerDetailbyId(assessmentSchedule.AssessmentScheduleId, assessmentSchedule.MarketId, selectedUserId);
                if (assessmentQuestionresult?.Count > 0)
                {
                    // Grouping by QuestionBankId and taking the first row of each group leaves one
                    // row per question, in the order their first rows arrive.
                    List<IGrouping<int, AssesmentViewModel>> groupedQuestions = assessmentQuestionresult.GroupBy(q => q.QuestionBankId.Value).ToList();
                    questionsInitial = groupedQuestions.Select(d => d.First()).ToList();
                }

                // Every row gets the same prefix label, "Answer :" style text for team enhancement
                // and "Feedback :" text otherwise, taken from the localized getters at the end of
                // the class.
                if (frompage.Equals(AppResources.TeamEnhancement, System.StringComparison.OrdinalIgnoreCase))
                {
                    assessmentQuestionresult.ToList().ForEach(x => x.FeedbackText = Common_Answer + " :");
                }
                else
                {
                    assessmentQuestionresult.ToList().ForEach(x => x.FeedbackText = Common_Feedback + " :");
                }

                // Rebuilds the per-question lists from scratch, one list for each entry of
                // questionsInitial.
                answers = new List<List<AssesmentViewModel>>();
                for (int i = 0; i < questionsInitial.Count(); i++)
                {
                    AssesmentViewModel ques = questionsInitial[i];
                    if (assessmentQuestionresult?.Count > 0)
                    {
                        var ans = assessmentQuestionresult.Where(a => a.QuestionBankId == ques.QuestionBankId).ToList();
                        // Matching is case-insensitive through ToLower, so "Not Applicable" and
                        // "NOT APPLICABLE" are both found. The not-applicable choice is taken out
                        // and appended at the end, and non-shuffled questions are sorted by
                        // ChoiceId first. For example choices with ids 3 "Not Applicable", 1
                        // "Yes", 2 "No" become Yes, No, Not Applicable.
                        var tempNA = ans.Where(x => x.ChoiceText.ToLower().Equals("not applicable")).FirstOrDefault();
                        int index = ans.IndexOf(tempNA);
                        if (index != -1)
                        {
                            ans.RemoveAt(index);
                            if (!ques.IsSuffleChoice.Value)
                            {
                                ans = ans.OrderBy(x => x.ChoiceId).ToList();
                            }
                            // Inserting at ans.Count is an append, so the not-applicable choice
                            // ends up last.
                            ans.Insert(ans.Count, tempNA);
                        }
                        else if (!ques.IsSuffleChoice.Value)
                        {
                            ans = ans.OrderBy(x => x.ChoiceId).ToList();
                        }
                        answers.Add(ans);
                    }
                }
                // serialNo starts from the count already answered, and LoadQuestion adds one
                // before showing it, so a resumed exam with 4 attended questions shows number 5.
                ExamTitle = assessmentSchedule.AssessmentTitle;
                serialNo = assessmentSchedule.NoOfAttendedQuestions;
                LoadQuestion(0);
                TimeSpan AssessmentDurationTime;
                DateTime assestotalTime = new DateTime();
                double totalval = 0;
                // A real duration means a countdown: it starts from the duration minus the seconds
                // already taken. For example Duration "00:30:00" and TimeTaken 300 give 00:25:00
                // remaining, labeled as remaining time.
                if (assessmentSchedule.Duration != "" && assessmentSchedule.Duration != "00:00:00" && assessmentSchedule.Duration != null)
                {
                    DateTime.TryParse(assessmentSchedule.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                    Double.TryParse(assessmentSchedule.TimeTaken.ToString(), out totalval);
                    // Duration is parsed as a time of day, so only the hours, minutes and seconds
                    // part is used.
                    AssessmentDurationTime = assestotalTime.TimeOfDay - (TimeSpan.FromSeconds(totalval));
                    Timer = globalFuctionClass.GetLanguageText("Common_RemainingTime", AppResources.RemainingTime);
                    RunTimer(true, AssessmentDurationTime, true);
                }
                else
                {
                    // Without a duration the clock counts up, from 00:00:00 on a first attempt or
                    // from the stored TimeTaken seconds on a resumed one, labeled as duration.
                    if (assessmentSchedule.TimeTaken == 0)
                    {
                        DateTime.TryParse("00:00:00", CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                        AssessmentDurationTime = assestotalTime.TimeOfDay;
                    }
                    else
                    {
                        Double.TryParse(assessmentSchedule.TimeTaken.ToString(), out totalval);
                        AssessmentDurationTime = TimeSpan.FromSeconds(totalval);
                    }
                    Timer = globalFuctionClass.GetLanguageText("Common_Duration", AppResources.Common_Duration);
                    RunTimer(true, AssessmentDurationTime, false);
                }
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }
        /// <summary>
        /// Leaving the page stops and saves the clock, drops both message subscriptions, clears the
        /// exam-page flag and empties the stored tab name.
        /// </summary>
        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                // Setting timerEnabled false makes the running timer stop at its next tick; the
                // time taken so far is written to the schedule record.
                DisableTimer();
                MessagingCenter.Unsubscribe<string>(this, "EndTime");
                MessagingCenter.Unsubscribe<string>(this, Constants.Timer);
                App.IsExamDetailsPage = false;
                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDissapearing");
            }
        }
        /// <summary>
        /// Marks the exam page as active and resumes the clock if it was paused. EnableTimer only
        /// acts when timerEnabled is false, so on first appearance the timer started by Init is
        /// left as it is.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                App.IsExamDetailsPage = true;
                EnableTimer();
                // With no questions to show there is nothing to answer, so the completion message
                // is shown and the page is popped straight away.
                if (questionsInitial.Count.Equals(0))
                {
                    await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, true);
                    await CoreMethods.PopPageModel(false, true);
                }
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsappearing");
            }
        }
        /// <summary>
        /// Stores each privilege code string in its field when the user has it, otherwise leaves
        /// the field null; an exception is shown as an alert instead of being thrown to Init.
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                privileges = await App.ServiceManager.GetuserPrivilegeDetails(UserId, marketID);

                if (privileges.Count > 0)
                {
                    this.MOBPERFMYRESULT = privileges.Where(x => x.Code == "MOBPERFMYRESULT").Select(x => x.Code).FirstOrDefault();
                    this.MOBCHMYRES = privileges.Where(x => x.Code == "MOBCHMYRES").Select(x => x.Code).FirstOrDefault();
                    this.MOBASSMYRES = privileges.Where(x => x.Code == "MOBASSMYRES").Select(x => x.Code).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }
        /// <summary>
        /// Shows the question at the given index of answers, or skips it when that entry is
        /// missing, empty or hidden. The parameter shadows the currentIndex field: the parameter
        /// picks the list, the field is advanced. The method may return before it finishes, at the
        /// iOS delay or the completion alerts, because it is async void.
        /// </summary>
        public async void LoadQuestion(int currentIndex)
        {
            try
            {
                List<AssesmentViewModel> tempCollection = new List<AssesmentViewModel>();
                int language = DependencyService.Get<IUserPreferences>().GetInt("LanguageCode");
                bool isTrueorfalse = false;
                bool isMultiple = false;
                bool isShuffle = false;
                List<string> templist = new List<string>();
                tempCollection = new List<AssesmentViewModel>();
                // A question is shown only when its list exists, has rows and its first row's
                // IsHide is false; child questions start hidden until ValidateMandatory reveals
                // them.
                if (answers?.Count > 0 && answers.Count > currentIndex && answers[currentIndex]?.Count > 0 && !answers[currentIndex][0].IsHide.Value)
                {
                    // True/false choices are put in the order true, false, with not-applicable
                    // last. With rows False, True, Not Applicable the last is removed, the
                    // remaining two are reversed to True, False, and Not Applicable is appended.
                    // This changes the list inside answers.
                    if (answers[currentIndex]?.Count > 0 && answers[currentIndex][0].MobileQuestionType == (int)ApplicationEnum.QuestionType.TrueorFalse)
                    {
                        var tempNA = answers[currentIndex].Where(x => x.ChoiceText.ToLower().Equals("not applicable")).FirstOrDefault();
                        int index = answers[currentIndex].IndexOf(tempNA);
                        if (index != -1)
                        {
                            answers[currentIndex].RemoveAt(index);
                            if (answers[currentIndex][0].ChoiceText.Trim().ToLower().Equals("false"))
                            {
                                answers[currentIndex].Reverse();
                            }
                            answers[currentIndex].Add(tempNA);
                        }
                        else if (answers[currentIndex][0].ChoiceText.Trim().ToLower().Equals("false"))
                        {
                            answers[currentIndex].Reverse();
                        }
                    }
                    // Each row gets its display text and is copied into tempCollection; the flags
                    // collected here decide which of the three binding layouts below is used.
                    foreach (var choice in answers[currentIndex])
                    {
                        // Language code 0 uses ChoiceText; any other code uses the regional text
                        // when it is neither null nor empty, otherwise falls back to ChoiceText.
                        choice.Choice = language == 0 ? choice.ChoiceText : (choice.RegionalLanguageChoiceText == null || choice.RegionalLanguageChoiceText == "") ? choice.ChoiceText : choice.RegionalLanguageChoiceText;
                        // Fill-in-the-blanks and true/false choices are gathered as plain strings
                        // in templist, because those layouts bind a single row that carries the
                        // options as a string list.
                        if (choice.MobileQuestionType == (int)ApplicationEnum.QuestionType.FillInTheBlanks)
                        {
                            templist.Add(choice.Choice);
                            isMultiple = true;
                        }
                        if (choice.IsSuffleChoice.Value)
                        {
                            isShuffle = true;
                        }
                        if (choice.MobileQuestionType == (int)ApplicationEnum.QuestionType.TrueorFalse)
                        {
                            templist.Add(choice.Choice);
                            isTrueorfalse = true;
                        }
                        // For agree/disagree rows the not-applicable choice is shown as a checkbox
                        // on row 1, while every other choice shows agree/disagree controls on row
                        // 0 with agree checked.
                        if (choice.MobileQuestionType == (int)ApplicationEnum.QuestionType.AgreeorDisagree)
                        {
                            if (choice.Choice.ToLower().Equals("not applicable"))
                            {
                                choice.AgreeOrNotVisible = false;
                                choice.IsCheckBoxEnabled = true;
                                choice.AgreeOrNotChecked = false;
                                choice.Row = 1; //not applicable row is one
                            }
                            else
                            {
                                choice.AgreeOrNotVisible = true;
                                choice.IsCheckBoxEnabled = false;
                                choice.AgreeOrNotChecked = true;
                                choice.Row = 0;
                            }
                        }
                        tempCollection.Add(choice);
                    }
                    // The question's level, section and text are taken from its first row; the
                    // question text follows the same language rule as the choices.
                    if(tempCollection?.Count>0)
                    {
                        LevelDescription = tempCollection[0].Level;
                        SectionDescription = tempCollection[0].Section;
                        QuestionBind = language == 0 ? tempCollection[0].QuestionText : (tempCollection[0].RegionalLanguageQuestionText == null || tempCollection[0].RegionalLanguageQuestionText == "") ? tempCollection[0].QuestionText : tempCollection[0].RegionalLanguageQuestionText;
                    }
                   
                    // Fill-in-the-blanks binds one row whose FillinblanksCollection holds all
                    // options.
                    if (isMultiple)
                    {
                        AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                        // On iOS the bound list is first set to a single MultipleChoice row, held
                        // for 10 ms, then set to an empty list before the real row is added, so
                        // the view receives three collection changes in that order.
                        if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                        {
                            var t = new AssesmentViewModel();
                            t.MobileQuestionType = (int)ApplicationEnum.QuestionType.MultipleChoice;
                            var temp = new List<AssesmentViewModel> { t };
                            AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(temp);
                            await Task.Delay(10);
                            AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                        }
                        if(tempCollection?.Count>0)
                        {
                            var temp1 = tempCollection[0];
                            temp1.FillinblanksCollection = new List<string>();
                            temp1.FillinblanksCollection = new List<string>(templist);
                            
                            // Shuffling orders by fresh GUIDs, giving a new random order on each
                            // load; not-applicable is then moved back to the end.
                            if (isShuffle)
                            {
                                temp1.FillinblanksCollection = temp1.FillinblanksCollection.OrderBy(c => Guid.NewGuid()).ToList();
                                var tempNA = temp1.FillinblanksCollection.Where(x => x.ToLower().Equals("not applicable")).FirstOrDefault();

                                int index = temp1.FillinblanksCollection.IndexOf(tempNA);
                                if (index != -1)
                                {
                                    temp1.FillinblanksCollection.RemoveAt(index);
                                    temp1.FillinblanksCollection.Insert(temp1.FillinblanksCollection.Count, tempNA);
                                }
                            }
                            AssessmentQueAns.Add(temp1);
                        }
                      
                        isMultiple = false;
                    }
                    else if (isTrueorfalse)
                    {
                        // True/false also binds one row; a not-applicable option switches its
                        // layout from Horizontal to Vertical to fit three options.
                        AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                        if (tempCollection?.Count > 0)
                        {
                            var temp = tempCollection[0];
                            if (templist.Any(c => c.ToLower().Equals("not applicable")))
                            {
                                temp.Orientation = "Vertical";
                            }
                            else
                            {
                                temp.Orientation = "Horizontal";
                            }
                            temp.TrueorFalse = new List<string>(templist);
                            AssessmentQueAns.Add(temp);
                        }

                    }
                    else if (tempCollection?.Count > 0)
                    {
                        // Every other type binds all choice rows; a shuffled question is put in
                        // random order with not-applicable moved last.
                        if (isShuffle)
                        {
                            tempCollection = tempCollection.OrderBy(c => Guid.NewGuid()).ToList();
                            var tempNA = tempCollection.Where(x => x.ChoiceText.ToLower().Equals("not applicable")).FirstOrDefault();

                            int index = tempCollection.IndexOf(tempNA);
                            if (index != -1)
                            {
                                tempCollection.RemoveAt(index);
                                tempCollection.Insert(tempCollection.Count, tempNA);
                            }
                        }
                        // Agree/disagree questions keep the not-applicable row at the end as well,
                        // found by its ChoiceText.
                        if (tempCollection[0].MobileQuestionType == (int)ApplicationEnum.QuestionType.AgreeorDisagree)
                        {
                            var tempNA = tempCollection.Where(x => x.Choice.ToLower().Equals("not applicable")).FirstOrDefault();
                            if (tempNA != null)
                            {
                                var temp = tempCollection.FirstOrDefault(c => c.ChoiceText.ToLower().Equals("not applicable"));
                                int index = tempCollection.IndexOf(temp);
                                if (index != -1)
                                {
                                    tempCollection.RemoveAt(index);
                                    tempCollection.Insert(tempCollection.Count, temp);
                                }
                            }
                        }
                        AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(tempCollection);
                    }
                    // The field now points at the next question, and the question-number display
                    // goes up by one.
                    this.currentIndex++;
                    serialNo = serialNo + 1;

                    QuestionSno = serialNo.ToString();
                }
                else //For if a question is not ticked the question is not displayed and should be skipped.
                {
                    // A hidden or missing question is skipped: it still counts as attended in the
                    // schedule totals and its rows are saved with the answered flag false and
                    // serial 0.
                    this.currentIndex++;
                    UpdateAssessmentTotal(assessmentScheduledId, marketId, true);

                    // Uses the parameter, so it saves the rows of the question being skipped, not
                    // of the next one.
                    App.OfflineDataAccessManager.UpdateQuestionsAnswers(answers[currentIndex], DependencyService.Get<IUserPreferences>().GetInt("LanguageCode"), false, 0);
                    // Skipping recurses into the next index until a visible question is found or
                    // the list ends.
                    if (this.currentIndex < answers?.Count)
                    {
                        LoadQuestion(this.currentIndex);
                    }
                    else
                    {
                        // Past the last question the assessment is marked completed and saved.
                        var Compassessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                        Compassessment.IsCompleṭed = 1;
                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(Compassessment);
                        // Calling RunTimer with Value false stores the shown time in totalTime
                        // and, at its first tick, clears timerEnd so a later "EndTime" message is
                        // ignored.
                        if (assessmentSchedule.IsShowResultToAttendees)
                        {
                            DateTime totalTime = new DateTime();
                            DateTime.TryParse(ExamTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out totalTime);
                            RunTimer(false, totalTime.TimeOfDay, false);
                            await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, false);
                            await CoreMethods.PopPageModel(false, true);

                            // A results page is pushed only when online, the tab code is "EX" or
                            // "EV" (case-insensitive) and the matching privilege code was found.
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                if (tab.Equals("EX", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!MOBASSMYRES.IsNullOrEmpty() && MOBASSMYRES.Equals("MOBASSMYRES"))
                                    {
                                        await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                    }
                                }
                                else if (tab.Equals("EV", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!MOBCHMYRES.IsNullOrEmpty() && MOBCHMYRES.Equals("MOBCHMYRES"))
                                    {
                                        await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, false);
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadQuestion");
            }
        }
        /// <summary>
        /// Rewrites the schedule record's totals after an answer. TotalQuestions is the number of
        /// distinct QuestionBankId values among all stored rows. NoOfAttendedQuestions goes up by
        /// one unless a non-blank call comes after time ran out. With no await outside its catch,
        /// the body runs to the end before the caller continues.
        /// </summary>
        private async void UpdateAssessmentTotal(int assessmentScheduleId, int assessmentMarketId, bool isBlankQuestion = false, bool isClear = true)
        {
            try
            {
                var assessments = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, assessmentMarketId, selectedUserId);
                if (assessments?.Count > 0)
                {
                    var test = assessments.GroupBy(q => q.QuestionBankId.Value).ToList();
                    var tempAss = test.Select(d => d.First());
                    var questions = tempAss.ToList();
                    var totalquestions = questions.Count;
                    AssessmentSchedule assessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduleId, assessmentMarketId, selectedUserId);
                    if (assessment != null)
                    {
                        assessment.TotalQuestions = totalquestions;
                        // Blank (skipped or fill-in-the-blanks) calls always add one; normal calls
                        // add one only while time has not ended.
                        if (!isBlankQuestion)
                        {
                            if (!timeEnd)
                            {
                                assessment.NoOfAttendedQuestions = assessment.NoOfAttendedQuestions + 1;
                            }
                            else
                            {
                                assessment.NoOfAttendedQuestions = assessment.NoOfAttendedQuestions;
                            }
                        }
                        else
                        {
                            assessment.NoOfAttendedQuestions = assessment.NoOfAttendedQuestions + 1;
                        }
                        // TimeTaken is the duration minus the remaining time for a timed exam, or
                        // the elapsed clock time otherwise. For example Duration "00:10:00" with
                        // 00:07:30 left gives 600 - 450 = 150 seconds; an untimed exam at 00:03:20
                        // gives 200. Int32.TryParse leaves 0 if the number text is not a whole
                        // number.
                        int totalTimeTaken = 0;
                        DateTime assestotalTime = new DateTime();
                        if (!assessment.Duration.IsNullOrEmpty())
                        {
                            DateTime.TryParse(assessment.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                            Int32.TryParse((assestotalTime.TimeOfDay.TotalSeconds - totalTime.TotalSeconds).ToString(), out totalTimeTaken);
                            assessment.TimeTaken = totalTimeTaken;
                        }
                        else
                        {
                            Int32.TryParse(totalTime.TotalSeconds.ToString(), out totalTimeTaken);
                            assessment.TimeTaken = totalTimeTaken;
                        }
                        // A negative result is turned positive, so the stored value is never below
                        // zero.
                        if (assessment.TimeTaken < 0)
                        {
                            assessment.TimeTaken = assessment.TimeTaken * -1;
                        }
                        assessment.AnswerSubmitted = true;
                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessment);
                        // Save passes isClear false, so the picked answers stay in chosenAnswers
                        // after the totals are written.
                        if (isClear)
                        {
                            chosenAnswers.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "UpdateAssessmentTotal");
            }
        }
        void UpdateAssessment(int assessmentScheduleId, int assessmentMarketId)
        {
            App.LocalDBManager.UpdateAllAssessmentAnswered(assessmentScheduleId, assessmentMarketId);
        }
        /// <summary>
        /// Starts a one-second platform timer that counts totalTime down when isSubtract is true
        /// and up otherwise, writing it to ExamTime each tick. Each call starts a separate timer.
        /// With Value false the callback does no counting: at its first tick it clears timerEnd and
        /// stops.
        /// </summary>
        public async void RunTimer(bool Value, TimeSpan AssessmentTotalTime, bool isSubtract)
        {
            TimeSpan TimeElement;
            try
            {
                TimeElement = new TimeSpan(00, 00, 00);

                // Assigned before the timer starts, so a call with Value false still sets
                // totalTime at once; BackCommand relies on this when it computes the time taken.
                totalTime = AssessmentTotalTime;
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // A paused clock stops its timer for good; EnableTimer starts a new one from
                    // the shown time.
                    if (timerEnabled)
                    {
                        if (Value)
                        {
                            if (isSubtract)
                            {
                                // TimeElement is zero, so each tick moves the clock by exactly one
                                // second.
                                totalTime -= TimeElement.Add(TimeSpan.FromSeconds(1));
                            }
                            else
                            {
                                totalTime += TimeElement.Add(TimeSpan.FromSeconds(1));
                            }
                            // The hh:mm:ss format shows the hours, minutes and seconds parts; this
                            // string is both the displayed clock and the value EnableTimer and the
                            // commands parse back.
                            ExamTime = string.Format("{0:hh\\:mm\\:ss}", totalTime);
                            // Reaching 00:00:00 sends "EndTime" once and stops the timer. An
                            // upward clock starts at 00:00:00 but shows 00:00:01 after its first
                            // tick, so it does not end here.
                            if (ExamTime == "00:00:00")
                            {
                                MessagingCenter.Send<string>("Start", "EndTime");
                                return false; //endTime
                            }
                            else
                            {
                                return true;
                            }
                        }
                        timerEnd = false;
                        return false; //endTime
                    }
                    else
                    {
                        return false;
                    }
                });
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "RunTimer");
            }
        }
        /// <summary>
        /// Resumes a paused clock. It reparses the displayed ExamTime and starts a new timer from
        /// it, counting down when the record has a real duration and up otherwise, so the clock
        /// carries on from the value shown when it was paused.
        /// </summary>
        public async void EnableTimer()
        {
            try
            {
                // Does nothing while the clock is already running, so a repeated resume does not
                // start a second timer.
                if (!timerEnabled)
                {
                    timerEnabled = true;
                    var assessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                    if (assessment != null)
                    {
                        double totalval = 0;
                        DateTime assestotalTime = new DateTime();
                        Double.TryParse(assessment.TimeTaken.ToString(), out totalval);
                        DateTime.TryParse(assessment.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                        TimeSpan approvalStatus = TimeSpan.FromSeconds(totalval);
                        DateTime totalTime = new DateTime();
                        DateTime.TryParse(ExamTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out totalTime);
                        if (assessment.Duration != "" && assessment.Duration != "00:00:00" && assessment.Duration != null)
                        {
                            TimeSpan AssessmentDurationTime = assestotalTime.TimeOfDay - (TimeSpan.FromSeconds(totalval));
                            RunTimer(true, totalTime.TimeOfDay, true);
                        }
                        else
                        {
                            if (assessment.TimeTaken == 0)
                            {
                                DateTime.TryParse("00:00:00", CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                                TimeSpan AssessmentDurationTime = assestotalTime.TimeOfDay;
                            }
                            RunTimer(true, totalTime.TimeOfDay, false);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "EnableTimer");
            }

        }
        /// <summary>
        /// Pauses the clock and saves the time taken on the schedule record, using the same rule as
        /// UpdateAssessmentTotal without its sign correction.
        /// </summary>
        public async void DisableTimer()
        {
            try
            {
                timerEnabled = false;
                int totalTimeTaken = 0;
                var assessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                // An untimed exam stores the elapsed seconds; a timed one stores the duration
                // seconds minus the remaining seconds.
                if (assessment.Duration == "00:00:00" || assessment.Duration==null|| assessment.Duration.IsNullOrEmpty())
                {
                    Int32.TryParse(totalTime.TotalSeconds.ToString(), out totalTimeTaken);
                    assessment.TimeTaken = totalTimeTaken;
                }
                else
                {
                    DateTime assestotalTime = new DateTime();
                    DateTime.TryParse(assessment.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                    Int32.TryParse((assestotalTime.TimeOfDay.TotalSeconds - totalTime.TotalSeconds).ToString(), out totalTimeTaken);
                    assessment.TimeTaken = totalTimeTaken;
                }
                App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessment);
            }
            catch (Exception ex)
            {
                await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "DisableTimer");
            }
        }

        public ObservableCollection<QuestionAnswers> QuestionsAnswersList
        {
            get { return questionsAnswersList; }
            set
            {
                if (object.Equals(this.questionsAnswersList, value))
                {
                    return;
                }
                this.questionsAnswersList = value;
                RaisePropertyChanged("QuestionsAnswersList");
            }
        }
        /// <summary>
        /// Each bindable property below raises its change notification only when the new value
        /// differs from the stored one.
        /// </summary>
        public string QuestionSno
        {
            get { return questionSno; }
            set
            {
                if (questionSno != value)
                {
                    this.questionSno = value;
                    RaisePropertyChanged("QuestionSno");
                }
            }
        }
        public string ExamTime
        {
            get { return examTime; }
            set
            {
                if (examTime != value)
                {
                    this.examTime = value;
                    RaisePropertyChanged("ExamTime");
                }
            }
        }
        public string LevelDescription
        {
            get { return levelDescription; }
            set
            {
                if (levelDescription != value)
                {
                    this.levelDescription = value;
                    RaisePropertyChanged("LevelDescription");
                }
            }
        }
        public string SectionDescription
        {
            get { return sectionDescription; }
            set
            {
                if (sectionDescription != value)
                {
                    this.sectionDescription = value;
                    RaisePropertyChanged("SectionDescription");
                }
            }
        }

        public ObservableCollection<AssesmentViewModel> AssessmentQueAns
        {
            get
            {
                return assessmentQueAns;
            }
            set
            {
                if (assessmentQueAns != value)
                {
                    assessmentQueAns = value;
                    RaisePropertyChanged("AssessmentQueAns");
                }
            }
        }
        public string QuestionBind
        {
            get
            {
                return question;
            }
            set
            {
                if (question != value)
                {
                    question = value;
                    // The Question getter returns the localized "Question" label, not this text,
                    // so it is notified together with the question text.
                    RaisePropertyChanged("QuestionBind");
                    RaisePropertyChanged("Question");
                }
            }
        }
        public string ExamTitle
        {
            get
            {
                return examTitle;
            }
            set
            {
                if (examTitle != value)
                {
                    examTitle = value;
                    RaisePropertyChanged("ExamTitle");
                }
            }
        }
        public string Timer
        {
            get
            {
                return timer;
            }
            set
            {
                if (timer != value)
                {
                    timer = value;
                    RaisePropertyChanged("Timer");
                }
            }
        }
        /// <summary>
        /// Each read builds a new command. It stops the clock, saves the time taken and the exam
        /// type of the record, then pops the page.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            // When a clock value is shown, it is passed to RunTimer with Value
                            // false so totalTime holds the shown time and the running countdown's
                            // end message is disarmed.
                            if (!string.IsNullOrEmpty(ExamTime))
                            {
                                DateTime totalTime = new DateTime();
                                DateTime.TryParse(ExamTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out totalTime);
                                RunTimer(false, totalTime.TimeOfDay, false);
                            }
                            else
                            {
                                // Without a shown clock, totalTime is rebuilt from the stored
                                // record: the remaining time for a timed exam, or the stored
                                // seconds (zero on a first attempt) for an untimed one.
                                var assessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                                if (assessment != null)
                                {
                                    double totalval = 0;
                                    Double.TryParse(assessment.TimeTaken.ToString(), out totalval);
                                    TimeSpan approvalStatus = TimeSpan.FromSeconds(totalval);
                                    TimeSpan AssessmentDurationTime = new TimeSpan(00, 00, 01);
                                    DateTime assestotalTime = new DateTime();
                                    DateTime.TryParse(assessment.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                                    if (assessment.Duration != "" && assessment.Duration != "00:00:00" && assessment.Duration != null)
                                    {
                                        AssessmentDurationTime = assestotalTime.TimeOfDay - (TimeSpan.FromSeconds(totalval));
                                        RunTimer(false, AssessmentDurationTime, true);
                                    }
                                    else
                                    {
                                        if (assessment.TimeTaken == 0)
                                        {
                                            DateTime.TryParse("00:00:00", CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                                            AssessmentDurationTime = assestotalTime.TimeOfDay;
                                        }
                                        else
                                        {
                                            AssessmentDurationTime = TimeSpan.FromSeconds(totalval);
                                        }
                                        RunTimer(false, AssessmentDurationTime, false);
                                    }
                                }
                            }
                            // Reloads the record and stores its TimeTaken from totalTime with the
                            // same duration rule as DisableTimer.
                            var assessmentresult = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                            if (assessmentresult != null)
                            {
                                if (assessmentresult.Duration == "00:00:00" || assessmentresult.Duration == null || assessmentresult.Duration.IsNullOrEmpty())
                                {
                                    int totalTimeTaken = 0;
                                    Int32.TryParse(totalTime.TotalSeconds.ToString(), out totalTimeTaken);
                                    assessmentresult.TimeTaken = totalTimeTaken;
                                }
                                else
                                {
                                    DateTime assestotalTime = new DateTime();
                                    DateTime.TryParse(assessmentresult.Duration, CultureInfo.InvariantCulture, DateTimeStyles.None, out assestotalTime);
                                    int totalTimeTaken = 0;
                                    Int32.TryParse((assestotalTime.TimeOfDay.TotalSeconds - totalTime.TotalSeconds).ToString(), out totalTimeTaken);
                                    assessmentresult.TimeTaken = totalTimeTaken;
                                }
                                App.OfflineDataAccessManager.UpdateAssessmentQuestions(assessmentresult);
                                // Stores the record's ExamType under the assessment tab name
                                // preference before the page is popped.
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, assessmentresult.ExamType);
                            }
                            await CoreMethods.PopPageModel(false, true);
                        }

                    }
                    catch (Exception ex)
                    {
                        // The flag is cleared only on error; on success the page is popped and the
                        // flag is not needed again.
                        isNavigated = false;
                        await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCOmmand");
                    }
                });
            }
        }
        /// <summary>
        /// Checks and saves the current answer, then shows the next question or completes the
        /// assessment.
        /// </summary>
        public Command NextQuestionTapped
        {
            get
            {
                return new Xamarin.Forms.Command(async (data) =>
                {
                    try
                    {
                        // The progress overlay is raised first, and the short await yields to the
                        // UI loop before the work starts.
                        ShowProgressDialog(true);
                        await Task.Delay(10);
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            if (ValidateMandatory())
                            {
                                // A fill-in-the-blanks question with nothing in chosenAnswers is
                                // saved from the bound row with the answered flag false and
                                // counted as a blank question.
                                if (chosenAnswers?.Count == 0)
                                {
                                    if (AssessmentQueAns[0].QuestionTypeId == (int)ApplicationEnum.QuestionType.FillInTheBlanks)
                                    {
                                        App.OfflineDataAccessManager.UpdateQuestionsAnswers(AssessmentQueAns.ToList(), DependencyService.Get<IUserPreferences>().GetInt("LanguageCode"), false, 0);
                                        UpdateAssessmentTotal(assessmentScheduledId, marketId, true);
                                    }
                                }
                                // Picked answers are saved with the current question number, and
                                // the totals update empties chosenAnswers for the next question.
                                if (chosenAnswers?.Count > 0)
                                {
                                    App.OfflineDataAccessManager.UpdateQuestionsAnswers(chosenAnswers, DependencyService.Get<IUserPreferences>().GetInt("LanguageCode"), true, serialNo);
                                    UpdateAssessmentTotal(assessmentScheduledId, marketId);
                                }

                                // currentIndex already points past the shown question, so a value
                                // below the count means another question remains.
                                if (currentIndex < answers?.Count)
                                {
                                    LoadQuestion(currentIndex);
                                }
                                else
                                {
                                    var Compassessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                                    if (Compassessment != null)
                                    {
                                        Compassessment.IsCompleṭed = 1;
                                        // Completion is synced through the Sync service before the
                                        // completed record is saved locally.
                                        await DependencyService.Get<Sync>().SyncAssessment(Compassessment.AssessmentScheduleId, Compassessment.UserId);
                                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(Compassessment);

                                        if (assessmentSchedule.IsShowResultToAttendees)
                                        {
                                            DateTime totalTime = new DateTime();
                                            DateTime.TryParse(ExamTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out totalTime);
                                            RunTimer(false, totalTime.TimeOfDay, false);
                                            await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, false);
                                            await CoreMethods.PopPageModel(false, true);
                                            if (CrossConnectivity.Current.IsConnected)
                                            {
                                                // Team enhancement takes precedence: its results
                                                // page is pushed when the user has that privilege;
                                                // otherwise tab codes "EX" and "EV" pick the results
                                                // page, compared case-sensitively here.
                                                if (frompage.Equals(AppResources.TeamEnhancement, System.StringComparison.OrdinalIgnoreCase))
                                                {
                                                    if (!MOBPERFMYRESULT.IsNullOrEmpty() && MOBPERFMYRESULT.Equals("MOBPERFMYRESULT"))
                                                    {
                                                        await CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                                                    }
                                                }
                                                else if (tab.Equals("EX"))
                                                {
                                                    if (!MOBASSMYRES.IsNullOrEmpty() && MOBASSMYRES.Equals("MOBASSMYRES"))
                                                    {
                                                        await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                                    }
                                                }
                                                else if (tab.Equals("EV"))
                                                {
                                                    if (!MOBCHMYRES.IsNullOrEmpty() && MOBCHMYRES.Equals("MOBCHMYRES"))
                                                    {
                                                        await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, false);
                                            await CoreMethods.PopPageModel(false, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Failed validation on a free-text question gives a message that
                                // the answer or feedback must not be empty; any other type asks
                                // the user to select a choice.
                                if (AssessmentQueAns?.Count > 0)
                                {
                                    if (AssessmentQueAns[0].QuestionareTypeId.HasValue)
                                    {
                                        if (AssessmentQueAns[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.FreeText)
                                        {
                                            var saveData = string.Empty;
                                            if (frompage.Equals(AppResources.TeamEnhancement, System.StringComparison.OrdinalIgnoreCase))
                                            {
                                                saveData = globalFuctionClass.GetLanguageText("Answershouldnotbeempty", AppResources.Answershouldnotbeempty);
                                            }
                                            else
                                            {
                                                saveData = globalFuctionClass.GetLanguageText("MobileTag_Feedbackshouldnotbeempty", AppResources.MobileTag_Feedbackshouldnotbeempty);
                                            }
                                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, saveData, StaticLanguageTags.Ok);
                                            isNavigated = false;
                                            ShowProgressDialog(false);
                                            return;
                                        }
                                    }
                                }

                                var result = globalFuctionClass.GetLanguageText("MobileTag_PleaseSelectchoice", AppResources.MobileTag_PleaseSelectchoice);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok);
                                isNavigated = false;
                                ShowProgressDialog(false);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "NextCommand");
                        ShowProgressDialog(false);
                        return;
                    }
                    finally
                    {
                        // Runs after every path, including the early returns, so the guard flag
                        // and the overlay are always reset.
                        isNavigated = false;
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        /// <summary>
        /// Saves the current answer and leaves the page through BackCommand instead of loading the
        /// next question.
        /// </summary>
        public Command SaveAnsweredQuestion
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        await Task.Delay(10);
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            
                            if (ValidateMandatory())
                            {
                                // A fill-in-the-blanks question with no picked answers is saved
                                // from the bound row with the current number, counted as blank
                                // without clearing chosenAnswers, and the page is left.
                                if ((chosenAnswers?.Count) == 0)
                                {
                                    if (AssessmentQueAns?.Count > 0)
                                    {
                                        if (AssessmentQueAns[0].QuestionTypeId == (int)ApplicationEnum.QuestionType.FillInTheBlanks)
                                        {
                                            App.OfflineDataAccessManager.UpdateQuestionsAnswers(AssessmentQueAns.ToList(), DependencyService.Get<IUserPreferences>().GetInt("LanguageCode"), true, serialNo);
                                            UpdateAssessmentTotal(assessmentScheduledId, marketId, true, false);
                                            // BackCommand checks the same guard flag, so it must
                                            // be cleared before BackCommand is executed or
                                            // BackCommand would do nothing.
                                            isNavigated = false;
                                            BackCommand.Execute(null);
                                        }
                                    }
                                }
                                if (chosenAnswers?.Count > 0)
                                {
                                    App.OfflineDataAccessManager.UpdateQuestionsAnswers(chosenAnswers, DependencyService.Get<IUserPreferences>().GetInt("LanguageCode"), true, serialNo);
                                    // isClear false keeps chosenAnswers filled after the totals
                                    // are written.
                                    UpdateAssessmentTotal(assessmentScheduledId, marketId, false, false);
                                    if (currentIndex < answers.Count)
                                    {
                                        isNavigated = false;
                                        BackCommand.Execute(null);
                                    }

                                }
                                // When no questions remain the assessment is marked completed and
                                // the page is popped after the success message.
                                if (currentIndex >= answers?.Count)
                                {
                                    var Compassessment = App.OfflineDataAccessManager.GetAssessmentById(assessmentScheduledId, marketId, selectedUserId);
                                    if (Compassessment != null)
                                    {
                                        Compassessment.IsCompleṭed = 1;
                                        App.OfflineDataAccessManager.UpdateAssessmentQuestions(Compassessment);
                                        await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, SucessAlert, StaticLanguageTags.Ok, this, false);
                                        await CoreMethods.PopPageModel(false, true);
                                    }
                                }


                            }
                            else
                            {
                                // Clearing the flag first lets the user retry after the message;
                                // the free-text case returns straight after its message.
                                isNavigated = false;
                                if (AssessmentQueAns?.Count > 0)
                                {
                                    if (AssessmentQueAns[0].QuestionareTypeId.HasValue)
                                    {
                                        if (AssessmentQueAns[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.FreeText)
                                        {
                                            var saveData = string.Empty;
                                            if (frompage.Equals(AppResources.TeamEnhancement, System.StringComparison.OrdinalIgnoreCase))
                                            {
                                                saveData = globalFuctionClass.GetLanguageText("Answershouldnotbeempty", AppResources.Answershouldnotbeempty);
                                            }
                                            else
                                            {
                                                saveData = globalFuctionClass.GetLanguageText("MobileTag_Feedbackshouldnotbeempty", AppResources.MobileTag_Feedbackshouldnotbeempty);
                                            }
                                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, saveData, StaticLanguageTags.Ok);
                                            return;
                                        }
                                    }
                                }

                                var result = globalFuctionClass.GetLanguageText("MobileTag_PleaseSelectchoice", AppResources.MobileTag_PleaseSelectchoice);
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        isNavigated = false;
                        ShowProgressDialog(false);
                        await globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SaveAnsweredQuestion");
                    }
                    finally
                    {
                        ShowProgressDialog(false);
                    }
                });

            }
        }
        /// <summary>
        /// Decides whether the current question has a valid answer, and for single-choice questions
        /// moves follow-up child questions into the queue. It works on a copy of the bound rows, so
        /// removing rows from it leaves the screen unchanged.
        /// </summary>
        public bool ValidateMandatory()
        {
            try
            {
                bool valid = false;
                var assessAnswer = new List<AssesmentViewModel>(AssessmentQueAns);


                // The first row is stamped with the exam type before any check: "MyRating" plus
                // the scheduled exam id for team enhancement, "EXAM" otherwise.
                if (frompage.Equals(AppResources.TeamEnhancement, System.StringComparison.OrdinalIgnoreCase))
                {
                    assessAnswer[0].ExamType = "MyRating";
                    assessAnswer[0].AssessmentScheduleExamId = AssessmentScheduleExamId;
                }
                else
                {
                    assessAnswer[0].ExamType = "EXAM";
                }

                if (assessAnswer.Count > 0)
                {
                    // A free-text question is valid only with non-empty text, and the row itself
                    // is added to chosenAnswers so the commands save it.
                    if (assessAnswer[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.FreeText)
                    {
                        if (string.IsNullOrEmpty(assessAnswer[0].FreeTextDescription))
                        {
                            return false;
                        }
                        else
                        {
                            chosenAnswers.Add(assessAnswer[0]);
                            return true;
                        }
                    }
                }
                if (assessAnswer.Count > 0)
                {
                    if (assessAnswer[0].QuestionTypeId != null)
                    {
                        switch (assessAnswer[0].QuestionTypeId)
                        {
                            // Multiple choice needs at least one pick. Under the
                            // yes/no/not-applicable questionnaire type, a set without
                            // not-applicable must include every other row; with 3 statements plus
                            // not-applicable, picking 2 gives 3 against 2 and fails.
                            case (int)ApplicationEnum.QuestionType.MultipleChoice:
                                if (chosenAnswers.Count == 0)
                                {
                                    valid = false;
                                    break;
                                }
                                if (assessAnswer[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.YesNoNA)
                                {
                                    var temp = chosenAnswers.Where(c => c.Choice.ToLower().Equals("not applicable")).FirstOrDefault();
                                    if (temp == null)
                                    {
                                        var tempNA = assessAnswer.Where(c => c.Choice.ToLower().Equals("not applicable")).FirstOrDefault();
                                        assessAnswer.Remove(tempNA);
                                        // Removing the not-applicable row from the copy leaves
                                        // only the rows that must all be picked.
                                        if (assessAnswer.Count == chosenAnswers.Count)
                                        {
                                            valid = true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                                valid = true;
                                break;
                            // Single choice needs a pick. Under yes/no/not-applicable, a lone
                            // not-applicable pick is valid straight away; otherwise the same
                            // all-rows rule as multiple choice applies before child questions are
                            // looked at.
                            case (int)ApplicationEnum.QuestionType.Single:
                                if (chosenAnswers.Count == 0)
                                {
                                    valid = false;
                                    break;
                                }
                                if (assessAnswer[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.YesNoNA)
                                {
                                    if (chosenAnswers.Count == 1 && chosenAnswers[0].Choice.ToLower().Equals("not applicable"))
                                    {
                                        return true;
                                    }
                                    var temp = chosenAnswers.Where(c => c.Choice.ToLower().Equals("not applicable")).FirstOrDefault();
                                    if (temp == null)
                                    {
                                        var tempNA = assessAnswer.Where(c => c.Choice.ToLower().Equals("not applicable")).FirstOrDefault();
                                        assessAnswer.Remove(tempNA);
                                        if (assessAnswer.Count == chosenAnswers.Count)
                                        {
                                            valid = true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                                List<AssesmentViewModel> childQuestions = new List<AssesmentViewModel>();
                                // For agree/disagree, a picked row triggers its child question
                                // when the user's answer matches the row's IsCorrectAnswer flag:
                                // agree on a correct statement or disagree on an incorrect one.
                                if (assessAnswer[0].QuestionareTypeId == (int)ApplicationEnum.QuestionareType.AgreeDisagree)
                                {
                                    foreach (var item in chosenAnswers)
                                    {
                                        if (item.IsCorrectAnswer.Value)
                                        {
                                            if (item.IsAgree == true)
                                            {
                                                if (item.ChildQuestionId.HasValue)
                                                {
                                                    childQuestions.Add(item);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (item.IsAgree == false)
                                            {
                                                if (item.ChildQuestionId.HasValue)
                                                {
                                                    childQuestions.Add(item);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For other questionnaire types any picked row with a non-zero
                                    // ChildQuestionId triggers its child.
                                    childQuestions = chosenAnswers.Where(x => x.ChildQuestionId != null && x.ChildQuestionId != 0).ToList();
                                }

                                if (childQuestions.Count == 0)
                                {
                                    valid = true;
                                    break;
                                }
                                var isInserted = false;
                                // Each child's rows are found across all lists in answers by
                                // QuestionBankId, made visible, and every non-Paragraph row has
                                // its QuestionTypeId set to QuestionType.trueorfalse.
                                for (int c = 0; c < childQuestions.Count; c++)
                                {
                                    var childquestionId = childQuestions[c].ChildQuestionId;
                                    for (int i = 0; i < answers.Count; i++)
                                    {
                                        var child = answers[i].Where(x => x.QuestionBankId == childquestionId).ToList();
                                        if (child.Count != 0)
                                        {
                                            for(int q=0;q<child.Count;q++)
                                            {
                                                if(child[q].QuestionTypeId != (int)ApplicationEnum.QuestionType.Paragraph)
                                                {
                                                    child[q].QuestionTypeId = (int)ApplicationEnum.QuestionType.trueorfalse;
                                                }                                                
                                                child[q].IsHide = false;
                                                // The list slot is replaced by the filtered child
                                                // rows, so only rows of the child question remain in
                                                // it.
                                                answers[i] = child;
                                            }

                                            var childtemp = new List<List<AssesmentViewModel>> { answers[i] };

                                            // The child list is moved so it loads next: the first
                                            // one is inserted at currentIndex, which already
                                            // points past the shown question, and later ones at
                                            // currentIndex + 1. For example, if question 2 is
                                            // shown, currentIndex is 3; a child at index 7 moves
                                            // to 3, and a second child goes to 4.
                                            int index1 = answers.IndexOf(answers[i]);
                                            if (index1 != -1)
                                            {
                                                answers.RemoveAt(index1);

                                                if (isInserted)
                                                {
                                                    answers.Insert(currentIndex + 1, childtemp[0]);
                                                }
                                                else
                                                {
                                                    answers.Insert(currentIndex, childtemp[0]);
                                                }
                                                isInserted = true;
                                            }

                                        }
                                    }
                                    // The stored rows are updated through the picked row that
                                    // carries the child id.
                                    App.OfflineDataAccessManager.UpdateQuestionsAnswerbyChildId(childQuestions[c]);
                                }
                                valid = true;
                                break;
                            // Fill-in-the-blanks is always valid here; any type not listed leaves
                            // valid false.
                            case (int)ApplicationEnum.QuestionType.FillInTheBlanks:                              
                                valid = true;
                                break;
                        }
                    }
                }
                return valid;
            }
            catch (Exception ex)
            {
                // Errors are shown without waiting for the alert, and the answer counts as
                // invalid.
                globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok,this,true,pageName+ "ValidateMandatory");
                return false;
            }
        }

        /// <summary>
        /// The field-backed indicator flag; it notifies both spellings so bindings to either name
        /// update. ActIndRunning below forwards to it.
        /// </summary>
        public bool actIndRunning
        {
            set
            {
                if (activityIndicatorRunning == value)
                { return; }
                activityIndicatorRunning = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
            get
            {
                return this.activityIndicatorRunning;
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
        /// <summary>
        /// Same pairing for the overlay opacity: the lower-case property holds the value and
        /// notifies both names, while LayoutRootOpacity forwards to it.
        /// </summary>
        public decimal layoutRootOpacity
        {
            set
            {
                if (decimal.Equals(rootOpacity, value))
                { return; }
                rootOpacity = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("layoutRootOpacity");
            }
            get
            {
                return this.rootOpacity;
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
        /// <summary>
        /// Cleared while the progress overlay is up so the layout rejects input during work.
        /// </summary>
        public bool LayoutIsEnabled
        {
            get
            {
                return layoutIsEnabled;
            }
            set
            {
                if (layoutIsEnabled == value)
                {
                    return;
                }
                layoutIsEnabled = value;
                RaisePropertyChanged("LayoutIsEnabled");
            }
        }
        /// <summary>
        /// this function is to hide and show the progress dialog.
        /// </summary>
        /// <param name="ShowHide"></param>
        private void ShowProgressDialog(bool ShowHide)
        {
            // Showing dims the layout to 0.2 opacity, starts the indicator and disables input;
            // hiding restores full opacity and input. Any exception is ignored.
            try
            {
                if (ShowHide)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = 0.2M;
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = 1.0M;
                    LayoutIsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each label below is looked up through GetLanguageText with a tag key and the matching
        /// resource string, and is read again on every access.
        /// </summary>
        public string Assessment_Assessment
        {
            get
            {
                return globalFuctionClass.GetLanguageText("Common_Assessment", AppResources.Common_Assessment);
            }
        }
        public string Common_Save
        {
            get
            {
                return globalFuctionClass.GetLanguageText("Common_Save", AppResources.Common_Save);
            }
        }
        public string Question
        {
            get
            {
                return globalFuctionClass.GetLanguageText("MobileTag_Question", AppResources.MobileTag_Question);
            }
        }
        /// <summary>
        /// Text of the completion message, used both when an assessment finishes and when there are
        /// no questions to show.
        /// </summary>
        public string SucessAlert
        {
            get
            {
                return globalFuctionClass.GetLanguageText("MobileTag_Assessmentsuccessfullycompleted", AppResources.AssessmentSuccessAlert);
            }
        }
        public string Common_Feedback
        {
            get
            {
                return globalFuctionClass.GetLanguageText("Common_Feedback", AppResources.MobileTag_Feedback);
            }
        }
        public string Common_Answer
        {
            get
            {
                return globalFuctionClass.GetLanguageText("Common_Answer", AppResources.MobileTag_Answer);
            }
        }
    }
}
