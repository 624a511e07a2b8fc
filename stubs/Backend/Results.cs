/*
 * Server stand-in: results (type E), coaching results (V), a team member's reports, the answers
 * reviewed, level and section feedback and the evaluated user's agree or disagree remark. Every
 * result is worked out from the stored UserAnswer rows of a user's exam, each question marked as
 * the assessments endpoints mark it, by level and by section, with the data's weightages.
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        /// <summary>The kinds of feedback a supervisor writes on a level or a section.</summary>
        public List<FeedbackType> FeedbackTypes { get; set; } = new List<FeedbackType>();
        public List<ResultFeedback> ResultFeedbacks { get; set; } = new List<ResultFeedback>();
        /// <summary>The evaluated user's answer to a coaching: A agrees, D disagrees (with remarks).</summary>
        public List<CoachingRemark> CoachingRemarks { get; set; } = new List<CoachingRemark>();
    }

    public class FeedbackType
    {
        public int FeedBackTypeId { get; set; }
        public string FeedBackTypeDescription { get; set; }
    }

    /// <summary>A supervisor's feedback of one type on a user's level (LevelId) or section (SectionId).</summary>
    public class ResultFeedback
    {
        public int UserId { get; set; }
        public int AssessmentScheduleId { get; set; }
        public int? LevelId { get; set; }
        public int? SectionId { get; set; }
        public int FeedBackTypeId { get; set; }
        public string FeedbackDescription { get; set; }
        public int SupervisorId { get; set; }
        public int LanguageId { get; set; }
    }

    public class CoachingRemark
    {
        public int AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public int UserId { get; set; }
        public string CoachingFeedback { get; set; }
        public string FeedbackDescription { get; set; }
    }

    /// <summary>The marks of one level or section: scored of the most that could be scored, in percent and in weightage.</summary>
    public record ResultMarks(int Id, string Description, int Weightage, decimal Scored, decimal Max, bool QualificationRequired, int QualificationValue)
    {
        public decimal Percentage => Max > 0 ? Math.Round(100m * Scored / Max, 2) : 0;
        public decimal Mark => Math.Round(Percentage * Weightage / 100m, 2);
        public string Qualification => !QualificationRequired || Percentage >= QualificationValue ? "Qualified" : "DisQualified";
    }

    public partial class Api
    {
        AssessmentSchedule Schedule(int id) => db.AssessmentSchedules.FirstOrDefault(s => s.AssessmentScheduleId == id);

        /// <summary>The user's exam of a schedule: by exam id when the app has one, else the user's row.</summary>
        UserAssessment Exam(int scheduleId, int userId, int examId = 0) =>
            db.UserAssessments.FirstOrDefault(u => examId != 0 ? u.AssessmentScheduleExamId == examId
                : u.AssessmentScheduleId == scheduleId && u.UserId == userId);

        /// <summary>The status the app sees: an exam not finished by the schedule's end is not attended.</summary>
        internal int StatusOf(UserAssessment exam)
        {
            var ended = Schedule(exam.AssessmentScheduleId)?.ScheduleEndDate < DateTime.Now;
            return ended && exam.StatusId is AssessmentStatus.Open or AssessmentStatus.InProgress or AssessmentStatus.Assigned
                ? AssessmentStatus.NotAttended : exam.StatusId;
        }

        /// <summary>The questions of the exam (child questions only when answered) with their sections.</summary>
        List<(QuestionBank Question, AssessmentSection Section)> ExamQuestions(UserAssessment exam)
        {
            var answered = Answers(exam).Select(x => x.QuestionBankId).ToHashSet();
            return db.AssessmentQuestions
                .Where(q => q.AssessmentScheduleId == exam.AssessmentScheduleId && (q.AssessmentScheduleExamId == 0 || q.AssessmentScheduleExamId == exam.AssessmentScheduleExamId))
                .OrderBy(q => q.QuestionOrder)
                .Select(q => (Question: db.QuestionBanks.FirstOrDefault(b => b.QuestionBankId == q.QuestionBankId), Section: db.AssessmentSections.FirstOrDefault(s => s.SectionId == q.SectionId)))
                .Where(q => q.Question != null && (!q.Question.IsHide || answered.Contains(q.Question.QuestionBankId)))
                .ToList();
        }

        List<UserAnswer> Answers(UserAssessment exam) =>
            db.UserAnswers.Where(x => x.AssessmentScheduleExamId == exam.AssessmentScheduleExamId).ToList();

        /// <summary>The marks of each section of the exam, from the stored answers.</summary>
        internal List<ResultMarks> SectionMarks(UserAssessment exam)
        {
            return ExamQuestions(exam).Where(q => q.Section != null).GroupBy(q => q.Section.SectionId).Select(g =>
            {
                var section = g.First().Section;
                // Each question marked as the assessments data marks it (Marks: got, out of), a rated enhancement's by its rating.
                var marks = g.Select(q => exam.StatusId == Rated ? RatingMarks(exam, q.Question) : Marks(exam, q.Question)).ToList();
                decimal max = marks.Sum(m => m.Of), scored = marks.Sum(m => m.Got);
                return new ResultMarks(section.SectionId, section.SectionDescription, section.sectionWeightage, scored, max,
                    section.IsSectionEligibilityQualificationRequired, section.SectionEligibilityQualificationValue);
            }).ToList();
        }

        /// <summary>The marks of the exam's level: all its sections together.</summary>
        internal ResultMarks LevelMarks(UserAssessment exam)
        {
            var level = db.AssessmentLevels.FirstOrDefault(l => l.AssessmentScheduleId == exam.AssessmentScheduleId) ?? new AssessmentLevel();
            var sections = SectionMarks(exam);
            return new ResultMarks(level.LevelId, level.LevelDescription, level.LevelWeightage, sections.Sum(s => s.Scored), sections.Sum(s => s.Max),
                level.IsLevelEligibilityQualificationRequired, level.LevelEligibilityQualificationValue);
        }

        /// <summary>The result calculation (the server's scheduler): the exam's score from its answers.</summary>
        internal void Calculate(UserAssessment exam)
        {
            var level = LevelMarks(exam);
            exam.UserScore = (int)Math.Round(level.Scored);
            exam.TotalScore = (int)level.Max;
            exam.Percentage = level.Percentage;
            exam.SchedullerStatus = 2;
        }

        static string Time(int seconds) => TimeSpan.FromSeconds(seconds).ToString();

        static bool HasDuration(AssessmentSchedule s) => TimeSpan.TryParse(s.Duration, out var d) && d > TimeSpan.Zero;

        string Remaining(AssessmentSchedule s, UserAssessment exam) =>
            HasDuration(s) && TimeSpan.Parse(s.Duration) > TimeSpan.FromSeconds(exam.TimeTaken) ? (TimeSpan.Parse(s.Duration) - TimeSpan.FromSeconds(exam.TimeTaken)).ToString() : "";

        /// <summary>An exam as a row of the result lists (the app's ReportAndResultListingModel).</summary>
        object ResultRow(UserAssessment exam)
        {
            var s = Schedule(exam.AssessmentScheduleId);
            var level = LevelMarks(exam);
            var status = StatusOf(exam);
            var calculated = exam.SchedullerStatus == 2;
            return new
            {
                exam.AssessmentScheduleId,
                exam.AssessmentScheduleExamId,
                s.AssessmentTitle,
                s.AssessmentCode,
                ScheduleStartDate = (DateTime?)s.ScheduleStartDate,
                ScheduleEndDate = (DateTime?)s.ScheduleEndDate,
                exam.CompletedDate,
                StatusId = status,
                StatusDescription = AssessmentStatus.Description(status),
                IsSetDuration = HasDuration(s),
                Duration = HasDuration(s) ? s.Duration : "00:00:00",
                DurationTaken = Time(exam.TimeTaken),
                RemainingTime = Remaining(s, exam),
                TotalNumberOfQuestions = ExamQuestions(exam).Count,
                AttendQuestionCount = Answers(exam).Select(x => x.QuestionBankId).Distinct().Count(),
                LevelWeightage = level.Weightage,
                TotalMark = level.Weightage,
                UserScore = calculated ? (int?)Math.Round(level.Mark) : null,
                PercentageScored = calculated ? level.Percentage : 0,
                s.DisplayFormat,
                s.IsShowResultToAttendees,
                s.IsScoreCalculationRequired,
                LevelId = level.Id,
                SectionId = SectionMarks(exam).Select(m => m.Id).FirstOrDefault(),
                exam.SchedullerStatus,
            };
        }

        /// <summary>An exam as a coaching result row (the app's AssesmentViewModel).</summary>
        object CoachingRow(UserAssessment exam)
        {
            var s = Schedule(exam.AssessmentScheduleId);
            var user = UserById(exam.UserId);
            var level = LevelMarks(exam);
            var status = StatusOf(exam);
            return new
            {
                exam.AssessmentScheduleId,
                exam.AssessmentScheduleExamId,
                s.AssessmentCode,
                s.AssessmentTitle,
                Duration = HasDuration(s) ? s.Duration : null,
                Score = exam.SchedullerStatus == 2 ? (int?)Math.Round(level.Mark) : null,
                TotalMarks = level.Weightage,
                FName = user?.FirstName,
                LName = user?.LastName,
                exam.UserId,
                Attendedquestions = Answers(exam).Select(x => x.QuestionBankId).Distinct().Count(),
                TotalQuestions = (int?)ExamQuestions(exam).Count,
                ScheduleStartDate = (DateTime?)s.ScheduleStartDate,
                ScheduleEndDate = (DateTime?)s.ScheduleEndDate,
                StatusDescription = AssessmentStatus.Description(status),
                StatusId = (int?)status,
                Percentage = exam.SchedullerStatus == 2 ? (decimal?)level.Percentage : 0,
                s.DisplayFormat,
                exam.MarketId,
                SchedullerStatus = (int?)exam.SchedullerStatus,
                s.ExamType,
                s.IsShowResultToAttendees,
                s.IsScoreCalculationRequired,
                TimeTaken = Time(exam.TimeTaken),
                LevelId = level.Id,
            };
        }

        IEnumerable<UserAssessment> ExamsOf(int userId, int marketId, Func<string, bool> type) =>
            db.UserAssessments.Where(u => u.UserId == userId && (marketId == 0 || u.MarketId == marketId) && Schedule(u.AssessmentScheduleId) is { } s && type(s.ExamType))
                .OrderByDescending(u => Schedule(u.AssessmentScheduleId).ScheduleStartDate);

        static bool Finished(int status) => status is AssessmentStatus.Completed or AssessmentStatus.Submitted or AssessmentStatus.NotAttended;

        /// <summary>userId, marketId: the user's assessments that are completed or past their end (not attended).</summary>
        public object CompletedAssesmentList(Args a) =>
            ExamsOf(a.I(0), a.I(1), t => t == "E").Where(u => Finished(StatusOf(u))).Select(ResultRow).ToList();

        /// <summary>userId, marketId, type E or P: the user's assessments or enhancements of that type (a team member's reports), open ones too.</summary>
        public object AssesmentListGet(Args a) =>
            ExamsOf(a.I(0), a.I(1), t => t == a.S(2)).Select(ResultRow).ToList();

        /// <summary>
        /// userId, requesting user, marketId, MY or TEAM, MYEVAL or TEAMEVAL: the user's coaching results
        /// (completed or not attended); for TEAM only when the requester supervises or coached the user.
        /// </summary>
        public object AssesmentResultGridData(Args a)
        {
            var team = string.Equals(a.S(3), "TEAM", StringComparison.OrdinalIgnoreCase);
            return ExamsOf(a.I(0), a.I(2), t => t == "V")
                .Where(u => Finished(StatusOf(u)) && (!team || u.EvaluatorId == a.I(1) || UserById(u.UserId)?.SupervisorId == a.I(1)))
                .Select(CoachingRow).ToList();
        }

        /// <summary>scheduleId, userId: the result's state; a completed exam not yet calculated is calculated now.</summary>
        public object GetAssessmentresults(Args a)
        {
            var exam = Exam(a.I(0), a.I(1));
            if (exam == null)
                return new List<object>();
            if (exam.SchedullerStatus != 2 && StatusOf(exam) is AssessmentStatus.Completed or AssessmentStatus.Submitted)
                Calculate(exam);
            return new[] { new { SchedullerStatus = (int?)exam.SchedullerStatus } };
        }

        /// <summary>scheduleId, team person, userId, examId: the summary of the person's exam.</summary>
        public object GetBasicInfoMobile(Args a)
        {
            var exam = Exam(a.I(0), a.I(1), a.I(3));
            if (exam == null)
                return new List<object>();
            var s = Schedule(exam.AssessmentScheduleId);
            var rated = s.ExamType == "P" ? RatedAnswers(exam.AssessmentScheduleExamId, exam.UserId) : null;
            return new[]
            {
                new
                {
                    TotalQuestions = (int?)ExamQuestions(exam).Count,
                    Attendedquestions = Answers(exam).Select(x => x.QuestionBankId).Distinct().Count(),
                    TotalMarks = exam.SchedullerStatus == 2 ? (int)Math.Round(LevelMarks(exam).Mark) : 0,
                    TotalTime = HasDuration(s) ? (int)TimeSpan.Parse(s.Duration).TotalMinutes : 0,
                    TimeTaken = Time(exam.TimeTaken),
                    TimeRemaining = Remaining(s, exam),
                    // Enhancement: 2 when some answers are rated already, 1 when none is.
                    IsEvaluate = rated == null ? 0 : rated.Any(r => r.Rating != null) ? 2 : 1,
                },
            };
        }

        /// <summary>Whether the exam's level and sections take feedback: there are kinds of it and someone to give it (the user's supervisor or evaluator).</summary>
        bool TakesFeedback(UserAssessment exam) =>
            db.FeedbackTypes.Count > 0 && (UserById(exam.UserId)?.SupervisorId != null || exam.EvaluatorId != exam.UserId);

        bool HasFeedback(int userId, int scheduleId, int? levelId, int? sectionId) =>
            db.ResultFeedbacks.Any(f => f.UserId == userId && f.AssessmentScheduleId == scheduleId && !string.IsNullOrWhiteSpace(f.FeedbackDescription)
                && (levelId == null || f.LevelId == levelId) && (sectionId == null || f.SectionId == sectionId));

        /// <summary>userId, scheduleId, examId: the level and section marks of the user's exam.</summary>
        public object GetSectionWiseMarks(Args a)
        {
            var exam = Exam(a.I(1), a.I(0), a.I(2));
            if (exam == null)
                return new { SectionMarks = new List<object>(), LevelWiseMarks = new List<object>() };
            var s = Schedule(exam.AssessmentScheduleId);
            var level = LevelMarks(exam);
            var user = UserById(exam.UserId);
            var levelRow = db.AssessmentLevels.FirstOrDefault(l => l.LevelId == level.Id);
            var feedback = TakesFeedback(exam) ? 1 : 0;
            return new
            {
                s.AssessmentCode,
                Assessmenttitle = s.AssessmentTitle,
                User_Name = user?.LastName + ", " + user?.FirstName,
                Level = level.Description,
                assessmentScheduleId = s.AssessmentScheduleId,
                SectionDisplayFormat = s.DisplayFormat,
                LevelDisplayFormat = s.DisplayFormat,
                IsLevelEligibilityQualificationRequired = levelRow?.IsLevelEligibilityQualificationRequired ?? false,
                IsSectionEligibilityQualificationRequired = SectionMarks(exam).Any(m => m.QualificationRequired),
                SectionMarks = SectionMarks(exam).Select(m => new
                {
                    SectionId = m.Id,
                    SectionDescription = m.Description,
                    SectionWeightage = (int?)m.Weightage,
                    Mark = (double?)(double)m.Mark,
                    Percentage = (double?)(double)m.Percentage,
                    m.Qualification,
                    DisplayFormat = s.DisplayFormat,
                    feedback,
                    WeightageOutput_Contribution = (decimal?)(level.Max > 0 ? Math.Round(100m * m.Scored / level.Max, 2) : 0),
                }).ToList(),
                LevelWiseMarks = new[]
                {
                    new
                    {
                        LevelId = (int?)level.Id,
                        LevelDescription = level.Description,
                        LevelWeightage = (int?)level.Weightage,
                        Mark = (decimal?)level.Mark,
                        Percentage = (decimal?)level.Percentage,
                        level.Qualification,
                        feedback,
                    },
                },
            };
        }

        /// <summary>userId, scheduleId, level or section id, "Level" or "Section": whether feedback was written on it.</summary>
        public object IsFeedBackAvailable(Args a) =>
            string.Equals(a.S(3), "Section", StringComparison.OrdinalIgnoreCase)
                ? HasFeedback(a.I(0), a.I(1), null, a.I(2))
                : HasFeedback(a.I(0), a.I(1), a.I(2), null);

        /// <summary>scheduleId: whether its attendees may see their answers (the schedule shows results to them).</summary>
        public object IsViewAssessmentVisible(Args a) => Schedule(a.I(0))?.IsShowResultToAttendees ?? false;

        /// <summary>One row per feedback type: what was written on the level or section, empty where nothing was.</summary>
        List<object> FeedbackOf(int userId, int scheduleId, int? levelId, int? sectionId) =>
            db.FeedbackTypes.Select(t => (object)new
            {
                LevelId = levelId,
                SectionId = sectionId,
                t.FeedBackTypeId,
                t.FeedBackTypeDescription,
                FeedbackDescription = db.ResultFeedbacks.FirstOrDefault(f => f.UserId == userId && f.AssessmentScheduleId == scheduleId
                    && f.FeedBackTypeId == t.FeedBackTypeId && (levelId == null || f.LevelId == levelId) && (sectionId == null || f.SectionId == sectionId))?.FeedbackDescription ?? "",
            }).ToList();

        /// <summary>userId, scheduleId, levelId.</summary>
        public object GetFeedbackLevel(Args a) => FeedbackOf(a.I(0), a.I(1), a.I(2), null);

        /// <summary>userId, scheduleId, sectionId.</summary>
        public object GetFeedbackSection(Args a) => FeedbackOf(a.I(0), a.I(1), null, a.I(2));

        /// <summary>Stores a supervisor's feedback on a member's level or section and tells the member (FL or FS).</summary>
        object SaveFeedback(Args a, bool level)
        {
            var feedbacks = a.Get<List<ResultFeedback>>(0) ?? new List<ResultFeedback>();
            int userId = a.I(1), scheduleId = a.I(2), supervisorId = a.I(3);
            var exam = Exam(scheduleId, userId);
            if (exam == null || UserById(userId)?.SupervisorId != supervisorId && exam.EvaluatorId != supervisorId)
                return "You may not give feedback on this result";
            if (feedbacks.All(f => string.IsNullOrWhiteSpace(f.FeedbackDescription)))
                return "Write the feedback";
            int? id = null;
            foreach (var f in feedbacks)
            {
                id = level ? f.LevelId : f.SectionId;
                db.ResultFeedbacks.RemoveAll(r => r.UserId == userId && r.AssessmentScheduleId == scheduleId && r.FeedBackTypeId == f.FeedBackTypeId
                    && (level ? r.LevelId == f.LevelId : r.SectionId == f.SectionId));
                db.ResultFeedbacks.Add(new ResultFeedback
                {
                    UserId = userId, AssessmentScheduleId = scheduleId, LevelId = level ? f.LevelId : null, SectionId = level ? null : f.SectionId,
                    FeedBackTypeId = f.FeedBackTypeId, FeedbackDescription = f.FeedbackDescription ?? "", SupervisorId = supervisorId, LanguageId = a.I(4),
                });
            }
            var title = Schedule(scheduleId)?.AssessmentTitle;
            var where = level ? "" : ", section " + db.AssessmentSections.FirstOrDefault(x => x.SectionId == id)?.SectionDescription;
            Notify(userId, level ? "FL" : "FS", "Feedback on your result", $"Your supervisor has given feedback on \"{title}\"{where}.",
                scheduleId, id ?? 0, exam.MarketId, exam.UserAssessmentId);
            return "Success";
        }

        /// <summary>feedbacks, member userId, scheduleId, supervisorId, languageId.</summary>
        public object SaveFeedbackLevel(Args a) => SaveFeedback(a, true);

        /// <summary>feedbacks, member userId, scheduleId, supervisorId, languageId.</summary>
        public object SaveFeedbackSection(Args a) => SaveFeedback(a, false);

        /// <summary>
        /// scheduleId, userId, examId: each choice of each answered or shown question of the exam, with
        /// what the user answered, whether it is right, which choices to mark right or wrong, and the rating.
        /// </summary>
        public object GetEvaluationResult(Args a)
        {
            var exam = Exam(a.I(0), a.I(1), a.I(2));
            if (exam == null)
                return new List<object>();
            var answers = Answers(exam);
            var rated = RatedAnswers(exam.AssessmentScheduleExamId, exam.UserId);
            var level = db.AssessmentLevels.FirstOrDefault(l => l.AssessmentScheduleId == exam.AssessmentScheduleId);
            var questionIds = db.AssessmentQuestions.Where(q => q.AssessmentScheduleId == exam.AssessmentScheduleId).ToList();
            return ExamQuestions(exam).SelectMany(q =>
            {
                var mine = answers.Where(x => x.QuestionBankId == q.Question.QuestionBankId).ToList();
                var rating = rated.FirstOrDefault(r => r.Question?.QuestionBankId == q.Question.QuestionBankId).Rating;
                var choices = db.Choices.Where(c => c.QuestionBankId == q.Question.QuestionBankId).ToList();
                return choices.Select(c =>
                {
                    var answer = mine.FirstOrDefault(x => x.ChoiceId == c.ChoiceId && x.ChoosedAnswer != false);
                    // Agree or disagree: the word the review page tests; free text: what was written.
                    var text = answer == null ? "" : answer.IsAgree is bool agreed ? (agreed ? "Agree" : "Disagree")
                        : !string.IsNullOrEmpty(answer.FreeTextDescription) ? answer.FreeTextDescription
                        : !string.IsNullOrEmpty(answer.AnsweredText) ? answer.AnsweredText : c.ChoiceText;
                    // The question's rating goes on its last row, the one the review page shows it on.
                    var rowRating = c == choices[^1] ? rating : null;
                    return (object)new
                    {
                        AssessmentQuestionId = (int?)questionIds.FirstOrDefault(x => x.QuestionBankId == q.Question.QuestionBankId)?.AssessmentQuestionId ?? 0,
                        AssessmentScheduleId = (int?)exam.AssessmentScheduleId,
                        QuestionBankId = (int?)q.Question.QuestionBankId,
                        Score = answer?.Score,
                        c.answerScore,
                        q.Question.DefaultScore,
                        IsCorrectAnswer = (bool?)c.CorrectAnswer,
                        CorrectAnswer = (bool?)c.CorrectAnswer,
                        q.Question.QuestionareTypeId,
                        q.Question.QuestionTypeId,
                        q.Question.QuestionText,
                        IsSuffleChoice = (bool?)q.Question.IsSuffleChoice,
                        q.Question.ChoiceTypeId,
                        IsAllMandatory = (bool?)q.Question.IsAllMandatory,
                        IsRegionalLanguage = (bool?)q.Question.IsRegionalLanguage,
                        q.Question.RegionalLanguageQuestionText,
                        ChoiceId = (int?)c.ChoiceId,
                        ChoiceText = string.IsNullOrEmpty(answer?.FreeTextDescription) ? c.ChoiceText : answer.FreeTextDescription,
                        c.RegionalLanguageChoiceText,
                        ChildQuestionId = (int?)c.ChildQuestionId,
                        IsAllowMultipleAnswer = (bool?)q.Question.IsAllowMultipleAnswer,
                        SectionDescription = q.Section?.SectionDescription,
                        level?.LevelDescription,
                        Answered = text,
                        // The right choice is marked; a chosen choice that is wrong is marked as wrong.
                        HighlightCorrectChoice = (bool?)c.CorrectAnswer,
                        HighlightWrongChoice = (bool?)(answer != null && !c.CorrectAnswer),
                        RatingId = rowRating?.RatingId,
                        rowRating?.RatingRemarks,
                    };
                });
            }).ToList();
        }

        /// <summary>An exam as rows of the app's offline result table, one per section.</summary>
        IEnumerable<object> OfflineRows(UserAssessment exam)
        {
            var s = Schedule(exam.AssessmentScheduleId);
            var user = UserById(exam.UserId);
            var level = LevelMarks(exam);
            var sections = SectionMarks(exam).DefaultIfEmpty(new ResultMarks(0, "", 0, 0, 0, false, 0));
            var status = StatusOf(exam);
            var remark = db.CoachingRemarks.FirstOrDefault(r => r.AssessmentScheduleExamId == exam.AssessmentScheduleExamId);
            var feedback = TakesFeedback(exam);
            return sections.Select(section => new
            {
                UserId = (int?)exam.UserId, AssessmentScheduleId = (int?)exam.AssessmentScheduleId, s.AssessmentTitle, s.AssessmentCode,
                s.ScheduleStartDate, s.ScheduleEndDate, AssessmentScheduleStatus = status, StatusDescription = AssessmentStatus.Description(status), StatusId = status,
                Duration = HasDuration(s) ? s.Duration : "", IsShowResultToAttendees = (bool?)s.IsShowResultToAttendees,
                UserScore = exam.SchedullerStatus == 2 ? (int?)Math.Round(level.Mark) : null,
                exam.Updated, DurationTaken = Time(exam.TimeTaken), TotalNumberOfQuestions = (int?)ExamQuestions(exam).Count,
                AttendQuestionCount = (int?)Answers(exam).Select(x => x.QuestionBankId).Distinct().Count(), IsSetDuration = (bool?)HasDuration(s),
                RemainingTime = Remaining(s, exam), exam.SchedullerStatus, IsScoreCalculationRequired = (bool?)s.IsScoreCalculationRequired,
                IsMobileDownload = (bool?)s.IsMobileDownload, user?.FirstName, user?.LastName, user?.Designation, marketId = (int?)exam.MarketId,
                LevelId = (int?)level.Id, IsViewAssessment = (bool?)s.IsShowResultToAttendees,
                IsSectionEligibilityQualificationRequired = (bool?)section.QualificationRequired, IsLevelEligibilityQualificationRequired = (bool?)level.QualificationRequired,
                LevelDisplayFormat = s.DisplayFormat, SectionDisplayFormat = s.DisplayFormat, LevelWeightage = level.Weightage,
                Levelmark = (int)Math.Round(level.Mark), LevelPercentage = (int)Math.Round(level.Percentage), SectionId = section.Id,
                sectionWeightage = section.Weightage, sectionPercentage = (int)Math.Round(section.Percentage), Sectionmark = (int)Math.Round(section.Mark),
                SectionQualification = section.Qualification, LevelQualification = level.Qualification, SupervisorId = user?.SupervisorId,
                FeedbackDescription = remark?.FeedbackDescription, CoachingFeedback = remark?.CoachingFeedback, completeddate = exam.CompletedDate ?? exam.Updated,
                IsLevelFeedback = (bool?)HasFeedback(exam.UserId, s.AssessmentScheduleId, level.Id, null),
                IsSectionFeedback = (bool?)HasFeedback(exam.UserId, s.AssessmentScheduleId, null, section.Id),
                Levelfeedback = (bool?)feedback, Sectionfeedback = (bool?)feedback,
                LevelDescription = level.Description, SectionDescription = section.Description,
                levelcontribution = level.Percentage.ToString(System.Globalization.CultureInfo.InvariantCulture),
                sectioncontribution = (level.Max > 0 ? Math.Round(100m * section.Scored / level.Max, 2) : 0).ToString(System.Globalization.CultureInfo.InvariantCulture),
            });
        }

        /// <summary>
        /// userId, marketId, user type: the results the app keeps for offline use (its offline tables):
        /// the finished assessments and coachings of the user and the user's team, their feedback and
        /// answers, and the team.
        /// </summary>
        public object OfflineAssessmentResultsGet(Args a)
        {
            var team = db.Users.Where(u => u.SupervisorId == a.I(0) && (a.I(1) == 0 || u.MarketIds.Contains(a.I(1)))).ToList();
            var exams = team.Select(u => u.UserId).Append(a.I(0))
                .SelectMany(id => ExamsOf(id, a.I(1), t => t != "P")).Where(u => Finished(StatusOf(u))).ToList();
            object Details(string type) => exams.Where(u => Schedule(u.AssessmentScheduleId).ExamType == type).SelectMany(OfflineRows).ToList();
            object Feedback(string type, bool level) => exams.Where(u => Schedule(u.AssessmentScheduleId).ExamType == type)
                .SelectMany(u => db.ResultFeedbacks.Where(f => f.UserId == u.UserId && f.AssessmentScheduleId == u.AssessmentScheduleId && (level ? f.LevelId != null : f.SectionId != null)))
                .Select(f => new
                {
                    f.UserId, f.AssessmentScheduleId, f.LevelId, f.SectionId,
                    LevelDescription = db.AssessmentLevels.FirstOrDefault(l => l.LevelId == f.LevelId)?.LevelDescription,
                    SectionDescription = db.AssessmentSections.FirstOrDefault(x => x.SectionId == f.SectionId)?.SectionDescription,
                    f.FeedBackTypeId, db.FeedbackTypes.FirstOrDefault(t => t.FeedBackTypeId == f.FeedBackTypeId)?.FeedBackTypeDescription,
                    FeedBackDescription = f.FeedbackDescription, SupervisorId = (int?)f.SupervisorId,
                }).ToList();
            object Evaluation(string type) => exams.Where(u => Schedule(u.AssessmentScheduleId).ExamType == type).SelectMany(u =>
                ((List<object>)GetEvaluationResult(new Args(new System.Text.Json.Nodes.JsonArray(u.AssessmentScheduleId, u.UserId, u.AssessmentScheduleExamId), null)))
                .Select(row => System.Text.Json.JsonSerializer.SerializeToNode(row, Backend.Json).AsObject()).Select(row =>
                {
                    row["UserId"] = u.UserId;
                    row["UserAssessmentId"] = u.UserAssessmentId;
                    row["StatusId"] = StatusOf(u);
                    row["AnswerScore"] = row["answerScore"]?.GetValue<int>() ?? 0;
                    row["Score"] = row["Score"]?.GetValue<int>() ?? 0;
                    foreach (var name in new[] { "ChoiceTypeId", "QuestionareTypeId", "QuestionTypeId" })
                        row[name] = row[name]?.GetValue<int>() ?? 0;
                    return row;
                })).ToList();
            return new
            {
                AssessmentDetailsList = Details("E"), AssessmentLevelFeedbackList = Feedback("E", true), AssessmentSectionFeedbackList = Feedback("E", false),
                AssessmentEvaluationList = Evaluation("E"),
                CoachingDetailsList = Details("V"), CoachingLevelFeedbackList = Feedback("V", true), CoachingSectionFeedbackList = Feedback("V", false),
                CoachingEvaluationList = Evaluation("V"),
                TeamMembersList = team.Select(u => new
                {
                    UserId = (int?)u.UserId, u.FirstName, u.LastName, u.Designation, FilePath = u.ProfilePicture ?? "", u.Gender,
                    UserDisplayName = db.UserTypes.FirstOrDefault(t => t.UserTypeId == u.UserTypeId)?.Description, u.SupervisorId, UserTypeId = (int?)u.UserTypeId,
                }).ToList(),
            };
        }

        /// <summary>marketId: the market's rating scale.</summary>
        public object GetRatingDetails(Args a) =>
            db.Ratings.Where(r => r.MarketId == a.I(0)).OrderBy(r => r.Score)
                .Select(r => new { r.RatingId, r.RatingName, r.RatingwithScore, r.RatingColor, r.MarketId }).ToList();

        /// <summary>scheduleId, userId, examId: the evaluated user's agree or disagree, none before it was given.</summary>
        public object GetCoachingFeedBack(Args a)
        {
            var exam = Exam(a.I(0), a.I(1), a.I(2));
            var remark = exam == null ? null : db.CoachingRemarks.FirstOrDefault(r => r.AssessmentScheduleExamId == exam.AssessmentScheduleExamId);
            return remark == null ? Results.Json((object)null) : new { remark.CoachingFeedback, remark.FeedbackDescription };
        }

        /// <summary>
        /// scheduleId, userId, remarks, A or D, marketId, languageId, examId: the evaluated user agrees
        /// or disagrees (with remarks) with the coaching; once only.
        /// </summary>
        public object SaveRemarkDetails(Args a)
        {
            var exam = Exam(a.I(0), a.I(1), a.I(6));
            var type = a.S(3);
            if (exam == null || StatusOf(exam) != AssessmentStatus.Completed)
                return "The coaching was not found";
            if (type != "A" && type != "D" || type == "D" && string.IsNullOrWhiteSpace(a.S(2)))
                return "Give remarks when you disagree";
            if (db.CoachingRemarks.Any(r => r.AssessmentScheduleExamId == exam.AssessmentScheduleExamId))
                return "The feedback was given already";
            db.CoachingRemarks.Add(new CoachingRemark
            {
                AssessmentScheduleId = exam.AssessmentScheduleId, AssessmentScheduleExamId = exam.AssessmentScheduleExamId,
                UserId = exam.UserId, CoachingFeedback = type, FeedbackDescription = a.S(2) ?? "",
            });
            return Success;
        }
    }
}
