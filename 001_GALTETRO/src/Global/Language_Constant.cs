/*
 * Holds the string keys that screens pass when they need translated interface text, one public
 * constant per message, grouped into regions by the screen or feature that shows it. Every member
 * is a compile-time const, so each calling assembly embeds the string value itself, and a changed
 * value only reaches a caller once that caller is rebuilt. The value, not the constant name, is
 * the key. Several names share one value and so stand for the same text, and a name's prefix need
 * not match the prefix in its value. The class has no state and no methods, so no call order
 * matters.
 */
namespace GALTETRO.Global
{
	/// <summary>
	/// Members are reached as Language_Constant.Name. A const is static by definition, so an
	/// instance of this class carries nothing.
	/// </summary>
	public class Language_Constant
	{
		#region common
		/// <summary>
		/// The whole value is the key, prefix and letter case included. Renaming a constant leaves
		/// the key unchanged, while editing its value changes which key every caller uses.
		/// </summary>
		public const string CommonDelete = "Common_Delete";
		public const string CommonBack = "Common_Back";
		public const string MobileTagSessionexpiredReLoginagain = "MobileTag_SessionexpiredReLoginagain";
		public const string MobileTagServiceNotAvailable = "MobileTag_ServiceNotAvailable";
		public const string CommonSomethingWrong = "Common_SomethingWrong";
		public const string MobileTagTakePhoto = "MobileTag_TakePhoto";
		public const string MobileTagPickPhoto = "MobileTag_PickPhoto";
		public const string MobileTagGALTETRO = "MobileTag_GALTETRO";

		public const string CommonClose = "Common_Close";
		public const string MobileTagNoNetworkConnection = "MobileTag_NoNetworkConnection";
		public const string CommonOK = "Common_OK";
		public const string MobileTagOldPassword = "MobileTag_OldPassword";
		public const string MobileTagPleaseSelectMarket = "MobileTag_PleaseSelectMarket";
		/// <summary>
		/// CommonCancel and Common_Cancel in the BottomSheet region hold the same value, so either
		/// name gives the same key.
		/// </summary>
		public const string CommonCancel = "Common_Cancel";
		public const string MobileTagInvalidConfigurationURL = "MobileTag_InvalidConfigurationURL";
		public const string MobileTagLater = "MobileTag_Later";
		public const string CommonLogin = "Common_Login";
		public const string CommonDuration = "Common_Duration";
		public const string MobileTagRemaining = "MobileTag_Remaining";
		public const string CommonTimeTaken = "Common_TimeTaken";
		public const string CommonOpen = "Common_Open";
		public const string CommonInprogress = "Common_Inprogress";
		public const string CommonCompleted = "Common_Completed";
		public const string CommonSubmit = "Common_Submit";
		/// <summary>
		/// Unlike the prefixed keys around it, this value is the bare word. It is therefore a
		/// different key from the one held by CommonCompleted and Common_Completed, which is
		/// Common_Completed.
		/// </summary>
		public const string Completed = "Completed";

		/// <summary>
		/// The capital B in FeedBack is part of this value as well as the name, so this key and the
		/// one held by CommonFeedback differ in more than one word.
		/// </summary>
		public const string CommonViewFeedBack = "Common_ViewFeedBack";
		public const string CommonFeedback = "Common_Feedback";
		public const string MobileTagTimeRemaining = "MobileTag_TimeRemaining";

        #endregion

