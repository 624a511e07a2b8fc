/*
 * Server stand-in: performance enhancement (type P schedules, kept in the assessments tables).
 * A supervisor rates each answer of a team member's submitted enhancement on the market's rating
 * scale, with remarks; the last rating completes it, scores it from the ratings and gives the
 * member the skill pools the schedule teaches (the skill set).
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        /// <summary>The rating scale of each market.</summary>
        public List<Rating> Ratings { get; set; } = new List<Rating>();
        public List<SkillPool> SkillPools { get; set; } = new List<SkillPool>();
        public List<UserSkill> UserSkills { get; set; } = new List<UserSkill>();
        /// <summary>The supervisor's rating of one answered question (its first UserAnswer row).</summary>
        public List<AnswerRating> AnswerRatings { get; set; } = new List<AnswerRating>();
    }

    /// <summary>A step of a market's rating scale, named as the app's RatingListGet_Result.</summary>
    public class Rating
    {
        public int RatingId { get; set; }
        public string RatingName { get; set; }
        public int Score { get; set; }
        public string RatingColor { get; set; }
        public int MarketId { get; set; }
        /// <summary>"Good - 3": the app takes the name back from the text before the dash.</summary>
        public string RatingwithScore => $"{RatingName} - {Score}";
    }

    public class SkillPool
    {
        public int SkillPoolId { get; set; }
        public string SkillPoolName { get; set; }
        public string SkillPoolDescription { get; set; }
        public string StartColor { get; set; }
        public string EndColor { get; set; }
        /// <summary>The enhancement schedules whose completion gives this skill.</summary>
        public List<int> AssessmentScheduleIds { get; set; } = new List<int>();
    }

    public class UserSkill
    {
        public int UserId { get; set; }
        public int MarketId { get; set; }
        public int SkillPoolId { get; set; }
        public DateTime CompletedDate { get; set; }
    }

    public class AnswerRating
    {
        public int UserAnswerId { get; set; }
        public int RatingId { get; set; }
        public string RatingRemarks { get; set; }
    }

    public partial class Api
    {
        /// <summary>The status of an enhancement whose every answer its supervisor has rated.</summary>
        public const int Rated = 8;

        /// <summary>
        /// The answered questions of a user's exam in question order, one row each (the first of the
        /// question's answer rows stands for it), with its answer text and the stored rating.
        /// </summary>
        internal List<(UserAnswer Row, QuestionBank Question, string Answer, AnswerRating Rating)> RatedAnswers(int examId, int userId)
        {
            var answers = db.UserAnswers.Where(x => x.AssessmentScheduleExamId == examId && x.UserId == userId &&
                (x.ChoosedAnswer == true || !string.IsNullOrEmpty(x.AnsweredText) || !string.IsNullOrEmpty(x.FreeTextDescription))).ToList();
            var scheduleId = answers.Select(x => x.AssessmentScheduleId).FirstOrDefault();
            int Order(int questionBankId) => db.AssessmentQuestions
                .Where(q => q.AssessmentScheduleId == scheduleId && q.QuestionBankId == questionBankId)
                .Select(q => q.QuestionOrder).DefaultIfEmpty(int.MaxValue).Min();
            return answers.GroupBy(x => x.QuestionBankId).OrderBy(g => Order(g.Key)).ThenBy(g => g.Key).Select(g =>
            {
                var text = string.Join(", ", g.Select(x => !string.IsNullOrEmpty(x.FreeTextDescription) ? x.FreeTextDescription
                    : !string.IsNullOrEmpty(x.AnsweredText) ? x.AnsweredText
                    : db.Choices.FirstOrDefault(c => c.ChoiceId == x.ChoiceId)?.ChoiceText));
                var row = g.OrderBy(x => x.UserAnswerId).First();
                return (row, db.QuestionBanks.FirstOrDefault(q => q.QuestionBankId == g.Key), text,
                    db.AnswerRatings.FirstOrDefault(r => r.UserAnswerId == row.UserAnswerId));
            }).ToList();
        }

        /// <summary>A question's marks in a rated enhancement (got, out of): its rating's score of the scale's highest; an unrated one counts for none.</summary>
        internal (int Got, int Of) RatingMarks(UserAssessment exam, QuestionBank question)
        {
            var scale = db.Ratings.Where(r => r.MarketId == exam.MarketId).ToList();
            var rating = RatedAnswers(exam.AssessmentScheduleExamId, exam.UserId).FirstOrDefault(r => r.Question?.QuestionBankId == question.QuestionBankId).Rating;
            return rating == null || scale.Count == 0 ? (0, 0) : (scale.FirstOrDefault(r => r.RatingId == rating.RatingId)?.Score ?? 0, scale.Max(r => r.Score));
        }

        /// <summary>assessmentScheduleId, userId, currentRowId, examId, isEvaluate, isPrevious: the answer at that row, or none past the last.</summary>
        public object getnextevaluationresult(Args a)
        {
            var rows = RatedAnswers(a.I(3), a.I(1));
            var index = a.I(2);
            if (index < 0 || index >= rows.Count)
                return new List<object>();
            var (row, question, answer, rating) = rows[index];
            return new[]
            {
                new
                {
                    UserAssessmentDetailId = (int?)row.UserAnswerId,
                    QuestionText = question?.QuestionText,
                    ChoiceText = answer,
                    RatingId = (int?)(rating?.RatingId ?? 0),
                    RatingRemarks = rating?.RatingRemarks ?? "",
                },
            };
        }

        /// <summary>
        /// rating, ratingRemarks, assessmentDetailId, isLast, examId, userId, marketId: stores the
        /// rating; with isLast, completes the member's enhancement once every answer is rated.
        /// </summary>
        public object SaveRatingDetails(Args a)
        {
            int ratingId = a.I(0), detailId = a.I(2), examId = a.I(4), userId = a.I(5), marketId = a.I(6);
            if (!db.Ratings.Any(r => r.RatingId == ratingId && r.MarketId == marketId))
                return "The rating is not on this market's scale";
            var rows = RatedAnswers(examId, userId);
            if (!rows.Any(r => r.Row.UserAnswerId == detailId))
                return "The answer was not found";
            var stored = db.AnswerRatings.FirstOrDefault(r => r.UserAnswerId == detailId);
            if (stored == null)
                db.AnswerRatings.Add(stored = new AnswerRating { UserAnswerId = detailId });
            stored.RatingId = ratingId;
            stored.RatingRemarks = a.S(1) ?? "";
            if (a.I(3) != 1)
                return "Success";

            rows = RatedAnswers(examId, userId);
            if (rows.Any(r => r.Rating == null))
                return "Rate every answer before finishing";
            var exam = db.UserAssessments.FirstOrDefault(u => u.AssessmentScheduleExamId == examId && u.UserId == userId);
            if (exam == null)
                return "The enhancement was not found";
            var scale = db.Ratings.Where(r => r.MarketId == marketId).ToList();
            exam.UserScore = rows.Sum(r => scale.FirstOrDefault(s => s.RatingId == r.Rating.RatingId)?.Score ?? 0);
            exam.TotalScore = rows.Count * scale.Max(s => s.Score);
            exam.Percentage = exam.TotalScore > 0 ? Math.Round(100m * exam.UserScore.Value / exam.TotalScore.Value, 2) : 0;
            exam.StatusId = Rated;
            exam.SchedullerStatus = 2;
            exam.CompletedDate = DateTime.Now;
            exam.Updated = DateTime.Now;
            foreach (var pool in db.SkillPools.Where(p => p.AssessmentScheduleIds.Contains(exam.AssessmentScheduleId)))
                if (!db.UserSkills.Any(s => s.UserId == userId && s.MarketId == exam.MarketId && s.SkillPoolId == pool.SkillPoolId))
                    db.UserSkills.Add(new UserSkill { UserId = userId, MarketId = exam.MarketId, SkillPoolId = pool.SkillPoolId, CompletedDate = DateTime.Today });
            var title = db.AssessmentSchedules.FirstOrDefault(s => s.AssessmentScheduleId == exam.AssessmentScheduleId)?.AssessmentTitle;
            Notify(userId, "ER", "Enhancement evaluated", $"Your supervisor has rated \"{title}\": {exam.Percentage}%.",
                exam.AssessmentScheduleId, 0, exam.MarketId, exam.UserAssessmentId);
            return "Success";
        }

        /// <summary>userId, marketId: the skill pools the user has completed in that market, newest first.</summary>
        public object GetUserSkillSetData(Args a) =>
            db.UserSkills.Where(s => s.UserId == a.I(0) && s.MarketId == a.I(1)).OrderByDescending(s => s.CompletedDate)
                .Join(db.SkillPools, s => s.SkillPoolId, p => p.SkillPoolId, (s, p) => new
                {
                    p.SkillPoolName,
                    p.SkillPoolDescription,
                    CompletedDate = s.CompletedDate.ToString("dd MMM yyyy"),
                    p.StartColor,
                    p.EndColor,
                }).ToList();
    }
}
