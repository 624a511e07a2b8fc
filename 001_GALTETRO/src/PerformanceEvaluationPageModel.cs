/*
 * Runs a screen that shows one evaluation question at a time, and lets the user rate the answer
 * and step forward or back. Init loads the market's rating options, copies the schedule, exam and
 * user IDs from the incoming AssesmentViewModel, can move past rows that are already rated, and
 * then fetches the row at currentRowId. currentRowId is the shared cursor: a successful save in
 * NextCommand moves it up by one before the next fetch, and PreviousCommand moves it down before
 * fetching. During a Next tap the fetch also looks one row ahead to set isLast and to swap the
 * Next and Save buttons. When isLast is 1, the next successful save closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using GALTETRO.Global;
using FreshMvvm;
using System.Threading.Tasks;
using GALTETRO.Resx;

namespace GALTETRO
{
    public class PerformanceEvaluationPageModel : FreshBasePageModel
    {
        #region public
        /// <summary>
        /// Row index sent to the service on every fetch. Init can raise it by the number of rated
        /// answers, a successful save raises it by one, and PreviousCommand lowers it but never
        /// below zero.
        /// </summary>
        public int currentRowId;
        public int assessmentScheduleId, assessmentMarketId, assessmentUserId, AssessmentScheduleExamId;
        public int examId;
        /// <summary>
        /// Set to 1 when the look-ahead of a Next tap finds no further row, and 0 otherwise. It
        /// starts at 0, is sent with each save, and when it is 1 a successful save pops the page.
        /// </summary>
        public int isLast;
        public int TeamPersonUserId;
        /// <summary>
        /// Taken from the fetched row so that the save refers to the answer currently on screen.
        /// </summary>
        public int? UserAssessmentDetailId;
        public bool isNavigated = false;
        /// <summary>
        /// Set when a save is refused because no rating is chosen. While it is set,
        /// getnextevaluationresult returns at once, so the unrated question stays on screen.
        /// PreviousCommand and a later accepted save clear it.
        /// </summary>
        public bool isRatingAlert = false;
        private bool isPageLoaded;
        /// <summary>
        /// Blocks repeated back taps while a navigation is running. It is reset only when
        /// navigation throws.
        /// </summary>
        private bool isNavigate = false;
        /// <summary>
        /// True only while NextCommand runs, and it turns on the one-row look-ahead in
        /// getnextevaluationresult.
        /// </summary>
        private bool isNextTapped = false;
        public string assessmentExamType;
        public string SubType;
        public GlobalAlert globalAlert = new GlobalAlert();
        public int userId = -1;
        /// <summary>
        /// Prefix for the context tag passed with every error alert, followed by the failing
        /// method's name.
        /// </summary>
        public string pageName = GALTETRO.Global.Constants.PerformanceEvaluation + "- ";
        /// <summary>
        /// Passed as is to the service with every fetch.
        /// </summary>
        public string isEvaluate = "1";
        /// <summary>
        /// Sent with every fetch. getnextevaluationresult sets it to "Y" just before it fetches.
        /// </summary>
        public string isPrevious = "N";
        #endregion public

        #region private
        private bool _isPreviousBtnVisible = false;
        private bool _isNextBtnVisible = true;
        private bool _isSaveBtnVisible = false;
        private bool _isRecordVisible = false;
        private string _RemarksText = string.Empty;
        /// <summary>
        /// 0 means no rating is chosen, and SaveRatingDetails refuses to save in that case. It is
        /// filled from the fetched row and set back to 0 after a successful save.
        /// </summary>
        private int _RatingId = 0;
        /// <summary>
        /// Starts each save as false and becomes true only on a "Success" response. Together with
        /// isLast it decides whether the page closes.
        /// </summary>
        private bool isSaved = true;


        private string _AnswerText = string.Empty;
        private string _QuestionText = string.Empty;
        private string _AssessmentTitle = string.Empty;
        private int marketId = -1;
        private List<AssesmentViewModel> AssesmentQuestions = new List<AssesmentViewModel>();
        private List<EvaluationResultViewModel> Evaluationlist = new List<EvaluationResultViewModel>();
        private List<EvaluationSummary> AnsweredQuestionlist = new List<EvaluationSummary>();
        /// <summary>
        /// Keeps the init data that the IDs and title were copied from.
        /// </summary>
        private AssesmentViewModel enhancement = new AssesmentViewModel();
        private List<string> _Ratings = new List<string>();
        private string _rating = string.Empty;
        /// <summary>
        /// Neutral grey colour for the rating, shown when no rating is set. NextCommand restores it
        /// before each fetch.
        /// </summary>
        private string _RatingColor = "#959695";
        private List<RatingListGet_Result> _RatingDetail = new List<RatingListGet_Result>();
        private List<string> _languageBind = new List<string>();
        #endregion private

        #region Constructor
        public PerformanceEvaluationPageModel()
        {

            // If a preference read throws, the exception is swallowed and every field not yet read
            // keeps its -1 default.
            try
            {
                // Two fixed language choices for the view's picker.
                LanguageBind = new List<string>() { "English", "Regional" };
                userId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.USERID);
                // The market ID selects the rating list and is sent with each save.
                marketId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.MARKETID);
            }
            catch (Exception e) { }
        }
        #endregion Constructor

        #region Methods
        public override async void Init(object initData)
        {
            
            base.Init(initData);
            try
            {
             
                ShowProgressDialog(true);
                // The rating list must be loaded first: the fetch turns a row's RatingId into text
                // and colour through RatingDetail, and falls back to Ratings[0].
                await GetRatingDetails();
                // For any other kind of init data only the rating list is loaded, and no question
                // is fetched.
                if (initData is AssesmentViewModel)
                {
                    AssesmentQuestions.Clear();
                    enhancement = initData as AssesmentViewModel;
                    AssessmentTitle = enhancement.AssessmentTitle;
                    assessmentScheduleId = enhancement.AssessmentScheduleId;
                    assessmentMarketId = enhancement.MarketId;
                    assessmentUserId = enhancement.UserId;
                    
                   
                    assessmentExamType = enhancement.ExamType;
                    AssessmentScheduleExamId = enhancement.AssessmentScheduleExamId;
                    SubType = "A";
                    examId = enhancement.AssessmentScheduleExamId;


                    TeamPersonUserId = enhancement.UserId;
                    // When the stored "ISEVALUATE" preference is 2, the cursor moves past answers
                    // that already have a rating, so the user resumes where they stopped. For
                    // example, three rated answers move the cursor from 0 to 3.
                    if (DependencyService.Get<IUserPreferences>().GetInt("ISEVALUATE").Equals(2))
                    {
                        await AnsweredQuestions();
                    }

                  
                    // GetRatingDetails hides the progress indicator when it finishes, so it is
                    // shown again here for the fetch that follows.
                    ShowProgressDialog(true);

                     await Task.Delay(40);


                    await getnextevaluationresult();


                }
             
            }
            catch (Exception e)
            {

                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
            // Hides the indicator whether initialisation succeeded or showed an error.
            ShowProgressDialog(false);
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
             
                base.ViewIsAppearing(sender, e);
              
                
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            try
            {
                    base.ViewIsAppearing(sender, e);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisAppearing");
            }
        }

        #endregion Methods

        #region Data Layer
        /// <summary>
        /// Fetches the summary of answers for this schedule, user and exam, and adds the rated
        /// count to the cursor.
        /// </summary>
        public async Task AnsweredQuestions()
        {

            AnsweredQuestionlist = await App.ServiceManager.GetEvaluationResult(assessmentScheduleId, TeamPersonUserId, AssessmentScheduleExamId);
            if (AnsweredQuestionlist.Count > 0)
            {
                // Only entries with a positive RatingId are counted, so unrated answers do not
                // move the cursor. The count is added to the current value and does not replace
                // it.
                int result = AnsweredQuestionlist.Where(rr => rr.RatingId > 0 & rr.RatingId != null).Count();
                currentRowId = currentRowId + result;

            }
        }
        /// <summary>
        /// Loads the rating options for marketId into RatingDetail and builds the picker texts from
        /// them.
        /// </summary>
        public async Task GetRatingDetails()
        {
            try
            {
                RatingDetail = await App.ServiceManager.GetRatingDetails(marketId);
                if (RatingDetail?.Count > 0)
                {
                    // The picker shows the RatingwithScore texts, with a "--Select--" placeholder
                    // at index 0 that stands for "no rating". Every later reset uses that index.
                    Ratings = RatingDetail.Select(x => x.RatingwithScore).ToList();
                    Ratings.Insert(0, "--Select--");
                    Rating = Ratings[0];

                }

            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetUserInformation");
            }
            // Hides the progress indicator even when Init called this method, which is why Init
            // shows it again.
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Fetches the row at currentRowId, puts its question, answer, remarks and rating on
        /// screen, and during a Next tap checks whether another row follows.
        /// </summary>
        public async Task getnextevaluationresult()
        {

            try
            {
                // Returning here also skips hiding the progress indicator at the end. NextCommand
                // hides it itself.
                if (isRatingAlert)
                {
                    return;
                }
                isPrevious = "Y";
                Evaluationlist = await App.ServiceManager.getnextevaluationresult(assessmentScheduleId, TeamPersonUserId, currentRowId, examId, isEvaluate, isPrevious);

                // An empty result means there is no row at this cursor, so the record area is
                // hidden and the fields keep their previous values.
                if (Evaluationlist.Count > 0)
                {
                    IsRecordVisible = true;
                    QuestionText = Evaluationlist[0].QuestionText;
                    AnswerText = Evaluationlist[0].ChoiceText;
                    RemarksText = Evaluationlist[0].RatingRemarks;

                    // A nonzero RatingId is matched against RatingDetail for its text and colour.
                    // If no option matches, FirstOrDefault gives null for both. A zero RatingId
                    // puts the picker back on the placeholder.
                    if (Evaluationlist[0].RatingId != 0)
                    {
                        Rating = RatingDetail.Where(x => x.RatingId == Evaluationlist[0].RatingId).Select(x => x.RatingwithScore).FirstOrDefault();
                        RatingColor = RatingDetail.Where(x => x.RatingId == Evaluationlist[0].RatingId).Select(x => x.RatingColor).FirstOrDefault();
                        // RatingId changes only in this branch, so an unrated row keeps the 0 left
                        // by the last successful save.
                        RatingId = Evaluationlist[0].RatingId.ToInt32();
                    }
                    else
                    {
                        Rating = Ratings[0];
                    }
                    UserAssessmentDetailId = Evaluationlist[0].UserAssessmentDetailId;

                }
                else
                {

                    IsRecordVisible = false;
                }
                // Look-ahead. For example, with the cursor at 4 it is set to 5 for a test fetch.
                // An empty result sets isLast to 1, shows Save and hides Next. The cursor is then
                // set back to 4.
                if (isNextTapped)
                {
                    isPreviousBtnVisible = true;
                    currentRowId = currentRowId + 1;
                    var response = await App.ServiceManager.getnextevaluationresult(assessmentScheduleId, TeamPersonUserId, currentRowId, examId, isEvaluate, isPrevious);
                    if (response.Count > 0)
                    {
                        isSaveBtnVisible = false;
                        isNextBtnVisible = true;
                        isLast = 0;

                    }
                    else
                    {
                        isLast = 1;
                        isSaveBtnVisible = true;
                        isNextBtnVisible = false;
                    }
                    // Setting the cursor back keeps it on the row that is shown, so the next save
                    // and fetch refer to that row.
                    currentRowId = currentRowId - 1;
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "getnextevaluationresult");
            }

            ShowProgressDialog(false);

        }

        /// <summary>
        /// Saves the chosen rating and remarks for the answer on screen. On success it moves the
        /// cursor forward, and after the last row it leaves the page.
        /// </summary>
        public async Task SaveRatingDetails()
        {
            try
            {

                isSaved = false;
                // A RatingId of 0 means the placeholder is still selected. The alert flag is set,
                // so the fetch that NextCommand runs next returns at once and the same question
                // stays on screen.
                if (RatingId == 0)
               {
                    isRatingAlert = true;
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, "Please Select Rating", StaticLanguageTags.Ok, this, true, pageName + "SaveRatingDetails");
                    return;
                }
                else
                {
                    isRatingAlert = false;
                    // Sends the rating, remarks, answer ID, last-row flag, exam, user and market
                    // to the service.
                    var response = await App.ServiceManager.SaveRatingDetails(RatingId, RemarksText, UserAssessmentDetailId.ToInt32(), isLast, examId, TeamPersonUserId, marketId);
                    // Any reply other than the exact text "Success" is shown as an alert. The
                    // cursor stays where it is, so the same row is fetched again.
                    if (!response.Equals("Success"))
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, response, StaticLanguageTags.Ok, this, true, pageName + "SaveRatingDetails");
                    }
                    else
                    {
                        // On success the cursor moves to the next row, and the picker and RatingId
                        // go back to "no rating". The next fetch then shows a rating only if that
                        // row already has one.
                        isSaved = true;
                        currentRowId = currentRowId + 1;
                        Rating = Ratings[0];
                        RatingId = 0;
                    }
                }
                // Pops the page only after a successful save of a row that the earlier look-ahead
                // marked as last.
                if (isSaved && isLast.Equals(1))
                {
                    await CoreMethods.PopPageModel(false, true);
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "getnextevaluationresult");
            }
            // Hides the indicator after every outcome, including the early return for a missing
            // rating.
            ShowProgressDialog(false);
        }
        #endregion Data Layer

        #region  Commands

        /// <summary>
        /// Going back to home page when back button clicked
        /// </summary>
        public Command BackCommand
        {
            get
            {
                // The getter builds a new Command each time it is read.
                return new Command(async () =>
                {
                    try
                    {
                        if (!isNavigate)
                        {
                            isNavigate = true;
                            // When App.IsfromNavigation is set, the stored market ID is reset to 0
                            // and the home page is pushed. Otherwise this page is popped.
                            if (App.IsfromNavigation)
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.MARKETID, 0);
                                await CoreMethods.PushPageModel<HomePageModel>(false);
                            }
                            else
                            {
                                await CoreMethods.PopPageModel(false, true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Clearing the guard lets the user try the back tap again after a failure.
                        isNavigate = false;                     
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                });
            }
        }

        public Command PreviousCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowProgressDialog(true);

                        // Clears a pending rating alert so that the fetch below is not skipped.
                        isRatingAlert = false;

                        // At row 0 nothing is fetched and only the Previous button is hidden. Any
                        // rating entered on the current row is not saved when moving back.
                        if (!currentRowId.Equals(0))
                        {
                            currentRowId--;
                            isPreviousBtnVisible = true;
                            isPrevious = "Y";
                            await getnextevaluationresult();
                        }
                        else
                        {
                            isPreviousBtnVisible = false;
                        }
                        await Task.Delay(50);
                        ShowProgressDialog(false);
                    }
                    catch (Exception e)
                    {
                        isNavigate = false;
                       
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "PreviousCommand");
                    }
                });
            }
        }

        public Command NextCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Setting this happens before the save and the fetch.
                        isPrevious = "N";
                        ShowProgressDialog(true);
                        // Turns on the look-ahead for the fetch below. It is switched off again
                        // right after that fetch, so fetches from Init and Previous do not look
                        // ahead.
                        isNextTapped = true;
                        // The save runs before the fetch. After a successful save the cursor
                        // already points at the next row; after a failed save the same row is
                        // fetched again.
                        await SaveRatingDetails();

                        await Task.Delay(30);
                        // Resets the colour before the fetch, because the fetch sets a colour only
                        // for rows that have a rating.
                        RatingColor = "#959695";
                        await getnextevaluationresult();
                        isNextTapped = false;
                        await Task.Delay(50);
                        ShowProgressDialog(false);
                    }
                    catch (Exception e)
                    {
                        isNavigate = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "NextCommand");
                    }

                });
            }
        }




        #region Getter Setter
        /// <summary>
        /// Gets localised text through globalAlert, using the resource string as the default. The
        /// language-tag properties at the end of the class work the same way.
        /// </summary>
        public string EnhancementDetails
        {
            get
            {
                return globalAlert.GetLanguageText("Common_EnhancementDetails", GALTETRO.Resx.AppResources.EnhancementDetails);
            }
        }

        /// <summary>
        /// Each bound setter below raises PropertyChanged only when the value actually changes, so
        /// setting the same value again does nothing.
        /// </summary>
        public bool isPreviousBtnVisible
        {
            get { return _isPreviousBtnVisible; }
            set
            {
                if (_isPreviousBtnVisible != value)
                {
                    _isPreviousBtnVisible = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool isNextBtnVisible
        {
            get { return _isNextBtnVisible; }
            set
            {
                if (_isNextBtnVisible != value)
                {
                    _isNextBtnVisible = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool isSaveBtnVisible
        {
            get { return _isSaveBtnVisible; }
            set
            {
                if (_isSaveBtnVisible != value)
                {
                    _isSaveBtnVisible = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool IsRecordVisible
        {
            get { return _isRecordVisible; }
            set
            {
                if (_isRecordVisible != value)
                {
                    _isRecordVisible = value;
                    RaisePropertyChanged();
                }
            }
        }
        public string RemarksText
        {
            get { return _RemarksText; }
            set
            {
                if (_RemarksText != value)
                {
                    _RemarksText = value;
                    RaisePropertyChanged();
                }
            }
        }
        public string AnswerText
        {
            get { return _AnswerText; }
            set
            {
                if (_AnswerText != value)
                {
                    _AnswerText = value;
                    RaisePropertyChanged();
                }
            }
        }
        public string QuestionText
        {
            get { return _QuestionText; }
            set
            {
                if (_QuestionText != value)
                {
                    _QuestionText = value;
                    RaisePropertyChanged();
                }
            }
        }
        public string AssessmentTitle
        {
            get { return _AssessmentTitle; }
            set
            {
                if (_AssessmentTitle != value)
                {
                    _AssessmentTitle = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Replacing the list raises a change notification. Changing the existing list with Insert
        /// does not raise one.
        /// </summary>
        public List<string> Ratings
        {
            get
            {
                return _Ratings;
            }
            set
            {
                if (_Ratings != value)
                {
                    _Ratings = value;
                    RaisePropertyChanged(nameof(Ratings));
                }
            }
        }
        /// <summary>
        /// Text selected in the picker. Ratings[0], the placeholder, means nothing is chosen.
        /// </summary>
        public string Rating
        {
            get
            {
                return _rating;
            }
            set
            {
                if (_rating != value)
                {
                    _rating = value;
                    RaisePropertyChanged();
                }

            }
        }
        /// <summary>
        /// Numeric ID of the chosen rating. SaveRatingDetails checks it, not the Rating text.
        /// </summary>
        public int RatingId
        {
            get
            {
                return _RatingId;
            }
            set
            {
                if (_RatingId != value)
                {
                    _RatingId = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string RatingColor
        {
            get
            {
                return _RatingColor;
            }
            set
            {
                if (_RatingColor != value)
                {
                    _RatingColor = value;
                    RaisePropertyChanged();
                }
            }

        }
        public List<RatingListGet_Result> RatingDetail { get { return _RatingDetail; } set { if (_RatingDetail != value) { _RatingDetail = value; RaisePropertyChanged(nameof(RatingDetail)); } } }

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
        private bool _actIndRunningValue;

        /// <summary>
        /// Private backing property that raises notifications for both its own name and
        /// ActIndRunning, so a view bound to ActIndRunning updates whichever of the two is set.
        /// </summary>
        private bool _actIndRunning

        {
            get
            {
                return _actIndRunningValue;
            }
            set
            {
                if (_actIndRunningValue == value)
                    return;
                _actIndRunningValue = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("_actIndRunning");
            }
        }
        /// <summary>
        /// Indicator flag seen by the view. Its setter runs through _actIndRunning, so the change
        /// is announced more than once.
        /// </summary>
        public bool ActIndRunning
        {
            get
            {
                return _actIndRunning;
            }

            set
            {
                if (_actIndRunning != value)
                {
                    _actIndRunning = value;
                    RaisePropertyChanged();
                }
            }
        }
        private decimal _layoutRootOpacityValue;

        /// <summary>
        /// Backing property for LayoutRootOpacity that also raises both names. It uses
        /// decimal.Equals to skip setting a value that has not changed.
        /// </summary>
        private decimal _layoutRootOpacity

        {
            get
            {
                return _layoutRootOpacityValue;
            }
            set
            {
                if (decimal.Equals(_layoutRootOpacityValue, value))
                    return;
                _layoutRootOpacityValue = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("_layoutRootOpacity");
            }
        }

        public decimal LayoutRootOpacity
        {
            get
            {
                return _layoutRootOpacity;
            }

            set
            {
                if (_layoutRootOpacity != value)
                {
                    _layoutRootOpacity = value;
                    RaisePropertyChanged();
                }
            }
        }
        private bool _layoutIsEnabled = true;

        /// <summary>
        /// False while the progress indicator is showing, so the view cannot be used during service
        /// calls.
        /// </summary>
        public bool LayoutIsEnabled
        {
            get
            {
                return _layoutIsEnabled;
            }

            set
            {
                if (_layoutIsEnabled != value)
                {
                    _layoutIsEnabled = value;
                    RaisePropertyChanged();
                }
            }
        }
        #endregion Getter Setter
        #region ProgressDialog
        /// <summary>
        /// show=true turns the indicator on, dims the layout to 0.2 opacity and disables it.
        /// show=false restores opacity 1.0 and enables the layout. Calling it several times in a
        /// row does nothing extra, because the setters ignore unchanged values.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show
                    ? 0.2M
                    : 1.0M;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion Commands
        #region Language_Tags
        /// <summary>
        /// Localised "no records" text, shown when IsRecordVisible is false.
        /// </summary>
        public string Tag_NoRecordsFound
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NoRecordsFound", GALTETRO.Resx.AppResources.Common_NoRecordsFound);
            }
        }

        public string Common_Save
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Save", GALTETRO.Resx.AppResources.Common_Save);
            }
        }
        public string Common_Feedback
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Feedback", GALTETRO.Resx.AppResources.MobileTag_Feedback);
            }
        }
        public string Rating_text
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Rating", GALTETRO.Resx.AppResources.Rating);
            }
        }
       

        #endregion
    }
}