        #region AssignedAssessment
        /// <summary>
        /// These are role labels used when assigning assessments. CommonNormalUser and
        /// CommonNormaclUser in the CommonSetting region hold the same value.
        /// </summary>
        public const string CommonTrainer = "Common_Trainer";
		public const string CommonSupervisor = "Common_Supervisor";
		public const string CommonNormalUser = "Common_NormalUser";
		/// <summary>
		/// CommonAssessment and CommonAssedssment hold the same value, so both names give one key.
		/// </summary>
		public const string CommonAssessment = "Common_Assessment";
		/// <summary>
		/// This value is also held by PerformanceEnhancementResults in the PerformanceEnhancement
		/// region. MobileTagPerformanceEnhancementResults holds a different key with the MobileTag_
		/// prefix.
		/// </summary>
		public const string CommonPerformanceEnhancementResults = "Common_PerformanceEnhancementResults";
		public const string CommonAssedssment = "Common_Assessment";
		public const string CommonCoaching = "Common_Coaching";
		public const string MobileTagMyAssessments = "MobileTag_MyAssessments";
		public const string CommonTeamAssessment = "Common_TeamAssessment";
		public const string Common_TeamAssessment = "Common_TeamAssessment";
		public const string CommonMyCoaching = "Common_MyCoaching";
		public const string CommonTeamCoaching = "Common_TeamCoaching";
		public const string MobileTagAssignedAssessments = "MobileTag_AssignedAssessments";
		public const string MobileAssignedusers = "Mobile_Assignedusers";
		/// <summary>
		/// NotYetStarted in the PerformanceEnhancement region holds this same value.
		/// </summary>
		public const string CommonNotyetstarted = "Common_Notyetstarted";
		/// <summary>
		/// The name ends in s but the value is Common_NotAttended. Const names never reach run
		/// time, so only the value matters.
		/// </summary>
		public const string CommonNotAttendeds = "Common_NotAttended";
		/// <summary>
		/// These are status texts for synchronization. The value keeps a lowercase s after the
		/// Mobile_ prefix, and that case is part of the key.
		/// </summary>
		public const string Mobilesynchronizing = "Mobile_synchronizing";
		public const string MobileTagAutosyncinprogress = "MobileTag_Autosyncinprogress";
		public const string MobileTagSyncCompleted = "MobileTag_SyncCompleted";
		public const string MobileTagErrorOccuredOnsyncing = "MobileTag_ErrorOccuredOnsyncing";
		public const string MobileTagAssessmentSync = "MobileTag_AssessmentSync";
		public const string MobileTagCancelSync = "MobileTag_CancelSync";
		/// <summary>
		/// These three success keys differ only in the item that was assigned: assessment, coaching
		/// or enhancement.
		/// </summary>
		public const string MobileTagAssessmentAssignedSuccessfully = "MobileTag_AssessmentAssignedSuccessfully";
		public const string MobileTagCoachingAssignedSuccessfully = "MobileTag_CoachingAssignedSuccessfully";
		public const string MobileTagEnhancementAssignedSuccessfully = "MobileTag_EnhancementAssignedSuccessfully";
		public const string CommonNoRecordsFound = "Common_NoRecordsFound";
		public const string MobileTagAssignto = "MobileTag_Assignto";
		public const string CommonGeoHierarchy = "Common_GeoHierarchy";
		public const string CommonApply = "Common_Apply";
		public const string CommonAssign = "Common_Assign";
		public const string CommonAssignAssessment = "Common_AssignAssessment";
		/// <summary>
		/// CommonSearch, CommonnSearch and Common_Search in the BottomSheet region all hold
		/// Common_Search.
		/// </summary>
		public const string CommonSearch = "Common_Search";
		public const string CommonnSearch = "Common_Search";
		public const string CommonSelectAll = "Common_SelectAll";
		public const string CommonShowallSupervisor = "Common_ShowallSupervisor";
		public const string CommonShowallNormalUser = "Common_ShowallNormalUser";
		public const string CommonNoChangesfound = "Common_NoChangesfound";
		public const string CommonAssessmentAttachments = "Common_AssessmentAttachments";
		public const string MobileTagNoAttachments = "MobileTag_NoAttachments";
        #endregion

        #region Change Password
        public const string MobileTagEnterOldPassword = "MobileTag_EnterOldPassword";
		public const string MobileTagEnterNewPassword = "MobileTag_EnterNewPassword";
		public const string MobileTagEnterConfirmPassword = "MobileTag_EnterConfirmPassword";
		public const string MobileTagConfirmPassworddoesnotmatchwithNewPassword = "MobileTag_ConfirmPassworddoesnotmatchwithNewPassword";
		/// <summary>
		/// The value contains [VAR] wrapped in single quotes. The quotes and brackets are
		/// characters of the key string, not markup, so the key is not a plain identifier.
		/// </summary>
		public const string MobileTagTheVARyouhaveenterediswrong = "MobileTag_The'[VAR]'youhaveenterediswrong";

