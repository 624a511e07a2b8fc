/*
 * Results as the server returns them: the result list rows (ReportAndResultListingModel) with the
 * texts their tiles show, the section and level marks of one result, feedback, ratings, the
 * answers to evaluate, skills, and the offline evaluation table (EvaluationViewModel).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SQLite;

namespace GALTETRO
{
    public class ReportAndResultListingModel
    {
        public int AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public string AssessmentTitle { get; set; }
        public string AssessmentCode { get; set; }
        /// <summary>
        /// The three dates are nullable, and FormatDate turns a missing one into an empty string
        /// instead of failing.
        /// </summary>
        public DateTime? ScheduleStartDate { get; set; }
        public DateTime? ScheduleEndDate { get; set; }
        public DateTime? CompletedDate { get; set; }
        public int StatusId { get; set; }
        public string StatusDescription { get; set; }
        public bool IsSetDuration { get; set; }
        /// <summary>
        /// Duration and DurationTaken are shown through TimeSpan's default text, while
        /// RemainingTime already arrives as text and TimeRemaining passes it through unchanged.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public TimeSpan DurationTaken { get; set; }
        public string RemainingTime { get; set; }
        public int TotalNumberOfQuestions { get; set; }
        public int AttendQuestionCount { get; set; }
        public int LevelWeightage { get; set; }
        public int TotalMark { get; set; }
        /// <summary>
        /// UserScore is nullable, so a result without a score still prints through TotalMarks, with
        /// 0 in place of the score.
        /// </summary>
        public int? UserScore { get; set; }
        /// <summary>
        /// PercentageScored keeps the decimal value, and PercentageValue and Percentage round it to
        /// a whole number for display.
        /// </summary>
        public decimal PercentageScored { get; set; }
        public string DisplayFormat { get; set; }
        public bool IsShowResultToAttendees { get; set; }
        public bool IsScoreCalculationRequired { get; set; }
        public int LevelId { get; set; }
        public int SectionId { get; set; }
        /// <summary>
        /// 2 once the result has been calculated.
        /// </summary>
        public int SchedullerStatus { get; set; }
        public int SerialNo { get; set; }
        public string TileStartColor { get; set; }
        public string TileEndColor { get; set; }

        /// <summary>
        /// Built from both schedule dates, so a row missing either date keeps that side empty; with
        /// no dates at all the text is just " to ".
        /// </summary>
        public string ExamDate
        {
            get { return FormatDate(ScheduleStartDate) + " to " + FormatDate(ScheduleEndDate); }
        }

        public string EndDate
        {
            get { return FormatDate(ScheduleEndDate); }
        }

        public string FinishedDate
        {
            get { return FormatDate(CompletedDate); }
        }

        public string TotalDuration
        {
            // TimeSpan.ToString gives the constant format. Ninety minutes shows as "01:30:00", and
            // a span of more than a day gets a day prefix, such as "1.02:00:00".
            get { return Duration.ToString(); }
        }

        public string TimeTaken
        {
            get { return DurationTaken.ToString(); }
        }

        public string TimeRemaining
        {
            get { return RemainingTime; }
        }

        public bool IsTimeTaken
        {
            // A zero or negative span reads as false, so a row with no recorded time reports that
            // no time was taken.
            get { return DurationTaken > TimeSpan.Zero; }
        }

        public bool IsDuationVisible
        {
            get { return IsSetDuration; }
        }

        /// <summary>
        /// Marks as "score/total".
        /// </summary>
        public string TotalMarks
        {
            // With UserScore null and TotalMark 50, this reads "0/50".
            get { return (UserScore ?? 0) + "/" + TotalMark; }
        }

        public string Percentage
        {
            get { return PercentageValue + "%"; }
        }

        public int PercentageValue
        {
            // Convert.ToInt32 on a decimal rounds to the nearest whole number and sends halves to
            // the even one. For example, 72.4 gives 72, 66.5 gives 66 and 67.5 gives 68.
            get { return Convert.ToInt32(PercentageScored); }
        }

        /// <summary>
        /// False when the level shows percentages only (format "P").
        /// </summary>
        public bool IsScore
        {
            // The test is exact and case-sensitive, so only "P" hides the score. Null, empty, "p"
            // or any other format keeps IsScore true.
            get { return string.IsNullOrEmpty(DisplayFormat) || !DisplayFormat.Equals("P"); }
        }

        /// <summary>
        /// The share of questions attended, in percent.
        /// </summary>
        public int CompletedPercentage
        {
            // Integer arithmetic truncates: 2 attended of 3 gives 200 / 3 = 66. A zero total
            // returns 0 instead of dividing by zero.
            get { return TotalNumberOfQuestions != 0 ? AttendQuestionCount * 100 / TotalNumberOfQuestions : 0; }
        }

        private static string FormatDate(DateTime? date)
        {
            // The invariant culture keeps the month abbreviation in English whatever the phone's
            // language is, and a null date yields the empty string.
            return date?.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }

    /// <summary>
    /// The marks of one result: the code, title, user and level it belongs to, and the section-wise
    /// and level-wise lists with their display formats and whether qualification is required at
    /// each.
    /// </summary>
    public class ResultDetailsViewModel
    {
        public string AssessmentCode { get; set; }
        public string Assessmenttitle { get; set; }
        public string User_Name { get; set; }
        public string Level { get; set; }
        public int assessmentScheduleId { get; set; }
        public string SectionDisplayFormat { get; set; }
        public string LevelDisplayFormat { get; set; }
        public bool IsLevelEligibilityQualificationRequired { get; set; }
        public bool IsSectionEligibilityQualificationRequired { get; set; }
        /// <summary>
        /// Both lists start empty, so a reply that leaves them out still gives lists that can be
        /// iterated.
        /// </summary>
        public List<GetSectionwiseMarks_Result> SectionMarks { get; set; } = new List<GetSectionwiseMarks_Result>();
        public List<LevelWiseResult> LevelWiseMarks { get; set; } = new List<LevelWiseResult>();
    }

    /// <summary>
    /// Level or section feedback of one feedback type.
    /// </summary>
    public class Feedback
    {
        public int? LevelId { get; set; }
        public int? SectionId { get; set; }
        public int FeedBackTypeId { get; set; }
        public string FeedBackTypeDescription { get; set; }
        public string FeedbackDescription { get; set; }
    }

    /// <summary>
    /// One rating choice, with its name, its name combined with its score, its colour and the
    /// market it belongs to.
    /// </summary>
    public class RatingListGet_Result
    {
        public int RatingId { get; set; }
        public string RatingName { get; set; }
        public string RatingwithScore { get; set; }
        public string RatingColor { get; set; }
        public int MarketId { get; set; }
    }

    /// <summary>
    /// One answer choice of an evaluated question, with the user's answer and its rating.
    /// </summary>
    public class EvaluationSummary
    {
        /// <summary>
        /// Every field is nullable, so a choice that lacks a value arrives as null rather than as 0
        /// or false.
        /// </summary>
        public int? AssessmentQuestionId { get; set; }
        public int? AssessmentScheduleId { get; set; }
        public int? QuestionBankId { get; set; }
        public int? Score { get; set; }
        public int? answerScore { get; set; }
        public int? DefaultScore { get; set; }
        public bool? IsCorrectAnswer { get; set; }
        public bool? CorrectAnswer { get; set; }
        public int? QuestionareTypeId { get; set; }
        public int? QuestionTypeId { get; set; }
        public string QuestionText { get; set; }
        public bool? IsSuffleChoice { get; set; }
        public int? ChoiceTypeId { get; set; }
        public bool? IsAllMandatory { get; set; }
        public bool? IsRegionalLanguage { get; set; }
        public string RegionalLanguageQuestionText { get; set; }
        public int? ChoiceId { get; set; }
        public string ChoiceText { get; set; }
        public string RegionalLanguageChoiceText { get; set; }
        public int? ChildQuestionId { get; set; }
        public bool? IsAllowMultipleAnswer { get; set; }
        public string SectionDescription { get; set; }
        public string LevelDescription { get; set; }
        public string Answered { get; set; }
        public bool? HighlightCorrectChoice { get; set; }
        public bool? HighlightWrongChoice { get; set; }
        public int? RatingId { get; set; }
        public string RatingRemarks { get; set; }
    }

    /// <summary>
    /// The answer shown for rating on the performance evaluation page.
    /// </summary>
    public class EvaluationResultViewModel
    {
        /// <summary>
        /// getnextevaluationresult returns a list of these rows, and UserAssessmentDetailId
        /// identifies the answer each one shows.
        /// </summary>
        public int? UserAssessmentDetailId { get; set; }
        public string QuestionText { get; set; }
        public string ChoiceText { get; set; }
        public int? RatingId { get; set; }
        public string RatingRemarks { get; set; }
    }

    /// <summary>
    /// An offline evaluation row, kept per assessment type.
    /// </summary>
    public class EvaluationViewModel : OfflineEvaluationViewModel
    {
        /// <summary>
        /// sqlite-net assigns an AutoIncrement key on insert when it is 0, so a new row is inserted
        /// with ID left at 0 and reads back its assigned number.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }//autogenerated in mobile sqlLite db
        public string AssessmentType { get; set; }
    }

    /// <summary>
    /// One skill pool as GetUserSkillSetData returns it. CompletedDate is already text, and the two
    /// colours are carried as given.
    /// </summary>
    public class SkillSetViewModel
    {
        public string SkillPoolName { get; set; }
        public string SkillPoolDescription { get; set; }
        public string CompletedDate { get; set; }
        public string StartColor { get; set; }
        public string EndColor { get; set; }
    }

    /// <summary>
    /// An item of a result detail's list; nothing fills it yet.
    /// </summary>
    public class Results
    {
    }

    /// <summary>
    /// A row of the MyLearnings list.
    /// </summary>
    public class Examination
    {
        /// <summary>
        /// Both fields are plain text, so any date formatting happens before they are set.
        /// </summary>
        public string TestName { get; set; }
        public string ExamDate { get; set; }
    }
}
