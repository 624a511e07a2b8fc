/*
 * Server stand-in: assessments (type E), coaching (V) and, through the same tables, performance
 * enhancement (P). A schedule has levels, a level sections, a section questions (QuestionBank rows
 * placed by AssessmentQuestion) and a question its choices; a schedule is given to a user by a
 * UserAssessment row (its AssessmentScheduleExamId is the user's exam). For V the user's supervisor
 * takes it for the user. The answers the app sends are stored as UserAnswer rows, marked against
 * the right choices, and the UserAssessment's status and score follow.
 */
using System.Text.Json;

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public List<AssessmentSchedule> AssessmentSchedules { get; set; } = new List<AssessmentSchedule>();
        public List<AssessmentLevel> AssessmentLevels { get; set; } = new List<AssessmentLevel>();
        public List<AssessmentSection> AssessmentSections { get; set; } = new List<AssessmentSection>();
        public List<QuestionBank> QuestionBanks { get; set; } = new List<QuestionBank>();
        public List<AssessmentQuestion> AssessmentQuestions { get; set; } = new List<AssessmentQuestion>();
        public List<Choice> Choices { get; set; } = new List<Choice>();
        public List<UserAssessment> UserAssessments { get; set; } = new List<UserAssessment>();
        public List<UserAnswer> UserAnswers { get; set; } = new List<UserAnswer>();
        public List<AssessmentAttachment> AssessmentAttachments { get; set; } = new List<AssessmentAttachment>();
    }

    /// <summary>Status codes of a user's assessment, as the app compares them (Constants.Status, SubStatus ...).</summary>
    public static class AssessmentStatus
    {
        public const int Open = 1, InProgress = 2, Completed = 4, Assigned = 5, NotAttended = 6, Submitted = 7, Reopened = 9;

        public static string Description(int statusId) => statusId switch
        {
            Open => "Open", InProgress => "In-progress", Completed => "Completed", Assigned => "Assigned",
            NotAttended => "Not Attended", Submitted => "Submitted", Api.Rated => "Evaluated", Reopened => "Reopened", _ => "",
        };
    }

    public class AssessmentSchedule
    {
        public int AssessmentScheduleId { get; set; }
        public string AssessmentCode { get; set; }
        public string AssessmentTitle { get; set; }
        /// <summary>The number of questions the schedule announces; the placed questions when 0.</summary>
        public int TotalQuestions { get; set; }
        /// <summary>E assessment, V coaching, P performance enhancement.</summary>
        public string ExamType { get; set; }
        public int MarketId { get; set; }
        public string Role { get; set; }
        /// <summary>The time limit as HH:mm:ss; null or "00:00:00" for none.</summary>
        public string Duration { get; set; }
        public bool IsShowResultToAttendees { get; set; }
        public bool IsScoreCalculationRequired { get; set; } = true;
        public bool IsMobileDownload { get; set; } = true;
        /// <summary>P percentage, S score: how the results show a mark.</summary>
        public string DisplayFormat { get; set; } = "P";
        public int CreatedBy { get; set; }
        /// <summary>Days from the start of the run; turned into the dates below.</summary>
        public int StartInDays { set { ScheduleStartDate = DateTime.Today.AddDays(value); } }
        public int EndInDays { set { ScheduleEndDate = DateTime.Today.AddDays(value).AddHours(23).AddMinutes(59); } }
        public DateTime ScheduleStartDate { get; set; } = DateTime.Today.AddDays(-1);
        public DateTime ScheduleEndDate { get; set; } = DateTime.Today.AddDays(30);
    }

    public class AssessmentLevel
    {
        public int LevelId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public string LevelDescription { get; set; }
        public int LevelWeightage { get; set; } = 100;
        public bool IsLevelEligibilityQualificationRequired { get; set; }
        public int LevelEligibilityQualificationValue { get; set; }
    }

    public class AssessmentSection
    {
        public int SectionId { get; set; }
        public int LevelId { get; set; }
        public string SectionDescription { get; set; }
        public int sectionWeightage { get; set; } = 100;
        public bool IsSectionEligibilityQualificationRequired { get; set; }
        public int SectionEligibilityQualificationValue { get; set; }
    }

    /// <summary>A question, named as the app's QuestionBank; MobileQuestionType 1-6 picks its template.</summary>
    public class QuestionBank
    {
        public int QuestionBankId { get; set; }
        public int? QuestionareTypeId { get; set; }
        public int? QuestionTypeId { get; set; }
        public int MobileQuestionType { get; set; }
        public int? SectionId { get; set; }
        public int? LevelId { get; set; }
        public int? CategoryId { get; set; }
        public int? SubCategoryId { get; set; }
        public string QuestionText { get; set; }
        public string RegionalLanguageQuestionText { get; set; }
        public bool IsRegionalLanguage { get; set; }
        public int? DefaultScore { get; set; }
        public bool IsSuffleChoice { get; set; }
        public int? ChoiceTypeId { get; set; }
        public bool IsAllMandatory { get; set; }
        public bool IsAllowMultipleAnswer { get; set; }
        /// <summary>A child question: shown only when a choice names it (Choice.ChildQuestionId).</summary>
        public bool IsHide { get; set; }
        public int? MarketId { get; set; }
        public bool IsPerformanceEnhancement { get; set; }
    }

    /// <summary>A question placed in a schedule's section; with AssessmentScheduleExamId set, for that exam only.</summary>
    public class AssessmentQuestion
    {
        public int AssessmentQuestionId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public int QuestionBankId { get; set; }
        public int SectionId { get; set; }
        public int QuestionOrder { get; set; }
        public int AssessmentScheduleExamId { get; set; }
    }

    public class Choice
    {
        public int ChoiceId { get; set; }
        public int QuestionBankId { get; set; }
        public string ChoiceText { get; set; }
        public string RegionalLanguageChoiceText { get; set; }
        public bool CorrectAnswer { get; set; }
        /// <summary>The score this choice gives (agree or disagree scales); the question's DefaultScore when null.</summary>
        public int? answerScore { get; set; }
        /// <summary>The child question this choice opens, 0 for none.</summary>
        public int ChildQuestionId { get; set; }
    }

    /// <summary>A schedule given to a user: one exam (AssessmentScheduleExamId) with its state.</summary>
    public class UserAssessment
    {
        public int UserAssessmentId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public int UserId { get; set; }
        public int MarketId { get; set; }
        /// <summary>Who answers it: the user (E, P) or, for coaching (V), the supervisor.</summary>
        public int EvaluatorId { get; set; }
        public int AssignedBy { get; set; }
        public int StatusId { get; set; } = AssessmentStatus.Open;
        /// <summary>Seconds taken so far.</summary>
        public int TimeTaken { get; set; }
        public int ChosenLanguage { get; set; }
        public int? UserScore { get; set; }
        public int? TotalScore { get; set; }
        public decimal? Percentage { get; set; }
        /// <summary>Results the server computed (2) or not yet (0).</summary>
        public int SchedullerStatus { get; set; }
        public DateTime? CompletedDate { get; set; }
        public DateTime Updated { get; set; } = DateTime.Now;
    }

    /// <summary>One answered choice (or text) of a question in a user's exam, marked when stored.</summary>
    public class UserAnswer
    {
        public int UserAnswerId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public int UserId { get; set; }
        public int QuestionBankId { get; set; }
        public int? ChoiceId { get; set; }
        public bool? ChoosedAnswer { get; set; }
        public bool? IsAgree { get; set; }
        /// <summary>Fill in the blank: the chosen text; free text: the text written.</summary>
        public string AnsweredText { get; set; }
        public string FreeTextDescription { get; set; }
        public int? Score { get; set; }
        public bool? IsCorrectAnswer { get; set; }
        public string Section { get; set; }
        public int? SectionId { get; set; }
        public int? LevelId { get; set; }
    }

    /// <summary>A schedule's attachment; FilePath is under files/.</summary>
    public class AssessmentAttachment
    {
        public int AssessmentAttachmentId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public string OriginalFileName { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public int IsActive { get; set; } = 1;
    }

    /// <summary>An answer row as the app sends it (the fields of its AssesmentViewModel that the server keeps).</summary>
    public class AnswerRow
    {
        public int AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public int UserId { get; set; }
        public int? QuestionBankId { get; set; }
        public int? ChoiceId { get; set; }
        public bool? ChoosedAnswer { get; set; }
        public bool? IsAgree { get; set; }
        public string ChoiceText { get; set; }
        public string FreeTextDescription { get; set; }
        public string Section { get; set; }
    }

    public partial class Api
    {
        AssessmentSchedule ScheduleOf(UserAssessment exam) => db.AssessmentSchedules.FirstOrDefault(s => s.AssessmentScheduleId == exam.AssessmentScheduleId);

        /// <summary>A user's exam, by its id.</summary>
        UserAssessment ExamOf(int examId) => db.UserAssessments.FirstOrDefault(x => x.AssessmentScheduleExamId == examId);

        /// <summary>The questions of an exam: those placed for every user of the schedule and those placed for this exam.</summary>
        List<(AssessmentQuestion Place, QuestionBank Question)> QuestionsOf(UserAssessment exam) =>
            db.AssessmentQuestions.Where(q => q.AssessmentScheduleId == exam.AssessmentScheduleId && (q.AssessmentScheduleExamId == 0 || q.AssessmentScheduleExamId == exam.AssessmentScheduleExamId))
                .Select(q => (q, db.QuestionBanks.FirstOrDefault(b => b.QuestionBankId == q.QuestionBankId))).Where(x => x.Item2 != null).ToList();

        int TotalQuestionsOf(UserAssessment exam) =>
            ScheduleOf(exam) is { TotalQuestions: > 0 } s ? s.TotalQuestions : QuestionsOf(exam).Count(x => !x.Question.IsHide);

        static string NoLimit(string duration) => duration ?? string.Empty;

        /// <summary>The user who answers an exam: the user, or for coaching the supervisor.</summary>
        static string ExamTypeOf(string type, string from) =>
            type != null && type.Contains("RATING", StringComparison.OrdinalIgnoreCase) ? "P" : from == "Team" ? "V" : "E";

        /// <summary>(userId, marketId, from My/Team, type EXAM/TEAMEVALMOBILE/MyRATING/TEAMRATING, submit, evaluate, notEvaluate, evaluating):
        /// the user's own exams (My), or the exams the user takes or rates for the team (Team), not ended, open or under way;
        /// the completed ones with CompletedPercentage 100, so that the phone drops its copy.</summary>
        public object GetAssessmentList(Args a)
        {
            int userId = a.I(0), marketId = a.I(1);
            string from = a.S(2), type = a.S(3), examType = ExamTypeOf(type, from);
            bool team = from == "Team";
            var rows = new List<object>();
            int serialNo = 1;
            foreach (var exam in db.UserAssessments.Where(x => x.MarketId == marketId))
            {
                var schedule = ScheduleOf(exam);
                var user = db.Users.FirstOrDefault(u => u.UserId == exam.UserId);
                if (schedule == null || user == null || schedule.ExamType != examType || schedule.ScheduleEndDate < DateTime.Today || schedule.ScheduleStartDate > DateTime.Now)
                    continue;
                bool mine = examType == "P" && team ? user.SupervisorId == userId && exam.UserId != userId
                    : team ? exam.EvaluatorId == userId && exam.UserId != userId : exam.UserId == userId && exam.EvaluatorId == userId;
                bool done = exam.StatusId == AssessmentStatus.Completed || exam.StatusId == AssessmentStatus.Submitted;
                bool rating = examType == "P" && team;
                if (!mine || (rating ? exam.StatusId != AssessmentStatus.Submitted && exam.StatusId != AssessmentStatus.Reopened : exam.StatusId == AssessmentStatus.NotAttended))
                    continue;
                int total = TotalQuestionsOf(exam);
                int answered = db.UserAnswers.Where(x => x.AssessmentScheduleExamId == exam.AssessmentScheduleExamId).Select(x => x.QuestionBankId).Distinct()
                    .Count(q => db.QuestionBanks.Any(b => b.QuestionBankId == q && !b.IsHide));
                rows.Add(new
                {
                    schedule.AssessmentScheduleId,
                    exam.AssessmentScheduleExamId,
                    schedule.AssessmentCode,
                    schedule.AssessmentTitle,
                    schedule.Role,
                    ExamType = type,
                    exam.MarketId,
                    exam.UserId,
                    FName = user.FirstName,
                    LName = user.LastName,
                    Name = user.FirstName + " " + user.LastName,
                    user.Designation,
                    schedule.ScheduleStartDate,
                    schedule.ScheduleEndDate,
                    StartDate = schedule.ScheduleStartDate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture),
                    EndDate = schedule.ScheduleEndDate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture),
                    Duration = NoLimit(schedule.Duration),
                    exam.StatusId,
                    StatusDescription = AssessmentStatus.Description(exam.StatusId),
                    TotalQuestions = total,
                    Attendedquestions = answered,
                    TimeTakenInSeconds = exam.TimeTaken,
                    exam.ChosenLanguage,
                    schedule.IsShowResultToAttendees,
                    schedule.IsMobileDownload,
                    schedule.IsScoreCalculationRequired,
                    schedule.DisplayFormat,
                    AssessmentSerialNo = serialNo++,
                    CompletedPercentage = done ? 100 : 0,
                    SyncPercentage = total == 0 ? 0 : Math.Min(100, answered * 100 / total),
                    Score = exam.UserScore,
                    exam.Percentage,
                });
            }
            return rows;
        }

        /// <summary>(scheduleId, userId, marketId, examId, subType A/M): the exam's questions, one row per choice; a child
        /// question (shown only when a choice opens it) comes with IsHide and QuestionOrder 0.</summary>
        public object GetAssessmentQuestion(Args a)
        {
            var exam = ExamOf(a.I(3));
            if (exam == null || exam.UserId != a.I(1))
                return new List<object>();
            var schedule = ScheduleOf(exam);
            var user = db.Users.First(u => u.UserId == exam.UserId);
            int total = TotalQuestionsOf(exam);
            var rows = new List<object>();
            foreach (var (place, question) in QuestionsOf(exam))
            {
                var section = db.AssessmentSections.FirstOrDefault(s => s.SectionId == place.SectionId);
                var level = db.AssessmentLevels.FirstOrDefault(l => l.LevelId == section?.LevelId);
                foreach (var choice in db.Choices.Where(c => c.QuestionBankId == question.QuestionBankId))
                    rows.Add(new
                    {
                        schedule.AssessmentCode,
                        schedule.AssessmentTitle,
                        schedule.Role,
                        Level = level?.LevelDescription,
                        LevelId = level?.LevelId ?? 0,
                        Section = section?.SectionDescription,
                        Duration = NoLimit(schedule.Duration),
                        place.AssessmentQuestionId,
                        schedule.AssessmentScheduleId,
                        exam.AssessmentScheduleExamId,
                        question.QuestionBankId,
                        question.QuestionareTypeId,
                        question.QuestionTypeId,
                        question.MobileQuestionType,
                        SequenceNo = place.QuestionOrder,
                        QuestionOrder = question.IsHide ? 0 : place.QuestionOrder,
                        question.IsHide,
                        question.QuestionText,
                        question.RegionalLanguageQuestionText,
                        question.IsRegionalLanguage,
                        question.DefaultScore,
                        question.IsSuffleChoice,
                        question.ChoiceTypeId,
                        question.IsAllMandatory,
                        question.IsAllowMultipleAnswer,
                        choice.ChoiceId,
                        choice.ChoiceText,
                        choice.RegionalLanguageChoiceText,
                        choice.answerScore,
                        choice.ChildQuestionId,
                        choice.CorrectAnswer,
                        IsCorrectAnswer = choice.CorrectAnswer,
                        UserType = user.Designation,
                        TotalQuestions = total,
                        schedule.ScheduleStartDate,
                        schedule.ScheduleEndDate,
                        StartDate = schedule.ScheduleStartDate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture),
                        EndDate = schedule.ScheduleEndDate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture),
                        FName = user.FirstName,
                        LName = user.LastName,
                        Name = user.FirstName + " " + user.LastName,
                        exam.UserId,
                        exam.MarketId,
                        exam.StatusId,
                        StatusDescription = AssessmentStatus.Description(exam.StatusId),
                    });
            }
            return rows;
        }

        /// <summary>(userId, userAssessmentId): the exam's status for a notification, and whether the user is the one assessed; the exam id only for a performance enhancement (P), which the inbox opens on its own pages.</summary>
        public object GetAssessmentDetails(Args a)
        {
            var exam = db.UserAssessments.FirstOrDefault(x => x.UserAssessmentId == a.I(1));
            var enhancement = exam != null && db.AssessmentSchedules.Any(s => s.AssessmentScheduleId == exam.AssessmentScheduleId && s.ExamType == "P");
            return exam == null ? null : new { exam.StatusId, AssessmentScheduleExamId = enhancement ? exam.AssessmentScheduleExamId : (int?)null, IsAssignedUser = exam.UserId == a.I(0) };
        }

        /// <summary>The rows of an argument that is one answer or a list of them.</summary>
        static List<AnswerRow> AnswerRows(Args a, int i)
        {
            var one = a.Get<JsonElement>(i);
            return one.ValueKind == JsonValueKind.Array ? one.Deserialize<List<AnswerRow>>(Backend.Json)
                : one.ValueKind == JsonValueKind.Object ? new List<AnswerRow> { one.Deserialize<AnswerRow>(Backend.Json) } : new List<AnswerRow>();
        }

        /// <summary>Stores the answered rows in the exam, marked against the right choices; a new choice of a one-answer question replaces the old.</summary>
        void StoreAnswers(UserAssessment exam, List<AnswerRow> rows)
        {
            foreach (var row in rows)
            {
                var question = db.QuestionBanks.FirstOrDefault(q => q.QuestionBankId == row.QuestionBankId);
                var choice = db.Choices.FirstOrDefault(c => c.ChoiceId == row.ChoiceId && c.QuestionBankId == row.QuestionBankId);
                bool freeText = question?.QuestionareTypeId == 5;
                if (question == null || choice == null || (freeText ? string.IsNullOrWhiteSpace(row.FreeTextDescription) : row.ChoosedAnswer != true))
                    continue;
                bool agree = question.QuestionareTypeId == 4;
                bool oneAnswer = !agree && question.QuestionTypeId != 1;
                db.UserAnswers.RemoveAll(x => x.AssessmentScheduleExamId == exam.AssessmentScheduleExamId && x.QuestionBankId == question.QuestionBankId && (oneAnswer || x.ChoiceId == choice.ChoiceId));
                bool? correct = freeText ? null : agree ? row.IsAgree == choice.CorrectAnswer : choice.CorrectAnswer;
                var section = db.AssessmentSections.FirstOrDefault(s => s.SectionId == question.SectionId);
                db.UserAnswers.Add(new UserAnswer
                {
                    UserAnswerId = db.UserAnswers.Select(x => x.UserAnswerId).DefaultIfEmpty().Max() + 1,
                    AssessmentScheduleExamId = exam.AssessmentScheduleExamId,
                    AssessmentScheduleId = exam.AssessmentScheduleId,
                    UserId = exam.UserId,
                    QuestionBankId = question.QuestionBankId,
                    ChoiceId = choice.ChoiceId,
                    ChoosedAnswer = true,
                    IsAgree = agree ? row.IsAgree : null,
                    AnsweredText = freeText ? null : choice.ChoiceText,
                    FreeTextDescription = freeText ? row.FreeTextDescription : null,
                    IsCorrectAnswer = correct,
                    Score = correct != true ? 0 : agree ? choice.answerScore ?? 0 : question.QuestionTypeId == 1 ? 0 : question.DefaultScore ?? 0,
                    Section = row.Section,
                    SectionId = question.SectionId,
                    LevelId = section?.LevelId ?? question.LevelId,
                });
            }
            if (exam.StatusId == AssessmentStatus.Open || exam.StatusId == AssessmentStatus.Reopened)
                exam.StatusId = AssessmentStatus.InProgress;
            exam.Updated = DateTime.Now;
        }

        /// <summary>A question's marks in an exam (got, out of); a free text one counts for none.</summary>
        (int Got, int Of) Marks(UserAssessment exam, QuestionBank question)
        {
            var answers = db.UserAnswers.Where(x => x.AssessmentScheduleExamId == exam.AssessmentScheduleExamId && x.QuestionBankId == question.QuestionBankId).ToList();
            var choices = db.Choices.Where(c => c.QuestionBankId == question.QuestionBankId).ToList();
            if (question.QuestionareTypeId == 5)
                return (0, 0);
            if (question.QuestionareTypeId == 4)
                return (answers.Sum(x => x.Score ?? 0), choices.Sum(c => c.answerScore ?? 0));
            int of = question.DefaultScore ?? 0;
            if (question.QuestionTypeId == 1)
                return (answers.Count > 0 && answers.Select(x => x.ChoiceId).OrderBy(x => x).SequenceEqual(choices.Where(c => c.CorrectAnswer).Select(c => (int?)c.ChoiceId).OrderBy(x => x)) ? of : 0, of);
            return (answers.Sum(x => x.Score ?? 0), of);
        }

        /// <summary>Completes an exam: its score from the stored answers (a child question counts when answered), and the other party told.</summary>
        void Complete(UserAssessment exam)
        {
            var schedule = ScheduleOf(exam);
            var marks = QuestionsOf(exam).Select(x => x.Question)
                .Where(q => !q.IsHide || db.UserAnswers.Any(u => u.AssessmentScheduleExamId == exam.AssessmentScheduleExamId && u.QuestionBankId == q.QuestionBankId))
                .Select(q => Marks(exam, q)).ToList();
            exam.UserScore = marks.Sum(m => m.Got);
            exam.TotalScore = marks.Sum(m => m.Of);
            exam.Percentage = exam.TotalScore > 0 ? Math.Round(100m * exam.UserScore.Value / exam.TotalScore.Value, 2) : 0;
            exam.StatusId = schedule.ExamType == "P" ? AssessmentStatus.Submitted : AssessmentStatus.Completed;
            exam.SchedullerStatus = 2;
            exam.CompletedDate = DateTime.Now;
            var user = db.Users.FirstOrDefault(u => u.UserId == exam.UserId);
            string name = user?.FirstName + " " + user?.LastName;
            if (schedule.ExamType == "V")
                Notify(exam.UserId, "AE", schedule.AssessmentTitle, $"Your coaching {schedule.AssessmentTitle} has been completed.", exam.AssessmentScheduleId, 0, exam.MarketId, exam.UserAssessmentId);
            else if (user?.SupervisorId is int supervisor)
                Notify(supervisor, "A", schedule.AssessmentTitle, $"{name} has completed {schedule.AssessmentTitle}.", exam.AssessmentScheduleId, 0, exam.MarketId, exam.UserAssessmentId);
        }

        /// <summary>(answer, userId, marketId, timeTaken, chosenLanguage, considertime, isNotification, languageId, notify answer,
        /// notify marketId, examId): stores one answer (or a list); the notifying call is the last, which completes the exam.</summary>
        public object SyncAssessmentToServer(Args a)
        {
            var rows = AnswerRows(a, 0);
            var first = rows.FirstOrDefault() ?? AnswerRows(a, 8).FirstOrDefault();
            var exam = first == null ? null : ExamOf(a.I(10));
            if (exam == null)
                return "FAILED";
            StoreAnswers(exam, rows);
            exam.TimeTaken = a.I(3);
            exam.ChosenLanguage = a.I(4);
            if (a.B(6))
                Complete(exam);
            return Success;
        }

        /// <summary>(answers, userId, marketId, timeTaken, chosenLanguage, considertime, languageId, isCompleted, examId): a whole exam at once.</summary>
        public object SyncFullAssessmentToServer(Args a)
        {
            var rows = AnswerRows(a, 0);
            var exam = rows.Count == 0 ? null : ExamOf(a.I(8));
            if (exam == null)
                return "FAILED";
            StoreAnswers(exam, rows);
            exam.TimeTaken = a.I(3);
            exam.ChosenLanguage = a.I(4);
            if (a.I(7) == 1)
                Complete(exam);
            return Success;
        }

        /// <summary>(scheduleId): the schedule's attachments.</summary>
        public object GetAssessmentAttachment(Args a) =>
            db.AssessmentAttachments.Where(x => x.AssessmentScheduleId == a.I(0) && x.IsActive == 1).ToList();

        /// <summary>(file path under files/): the file as base64, or the text the app shows for a path not found.</summary>
        public object DownloadAttachement(Args a)
        {
            var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "files"));
            var path = Path.GetFullPath(Path.Combine(root, a.S(0) ?? string.Empty));
            return path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : "Please verify the path";
        }

        /// <summary>The exams of a type in a market, as the dashboard counts them.</summary>
        IEnumerable<UserAssessment> ExamsOfType(int marketId, string type) => db.UserAssessments.Where(x => x.MarketId == marketId && ScheduleOf(x)?.ExamType == type);

        /// <summary>Counts of a set of exams by status, with percentages of the whole; a submitted enhancement is being
        /// evaluated while its schedule runs (it is on the rating list) and not evaluated once the schedule has ended.</summary>
        List<DashboardCounts> Counts(List<UserAssessment> exams)
        {
            int Count(params int[] statuses) => exams.Count(x => statuses.Contains(x.StatusId));
            decimal? Share(int count) => exams.Count == 0 ? 0 : Math.Round(100m * count / exams.Count, 2);
            int completed = Count(AssessmentStatus.Completed), inProgress = Count(AssessmentStatus.InProgress, AssessmentStatus.Reopened),
                open = Count(AssessmentStatus.Open), notAttended = Count(AssessmentStatus.NotAttended), submitted = Count(AssessmentStatus.Submitted),
                notEvaluated = exams.Count(x => x.StatusId == AssessmentStatus.Submitted && ScheduleOf(x).ScheduleEndDate < DateTime.Now);
            return new List<DashboardCounts>
            {
                new DashboardCounts
                {
                    TotalCount = exams.Count, CompletedCount = completed, InprogressCount = inProgress, OpenCount = open, NotAttendedCount = notAttended,
                    SubmittedCount = submitted, EvaluatingCount = submitted - notEvaluated, EvaluatedCount = Count(Api.Rated), NotEvaluatedCount = notEvaluated,
                    CompletedPercentage = Share(completed), InprogressPercentage = Share(inProgress), OpenPercentage = Share(open), NotAttendedPercentage = Share(notAttended),
                },
            };
        }

        /// <summary>(userId, marketId, type E/V/P): the counts of the user's own exams of the type.</summary>
        public object GetAssessmentListDetailsexam(Args a) =>
            Counts(ExamsOfType(a.I(1), a.S(2)).Where(x => x.UserId == a.I(0)).ToList());

        /// <summary>(userId, marketId, type): the schedules of the type that the user's team members have.</summary>
        public object GetAssessmentListexam(Args a) =>
            ExamsOfType(a.I(1), a.S(2)).Where(x => db.Users.Any(u => u.UserId == x.UserId && u.SupervisorId == a.I(0)))
                .Select(ScheduleOf).Distinct().OrderBy(s => s.AssessmentTitle)
                .Select(s => new { s.AssessmentScheduleId, s.AssessmentTitle }).ToList();

        /// <summary>(userId, marketId, scheduleId): the counts of the team's exams of one schedule.</summary>
        public object GetTeamAssessmentDetailsDashboard(Args a) =>
            Counts(db.UserAssessments.Where(x => x.AssessmentScheduleId == a.I(2) && x.MarketId == a.I(1) && db.Users.Any(u => u.UserId == x.UserId && u.SupervisorId == a.I(0))).ToList());

        /// <summary>(userId, status, scheduleId, marketId, userTypeId): the team members whose exam of the schedule has the status.</summary>
        public object GetTeamMembersByStatus(Args a) =>
            db.Users.Where(u => u.SupervisorId == a.I(0) && db.UserAssessments.Any(x => x.UserId == u.UserId && x.AssessmentScheduleId == a.I(2)
                && (a.I(1) == 0 || x.StatusId == a.I(1) || (a.I(1) == AssessmentStatus.Completed && x.StatusId == AssessmentStatus.Submitted))))
                .Select(Profile).ToList();
    }

    /// <summary>A row of the dashboard counts, named as the app's DashboardViewModel.</summary>
    public class DashboardCounts
    {
        public int? TotalCount { get; set; }
        public int? SubmittedCount { get; set; }
        public int? CompletedCount { get; set; }
        public int? InprogressCount { get; set; }
        public int? OpenCount { get; set; }
        public int? NotAttendedCount { get; set; }
        public int? EvaluatingCount { get; set; }
        public int? EvaluatedCount { get; set; }
        public int? NotEvaluatedCount { get; set; }
        public decimal? CompletedPercentage { get; set; }
        public decimal? InprogressPercentage { get; set; }
        public decimal? OpenPercentage { get; set; }
        public decimal? NotAttendedPercentage { get; set; }
    }
}