		/// <summary>
		/// As with MobileTagTheVARyouhaveenterediswrong, the quoted [VAR] is inside the key text,
		/// while the constant name leaves out the quotes and brackets.
		/// </summary>
		public const string CommonNewPasswordmustcontainatleastVARcharacter = "Common_NewPasswordmustcontainatleast'[VAR]'character";
		/// <summary>
		/// This key and the next differ only in their last word, alphabetcharacter versus
		/// alphabetspecial, so they are two separate keys.
		/// </summary>
		public const string CommonNewPasswordatleastonenumberalphabetcharacter = "Common_NewPasswordatleastonenumberalphabetcharacter";
		public const string CommonNewPasswordatleastonenumberalphabetspecial = "Common_NewPasswordatleastonenumberalphabetspecial";

		public const string MobileTagPasswordSuccessfullyChanged = "MobileTag_PasswordSuccessfullyChanged";
		/// <summary>
		/// From here through MobileErroronsavingpasswordhistory the values use the Mobile_ prefix
		/// rather than MobileTag_.
		/// </summary>
		public const string MobileNewPasswordInvalidItHasBeenUsedEarlier = "Mobile_NewPasswordInvalidItHasBeenUsedEarlier";
		public const string MobileErroronSendingMail = "Mobile_ErroronSendingMail";
		public const string MobileErroronsavingpasswordhistory = "Mobile_Erroronsavingpasswordhistory";
		public const string CommonNewPassword = "Common_NewPassword";
		public const string CommonConfirmPassword = "Common_ConfirmPassword";
		public const string CommonChangePassword = "Common_ChangePassword";
		public const string CommonSave = "Common_Save";
		#endregion

		#region CustomPopup

		public const string MobileTagChange = "MobileTag_Change";
		public const string MobileTagSOLVATIAMarket = "MobileTag_SOLVATIAMarket";
		public const string MobileEvaluationTitle = "Mobile_EvaluationTitle";
		public const string CommonRemarks = "Common_Remarks";

		/// <summary>
		/// The language prompt and the feedback texts share this region only for grouping; a region
		/// has no effect on the compiled class.
		/// </summary>
		public const string MobileTagChoosePreferredLanguage = "MobileTag_ChoosePreferredLanguage";
		public const string CommonFeedbackSuccess = "Common_FeedbackSuccess";
		public const string MobileChooseFeedbackAlert = "Mobile_ChooseFeedbackAlert";
		#endregion

		#region CoachingResults
		public const string MobileTagCoachingDetails = "MobileTag_CoachingDetails";
		#endregion

		#region AssessmentResults
		public const string CommonAssessmentDetails = "Common_AssessmentDetails";
		public const string MobileTagRESULTS = "MobileTag_RESULTS";
		public const string CommonTeam = "Common_Team";
		/// <summary>
		/// Both result names carry MobileTag, but their values use the Common_ prefix.
		/// </summary>
		public const string MobileTagMyResults = "Common_MyResults";
		public const string MobileTagTeamResults = "Common_TeamResults";
		#endregion

		#region CoachingResults
		/// <summary>
		/// This second CoachingResults region has the same name as the one above. #region only
		/// folds text in editors, so the duplicate name has no effect. Unlike the other values,
		/// this one uses a Team_ prefix, so it is a different key from Common_TeamCoaching, which
		/// is held by CommonTeamCoaching.
		/// </summary>
		public const string TeamCoaching = "Team_Coaching";
		/// <summary>
		/// CommonhCoaching and CommonCoaching both hold Common_Coaching.
		/// </summary>
		public const string CommonhCoaching = "Common_Coaching";
		public const string MobileSearchAssessment = "Mobile_SearchAssessment";
		public const string CommonCalculationInprogress = "Common_CalculationInprogress";
		public const string MobileAssessmentnotsynchronized = "Mobile_Assessmentnotsynchronized";
		/// <summary>
		/// The name reads like a Mobile_ key, but the value is Common_AssessmentnotEvaluatedAlert.
		/// </summary>
		public const string Mobile_Assessmentnotevaluated = "Common_AssessmentnotEvaluatedAlert";
		public const string MobileCoachingnotsynchronized = "Mobile_Coachingnotsynchronized";
		#endregion

