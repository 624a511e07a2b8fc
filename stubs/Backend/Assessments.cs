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
            NotAttended => "Not Attended", Submitted => "Submitted", Reopened => "Reopened", _ => "",
        };
    }

    public class AssessmentSchedule
    {
        public int AssessmentScheduleId { get; set; }
        public string AssessmentCode { get; set; }
        public string AssessmentTitle { get; set; }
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

    public partial class Api
    {
    }
}
