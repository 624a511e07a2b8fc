/*
 * Server stand-in: a supervisor assigns schedules (the assessments' AssessmentSchedules) to users
 * and, for performance enhancement (P), writes questions for them. An assignment is the
 * UserAssessment row that the user's assessment list reads, with a notification in the user's
 * inbox; a question written for users is a QuestionBank row placed in each user's exam by an
 * AssessmentQuestion with that exam's AssessmentScheduleExamId. The users carry a geography
 * (division > zone > territory > area) that filters them.
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        /// <summary>Divisions, zones, territories and areas; an Id is its letter (D, Z, T, A) and number.</summary>
        public List<GeoUnit> GeoUnits { get; set; } = new List<GeoUnit>();
        /// <summary>The area each user works in.</summary>
        public List<UserArea> UserAreas { get; set; } = new List<UserArea>();
        /// <summary>The users who may assign to every user of the market, not their team only.</summary>
        public List<int> AssignAllUsers { get; set; } = new List<int>();
        /// <summary>The most questions a supervisor may write for one user's exam.</summary>
        public int MaxUserQuestions { get; set; }
    }

    public class GeoUnit
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
    }

    public class UserArea
    {
        public int UserId { get; set; }
        public string AreaId { get; set; }
    }

    /// <summary>A question row as the app sends it back (AssignAssessmentQuestionDetail_Result); Flag 1 saved, 2 new, 3 edited, 4 deleted.</summary>
    public class AssignedQuestion
    {
        public long? RowNum { get; set; }
        public int QuestionBankId { get; set; }
        public string QuestionText { get; set; }
        public int? SectionId { get; set; }
        public int? LevelId { get; set; }
        public int Flag { get; set; }
    }

    /// <summary>A user of the app's lists (AssignAssessmentUserViewModel, AssignAssessmentUserGet_Result): only what the server reads.</summary>
    public class AssignUser
    {
        public int UserId { get; set; }
        public bool? Status { get; set; }
        public int? AssessmentScheduleId { get; set; }
    }

    public partial class Api
    {
        const int ScheduleNotStarted = 1, ScheduleRunning = 2, ScheduleClosed = 3;

        static int ScheduleStatus(AssessmentSchedule s) =>
            DateTime.Now < s.ScheduleStartDate ? ScheduleNotStarted : DateTime.Now <= s.ScheduleEndDate ? ScheduleRunning : ScheduleClosed;

        static string FullName(User u) => $"{u.FirstName} {u.LastName}";

        UserAssessment ExamOf(int scheduleId, int userId) =>
            db.UserAssessments.FirstOrDefault(x => x.AssessmentScheduleId == scheduleId && x.UserId == userId);

        /// <summary>The user's area and the units above it.</summary>
        IEnumerable<GeoUnit> GeoOf(int userId)
        {
            var unit = db.GeoUnits.FirstOrDefault(g => g.Id == db.UserAreas.FirstOrDefault(x => x.UserId == userId)?.AreaId);
            for (; unit != null; unit = db.GeoUnits.FirstOrDefault(g => g.Id == unit.ParentId))
                yield return unit;
        }

        /// <summary>(user id): Y when the user may assign to every user of the market, else N (the team only).</summary>
        public object ToGetSpecialPrivilege(Args a) => db.AssignAllUsers.Contains(a.I(0)) ? "Y" : "N";

        /// <summary>(type, user id, market id): the market's schedules of that type, numbered, with their state.</summary>
        public object ScheduleAssessmentGridData(Args a) =>
            db.AssessmentSchedules.Where(s => s.ExamType == a.S(0) && s.MarketId == a.I(2)).OrderBy(s => s.ScheduleStartDate)
                .Select((s, i) => new
                {
                    s.AssessmentScheduleId,
                    AssessmentScheduleExamId = 0,
                    s.AssessmentTitle,
                    StatusId = ScheduleStatus(s),
                    StatusDesc = $"{(ScheduleStatus(s) == ScheduleNotStarted ? "Scheduled" : ScheduleStatus(s) == ScheduleRunning ? "Started" : "Closed")}: {s.ScheduleStartDate:dd MMM yyyy} - {s.ScheduleEndDate:dd MMM yyyy}",
                    Type = s.ExamType,
                    SerialNo = i + 1,
                    StartColor = ScheduleStatus(s) == ScheduleClosed ? "#88898E" : "#FD585E",
                    EndColor = ScheduleStatus(s) == ScheduleClosed ? "#B0B1B5" : "#F856A0",
                }).ToList();

        /// <summary>(schedule id, "editAssessment", market id): the geography of the market's users, each unit before those under it; none chosen.</summary>
        public object GeoHierarchyListData(Args a)
        {
            var used = db.Users.Where(u => u.MarketIds.Contains(a.I(2))).SelectMany(u => GeoOf(u.UserId)).Select(g => g.Id).ToHashSet();
            var rows = new List<object>();
            void Add(string parentId)
            {
                foreach (var unit in db.GeoUnits.Where(g => g.ParentId == parentId && used.Contains(g.Id)))
                {
                    rows.Add(new { unit.Id, unit.Name, Selected = false });
                    Add(unit.Id);
                }
            }
            Add(null);
            return rows;
        }

        /// <summary>
        /// (type, schedule id, user id, market id, "N" team or "A" all, page, division ids, zone ids,
        /// territory ids, area ids, exam id): the active users of the market (the user's team for N) in
        /// the chosen geography (ids comma separated, none for any), 1000 a page, assigned or not.
        /// </summary>
        public object AssessmentAssignUserGridData(Args a)
        {
            int scheduleId = a.I(1), userId = a.I(2), marketId = a.I(3);
            var filters = new[] { ("D", a.S(6)), ("Z", a.S(7)), ("T", a.S(8)), ("A", a.S(9)) }
                .Select(f => (f.Item1, Ids: (f.Item2 ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(id => f.Item1 + id).ToList()))
                .Where(f => f.Ids.Count > 0).ToList();
            return db.Users
                .Where(u => u.IsActive && u.MarketIds.Contains(marketId) && (a.S(4) == "A" || u.SupervisorId == userId))
                .Where(u => filters.All(f => GeoOf(u.UserId).Any(g => f.Ids.Contains(g.Id))))
                .OrderBy(u => u.FirstName).Skip(a.I(5) * 1000).Take(1000)
                .Select(u =>
                {
                    var exam = ExamOf(scheduleId, u.UserId);
                    return new
                    {
                        u.UserId,
                        UserName = FullName(u),
                        UserAssessmentId = exam?.UserAssessmentId ?? 0,
                        StatusId = exam?.StatusId ?? 0,
                        StatusDescription = exam == null ? "" : AssessmentStatus.Description(exam.StatusId),
                        AssessmentScheduleId = (int?)scheduleId,
                        AssessmentScheduleExamId = exam?.AssessmentScheduleExamId ?? 0,
                        UserTypeDescription = db.UserTypes.First(t => t.UserTypeId == u.UserTypeId).Description,
                        TileColor = exam == null ? "#51BCF8" : "#FC5861",
                        Status = (bool?)(exam != null),
                    };
                }).ToList();
        }

        /// <summary>Gives the schedule to the user (a new exam, opened) and tells the user so.</summary>
        UserAssessment Assign(AssessmentSchedule schedule, User user, int marketId, int assignedBy)
        {
            var exam = new UserAssessment
            {
                UserAssessmentId = db.UserAssessments.Select(x => x.UserAssessmentId).DefaultIfEmpty().Max() + 1,
                AssessmentScheduleExamId = db.UserAssessments.Select(x => x.AssessmentScheduleExamId).DefaultIfEmpty().Max() + 1,
                AssessmentScheduleId = schedule.AssessmentScheduleId,
                UserId = user.UserId,
                MarketId = marketId,
                EvaluatorId = schedule.ExamType == "V" ? user.SupervisorId ?? assignedBy : user.UserId,
                AssignedBy = assignedBy,
            };
            db.UserAssessments.Add(exam);
            var assigner = UserById(assignedBy);
            Notify(user.UserId, "A", $"{schedule.AssessmentTitle} assigned",
                $"{schedule.AssessmentTitle} has been assigned to you by {(assigner == null ? "your supervisor" : FullName(assigner))}, open from {schedule.ScheduleStartDate:dd MMM yyyy} to {schedule.ScheduleEndDate:dd MMM yyyy}.",
                schedule.AssessmentScheduleId, 0, marketId, exam.UserAssessmentId);
            return exam;
        }

        /// <summary>
        /// (users with Status, type, market id, user id, language id): a checked user without the
        /// schedule gets it; an unchecked user whose exam has not been started loses it.
        /// </summary>
        public object SaveAssessmentAssignUserData(Args a)
        {
            var rows = a.Get<List<AssignUser>>(0) ?? new List<AssignUser>();
            var scheduleId = rows.Select(r => r.AssessmentScheduleId).FirstOrDefault(id => id != null);
            var schedule = db.AssessmentSchedules.FirstOrDefault(s => s.AssessmentScheduleId == scheduleId);
            if (schedule == null || ScheduleStatus(schedule) == ScheduleClosed)
                return "The assessment can no longer be assigned";
            foreach (var row in rows.GroupBy(r => r.UserId).Select(g => g.Last()))
            {
                var user = UserById(row.UserId);
                var exam = ExamOf(schedule.AssessmentScheduleId, row.UserId);
                if (user != null && row.Status == true && exam == null)
                    Assign(schedule, user, a.I(2), a.I(3));
                else if (row.Status == false && exam != null && exam.StatusId == AssessmentStatus.Open)
                {
                    db.UserAssessments.Remove(exam);
                    db.AssessmentQuestions.RemoveAll(q => q.AssessmentScheduleExamId == exam.AssessmentScheduleExamId);
                }
            }
            return Success;
        }

        /// <summary>(schedule id): the schedule's levels.</summary>
        public object GetLevelMobileList(Args a) =>
            db.AssessmentLevels.Where(l => l.AssessmentScheduleId == a.I(0))
                .Select(l => new { l.LevelId, l.LevelDescription, l.LevelWeightage, IsActive = true }).ToList();

        /// <summary>(section id, market id, level id): the level's sections.</summary>
        public object GetSectionMobileList(Args a) =>
            db.AssessmentSections.Where(s => s.LevelId == a.I(2)).Select(s => new { s.SectionId, s.SectionDescription }).ToList();

        /// <summary>The exams of the chosen users in the schedule (users not given it yet have none).</summary>
        List<UserAssessment> ExamsOf(int scheduleId, List<AssignUser> users) =>
            (users ?? new List<AssignUser>()).Select(u => ExamOf(scheduleId, u.UserId)).Where(x => x != null).Distinct().ToList();

        /// <summary>The questions written for one exam (placed for that exam only).</summary>
        List<QuestionBank> WrittenFor(UserAssessment exam) =>
            db.AssessmentQuestions.Where(q => q.AssessmentScheduleExamId == exam.AssessmentScheduleExamId && q.AssessmentScheduleExamId != 0)
                .Select(q => db.QuestionBanks.First(b => b.QuestionBankId == q.QuestionBankId)).ToList();

        /// <summary>(schedule id, exam id, users): the questions written for those users' exams, each once.</summary>
        public object AssignAssessmentQuestionGridData(Args a)
        {
            var scheduleId = a.I(0);
            var exams = ExamsOf(scheduleId, a.Get<List<AssignUser>>(2));
            return exams.SelectMany(WrittenFor).DistinctBy(b => b.QuestionBankId).Select((b, i) => new
            {
                RowNum = (long?)(i + 1),
                b.QuestionBankId,
                b.QuestionText,
                b.SectionId,
                b.LevelId,
                AssessmentScheduleExamId = exams.Count == 1 ? exams[0].AssessmentScheduleExamId : 0,
                LevelDescription = db.AssessmentLevels.FirstOrDefault(l => l.LevelId == b.LevelId)?.LevelDescription,
                SectionDescription = db.AssessmentSections.FirstOrDefault(s => s.SectionId == b.SectionId)?.SectionDescription,
                Flag = 1,
                AssessmentScheduleId = scheduleId,
                StatusId = exams.Max(x => x.StatusId),
            }).ToList();
        }

        /// <summary>
        /// (schedule id, exam id, market id, users, the questions as edited): SUCCESS when one more
        /// question keeps every user's exam within the limit, else the names of those it would not.
        /// </summary>
        public object CheckQuestionCountMobile(Args a)
        {
            var questions = a.Get<List<AssignedQuestion>>(4) ?? new List<AssignedQuestion>();
            var users = a.Get<List<AssignUser>>(3) ?? new List<AssignUser>();
            var over = users.Where(u =>
            {
                var exam = ExamOf(a.I(0), u.UserId);
                var written = exam == null ? 0 : WrittenFor(exam).Count(b => !questions.Any(q => q.Flag == 4 && q.QuestionBankId == b.QuestionBankId));
                return written + questions.Count(q => q.Flag == 2) + 1 > db.MaxUserQuestions;
            }).Select(u => FullName(UserById(u.UserId))).ToList();
            return over.Count == 0 ? Success : string.Join(", ", over);
        }

        /// <summary>
        /// (type, level id, section id, category id, sub category id, text, market id, schedule id, row,
        /// users, the questions as edited): SUCCESS when no user's exam has the text yet (its schedule's
        /// questions, those written for it and those being added), else the names of those that have.
        /// </summary>
        public object CheckQuestionTextExistMobile(Args a)
        {
            static string Plain(string text) => (text ?? "").Trim().ToLowerInvariant();
            var text = Plain(a.S(5));
            var scheduleId = a.I(7);
            var questions = a.Get<List<AssignedQuestion>>(10) ?? new List<AssignedQuestion>();
            var shared = db.AssessmentQuestions.Where(q => q.AssessmentScheduleId == scheduleId && q.AssessmentScheduleExamId == 0)
                .Select(q => db.QuestionBanks.First(b => b.QuestionBankId == q.QuestionBankId));
            var pending = questions.Any(q => q.Flag != 4 && Plain(q.QuestionText) == text);
            var taken = (a.Get<List<AssignUser>>(9) ?? new List<AssignUser>()).Where(u =>
            {
                var exam = ExamOf(scheduleId, u.UserId);
                var written = exam == null ? new List<QuestionBank>() : WrittenFor(exam).Where(b => !questions.Any(q => q.Flag == 4 && q.QuestionBankId == b.QuestionBankId));
                return pending || shared.Concat(written).Any(b => Plain(b.QuestionText) == text);
            }).Select(u => FullName(UserById(u.UserId))).ToList();
            return taken.Count == 0 ? Success : string.Join(", ", taken);
        }

        /// <summary>
        /// (schedule id, user id, market id, users, questions, exam id): the users without the schedule
        /// get it; then each question as flagged is added to (2), changed in (3) or taken out of (4)
        /// every user's exam. A changed question that other exams also hold is copied for these.
        /// </summary>
        public object SaveAssessmentQuestionData(Args a)
        {
            var schedule = db.AssessmentSchedules.FirstOrDefault(s => s.AssessmentScheduleId == a.I(0));
            if (schedule == null || ScheduleStatus(schedule) == ScheduleClosed)
                return "The assessment can no longer be changed";
            var exams = (a.Get<List<AssignUser>>(3) ?? new List<AssignUser>()).Select(u => UserById(u.UserId)).Where(u => u != null).Distinct()
                .Select(u => ExamOf(schedule.AssessmentScheduleId, u.UserId) ?? Assign(schedule, u, a.I(2), a.I(1))).ToList();
            var examIds = exams.Select(x => x.AssessmentScheduleExamId).ToHashSet();
            foreach (var question in a.Get<List<AssignedQuestion>>(4) ?? new List<AssignedQuestion>())
            {
                var placed = db.AssessmentQuestions.Where(q => q.QuestionBankId == question.QuestionBankId && question.QuestionBankId != 0).ToList();
                if (question.Flag == 4)
                    db.AssessmentQuestions.RemoveAll(q => placed.Contains(q) && examIds.Contains(q.AssessmentScheduleExamId));
                else if (question.Flag == 3 && placed.Count > 0)
                {
                    var bank = db.QuestionBanks.First(b => b.QuestionBankId == question.QuestionBankId);
                    if (placed.Any(q => !examIds.Contains(q.AssessmentScheduleExamId)))
                    {
                        bank = NewQuestion(question, a.I(2), schedule.ExamType);
                        placed.Where(q => examIds.Contains(q.AssessmentScheduleExamId)).ToList().ForEach(q => q.QuestionBankId = bank.QuestionBankId);
                    }
                    bank.QuestionText = bank.RegionalLanguageQuestionText = question.QuestionText;
                    bank.LevelId = question.LevelId;
                    bank.SectionId = question.SectionId;
                    placed.Where(q => examIds.Contains(q.AssessmentScheduleExamId)).ToList().ForEach(q => q.SectionId = question.SectionId ?? 0);
                }
                else if (question.Flag == 2)
                {
                    var bank = NewQuestion(question, a.I(2), schedule.ExamType);
                    foreach (var exam in exams)
                        db.AssessmentQuestions.Add(new AssessmentQuestion
                        {
                            AssessmentQuestionId = db.AssessmentQuestions.Select(q => q.AssessmentQuestionId).DefaultIfEmpty().Max() + 1,
                            AssessmentScheduleId = schedule.AssessmentScheduleId,
                            QuestionBankId = bank.QuestionBankId,
                            SectionId = question.SectionId ?? 0,
                            QuestionOrder = db.AssessmentQuestions.Where(q => q.AssessmentScheduleId == schedule.AssessmentScheduleId).Select(q => q.QuestionOrder).DefaultIfEmpty().Max() + 1,
                            AssessmentScheduleExamId = exam.AssessmentScheduleExamId,
                        });
                }
            }
            return Success;
        }

        /// <summary>A supervisor's question: free text, answered by the user and rated.</summary>
        const int WrittenQuestionType = 5;

        QuestionBank NewQuestion(AssignedQuestion question, int marketId, string type)
        {
            var bank = new QuestionBank
            {
                QuestionBankId = db.QuestionBanks.Select(b => b.QuestionBankId).DefaultIfEmpty().Max() + 1,
                QuestionareTypeId = 1,
                QuestionTypeId = WrittenQuestionType,
                MobileQuestionType = WrittenQuestionType,
                SectionId = question.SectionId,
                LevelId = question.LevelId,
                QuestionText = question.QuestionText,
                RegionalLanguageQuestionText = question.QuestionText,
                DefaultScore = 1,
                ChoiceTypeId = 1,
                MarketId = marketId,
                IsPerformanceEnhancement = type == "P",
            };
            db.QuestionBanks.Add(bank);
            return bank;
        }
    }
}