		#region Assessment
		public const string MobileTagYourExaminationtimefinished = "MobileTag_YourExaminationtimefinished";
		public const string CommonRemainingTime = "Common_RemainingTime";
		public const string Common_Duration = "Common_Duration";
		public const string MobileTagFeedbackshouldnotbeempty = "MobileTag_Feedbackshouldnotbeempty";
		public const string MobileTagPleaseSelectchoice = "MobileTag_PleaseSelectchoice";
		public const string MobileTagQuestion = "MobileTag_Question";
		/// <summary>
		/// These keys cover each step of taking an assessment: downloading it, being told it is
		/// already downloaded, starting it, and completing it.
		/// </summary>
		public const string MobileTagAssessmentsuccessfullycompleted = "MobileTag_Assessmentsuccessfullycompleted";
		public const string MobileTagYouhavesuccessfullydownloadAssessment = "MobileTag_YouhavesuccessfullydownloadAssessment";
		public const string MobileTagYouhavealreadydownloadedtheAssessment = "MobileTag_YouhavealreadydownloadedtheAssessment";
		public const string MobileTagSelectedQuestionEmpty = "MobileTag_SelectedQuestionEmpty";
		public const string MobileTagDownloadassessmentproceedfurther = "MobileTag_Downloadassessmentproceedfurther";
		public const string MobileTagStartAssessment = "MobileTag_StartAssessment";
		#endregion

		#region Suggestion
		/// <summary>
		/// These suggestion and feedback keys all use the MobileTag_ prefix.
		/// </summary>
		public const string MobileTagSuggestions = "MobileTag_Suggestions";
		public const string MobileTagSuggestionsubmittedsuccessfully = "MobileTag_Suggestionsubmittedsuccessfully";
		public const string MobileTagFeedbacksaved = "MobileTag_Feedbacksaved";
		public const string MobileTagEnterthefollowingfields = "MobileTag_Enterthefollowingfields";
		public const string MobileTagPleaseprovideafeedbacktosave = "MobileTag_Pleaseprovideafeedbacktosave";
		public const string MobileTagFeedBackRemarks = "MobileTag_FeedBackRemarks";
		#endregion

		#region FeedBack
		public const string CommonUserName = "Common_UserName";
		public const string CommonSubject = "Common_Subject";
		#endregion

		#region CommonSetting
		public const string MobileTagAssessmentName = "MobileTag_AssessmentName";
		public const string CommonAdmin = "Common_Admin";
		public const string CommonNormaclUser = "Common_NormalUser";
		public const string MobileTagAssessmentResults = "MobileTag_AssessmentResults";
		public const string MobileTagPerformanceEnhancementResults = "MobileTag_PerformanceEnhancementResults";
		/// <summary>
		/// The name says MobileTag but the value uses Common_.
		/// </summary>
		public const string MobileTagMyProfile = "Common_MyProfile";
		public const string CommonLanguage = "Common_Language";
		public const string CommonLogOut = "Common_LogOut";
		public const string MobileTagDocuments = "MobileTag_Documents";
		public const string CommonLearningCurriculum = "Common_LearningCurriculum";
		public const string CommonDocumentManagement = "Common_DocumentManagement";
		public const string CommonMyLearning = "Common_MyLearning";
		/// <summary>
		/// MobileTagcRESULTS and MobileTagRESULTS both hold MobileTag_RESULTS. The upper-case
		/// RESULTS is part of that key.
		/// </summary>
		public const string MobileTagcRESULTS = "MobileTag_RESULTS";		
		    /// <summary>
		    /// The extra indentation on this line has no effect on the constant.
		    /// </summary>
		    public const string CommonNotifications = "Common_Notifications";
		public const string CommonDeleteAllAlert = "Common_DeleteAllAlert";
        #endregion

        #region ResultSummary
        public const string MobileTagCoachingResults = "MobileTag_CoachingResults";
		public const string CommonViewAssessment = "Common_ViewAssessment";
		public const string CommonViewCoaching = "Common_ViewCoaching";
		public const string MobileTagResultSummary = "MobileTag_ResultSummary";
		public const string CommonTotalQuestions = "Common_TotalQuestions";
		public const string MobileTagTotalAttendedQuestions = "MobileTag_TotalAttendedQuestions";
		public const string MobileTagTotalMarks = "MobileTag_TotalMarks";
		public const string MobileTagTotalDuration = "MobileTag_TotalDuration";
		public const string MobileTagViewDetails = "MobileTag_ViewDetails";
		#endregion

