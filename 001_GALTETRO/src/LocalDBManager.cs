/*
 * Runs the SQLite reads, inserts and deletes for assessment schedules and their question rows.
 * Every method opens its own connection through DependencyService.DatabaseConnection() and
 * disposes it when its using block ends. Rows are matched by schedule, market and user ids,
 * sometimes with the exam type as well, and every query binds its values through ? placeholders.
 * The class holds no state, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;


namespace GALTETRO
{
    /// <summary>
    /// Handles all the SQLite DML operations
    /// </summary>
    public class LocalDBManager
    {
        #region Assessment DB Operations
        /// <summary>
        /// Inserts the details of the assessment into local database.
        /// </summary>
        /// <param name="assessmentDetails">The details of the assessment that is to be inserted.</param>
        public void InsertAssessmentDetails(AssessmentSchedule assessmentDetails)
        {
            using (var conn = DependencyService.DatabaseConnection())
            {
                // Uses Insert only; no existing row is looked up or replaced here.
                conn.Insert(assessmentDetails);
            }
        }

        public List<AssessmentSchedule> GetAssessmentScheduleDetailsbyId(int AssessmentScheduleId, int MarketId, int UserID)
        {
            List<AssessmentSchedule> re;
            using (var conn = DependencyService.DatabaseConnection())
            {
                // Returns every row matching all three ids, or an empty list when none match.
                // Callers that need one row take the first.
                re = conn.Query<AssessmentSchedule>("select * from AssessmentSchedule where AssessmentScheduleID = ? and MarketId = ? and UserID = ?;", AssessmentScheduleId, MarketId, UserID);                
                return re;
            }
        }   

        public List<AssessmentSchedule> GetAssessmentScheduleDetailsbyMarket(int MarketId, string ExamType)
        {
            List<AssessmentSchedule> re;
            using (var conn = DependencyService.DatabaseConnection())
            {
                // Filters by market and exam type only, so schedules for every user stored in that
                // market come back.
                re = conn.Query<AssessmentSchedule>("select * from AssessmentSchedule where  MarketId = ? and ExamType = ?;", MarketId, ExamType);               
                return re;
            }

        }
        #endregion

        #region Exam DB Operations
        /// <summary>
        /// Insert question and answer details into local database.
        /// </summary>
        /// <param name="Assessmentquestions">The question details that is to be inserted.</param>
        public void InsertQuestionAnswerDetail(List<AssesmentViewModel> Assessmentquestions)
        {
            using (var conn = DependencyService.DatabaseConnection())
            {
                // Inserts one row per question in list order on the same connection. An insert
                // that throws stops the loop, and the rows inserted before it stay stored.
                foreach (AssesmentViewModel item in Assessmentquestions)
                {
                    conn.Insert(item);
                }
            }
        }
        public void InsertCompledtedAssessmentQuestionAnswerDetail(List<AssesmentViewModel> Assessmentquestions,int marketId, int UserId, int assessmentScheduleId)
        {
            // Loads the stored question rows for these ids and clears Attempted on each of them in
            // memory. Only matched rows are written back below, so the cleared value is saved only
            // for matched rows whose incoming QuestionBankId is null.
            var localdata = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, marketId, UserId);
            localdata.ToList().ForEach(x => x.Attempted = null);
            using (var conn = DependencyService.DatabaseConnection())
            {
                foreach (AssesmentViewModel item in Assessmentquestions)
                {

                    // A stored row matches an incoming one only when the question package,
                    // question bank and assessment question ids all agree. Incoming rows with no
                    // match are skipped, never inserted.
                    var localObj = localdata.Where(l => l.QuestionPackageId == item.QuestionPackageId && l.QuestionBankId == item.QuestionBankId && l.AssessmentQuestionId == item.AssessmentQuestionId).FirstOrDefault();
                    if (localObj != null)
                    {
                        // Answer fields are copied only when the incoming row has a question bank
                        // id, while the recording and document fields below are copied for every
                        // match. UserAnswerList takes the OptionID value.
                        if (item.QuestionBankId != null)
                        {
                            localObj.GroupAssessmentQuestionProposalIds = item.GroupAssessmentQuestionProposalIds;
                            localObj.Attempted = item.Attempted;
                            localObj.OptionID = item.OptionID;
                            localObj.PreferenceNumber = item.PreferenceNumber;
                            localObj.UserAnswerList = item.OptionID;
                        }
                        localObj.IsMyanswerRecorded = item.IsMyanswerRecorded;
                        localObj.IsUploading = item.IsUploading;
                        localObj.AnswerAudioUploadTime = item.AnswerAudioUploadTime;
                        localObj.AssessmentDocument = item.AssessmentDocument;
                        localObj.OriginalFileName = item.OriginalFileName;
                        localObj.AudioResponseFiles = item.AudioResponseFiles;
                        #region when Childquestion has more than one
                        // Child rows are those whose ChildQuestionId equals this row's
                        // QuestionBankId. Each child carries space-separated assessment question
                        // ids. When one of them equals this row's AssessmentQuestionId, the
                        // document, file name and audio files come from that child, and the
                        // recording, upload time and upload flags are cleared. For example, a
                        // child listing "12 15" overrides question 15's document.
                        var ChildQuestions = localdata.Where(l => l.ChildQuestionId == item.QuestionBankId).ToList();
                        if (ChildQuestions != null)
                        {
                            if (ChildQuestions?.Count != 0)
                            {
                                for (int j = 0; j < ChildQuestions.Count; j++)
                                {
                                    var groupedList = ChildQuestions[j].GroupAssessmentQuestionProposalIds.Split(' ');
                                    foreach (var itemids in groupedList)
                                    {
                                        int id = Int32.Parse(itemids.ToString());
                                        if (item.AssessmentQuestionId == id)
                                        {
                                            localObj.AssessmentDocument = ChildQuestions[j].AssessmentDocument;
                                            localObj.AnswerAudioUploadTime = null;
                                            localObj.OriginalFileName = ChildQuestions[j].OriginalFileName;
                                            localObj.AudioResponseFiles = ChildQuestions[j].AudioResponseFiles;
                                            localObj.IsMyanswerRecorded = false;
                                            localObj.IsUploading = false;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        // Each matched row is written back with Update, which finds the row by its
                        // primary key.
                        conn.Update(localObj);
                    }
                }
            }
            
        }

        //DownLoaded QuestionAnswer details based on AssessmentID, Market and User
        public List<AssesmentViewModel> GetQuestionAnswerDetailbyId(int assessmentScheduleId, int marketId, int userId)
        {
            List<AssesmentViewModel> AssessmentQuestion;
            using (var conn = DependencyService.DatabaseConnection())
            {
                // Rows with IsHide 1 are left out, while rows with IsHide 0 or null are kept. The
                // result is ordered by QuestionOrder, then AssessmentQuestionId.
                AssessmentQuestion = conn.Query<AssesmentViewModel>("select * from AssesmentViewModel where AssessmentScheduleId = ? and MarketId = ? and UserId = ? and (IsHide == 0 OR IsHide is null) ORDER BY " +
                     "QuestionOrder,AssessmentQuestionId;", assessmentScheduleId, marketId, userId);
                   
                return AssessmentQuestion;
            }
        }
        public List<AssesmentViewModel> GetQuestionAndAnswerDetailsBasedOnAttemptedNotNull(int assessmentScheduleId, int userId)
        {
            List<AssesmentViewModel> AssessmentQuestion;

            using (var conn = DependencyService.DatabaseConnection())
            {
                // There is no market filter here: rows from any market for this schedule and user
                // are returned, as long as Attempted has been set.
                AssessmentQuestion = conn.Query<AssesmentViewModel>("select * from AssesmentViewModel where AssessmentScheduleId = ? and UserId = ? and Attempted Is Not Null;", assessmentScheduleId, userId);
                return AssessmentQuestion;
            }
        }
        #endregion    

        /// <summary>
        /// True when at least one schedule row matches all four values. QuestionDownload uses this
        /// to decide whether a download is already stored.
        /// </summary>
        public bool ValidateAssessmentScheduleDetailbyId(int assessmentScheduleId, int marketId, int userId, string examType)
        {
            List<AssessmentSchedule> re;

            using (var conn = DependencyService.DatabaseConnection())
            {
                re = conn.Query<AssessmentSchedule>("select * from AssessmentSchedule where AssessmentScheduleId = ? and MarketId = ? and UserId = ? and ExamType = ?;", assessmentScheduleId, marketId, userId, examType);
                if (re.Count > 0) { return true; } else { return false; };
            }

        }

        public bool ValidateQuestionAnswerDetailbyId(int assessmentScheduleId, int marketId, int userId)
        {
            List<AssesmentViewModel> AssessmentQuestion;

            using (var conn = DependencyService.DatabaseConnection())
            {
                // Unlike GetQuestionAnswerDetailbyId, this query also counts hidden rows, so a
                // schedule whose questions are all hidden still reports true.
                AssessmentQuestion = conn.Query<AssesmentViewModel>("select * from AssesmentViewModel where AssessmentScheduleId = ? and MarketId = ? and UserId = ?;", assessmentScheduleId, marketId, userId);
                if (AssessmentQuestion.Count > 0) { return true; } else { return false; };
            }
        }

        public void DeleteScheduleDetails(int MarketId, int AssessmentScheduleID, int UserID)
        {
            using (SQLiteConnection conn = DependencyService.DatabaseConnection())
            {
                // The delete statement is run through Query, and the returned list is not read.
                // All schedule rows matching the three ids are removed.
                IEnumerable<AssessmentSchedule> re = conn.Query<AssessmentSchedule>("delete from AssessmentSchedule where  MarketID = ? and AssessmentScheduleId = ? and UserID = ?;", MarketId, AssessmentScheduleID, UserID);
            }
        }

        public void DeleteExamDetails(int MarketId, int AssessmentScheduleID, int UserID)
        {
            using (SQLiteConnection conn = DependencyService.DatabaseConnection())
            {
                // Removes every question row stored for this market, schedule and user.
                IEnumerable<AssesmentViewModel> re = conn.Query<AssesmentViewModel>("delete from AssesmentViewModel where MarketID = ? and AssessmentScheduleId = ? and UserID = ?;", MarketId, AssessmentScheduleID, UserID);
            }
        }

        public void DeleteQuestionPackageDetails(int MarketId, int AssessmentScheduleID, int UserID, string examType)
        {
            using (SQLiteConnection conn = DependencyService.DatabaseConnection())
            {
                // Works like DeleteScheduleDetails but also requires the exam type to match.
                IEnumerable<AssessmentSchedule> re = conn.Query<AssessmentSchedule>("delete from AssessmentSchedule where  MarketID = ? and AssessmentScheduleId = ? and UserID = ? and ExamType == ?;", MarketId, AssessmentScheduleID, UserID, examType);
            }
        }
    }
}
