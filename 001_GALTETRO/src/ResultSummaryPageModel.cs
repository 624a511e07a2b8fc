/*
 * A FreshMvvm page model that shows a summary of one assessment attempt: question counts, marks
 * and timings, the name, designation and picture of the person it belongs to, and which buttons
 * are visible. Init accepts either a ReportAndResultListingModel or an AssesmentViewModel, copies
 * ids out of it and awaits GetDetails to refresh the figures from App.ServiceManager. It then
 * picks identity strings from IUserPreferences according to the stored FROMPAGE value.
 * ViewIsAppearing rechecks button visibility, using the service when the device is connected and
 * the local database otherwise. The commands push detail page models behind the IsNavigated flag,
 * so a quick double tap starts at most one navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FreshMvvm;
using GALTETRO.Resx;
using GALTETRO.Global;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.Text;

namespace GALTETRO
{
    public class ResultSummaryPageModel : FreshBasePageModel
	{
        #region Initialisation

        /// <summary>
        /// Listing model passed to Init; when Init instead receives an AssesmentViewModel, this
        /// stays the empty instance created here, and ViewIsAppearing and ViewResultsCommand still
        /// read its ids and StatusId.
        /// </summary>
        ReportAndResultListingModel reports = new ReportAndResultListingModel();
		AssesmentViewModel enhancement = new AssesmentViewModel();
        /// <summary>
        /// These four ids are set by Init and passed together to GetBasicInfoMobile by GetDetails.
        /// </summary>
        int assessmentScheduleId;
		int teamPersonId;
		int UserId;
        int examId;
        /// <summary>
        /// Set from the FROMPAGE preference before the first await in Init, so code that runs while
        /// GetDetails is still pending already sees it.
        /// </summary>
        public string fromPage = string.Empty;
        List<AssesmentViewModel> assessmentDetails = new List<AssesmentViewModel>();
        GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix for the error tags passed to DisplayAlert; each catch block appends the name of
        /// its own member.
        /// </summary>
        public string pageName = AppResources.MobileTag_ResultSummary + "- ";

        /// <summary>
        /// This is async void, so its caller cannot await it, and ViewIsAppearing may run before
        /// the awaited GetDetails call here has finished.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                if (initData is ReportAndResultListingModel)
                {
                    reports = initData as ReportAndResultListingModel;

                    // When the results-accountable preference is "Y" and either flag on the
                    // listing model is false, IsCompletedNew goes false, which later stops the
                    // "VR" branch of ViewResultsCommand from opening MyResultDetailPageModel.
                    if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISSHOWRESULTACCOUNTABLE).Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        if (reports.IsShowResultToAttendees == false || reports.IsScoreCalculationRequired == false)
                        {
                            IsCompletedNew = false;
                        }
                    }

                    // These values come from the listing model first and are replaced by
                    // GetDetails only when that call returns at least one row.
                    TotalQuestions = reports.TotalNumberOfQuestions.ToString() ?? "";
                    TotalAttendedQuestions = reports.AttendQuestionCount.ToString() ?? "";
                    TotalMarks = reports.TotalMarks ?? "";
                    TotalDuration = reports.TotalDuration ?? "";
                    TimeTaken = reports.TimeTaken ?? "";
                    TimeRemaining = reports.TimeRemaining ?? "";

                    assessmentScheduleId = reports.AssessmentScheduleId;
                    teamPersonId = DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID);

                    // A zero team user id means no team member is selected, so the logged-in
                    // user's id is used instead.
                    if (teamPersonId.Equals(0))
                    {
                        teamPersonId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    }

                    UserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);

                    examId = reports.AssessmentScheduleExamId;
                    fromPage = DependencyService.Get<IUserPreferences>().GetString(Constants.FROMPAGE);
                    await GetDetails();

                    ProfileImageSource = DependencyService.Get<IUserPreferences>().GetString(Constants.PROFILEPIC);

                    // Reports shows the selected team member's identity; Results shows the
                    // logged-in user's identity and marks feedback as available; Evaluation sets
                    // IsEvaluation and takes the identity by status code. With any other value,
                    // the identity keeps its defaults.
                    if (fromPage.Equals("Reports", StringComparison.OrdinalIgnoreCase))
                    {
                        Usercode = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSERTYPE);
                        UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMDESIGNATION);
                        Username = new StringBuilder().Append(DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_LASTNAME)).Append(", ").Append(DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_FIRSTNAME)).ToString();
                        ProfileImageSource = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_PROFILEPIC);

                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam);
                    }
                    else if (fromPage.Equals("Results", StringComparison.OrdinalIgnoreCase))
                    {
                        Usercode = DependencyService.Get<IUserPreferences>().GetString(Constants.USERTYPE);
                        UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.DESIGNATION);
                        Username = new StringBuilder().Append(DependencyService.Get<IUserPreferences>().GetString(Constants.LASTNAME)).Append(", ").Append(DependencyService.Get<IUserPreferences>().GetString(Constants.FIRSTNAME)).ToString();

                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam);
                    }
                    else if (fromPage.Equals("Evaluation", StringComparison.OrdinalIgnoreCase))
                    {
                        IsEvaluation = true;

                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewCoaching", GALTETRO.Resx.AppResources.ViewEvaluation);
                        // "ER" selects the logged-in user's identity and "RR" the team member's;
                        // any other code leaves the defaults in place.
                        if (reports.StatusDescription.Equals("ER", StringComparison.OrdinalIgnoreCase))
                        {
                            Usercode = DependencyService.Get<IUserPreferences>().GetString(Constants.USERTYPE);
                            UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.DESIGNATION);
                            Username = new StringBuilder().Append(DependencyService.Get<IUserPreferences>().GetString(Constants.LASTNAME)).Append(", ").Append(DependencyService.Get<IUserPreferences>().GetString(Constants.FIRSTNAME)).ToString();
                        }
                        else if (reports.StatusDescription.Equals("RR", StringComparison.OrdinalIgnoreCase))
                        {
                            Usercode = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSERTYPE);
                            UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMDESIGNATION);
                            Username = new StringBuilder().Append(DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_LASTNAME)).Append(", ").Append(DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_FIRSTNAME)).ToString();
                            ProfileImageSource = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMUSER_PROFILEPIC);
                        }
                    }

                    // The status checks run in order, and later ones win. 4 or 7 sets IsCompleted,
                    // 6 clears it, and 8 or 9 sets it again and also forces IsCompletedNew and
                    // IsSecondCompleted true, overriding the accountable check above.
                    if (reports.StatusId == 4 || reports.StatusId == 7)
                    {
                        IsCompleted = true;
                    }
                    // The evaluate button is hidden on the listing path and shown on the
                    // AssesmentViewModel path below.
                    isEvaluateBtnVisible = false;
                    if (reports.StatusId == 6)
                    {
                        IsCompleted = false;
                    }
                    if (reports.StatusId == 8 || reports.StatusId == 9)
                    {
                        IsCompleted = true;
                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam);

                        IsCompletedNew = true;
                        IsSecondCompleted = true;
                    }
                }

                if (initData is AssesmentViewModel)
                {
                    isEvaluateBtnVisible = true;
                    enhancement = initData as AssesmentViewModel;

                    if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISSHOWRESULTACCOUNTABLE).Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        if (enhancement.IsShowResultToAttendees == false || enhancement.IsScoreCalculationRequired == false)
                        {
                            IsCompletedNew = false;
                        }
                    }

                    assessmentScheduleId = enhancement.AssessmentScheduleId;
                    // Unlike the listing path, the person id comes straight from the model, with
                    // no fallback to the logged-in user.
                    teamPersonId = enhancement.UserId;

                    UserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);

                    examId = enhancement.AssessmentScheduleExamId;
                    fromPage = DependencyService.Get<IUserPreferences>().GetString(Constants.FROMPAGE);
                    await GetDetails();

                    ProfileImageSource = DependencyService.Get<IUserPreferences>().GetString(Constants.PROFILEPIC);

                    // For the team enhancement page, the code and designation come from the
                    // logged-in user's preferences, but the displayed name comes from the
                    // enhancement model.
                    if (fromPage.Equals(AppResources.TeamEnhancement, StringComparison.OrdinalIgnoreCase))
                    {
                        Usercode = DependencyService.Get<IUserPreferences>().GetString(Constants.USERTYPE);
                        UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.DESIGNATION);
                        Username = new StringBuilder().Append(enhancement.LName).Append(", ").Append(enhancement.FName).ToString();

                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam);
                    }

                    // On this path IsCompleted is set without any status check.
                    IsCompleted = true;
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Runs whenever the page appears, including on return from a pushed page, which is where
        /// IsNavigated is cleared again.
        /// </summary>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);

                // The feedback check runs only for the Reports entry point; the progress indicator
                // shown here is hidden again at the end of the method or in the catch.
                if (fromPage.Equals("Reports", StringComparison.OrdinalIgnoreCase))
                {
                    ShowProgressDialog(true);
                    await Task.Delay(40);

                    // This local shadows the field and reads TEAMUSERID directly, so it has no
                    // fallback to the logged-in user when it is zero.
                    int teamPersonId = DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID);

                    bool IsFeedbackAvailable = false;

                    // When connected, availability comes from the service with the "Level" scope;
                    // offline, it comes from the local database using the same schedule and level
                    // ids.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        IsFeedbackAvailable = await App.ServiceManager.IsFeedBackAvailable(teamPersonId, reports.AssessmentScheduleId, reports.LevelId, "Level");

                    }
                    else
                    {
                        IsFeedbackAvailable = App.LocalDBManager.GetIsFeedbackAvailable(teamPersonId, reports.AssessmentScheduleId, reports.LevelId);
                    }

                    // The result is written to ISFEEDBACKAVAILABLE as "Y" or "N" on every
                    // appearance, so a stale value from an earlier page is replaced.
                    if (IsFeedbackAvailable)
                    {
                        SecondBtnTxt = globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam);
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                    }
                    else
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "N");
                    }
                }

                // This check runs for every entry point and always uses the schedule id from
                // reports.
                bool IsSecondCompletedBtn = false;


                if (CrossConnectivity.Current.IsConnected)
                {
                    IsSecondCompletedBtn = await App.ServiceManager.IsViewAssessmentVisible(reports.AssessmentScheduleId);

                }
                else
                {
                    IsSecondCompletedBtn = App.LocalDBManager.GetIsViewAssessmentVisible(reports.AssessmentScheduleId);
                }

                // The visibility result is applied only for statuses 4 and 7; for other statuses,
                // IsSecondCompleted keeps what Init set.
                if (reports.StatusId == 4 || reports.StatusId == 7)
                {
                    IsSecondCompleted = IsSecondCompletedBtn;
                }

                // The team enhancement entry point shows both buttons whatever the service or the
                // database returned.
                if (fromPage.Equals(AppResources.TeamEnhancement, StringComparison.OrdinalIgnoreCase))
                {
                    IsSecondCompleted = true;
                    IsCompletedNew = true;
                }

                // Re-enables the commands; ViewResultsCommand leaves IsNavigated true after a
                // successful push, so this reset is what lets it work again after returning.
                IsNavigated = false;

            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
            // This runs after both the try and the catch; calling it twice is harmless, because
            // each setter it touches ignores an unchanged value.
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Fetches basic info for the current schedule, person, user and exam, and copies only the
        /// first row into the display properties.
        /// </summary>
        public async Task GetDetails()
        {
            try
            {
                assessmentDetails = await App.ServiceManager.GetBasicInfoMobile(assessmentScheduleId, teamPersonId, UserId, examId);

                // If the list is empty, the figures keep the values Init took from the listing
                // model.
                if (assessmentDetails.Count > 0)
                {
                    TotalQuestions = assessmentDetails[0].TotalQuestions.ToString() ?? "";
                    TotalAttendedQuestions = assessmentDetails[0].Attendedquestions.ToString() ?? "";
                    TotalMarks = assessmentDetails[0].TotalMarks.ToString() ?? "";
                    TotalDuration = assessmentDetails[0].TotalTime.ToString() ?? "";
                    TimeTaken = assessmentDetails[0].TimeTaken ?? "";
                    TimeRemaining = assessmentDetails[0].TimeRemaining ?? "";

                    // The evaluate flag is stored under the literal key "ISEVALUATE" rather than a
                    // Constants entry, so any reader must use the same spelling.
                    int IsEvaluate = assessmentDetails[0].IsEvaluate;
                    DependencyService.Get<IUserPreferences>().SetInt("ISEVALUATE", IsEvaluate );
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "getnextevaluationresult");
            }
            // Hides the progress indicator after both success and failure.
            ShowProgressDialog(false);
        }

        #endregion
        #region Commands

        /// <summary>
        /// The getter builds a new Command on every read, so no state lives in the command itself;
        /// IsNavigated is the only guard against reentry.
        /// </summary>
        public Command EvaluateCommand
        {
            get
            {
                return new Command(async () =>
                {

                    try
                    {
                        if(!IsNavigated)
                        {
                            IsNavigated = true;
                            // Pushes non-modally with animation, passing the enhancement model,
                            // which is the empty default when Init received a listing model.
                            await CoreMethods.PushPageModel<PerformanceEvaluationPageModel>(enhancement, false, true);
                        }
                    }
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "EvaluateCommand");
                    }
                    finally
                    {
                        // The finally clears the flag once the push completes, so the guard covers
                        // only the time the await is in progress.
                        IsNavigated = false;
                    }
                });



            }
        }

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
                            // Pops non-modally with animation; the finally clears the flag
                            // afterwards.
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }

        public Command ViewResultsCommand
        {
            get
            {
                // The command parameter chooses the action: "VR" opens result details, and any
                // other value, including null, which becomes an empty string, opens evaluation
                // result details.
                return new Command<object>(async(data) =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;

                        var content = (data?.ToString() ?? "");

                            if (content.Equals("VR"))
                            {
                                // Statuses 9 and 7 show the not-evaluated alert and stop,
                                // resetting the flag and indicator here because this command has
                                // no finally block.
                                if (reports.StatusId.Equals(9) || reports.StatusId.Equals(7))
                                {
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, NotEvaluated_alert, StaticLanguageTags.Ok, this);
                                    IsNavigated = false;
                                    ShowProgressDialog(false);
                                    return;
                                }

                                // When IsCompletedNew is false, nothing opens and only the flag is
                                // reset.
                                if (IsCompletedNew)
                                {
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACK, "Y");
                                    await CoreMethods.PushPageModel<MyResultDetailPageModel>(reports);
                                }
                                else
                                {
                                    IsNavigated = false;
                                }
                            }
                            else
                            {
                            // The assessment type depends on the button label. If SecondBtnTxt
                            // still holds its initial "00:00:00", because no branch set it, the
                            // comparison fails and "E" is stored.
                            if (globalAlert.GetLanguageText("Common_ViewAssessment", GALTETRO.Resx.AppResources.ViewExam).Equals(SecondBtnTxt, StringComparison.OrdinalIgnoreCase))
                            {
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTYPE, "A");
                            }
                            else
                            {
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTYPE, "E");
                            }

                            // Clears the regional language choice before opening the details page.
                            DependencyService.Get<IUserPreferences>().SetBoolean(Constants.ISREGIONALLANGUAGESELECTED, false);

                            // Unlike the fromPage checks in Init and ViewIsAppearing, this
                            // comparison is case-sensitive; it chooses which model is passed to
                            // the details page.
                            if (fromPage.Equals(AppResources.TeamEnhancement))
                            {
                                await CoreMethods.PushPageModel<EvaluationResultDetailsPageModel>(enhancement);
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<EvaluationResultDetailsPageModel>(reports);
                            }
                       }
                    }
                    }
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewResultsCommand");
                    }
                });
            }
        }

        public Command ShowResultsCommand
        {
            get
            {
                // Ignores its parameter and always shows the not-evaluated alert.
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, NotEvaluated_alert, StaticLanguageTags.Ok, this);

                    }
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "ShowResultsCommand");
                    }
                });
            }
        }

        #endregion Commands
        #region Properties

        bool _isEvaluateBtnVisible;
        /// <summary>
        /// The lowercase property name is also the string passed to RaisePropertyChanged, so
        /// bindings must use this exact spelling.
        /// </summary>
        public bool isEvaluateBtnVisible
        {
            get { return _isEvaluateBtnVisible; }
            set
            {
                if (_isEvaluateBtnVisible != value)
                {
                    _isEvaluateBtnVisible = value;
                    RaisePropertyChanged("isEvaluateBtnVisible");
                }
            }
        }


        string profileImageSource = string.Empty;
        public string ProfileImageSource
        {
            get => profileImageSource;
            set
            {
                // Change check: the notification fires only when the new string differs from the
                // current one according to Equals.
                if (!profileImageSource.Equals(value))
                {
                    profileImageSource = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string Tag_Back
        {
            get
            {
                // Looks up the localized text on every read, falling back to the resource string;
                // Common_Back below does the same lookup with the same key.
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }

        /// <summary>
        /// Starts as the localized placeholder from App.GlobalAlertManager, a different instance
        /// from the globalAlert field, until Init writes a real name.
        /// </summary>
        string userName = App.GlobalAlertManager.GetLanguageText("Common_UserName", AppResources.Common_UserName);
        public string Username
        {
            get => userName;
            set
            {
                if (!userName.Equals(value))
                {
                    userName = value;
                    RaisePropertyChanged();
                }
            }
        }

        bool isEvaluation = false;
        /// <summary>
        /// Set only by Init on the Evaluation path.
        /// </summary>
        public bool IsEvaluation
        {
            get { return isEvaluation; }
            set
            {
                if (isEvaluation != value)
                {
                    isEvaluation = value;
                    RaisePropertyChanged("IsEvaluation");
                }
            }
        }

        /// <summary>
        /// Starts as the Usercode resource; Init replaces it from preferences on the recognised
        /// entry points.
        /// </summary>
        string userCode = AppResources.Usercode;
        public string Usercode
        {
            get => userCode;
            set
            {
                if (!userCode.Equals(value))
                {
                    userCode = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// This field also starts as the Usercode resource text, not a designation string.
        /// </summary>
        string userDesignation = AppResources.Usercode;
        public string UserDesignation
        {
            get => userDesignation;
            set
            {
                // A designation change notifies both UserDesignation and Usercode, so views bound
                // to Usercode refresh too.
                if (!userDesignation.Equals(value))
                {
                    userDesignation = value;
                    RaisePropertyChanged(nameof(UserDesignation));
                    RaisePropertyChanged(nameof(Usercode));
                }
            }

        }

        /// <summary>
        /// The counts default to "0" and the times below to "00:00:00" until Init or GetDetails
        /// supplies values.
        /// </summary>
        string totalQuestions = "0";
        public string TotalQuestions
        {
            get { return totalQuestions; }
            set
            {
                if (!totalQuestions.Equals(value))
                {
                    totalQuestions = value;
                    RaisePropertyChanged("TotalQuestions");
                }
            }
        }

        string totalAttendedQuestions = "0";
        public string TotalAttendedQuestions
        {
            get { return totalAttendedQuestions; }
            set
            {
                if (!totalAttendedQuestions.Equals(value))
                {
                    totalAttendedQuestions = value;
                    RaisePropertyChanged("TotalAttendedQuestions");
                }
            }
        }

        string totalMarks = "0";
        public string TotalMarks
        {
            get { return totalMarks; }
            set
            {
                if (!totalMarks.Equals(value))
                {
                    totalMarks = value;
                    RaisePropertyChanged("TotalMarks");
                }
            }
        }

        string totalDuration = "00:00:00";
        public string TotalDuration
        {
            get { return totalDuration; }
            set
            {
                if (!totalDuration.Equals(value))
                {
                    totalDuration = value;
                    RaisePropertyChanged("TotalDuration");
                }
            }
        }

        string timeTaken = "00:00:00";
        public string TimeTaken
        {
            get { return timeTaken; }
            set
            {
                if (!timeTaken.Equals(value))
                {
                    timeTaken = value;
                    RaisePropertyChanged("TimeTaken");
                }
            }
        }

        string timeRemaining = "00:00:00";
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set
            {
                if (!timeRemaining.Equals(value))
                {
                    timeRemaining = value;
                    RaisePropertyChanged("TimeRemaining");
                }
            }
        }

        bool isCompleted = false;
        public bool IsCompleted
        {
            get { return isCompleted; }
            set
            {
                if (isCompleted != value)
                {
                    isCompleted = value;
                    RaisePropertyChanged("IsCompleted");
                }
            }
        }

        /// <summary>
        /// Starts true and is cleared only by the results-accountable check in Init; it decides
        /// whether the "VR" action opens the result detail page.
        /// </summary>
        bool isCompletedNew = true;
        public bool IsCompletedNew
        {
            get { return isCompletedNew; }
            set
            {
                if (isCompletedNew != value)
                {
                    isCompletedNew = value;
                    RaisePropertyChanged("IsCompletedNew");
                }
            }
        }

        /// <summary>
        /// Set by the 8 or 9 status branch in Init and from the visibility check in
        /// ViewIsAppearing.
        /// </summary>
        bool isSecondCompleted = false;
        public bool IsSecondCompleted
        {
            get { return isSecondCompleted; }
            set
            {
                if (isSecondCompleted != value)
                {
                    isSecondCompleted = value;
                    RaisePropertyChanged("IsSecondCompleted");
                }
            }
        }

        /// <summary>
        /// The backing field is public, so code that writes it directly changes the flag without
        /// raising any notification.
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

        /// <summary>
        /// The "00:00:00" start value is what ViewResultsCommand compares against when no branch
        /// has set a label.
        /// </summary>
        string secondBtnTxt = "00:00:00";
        public string SecondBtnTxt
        {
            get { return secondBtnTxt; }
            set
            {
                if (!secondBtnTxt.Equals(value))
                {
                    secondBtnTxt = value;
                    RaisePropertyChanged("SecondBtnTxt");
                }
            }
        }

        ImageSource imageSource;
        /// <summary>
        /// The image source.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return imageSource;
            }
            set
            {
                // The static Equals also handles null values, so setting null twice raises only
                // one notification.
                if (Equals(imageSource, value))
                {
                    return;
                }

                imageSource = value;
                RaisePropertyChanged();
            }
        }

        bool actIndRunningState;
        /// <summary>
        /// The public property sits on a private property with a near-identical name, which in turn
        /// stores actIndRunningState. A real change raises "ActIndRunning" from both setters plus
        /// "actIndRunning" once.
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

        private bool actIndRunning
        {
            get { return actIndRunningState; }
            set
            {
                if (actIndRunningState == value) return;
                actIndRunningState = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }
        decimal layoutRootOpacityValue;
        /// <summary>
        /// Same two-layer pattern as ActIndRunning: the private layoutRootOpacity below stores
        /// layoutRootOpacityValue and raises both spellings of the name.
        /// </summary>
        public decimal LayoutRootOpacity { get { return layoutRootOpacity; } set { if (layoutRootOpacity != value) { layoutRootOpacity = value; RaisePropertyChanged("LayoutRootOpacity"); } } }

        private decimal layoutRootOpacity
        {
            get { return layoutRootOpacityValue; }
            set
            {
                if (decimal.Equals(layoutRootOpacityValue, value)) return;
                layoutRootOpacityValue = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("layoutRootOpacity");
            }
        }
        /// <summary>
        /// The layout starts enabled, and ShowProgressDialog toggles it against the indicator.
        /// </summary>
        bool layoutIsEnabled = true;
        /// <summary>
        /// Show the progress dialog
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void ShowProgressDialog(bool show)
        {
            // For true, the indicator runs, opacity drops to 0.2 and input is disabled; for false,
            // the indicator stops, opacity returns to 1 and input is enabled. Any exception thrown
            // by the setters is swallowed.
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = (show) ? .2m : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
            }
        }

        public bool LayoutIsEnabled
        {
            get => layoutIsEnabled;
            set
            {
                if (layoutIsEnabled == value) return;
                layoutIsEnabled = value;
                RaisePropertyChanged();
            }
        }

        #endregion Properties
        #region Tags
      
        /// <summary>
        /// Each tag below is a localized label looked up by key on every read, with the
        /// AppResources string as fallback.
        /// </summary>
        public string ResultSummary
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_ResultSummary", AppResources.MobileTag_ResultSummary);
            }
        }

        public string Section_TotalQuestions
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TotalQuestions", AppResources.Common_TotalQuestions);
            }
        }
        
        public string Common_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }

        public string Tag_TotalAttendedQuestions
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_TotalAttendedQuestions", AppResources.MobileTag_TotalAttendedQuestions);
            }
        }

        public string Tag_TotalMarks
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_TotalMarks", AppResources.MobileTag_TotalMarks);
            }
        }

        public string Tag_TotalDuration
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_TotalDuration", AppResources.MobileTag_TotalDuration);
            }
        }
        
        public string Assessment_TimeTaken
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TimeTaken", AppResources.Common_TimeTaken);
            }
        }

        public string Tag_TimeRemaining
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_TimeRemaining", AppResources.MobileTag_TimeRemaining);
            }
        }

        public string ViewResults
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_ViewDetails", AppResources.MobileTag_ViewDetails);
            }
        }

        public string Mobile_Assessmentnotevaluated
        {
            get
            {
                // The lookup key and the fallback resource here have different names.
                return globalAlert.GetLanguageText("Common_AssessmentnotEvaluatedAlert", AppResources.Mobile_Assessmentnotevaluated);
            }
        }

        public string Evaluate
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Evaluate", AppResources.Evaluate);
            }
        }

        public string NotEvaluated_alert
        {
            get
            {
                // Used by the not-evaluated branch of ViewResultsCommand and by
                // ShowResultsCommand.
                return globalAlert.GetLanguageText("Common_NotEvaluatedalert", AppResources.NotEvaluated_alert);
            }
        }
        #endregion Tags
    }
}