		#region Setting
		/// <summary>
		/// These keys cover entering the service URL and changing the profile picture, including
		/// the file-server configuration message.
		/// </summary>
		public const string MobileTagPleaseEnterConfigurationURL = "MobileTag_PleaseEnterConfigurationURL";
		public const string MobileTagURLConfiguredSuccessfully = "MobileTag_URLConfiguredSuccessfully";
		public const string MobileTagSettings = "MobileTag_Settings";
		public const string MobileTagServiceUrl = "MobileTag_ServiceUrl";
		public const string MobileTagSelecttheOption = "MobileTag_SelecttheOption";
		public const string MobileTagProfilePictureChanged = "MobileTag_ProfilePictureChanged";
		public const string MobileTagPleaseconfigureFileserverpathinBackOfficeglobalSettings = "MobileTag_PleaseconfigureFileserverpathinBackOfficeglobalSettings";
		public const string MobileTagChangingProfilepicturefailed = "MobileTag_ChangingProfilepicturefailed";
        #endregion

        #region MyTeam
        public const string MobileTagReportTeamMembers = "MobileTag_ReportTeamMembers";
		public const string MobileTagSelectAssessment = "MobileTag_SelectAssessment";
		public const string MobileTagSelectCoaching = "MobileTag_SelectCoaching";
		#endregion

		#region BaseContentPage
		public const string MobileTagAttachmentdownloadedsuccessfully = "MobileTag_Attachmentdownloadedsuccessfully";
		public const string CommonPleaseVerifythepath = "Common_PleaseVerifythepath";
		public const string MobileTagDownloadtheattachmenttoview = "MobileTag_Downloadtheattachmenttoview";
		#endregion

		#region AssessmentSummary
		public const string MobileTagResultDetails = "MobileTag_ResultDetails";
		public const string MobileAssessmentProcessing = "Mobile_AssessmentProcessing";
		public const string MobileCoachingProcessing = "Mobile_CoachingProcessing";
		public const string MobileTagEmail = "MobileTag_Email";
		public const string MobileTagMobileNumber = "MobileTag_MobileNumber";
		public const string MobileTagDocumentdownloadedsuccessfully = "MobileTag_Documentdownloadedsuccessfully";
        #endregion

        #region Dashboard
        /// <summary>
        /// From here on, most names put an underscore after the prefix, while earlier regions run
        /// the prefix and the words together. Both styles are ordinary const names, and only the
        /// values act as keys.
        /// </summary>
        public const string MobileTag_SynchronizeData = "MobileTag_SynchronizeData";
        public const string MobileTag_CoachAssSuccess = "MobileTag_CoachAssSuccess";
        #endregion

        #region LearningsBar
        public const string MobileTag_Category = "MobileTag_Category";
        public const string MobileTag_MyLearnings = "MobileTag_MyLearnings";
        #endregion

        #region Skillset View
        /// <summary>
        /// All three skill-set names say MobileTag, but their values use Common_.
        /// </summary>
        public const string MobileTagSkillSetView = "Common_SkillSetView";
        public const string MobileTagMySkills = "Common_MySkills";
        public const string MobileTagTeamSkills = "Common_TeamSkills";
        #endregion

        #region Learning Cards
        public const string MobileTagViewAll = "MobileTag_ViewAll";
        public const string Common_MadatoryTraining = "Common_MadatoryTraining";
        public const string Common_PopularTraining = "Common_PopularTraining";
        public const string Common_RecommendedTraining = "Common_RecommendedTraining";
        public const string Common_Category = "Common_Category";
        /// <summary>
        /// Common_MyLearning and CommonMyLearning hold the same key, as do
        /// Common_LearningCurriculum and CommonLearningCurriculum.
        /// </summary>
        public const string Common_MyLearning = "Common_MyLearning";
        #endregion

        #region BottomSheet
        /// <summary>
        /// The name is plural, but the value is the singular MobileTag_Filter.
        /// </summary>
        public const string MobileTagFilters = "MobileTag_Filter";
        public const string MobileTagClear = "MobileTag_Clear";
        /// <summary>
        /// Common_Search and Common_Cancel repeat keys already held by CommonSearch and
        /// CommonCancel, so the names can be used interchangeably.
        /// </summary>
        public const string Common_Search = "Common_Search";
        public const string Common_Cancel = "Common_Cancel";
        public const string Common_DocumentType = "Common_DocumentType";
        public const string Common_LearningCurriculum = "Common_LearningCurriculum";
        public const string Common_Hashtagkeyword = "Common_Hashtagkeyword";
        #endregion

