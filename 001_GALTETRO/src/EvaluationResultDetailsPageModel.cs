/*
 * Shows the scored answers of one assessment or evaluation, grouped by question, and lets the user
 * read or give agree/disagree feedback on it. Init raises the busy overlay and awaits OnPageInit,
 * which loads result rows from the service when online or the local database when offline, maps
 * them into AssesmentViewModel rows and buckets them by QuestionBankId into answers.
 * GroupQuestions then turns each bucket into a numbered GroupedAssesmentViewModel in
 * AssessmentQueAns, picking English or regional text and highlight colours. AddEvaluationFeedback
 * runs after that and appends a feedback group only if AssessmentQueAns already has groups.
 * Changing language pushes a fresh copy of this page model with the same init data and removes the
 * current one; a successful feedback save pops back past the result summary page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Global;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Page model state is filled in stages: OnPageInit sets the ids and answers, GroupQuestions
    /// reads answers, and the commands read AssessmentQueAns, so the fields below are shared across
    /// those steps.
    /// </summary>
    public class EvaluationResultDetailsPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Holds the listing record passed as init data; LanguageCommand passes it on to the
        /// reloaded page whenever EnhancementAssessment is null.
        /// </summary>
        ReportAndResultListingModel Assessment = new ReportAndResultListingModel();
        /// <summary>
        /// Set only when the init data is an AssesmentViewModel; when set, LanguageCommand hands it
        /// to the reloaded page in preference to Assessment.
        /// </summary>
        AssesmentViewModel EnhancementAssessment;
        /// <summary>
        /// userId is the person whose results are shown and loginuserId is the signed-in user;
        /// AddEvaluationFeedback offers an editable feedback block only when the two are equal.
        /// userId is assigned only in the listing-record branch. The exam and status ids stay at -1
        /// until init data provides them.
        /// </summary>
        int userId, loginuserId, AssessmentScheduleId, AssessmentScheduleExamId = -1, AssessmentStatusId = -1;
        /// <summary>
        /// Set while BackCommand is popping so a second tap cannot start another pop; each command
        /// resets it in its finally block.
        /// </summary>
        bool isNavigated;
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// isRegionalLanguageChosen is read from preferences in Init and decides which text
        /// GroupQuestions shows; hasRegionalLanguage becomes true as soon as any loaded row is
        /// flagged regional, and only then does LanguageCommand offer a Regional option.
        /// </summary>
        bool isRegionalLanguageChosen, hasRegionalLanguage;
        /// <summary>
        /// Flat list of every mapped result row, one per choice, in the order the data source
        /// returned them.
        /// </summary>
        List<AssesmentViewModel> localQuestionandAnswers = new List<AssesmentViewModel>();
        List<AssesmentViewModel> questions = new List<AssesmentViewModel>();
        /// <summary>
        /// One inner list per distinct QuestionBankId; GroupQuestions turns each inner list into
        /// one numbered question group.
        /// </summary>
        List<List<AssesmentViewModel>> answers = new List<List<AssesmentViewModel>>();
        /// <summary>
        /// Prefix for the tag passed to every error alert; each catch appends its own method name,
        /// e.g. "...- Init".
        /// </summary>
        public string pageName = AppResources.MobileTag_EvaluationDetails + "- ";
        public bool IsFirst = true;
        int marketId = -1;
        /// <summary>
        /// Read from preferences in OnPageInit; "A" selects the assessment title and suppresses the
        /// feedback block unless the status id is 8.
        /// </summary>
        public string AssesmentType = string.Empty;
        /// <summary>
        /// Only read in this class: when true, the feedback remarks must contain non-blank text
        /// before SubmitEnable becomes true.
        /// </summary>
        public bool EvaluationAgreeDisagree = false;
        bool isNoRecordVisible;
        /// <summary>
        /// Clears the overlay so the page starts enabled at full opacity before Init runs.
        /// </summary>
        public EvaluationResultDetailsPageModel()
        {
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Runs as async void, so every failure has to be handled inside this try. The order is
        /// load, then group, then add feedback, because each step reads what the one before it
        /// produced.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                ShowProgressDialog(true);
                // Awaiting a short delay yields to the UI thread so the overlay set just above can
                // render before the load starts.
                await Task.Delay(40);
                // StartNew with an async lambda returns a Task of a Task; Unwrap makes this await
                // wait until OnPageInit has finished rather than just started.
                await Task.Factory.StartNew(async (state) =>
                {
                    await OnPageInit(initData);
                }, TaskCreationOptions.LongRunning).Unwrap();
                ShowProgressDialog(false);
                // The language flag is read only after loading; the same value drives
                // GroupQuestions here and the comparison in LanguageCommand.
                isRegionalLanguageChosen = DependencyService.Get<IUserPreferences>().GetBoolean(Constants.ISREGIONALLANGUAGESELECTED);
                // GroupQuestions has no await outside its catch, so it runs to completion here and
                // AssessmentQueAns is filled before AddEvaluationFeedback checks its count.
                GroupQuestions(isRegionalLanguageChosen);
                // The feedback block is added for every type other than "A", and for "A" only when
                // the status id is 8.
                if (!(AssesmentType.Equals("A")) || AssessmentStatusId.Equals(8))
                {
                    AddEvaluationFeedback();
                }
            }
            catch (Exception e)
            {
                IsNoRecordVisible = true;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
                ShowProgressDialog(false);
            }
            ShowProgressDialog(false);
        }
        /// <summary>
        /// Backing fields for the bound properties below; _RatingDetail is the lookup
        /// GroupQuestions uses to map a row's RatingId to its description and colour.
        /// </summary>
        int _RatingSelectedIndex;
        private ObservableCollection<GroupedAssesmentViewModel> assessmentQueAns = new ObservableCollection<GroupedAssesmentViewModel>();
        string assessmentTitle = string.Empty, title = string.Empty;
        List<string> _Ratings = new List<string>();
        string _rating = string.Empty;
        List<RatingListGet_Result> _RatingDetail = new List<RatingListGet_Result>();
        /// <summary>
        /// Branches on the runtime type of initData: a ReportAndResultListingModel shows results
        /// for the preference-chosen user, and an AssesmentViewModel shows results for the user it
        /// carries. Any other type, or null, leaves answers empty, so the page shows no groups.
        /// Failures are reported by alert here and are not rethrown to Init.
        /// </summary>
        private async Task OnPageInit(object initData)
        {
            try
            {
                // Reset so that a non-listing init leaves a blank record rather than one from an
                // earlier run.
                Assessment = new ReportAndResultListingModel();
                AssesmentType = DependencyService.Get<IUserPreferences>().GetString(Constants.ASSESSMENTTYPE);
                if (AssesmentType.Equals("A"))
                {
                    Title = Tag_AssessmentDetails;
                }
                else
                {
                    Title = Tag_EvaluationDetails;
                }
                // Fills RatingDetail and Ratings for the market stored in preferences.
                GetRatingDetails();
                if (initData != null && initData is ReportAndResultListingModel)
                {
                    Assessment = initData as ReportAndResultListingModel;
                    AssessmentTitle = Assessment.AssessmentTitle;
                    AssessmentScheduleId = Assessment.AssessmentScheduleId;
                    AssessmentScheduleExamId = Assessment.AssessmentScheduleExamId;
                    AssessmentStatusId = Assessment.StatusId;
                    // When the self-evaluation flag is "Y" the signed-in user's own results are
                    // shown; otherwise the team member id from preferences is used.
                    loginuserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISSELFEVALUATION).Equals("Y"))
                    {
                        userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    }
                    else
                    {
                        userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID);
                    }
                    marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                    List<EvaluationSummary> responseData = new List<EvaluationSummary>();
                    // Online reads come from the service; offline reads use the local database,
                    // keyed by the stored offline assessment type.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        responseData = await App.ServiceManager.GetEvaluationResult(AssessmentScheduleId, userId, AssessmentScheduleExamId);
                    }
                    else
                    {
                        responseData = App.LocalDBManager.GetEvaluationViewModel(userId, AssessmentScheduleId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                    }
                    IsNoRecordVisible = Assessment?.AttendQuestionCount == 0;
                    // True only when the source returned a list with zero rows; the loop below
                    // runs only when it is false.
                    IsNoRecordVisible = responseData?.Count == 0;
                    localQuestionandAnswers = new List<AssesmentViewModel>();
                    if (!IsNoRecordVisible)
                    {
                        // Each row maps one to one. DefaultScore copies answerScore, CorrectAnswer
                        // mirrors IsCorrectAnswer, and AnswerSubmitted is true whenever Answered
                        // is not an empty string. AssessmentQuestionId and AssessmentScheduleId
                        // are unwrapped with .Value, so a null in either throws and lands in the
                        // catch below.
                        foreach (var item in responseData)
                        {
                            localQuestionandAnswers.Add(new AssesmentViewModel()
                            {
                                AssessmentQuestionId = item.AssessmentQuestionId.Value,
                                AssessmentScheduleId = item.AssessmentScheduleId.Value,
                                answerScore = item.answerScore,
                                QuestionareTypeId = item.QuestionareTypeId,
                                Score = item.Score,
                                DefaultScore = item.answerScore,
                                IsCorrectAnswer = item.IsCorrectAnswer,
                                QuestionTypeId = item.QuestionTypeId,
                                QuestionText = item.QuestionText,
                                IsSuffleChoice = item.IsSuffleChoice,
                                ChoiceTypeId = item.ChoiceTypeId,
                                IsAllMandatory = item.IsAllMandatory,
                                IsRegionalLanguage = item.IsRegionalLanguage,
                                RegionalLanguageQuestionText = item.RegionalLanguageQuestionText,
                                ChoiceId = item.ChoiceId,
                                ChoiceText = item.ChoiceText,
                                ChildQuestionId = item.ChildQuestionId,
                                CorrectAnswer = item.IsCorrectAnswer,
                                IsAllowMultipleAnswer = item.IsAllowMultipleAnswer,
                                RegionalLanguageChoiceText = item.RegionalLanguageChoiceText,
                                Section = item.SectionDescription,
                                Level = item.LevelDescription,
                                AnsweredText = item.Answered,
                                HighlightCorrectChoice = item.HighlightCorrectChoice,
                                HighlightWrongChoice = item.HighlightWrongChoice,
                                AnswerSubmitted = item.Answered != "",
                                RatingId = item.RatingId,
                                RatingRemarks = item.RatingRemarks,
                                RatingFeedbackVisible = false,
                                QuestionBankId = item.QuestionBankId
                            });
                        }
                        // One regional row is enough to enable the Regional choice in
                        // LanguageCommand.
                        var da = localQuestionandAnswers?.FirstOrDefault(r => r.IsRegionalLanguage == true);
                        if (da != null)
                        {
                            hasRegionalLanguage = true;
                        }
                        // QuestionBankId is unwrapped with .Value, so a row without a bank id
                        // throws here and ends the load through the catch.
                        var questionBankIds = localQuestionandAnswers?.Select(q => q.QuestionBankId.Value).ToList();
                        questionBankIds = questionBankIds.Distinct().ToList();
                        answers = new List<List<AssesmentViewModel>>();
                        // Example: rows with bank ids 7, 7, 9 give answers [[r1, r2], [r3]]. Each
                        // bucket is non-empty because its id came from these rows, so indexing [0]
                        // and [Count - 1] is always valid.
                        if (questionBankIds?.Count > 0)
                        {
                            foreach (var id in questionBankIds)
                            {
                                var _answer = localQuestionandAnswers.Where(a => a.QuestionBankId == id).ToList();
                                // The first row of a bucket carries the answer label and the last
                                // row carries the content view, so a bucket with one row gets
                                // both.
                                _answer[0].AnswerLabelVisible = true;
                                _answer[_answer.Count - 1].ContentViewVisible = true;
                                // Status 8 also reveals rating feedback on the last row of each
                                // bucket; other statuses keep it hidden.
                                if (Assessment.StatusId == 8)
                                {
                                    _answer[_answer.Count - 1].RatingFeedbackVisible = true;
                                }
                                answers.Add(_answer);
                            }
                        }
                    }
                }
                // Same load as the branch above, except the user id comes from the passed model,
                // the status id and market id are not set, and rating feedback stays hidden.
                if (initData != null && initData is AssesmentViewModel)
                {
                    EnhancementAssessment = initData as AssesmentViewModel;
                    AssessmentTitle = EnhancementAssessment.AssessmentTitle;
                    AssessmentScheduleId = EnhancementAssessment.AssessmentScheduleId;
                    AssessmentScheduleExamId = EnhancementAssessment.AssessmentScheduleExamId;
                    var selecteduserId = EnhancementAssessment.UserId;
                    loginuserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    List<EvaluationSummary> responseData = new List<EvaluationSummary>();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        responseData = await App.ServiceManager.GetEvaluationResult(AssessmentScheduleId, selecteduserId, AssessmentScheduleExamId);
                    }
                    else
                    {
                        responseData = App.LocalDBManager.GetEvaluationViewModel(selecteduserId, AssessmentScheduleId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                    }
                    // True only when the source returned an empty list, so the mapping below is
                    // skipped.
                    IsNoRecordVisible = responseData?.Count == 0;
                    localQuestionandAnswers = new List<AssesmentViewModel>();
                    if (!IsNoRecordVisible)
                    {
                        foreach (var item in responseData)
                        {
                            localQuestionandAnswers.Add(new AssesmentViewModel()
                            {
                                AssessmentQuestionId = item.AssessmentQuestionId.Value,
                                AssessmentScheduleId = item.AssessmentScheduleId.Value,
                                answerScore = item.answerScore,
                                QuestionareTypeId = item.QuestionareTypeId,
                                Score = item.Score,
                                DefaultScore = item.answerScore,
                                IsCorrectAnswer = item.IsCorrectAnswer,
                                QuestionTypeId = item.QuestionTypeId,
                                QuestionText = item.QuestionText,
                                IsSuffleChoice = item.IsSuffleChoice,
                                ChoiceTypeId = item.ChoiceTypeId,
                                IsAllMandatory = item.IsAllMandatory,
                                IsRegionalLanguage = item.IsRegionalLanguage,
                                RegionalLanguageQuestionText = item.RegionalLanguageQuestionText,
                                ChoiceId = item.ChoiceId,
                                ChoiceText = item.ChoiceText,
                                ChildQuestionId = item.ChildQuestionId,
                                CorrectAnswer = item.IsCorrectAnswer,
                                IsAllowMultipleAnswer = item.IsAllowMultipleAnswer,
                                RegionalLanguageChoiceText = item.RegionalLanguageChoiceText,
                                Section = item.SectionDescription,
                                Level = item.LevelDescription,
                                AnsweredText = item.Answered,
                                HighlightCorrectChoice = item.HighlightCorrectChoice,
                                HighlightWrongChoice = item.HighlightWrongChoice,
                                AnswerSubmitted = item.Answered != "",
                                RatingId = item.RatingId,
                                RatingRemarks = item.RatingRemarks,
                                RatingFeedbackVisible = false,
                                QuestionBankId = item.QuestionBankId
                            });
                        }
                        var da = localQuestionandAnswers?.FirstOrDefault(r => r.IsRegionalLanguage == true);
                        if (da != null)
                        {
                            hasRegionalLanguage = true;
                        }
                        var questionBankIds = localQuestionandAnswers?.Select(q => q.QuestionBankId.Value).ToList();
                        questionBankIds = questionBankIds.Distinct().ToList();
                        answers = new List<List<AssesmentViewModel>>();
                        if (questionBankIds?.Count > 0)
                        {
                            foreach (var id in questionBankIds)
                            {
                                var _answer = localQuestionandAnswers.Where(a => a.QuestionBankId == id).ToList();
                                // Unlike the listing branch, rating feedback is forced off here
                                // whatever the status is.
                                _answer[_answer.Count - 1].RatingFeedbackVisible = false;
                                _answer[0].AnswerLabelVisible = true;
                                _answer[_answer.Count - 1].ContentViewVisible = true;
                                answers.Add(_answer);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "OnPageInit");
            }
        }
        /// <summary>
        /// Appends one extra group holding a single row with MobileQuestionType 6, which the
        /// feedback commands use to find it. The group is added only when question groups already
        /// exist, so a result with no questions never shows feedback. Existing feedback is shown
        /// read-only; if there is none, an editable block appears only when the viewed user is the
        /// signed-in user.
        /// </summary>
        private async void AddEvaluationFeedback()
        {
            try
            {
                if (AssessmentQueAns.Count > 0)
                {
                    GroupedAssesmentViewModel groupedAssesmentView = new GroupedAssesmentViewModel();
                    groupedAssesmentView.Title = string.Empty;
                    AssesmentViewModel assesmentViewModel = new AssesmentViewModel();
                    var EvaluationName = globalAlert.GetLanguageText("Mobile_EvaluationTitle", AppResources.Mobile_EvaluationTitle);
                    // The feedback heading is the localized evaluation label, a space, then the
                    // assessment title.
                    var evaluationText = EvaluationName + " " + AssessmentTitle;
                    assesmentViewModel.EvaluationText = evaluationText;
                    assesmentViewModel.MobileQuestionType = 6;
                    assesmentViewModel.RemarksTitle = globalAlert.GetLanguageText("Common_Remarks", AppResources.Common_Remarks);
                    AssessmentFeedback responseData = new AssessmentFeedback();
                    // The saved feedback is read from the service when online and from the local
                    // database when offline, using the same ids as the results.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        responseData = await App.ServiceManager.GetCoachingFeedBack(AssessmentScheduleId, userId, AssessmentScheduleExamId);
                    }
                    else
                    {
                        responseData = App.LocalDBManager.GetCoachingFeedBack(AssessmentScheduleId, userId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                    }
                    // A stored "A" selects index 0 and hides remarks; any other value selects
                    // index 1 and shows the stored remarks. Example: "D" gives SelectedIndex 1
                    // with RemarksVisible true.
                    if (responseData != null)
                    {
                        assesmentViewModel.RatingFeedbackVisible = false;
                        assesmentViewModel.EvaluationEnable = false;
                        assesmentViewModel.SelectedIndex = responseData.CoachingFeedback.Equals("A") ? 0 : 1;
                        assesmentViewModel.RemarksVisible = responseData.CoachingFeedback.Equals("A") ? false : true;
                        assesmentViewModel.RemarksText = responseData.FeedbackDescription;
                        assesmentViewModel.SubmitVisible = false;
                        groupedAssesmentView.Add(assesmentViewModel);
                        AssessmentQueAns.Add(groupedAssesmentView);
                    }
                    else
                    {
                        // With no stored feedback, only the signed-in user viewing their own
                        // results gets an enabled block with Submit; anyone else sees no feedback
                        // group at all.
                        if (userId.Equals(loginuserId))
                        {
                            assesmentViewModel.RatingFeedbackVisible = false;
                            assesmentViewModel.EvaluationEnable = true;
                            assesmentViewModel.SubmitVisible = true;
                            groupedAssesmentView.Add(assesmentViewModel);
                            AssessmentQueAns.Add(groupedAssesmentView);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "AddEvaluationFeedback");
            }
        }
        /// <summary>
        /// Each bucket in answers holds one QuestionBankId, so the inner loop runs once per bucket
        /// and questionNumber counts buckets from 1. Row objects are shared with answers and
        /// localQuestionandAnswers, so the field changes made here also show in those lists.
        /// </summary>
        private async void GroupQuestions(bool regionalMode)
        {
            try
            {
                int questionNumber = 0;
                for (int i = 0; i < answers.Count; i++)
                {
                    foreach (var questionBankId in answers[i].Select(x => x.QuestionBankId).Distinct())
                    {
                        questionNumber++;
                        GroupedAssesmentViewModel groupedAssesmentView = new GroupedAssesmentViewModel();
                        // Question text, regional text and regional flag are all taken from the
                        // first row of the bucket; Convert.ToBoolean turns a null flag into false.
                        var questionText = answers[i].Where(x => x.QuestionBankId.Value == questionBankId).Select(x => x.QuestionText).FirstOrDefault();
                        var regionalQuestionText = answers[i].Where(x => x.QuestionBankId.Value == questionBankId).Select(x => x.RegionalLanguageQuestionText).FirstOrDefault();
                        var isRegionalLanguage = Convert.ToBoolean(answers[i].Where(x => x.QuestionBankId.Value == questionBankId)?.Select(x => x.IsRegionalLanguage).FirstOrDefault());
                        // The header reads like "3. " followed by the question text in the chosen
                        // language.
                        groupedAssesmentView.Title = questionNumber + ". ";
                        groupedAssesmentView.Title += ChooseRightChoiceText(questionText, regionalQuestionText, isRegionalLanguage, regionalMode);

                        #region answerOptions
                        // Loops over a copy of the bucket while the same row objects are added to
                        // the new group.
                        List<AssesmentViewModel> questionIdList = new List<AssesmentViewModel>(answers[i]);
                        foreach (var assesment in questionIdList)
                        {
                            isRegionalLanguage = Convert.ToBoolean(assesment.IsRegionalLanguage);
                            GlobalAlert.ButtonTextAndColour answerCheck = new GlobalAlert.ButtonTextAndColour();
                            // Choice is set for every row, whatever its type; some type blocks
                            // below set it again.
                            assesment.Choice = ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode);
                            // MCQ
                            if (assesment.QuestionareTypeId == 1)
                            {
                                // A single-answer MCQ is renumbered to 3, and because the checks
                                // that follow are separate ifs, that row then also runs the type 3
                                // block. The cast needs IsAllowMultipleAnswer to be non-null.
                                assesment.QuestionareTypeId = (bool)assesment.IsAllowMultipleAnswer ? 1 : 3;
                                assesment.MobileQuestionType = assesment.QuestionareTypeId.Value;
                                assesment.MultiChoiceSelected = assesment.AnswerSubmitted;
                                // MCQ rows get a colour value (hex) rather than a name. Example: a
                                // correct answer with correct-highlighting on gives "#00B43C".
                                assesment.CheckTextColour = HighlightTextValues(assesment.IsCorrectAnswer, assesment.HighlightCorrectChoice, assesment.HighlightWrongChoice, Constants.COLOURVALUE);
                                // When no rating matches RatingId, FirstOrDefault leaves
                                // RatingDesc and RatingColor null.
                                assesment.RatingDesc = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingwithScore).FirstOrDefault();
                                assesment.RatingColor = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingColor).FirstOrDefault();
                                assesment.RatingRemarks = assesment.RatingRemarks;
                            }  // Fillinblanks
                            // Fill-in rows add the chosen text to FillinblanksCollection and a
                            // text-plus-colour-name pair to FillinblanksCollectionColour, so the
                            // two lists grow in step.
                            if (assesment.QuestionareTypeId == 3)
                            {
                                assesment.MobileQuestionType = assesment.QuestionareTypeId.Value;
                                answerCheck.Text = ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode);
                                answerCheck.Colour = HighlightTextValues(assesment.IsCorrectAnswer, assesment.HighlightCorrectChoice, assesment.HighlightWrongChoice, Constants.COLOURNAME);
                                assesment.FillinblanksCollection.Add(ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode));
                                assesment.FillinblanksCollectionColour.Add(answerCheck);
                                assesment.RatingDesc = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingwithScore).FirstOrDefault();
                                assesment.RatingColor = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingColor).FirstOrDefault();
                                assesment.RatingRemarks = assesment.RatingRemarks;
                            }  // Dropdown
                            // Dropdown rows are filled in the same way as fill-in rows.
                            if (assesment.QuestionareTypeId == 2)
                            {
                                assesment.MobileQuestionType = assesment.QuestionareTypeId.Value;
                                answerCheck.Text = ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode);
                                answerCheck.Colour = HighlightTextValues(assesment.IsCorrectAnswer, assesment.HighlightCorrectChoice, assesment.HighlightWrongChoice, Constants.COLOURNAME);
                                assesment.FillinblanksCollection.Add(ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode));
                                assesment.FillinblanksCollectionColour.Add(answerCheck);
                                assesment.RatingDesc = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingwithScore).FirstOrDefault();
                                assesment.RatingColor = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingColor).FirstOrDefault();
                                assesment.RatingRemarks = assesment.RatingRemarks;
                            }  // True/False
                            // Agree takes its colour from IsCorrectAnswer and DisAgree from its
                            // negation. Example: correct true with both highlights on gives Agree
                            // "Green" and DisAgree "Red"; a null correctness stays null when
                            // negated, so both are "Gray".
                            if (assesment.QuestionareTypeId == 4)
                            {
                                assesment.MobileQuestionType = assesment.QuestionareTypeId.Value;
                                assesment.Agree.Colour = HighlightTextValues(assesment.IsCorrectAnswer, assesment.HighlightCorrectChoice, assesment.HighlightWrongChoice, Constants.COLOURNAME);
                                assesment.DisAgree.Colour = HighlightTextValues(!assesment.IsCorrectAnswer, assesment.HighlightCorrectChoice, assesment.HighlightWrongChoice, Constants.COLOURNAME);
                                assesment.RatingDesc = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingwithScore).FirstOrDefault();
                                assesment.RatingColor = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingColor).FirstOrDefault();
                                assesment.RatingRemarks = assesment.RatingRemarks;
                            }  // ROTE
                            // ROTE rows only need the chosen choice text and the rating lookup.
                            if (assesment.QuestionareTypeId == 5)
                            {
                                assesment.MobileQuestionType = assesment.QuestionareTypeId.Value;
                                assesment.Choice = ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode);
                                assesment.RatingDesc = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingwithScore).FirstOrDefault();
                                assesment.RatingColor = RatingDetail.Where(x => x.RatingId == assesment.RatingId)?.Select(x => x.RatingColor).FirstOrDefault();
                                assesment.RatingRemarks = assesment.RatingRemarks;
                            }
                            // ChoiceText itself is replaced by the chosen-language text; the "not
                            // applicable" check in the second pass reads this replaced value.
                            assesment.ChoiceText = ChooseRightChoiceText(assesment.ChoiceText, assesment.RegionalLanguageChoiceText, isRegionalLanguage, regionalMode);
                            groupedAssesmentView.Add(assesment);
                        }
                        // A second pass sets selection state now that every row of the question is
                        // in the group; type 1 rows are skipped because MultiChoiceSelected was
                        // already set.
                        if (groupedAssesmentView.Count > 0)
                        {
                            for (int z = 0; z < groupedAssesmentView.Count; z++)
                            {
                                if (groupedAssesmentView[z].QuestionareTypeId != 1)
                                {
                                    // An answered dropdown or fill-in row shows its single entry
                                    // as selected, index 0.
                                    if (groupedAssesmentView[z].QuestionareTypeId == 2)
                                    {
                                        if (groupedAssesmentView[z].AnswerSubmitted)
                                        {
                                            groupedAssesmentView[z].SelectedChoiceIndex = 0;
                                        }
                                    }
                                    else if (groupedAssesmentView[z].QuestionareTypeId == 3)
                                    {
                                        if (groupedAssesmentView[z].AnswerSubmitted)
                                        {
                                            groupedAssesmentView[z].SelectedChoiceIndex = 0;
                                        }
                                    }
                                    else if (groupedAssesmentView[z].QuestionareTypeId == 4)
                                    {
                                        // A type 4 row starts unchecked. For ordinary choices the
                                        // agree/disagree pair is shown, and any non-empty answer
                                        // checks it: "Agree" selects 0 and any other answer
                                        // selects 1. Example: AnsweredText "Disagree" gives
                                        // SelectedChoiceIndex 1.
                                        groupedAssesmentView[z].AgreeOrNotChecked = false;
                                        if (!groupedAssesmentView[z].ChoiceText.ToLower().Equals("not applicable"))
                                        {
                                            groupedAssesmentView[z].AgreeOrNotVisible = true;
                                            if (!string.IsNullOrEmpty(groupedAssesmentView[z].AnsweredText))
                                            {
                                                groupedAssesmentView[z].AgreeOrNotChecked = true;
                                                if (groupedAssesmentView[z].AnsweredText.Equals("Agree"))
                                                {
                                                    groupedAssesmentView[z].SelectedChoiceIndex = 0;
                                                }
                                                else
                                                {
                                                    groupedAssesmentView[z].SelectedChoiceIndex = 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A "not applicable" row hides the pair and shows only
                                            // a highlight colour value, checked when it was
                                            // answered.
                                            groupedAssesmentView[z].AgreeOrNotVisible = false;
                                            groupedAssesmentView[z].AgreeCheckTextColour = HighlightTextValues(groupedAssesmentView[z].IsCorrectAnswer, groupedAssesmentView[z].HighlightCorrectChoice, groupedAssesmentView[z].HighlightWrongChoice, Constants.COLOURVALUE);
                                            if (!string.IsNullOrEmpty(groupedAssesmentView[z].AnsweredText))
                                            {
                                                groupedAssesmentView[z].AgreeOrNotChecked = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // Every bucket has at least one row, so in practice each question
                            // yields one group.
                            AssessmentQueAns.Add(groupedAssesmentView);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "GroupQuestions");
            }
        }
        /// <summary>
        /// Returns the regional text only when every condition holds: text is not "not applicable"
        /// in any case, is not exactly "true" or "false", the regional text is non-empty, the row
        /// is flagged regional, and regional mode is on. Example: ("Yes", "Si", true, false)
        /// returns "Yes". text must be non-null because ToLower is called on it.
        /// </summary>
        public string ChooseRightChoiceText(string text, string regionalText, bool isRegionalLanguage, bool regionalMode)
        {
            if (text.ToLower().Equals("not applicable") || text.Equals("true") || text.Equals("false") || string.IsNullOrEmpty(regionalText) || !isRegionalLanguage || !regionalMode)
            {
                return text;
            }
            return regionalText;
        }
        /// <summary>
        /// Correct-highlighting is checked first, then wrong-highlighting, and anything else falls
        /// back to gray. A null flag never matches, so null correctness always gives gray.
        /// returnType equal to COLOURVALUE yields a hex string; any other value yields a colour
        /// name. Example: (false, true, true, COLOURNAME) gives "Red".
        /// </summary>
        public string HighlightTextValues(bool? IsCorrectAnswer, bool? HighLightCorrect, bool? HighLightWrong, string returnType)
        {
            var textColor = string.Empty;
            if (HighLightCorrect != null && HighLightCorrect == true && IsCorrectAnswer != null && IsCorrectAnswer == true)
            {
                textColor = returnType == Constants.COLOURVALUE ? "#00B43C" : "Green";
            }
            else if (HighLightWrong != null && HighLightWrong == true && IsCorrectAnswer != null && IsCorrectAnswer == false)
            {
                textColor = returnType == Constants.COLOURVALUE ? "#FF0006" : "Red";
            }
            else
            {
                textColor = returnType == Constants.COLOURVALUE ? "#83888C" : "Gray";
            }
            return textColor;
        }
        /// <summary>
        /// Loads the rating list for the stored market into RatingDetail, which keeps every entry
        /// for lookups, and builds the picker names in Ratings. If the first entry has market id 0
        /// and others follow, its name is dropped from Ratings; otherwise the first name becomes
        /// "--Select--". Example: three entries with the first at market 0 leave two names in
        /// Ratings.
        /// </summary>
        public async void GetRatingDetails()
        {
            try
            {
                RatingDetail = await App.ServiceManager.GetRatingDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                if (RatingDetail?.Count > 0)
                {
                    Ratings = RatingDetail.Select(x => x.RatingName).ToList();
                    RatingSelectedIndex = 0;
                    if (RatingDetail[0].MarketId.Equals(0) && RatingDetail.Count > 1)
                    {
                        Ratings.RemoveAt(0);
                        // RemoveAt changes the same list in place; assigning a new list makes the
                        // reference differ, so the setter raises Ratings changed.
                        Ratings = new List<String>(Ratings);
                    }
                    else {
                        Ratings[0] = "--Select--";
                    }
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "GetUserInformation");
            }
            // Runs after both success and failure, so the overlay is cleared either way.
            ShowProgressDialog(false);
        }
        #region Binding Properties
        /// <summary>
        /// Each label calls GetLanguageText on every read, with a lookup key and a resource string.
        /// </summary>
        public string Tag_Back { get { return (globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back)); } }
        public string Tag_EvaluationDetails { get { return (globalAlert.GetLanguageText("MobileTag_CoachingDetails", AppResources.MobileTag_EvaluationDetails)); } }
        public string Tag_AssessmentDetails { get { return (globalAlert.GetLanguageText("Common_AssessmentDetails", AppResources.MobileTag_AssessmentDetails)); } }
        public string Tag_NoRecordsFound { get { return (globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound)); } }
        public string Rating_text { get { return (globalAlert.GetLanguageText("Common_Rating", AppResources.Rating)); } }
        public string CommonFeedback { get { return (globalAlert.GetLanguageText("Common_Feedback", AppResources.MobileTag_Feedback)); } }
        /// <summary>
        /// These setters raise PropertyChanged only when the value actually changes, so assigning
        /// the same value does not refresh the bindings.
        /// </summary>
        public string AssessmentTitle { get { return assessmentTitle; } set { if (assessmentTitle != value) { assessmentTitle = value; RaisePropertyChanged("AssessmentTitle"); } } }
        public string Title { get { return title; } set { if (title != value) { title = value; RaisePropertyChanged("Title"); } } }
        public ObservableCollection<GroupedAssesmentViewModel> AssessmentQueAns { get { return assessmentQueAns; } set { if (assessmentQueAns != value) { assessmentQueAns = value; RaisePropertyChanged("AssessmentQueAns"); } } }
        public bool IsNoRecordVisible { get { return isNoRecordVisible; } set { if (isNoRecordVisible != value) { isNoRecordVisible = value; RaisePropertyChanged("IsNoRecordVisible"); } } }
        public List<string> Ratings
        {
            get { return _Ratings; }
            set
            {
                if (_Ratings != value)
                {
                    _Ratings = value;
                    RaisePropertyChanged("Ratings");
                }
            }
        }
        public string Rating
        {
            get { return _rating; }
            set
            {
                if (_rating != value)
                {
                    _rating = value;
                    RaisePropertyChanged("Rating");
                }
            }
        }
        public int RatingSelectedIndex
        {
            get { return _RatingSelectedIndex; }
            set
            {
                if (_RatingSelectedIndex != value)
                {
                    _RatingSelectedIndex = value;
                    RaisePropertyChanged("RatingSelectedIndex");
                }
            }
        }
        public List<RatingListGet_Result> RatingDetail
        {
            get { return _RatingDetail; }
            set
            {
                if (_RatingDetail != value)
                {
                    _RatingDetail = value;
                    RaisePropertyChanged("RatingDetail");
                }
            }
        }
        /// <summary>
        /// A list of rows that also carries a Title, so each instance serves as one titled question
        /// or feedback section in AssessmentQueAns.
        /// </summary>
        public class GroupedAssesmentViewModel : ObservableCollection<AssesmentViewModel>
        {
            #region Title
            private string _Title;
            public string Title
            {
                get { return _Title; }
                set
                {
                    // An ordinally equal title returns early, so no change notice is raised.
                    if (String.Equals(_Title, value, StringComparison.Ordinal))
                        return;
                    _Title = value;
                    // Uses ObservableCollection's own OnPropertyChanged, so a title change reaches
                    // the same listeners as changes to the collection.
                    OnPropertyChanged(new PropertyChangedEventArgs("Title"));
                }
            }
            #endregion
        }
        #endregion
        #region Command
        /// <summary>
        /// A new Command is built on every read. The isNavigated flag blocks a second pop while the
        /// first is awaited, and finally clears it whether the pop succeeds or fails.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception e)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        isNavigated = false;
                    }
                });
            }
        }
        /// <summary>
        /// Offers "English", plus "Regional" when any row is regional. A reload happens only when
        /// the choice differs from the current setting: it saves the preference, pushes a new
        /// instance of this page model with the same init data, and then removes this one. The new
        /// instance reads the saved preference in its own Init.
        /// </summary>
        public Command LanguageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!isNavigated)
                        {
                            string ChooseLanguageStr = App.GlobalAlertManager.GetLanguageText("MobileTag_ChoosePreferredLanguage", AppResources.ChooseLanguage);
                            string CancelStr = App.GlobalAlertManager.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
                            List<string> answerOptions = new List<string>();
                            if (hasRegionalLanguage)
                            {
                                answerOptions = new List<string> { "English", "Regional" };
                            }
                            else
                            {
                                answerOptions = new List<string> { "English" };
                            }
                            var action = await CoreMethods.DisplayActionSheet(ChooseLanguageStr, CancelStr, null, answerOptions.ToArray());
                            // A null, empty or cancel result leaves the page as it is.
                            if (!string.IsNullOrEmpty(action) && !action.Equals(CancelStr))
                            {
                                if (action.Equals("English") && isRegionalLanguageChosen)
                                {
                                    DependencyService.Get<IUserPreferences>().SetBoolean(Constants.ISREGIONALLANGUAGESELECTED, false);
                                    // The cast to object lets ?? combine two unrelated model
                                    // types, so whichever init record exists is passed on.
                                    await CoreMethods.PushPageModel<EvaluationResultDetailsPageModel>((object)EnhancementAssessment ?? Assessment, false);
                                    GlobalAlert.PopCurrentPageModel(CurrentPage, "EvaluationResultDetailsPageModel");
                                }
                                else if (action.Equals("Regional") && !isRegionalLanguageChosen)
                                {
                                    DependencyService.Get<IUserPreferences>().SetBoolean(Constants.ISREGIONALLANGUAGESELECTED, true);
                                    await CoreMethods.PushPageModel<EvaluationResultDetailsPageModel>((object)EnhancementAssessment ?? Assessment, false);
                                    GlobalAlert.PopCurrentPageModel(CurrentPage, "EvaluationResultDetailsPageModel");
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        isNavigated = false;
                    }
                });
            }
        }
        /// <summary>
        /// Requires a connection. A SelectedIndex of -1 shows a choose-feedback alert, and a
        /// selection of 1 with blank remarks returns without saving. Otherwise index 0 is saved as
        /// "A" and any higher index as "D". Only a SUCCESS status shows the confirmation and
        /// navigates back.
        /// </summary>
        public Command SubmitFeedbackCommand
        {
            get
            {
                return new Command<object>(async (data) => {
                    try
                    {
                        // The finally block hides the overlay again, including on the early
                        // returns below.
                        ShowProgressDialog(true);
                        await Task.Delay(10);
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false);
                            return;
                        }
                        // The command parameter must be the feedback row; any other object fails
                        // the cast and goes to the catch.
                        AssesmentViewModel assesmentViewModel = (AssesmentViewModel)data;
                        if (assesmentViewModel.SelectedIndex != -1)
                        {
                            // RemarksText must be non-null here, since Trim is called on it.
                            if (assesmentViewModel.SelectedIndex == 1 && assesmentViewModel.RemarksText.Trim().Length == 0)
                            {
                                return;
                            }
                            // A local marketId is read fresh from preferences, hiding the field of
                            // the same name.
                            int marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                            int choosenLanguage = DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE);
                            var status = await App.ServiceManager.SaveRemarkDetails(AssessmentScheduleId, userId, assesmentViewModel.RemarksText, assesmentViewModel.SelectedIndex > 0 ? "D" : "A", marketId, choosenLanguage, AssessmentScheduleExamId);
                            if (!string.IsNullOrEmpty(status) && status.Equals(Constants.SUCCESS))
                            {
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, globalAlert.GetLanguageText("Common_FeedbackSuccess", AppResources.Common_FeedbackSuccess), StaticLanguageTags.Ok);
                                PopToAssessmentResultsPageAsync(CurrentPage, "ResultSummaryPageModel");
                            }
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, globalAlert.GetLanguageText("Mobile_ChooseFeedbackAlert", AppResources.Mobile_ChooseFeedbackAlert), StaticLanguageTags.Ok);
                        }
                    }
                    catch (Exception e)
                    {
                        isNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "SubmitFeedbackCommand");
                    }
                    finally
                    {
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        /// <summary>
        /// Removes every stack page whose name matches pageName, then pops the current page. The
        /// parameter hides the pageName field. Example: "ResultSummaryPageModel" becomes
        /// "RESULTSUMMARYPAGE", which matches a stack entry whose ToString, minus "GALTETRO." and
        /// upper-cased, is the same.
        /// </summary>
        private async void PopToAssessmentResultsPageAsync(Page currentPage, string pageName)
        {
            pageName = pageName.ToUpperInvariant().Contains("MODEL") ? pageName.ToUpperInvariant().Replace("MODEL", string.Empty) : pageName;
            // Indexes refer to this snapshot list, so removing pages from the live stack inside
            // the loop does not shift them.
            var navigationStack = currentPage.Navigation.NavigationStack.ToList();
            var pageNameList = navigationStack.Select(x => x.ToString().Replace("GALTETRO.", "").ToUpper()).ToList();
            for (int i = 0; i < pageNameList.Count; i++)
            {
                if (pageNameList[i].Equals(pageName.ToUpper()))
                {
                    currentPage.Navigation.RemovePage(navigationStack[i]);
                }
            }
            await CoreMethods.PopPageModel(false, true);
        }
        /// <summary>
        /// In each group, finds the first row whose MobileQuestionType matches the tapped row (6
        /// for feedback) and sets its remarks visibility from EvaluationAgreeDisagree. For an
        /// editable row it clears the remarks, so SubmitEnable ends up true exactly when
        /// EvaluationAgreeDisagree is false.
        /// </summary>
        public Command EvaluationSelectedCommand
        {
            get
            {
                return new Command<object>(async (data) => {
                    try
                    {
                        ShowProgressDialog(true);
                        await Task.Delay(10);
                        AssesmentViewModel assesmentViewModel = (AssesmentViewModel)data;
                        foreach (var age in AssessmentQueAns)
                        {
                            var age1 = age.Where(x => x.MobileQuestionType == assesmentViewModel.MobileQuestionType).FirstOrDefault();
                            // With no matching row, age1 is null and IndexOf returns -1, so that
                            // group is skipped.
                            int index1 = age.IndexOf((AssesmentViewModel)age1);
                            if (index1 != -1)
                            {
                                age[index1].RemarksVisible = EvaluationAgreeDisagree;
                                if (age[index1].SubmitVisible)
                                {
                                    age[index1].RemarksText = string.Empty;
                                    age[index1].SubmitEnable = (EvaluationAgreeDisagree && age[index1].RemarksText.Trim().Length > 0) || !EvaluationAgreeDisagree ? true : false;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        isNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "EvaluationSelectedCommand");
                    }
                    finally
                    {
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        /// <summary>
        /// Recomputes SubmitEnable for the editable feedback row on every text change. Example:
        /// with EvaluationAgreeDisagree true, the remarks "  " trim to length 0 and Submit is
        /// disabled; "ok" enables it.
        /// </summary>
        public Command RemarksTextChangedCommand
        {
            get
            {
                return new Command<object>(async (data) => {
                    try
                    {
                        AssesmentViewModel assesmentViewModel = (AssesmentViewModel)data;
                        foreach (var age in AssessmentQueAns)
                        {
                            var age1 = age.Where(x => x.MobileQuestionType == assesmentViewModel.MobileQuestionType).FirstOrDefault();
                            int index1 = age.IndexOf((AssesmentViewModel)age1);
                            if (index1 != -1 && age[index1].SubmitVisible)
                            {
                                age[index1].SubmitEnable = (EvaluationAgreeDisagree && age[index1].RemarksText.Trim().Length > 0) || !EvaluationAgreeDisagree ? true : false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        isNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "EvaluationSelectedCommand");
                    }
                    finally
                    {
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        #endregion

        #region "ActivityIndicator"
        /// <summary>
        /// The lower-case and PascalCase properties share one backing field. The lower-case setter
        /// raises both names so bindings to either spelling update.
        /// </summary>
        bool _actIndRunning;
        public bool actIndRunning
        {
            get { return _actIndRunning; }
            set
            {
                if (_actIndRunning != value)
                {
                    _actIndRunning = value;
                    RaisePropertyChanged("ActIndRunning");
                    RaisePropertyChanged("actIndRunning");
                }
            }
        }
        /// <summary>
        /// Delegates to the lower-case property, which has already raised both names; the extra
        /// raise here only repeats the PascalCase one.
        /// </summary>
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
        /// Backing field for the overlay opacity pair, which follows the same two-name pattern as
        /// the indicator.
        /// </summary>
        decimal _layoutRootOpacity;

        public decimal layoutRootOpacity
        {
            get { return _layoutRootOpacity; }
            set
            {
                if (_layoutRootOpacity != value)
                {
                    _layoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                    RaisePropertyChanged("layoutRootOpacity");
                }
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

        /// <summary>
        /// Starts true so the layout accepts input until ShowProgressDialog(true) disables it.
        /// </summary>
        bool layoutIsEnabled = true;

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
        /// Showing turns the indicator on, dims the layout to 0.2 opacity and disables input;
        /// hiding reverses all three. Any exception from the bound setters is swallowed so a
        /// progress toggle never interrupts the caller.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                if (show)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = (decimal)0.2;
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = 1;
                    LayoutIsEnabled = true;
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
