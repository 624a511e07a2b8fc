/*
 * Sits between the page models and LocalDBManager. It turns stored AssessmentSchedule rows into
 * AssesmentViewModel objects for the lists, builds schedule records for storage, and applies
 * answer and audio changes to stored question rows. Several write methods are async void and wait
 * 100 ms before their database call, so their callers continue at once and cannot await the write.
 * Most lookups go by schedule, market and user ids, matching LocalDBManager's queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALTETRO
{
    /// <summary>
    /// Offline Data Access Manager
    /// </summary>
    public partial class OfflineDataAccessManager
    {
        #region Public Methods

        /// <summary>
        /// Returns one view model per stored schedule for this market and exam type, or an empty
        /// list when there are none. The body has no await, so the returned task is already
        /// complete.
        /// </summary>
        public async Task<List<AssesmentViewModel>> AssessmentScheduleExists(int marketId, string examType)
        {
            List<AssesmentViewModel> Assessmentdetails = new List<AssesmentViewModel>();
            var Assessmentmain = App.LocalDBManager.GetAssessmentScheduleDetailsbyMarket(marketId, examType);
            if (Assessmentmain?.Count > 0)
            {
                foreach (AssessmentSchedule item in Assessmentmain)
                {
                    AssesmentViewModel AssessmentViewModelObj = new AssesmentViewModel();
                    AssessmentViewModelObj.AssessmentScheduleId = item.AssessmentScheduleID;
                    AssessmentViewModelObj.AssessmentCode = item.AssessmentCode;
                    AssessmentViewModelObj.StatusId = item.StatusId;
                    AssessmentViewModelObj.AssessmentTitle = item.AssessmentTitle;
                    AssessmentViewModelObj.StatusDescription = item.Status;
                    // The dates cross over. The view model's ScheduleStartDate and ScheduleEndDate
                    // take the record's StartDate and EndDate. Its StartDate and EndDate take the
                    // record's ScheduleStartDate and ScheduleEndDate.
                    AssessmentViewModelObj.ScheduleStartDate = item.StartDate;
                    AssessmentViewModelObj.ScheduleEndDate = item.EndDate;
                    AssessmentViewModelObj.StartDate = item.ScheduleStartDate;
                    AssessmentViewModelObj.EndDate = item.ScheduleEndDate;
                    AssessmentViewModelObj.FName = item.FName;
                    AssessmentViewModelObj.LName = item.LName;
                    AssessmentViewModelObj.Name = item.Name;
                    AssessmentViewModelObj.UserId = item.UserID;
                    AssessmentViewModelObj.Duration = item.Duration;
                    AssessmentViewModelObj.IsShowResultToAttendees = item.IsShowResultToAttendees;
                    AssessmentViewModelObj.MarketId = item.MarketId;
                    AssessmentViewModelObj.ExamType = item.ExamType;
                    AssessmentViewModelObj.RemainingPercentage = item.RemainingPercentage;
                    AssessmentViewModelObj.TimeTakenInSeconds = item.TimeTakenInSeconds;
                    // TimeRemainingInSeconds feeds RemainingTime, and TotalRemainingTime feeds
                    // TotalTeamRemainingTime, so the names differ between the two types.
                    AssessmentViewModelObj.RemainingTime = item.TimeRemainingInSeconds;
                    AssessmentViewModelObj.AttendeeStartDate = item.AttendeeStartDate;
                    AssessmentViewModelObj.AttendeeEndDate = item.AttendeeEndDate;
                    AssessmentViewModelObj.AttendeeScheduleExamID = item.AttendeeScheduleExamID;
                    AssessmentViewModelObj.ChosenLanguage = item.ChosenLanguage;
                    AssessmentViewModelObj.TotalQuestions = item.TotalQuestions;
                    AssessmentViewModelObj.Designation = item.Designation;
                    AssessmentViewModelObj.TotalTeamRemainingTime = item.TotalRemainingTime;
                    AssessmentViewModelObj.AssessmentScheduleExamId = item.AssessmentScheduleExamId;
                    AssessmentViewModelObj.CompletedPercentage = item.CompletedPercentage;
                    AssessmentViewModelObj.SyncPercentage = item.SyncPercentage;
                    Assessmentdetails.Add(AssessmentViewModelObj);
                }
            }
            return Assessmentdetails;
        }        

        /// <summary>
        /// Returns the first matching schedule, or a new empty AssessmentSchedule when none
        /// matches, so callers always get a non-null object.
        /// </summary>
        public AssessmentSchedule GetAssessmentById(int assessmentScheduleId, int marketId, int userId)
        {
            AssessmentSchedule Assessmentschedule = new AssessmentSchedule();
            var Assessmentmain = App.LocalDBManager.GetAssessmentScheduleDetailsbyId(assessmentScheduleId, marketId, userId);
            if (Assessmentmain?.Count > 0)
            {
                Assessmentschedule = Assessmentmain[0];
            }
            return Assessmentschedule;
        }

        /// <summary>
        /// Copies the arguments into a new schedule record and stores it after a 100 ms delay.
        /// AudioFileName, TotalQuestions, ChosenLanguage and the progress fields are not set here.
        /// </summary>
        public async void InsertAssessmentDetails(string AssessmentCode, int AssessmentscheduleId, string Status, int StatusId, string AssessmentTitle, int MarketId,
            System.DateTime ScheduleStartDate, System.DateTime ScheduleEndDate, System.Nullable<System.DateTime> StartDate, System.Nullable<System.DateTime> EndDate,
            string Duration, bool ShowResultToAttendees, string ExamType, string FName, string LName, string Name, int UserID, string designation, int assessmentScheduleExamId)
        {
            AssessmentSchedule temp = new AssessmentSchedule()
            {
                AssessmentScheduleExamId = assessmentScheduleExamId,
                AssessmentCode = AssessmentCode,
                AssessmentScheduleID = AssessmentscheduleId,
                Status = Status,
                StatusId = StatusId,
                AssessmentTitle = AssessmentTitle,
                MarketId = MarketId,
                ScheduleStartDate = ScheduleStartDate,
                ScheduleEndDate = ScheduleEndDate,
                StartDate = StartDate,
                EndDate = EndDate,
                Duration = Duration,
                IsShowResultToAttendees = ShowResultToAttendees,
                ExamType = ExamType,
                FName = FName,
                LName = LName,
                Name = Name,
                UserID = UserID,
                Designation = designation
            };
            await Task.Delay(100);
            App.LocalDBManager.InsertAssessmentDetails(temp);
        }

        /// <summary>
        /// Sets the audio file on the first stored schedule for the row's ids and passes it to
        /// LocalDBManager.InsertAssessmentDetails after 100 ms. Nothing happens when no schedule is
        /// stored.
        /// </summary>
        public async void UpdateAssessmentAudioFile(AssesmentViewModel temp, string audioFileUrl)
        {
            var Assessmentschedule = App.LocalDBManager.GetAssessmentScheduleDetailsbyId(temp.AssessmentScheduleId, temp.MarketId, temp.UserId)?.FirstOrDefault();
            if (Assessmentschedule != null)
            {
                Assessmentschedule.AudioFileName = audioFileUrl;
                await Task.Delay(100);
                App.LocalDBManager.InsertAssessmentDetails(Assessmentschedule);
            }
        }

        /// <summary>
        /// Writes the given schedule through LocalDBManager.InsertAssessmentDetails after 100 ms.
        /// The page model calls it after changing TotalQuestions, ChosenLanguage or SyncPercentage.
        /// </summary>
        public async void UpdateAssessmentQuestions(AssessmentSchedule Assessmentschedule)
        {
            await Task.Delay(100);
            App.LocalDBManager.InsertAssessmentDetails(Assessmentschedule);
        }

        /// <summary>
        /// Inserts the downloaded question rows in list order after a 100 ms delay.
        /// </summary>
        public async void SaveQuestionsAndAnswers(List<AssesmentViewModel> ListQuestionPackage, int marketId, int UserId)
        {
            await Task.Delay(100);
            App.LocalDBManager.InsertQuestionAnswerDetail(ListQuestionPackage);
        }

        /// <summary>
        /// Delegates to InsertCompledtedAssessmentQuestionAnswerDetail after 100 ms. That method
        /// updates only the stored rows that match incoming ones.
        /// </summary>
        public async void SaveCompletedQuestionsAndAnswers(List<AssesmentViewModel> ListQuestionPackage, int marketId, int UserId, int assessmentScheduleId)
        {
            await Task.Delay(100);
            App.LocalDBManager.InsertCompledtedAssessmentQuestionAnswerDetail(ListQuestionPackage, marketId, UserId,assessmentScheduleId);
        }

        /// <summary>
        /// Sets Attempted to 1 on every stored question row for the ids and writes the list through
        /// InsertQuestionAnswerDetail. Nothing is written when no rows are stored.
        /// </summary>
        public async void SaveTimeAttended(int assessmentScheduleId, int marketId, int userId)
        {
            var localexamtable = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, marketId, userId);
            if (localexamtable.Count > 0)
            {
                localexamtable.ToList().ForEach(x => x.Attempted = 1);
                await Task.Delay(100);
                App.LocalDBManager.InsertQuestionAnswerDetail(localexamtable);                
            }
        }
        
        public void SaveQuestionsAudioAnswers(AssesmentViewModel ListQuestionPackage)
        {
              // Applies a recorded audio answer to the stored row that matches on package, bank
              // and assessment question ids. Any exception from the lookup, the parsing or the
              // storage is caught and dropped, so callers get no sign that the answer was not
              // saved.
              try
            {
                var localdata = App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(ListQuestionPackage.AssessmentScheduleId, ListQuestionPackage.MarketId, ListQuestionPackage.UserId);
                var localObj = localdata.Where(l => l.QuestionPackageId == ListQuestionPackage.QuestionPackageId && l.QuestionBankId == ListQuestionPackage.QuestionBankId && l.AssessmentQuestionId == ListQuestionPackage.AssessmentQuestionId).FirstOrDefault();

                if (localObj != null)
                {

                    if (ListQuestionPackage.IsMyanswerRecorded == null)
                    {
                        localObj.IsMyanswerRecorded = true;
                    }
                    else
                    {
                        localObj.IsMyanswerRecorded = (bool)ListQuestionPackage.IsMyanswerRecorded;
                    }
                    var ChildQuestions = localdata.Where(l => l.ChildQuestionId == ListQuestionPackage.QuestionBankId).ToList();
                    #region when Childquestion has more than one
                    if (ChildQuestions != null)
                    {
                        if (ChildQuestions?.Count != 0)
                        {
                            for (int j = 0; j < ChildQuestions.Count; j++)
                            {
                                // Child rows with no id list are skipped. RemoveEmptyEntries drops
                                // the blanks left by repeated spaces before each id is parsed.
                                if (string.IsNullOrEmpty(ChildQuestions[j].GroupAssessmentQuestionProposalIds))
                                    continue;
                                var groupedList = ChildQuestions[j].GroupAssessmentQuestionProposalIds.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var item in groupedList)
                                {
                                    int id = Int32.Parse(item.ToString());
                                    if (ListQuestionPackage.AssessmentQuestionId == id)
                                    {
                                        // A child whose list contains this question's id supplies
                                        // the document, upload time, file name and recorded flag.
                                        // If several children list it, the last one wins.
                                        localObj.AssessmentDocument = ChildQuestions[j].AssessmentDocument;
                                        localObj.AnswerAudioUploadTime = ChildQuestions[j].AnswerAudioUploadTime;
                                        localObj.OriginalFileName = ChildQuestions[j].OriginalFileName;
                                        localObj.IsMyanswerRecorded = ChildQuestions[j].IsMyanswerRecorded;
                                    }
                                }
                            }

                        }
                    }
                    #endregion
                    // The whole list read above, not just the changed row, is passed to
                    // InsertQuestionAnswerDetail.
                    App.LocalDBManager.InsertQuestionAnswerDetail(localdata);
                }
            }
            catch (System.Exception)
            {
               
            }


        }

        /// <summary>
        /// Returns the first matching schedule's AudioFileName, or an empty string when no schedule
        /// is stored.
        /// </summary>
        public string GetAudioFileUrl(int assessmentScheduleId, int marketId, int userId)
        {
            string url = "";
            var dummy = App.LocalDBManager.GetAssessmentScheduleDetailsbyId(assessmentScheduleId, marketId, userId);
            if (dummy != null)
            {
                if(dummy.Count>0)
                    url = dummy[0].AudioFileName;
            }
            return url;
        }

        /// <summary>
        /// The argument order differs from the callee: this method takes (schedule, user, market)
        /// and passes (schedule, market, user).
        /// </summary>
        public List<AssesmentViewModel> GetAssessmentQuestions(int assessmentScheduleId,int userId,int marketId)
        {
            List<AssesmentViewModel> Assessmentdetails = new List<AssesmentViewModel>();
            Assessmentdetails= App.OfflineDataAccessManager.GetQuestionAnswerDetailbyId(assessmentScheduleId, marketId, userId);


            return Assessmentdetails;
        }

        /// <summary>
        /// Returns the questions with Attempted set for this schedule and user across all markets.
        /// GetAssessments treats an empty result as "no attempted answers" when deciding whether a
        /// finished or expired item can be dropped.
        /// </summary>
        public List<AssesmentViewModel> GetCompletedAssessmentQuestionsByAssessment(int assessmentScheduleId, int userId)
        {
            List<AssesmentViewModel> Assessmentdetails = new List<AssesmentViewModel>();
            Assessmentdetails = App.LocalDBManager.GetQuestionAndAnswerDetailsBasedOnAttemptedNotNull(assessmentScheduleId, userId);
            
            return Assessmentdetails;
        }

        /// <summary>
        /// Deletes the schedule row first, then its question rows; both calls run synchronously.
        /// </summary>
        public void DeleteSynchedAssessment(int MarketId, int AssessmentScheduleID, int UserID)
        {
            App.LocalDBManager.DeleteScheduleDetails(MarketId,AssessmentScheduleID,UserID);
            App.LocalDBManager.DeleteExamDetails(MarketId, AssessmentScheduleID, UserID);
        }
        #endregion
    }
}
