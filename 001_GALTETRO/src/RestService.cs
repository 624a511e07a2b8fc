/*
 * The app's server calls (IRestService). Every call is POST {APP_URL}/api/{MethodName} with the
 * method's arguments, in order, as a JSON array (an object[] ParameterValues is that array; a
 * member whose getter throws is left out), and
 * the reply is the JSON of the declared return type. The token that GetToken returns goes with
 * every later call as "Authorization: Bearer"; DeleteToken clears it. A failed call throws with
 * the status text that GlobalAlert and the page models test: "Unauthorized", "BadRequest",
 * "Not Found", "Method Not Allowed", "Internal Server Error".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using GALTETRO.Global;
using GALTETRO.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Each instance keeps its own bearer token in memory, while all instances share one
    /// HttpClient. Create hands out a new instance each time, so a token that GetToken stores on
    /// one instance is not seen by another; that other instance falls back to the TOKEN preference
    /// instead.
    /// </summary>
    public class RestService : IRestService
    {
        /// <summary>
        /// One static HttpClient serves every call and every instance, so connections are reused.
        /// It carries no default headers; the Authorization header is set on each request instead.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Null until GetToken returns an access token, and null again after DeleteToken. While it
        /// is null, Call reads the token from the TOKEN preference.
        /// </summary>
        string token;

        /// <summary>
        /// Returns a fresh instance with no in-memory token, typed as the interface.
        /// </summary>
        public static IRestService Create()
        {
            return new RestService();
        }

        /// <summary>
        /// Builds one POST, attaches the bearer token when there is one, sends it, and turns the
        /// reply into T or an exception. Every public method ends up here, through Post for the
        /// stored server address or directly for World.
        /// </summary>
        async Task<T> Call<T>(string address, string methodName, object[] parameterValues)
        {
            // TrimEnd('/') means a base address written with or without a trailing slash gives the
            // same "/api/GetToken"-style URL, with no double slash. The arguments go out as one
            // JSON array, so a call with no arguments sends "[]".
            var request = new HttpRequestMessage(HttpMethod.Post, address.TrimEnd('/') + "/api/" + methodName)
            {
                Content = new StringContent(JsonConvert.SerializeObject(parameterValues, new JsonSerializerSettings { Error = (s, e) => e.ErrorContext.Handled = true }), Encoding.UTF8, "application/json")
            };
            // The in-memory token wins, and the TOKEN preference is read only when it is null. An
            // empty result sends the request with no Authorization header. This line runs before
            // the first await, so the header holds the token as it stood when the method was
            // called.
            var bearer = token ?? DependencyService.Get<IUserPreferences>().GetString(Constants.TOKEN);
            if (!string.IsNullOrEmpty(bearer))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
            // The using disposes the response once its body has been read, and also when the
            // failure branch throws.
            using (var response = await client.SendAsync(request))
            {
                // BadRequest and Unauthorized are reported by their enum names, which have no
                // space ("BadRequest"). Other failures use the server's reason phrase, such as
                // "Not Found" for 404 or "Internal Server Error" for 500, and the enum name is the
                // fallback when there is no phrase.
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException(response.StatusCode == HttpStatusCode.BadRequest || response.StatusCode == HttpStatusCode.Unauthorized
                        ? response.StatusCode.ToString() : response.ReasonPhrase ?? response.StatusCode.ToString());
                // The body is parsed as JSON of T, so a string result has to arrive as a JSON
                // string and a list as a JSON array. A body that is not valid JSON for T throws
                // from here.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// APP_URL is read from the preferences on every call, so a changed server address takes
        /// effect on the next call without recreating the service. When a method hands its own
        /// object[] to this params parameter, that array itself becomes the JSON array rather than
        /// being wrapped as a single element.
        /// </summary>
        Task<T> Post<T>(string methodName, params object[] parameterValues)
        {
            return Call<T>(DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL), methodName, parameterValues);
        }

        /// <summary>
        /// Sends an empty JSON array to the given URL instead of APP_URL, so an address can be
        /// tried before it is stored. A stored or in-memory token still goes with the request if
        /// one is present.
        /// </summary>
        public Task<string> World(string url) => Call<string>(url, nameof(World), new object[0]);

        /// <summary>
        /// The caller's array is passed on unchanged as the body.
        /// </summary>
        public async Task<OAuthModel> GetToken(params object[] ParameterValues)
        {
            var result = await Post<OAuthModel>(nameof(GetToken), ParameterValues);
            // A null reply, or one without access_token, leaves the field null, so later calls go
            // back to the TOKEN preference.
            token = result?.access_token;
            return result;
        }

        public Task<string> DeleteToken()
        {
            // Call reads the token before its first await, so this request has already captured
            // the current token by the time the next line clears it.
            var reply = Post<string>(nameof(DeleteToken));
            // The field is cleared without waiting for the reply, so it is null even if the delete
            // fails; later calls then use the TOKEN preference.
            token = null;
            // Returns the pending reply, so a failed delete still surfaces as an exception to the
            // caller that awaits it.
            return reply;
        }

        /// <summary>
        /// From here on, each method posts under its own name. The params-array methods forward the
        /// caller's array as the body, so the order of its items is the order sent.
        /// </summary>
        public Task<bool> ValidateLogin(params object[] ParameterValues) => Post<bool>(nameof(ValidateLogin), ParameterValues);
        public Task<string> ValidateUnsuccessLogin(params object[] ParameterValues) => Post<string>(nameof(ValidateUnsuccessLogin), ParameterValues);
        public Task<LoginViewModel> GetUserDetails(params object[] ParameterValues) => Post<LoginViewModel>(nameof(GetUserDetails), ParameterValues);
        /// <summary>
        /// This method takes no arguments, so the body is "[]". The same holds for GetPasswordType.
        /// </summary>
        public Task<GlobalSetting> GetGlobalSettings() => Post<GlobalSetting>(nameof(GetGlobalSettings));
        public Task<bool> UpdateLockStatus(params object[] ParameterValues) => Post<bool>(nameof(UpdateLockStatus), ParameterValues);
        public Task<string> GetPasswordType() => Post<string>(nameof(GetPasswordType));
        public Task<string> ChangePassword(params object[] ParameterValues) => Post<string>(nameof(ChangePassword), ParameterValues);
        public Task<string> SendForgotPassword(params object[] ParameterValues) => Post<string>(nameof(SendForgotPassword), ParameterValues);
        public Task<string> UpdateProfilePicture(params object[] ParameterValues) => Post<string>(nameof(UpdateProfilePicture), ParameterValues);
        public Task<UserProfileViewModel> GetUserInfo(params object[] ParameterValues) => Post<UserProfileViewModel>(nameof(GetUserInfo), ParameterValues);
        public Task<List<AssesmentViewModel>> AssesmentResultGridData(params object[] ParameterValues) => Post<List<AssesmentViewModel>>(nameof(AssesmentResultGridData), ParameterValues);
        public Task<List<UserProfileViewModel>> GetTeamMembers(params object[] ParameterValues) => Post<List<UserProfileViewModel>>(nameof(GetTeamMembers), ParameterValues);
        public Task<List<UserProfileViewModel>> GetTeamMembersByStatus(params object[] ParameterValues) => Post<List<UserProfileViewModel>>(nameof(GetTeamMembersByStatus), ParameterValues);
        public Task<List<ReportAndResultListingModel>> AssesmentListGet(params object[] ParameterValues) => Post<List<ReportAndResultListingModel>>(nameof(AssesmentListGet), ParameterValues);
        public Task<List<ReportAndResultListingModel>> CompletedAssesmentList(params object[] ParameterValues) => Post<List<ReportAndResultListingModel>>(nameof(CompletedAssesmentList), ParameterValues);
        /// <summary>
        /// Typed arguments are sent in the order listed. Here they form an eight-item array
        /// [userId, marketId, from, type, submit, evaluate, notEvaluate, evaluating], so reordering
        /// the parameters changes the body.
        /// </summary>
        public Task<List<AssesmentViewModel>> GetAssessmentList(int userId, int marketId, string from, string type, int submit, int evaluate, int notEvaluate, int evaluating) => Post<List<AssesmentViewModel>>(nameof(GetAssessmentList), userId, marketId, from, type, submit, evaluate, notEvaluate, evaluating);
        public Task<List<AssesmentViewModel>> GetAssessmentQuestion(int assessmentScheduleId, int userId, int marketId, int AssessmentScheduleExamId, string SubType) => Post<List<AssesmentViewModel>>(nameof(GetAssessmentQuestion), assessmentScheduleId, userId, marketId, AssessmentScheduleExamId, SubType);
        public Task<string> RegisterUserDeviceToken(params object[] ParameterValues) => Post<string>(nameof(RegisterUserDeviceToken), ParameterValues);
        public Task<ResultDetailsViewModel> GetSectionWiseMarks(params object[] ParameterValues) => Post<ResultDetailsViewModel>(nameof(GetSectionWiseMarks), ParameterValues);
        public Task<List<AssessmentAttachmentGet_Result>> GetAssessmentAttachment(int assessmentId) => Post<List<AssessmentAttachmentGet_Result>>(nameof(GetAssessmentAttachment), assessmentId);
        /// <summary>
        /// assessments and Notifyassessments are typed as object and go into the array as whatever
        /// JSON their runtime values produce, nested inside the outer array, followed by nine
        /// scalars in the listed order.
        /// </summary>
        public Task<string> SyncAssessmentToServer(object assessments, int userId, int marketId, int timeTaken, int chosenLanguage, int considertime, bool IsNotifcation, int LanguageId, object Notifyassessments, int NotifyMarketId, int examId) => Post<string>(nameof(SyncAssessmentToServer), assessments, userId, marketId, timeTaken, chosenLanguage, considertime, IsNotifcation, LanguageId, Notifyassessments, NotifyMarketId, examId);
        public Task<string> SyncFullAssessmentToServer(object assessments, int userId, int marketId, int timeTaken, int chosenLanguage, int considertime, int LanguageId, int isCompleted, int examId) => Post<string>(nameof(SyncFullAssessmentToServer), assessments, userId, marketId, timeTaken, chosenLanguage, considertime, LanguageId, isCompleted, examId);
        public Task<List<AssignAssessmentViewModel>> ScheduleAssessmentGridData(string type, int userId, int marketId) => Post<List<AssignAssessmentViewModel>>(nameof(ScheduleAssessmentGridData), type, userId, marketId);
        public Task<List<AssignAssessmentUserViewModel>> AssessmentAssignUserGridData(string type, int scheduleId, int userId, int marketId, string showallusers, int pageNo, string divisionId, string zoneId, string territoryId, string areaId, int examId) => Post<List<AssignAssessmentUserViewModel>>(nameof(AssessmentAssignUserGridData), type, scheduleId, userId, marketId, showallusers, pageNo, divisionId, zoneId, territoryId, areaId, examId);
        public Task<List<UserGeoViewModel>> GeoHierarchyListData(int scheduleId, string type, int marketId) => Post<List<UserGeoViewModel>>(nameof(GeoHierarchyListData), scheduleId, type, marketId);
        /// <summary>
        /// A list argument becomes a nested JSON array inside the outer one, in the form
        /// [[{...},{...}], type, marketId, userId, LanguageId].
        /// </summary>
        public Task<string> SaveAssessmentAssignUserData(List<AssignAssessmentUserViewModel> data, string type, int marketId, int userId, int LanguageId) => Post<string>(nameof(SaveAssessmentAssignUserData), data, type, marketId, userId, LanguageId);
        public Task<List<DocumentManagement>> GetDocumentTypes(int marketId, int userId) => Post<List<DocumentManagement>>(nameof(GetDocumentTypes), marketId, userId);
        public Task<List<SubDocumentManagement>> GetLearningCurriculumList(int documentManagementId, int userId) => Post<List<SubDocumentManagement>>(nameof(GetLearningCurriculumList), documentManagementId, userId);
        public Task<List<CurriculumAttachment>> GetLearningAttachments(int learningCurriculumId, int userId) => Post<List<CurriculumAttachment>>(nameof(GetLearningAttachments), learningCurriculumId, userId);
        public Task<List<LearningAttachmentDetails>> GetAttachmentDetailMobile(int marketId, int userId) => Post<List<LearningAttachmentDetails>>(nameof(GetAttachmentDetailMobile), marketId, userId);
        /// <summary>
        /// DownloadAttachement and DownloadAttachment are separate server methods, told apart only
        /// by their spelling and argument lists: a file path here, three ids there.
        /// </summary>
        public Task<string> DownloadAttachement(string Filepath) => Post<string>(nameof(DownloadAttachement), Filepath);
        public Task<string> SaveFeedbackLevel(List<Feedback> feedbacks, int userid, int assessmentScheduleId, int supervisorId, int LanguageId) => Post<string>(nameof(SaveFeedbackLevel), feedbacks, userid, assessmentScheduleId, supervisorId, LanguageId);
        public Task<string> SaveFeedbackSection(List<Feedback> feedbacks, int userid, int assessmentScheduleId, int supervisorId, int LanguageId) => Post<string>(nameof(SaveFeedbackSection), feedbacks, userid, assessmentScheduleId, supervisorId, LanguageId);
        public Task<List<Feedback>> GetFeedbackLevel(int userid, int assessmentScheduleId, int LevelId) => Post<List<Feedback>>(nameof(GetFeedbackLevel), userid, assessmentScheduleId, LevelId);
        public Task<List<Feedback>> GetFeedbackSection(int userid, int assessmentScheduleId, int SectionId) => Post<List<Feedback>>(nameof(GetFeedbackSection), userid, assessmentScheduleId, SectionId);
        public Task<string> SaveSuggestions(int userid, string subject, string description, int marketId) => Post<string>(nameof(SaveSuggestions), userid, subject, description, marketId);
        public Task<List<EvaluationSummary>> GetEvaluationResult(int AssessmentScheduleId, int userid, int AssessmentScheduleExamId) => Post<List<EvaluationSummary>>(nameof(GetEvaluationResult), AssessmentScheduleId, userid, AssessmentScheduleExamId);
        public Task<bool> IsFeedBackAvailable(int UserId, int AssessmentScheduleId, int id, string type) => Post<bool>(nameof(IsFeedBackAvailable), UserId, AssessmentScheduleId, id, type);
        /// <summary>
        /// The reply must be JSON true or false to deserialize into bool.
        /// </summary>
        public Task<bool> IsViewAssessmentVisible(int AssessmentScheduleId) => Post<bool>(nameof(IsViewAssessmentVisible), AssessmentScheduleId);
        public Task<string> GetNotificationInboxCount(int UserId) => Post<string>(nameof(GetNotificationInboxCount), UserId);
        public Task<List<InboxDetailsGet_Result>> GetNotificationInbox(int UserId, int pageNo, int rowsPerPage) => Post<List<InboxDetailsGet_Result>>(nameof(GetNotificationInbox), UserId, pageNo, rowsPerPage);
        public Task<string> DeleteInbox(string inboxIds, int userId, bool deleteAll) => Post<string>(nameof(DeleteInbox), inboxIds, userId, deleteAll);
        public Task<string> UpdateViewStatus(string inboxId) => Post<string>(nameof(UpdateViewStatus), inboxId);
        public Task<AssessmentDetails> GetAssessmentDetails(int userId, int userAssessmentId) => Post<AssessmentDetails>(nameof(GetAssessmentDetails), userId, userAssessmentId);
        public Task<AssessmentFeedback> GetCoachingFeedBack(int AssessmentScheduleId, int UserId, int AssessmentScheduleExamId) => Post<AssessmentFeedback>(nameof(GetCoachingFeedBack), AssessmentScheduleId, UserId, AssessmentScheduleExamId);
        public Task<string> SaveRemarkDetails(int AssessmentScheduleId, int UserId, string remarks, string type, int marketId, int languageId, int examId) => Post<string>(nameof(SaveRemarkDetails), AssessmentScheduleId, UserId, remarks, type, marketId, languageId, examId);
        public Task<string> DeleteUserDeviceToken(params object[] ParameterValues) => Post<string>(nameof(DeleteUserDeviceToken), ParameterValues);
        public Task<string> UpdateLoginStatus(string loginId, string type) => Post<string>(nameof(UpdateLoginStatus), loginId, type);
        public Task<List<Language>> LanguageGet(int UserId) => Post<List<Language>>(nameof(LanguageGet), UserId);
        public Task<List<LanguageTagMobileGet_Result>> LanguageTag(int userId) => Post<List<LanguageTagMobileGet_Result>>(nameof(LanguageTag), userId);
        public Task<List<AssessmentResult>> GetAssessmentresults(int AssessmentScheduleId, int userid) => Post<List<AssessmentResult>>(nameof(GetAssessmentresults), AssessmentScheduleId, userid);
        /// <summary>
        /// nameof yields the identifier exactly, so the lowercase name is what goes into the URL.
        /// The same holds for getnextevaluationresult.
        /// </summary>
        public Task<string> saveerrorlog(int userId, string ErrorInformation, string functionname) => Post<string>(nameof(saveerrorlog), userId, ErrorInformation, functionname);
        public Task<string> ToGetSpecialPrivilege(int userId) => Post<string>(nameof(ToGetSpecialPrivilege), userId);
        public Task<List<DashboardViewModel>> GetAssessmentListDetailsexam(int userId, int marketId, string AssessmentType) => Post<List<DashboardViewModel>>(nameof(GetAssessmentListDetailsexam), userId, marketId, AssessmentType);
        public Task<List<DashboardViewModel>> GetTeamAssessmentDetailsDashboard(int userId, int marketId, int AssessmentId) => Post<List<DashboardViewModel>>(nameof(GetTeamAssessmentDetailsDashboard), userId, marketId, AssessmentId);
        public Task<List<AssessmentTeamTitle>> GetAssessmentListexam(int userId, int marketId, string AssessmentType) => Post<List<AssessmentTeamTitle>>(nameof(GetAssessmentListexam), userId, marketId, AssessmentType);
        public Task<string> GetUserTypeDetails(int userId, int marketId) => Post<string>(nameof(GetUserTypeDetails), userId, marketId);
        public Task<OfflineResultsViewModel> OfflineAssessmentResultsGet(int userId, int marketId, int userType) => Post<OfflineResultsViewModel>(nameof(OfflineAssessmentResultsGet), userId, marketId, userType);
        public Task<string> GetCertificateHtlmLoad(int userId, int marketId, int learningCurriculumId) => Post<string>(nameof(GetCertificateHtlmLoad), userId, marketId, learningCurriculumId);
        public Task<string> SendMailtoUser(int userId, int marketId, int learningCurriculumId) => Post<string>(nameof(SendMailtoUser), userId, marketId, learningCurriculumId);
        public Task<string> DownloadAttachment(int userId, int marketId, int learningCurriculumId) => Post<string>(nameof(DownloadAttachment), userId, marketId, learningCurriculumId);
        public Task<List<SubDocumentManagement>> GetTrainingDetailsMobile(params object[] ParameterValues) => Post<List<SubDocumentManagement>>(nameof(GetTrainingDetailsMobile), ParameterValues);
        public Task<List<MyLearningViewModel>> GetDocumentManagementList(params object[] ParameterValues) => Post<List<MyLearningViewModel>>(nameof(GetDocumentManagementList), ParameterValues);
        public Task<List<LearningCurriculum>> LearningCurriculumMobileList(params object[] ParameterValues) => Post<List<LearningCurriculum>>(nameof(LearningCurriculumMobileList), ParameterValues);
        public Task<List<GetHashtags>> HashtagMobile(params object[] ParameterValues) => Post<List<GetHashtags>>(nameof(HashtagMobile), ParameterValues);
        public Task<List<SkillSetViewModel>> GetUserSkillSetData(params object[] ParameterValues) => Post<List<SkillSetViewModel>>(nameof(GetUserSkillSetData), ParameterValues);
        public Task<string> SaveLearningAttachment(int attachmentId, int learningCurriculumId, int userId) => Post<string>(nameof(SaveLearningAttachment), attachmentId, learningCurriculumId, userId);
        /// <summary>
        /// completedDate is written by Json.NET's default date handling as ISO 8601 text, while the
        /// curriculum id and the percentage go out as strings.
        /// </summary>
        public Task<string> SaveCurriculumOverallStatus(string learningCurriculumId, int userId, string completepercentage, DateTime completedDate) => Post<string>(nameof(SaveCurriculumOverallStatus), learningCurriculumId, userId, completepercentage, completedDate);
        public Task<MarketSettingViewModel> GetMarketSettingDetails(params object[] ParameterValues) => Post<MarketSettingViewModel>(nameof(GetMarketSettingDetails), ParameterValues);
        public Task<bool> SaveQuickTourMobile(params object[] ParameterValues) => Post<bool>(nameof(SaveQuickTourMobile), ParameterValues);
        public Task<List<UserProfileViewModel>> GetCertificateMobile(params object[] ParameterValues) => Post<List<UserProfileViewModel>>(nameof(GetCertificateMobile), ParameterValues);
        /// <summary>
        /// The reply is deserialized as a list of DocumentManagement, like any other list result.
        /// </summary>
        public Task<List<DocumentManagement>> SendNotificationMail(int userId, int marketId, int learningCurriculumId) => Post<List<DocumentManagement>>(nameof(SendNotificationMail), userId, marketId, learningCurriculumId);
        public Task<List<RatingListGet_Result>> GetRatingDetails(int marketId) => Post<List<RatingListGet_Result>>(nameof(GetRatingDetails), marketId);
        public Task<List<EvaluationResultViewModel>> getnextevaluationresult(int assessmentScheduleId, int userId, int currentRowId, int examId, string isEvaluate, string isPrevious) => Post<List<EvaluationResultViewModel>>(nameof(getnextevaluationresult), assessmentScheduleId, userId, currentRowId, examId, isEvaluate, isPrevious);
        /// <summary>
        /// Seven scalars are sent in this order: rating, remarks, detail id, isLast, exam, user and
        /// market.
        /// </summary>
        public Task<string> SaveRatingDetails(int rating, string ratingRemarks, int assessmentDetailId, int isLast, int examId, int userId, int marketId) => Post<string>(nameof(SaveRatingDetails), rating, ratingRemarks, assessmentDetailId, isLast, examId, userId, marketId);
        public Task<List<AssesmentViewModel>> GetBasicInfoMobile(int assessmentScheduleId, int teamPersonId, int userId, int examId) => Post<List<AssesmentViewModel>>(nameof(GetBasicInfoMobile), assessmentScheduleId, teamPersonId, userId, examId);
        public Task<List<Level>> GetLevelMobileList(string assessmentId) => Post<List<Level>>(nameof(GetLevelMobileList), assessmentId);
        public Task<List<Section>> GetSectionMobileList(int sectionId, int marketId, int levelId) => Post<List<Section>>(nameof(GetSectionMobileList), sectionId, marketId, levelId);
        /// <summary>
        /// Both the ids and the user list are sent, with the list nested as an inner JSON array.
        /// </summary>
        public Task<List<AssignAssessmentQuestionDetail_Result>> AssignAssessmentQuestionGridData(string assessmentId, string examId, List<AssignAssessmentUserGet_Result> userList) => Post<List<AssignAssessmentQuestionDetail_Result>>(nameof(AssignAssessmentQuestionGridData), assessmentId, examId, userList);
        public Task<string> SaveAssessmentQuestionData(int assessmentId, int userid, int marketId, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion, int examId) => Post<string>(nameof(SaveAssessmentQuestionData), assessmentId, userid, marketId, userList, listAssessmentQuestion, examId);
        /// <summary>
        /// Eleven items go out, with the two lists as the last two elements, each nested as an
        /// inner array.
        /// </summary>
        public Task<string> CheckQuestionTextExistMobile(string type, int levelId, int sectionId, int categoryId, int subCategoryId, string questionText, int marketId, int assessmentId, int id, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion) => Post<string>(nameof(CheckQuestionTextExistMobile), type, levelId, sectionId, categoryId, subCategoryId, questionText, marketId, assessmentId, id, userList, listAssessmentQuestion);
        public Task<string> CheckQuestionCountMobile(int assessmentId, int examId, int marketId, List<AssignAssessmentUserGet_Result> userList, List<AssignAssessmentQuestionDetail_Result> listAssessmentQuestion) => Post<string>(nameof(CheckQuestionCountMobile), assessmentId, examId, marketId, userList, listAssessmentQuestion);
        public Task<string> GetPerformanceEnhancementDetails(int marketId) => Post<string>(nameof(GetPerformanceEnhancementDetails), marketId);
        /// <summary>
        /// Returns the privilege entries, each carrying one feature code in Code.
        /// </summary>
        public Task<List<UserFeatureRoleGet_Result>> GetuserPrivilegeDetails(int userId, int marketId) => Post<List<UserFeatureRoleGet_Result>>(nameof(GetuserPrivilegeDetails), userId, marketId);
    }
}