        #region DocumentManagement
        public const string MobileTag_SalesTraining = "MobileTag_SalesTraining";
        public const string Common_Email = "Common_Email";
        public const string Common_Download = "Common_Download";
       

        #endregion

        #region LearningCurriculum
        public const string Common_ViewCertificate = "Common_ViewCertificate";
        /// <summary>
        /// This holds the same value as CommonCompleted in the common region.
        /// </summary>
        public const string Common_Completed = "Common_Completed";
        #endregion

        #region DocumentScreen
        public const string Common_Select = "Common_Select";
        public const string Common_Agree = "Common_Agree";
        public const string Common_Disagree = "Common_Disagree";
        public const string MobileTag_EmailTriggred = "MobileTag_EmailTriggred";
        #endregion

        #region Notifications

        /// <summary>
        /// This is the only key with the Inbox_ prefix.
        /// </summary>
        public const string Inbox_Noitemsselected = "Inbox_Noitemsselected";
        #endregion

        #region PerformanceEnhancement
        /// <summary>
        /// Names in this region have no prefix, while their values keep Common_.
        /// PerformanceEnhancementResults repeats the key held by
        /// CommonPerformanceEnhancementResults, and NotYetStarted repeats the key held by
        /// CommonNotyetstarted.
        /// </summary>
        public const string PerformanceEnhancement = "Common_PerformanceEnhancement";
        public const string PerformanceEnhancementResults = "Common_PerformanceEnhancementResults";
        public const string MyEnhancement = "Common_MyEnhancement";
        public const string TeamEnhancement = "Common_TeamEnhancement";
        public const string EnhancementDetails = "Common_EnhancementDetails";
        public const string AssignedEnhancement = "Common_AssignedEnhancement";
        public const string Evaluated = "Common_Evaluated";
        public const string NotEvaluated = "Common_NotEvaluated";
        public const string Submitted = "Common_Submitted";
        public const string NotYetStarted = "Common_Notyetstarted";
        public const string Evaluate = "Common_Evaluate";
        /// <summary>
        /// This key is separate from NotEvaluated because its value ends in alert.
        /// </summary>
        public const string NotEvaluated_alert = "Common_NotEvaluatedalert";
        public const string Evaluating = "Common_Evaluating";
        public const string Rating = "Common_Rating";
        #endregion
        #region MQUestions

        /// <summary>
        /// These names say MobileTag, but every value in the region except Answershouldnotbeempty
        /// uses the Common_ prefix.
        /// </summary>
        public const string MobileTagQuestionUpdatedSuccessfully = "Common_Questionsupdatedsuccessfully";
        public const string MobileTagSelectUsersToAddQuestions = "Common_Pleaseselecttheuserstoaddquestions";
        public const string MobileTagPleaseSelectSection = "Common_PleaseselectSection";
        public const string MobileTagPleaseEnterQuestionText = "Common_PleaseenterQuestionText";
        /// <summary>
        /// The multiple-user variant holds its own key, whose value ends in users, apart from the
        /// single-user one below.
        /// </summary>
        public const string MobileTagMaxNoOfQuesExceededForMultipleUsers = "Common_Maximumnoofquestionsexceedusers";
        public const string MobileTagMaxNoOfQuesExceeded = "Common_Maximumnoofquestionsexceed";
        public const string MobileTagQuesTextExceededForMultipleUser = "Common_QuestionTextExist";
        public const string MobileTagQuesTextExceeded = "Common_QuestionTextalreadyexists";
        public const string Common_Level = "Common_Level";
        public const string Common_Section = "Common_Section";
        public const string Common_AddQuestion = "Common_AddQuestion";
        public const string MobileTagAnswer = "Common_Answer";
        /// <summary>
        /// This value has no prefix, unlike the Common_ keys around it.
        /// </summary>
        public const string Answershouldnotbeempty = "Answershouldnotbeempty";
        #endregion
    }
}
