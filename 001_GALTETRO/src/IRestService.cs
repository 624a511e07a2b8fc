/*
 * Declares the asynchronous remote calls the app makes. They cover login and account settings,
 * assessments and their questions, scheduling and assignment, feedback and ratings, the
 * notification inbox, learning curriculum and certificates, languages, tokens and privileges.
 * Every member returns a Task, so callers await the result. Many results are plain strings that
 * the caller has to interpret. Many members take a params object array, so the count, order and
 * types of the arguments are fixed only by convention with the implementation and are not checked
 * by the compiler.
 */
using GALTETRO.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALTETRO
{
    public interface IRestService
    {
        /// <summary>
        /// This is the only member whose parameter is a url, and it yields a string.
        /// </summary>
        Task<string> World(string url);
        /// <summary>
        /// The login members share the params object array shape, so a wrong argument list still
        /// compiles and is not caught until the implementation reads it.
        /// </summary>
        Task<bool> ValidateLogin(params object[] ParameterValues);
        Task<string> ValidateUnsuccessLogin(params object[] ParameterValues);
        Task<LoginViewModel> GetUserDetails(params object[] ParameterValues);
        /// <summary>
        /// GetGlobalSettings and GetPasswordType take no parameters, unlike the calls around them.
        /// </summary>
        Task<GlobalSetting> GetGlobalSettings();
        Task<bool> UpdateLockStatus(params object[] ParameterValues);
        Task<string> GetPasswordType();
        Task<string> ChangePassword(params object[] ParameterValues);
        Task<string> SendForgotPassword(params object[] ParameterValues);
        Task<string> UpdateProfilePicture(params object[] ParameterValues);
        Task<UserProfileViewModel> GetUserInfo(params object[] ParameterValues);
        Task<List<AssesmentViewModel>> AssesmentResultGridData(params object[] ParameterValues);
        Task<List<UserProfileViewModel>> GetTeamMembers(params object[] ParameterValues);
        Task<List<UserProfileViewModel>> GetTeamMembersByStatus(params object[] ParameterValues);
        Task<List<ReportAndResultListingModel>> AssesmentListGet(params object[] ParameterValues);
        Task<List<ReportAndResultListingModel>> CompletedAssesmentList(params object[] ParameterValues);
        /// <summary>
        /// Four int switches (submit, evaluate, notEvaluate, evaluating) are passed together with
        /// the from and type strings. The signature does not state which values each one accepts.
        /// </summary>
        Task<List<AssesmentViewModel>> GetAssessmentList(int userId, int marketId, string from, string type, int submit, int evaluate, int notEvaluate, int evaluating);
        /// <summary>
        /// The question set is identified by schedule, user, market and exam id, plus a SubType
        /// string.
        /// </summary>
        Task<List<AssesmentViewModel>> GetAssessmentQuestion(int assessmentScheduleId, int userId, int marketId, int AssessmentScheduleExamId, string SubType);
        Task<string> RegisterUserDeviceToken(params object[] ParameterValues);
        Task<ResultDetailsViewModel> GetSectionWiseMarks(params object[] ParameterValues);
        Task<List<AssessmentAttachmentGet_Result>> GetAssessmentAttachment(int assessmentId);

        /// <summary>
        /// The answers and the notification payload are typed as object, so any shape compiles.
        /// marketId and NotifyMarketId, and chosenLanguage and LanguageId, are separate int
        /// parameters that are easy to swap without a compiler error.
        /// </summary>
        Task<string> SyncAssessmentToServer(object assessments, int userId, int marketId, int timeTaken, int chosenLanguage, int considertime, bool IsNotifcation, int LanguageId, object Notifyassessments, int NotifyMarketId, int examId);
        /// <summary>
        /// Unlike SyncAssessmentToServer, this takes no notification parameters. Completion is
        /// passed as the int isCompleted rather than a bool.
        /// </summary>
        Task<string> SyncFullAssessmentToServer(object assessments, int userId, int marketId, int timeTaken, int chosenLanguage, int considertime, int LanguageId, int isCompleted, int examId);
        Task<List<AssignAssessmentViewModel>> ScheduleAssessmentGridData(string type, int userId, int marketId);
        /// <summary>
        /// The result is paged by pageNo. The division, zone, territory and area ids are strings,
        /// and showallusers is a string flag rather than a bool.
        /// </summary>
        Task<List<AssignAssessmentUserViewModel>> AssessmentAssignUserGridData(string type, int scheduleId, int userId, int marketId, string showallusers, int pageNo, string divisionId, string zoneId, string territoryId, string areaId, int examId);
        Task<List<UserGeoViewModel>> GeoHierarchyListData(int scheduleId, string type, int marketId);
        /// <summary>
        /// The edited rows are sent back, and the string result is the only outcome the caller
        /// receives.
        /// </summary>
        Task<string> SaveAssessmentAssignUserData(List<AssignAssessmentUserViewModel> data, string type, int marketId, int userId, int LanguageId);
        Task<List<DocumentManagement>> GetDocumentTypes(int marketId, int userId);
        Task<List<SubDocumentManagement>> GetLearningCurriculumList(int documentManagementId, int userId);
        Task<List<CurriculumAttachment>> GetLearningAttachments(int learningCurriculumId, int userId);
        Task<List<LearningAttachmentDetails>> GetAttachmentDetailMobile(int marketId, int userId);

        /// <summary>
        /// DownloadAttachement takes a file path, while DownloadAttachment further down takes user,
        /// market and curriculum ids. The two names differ by one letter, so pick by the
        /// parameters.
        /// </summary>
        Task<string> DownloadAttachement(string Filepath);
        /// <summary>
        /// SaveFeedbackLevel and SaveFeedbackSection have the same signature, so only the member
        /// name separates level feedback from section feedback. The matching getters take LevelId
        /// or SectionId.
        /// </summary>
        Task<string> SaveFeedbackLevel(List<Feedback> feedbacks, int userid, int assessmentScheduleId, int supervisorId, int LanguageId);
        Task<string> SaveFeedbackSection(List<Feedback> feedbacks, int userid, int assessmentScheduleId, int supervisorId, int LanguageId);
        Task<List<Feedback>> GetFeedbackLevel(int userid, int assessmentScheduleId, int LevelId);
        Task<List<Feedback>> GetFeedbackSection(int userid, int assessmentScheduleId, int SectionId);
        Task<string> SaveSuggestions(int userid, string subject, string description, int marketId);

        Task<List<EvaluationSummary>> GetEvaluationResult(int AssessmentScheduleId, int userid, int AssessmentScheduleExamId);

        /// <summary>
        /// The meaning of id is not fixed by the signature; it is passed alongside the type string.
        /// </summary>
        Task<bool> IsFeedBackAvailable(int UserId, int AssessmentScheduleId, int id, string type);

        Task<bool> IsViewAssessmentVisible(int AssessmentScheduleId);
        /// <summary>
        /// The inbox count comes back as a string, not an int.
        /// </summary>
        Task<string> GetNotificationInboxCount(int UserId);
        /// <summary>
        /// The inbox is paged by pageNo and rowsPerPage.
        /// </summary>
        Task<List<InboxDetailsGet_Result>> GetNotificationInbox(int UserId, int pageNo, int rowsPerPage);
        /// <summary>
        /// inboxIds carries the selected ids in one string, and deleteAll is a separate flag.
        /// </summary>
        Task<string> DeleteInbox(string inboxIds, int userId, bool deleteAll);
        Task<string> UpdateViewStatus(string inboxId);

        Task<AssessmentDetails> GetAssessmentDetails(int userId, int userAssessmentId);

        Task<AssessmentFeedback> GetCoachingFeedBack(int AssessmentScheduleId, int UserId, int AssessmentScheduleExamId);
        Task<string> SaveRemarkDetails(int AssessmentScheduleId, int UserId, string remarks, string type, int marketId, int languageId, int examId);
        Task<string> DeleteUserDeviceToken(params object[] ParameterValues);
        Task<string> UpdateLoginStatus(string loginId, string type);
        Task<List<Language>> LanguageGet(int UserId);
        Task<List<LanguageTagMobileGet_Result>> LanguageTag(int userId);
        /// <summary>
        /// GetToken returns an OAuthModel, while DeleteToken takes no arguments and returns a
        /// string.
        /// </summary>
        Task<OAuthModel> GetToken(params object[] ParameterValues);
        Task<string> DeleteToken();
        
        Task<List<AssessmentResult>> GetAssessmentresults(int AssessmentScheduleId, int userid);
        Task<string> saveerrorlog(int userId, string ErrorInformation, string functionname);
        Task<string> ToGetSpecialPrivilege(int userId);
        Task<List<DashboardViewModel>> GetAssessmentListDetailsexam(int userId, int marketId, string AssessmentType);

        Task<List<DashboardViewModel>> GetTeamAssessmentDetailsDashboard(int userId, int marketId, int AssessmentId);
        Task<List<AssessmentTeamTitle>> GetAssessmentListexam(int userId, int marketId, string AssessmentType);
        Task<string> GetUserTypeDetails(int userId, int marketId);
        Task<OfflineResultsViewModel> OfflineAssessmentResultsGet(int userId, int marketId, int userType);
        Task<string> GetCertificateHtlmLoad(int userId, int marketId, int learningCurriculumId);
        Task<string> SendMailtoUser(int userId, int marketId, int learningCurriculumId);
        Task<string> DownloadAttachment(int userId, int marketId, int learningCurriculumId);
        Task<List<SubDocumentManagement>> GetTrainingDetailsMobile(params object[] ParameterValues);
        Task<List<MyLearningViewModel>> GetDocumentManagementList(params object[] ParameterValues);
        Task<List<LearningCurriculum>> LearningCurriculumMobileList(params object[] ParameterValues);
        Task<List<GetHashtags>> HashtagMobile(params object[] ParameterValues);

        Task<List<SkillSetViewModel>> GetUserSkillSetData(params object[] ParameterValues);
        Task<string> SaveLearningAttachment(int attachmentId, int learningCurriculumId, int userId);
        /// <summary>
        /// Here learningCurriculumId and completepercentage are strings and the completion date is
        /// a DateTime, unlike the int ids used elsewhere.
        /// </summary>
        Task<string> SaveCurriculumOverallStatus(string learningCurriculumId, int userId, string completepercentage, DateTime completedDate);
        Task<MarketSettingViewModel> GetMarketSettingDetails(params object[] ParameterValues);
        Task<bool> SaveQuickTourMobile(params object[] ParameterValues);
        Task<List<UserProfileViewModel>> GetCertificateMobile(params object[] ParameterValues);
        Task<List<DocumentManagement>> SendNotificationMail(int userId, int marketId, int learningCurriculumId);

        Task<List<RatingListGet_Result>> GetRatingDetails(int marketId);
        /// <summary>
        /// isEvaluate and isPrevious are passed as strings rather than bools, together with
        /// currentRowId and examId.
        /// </summary>
        Task<List<EvaluationResultViewModel>> getnextevaluationresult(int assessmentScheduleId, int userId, int currentRowId, int examId, string isEvaluate, string isPrevious);

        /// <summary>
        /// isLast is passed as an int rather than a bool.
        /// </summary>
        Task<string> SaveRatingDetails(int rating, string ratingRemarks, int assessmentDetailId, int isLast, int examId, int userId, int marketId);

        Task<List<AssesmentViewModel>> GetBasicInfoMobile(int assessmentScheduleId, int teamPersonId, int userId, int examId);

        /// <summary>
        /// assessmentId is a string here, while GetSectionMobileList takes only int ids.
        /// </summary>
        Task<List<Level>> GetLevelMobileList(string assessmentId);

        Task<List<Section>> GetSectionMobileList(int sectionId, int marketId, int levelId);

        /// <summary>
        /// The user list is sent with the call, and the call returns question rows for it.
        /// </summary>
        Task<List<AssignAssessmentQuestionDetail_Result>> AssignAssessmentQuestionGridData(string assessmentId, string examId, List<AssignAssessmentUserGet_Result> userList);

        /// <summary>
        /// The full user and question lists travel with each save, together with the assessment,
        /// user, market and exam ids.
        /// </summary>
        Task<string> SaveAssessmentQuestionData(int assessmentId, int userid, int marketId, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion, int examId);

        /// <summary>
        /// CheckQuestionTextExistMobile and CheckQuestionCountMobile take the same user and
        /// question lists as the save call and return a string result.
        /// </summary>
        Task<string> CheckQuestionTextExistMobile(string type, int levelId, int sectionId, int categoryId, int subCategoryId, string questionText, int marketId, int assessmentId, int id, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion);

        Task<string> CheckQuestionCountMobile(int assessmentId, int examId, int marketId, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion);

        Task<string> GetPerformanceEnhancementDetails(int marketId);

        Task<List<UserFeatureRoleGet_Result>> GetuserPrivilegeDetails(int userId, int marketId);
    }
}
