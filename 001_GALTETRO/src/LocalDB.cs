/*
 * Keeps the app's offline data (users, markets, assessment schedules and answers, language tags,
 * learning curriculum and downloaded result views) in one SQLite connection, which the constructor
 * obtains through the platform's ISQLite service. Every other method reads the shared
 * sqlConnection field, and none checks it for null, so construction must succeed first. Most
 * methods are thin sqlite-net insert, query, update and delete wrappers. Most Add methods for
 * curriculum and offline results insert only rows whose key is not stored yet, and the matching
 * Get methods copy rows back into transport models. The sync and cleanup methods remove stored
 * rows that are absent from a caller's list, along with their downloaded files.
 */
using GALTETRO.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALTETRO
{
    public class LocalDB
    {
        /// <summary>
        /// Shared by every method below. It stays null if the platform service or GetConnection
        /// throws in the constructor, and any later call then fails with a NullReferenceException.
        /// </summary>
        SQLite.SQLiteConnection sqlConnection;
        /// <summary>
        /// Records caught exception messages, each tagged with the name of the method that failed.
        /// Several catch blocks further down do not call it and drop the exception without a trace.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        public LocalDB()
        {
            // The connection is opened before any table is created. If a step throws, the
            // remaining CreateTable calls are skipped and the message is logged under "LocalDB"
            // instead of being rethrown, so the object is still constructed, possibly with tables
            // missing.
            try
            {
                // The ISQLite implementation is resolved per platform through the Xamarin.Forms
                // DependencyService, so the database file location is decided outside this class.
                sqlConnection = DependencyService.Get<ISQLite>().GetConnection();
                // sqlite-net's CreateTable creates the table when it is missing and keeps an
                // existing table and its rows. Building a new LocalDB therefore does not clear
                // stored data, and each instance runs all fifteen calls again.
                sqlConnection.CreateTable<User>();
                sqlConnection.CreateTable<AssessmentSchedule>();
                sqlConnection.CreateTable<AssessmentAttachment>();
                sqlConnection.CreateTable<Market>();
                sqlConnection.CreateTable<QuestionsAndAnswers>();
                sqlConnection.CreateTable<LanguageTag>();
                sqlConnection.CreateTable<UserLanguage>();
                sqlConnection.CreateTable<Documents>();
                sqlConnection.CreateTable<SubDocuments>();
                sqlConnection.CreateTable<CuriculumAttachment>();
                // The five view-model tables from here down hold downloaded result data. They are
                // the tables that ClearOfflineTables empties as a group.
                sqlConnection.CreateTable<AssesmentDetailsViewModel>();
                sqlConnection.CreateTable<TeamMembersViewModel>();
                sqlConnection.CreateTable<LevelFeedbackViewModel>();
                sqlConnection.CreateTable<SectionFeedbackViewModel>();
                sqlConnection.CreateTable<EvaluationViewModel>();
            }
            catch (Exception e)
            {
                // Only the message text is logged, and the stack trace is lost, so the failing
                // CreateTable or connection step cannot be told apart from the log.
                globalAlert.SaveErrorLog(e.Message, "LocalDB");
            }
        }

        #region User Managment

        /// <summary>
        /// Plain insert with no duplicate check, so adding the same user twice stores two rows
        /// unless a key constraint on User rejects the second, in which case Insert throws.
        /// </summary>
        public void AddUserDetails(User userDetails)
        {
            sqlConnection.Insert(userDetails);
        }

        /// <summary>
        /// Loads the whole User table into a list. An empty table gives an empty list, not null.
        /// </summary>
        public IEnumerable<User> GetUserDetails()
        {
            return (from t in sqlConnection.Table<User>() select t).ToList();
        }
        /// <summary>
        /// Removes every user row only; schedules, markets and answers stay stored.
        /// </summary>
        public void DeleteAllUserDetails()
        {
            sqlConnection.DeleteAll<User>();
        }
        #endregion
        #region Schedule Managment

        /// <summary>
        /// Returns the int result of sqlite-net's Insert, which is the count of rows added, not the
        /// new row's key.
        /// </summary>
        public int AddAssessmentScheduleDetails(AssessmentSchedule AssessmentScheduleDetails)
        {
            return sqlConnection.Insert(AssessmentScheduleDetails);
        }

        /// <summary>
        /// Filters on MarketId and ExamType only, with no user condition. Rows for every user in
        /// that market and exam type come back, and a pair with no match gives an empty list.
        /// </summary>
        public List<AssessmentSchedule> GetAssessmentScheduleDetailsbyUserId(int MarketId, string type)
        {
            return sqlConnection.Table<AssessmentSchedule>().Where(t => t.MarketId == MarketId && t.ExamType == type).ToList();
        }

        /// <summary>
        /// The first parameter is compared with AssessmentScheduleId. Returns the first row
        /// matching schedule, market and user, or null when none matches, so the result must be
        /// checked before use.
        /// </summary>
        public AssessmentSchedule GetAssessmentScheduleDetailbyId(int AssessmentSectionId, int MarketId, int userId)
        {
            return sqlConnection.Table<AssessmentSchedule>().FirstOrDefault(t => t.AssessmentScheduleId == AssessmentSectionId && t.MarketId == MarketId && t.UserId==userId);
        }

        /// <summary>
        /// Uses the same schedule and market match as above but without the user condition, so one
        /// entry per stored user can come back.
        /// </summary>
        public List<AssessmentSchedule> GetAssessmentScheduleDetail(int AssessmentScheduleId, int MarketId)
        {
            return sqlConnection.Table<AssessmentSchedule>().Where(t => t.AssessmentScheduleId == AssessmentScheduleId && t.MarketId == MarketId).ToList();
        }
        /// <summary>
        /// For "EXAM" the check ignores userId and examType and is true when any row has this
        /// schedule and market. For any other type, all four values must match. The comparison is
        /// case-sensitive, so "exam" takes the second branch, and a null examType throws a
        /// NullReferenceException at Equals.
        /// </summary>
        public bool ValidateAssessmentScheduleDetailbyId(int assessmentScheduleId, int marketId, int userId, string examType)
        {
            if (examType.Equals("EXAM"))
                return sqlConnection.Table<AssessmentSchedule>().Any(t => t.AssessmentScheduleId == assessmentScheduleId && t.MarketId == marketId);
            else
                return sqlConnection.Table<AssessmentSchedule>().Any(t => t.AssessmentScheduleId == assessmentScheduleId && t.MarketId == marketId && t.UserId==userId && t.ExamType==examType);
            
        }

        /// <summary>
        /// Deletes every row with this schedule id across all markets and users, in one statement
        /// built from the predicate.
        /// </summary>
        public void DeleteAssessmentScheduleDetails(int AssessmentScheduleId)
        {
            sqlConnection.Table<AssessmentSchedule>().Delete(t => t.AssessmentScheduleId == AssessmentScheduleId);
        }
        /// <summary>
        /// Empties the schedule table. Answers stored in QuestionsAndAnswers are left in place, so
        /// GetCompletedAssessmentQuestions will then find no schedules to pair them with.
        /// </summary>
        public void DeleteAllAssessmentScheduleDetails()
        {
            sqlConnection.DeleteAll<AssessmentSchedule>();
        }

        /// <summary>
        /// Update matches on the object's primary key, so the object has to come from an earlier
        /// query or insert. If no row has that key, nothing changes and no error is raised.
        /// </summary>
        public void UpdateAssessmentQuestions(AssessmentSchedule assessment)
        {
            sqlConnection.Update(assessment);
        }
        /// <summary>
        /// Loads all rows for the schedule and market, for every user, and sets AnswerSubmitted on
        /// each in memory before writing them back.
        /// </summary>
        public void UpdateAllAssessmentAnswered(int AssessmentScheduleId, int MarketId)
        {
            var Assessment = sqlConnection.Table<AssessmentSchedule>().Where(t => t.AssessmentScheduleId == AssessmentScheduleId && t.MarketId == MarketId).ToList();
            Assessment.ForEach(x => { x.AnswerSubmitted = true; });
            // The second argument runs UpdateAll inside one transaction, so either every loaded
            // row gets the flag or none does. With no matching rows, the update is empty.
            sqlConnection.UpdateAll(Assessment, true);
        }

        #endregion
        #region AssesmentAttachment Managment

        /// <summary>
        /// Plain insert; no lookup is made for an existing attachment with the same id.
        /// </summary>
        public void AddAssessmentAttachmentDetails(AssessmentAttachment AssessmentAttachmentDetails)
        {
            sqlConnection.Insert(AssessmentAttachmentDetails);
        }

        /// <summary>
        /// Whole table as a list; an empty table gives an empty list.
        /// </summary>
        public IEnumerable<AssessmentAttachment> GetAssessmentAttachmentDetails()
        {
            return (from t in sqlConnection.Table<AssessmentAttachment>()
                    select t).ToList();
        }

        /// <summary>
        /// Returns the first attachment with this id, or null.
        /// </summary>
        public AssessmentAttachment GetAssessmentAttachmentDetail(int AssessmentAttachmentId)
        {
            return sqlConnection.Table<AssessmentAttachment>().FirstOrDefault(t => t.AssessmentAttachmentId == AssessmentAttachmentId);
        }


        /// <summary>
        /// Delete&lt;T&gt; takes a primary-key value, so this removes the AssessmentAttachment row
        /// whose primary key equals the number passed, whatever the parameter is called. A value
        /// with no row deletes nothing.
        /// </summary>
        public void DeleteAssessmentAttachmentDetails(int AssessmentScheduleId)
        {
            sqlConnection.Delete<AssessmentAttachment>(AssessmentScheduleId);
        }
        /// <summary>
        /// Empties the attachment table in one statement.
        /// </summary>
        public void DeleteAllAssessmentAttachmentDetails()
        {
            sqlConnection.DeleteAll<AssessmentAttachment>();
        }
        #endregion

        #region Market Management

        /// <summary>
        /// Plain insert with no duplicate check.
        /// </summary>
        public void AddMarketDetails(Market MarketDetails)
        {
            sqlConnection.Insert(MarketDetails);
        }

        /// <summary>
        /// Returns the markets stored for one user. An unknown user gives an empty list.
        /// </summary>
        public List<Market> GetMarketDetails(int UserId)
        {
            return sqlConnection.Table<Market>().Where(t=>t.UserId==UserId).ToList();
        }
        /// <summary>
        /// Returns the first market with this MarketId, or null.
        /// </summary>
        public Market MarketDetail(int MarketId)
        {
            return sqlConnection.Table<Market>().FirstOrDefault(t => t.MarketId == MarketId);
        }
        /// <summary>
        /// Deletes by primary-key value, in the same way as the attachment delete above.
        /// </summary>
        public void DeleteMarketDetails(int MarketId)
        {
            sqlConnection.Delete<Market>(MarketId);
        }
        public void DeleteAllMarketDetails()
        {
            sqlConnection.DeleteAll<Market>();
        }

        #endregion

        #region QuestionAnswer Management

        /// <summary>
        /// Plain insert. The schedule, market and user ids on the object are what the lookups below
        /// match on.
        /// </summary>
        public void AddQuestionAnswerDetails(QuestionsAndAnswers QuestionAnswerDetails)
        {
            sqlConnection.Insert(QuestionAnswerDetails);
        }

        /// <summary>
        /// Returns every stored answer row for all schedules and users.
        /// </summary>
        public List<QuestionsAndAnswers> GetQuestionAnswerDetails()
        {
            return (from t in sqlConnection.Table<QuestionsAndAnswers>()
                    select t).ToList();
        }

        /// <summary>
        /// Returns all answer rows for one schedule, market and user. That triple identifies one
        /// user's attempt in the answer table.
        /// </summary>
        public List<QuestionsAndAnswers> GetQuestionAnswerDetailbyId(int AssessmentScheduleId, int MarketId, int UserID)
        {
            return sqlConnection.Table<QuestionsAndAnswers>().Where(t => t.AssessmentScheduleId == AssessmentScheduleId && t.MarketId == MarketId && t.UserId == UserID).ToList();
        }

        /// <summary>
        /// Removes answers for the schedule across all markets and users.
        /// </summary>
        public void DeleteQuestionAnswerDetails(int AssessmentScheduleId)
        {
            sqlConnection.Table<QuestionsAndAnswers>().Delete(t => t.AssessmentScheduleId == AssessmentScheduleId);
        }
        public void DeleteAllQuestionAnswerDetails()
        {
            sqlConnection.DeleteAll<QuestionsAndAnswers>();
        }

        /// <summary>
        /// True when at least one answer row exists for the schedule, market and user. A false
        /// result means nothing is stored yet for that attempt.
        /// </summary>
        public bool ValidateQuestionAnswerDetailbyId(int AssessmentScheduleId, int MarketId, int userId)
        {
            return sqlConnection.Table<QuestionsAndAnswers>().Any(t => t.AssessmentScheduleId == AssessmentScheduleId && t.MarketId == MarketId && t.UserId == userId);
        }

        /// <summary>
        /// Updates each item by primary key, one at a time and outside a transaction. If one update
        /// throws, earlier items stay updated and later ones are not written. An empty list does
        /// nothing.
        /// </summary>
        public void SubmitQuestionAndAnswer(List<QuestionsAndAnswers> submittedQuestionAnswer)
        {
            foreach (var item in submittedQuestionAnswer)
            {
                sqlConnection.Update(item);
            }
        }
        /// <summary>
        /// QuentionId is nullable and is compared with QuestionBankId. No market condition is used,
        /// only schedule, question, choice and user.
        /// </summary>
        public List<QuestionsAndAnswers> GetQuestionAnswerDetailByChoiceId(int AssessmentScheduleId, int? QuentionId, int ChoiceId, int userID)
        {
            return sqlConnection.Table<QuestionsAndAnswers>().Where(t => t.AssessmentScheduleId == AssessmentScheduleId && t.QuestionBankId == QuentionId && t.ChoiceId == ChoiceId && t.UserId == userID).ToList();
        }
        /// <summary>
        /// Matches on six columns at once, including both text columns. A row is found only if its
        /// stored question and choice text equal the arguments exactly, since SQLite's default
        /// comparison is case-sensitive.
        /// </summary>
        public List<QuestionsAndAnswers> GetQuestionAnswerDetailByQuestionText(int? AssessmentScheduleID, int? QuestionBankId,int? ChoiceId, string questionText, string choiceText, int userID)
        {
            
            return sqlConnection.Table<QuestionsAndAnswers>().Where(t => t.AssessmentScheduleId == AssessmentScheduleID && t.QuestionText == questionText && t.ChoiceText == choiceText && t.QuestionBankId == QuestionBankId && t.ChoiceId == ChoiceId && t.UserId == userID).ToList();
        }
        /// <summary>
        /// Returns all choice rows of one question in one schedule for one user, across markets.
        /// </summary>
        public List<QuestionsAndAnswers> GetQuestionAnswerDetailByQuestionId(int AssessmentScheduleID, int? questionId, int userid)
        {
            return sqlConnection.Table<QuestionsAndAnswers>().Where(t => t.AssessmentScheduleId == AssessmentScheduleID && t.QuestionBankId == questionId && t.UserId == userid).ToList();
        }
      
        /// <summary>
        /// Returns the answer rows that belong to schedules this method treats as finished. On an
        /// exception, the message is logged and the rows gathered so far are returned: possibly an
        /// empty list, but not null.
        /// </summary>
        public IEnumerable<QuestionsAndAnswers> GetCompletedAssessmentQuestions()
        {
            List<QuestionsAndAnswers> questionsAndAnswer = new List<QuestionsAndAnswers>();
            try
            {
                // Timed schedules: Duration must be non-empty and not exactly "00:00:00", and a
                // null Duration fails IsNullOrEmpty and is left out. These count as finished
                // whatever their progress. The whole table is loaded first and then filtered in
                // memory.
                var withtime = sqlConnection.Table<AssessmentSchedule>().ToList().Select(assessment => assessment).Where(c => c.Duration != "00:00:00" && !string.IsNullOrEmpty(c.Duration)).ToList();
                var withouttime = sqlConnection.Table<AssessmentSchedule>().ToList();
                // The untimed rule is applied to every schedule: all questions attended, or an end
                // date on a calendar day before today. Example: TotalQuestions 10,
                // NoOfAttendedQuestions 7 and an end date of yesterday is kept. The same row
                // ending today is dropped, and a row without an end date needs 10 of 10.
                withouttime = withouttime.Where(c => c.TotalQuestions == c.NoOfAttendedQuestions || (c.ScheduleEndDate.HasValue && c.ScheduleEndDate.Value.Date < DateTime.Now.Date)).ToList();
                // Merges the timed list into the other by row ID, so a schedule that meets both
                // rules is listed only once.
                foreach (var item1 in withtime)
                {
                    if (!withouttime.Any(x => x.ID == item1.ID))
                    {
                        withouttime.Add(item1);
                    }
                }
                foreach (var assessmentViewModel in withouttime)
                {
                    // Answers are matched by schedule id and user only, not by market, and are
                    // appended in schedule order.
                    questionsAndAnswer.AddRange(sqlConnection.Table<QuestionsAndAnswers>().Where(qa => qa.AssessmentScheduleId == assessmentViewModel.AssessmentScheduleId && qa.UserId == assessmentViewModel.UserId).ToList());
                }
            }
            catch (Exception e)
            {
                globalAlert.SaveErrorLog(e.Message, "GetCompletedAssessmentQuestions");
            }
            return questionsAndAnswer;
        }

        /// <summary>
        /// Deletes only the first answer row for this choice, schedule and user. If none exists,
        /// reading ID from the null result throws, and the NullReferenceException is logged rather
        /// than passed on, so the caller sees nothing happen.
        /// </summary>
        public void DeleteSynchedQuestionsAndAnswer(int choiceId, int assessmentScheduleId,int userId)
        {
            try
            {
                var Id = sqlConnection.Table<QuestionsAndAnswers>().FirstOrDefault(x => x.ChoiceId == choiceId && x.AssessmentScheduleId == assessmentScheduleId && x.UserId==userId).ID;
                var deletableSchedules = sqlConnection.Table<QuestionsAndAnswers>().Where(x => x.AssessmentScheduleId == assessmentScheduleId && x.UserId == userId).ToList();
                sqlConnection.Delete<QuestionsAndAnswers>(Id);
            }
            catch (Exception e)
            {
                globalAlert.SaveErrorLog(e.Message, "DeleteSynchedQuestionsAndAnswer");
            }
        }

        /// <summary>
        /// Same pattern for schedules: removes, by its ID, the first row matching market, schedule
        /// and user. A missing row ends in a logged NullReferenceException and nothing is deleted.
        /// </summary>
        public void DeleteSynchedAssessment(int marketId, int assessmentScheduleId ,int userId)
        {
            try
            {
                var Id = sqlConnection.Table<AssessmentSchedule>().FirstOrDefault(x => x.MarketId == marketId && x.AssessmentScheduleId == assessmentScheduleId && x.UserId == userId).ID;
                var deletableSchedules = sqlConnection.Table<AssessmentSchedule>().Where(x => x.AssessmentScheduleId == assessmentScheduleId && x.UserId == userId).ToList();
                sqlConnection.Delete<AssessmentSchedule>(Id);
            }
            catch (Exception e)
            {
                globalAlert.SaveErrorLog(e.Message, "DeleteSynchedAssessment");
            }
        }

        /// <summary>
        /// No try block guards the FirstOrDefault here, so a schedule and user with no stored row
        /// throws a NullReferenceException to the caller. Market is not matched, so the first row
        /// across markets is read.
        /// </summary>
        public int GetTimeTakenByScheduleId(int scheduleId, int userId)
        {
            return sqlConnection.Table<AssessmentSchedule>().FirstOrDefault(x => x.AssessmentScheduleId == scheduleId && x.UserId == userId).TimeTaken;
        }

        //Child Question
        public List<QuestionsAndAnswers> GetQuestionAnswerDetailbyChildId(int AssessmentScheduleId, int MarketId, int? QuestionBankId, int userID)
        {
            // Differs from GetQuestionAnswerDetailbyId only by the extra QuestionBankId condition,
            // which narrows the attempt's rows to one question's choices.
            return sqlConnection.Table<QuestionsAndAnswers>().Where(t => t.AssessmentScheduleId == AssessmentScheduleId && t.MarketId == MarketId && t.QuestionBankId == QuestionBankId && t.UserId == userID).ToList();
        }

        #endregion
        #region Language Management

        /// <summary>
        /// Plain insert with no duplicate check.
        /// </summary>
        public void AddLanguageDetails(UserLanguage LanguageDetails)
        {
            sqlConnection.Insert(LanguageDetails);
        }

        /// <summary>
        /// Returns every stored language row as a list.
        /// </summary>
        public List<UserLanguage> GetLanguageDetails()
        {
            return (from t in sqlConnection.Table<UserLanguage>()
                    select t).ToList();
        }

        /// <summary>
        /// Returns the first language row with this LanguageId, or null.
        /// </summary>
        public UserLanguage LanguageDetail(int LanguageId)
        {
            return sqlConnection.Table<UserLanguage>().FirstOrDefault(t => t.LanguageId == LanguageId);
        }

        /// <summary>
        /// Deletes by primary-key value; a value with no row deletes nothing.
        /// </summary>
        public void DeleteLanguageDetails(int LanguageId)
        {
            sqlConnection.Delete<UserLanguage>(LanguageId);
        }

        /// <summary>
        /// Empties the language table; the tags in LanguageTag are kept.
        /// </summary>
        public void DeleteAllLanguageDetails()
        {
            sqlConnection.DeleteAll<UserLanguage>();
        }
        #endregion
        #region Language Tag Management
        /// <summary>
        /// Tags are inserted without a duplicate check. GetLanguageTags reads only the first row
        /// for a keyword and language, so a later duplicate is not returned there.
        /// </summary>
        public void AddLanguageTags(LanguageTag languageTag)
        {
            sqlConnection.Insert(languageTag);
        }

        public List<LanguageTag> GetLanguageTagList()
        {
            return (from t in sqlConnection.Table<LanguageTag>()
                    select t).ToList();
        }

        /// <summary>
        /// Exact, case-sensitive match on KeyWord plus LanguageId. The result is null when the tag
        /// is missing.
        /// </summary>
        public LanguageTag GetLanguageTags(string keyWord, int LanguageId)
        {
            return sqlConnection.Table<LanguageTag>().Where(t => t.KeyWord == keyWord && t.LanguageId == LanguageId).FirstOrDefault();
        }
        #endregion
        #region DeleteAllLanguageTags
        /// <summary>
        /// Empties the tags for every language at once.
        /// </summary>
        public void DeleteAllLanguageTags()
        {
            sqlConnection.DeleteAll<LanguageTag>();
        }
        #endregion

        #region "Learning Documents"

        /// <summary>
        /// Inserts each document whose DocumentManagementId is not stored yet. An existing row is
        /// left as it is, so changed descriptions or counts in the list are not written.
        /// </summary>
        public void AddLearningCuriculum(List<DocumentManagement> ResultedDocuments)
        {
            try
            {
                foreach (var Document in ResultedDocuments)
                {
                    // One query per item. Inserts are not wrapped in a transaction, so an
                    // exception ends the loop with the earlier inserts kept, and the message is
                    // logged below. A null list also throws inside the try.
                    var Doc = sqlConnection.Table<Documents>().FirstOrDefault(t => t.DocumentManagementId == Document.DocumentManagementId);
                    if (Doc == null)
                    {

                    Doc = new Documents()
                    {
                        DocumentManagementId = Document.DocumentManagementId,
                        DocumentManagementCode = Document.DocumentManagementCode,
                        DocumentManagementCount = Document.DocumentManagementCount,
                        DocumentManagementDescription = Document.DocumentManagementDescription,
                        MarketId = Document.MarketId,
                        MarketName = Document.MarketName,
                        IsActive = Document.IsActive
                    };
                    sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {                
                globalAlert.SaveErrorLog(ex.Message, "AddLearningCuriculum");
            }
        }
        /// <summary>
        /// Rebuilds DocumentManagement objects from every stored Documents row, for all markets. An
        /// empty table gives an empty list.
        /// </summary>
        public List<DocumentManagement> GetDocumentDetails()
        {
            List<DocumentManagement> Documents = new List<DocumentManagement>();
            var Doc = (from t in sqlConnection.Table<Documents>() select t).ToList();
            foreach (var d in Doc)
            {
                DocumentManagement item = new DocumentManagement()
                {
                    DocumentManagementId = d.DocumentManagementId,
                    DocumentManagementCode = d.DocumentManagementCode,
                    DocumentManagementCount = d.DocumentManagementCount,
                    DocumentManagementDescription = d.DocumentManagementDescription,
                    IsActive = d.IsActive,
                    MarketId = d.MarketId,
                    MarketName = d.MarketName
                };
                Documents.Add(item);
            }

            return Documents;
        }

        /// <summary>
        /// Single-item form of the insert-if-absent pattern, keyed on LearningCurriculumId.
        /// ParentId links the row to Documents.DocumentManagementId, which SyncLearningCurriculum
        /// uses to find children. Exceptions are caught and not logged.
        /// </summary>
        public void AddSubLearningCuriculum(SubDocumentManagement ResultedDocuments)
        {
            try
            {                
                    var Doc = sqlConnection.Table<SubDocuments>().FirstOrDefault(t => t.LearningCurriculumId == ResultedDocuments.LearningCurriculumId);
                    if (Doc == null)
                    {

                        Doc = new SubDocuments()
                        {
                            LearningCurriculumId = ResultedDocuments.LearningCurriculumId,
                            Name = ResultedDocuments.Name,
                            ParentId = ResultedDocuments.ParentId
                        };
                        sqlConnection.Insert(Doc);
                    }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Copies every SubDocuments row back into SubDocumentManagement, keeping ParentId so
        /// callers can regroup sub-documents under their documents.
        /// </summary>
        public List<SubDocumentManagement> GetSubDocumentDetails()
        {
            List<SubDocumentManagement> Documents = new List<SubDocumentManagement>();
            var Doc = (from t in sqlConnection.Table<SubDocuments>() select t).ToList();
            foreach (var d in Doc)
            {
                SubDocumentManagement item = new SubDocumentManagement()
                {
                    LearningCurriculumId = d.LearningCurriculumId,
                    Name = d.Name,
                    ParentId = d.ParentId
                };
                Documents.Add(item);
            }

            return Documents;
        }
        /// <summary>
        /// Insert-if-absent keyed on LearningCurriculumAttachmentId. LearningCurriculumId ties each
        /// attachment to a SubDocuments row, and the two ids together name the folder used when the
        /// file is deleted later. Exceptions are caught without logging.
        /// </summary>
        public void AddAttachmentLearningCuriculum(List<CurriculumAttachment> ResultedDocuments)
        {
            try
            {
                foreach (var Document in ResultedDocuments)
                {
                    var Doc = sqlConnection.Table<CuriculumAttachment>().FirstOrDefault(t => t.LearningCurriculumAttachmentId == Document.LearningCurriculumAttachmentId);
                    if (Doc == null)
                    {
                        Doc = new CuriculumAttachment()
                    {
                            LearningCurriculumAttachmentId = Document.LearningCurriculumAttachmentId,
                            OriginalFileName = Document.OriginalFileName,
                            LearningCurriculumId = Document.LearningCurriculumId,
                            Created = Document.Created,
                            CreatedBy = Document.CreatedBy,
                            Days = Document.Days,
                            FileName = Document.FileName,
                           FilePath = Document.FilePath,
                            Updated = Document.Updated,
                            UpdatedBy = Document.UpdatedBy,
                        };
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Copies every stored attachment row back into CurriculumAttachment, field by field, for
        /// all curricula.
        /// </summary>
        public List<CurriculumAttachment> GetAttachCurriculumDetails()
        {
            List<CurriculumAttachment> Documents = new List<CurriculumAttachment>();
            var Doc = (from t in sqlConnection.Table<CuriculumAttachment>() select t).ToList();
            foreach (var d in Doc)
            {
                CurriculumAttachment item = new CurriculumAttachment()
                {
                    Created = d.Created,
                    CreatedBy = d.CreatedBy,
                    Updated = d.Updated,
                    UpdatedBy = d.UpdatedBy,
                    Days = d.Days,
                    FileName = d.FileName,
                    FilePath = d.FilePath,
                    LearningCurriculumAttachmentId = d.LearningCurriculumAttachmentId,
                    LearningCurriculumId = d.LearningCurriculumId,
                    OriginalFileName = d.OriginalFileName
                };
                Documents.Add(item);
            }

            return Documents;
        }

        /// <summary>
        /// Removes this market's stored curriculum that is missing from the given list, cascading
        /// by hand. Each removed document takes the SubDocuments rows whose ParentId equals its
        /// DocumentManagementId, and each of those takes its attachments and their files. Documents
        /// in the list but not stored are not added here; AddLearningCuriculum does that.
        /// </summary>
        public void SyncLearningCurriculum(List<DocumentManagement> ResultedDocuments, int MarketID)
        {
            try
            {
                // All documents are loaded and then filtered to the market in memory, so documents
                // of other markets are not touched.
                var localDocs = (from t in sqlConnection.Table<Documents>() select t).ToList().Where(x=>x.MarketId.Equals(MarketID)).ToList();
                foreach (var docs in localDocs)
                {
                    // Matching is by DocumentManagementId only; a document still in the list is
                    // kept even if its other fields changed.
                    var res = ResultedDocuments.Where(doc => doc.DocumentManagementId == docs.DocumentManagementId).FirstOrDefault();
                    if (res == null)
                    {
                        sqlConnection.Delete<Documents>(docs.ID);
                        // The SubDocuments and attachment tables are reloaded for each removed
                        // item, so deletes made earlier in this loop are already reflected.
                        var allsubDocs = (from t in sqlConnection.Table<SubDocuments>() select t).ToList();
                        var subdocuments = allsubDocs.Where(subdoc => subdoc.ParentId == docs.DocumentManagementId).ToList();
                        if (subdocuments?.Count > 0)
                        {
                            foreach (var subdocs in subdocuments)
                            {
                                sqlConnection.Delete<SubDocuments>(subdocs.ID);
                                var allattachdocs = (from t in sqlConnection.Table<CuriculumAttachment>() select t).ToList();
                                var attachdocs = allattachdocs.Where(attdoc => attdoc.LearningCurriculumId == subdocs.LearningCurriculumId).ToList();
                                if (attachdocs?.Count > 0)
                                {
                                    foreach (var p in attachdocs)
                                    {
                                        sqlConnection.Delete<CuriculumAttachment>(p.ID);
                                        // The folder is "." + ApplicationName + "/Doc/" +
                                        // curriculum id + "/" + attachment id, so
                                        // LearningCurriculumId 12 and attachment 40 give
                                        // ".<ApplicationName>/Doc/12/40", with OriginalFileName as
                                        // the file. The row is deleted before the file, so if
                                        // DeleteFile throws, the sync stops with that row already
                                        // gone and the message is logged.
                                        DependencyService.Get<IDownloadManager>().DeleteFile(p.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + p.LearningCurriculumId.ToString()+"/"+p.LearningCurriculumAttachmentId.ToString());
                                    }
                                }
                             }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "SyncLearningCurriculum");
            }
        }

        /// <summary>
        /// Removes every stored attachment whose LearningCurriculumAttachmentId is absent from the
        /// given list, together with its file, using the folder layout of SyncLearningCurriculum.
        /// Example: stored ids 5, 6 and 7 with a list holding only 6 remove 5 and 7. Exceptions are
        /// caught without logging.
        /// </summary>
        public void DeleteUnwantedFilesFromDirectory(List<LearningAttachmentDetails> learningAttachmentDetails)
        {
            try
            {
                List<CuriculumAttachment> localDocs = (from t in sqlConnection.Table<CuriculumAttachment>() select t).ToList();

                // Except returns distinct ids present locally but not in the list, so each missing
                // id is handled once.
                var attachmentIds = localDocs.Select(x => x.LearningCurriculumAttachmentId).Except(learningAttachmentDetails.Select(x => x.LearningCurriculumAttachmentId)).ToList();
                foreach (var curriculumAttachmentId in attachmentIds)
                {
                    // localDocs is the snapshot taken above, so the row found is the first stored
                    // one with that id.
                    var attachmentAttach = localDocs.Where(x => x.LearningCurriculumAttachmentId == curriculumAttachmentId).FirstOrDefault();
                    if (attachmentAttach != null)
                    {
                        sqlConnection.Delete<CuriculumAttachment>(attachmentAttach.ID);
                        DependencyService.Get<IDownloadManager>().DeleteFile(attachmentAttach.OriginalFileName, "." + StaticLanguageTags.ApplicationName + "/Doc/" + attachmentAttach.LearningCurriculumId.ToString() + "/" + attachmentAttach.LearningCurriculumAttachmentId.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }





        #endregion

        #region GettingAssesmentDetailsOffline

        /// <summary>
        /// Empties only the five offline result tables; user, schedule, answer, language and
        /// curriculum data stay. There is no try block, so a failure reaches the caller, and tables
        /// emptied before it stay empty.
        /// </summary>
        public void ClearOfflineTables()
        {
            sqlConnection.DeleteAll<AssesmentDetailsViewModel>();
            sqlConnection.DeleteAll<TeamMembersViewModel>();
            sqlConnection.DeleteAll<LevelFeedbackViewModel>();
            sqlConnection.DeleteAll<SectionFeedbackViewModel>();
            sqlConnection.DeleteAll<EvaluationViewModel>();            
        }
      
        /// <summary>
        /// Inserts one result row per item unless a row already exists for the same user,
        /// AssessmentCode and assessmentType. An existing row is not refreshed, so new scores for a
        /// stored assessment appear only after ClearOfflineTables. AssessmentType comes from the
        /// parameter, not from the item, and the Get methods below filter on it.
        /// </summary>
        public void AddAssesmentDetailsViewModel(List<AssessmentDetailsViewModel> assessmentDetailsViewModels, string assessmentType)
        {
            try
            {
                foreach (var assessmentDetails in assessmentDetailsViewModels)
                {
                    var Doc = sqlConnection.Table<AssesmentDetailsViewModel>().FirstOrDefault(t => t.UserId == assessmentDetails.UserId && t.AssessmentCode == assessmentDetails.AssessmentCode && t.AssessmentType == assessmentType);
                    if (Doc == null)
                    {
                        Doc = new AssesmentDetailsViewModel()
                        {
                            UserId = assessmentDetails.UserId,
                            AssessmentType = assessmentType,
                            AssessmentScheduleId = assessmentDetails.AssessmentScheduleId,
                            AssessmentTitle = assessmentDetails.AssessmentTitle,
                            AssessmentCode = assessmentDetails.AssessmentCode,
                            ScheduleStartDate = assessmentDetails.ScheduleStartDate,
                            ScheduleEndDate = assessmentDetails.ScheduleEndDate,
                            AssessmentScheduleStatus = assessmentDetails.AssessmentScheduleStatus,
                            StatusDescription = assessmentDetails.StatusDescription,
                            StatusId = assessmentDetails.StatusId,
                            Duration = assessmentDetails.Duration,
                            IsShowResultToAttendees = assessmentDetails.IsShowResultToAttendees,
                            AssessmentGroup = assessmentDetails.AssessmentGroup,
                            AssessmentSubType = assessmentDetails.AssessmentSubType,
                            UserScore = assessmentDetails.UserScore,
                            Updated = assessmentDetails.Updated,
                            DurationTaken = assessmentDetails.DurationTaken,
                            TotalNumberOfQuestions = assessmentDetails.TotalNumberOfQuestions,
                            AttendQuestionCount = assessmentDetails.AttendQuestionCount,
                            IsSetDuration = assessmentDetails.IsSetDuration,
                            RemainingTime = assessmentDetails.RemainingTime,
                            SchedullerStatus = assessmentDetails.SchedullerStatus,
                            SyncPercentage = assessmentDetails.SyncPercentage,
                            IsScoreCalculationRequired = assessmentDetails.IsScoreCalculationRequired,
                            IsMobileDownload = assessmentDetails.IsMobileDownload,
                            FirstName = assessmentDetails.FirstName,
                            LastName = assessmentDetails.LastName,
                            Designation = assessmentDetails.Designation,
                            marketId = assessmentDetails.marketId,
                            LevelId = assessmentDetails.LevelId,
                            IsViewAssessment = assessmentDetails.IsViewAssessment,
                            IsSectionEligibilityQualificationRequired = assessmentDetails.IsSectionEligibilityQualificationRequired,
                            IsLevelEligibilityQualificationRequired = assessmentDetails.IsLevelEligibilityQualificationRequired,
                            SectionEligibilityQualificationValue = assessmentDetails.SectionEligibilityQualificationValue,
                            LevelEligibilityQualificationValue = assessmentDetails.LevelEligibilityQualificationValue,
                            LevelDisplayFormat = assessmentDetails.LevelDisplayFormat,
                            SectionDisplayFormat = assessmentDetails.SectionDisplayFormat,
                            LevelWeightage = assessmentDetails.LevelWeightage,
                            Levelmark = assessmentDetails.Levelmark,
                            LevelPercentage = assessmentDetails.LevelPercentage,
                            SectionId = assessmentDetails.SectionId,
                            sectionWeightage = assessmentDetails.sectionWeightage,
                            sectionPercentage = assessmentDetails.sectionPercentage,
                            Sectionmark = assessmentDetails.Sectionmark,
                            SectionQualification = assessmentDetails.SectionQualification,
                            LevelQualification = assessmentDetails.LevelQualification,
                            SupervisorId = assessmentDetails.SupervisorId,
                            FeedbackDescription = assessmentDetails.FeedbackDescription,
                            CoachingFeedback = assessmentDetails.CoachingFeedback,
                            completeddate = assessmentDetails.completeddate,
                            IsLevelFeedback = assessmentDetails.IsLevelFeedback,
                            IsSectionFeedback = assessmentDetails.IsSectionFeedback,
                            Levelfeedback = assessmentDetails.Levelfeedback,
                            Sectionfeedback = assessmentDetails.Sectionfeedback,
                            LevelDescription=assessmentDetails.LevelDescription,
                            SectionDescription=assessmentDetails.SectionDescription,
                            levelcontribution=assessmentDetails.levelcontribution,
                            sectioncontribution=assessmentDetails.sectioncontribution
                        };
                        // Inserted one at a time; on an exception, the rows already inserted stay
                        // and the message is logged under this method's name.
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
                globalAlert.SaveErrorLog(ex.Message, "AddAssesmentDetailsViewModel");
            }
        }

        /// <summary>
        /// Insert-if-absent keyed on the user and supervisor pair, so one member under two
        /// supervisors gets two rows. GetTeamMembersViewModel reads them back by supervisor.
        /// Exceptions are caught without logging.
        /// </summary>
        public void AddTeamMembersViewModel(List<OfflineTeamMembersViewModel> teamMembersViewModels)
        {
            try
            {
                foreach (var teamMembers in teamMembersViewModels)
                {
                    var Doc = sqlConnection.Table<TeamMembersViewModel>().FirstOrDefault(t => t.UserId == teamMembers.UserId && t.SupervisorId==teamMembers.SupervisorId);
                    if (Doc == null)
                    {
                        Doc = new TeamMembersViewModel()
                        {
                            UserId = teamMembers.UserId,
                            FirstName = teamMembers.FirstName,
                            LastName = teamMembers.LastName,
                            Designation = teamMembers.Designation,
                            FilePath = teamMembers.FilePath,
                            Gender = teamMembers.Gender,
                            UserDisplayName = teamMembers.UserDisplayName,
                            SupervisorId = teamMembers.SupervisorId,
                            UserTypeId = teamMembers.UserTypeId,
                        };
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keyed on user, schedule, feedback type and assessmentType. An item that matches a stored
        /// row on those four values is skipped, whatever its other fields hold. Exceptions are
        /// caught without logging.
        /// </summary>
        public void AddLevelFeedbackViewModel(List<OfflineLevelFeedbackViewModel> levelFeedbackViewModels, string assessmentType)
        {
            try
            {
                foreach (var levelFeedback in levelFeedbackViewModels)
                {
                    var Doc = sqlConnection.Table<LevelFeedbackViewModel>().FirstOrDefault(t => t.UserId == levelFeedback.UserId && t.AssessmentScheduleId == levelFeedback.AssessmentScheduleId && t.FeedBackTypeId==levelFeedback.FeedBackTypeId && t.AssessmentType==assessmentType);
                    if (Doc == null)
                    {
                        Doc = new LevelFeedbackViewModel()
                        {
                            UserId = levelFeedback.UserId,
                            AssessmentType = assessmentType,
                            AssessmentScheduleId = levelFeedback.AssessmentScheduleId,
                            LevelId = levelFeedback.LevelId,
                            LevelDescription = levelFeedback.LevelDescription,
                            FeedBackTypeId = levelFeedback.FeedBackTypeId,
                            FeedBackTypeDescription = levelFeedback.FeedBackTypeDescription,
                            FeedBackDescription = levelFeedback.FeedBackDescription,
                            SupervisorId = levelFeedback.SupervisorId,
                        };
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same four-value key and skip rule as the level feedback insert, applied to the section
        /// feedback table.
        /// </summary>
        public void AddSectionFeedbackViewModel(List<OfflineSectionFeedbackViewModel> sectionFeedbackViewModels, string assessmentType)
        {
            try
            {
                foreach (var sectionFeedback in sectionFeedbackViewModels)
                {
                    var Doc = sqlConnection.Table<SectionFeedbackViewModel>().FirstOrDefault(t => t.UserId == sectionFeedback.UserId && t.AssessmentScheduleId == sectionFeedback.AssessmentScheduleId && t.FeedBackTypeId == sectionFeedback.FeedBackTypeId && t.AssessmentType == assessmentType);
                    if (Doc == null)
                    {
                        Doc = new SectionFeedbackViewModel()
                        {
                            UserId = sectionFeedback.UserId,
                            AssessmentType = assessmentType,
                            AssessmentScheduleId = sectionFeedback.AssessmentScheduleId,
                            SectionId = sectionFeedback.SectionId,
                            SectionDescription = sectionFeedback.SectionDescription,
                            FeedBackTypeId = sectionFeedback.FeedBackTypeId,
                            FeedBackTypeDescription = sectionFeedback.FeedBackTypeDescription,
                            FeedBackDescription = sectionFeedback.FeedBackDescription,
                            SupervisorId = sectionFeedback.SupervisorId,
                        };
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// No lookup is made here, so each call inserts one row per item, and only
        /// ClearOfflineTables removes earlier rows. An exception ends the loop without logging and
        /// keeps the rows already inserted.
        /// </summary>
        public void AddEvaluationViewModel(List<OfflineEvaluationViewModel> evaluationViewModels, string assessmentType)
        {
            try
            {
                foreach (var offlineEvaluation in evaluationViewModels)
                {
                    EvaluationViewModel Doc = new EvaluationViewModel();
                    {
                        Doc = new EvaluationViewModel()
                        {
                            UserId = offlineEvaluation.UserId,
                            AssessmentType = assessmentType,
                            AssessmentScheduleId = offlineEvaluation.AssessmentScheduleId,
                            UserAssessmentId = offlineEvaluation.UserAssessmentId,
                            StatusId = offlineEvaluation.StatusId,
                            HighlightCorrectChoice = offlineEvaluation.HighlightCorrectChoice,
                            HighlightWrongChoice = offlineEvaluation.HighlightWrongChoice,
                            IsViewAssessment = offlineEvaluation.IsViewAssessment,
                            userassessmentdetailId = offlineEvaluation.userassessmentdetailId,
                            AssessmentQuestionId = offlineEvaluation.AssessmentQuestionId,
                            QuestionBankId = offlineEvaluation.QuestionBankId,
                            ChoiceId = offlineEvaluation.ChoiceId,
                            QuestionText = offlineEvaluation.QuestionText,
                            ChoiceText = offlineEvaluation.ChoiceText,
                            IsRegionalLanguage = offlineEvaluation.IsRegionalLanguage,
                            RegionalLanguageQuestionText = offlineEvaluation.RegionalLanguageQuestionText,
                            RegionalLanguageChoiceText = offlineEvaluation.RegionalLanguageChoiceText,
                            IsSuffleChoice = offlineEvaluation.IsSuffleChoice,
                            AnswerScore = offlineEvaluation.AnswerScore,
                            Score = offlineEvaluation.Score,
                            IsCorrectAnswer = offlineEvaluation.IsCorrectAnswer,
                            DefaultScore = offlineEvaluation.DefaultScore,
                            ChoiceTypeId = offlineEvaluation.ChoiceTypeId,
                            QuestionareTypeId = offlineEvaluation.QuestionareTypeId,
                            ChildQuestionId = offlineEvaluation.ChildQuestionId,
                            IsAllowMultipleAnswer = offlineEvaluation.IsAllowMultipleAnswer,
                            IsNotApplicableChoiceRequired = offlineEvaluation.IsNotApplicableChoiceRequired,
                            IsAllMandatory = offlineEvaluation.IsAllMandatory,
                            LevelDescription = offlineEvaluation.LevelDescription,
                            SectionDescription = offlineEvaluation.SectionDescription,
                            StatusDescription = offlineEvaluation.StatusDescription,
                            Answered = offlineEvaluation.Answered,
                            QuestionTypeId = offlineEvaluation.QuestionTypeId,
                            CorrectAnswer = offlineEvaluation.CorrectAnswer
                        };
                        sqlConnection.Insert(Doc);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps each stored result row for one user and assessmentType into a listing model. Empty
        /// Duration or DurationTaken text becomes a zero TimeSpan, and other text is parsed with
        /// the invariant culture: "01:30:00" is 1 hour 30 minutes, malformed text throws a
        /// FormatException, and null throws at Equals. SerialNo stays 0, and TotalMark repeats
        /// LevelWeightage.
        /// </summary>
        public List<ReportAndResultListingModel> GetAssesmentDetailsViewModel(int UserId, int SupervisorId, string AssessmentType)
        {
            var documents = sqlConnection.Table<AssesmentDetailsViewModel>().Where(t => t.UserId == UserId && t.AssessmentType == AssessmentType);
            var result = documents.ToList();
            var assesmentDetails = new List<ReportAndResultListingModel>();
            foreach (var row in result)
            {
                ReportAndResultListingModel model = new ReportAndResultListingModel()
                {
                    AssessmentTitle=row.AssessmentTitle,
                    AssessmentCode=row.AssessmentCode,
                    AssessmentScheduleId=Convert.ToInt32(row.AssessmentScheduleId),
                    ScheduleStartDate=row.ScheduleStartDate,
                    ScheduleEndDate=row.ScheduleEndDate,
                    StatusDescription=row.StatusDescription,
                    StatusId=row.StatusId,
                    IsSetDuration=Convert.ToBoolean(row.IsSetDuration),
                    Duration=row.Duration.Equals(string.Empty)?TimeSpan.FromMilliseconds(0):TimeSpan.Parse(row.Duration, CultureInfo.InvariantCulture),
                    DurationTaken=row.DurationTaken.Equals(string.Empty) ? TimeSpan.FromMilliseconds(0) : TimeSpan.Parse(row.DurationTaken, CultureInfo.InvariantCulture),
                    RemainingTime= row.RemainingTime,
                    TotalNumberOfQuestions=Convert.ToInt32(row.TotalNumberOfQuestions),
                    AttendQuestionCount= Convert.ToInt32(row.AttendQuestionCount),
                    LevelWeightage=row.LevelWeightage,
                    CompletedDate=row.completeddate,
                    UserScore=row.UserScore,
                    SerialNo=0,
                    IsShowResultToAttendees=Convert.ToBoolean(row.IsShowResultToAttendees),
                    IsScoreCalculationRequired=Convert.ToBoolean(row.IsScoreCalculationRequired),
                    TotalMark=row.LevelWeightage,
                    PercentageScored= (decimal)row.LevelPercentage,
                    DisplayFormat=row.LevelDisplayFormat,
                    LevelId=Convert.ToInt32(row.LevelId),
                    SectionId=row.SectionId,
                    SchedullerStatus= row.SchedullerStatus
                };
                assesmentDetails.Add(model);
            }
            // Distinct uses the model type's own equality. Unless ReportAndResultListingModel
            // overrides Equals, each newly built object counts as distinct and nothing is removed.
            // The same holds for the Distinct calls further down.
            return assesmentDetails.Distinct().ToList();
        }

        /// <summary>
        /// Returns the team members stored under one supervisor as profile models. FilePath becomes
        /// ProfilePicture and UserDisplayName becomes UserTypeDisplayName.
        /// </summary>
        public List<UserProfileViewModel> GetTeamMembersViewModel(int supervisorId, int userTypeId)
        {
            var documents = sqlConnection.Table<TeamMembersViewModel>().Where(t => t.SupervisorId == supervisorId);
            var result = documents.ToList();
            var teamMembers = new List<UserProfileViewModel>();
            foreach (var row in result)
            {
                var model = new UserProfileViewModel()
                {
                    UserId = Convert.ToInt32(row.UserId),
                    UserTypeId = row.UserTypeId,
                    FirstName = row.FirstName,
                    LastName = row.LastName,
                    Gender = row.Gender,
                    ProfilePicture = row.FilePath,
                    Designation = row.Designation,
                    UserTypeDisplayName = row.UserDisplayName
                };
                teamMembers.Add(model);
            }
            return teamMembers.Distinct().ToList();
        }

        /// <summary>
        /// Produces one AssessmentResult per matching row, with only SchedullerStatus filled. An
        /// attempt with no stored row gives an empty list.
        /// </summary>
        public List<AssessmentResult> GetAssesmentSchedulerStatus(int AssessmentScheduleId, int UserId, string assessmentType)
        {
            var documents = sqlConnection.Table<AssesmentDetailsViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.AssessmentType==assessmentType);
            var result = documents.ToList();
            var assesmentDetails = new List<AssessmentResult>();
            foreach (var row in result)
            {
                var model = new AssessmentResult()
                {
                    SchedullerStatus = row.SchedullerStatus,                    
                };
                assesmentDetails.Add(model);
            }
            return assesmentDetails.Distinct().ToList();
        }

        /// <summary>
        /// Reads only the first row for the user, schedule and assessmentType.
        /// </summary>
        public AssessmentFeedback GetCoachingFeedBack(int AssessmentScheduleId,int UserId, string assessmentType)
        {          
            var result = sqlConnection.Table<AssesmentDetailsViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.AssessmentType == assessmentType).FirstOrDefault();
            AssessmentFeedback assessmentFeedback = null;
            // The ?. guard covers a missing row, so the method returns null both when no row
            // matches and when CoachingFeedback is null.
            if (result?.CoachingFeedback != null)
            {
                assessmentFeedback = new AssessmentFeedback()
                {
                    CoachingFeedback = result.CoachingFeedback,
                    FeedbackDescription = result.FeedbackDescription
                };                
            }
            return assessmentFeedback;
        }
  
        /// <summary>
        /// True if any stored row for the user, schedule and level has IsLevelFeedback set; an
        /// empty table gives false.
        /// </summary>
        public bool GetIsFeedbackAvailable(int UserId, int AssessmentScheduleId, int LevelId)
        {
            return sqlConnection.Table<AssesmentDetailsViewModel>().Any(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.LevelId== LevelId && t.IsLevelFeedback==true);
        }

        /// <summary>
        /// Section counterpart of the level check, matching on SectionId and IsSectionFeedback.
        /// </summary>
        public bool GetIsSectionFeedbackAvailable(int UserId, int AssessmentScheduleId, int SectionId)
        {
            return sqlConnection.Table<AssesmentDetailsViewModel>().Any(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.SectionId == SectionId && t.IsSectionFeedback==true);
        }

        /// <summary>
        /// No user or assessment-type condition: the result is true if any stored row for the
        /// schedule, for any user, allows viewing.
        /// </summary>
        public bool GetIsViewAssessmentVisible(int AssessmentScheduleId)
        {
            return sqlConnection.Table<AssesmentDetailsViewModel>().Any(t => t.AssessmentScheduleId == AssessmentScheduleId && t.IsViewAssessment==true);
        }

        /// <summary>
        /// Maps level figures into the coaching list: Levelmark becomes Score, LevelWeightage
        /// becomes TotalMarks, and LevelPercentage becomes Percentage. ExamType takes the
        /// AssessmentType argument, and StartDate and EndDate hold the ToString text of the
        /// schedule dates next to the typed values.
        /// </summary>
        public List<AssesmentViewModel> GetCoachingDetailsViewModel(int UserId, string AssessmentType)
        {
            var documents = sqlConnection.Table<AssesmentDetailsViewModel>().Where(t => t.UserId == UserId && t.AssessmentType==AssessmentType);
            var result = documents.ToList();
            var assesmentDetails = new List<AssesmentViewModel>();
            foreach (var row in result)
            {
                AssesmentViewModel model = new AssesmentViewModel()
                {
                    AssessmentCode = row.AssessmentCode,
                    AssessmentTitle = row.AssessmentTitle,
                    Duration = row.Duration,
                    AssessmentScheduleId = Convert.ToInt32(row.AssessmentScheduleId),
                    Score = row.Levelmark,
                    TotalMarks = row.LevelWeightage,
                    FName = row.FirstName,
                    LName = row.LastName,
                    UserId = Convert.ToInt32(row.UserId),
                    Attendedquestions = Convert.ToInt32(row.AttendQuestionCount),
                    ScheduleStartDate = row.ScheduleStartDate,
                    ScheduleEndDate = row.ScheduleEndDate,
                    StatusDescription = row.StatusDescription,
                    StatusId = row.StatusId,
                    Percentage = (decimal)row.LevelPercentage,
                    DisplayFormat = row.LevelDisplayFormat,
                    MarketId = Convert.ToInt32(row.marketId),
                    SchedullerStatus = row.SchedullerStatus,
                    ExamType= AssessmentType,
                    StartDate=row.ScheduleStartDate.ToString(),
                    EndDate=row.ScheduleEndDate.ToString(),
                    IsShowResultToAttendees=Convert.ToBoolean(row.IsShowResultToAttendees),
                    IsScoreCalculationRequired=Convert.ToBoolean(row.IsScoreCalculationRequired),
                    TotalQuestions=row.TotalNumberOfQuestions,
                    TimeTaken=row.DurationTaken
                };
                assesmentDetails.Add(model);
            }
            return assesmentDetails.Distinct().ToList();
        }



        /// <summary>
        /// Reads only the first row for the user, schedule and assessmentType, so each list in the
        /// result holds one section entry and one level entry.
        /// </summary>
        public ResultDetailsViewModel GetSectionWiseMarks(int UserId, int AssessmentScheduleId, string AssessmentType)
        {
            var documents = sqlConnection.Table<AssesmentDetailsViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.AssessmentType == AssessmentType);
            var result = documents.FirstOrDefault();
            var assesmentDetails = new ResultDetailsViewModel();
            // With no row, the new, empty ResultDetailsViewModel created above is returned instead
            // of null.
            if (result != null)
            {
                List<GetSectionwiseMarks_Result> sectionwise = new List<GetSectionwiseMarks_Result>();
                // Null or empty sectioncontribution counts as 0. Other text goes through
                // Convert.ToDecimal with the current culture, so "12.5" reads as 12.5 only where
                // '.' is the decimal separator, and non-numeric text throws a FormatException.
                // SectionWeightage is cast to int, which drops any fraction: 7.9 becomes 7.
                GetSectionwiseMarks_Result section = new GetSectionwiseMarks_Result()
                {
                    SectionId = result.SectionId,
                    SectionDescription = result.SectionDescription,
                    SectionWeightage = (int)result.sectionWeightage,
                    Mark = result.Sectionmark,
                    Percentage = result.sectionPercentage,
                    Qualification = result.SectionQualification,
                    DisplayFormat = result.SectionDisplayFormat,
                    feedback = Convert.ToInt32(result.Sectionfeedback),
                    WeightageOutput_Contribution=string.IsNullOrEmpty(result.sectioncontribution)?Convert.ToDecimal(0):Convert.ToDecimal(result.sectioncontribution)
                };
                sectionwise.Add(section);

                List<LevelWiseResult> levelWise = new List<LevelWiseResult>();
                // Level figures come from the same row as the section figures; Levelfeedback is
                // turned into an int flag by Convert.ToInt32.
                LevelWiseResult level = new LevelWiseResult()
                {
                    LevelId = result.LevelId,
                    LevelDescription = result.LevelDescription,
                    LevelWeightage = result.LevelWeightage,
                    Mark = result.Levelmark,
                    Percentage = (decimal)result.LevelPercentage,
                    Qualification = result.LevelQualification,
                    feedback = Convert.ToInt32(result.Levelfeedback)
                };
                levelWise.Add(level);

                // User_Name is the last name, a comma and a space, then the first name, so last
                // name A and first name B give "A, B".
                assesmentDetails = new ResultDetailsViewModel()
                {
                    AssessmentCode = result.AssessmentCode,
                    Assessmenttitle = result.AssessmentTitle,
                    User_Name = result.LastName + ", " + result.FirstName,
                    Level = result.LevelDescription,
                    assessmentScheduleId = AssessmentScheduleId,
                    SectionDisplayFormat = result.SectionDisplayFormat,
                    LevelDisplayFormat = result.LevelDisplayFormat,
                    IsLevelEligibilityQualificationRequired=Convert.ToBoolean(result.IsLevelEligibilityQualificationRequired),
                    IsSectionEligibilityQualificationRequired= Convert.ToBoolean(result.IsSectionEligibilityQualificationRequired),
                    SectionMarks = sectionwise,
                    LevelWiseMarks = levelWise
                };
            }
            return assesmentDetails;
        }

        /// <summary>
        /// Returns level feedback for one user, schedule, level and assessmentType, mapping
        /// FeedBackDescription to FeedbackDescription.
        /// </summary>
        public List<Feedback> GetLevelFeedbackViewModel(int UserId, int AssessmentScheduleId, int LevelId, string AssessmentType)
        {
            var documents = sqlConnection.Table<LevelFeedbackViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.LevelId==LevelId && t.AssessmentType==AssessmentType);
            var result = documents.ToList();
            var levelFeedback = new List<Feedback>();
            foreach (var row in result)
            {
                var model = new Feedback()
                {
                    LevelId = row.LevelId,
                    FeedBackTypeDescription = row.FeedBackTypeDescription,
                    FeedbackDescription = row.FeedBackDescription,
                    FeedBackTypeId = row.FeedBackTypeId,
                };

                levelFeedback.Add(model);
            }
            return levelFeedback.Distinct().ToList();
        }

        /// <summary>
        /// Section counterpart of the level feedback query, filtered on SectionId instead of
        /// LevelId.
        /// </summary>
        public List<Feedback> GetSectionFeedbackViewModel(int UserId, int AssessmentScheduleId, int SectionId, string AssessmentType)
        {
            var documents = sqlConnection.Table<SectionFeedbackViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.SectionId == SectionId && t.AssessmentType == AssessmentType);
            var result = documents.ToList();
            var sectionFeedback = new List<Feedback>();
            foreach (var row in result)
            {
                var model = new Feedback()
                {
                    SectionId = row.SectionId,
                    FeedBackTypeDescription = row.FeedBackTypeDescription,
                    FeedbackDescription = row.FeedBackDescription,
                    FeedBackTypeId = row.FeedBackTypeId,
                };

                sectionFeedback.Add(model);
            }
            return sectionFeedback.Distinct().ToList();
        }

        /// <summary>
        /// Copies every stored evaluation row for the user, schedule and assessmentType, field by
        /// field, with AnswerScore landing in answerScore. No ordering is applied, so rows come
        /// back in the order SQLite returns them.
        /// </summary>
        public List<EvaluationSummary> GetEvaluationViewModel(int UserId, int AssessmentScheduleId, string AssessmentType)
        {
            var documents = sqlConnection.Table<EvaluationViewModel>().Where(t => t.UserId == UserId && t.AssessmentScheduleId == AssessmentScheduleId && t.AssessmentType == AssessmentType);
            var result = documents.ToList();
            var evaluationSummary = new List<EvaluationSummary>();
            foreach (var row in result)
            {
                var model = new EvaluationSummary()
                {
                    AssessmentQuestionId = row.AssessmentQuestionId,
                    AssessmentScheduleId = row.AssessmentScheduleId,
                    QuestionBankId = row.QuestionBankId,
                    Score = row.Score,
                    answerScore = row.AnswerScore,
                    IsCorrectAnswer = row.IsCorrectAnswer,
                    QuestionareTypeId = row.QuestionareTypeId,
                    QuestionText = row.QuestionText,
                    DefaultScore = row.DefaultScore,
                    QuestionTypeId = row.QuestionTypeId,
                    IsSuffleChoice = row.IsSuffleChoice,
                    ChoiceTypeId = row.ChoiceTypeId,
                    IsAllMandatory = row.IsAllMandatory,
                    IsRegionalLanguage = row.IsRegionalLanguage,
                    RegionalLanguageQuestionText = row.RegionalLanguageQuestionText,
                    ChoiceId = row.ChoiceId,
                    ChoiceText = row.ChoiceText,
                    ChildQuestionId = row.ChildQuestionId,
                    CorrectAnswer=row.CorrectAnswer,
                    IsAllowMultipleAnswer=row.IsAllowMultipleAnswer,
                    RegionalLanguageChoiceText = row.RegionalLanguageChoiceText,
                    SectionDescription=row.SectionDescription,
                    LevelDescription=row.LevelDescription,
                    Answered=row.Answered,
                    HighlightCorrectChoice=row.HighlightCorrectChoice,
                    HighlightWrongChoice=row.HighlightWrongChoice
                };

                evaluationSummary.Add(model);
            }
            return evaluationSummary.Distinct().ToList();
        }
        #endregion

    }
}
