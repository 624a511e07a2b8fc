/*
 * Maps between the app's service and view models and the local store reached through the static
 * App.LocalDBManager, and converts each in both directions. Users, markets, languages and language
 * tags are replaced wholesale: the old rows are deleted, then each incoming item is added.
 * Assessment schedules and their question rows are saved, read back as AssesmentViewModel lists,
 * rewritten when answers are submitted, and deleted by the two DeleteSynched methods.
 * UpdateQuestionsAnswers sets AnswerSubmitted on the rows it writes, and
 * GetSubmittedQuestionAnswerDetailbyId filters on that flag. Failures are handled per method: some
 * rethrow, most readers log through globalAlert and return null (one returns an empty list), and
 * the deletes and language saves log and swallow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALTETRO
{
    /// <summary>
    /// Description : Offline data access Layer, will handle all offline access for app.
    /// </summary>
    public class OfflineDataAccess
    {
        /// <summary>
        /// Every catch block that logs goes through this per-instance GlobalAlert. The second
        /// argument passed to SaveErrorLog is a fixed tag that names the failing operation.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Nothing is set up here. Every method reaches storage through the static
        /// App.LocalDBManager, so an instance holds no state besides globalAlert.
        /// </summary>
        public OfflineDataAccess()
        {


        }

        /// <summary>
        /// Description : To Validate the User Exists
        /// </summary>
        /// <param name="username">UserName</param>
        /// <param name="password">Passwrod</param>
        /// <returns>Model Class of User</returns>
        public User UserExists(string username, string password)
        {

            // Returns the first stored user whose login and password match, or null when there is
            // no match or the lookup fails.
            try

            {

                //getting user details from database
                GALTETRO.Encryption.Encryption objEncryption = new GALTETRO.Encryption.Encryption();

                // Login is compared case-insensitively by upper-casing both sides with the current
                // culture. The password must match the stored value exactly, with no
                // transformation in this method. For example, a stored login "Admin" matches the
                // input "ADMIN", but a stored password "abc" does not match "ABC". Rows with a
                // null Login are skipped before ToUpper runs. A null username throws inside the
                // lambda, and that exception lands in the catch below.
                return App.LocalDBManager.GetUserDetails().Where(x => x.Login != null && x.Login.ToUpper() == username.ToUpper() && x.Password == password).FirstOrDefault();


            }

            catch (Exception ex)
            {
                // Any failure, including a null username, is logged and reported as null. Callers
                // therefore cannot tell an error from a wrong login.
                globalAlert.SaveErrorLog(ex.Message, "UserExists");
                return null;
            }
        }

        /// <summary>
        /// Description : To Insert the User Credentials in SQLite
        /// </summary>
        /// <param name="UserId">User Id</param>
        /// <param name="username">UserName</param>
        /// <param name="password">Password</param>
        public void InsertUserCredits(int UserId, string username, string password, int marketId, string firstName, string lastName, string phoneNo, string address, string emailId, int userTypeId, int routeTypeId, int countryId, bool IsActive, string Login)
        {
            // Builds one User from the parameters and makes it the only user row stored locally.
            try

            {
                User user = new User();

                user.UserId = UserId;
                user.Login = username;
                user.Password = password;
                user.MarketId = marketId;
                user.FirstName = firstName;
                user.LastName = lastName;
                user.PhoneNo = phoneNo;
                user.Address = address;
                user.EmailId = emailId;
                user.UserTypeId = userTypeId;
                user.RouteTypeId = routeTypeId;
                user.CountryId = countryId;
                user.IsActive = IsActive;
                // Login is assigned twice. This second assignment overwrites the value taken from
                // username, so the stored login is the Login argument and username does not reach
                // the saved record.
                user.Login = Login;

                //adding user credits
                App.LocalDBManager.DeleteAllUserDetails();
                // DeleteAllUserDetails runs first, so after this call the table holds exactly this
                // user. If the add fails, the delete has already happened and the table can be
                // left empty.
                App.LocalDBManager.AddUserDetails(user);
            }
            catch (Exception ex)
            {
                // Store failures are not logged here; they propagate to the caller.
                throw ex;
            }
        }


        /// <summary>
        /// Description : To Insert the Market Name In SQLite
        /// </summary>
        /// <param name="userRoles">Markets of the user</param>
        public void AddMarket(List<UserMarketDetails> userRoles, int userId)
        {

            // Replaces the whole local market table with the given list, tagging every row with
            // userId.
            try

            {
                // Clears markets without any user filter. The table therefore holds only this
                // call's markets, even if it previously held markets for other users. If userRoles
                // is null, the foreach throws after this delete has already run.
                App.LocalDBManager.DeleteAllMarketDetails();

                //adding Market
                foreach (UserMarketDetails market in userRoles)
                {
                    // One Market row is built per incoming item and added individually, so a
                    // failure partway leaves only the earlier items stored.
                    Market userMarket = new Market();

                    userMarket.MarketId = market.MarketId;
                    userMarket.DisplayName = market.DisplayName;
                    // MarketName is filled from DisplayName, so the two columns hold the same text
                    // for rows written here.
                    userMarket.MarketName = market.DisplayName;
                    // The userId argument is stored on every row. GetMarket later filters by this
                    // value.
                    userMarket.UserId = userId;
                    userMarket.Select = market.Select;
                    userMarket.Default = market.Default;

                    App.LocalDBManager.AddMarketDetails(userMarket);

                }

            }
            catch (Exception ex)
            {
                // Failures propagate to the caller without being logged.
                throw ex;
            }
        }

        /// <summary>
        /// Description :  To Get Market Name from SQLite
        /// </summary>
        /// <returns>Market List</returns>
        public List<UserMarketDetails> GetMarket(int UserId)

        {
            // Reads the stored markets for UserId and converts them back to UserMarketDetails. The
            // list is empty when none are stored.
            try
            {
                List<UserMarketDetails> lstMarket = new List<UserMarketDetails>();

                //Getting UserMarket

                foreach (Market userMarket in App.LocalDBManager.GetMarketDetails(UserId).ToList())
                {

                    UserMarketDetails market = new UserMarketDetails();

                    // Only MarketId, DisplayName, Default and Select are copied back, so the
                    // MarketName and UserId stored by AddMarket do not appear in the result.
                    market.MarketId = userMarket.MarketId;
                    market.DisplayName = userMarket.DisplayName;
                    market.Default = userMarket.Default;
                    market.Select = userMarket.Select;


                    lstMarket.Add(market);


                }

                return lstMarket;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Description :  To save AssessmentScheduleDetails
        /// </summary>
        /// <returns>AssessmentScheduleId - int</returns>
        public int InsertAssessmentDetails(string AssessmentCode, int AssessmentScheduleId, string Status, int? StatusId, string AssessmentTitle, int MarketId, DateTime ScheduleStartDate, DateTime ScheduleEndDate, string StartDate, string EndDate, string Duration, bool IsShowResultToAttendees, string ExamType, string FName, string LName, string Name, int userId, string Designation, int AssessmentScheduleExamId)
        {

            // Copies the parameters into one AssessmentSchedule and stores it. The method returns
            // the int produced by AddAssessmentScheduleDetails.
            try
            {
                AssessmentSchedule assessmentSchedule = new AssessmentSchedule();

                assessmentSchedule.AssessmentCode = AssessmentCode;
                assessmentSchedule.AssessmentScheduleId = AssessmentScheduleId;
                assessmentSchedule.AssessmentScheduleStatus = Status;
                // StatusId is nullable, but .Value is read unconditionally. A null StatusId throws
                // InvalidOperationException before anything is stored, and the catch passes it to
                // the caller.
                assessmentSchedule.AssessmentScheduleStatusId = StatusId.Value;
                assessmentSchedule.AssessmentTitle = AssessmentTitle;
                assessmentSchedule.MarketId = MarketId;
                assessmentSchedule.ScheduleStartDate = ScheduleStartDate;
                assessmentSchedule.ScheduleEndDate = ScheduleEndDate;
                assessmentSchedule.StartDate = StartDate;
                assessmentSchedule.EndDate = EndDate;
                assessmentSchedule.Duration = Duration;
                assessmentSchedule.IsShowResultToAttendees = IsShowResultToAttendees;
                assessmentSchedule.ExamType = ExamType;
                assessmentSchedule.FName = FName;
                assessmentSchedule.LName = LName;
                assessmentSchedule.Name = Name;
                assessmentSchedule.UserId = userId;
                assessmentSchedule.Designation = Designation;
                assessmentSchedule.AssessmentScheduleExamId = AssessmentScheduleExamId;


                // The store's return value is passed straight through, and nothing here checks it.
                return App.LocalDBManager.AddAssessmentScheduleDetails(assessmentSchedule);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Description :  To Get the AssessmentSchedules with MarketId
        /// </summary>
        /// <returns>List of Assessments</returns>

        public Task<List<AssesmentViewModel>> AssessmentScheduleExists(int MarketId, string type)

        {
            // Converts the stored schedules selected by MarketId and type into view models for the
            // assessment list. The method runs synchronously and wraps the finished list in a
            // completed task.
            try

            {
                // MarketId and type are passed through unchanged to the store's query, which
                // decides which schedules match.
                List<AssessmentSchedule> assessmentSchedule = App.LocalDBManager.GetAssessmentScheduleDetailsbyUserId(MarketId, type);

                List<AssesmentViewModel> lstassess = new List<AssesmentViewModel>();

                // Serial numbers restart at 1 on every call and follow the order the store
                // returns. For example, three schedules returned as A, B, C get serial numbers 1,
                // 2 and 3.
                int serialNo = 1;
                foreach (var item in assessmentSchedule)
                {
                    // IsPlayVisible is always true here. Progress fields are renamed on the way:
                    // NoOfAttendedQuestions becomes Attendedquestions, TimeTaken becomes
                    // TimeTakenInSeconds, and LastAttendedQuestionId becomes AssessmentQuestionId.
                    lstassess.Add(new AssesmentViewModel()
                    {
                        AssessmentScheduleId = item.AssessmentScheduleId,
                        AssessmentCode = item.AssessmentCode,
                        AssessmentTitle = item.AssessmentTitle,
                        ScheduleStartDate = item.ScheduleStartDate,
                        StartDate = item.StartDate,
                        ScheduleEndDate = item.ScheduleEndDate,
                        EndDate = item.EndDate,
                        MarketId = item.MarketId,
                        AssessmentSerialNo = serialNo++,
                        IsPlayVisible = true,
                        TotalQuestions = item.TotalQuestions,
                        Attendedquestions = item.NoOfAttendedQuestions,
                        TimeTakenInSeconds = item.TimeTaken,
                        Duration = item.Duration,
                        ChosenLanguage = item.ChosenLanguage,
                        AssessmentQuestionId = item.LastAttendedQuestionId,
                        IsShowResultToAttendees = item.IsShowResultToAttendees,
                        ExamType = item.ExamType,
                        FName = item.FName,
                        LName = item.LName,
                        Name = item.Name,
                        UserId = item.UserId,
                        CompletedPercentage = item.CompletedPercentage,
                        SyncPercentage = item.SyncPercentage,
                        Designation = item.Designation
                    });
                }

                // Task.FromResult returns an already completed task, so awaiting it does no
                // background work.
                return Task.FromResult(lstassess);

            }

            catch (Exception ex)
            {
                // Unlike most readers in this class, a failure yields an empty list rather than
                // null. Callers can iterate the result without a null check.
                globalAlert.SaveErrorLog(ex.Message, "AssessmentScheduleExists");
                return Task.FromResult(new List<AssesmentViewModel>());
            }
        }

        public AssessmentSchedule GetAssessmentById(int assessmentScheduleId, int assessmentMarketId, int userId)
        {
            // Looks up a single schedule by id, market and user through the store.
            try
            {
                return App.LocalDBManager.GetAssessmentScheduleDetailbyId(assessmentScheduleId, assessmentMarketId, userId);
            }
            catch (Exception ex)
            {
                // Any failure returns null without logging, so a missing schedule and a failed
                // lookup look the same to the caller.
                return null;
            }
        }

        /// <summary>
        /// Description :  To Update the AssessmentSchedule details
        /// </summary>
        public void UpdateAssessmentQuestions(AssessmentSchedule assessment)
        {
            // Hands the schedule to the store unchanged.
            try
            {
                App.LocalDBManager.UpdateAssessmentQuestions(assessment);
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public void SaveQuestionsAndAnswers(List<AssesmentViewModel> questionsAnswers, int marketId, int assessmentUserId)
        {

            // Stores one QuestionsAndAnswers row per view model, in list order, with one store
            // call per row. A failure midway leaves the earlier rows saved.
            try
            {
                //Saving QuestionsAndAnswers details in Sqlite


                foreach (var QnAObj in questionsAnswers)
                {
                    var quesAndAnsObj = new QuestionsAndAnswers();

                    quesAndAnsObj.AssessmentCode = QnAObj.AssessmentCode;
                    quesAndAnsObj.AssessmentScheduleExamId = QnAObj.AssessmentScheduleExamId;
                    quesAndAnsObj.AssessmentTitle = QnAObj.AssessmentTitle;
                    quesAndAnsObj.Role = QnAObj.Role;
                    quesAndAnsObj.Level = QnAObj.Level;
                    quesAndAnsObj.Section = QnAObj.Section;
                    quesAndAnsObj.FromDate = QnAObj.FromDate;
                    quesAndAnsObj.ToDate = QnAObj.ToDate;
                    quesAndAnsObj.Duration = QnAObj.Duration;
                    quesAndAnsObj.AssessmentQuestionId = QnAObj.AssessmentQuestionId;
                    quesAndAnsObj.AssessmentScheduleId = QnAObj.AssessmentScheduleId;
                    quesAndAnsObj.QuestionBankId = QnAObj.QuestionBankId;
                    quesAndAnsObj.Score = QnAObj.Score;
                    quesAndAnsObj.IsCorrectAnswer = QnAObj.IsCorrectAnswer;
                    quesAndAnsObj.QuestionareTypeId = QnAObj.QuestionareTypeId;
                    quesAndAnsObj.SequenceNo = QnAObj.SequenceNo;
                    quesAndAnsObj.QuestionText = QnAObj.QuestionText;
                    quesAndAnsObj.DefaultScore = QnAObj.DefaultScore;
                    quesAndAnsObj.QuestionTypeId = QnAObj.QuestionTypeId;
                    quesAndAnsObj.IsSuffleChoice = QnAObj.IsSuffleChoice;
                    quesAndAnsObj.ChoiceTypeId = QnAObj.ChoiceTypeId;
                    quesAndAnsObj.IsAllMandatory = QnAObj.IsAllMandatory;
                    quesAndAnsObj.IsRegionalLanguage = QnAObj.IsRegionalLanguage;
                    quesAndAnsObj.RegionalLanguageQuestionText = QnAObj.RegionalLanguageQuestionText;
                    quesAndAnsObj.ChoiceId = QnAObj.ChoiceId;
                    quesAndAnsObj.ChoiceText = QnAObj.ChoiceText;
                    quesAndAnsObj.answerScore = QnAObj.answerScore;
                    quesAndAnsObj.ChildQuestionId = QnAObj.ChildQuestionId;
                    quesAndAnsObj.CorrectAnswer = QnAObj.CorrectAnswer;
                    quesAndAnsObj.ChoosedAnswer = QnAObj.ChoosedAnswer;
                    quesAndAnsObj.IsAgree = QnAObj.IsAgree;
                    quesAndAnsObj.UserType = QnAObj.UserType;
                    quesAndAnsObj.TotalQuestions = QnAObj.TotalQuestions;
                    quesAndAnsObj.TotalMarks = QnAObj.TotalMarks;
                    quesAndAnsObj.TotalTime = QnAObj.TotalTime;
                    quesAndAnsObj.StartDate = QnAObj.StartDate;
                    quesAndAnsObj.EndDate = QnAObj.EndDate;
                    quesAndAnsObj.IsAllowMultipleAnswer = QnAObj.IsAllowMultipleAnswer;
                    quesAndAnsObj.FName = QnAObj.FName;
                    quesAndAnsObj.LName = QnAObj.LName;
                    quesAndAnsObj.Name = QnAObj.Name;
                    quesAndAnsObj.UserId = QnAObj.UserId;
                    quesAndAnsObj.TimeTaken = QnAObj.TimeTaken;
                    quesAndAnsObj.TimeRemaining = QnAObj.TimeRemaining;
                    quesAndAnsObj.Attendedquestions = QnAObj.Attendedquestions;
                    quesAndAnsObj.ScheduleStartDate = QnAObj.ScheduleStartDate;
                    quesAndAnsObj.ScheduleEndDate = QnAObj.ScheduleEndDate;
                    quesAndAnsObj.StatusDescription = QnAObj.StatusDescription;
                    quesAndAnsObj.StatusId = QnAObj.StatusId;
                    quesAndAnsObj.RegionalLanguageChoiceText = QnAObj.RegionalLanguageChoiceText;
                    quesAndAnsObj.IsRemainingTime = QnAObj.IsRemainingTime;
                    quesAndAnsObj.AssessmentSerialNo = QnAObj.AssessmentSerialNo;
                    // MarketId comes from the marketId argument, not from the view model, so every
                    // row in the batch shares one market.
                    quesAndAnsObj.MarketId = marketId;
                    quesAndAnsObj.IsPlayVisible = QnAObj.IsPlayVisible;
                    quesAndAnsObj.MobileQuestionType = QnAObj.MobileQuestionType;
                    // This overwrites the UserId copied from the view model a few lines earlier.
                    // Every row is saved under assessmentUserId.
                    quesAndAnsObj.UserId = assessmentUserId;
                    // The stored IsShown column takes the view model's IsHide value. The readers
                    // below copy it back the other way, from IsShown into IsHide.
                    quesAndAnsObj.IsShown = QnAObj.IsHide;
                    // New rows start with QuestionOrder 0. UpdateQuestionsAnswers later writes the
                    // order passed by its caller.
                    quesAndAnsObj.QuestionOrder = 0;
                    //Saving in Database
                    App.LocalDBManager.AddQuestionAnswerDetails(quesAndAnsObj);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so callers still see it.
                globalAlert.SaveErrorLog(ex.Message, "SaveQuestionsAndAnswers");
                throw;
            }


        }

        /// <summary>
        /// Description :  To Get Questions AndAnswer Details with AssessmentScheduledId
        /// </summary>
        /// <returns>List of Assessments</returns>
        public List<AssesmentViewModel> GetQuestionAnswerDetailbyId(int assessmentScheduledId, int marketId, int userId)
        {
            // Returns every stored question row for the schedule, market and user as view models,
            // or null if the read fails.
            try
            {
                List<AssesmentViewModel> lstAssQA = new List<AssesmentViewModel>();

                // The store already receives userId. The extra in-memory Where keeps only rows
                // whose UserId equals it, whatever the store query returns.
                foreach (var assQA in App.LocalDBManager.GetQuestionAnswerDetailbyId(assessmentScheduledId, marketId, userId).Where(x => x.UserId == userId).ToList())
                {

                    // Unlike the sibling readers, this mapping leaves Section and
                    // AssessmentScheduleExamId unset on the view models it builds.
                    lstAssQA.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,

                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,

                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,

                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,


                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,

                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,

                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,


                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,



                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,

                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        MobileQuestionType = assQA.MobileQuestionType,

                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });


                }

                return lstAssQA;
            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetQuestionAnswerDetailbyId");
                // The failure is logged and null is returned, so callers must check for null
                // before iterating.
                return null;
            }



        }

        public List<AssesmentViewModel> GetSubmittedQuestionAnswerDetailbyId(int assessmentScheduledId, int marketId, int userId)
        {
            // Returns the questions for this schedule and user that have no submitted row yet.
            try
            {

                List<AssesmentViewModel> lstAssQA = new List<AssesmentViewModel>();

                // Reads the same rows as GetQuestionAnswerDetailbyId, then filters them in memory
                // below.
                List<QuestionsAndAnswers> lstOffAssQA = App.LocalDBManager.GetQuestionAnswerDetailbyId(assessmentScheduledId, marketId, userId);

                // Keeps only rows whose UserId equals userId.
                lstOffAssQA = lstOffAssQA.Where(x => x.UserId == userId).ToList();

                //Get All removable records                
                var removableList = lstOffAssQA.Where(x => x.AnswerSubmitted == true).ToList();

                // Removal works by QuestionBankId, so one submitted row removes every row of that
                // question, including its unsubmitted choice rows. For example, with rows (bank 5,
                // submitted), (bank 5, not submitted) and (bank 7, not submitted), only the bank 7
                // row remains.
                if (removableList.Count > 0)
                {
                    for (int i = 0; i < removableList.Count; i++)
                    {
                        // RemoveAll removes all matching rows in one pass. Repeated submitted rows
                        // for the same QuestionBankId find nothing left on later passes.
                        lstOffAssQA.RemoveAll(q => q.QuestionBankId == removableList[i].QuestionBankId);
                    }
                }

                // The surviving rows are mapped in their stored order, including Section and
                // AssessmentScheduleExamId.
                foreach (var assQA in lstOffAssQA)
                {

                    lstAssQA.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,
                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,
                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,
                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,
                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,
                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,
                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,
                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,
                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,
                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription

                    });

                }

                // The list is empty when every question already has a submitted row.
                return lstAssQA;
            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetSubmittedQuestionAnswerDetailbyId");
                // The failure is logged and null is returned rather than an empty list.
                return null;
            }



        }

        public void UpdateQuestionsAnswerbyChildId(AssesmentViewModel assessmentList)
        {
            // Loads the rows linked to the view model's ChildQuestionId for its schedule, market
            // and user. This method has no try block, so store failures reach the caller directly.
            List<QuestionsAndAnswers> getChildByQuestionIdandChoiceId = App.LocalDBManager.GetQuestionAnswerDetailbyChildId(assessmentList.AssessmentScheduleId, assessmentList.MarketId, assessmentList.ChildQuestionId, assessmentList.UserId);
            List<QuestionsAndAnswers> questionsAnswers = new List<QuestionsAndAnswers>();
            foreach (QuestionsAndAnswers questionAnswer in getChildByQuestionIdandChoiceId)
            {
                // Every linked row gets QuestionTypeId 1 and IsShown false before being written
                // back. These are the only fields changed.
                questionAnswer.QuestionTypeId = 1;
                questionAnswer.IsShown = false;
                questionsAnswers.Add(questionAnswer);
            }
            // The changed rows are written in one batch through the same call that
            // UpdateQuestionsAnswers uses. An empty lookup passes an empty list.
            App.LocalDBManager.SubmitQuestionAndAnswer(questionsAnswers);

        }

        /// <summary>
        /// Maps the rows the store finds for the schedule, question, choice and user into view
        /// models. Returns null on failure.
        /// </summary>
        public List<AssesmentViewModel> GetQuestionAnswerDetailByChoiceId(int AssessmentScheduleId, int? QuentionId, int choiceId, int userID)
        {
            try
            {
                List<AssesmentViewModel> lstAssQA = new List<AssesmentViewModel>();

                // QuentionId is nullable and is forwarded as given, so the store query decides how
                // a null id is matched.
                foreach (var assQA in App.LocalDBManager.GetQuestionAnswerDetailByChoiceId(AssessmentScheduleId, QuentionId, choiceId, userID))
                {
                    lstAssQA.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,
                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,
                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,
                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,
                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,
                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,
                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,
                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,
                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,
                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });
                }

                return lstAssQA;
            }
            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetQuestionAnswerDetailByChoiceId");
                // The failure is logged and null is returned, so callers must check for null.
                return null;
            }
        }


        /// <summary>
        /// Maps the rows matched by the schedule, bank and choice ids together with the question
        /// and choice texts. Every id argument is nullable and is forwarded unchanged.
        /// </summary>
        public List<AssesmentViewModel> GetQuestionAnswerDetailByQuestionText(int? AssessmentScheduleID, int? QuestionBankId, int? ChoiceId, string questionText, string choiceText, int userID)
        {
            try
            {
                List<AssesmentViewModel> lstAssQA = new List<AssesmentViewModel>();

                // Matching on text as well as ids is left entirely to the store query. This method
                // only converts the rows it returns.
                foreach (var assQA in App.LocalDBManager.GetQuestionAnswerDetailByQuestionText(AssessmentScheduleID, QuestionBankId, ChoiceId, questionText, choiceText, userID))
                {
                    lstAssQA.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,
                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,
                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,
                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,
                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,
                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,
                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,
                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,
                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,
                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });

                }

                return lstAssQA;
            }

            catch (Exception ex)
            {
                // Failures here are logged under the same tag as
                // GetQuestionAnswerDetailByChoiceId, so log entries from both methods share one
                // name.
                globalAlert.SaveErrorLog(ex.Message, "GetQuestionAnswerDetailByChoiceId");
                return null;
            }


        }
        /// <summary>
        /// Maps every stored row for one question of a schedule and user. Returns null on failure.
        /// </summary>
        public List<AssesmentViewModel> GetQuestionAnswerDetailByQuestionId(int AssessmentScheduleID, int? questionId, int userID)
        {
            try
            {
                List<AssesmentViewModel> lstAssQA = new List<AssesmentViewModel>();

                // questionId is nullable and is passed to the store unchanged.
                foreach (var assQA in App.LocalDBManager.GetQuestionAnswerDetailByQuestionId(AssessmentScheduleID, questionId, userID))
                {
                    lstAssQA.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,
                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,
                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,
                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,
                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,
                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,
                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,
                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,
                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,
                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });

                }

                return lstAssQA;
            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetQuestionAnswerDetailByQuestionId");
                // The failure is logged and null is returned.
                return null;
            }
        }

        /// <summary>
        /// Rebuilds a full QuestionsAndAnswers row from each view model and submits them all in one
        /// store call. The language, IsShown and questionOrder arguments are applied to every row
        /// in the batch.
        /// </summary>
        public void UpdateQuestionsAnswers(List<AssesmentViewModel> questionAnswersList, int language, bool IsShown, int questionOrder)
        {
            try
            {

                // The whole list is converted before anything is written, so a mapping error
                // stores nothing from this batch.
                List<QuestionsAndAnswers> quesAndAnsObjList = new List<QuestionsAndAnswers>();
                foreach (AssesmentViewModel assQA in questionAnswersList)
                {
                    var quesAndAnsObj = new QuestionsAndAnswers();
                    // ID carries the local row identity that the Get methods read, so each
                    // submitted object refers to the row it came from.
                    quesAndAnsObj.ID = assQA.ID;
                    quesAndAnsObj.AssessmentCode = assQA.AssessmentCode;
                    quesAndAnsObj.AssessmentTitle = assQA.AssessmentTitle;
                    quesAndAnsObj.Role = assQA.Role;
                    quesAndAnsObj.Level = assQA.Level;
                    quesAndAnsObj.Section = assQA.Section;
                    quesAndAnsObj.FromDate = assQA.FromDate;
                    quesAndAnsObj.ToDate = assQA.ToDate;
                    quesAndAnsObj.Duration = assQA.Duration;
                    quesAndAnsObj.AssessmentQuestionId = assQA.AssessmentQuestionId;
                    quesAndAnsObj.AssessmentScheduleId = assQA.AssessmentScheduleId;
                    quesAndAnsObj.AssessmentScheduleExamId = assQA.AssessmentScheduleExamId;
                    quesAndAnsObj.QuestionBankId = assQA.QuestionBankId;
                    quesAndAnsObj.Score = assQA.Score;
                    quesAndAnsObj.IsCorrectAnswer = assQA.IsCorrectAnswer;
                    quesAndAnsObj.QuestionareTypeId = assQA.QuestionareTypeId;
                    quesAndAnsObj.SequenceNo = assQA.SequenceNo;
                    quesAndAnsObj.QuestionText = assQA.QuestionText;
                    quesAndAnsObj.DefaultScore = assQA.DefaultScore;
                    quesAndAnsObj.QuestionTypeId = assQA.QuestionTypeId;
                    quesAndAnsObj.IsSuffleChoice = assQA.IsSuffleChoice;
                    quesAndAnsObj.ChoiceTypeId = assQA.ChoiceTypeId;
                    quesAndAnsObj.IsAllMandatory = assQA.IsAllMandatory;
                    quesAndAnsObj.IsRegionalLanguage = assQA.IsRegionalLanguage;
                    quesAndAnsObj.RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText;
                    quesAndAnsObj.ChoiceId = assQA.ChoiceId;
                    quesAndAnsObj.ChoiceText = assQA.ChoiceText;
                    quesAndAnsObj.answerScore = assQA.answerScore;
                    quesAndAnsObj.ChildQuestionId = assQA.ChildQuestionId;
                    quesAndAnsObj.CorrectAnswer = assQA.CorrectAnswer;
                    quesAndAnsObj.ChoosedAnswer = assQA.ChoosedAnswer;
                    quesAndAnsObj.IsAgree = assQA.IsAgree;
                    quesAndAnsObj.UserType = assQA.UserType;
                    quesAndAnsObj.TotalQuestions = assQA.TotalQuestions;
                    quesAndAnsObj.TotalMarks = assQA.TotalMarks;
                    quesAndAnsObj.TotalTime = assQA.TotalTime;
                    quesAndAnsObj.StartDate = assQA.StartDate;
                    quesAndAnsObj.EndDate = assQA.EndDate;
                    quesAndAnsObj.IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer;
                    quesAndAnsObj.FName = assQA.FName;
                    quesAndAnsObj.LName = assQA.LName;
                    quesAndAnsObj.Name = assQA.Name;
                    quesAndAnsObj.UserId = assQA.UserId;
                    quesAndAnsObj.TimeTaken = assQA.TimeTaken;
                    quesAndAnsObj.TimeRemaining = assQA.TimeRemaining;
                    quesAndAnsObj.Attendedquestions = assQA.Attendedquestions;
                    quesAndAnsObj.ScheduleStartDate = assQA.ScheduleStartDate;
                    quesAndAnsObj.ScheduleEndDate = assQA.ScheduleEndDate;
                    quesAndAnsObj.StatusDescription = assQA.StatusDescription;
                    quesAndAnsObj.StatusId = assQA.StatusId;
                    quesAndAnsObj.RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText;
                    quesAndAnsObj.IsRemainingTime = assQA.IsRemainingTime;
                    quesAndAnsObj.AssessmentSerialNo = assQA.AssessmentSerialNo;
                    quesAndAnsObj.MarketId = assQA.MarketId;
                    quesAndAnsObj.IsPlayVisible = assQA.IsPlayVisible;
                    // Every row written here is flagged as submitted, whatever the view model
                    // held. GetSubmittedQuestionAnswerDetailbyId then drops the whole question by
                    // its QuestionBankId.
                    quesAndAnsObj.AnswerSubmitted = true;
                    // The language argument is stored as ChosenLanguage. The completed-question
                    // readers copy it back out.
                    quesAndAnsObj.ChosenLanguage = language;
                    quesAndAnsObj.MobileQuestionType = assQA.MobileQuestionType;
                    // IsShown comes from the argument, not from the view model's IsHide, so one
                    // call sets the same visibility on all rows.
                    quesAndAnsObj.IsShown = IsShown;
                    // All rows in the batch share the questionOrder argument, which replaces the 0
                    // written by SaveQuestionsAndAnswers.
                    quesAndAnsObj.QuestionOrder = questionOrder;
                    quesAndAnsObj.FreeTextDescription = assQA.FreeTextDescription;
                    quesAndAnsObjList.Add(quesAndAnsObj);
                }


                // An empty questionAnswersList still calls the store, with an empty list.
                App.LocalDBManager.SubmitQuestionAndAnswer(quesAndAnsObjList);
            }

            catch (Exception ex)
            {
                // The failure is logged and rethrown, so the caller still sees it.
                globalAlert.SaveErrorLog(ex.Message, "UpdateQuestionsAnswers");
                throw;
            }

        }


        /// <summary>
        /// Description :  To Get Completed Assessment Questions
        /// </summary>
        /// <returns>List of Assessments</returns>
        public List<AssesmentViewModel> GetCompletedAssessmentQuestions()
        {

            // Maps every row the store reports as completed, across all schedules and users,
            // including ChosenLanguage.
            try

            {
                List<AssesmentViewModel> lstAssQa = new List<AssesmentViewModel>();

                // The store decides which rows count as completed. This method only converts them.
                foreach (var assQA in App.LocalDBManager.GetCompletedAssessmentQuestions().ToList())
                {

                    lstAssQa.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,

                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,

                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,

                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,


                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,

                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,

                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,


                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,



                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,

                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        ChosenLanguage = assQA.ChosenLanguage,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });
                }

                // The list is empty when nothing is completed.
                return lstAssQa;

            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetCompletedAssessmentQuestions");
                // The failure is logged and null is returned.
                return null;
            }


        }

        public List<AssesmentViewModel> GetCompletedAssessmentQuestionsByAssessment(int AssessmentID, int UserID)
        {

            // Returns the completed rows for one schedule and user.
            try

            {
                List<AssesmentViewModel> lstAssQa = new List<AssesmentViewModel>();

                // Every completed row is loaded, then filtered in memory by AssessmentScheduleId
                // and UserId. The cost therefore grows with all completed rows, not just this
                // schedule's.
                foreach (var assQA in App.LocalDBManager.GetCompletedAssessmentQuestions().ToList().Where(x => x.AssessmentScheduleId == AssessmentID && x.UserId == UserID).ToList())
                {

                    lstAssQa.Add(new AssesmentViewModel()
                    {
                        ID = assQA.ID,

                        AssessmentCode = assQA.AssessmentCode,
                        AssessmentTitle = assQA.AssessmentTitle,
                        Role = assQA.Role,
                        Level = assQA.Level,
                        Section = assQA.Section,

                        FromDate = assQA.FromDate,
                        ToDate = assQA.ToDate,
                        Duration = assQA.Duration,
                        AssessmentQuestionId = assQA.AssessmentQuestionId,
                        AssessmentScheduleId = assQA.AssessmentScheduleId,
                        AssessmentScheduleExamId = assQA.AssessmentScheduleExamId,
                        QuestionBankId = assQA.QuestionBankId,
                        Score = assQA.Score,

                        IsCorrectAnswer = assQA.IsCorrectAnswer,
                        QuestionareTypeId = assQA.QuestionareTypeId,
                        SequenceNo = assQA.SequenceNo,
                        QuestionText = assQA.QuestionText,
                        DefaultScore = assQA.DefaultScore,
                        QuestionTypeId = assQA.QuestionTypeId,


                        IsSuffleChoice = assQA.IsSuffleChoice,
                        ChoiceTypeId = assQA.ChoiceTypeId,
                        IsAllMandatory = assQA.IsAllMandatory,
                        IsRegionalLanguage = assQA.IsRegionalLanguage,
                        RegionalLanguageQuestionText = assQA.RegionalLanguageQuestionText,

                        //values fzgprl ro be set while saving the answer
                        ChoiceId = assQA.ChoiceId,
                        ChoiceText = assQA.ChoiceText,
                        answerScore = assQA.answerScore,

                        ChildQuestionId = assQA.ChildQuestionId,
                        CorrectAnswer = assQA.CorrectAnswer,
                        ChoosedAnswer = assQA.ChoosedAnswer,
                        IsAgree = assQA.IsAgree,
                        UserType = assQA.UserType,
                        TotalQuestions = assQA.TotalQuestions,
                        TotalMarks = assQA.TotalMarks,
                        TotalTime = assQA.TotalTime,
                        StartDate = assQA.StartDate,
                        EndDate = assQA.EndDate,
                        IsAllowMultipleAnswer = assQA.IsAllowMultipleAnswer,


                        FName = assQA.FName,
                        LName = assQA.LName,
                        Name = assQA.Name,
                        UserId = assQA.UserId,
                        TimeTaken = assQA.TimeTaken,
                        TimeRemaining = assQA.TimeRemaining,
                        Attendedquestions = assQA.Attendedquestions,
                        ScheduleStartDate = assQA.ScheduleStartDate,
                        ScheduleEndDate = assQA.ScheduleEndDate,
                        StatusDescription = assQA.StatusDescription,
                        StatusId = assQA.StatusId,
                        RegionalLanguageChoiceText = assQA.RegionalLanguageChoiceText,
                        IsRemainingTime = assQA.IsRemainingTime,



                        AssessmentSerialNo = assQA.AssessmentSerialNo,
                        MarketId = assQA.MarketId,

                        IsPlayVisible = assQA.IsPlayVisible,
                        AnswerSubmitted = assQA.AnswerSubmitted,
                        ChosenLanguage = assQA.ChosenLanguage,
                        MobileQuestionType = assQA.MobileQuestionType,
                        IsHide = assQA.IsShown,
                        QuestionOrder = assQA.QuestionOrder,
                        FreeTextDescription = assQA.FreeTextDescription
                    });
                }

                return lstAssQa;

            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetCompletedAssessmentQuestionsByAssessment");
                // The failure is logged and null is returned, so callers cannot tell an error from
                // the empty list an unmatched schedule gives.
                return null;
            }


        }

        /// <summary>
        /// Forwards a delete of the rows for one choice, schedule and user to the store.
        /// </summary>
        public void DeleteSynchedQuestionsAndAnswer(int choiceId, int assessmentScheduleId, int userId)
        {
            try
            {
                App.LocalDBManager.DeleteSynchedQuestionsAndAnswer(choiceId, assessmentScheduleId, userId);
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the caller continues as if the delete
                // had succeeded.
                globalAlert.SaveErrorLog(ex.Message, "DeleteSynchedQuestionsAndAnswer");
            }
        }

        /// <summary>
        /// Forwards a delete of one schedule for the given market and user to the store.
        /// </summary>
        public void DeleteSynchedAssessment(int MarketID, int assessmentScheduleId, int userId)
        {
            try
            {
                App.LocalDBManager.DeleteSynchedAssessment(MarketID, assessmentScheduleId, userId);
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown, so the rows can remain while the caller
                // proceeds.
                globalAlert.SaveErrorLog(ex.Message, "DeleteSynchedAssessment");
            }

        }

        /// <summary>
        /// Replaces the stored language list with userLanguages, copying each field into a
        /// UserLanguage row.
        /// </summary>
        public void AddLanguage(List<Language> userLanguages)

        {
            try

            {

                // All languages are cleared before any are added. A failure after this point
                // leaves the table empty or partly filled, and the error is not returned to the
                // caller.
                App.LocalDBManager.DeleteAllLanguageDetails();
                foreach (Language language in userLanguages)
                {
                    // One row per language is added individually, in list order.
                    UserLanguage userLan = new UserLanguage();

                    userLan.DisplayName = language.DisplayName;
                    userLan.IsActive = language.IsActive;
                    userLan.LangTransDate = language.LangTransDate;
                    userLan.LanguageCode = language.LanguageCode;
                    userLan.LanguageId = language.LanguageId;
                    userLan.LanguageName = language.LanguageName;
                    userLan.LastGeneratedFiledon = language.LastGeneratedFiledon;


                    // Each add is a separate store call with no batching.
                    App.LocalDBManager.AddLanguageDetails(userLan);

                }

            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so callers cannot detect a partial save.
                globalAlert.SaveErrorLog(ex.Message, "AddLanguage");
            }
        }

        /// <summary>
        /// Converts the stored UserLanguage rows back to Language objects with the same seven
        /// fields AddLanguage wrote.
        /// </summary>
        public List<Language> GetLanguage()

        {
            try
            {
                // The list is empty when no languages are stored.
                List<Language> lstLanguage = new List<Language>();

                //Getting UserLanguage

                foreach (UserLanguage userLanguage in App.LocalDBManager.GetLanguageDetails().ToList())
                {
                    Language language = new Language();

                    language.DisplayName = userLanguage.DisplayName;
                    language.IsActive = userLanguage.IsActive;
                    language.LangTransDate = userLanguage.LangTransDate;
                    language.LanguageCode = userLanguage.LanguageCode;
                    language.LanguageId = userLanguage.LanguageId;
                    language.LanguageName = userLanguage.LanguageName;
                    language.LastGeneratedFiledon = userLanguage.LastGeneratedFiledon;

                    lstLanguage.Add(language);


                }

                return lstLanguage;

            }
            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetLanguages");
                // The failure is logged under the tag "GetLanguages" and null is returned.
                return null;
            }
        }
        /// <summary>
        /// Replaces all stored language tags with LanguageTags.
        /// </summary>
        public void SaveLanguageTags(List<LanguageTagMobileGet_Result> LanguageTags)
        {

            try
            {
                //remove and add to Sqlite Table
                App.LocalDBManager.DeleteAllLanguageTags();
                // Each tag is added on its own, so a failure midway leaves only the tags before it
                // stored, and the error is swallowed.
                foreach (var languageTag in LanguageTags)
                {
                    var localLanguageTag = new GALTETRO.LanguageTag();

                    localLanguageTag.DefaultTagText = languageTag.DefaultTagText;
                    localLanguageTag.KeyWord = languageTag.KeyWord;
                    localLanguageTag.LanguageId = languageTag.LanguageId;
                    // The result's TranslationLanguage field is stored in the TranslationTagText
                    // column. GetLanguageTags reverses this mapping.
                    localLanguageTag.TranslationTagText = languageTag.TranslationLanguage;
                    App.LocalDBManager.AddLanguageTags(localLanguageTag);


                }
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown.
                globalAlert.SaveErrorLog(ex.Message, "SaveLanuageTags");

            }
        }

        /// <summary>
        /// Returns every stored tag converted back to LanguageTagMobileGet_Result, or null on
        /// failure.
        /// </summary>
        public List<LanguageTagMobileGet_Result> GetLanguageTags()
        {
            try

            {
                List<LanguageTagMobileGet_Result> lstLanguage = new List<LanguageTagMobileGet_Result>();

                // TranslationTagText is copied back into TranslationLanguage, mirroring
                // SaveLanguageTags.
                foreach (LanguageTag languageTag in App.LocalDBManager.GetLanguageTagList().ToList())
                {
                    lstLanguage.Add(new LanguageTagMobileGet_Result()
                    {
                        DefaultTagText = languageTag.DefaultTagText,
                        KeyWord = languageTag.KeyWord,
                        LanguageId = languageTag.LanguageId,
                        TranslationLanguage = languageTag.TranslationTagText
                    });
                }

                return lstLanguage;
            }
            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetLanguageTags");
                // The failure is logged and null is returned.
                return null;
            }
        }

        /// <summary>
        /// Returns the display text for a keyword in one language. The result is null when no tag
        /// exists or the lookup fails.
        /// </summary>
        public string GetLanguageTagsByKeyword(string Keyword, int LanguageId = 0)

        {
            try

            {

                // A LanguageId of 0, which is also the default, means "use the saved preference".
                // The id is then read as an int through the platform IUserPreferences service
                // under the CHOOSENLANGUAGE key. Any other value is used as given.
                if (LanguageId == 0)
                    LanguageId = Xamarin.Forms.DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.CHOOSENLANGUAGE);


                // The store returns a single tag for this keyword and language, or null if none is
                // found.
                LanguageTag languageTag = App.LocalDBManager.GetLanguageTags(Keyword, LanguageId);
                if (languageTag != null)
                {
                    // The translation is used when present. A null or empty TranslationTagText
                    // falls back to DefaultTagText. For example, a tag with translation "" and a
                    // non-empty default yields the default text.
                    return string.IsNullOrEmpty(languageTag.TranslationTagText) ? languageTag.DefaultTagText : languageTag.TranslationTagText;
                }
                else
                    return null;
            }

            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "GetLanguageTagsByKeyword");
                // The failure is logged and null is returned, the same result as a missing
                // keyword.
                return null;
            }
        }

    }
}
