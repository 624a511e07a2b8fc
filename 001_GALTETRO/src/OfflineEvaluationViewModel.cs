/*
 * Holds one flattened row of a stored evaluation. Each row carries the user, schedule and
 * user-assessment ids and status, then one question and one choice with their texts, scores,
 * answer flags and question settings. Level and section descriptions are repeated on every row.
 * The nullable bools can leave a setting unknown, unlike the plain bools in QuestionBank.
 */
namespace GALTETRO
{
    public class OfflineEvaluationViewModel
    {
        public int UserId { get; set; }

        public int AssessmentScheduleId { get; set; }

        public int UserAssessmentId { get; set; }

        public int? StatusId { get; set; }

        public string StatusDescription { get; set; }

        public bool? HighlightCorrectChoice { get; set; }

        public bool? HighlightWrongChoice { get; set; }

        public bool? IsViewAssessment { get; set; }

        public int userassessmentdetailId { get; set; }

        public int? AssessmentQuestionId { get; set; }

        public int? QuestionBankId { get; set; }

        public int? ChoiceId { get; set; }

        public string QuestionText { get; set; }

        public string ChoiceText { get; set; }

        /// <summary>
        /// When IsRegionalLanguage is set, the two RegionalLanguage texts below give a second
        /// wording of the question and the choice, alongside QuestionText and ChoiceText.
        /// </summary>
        public bool? IsRegionalLanguage { get; set; }

        public string RegionalLanguageQuestionText { get; set; }

        public string RegionalLanguageChoiceText { get; set; }

        public bool? IsSuffleChoice { get; set; }

        public int AnswerScore { get; set; }

        public int Score { get; set; }

        public bool? IsCorrectAnswer { get; set; }

        public int? DefaultScore { get; set; }

        public int ChoiceTypeId { get; set; }

        public int QuestionareTypeId { get; set; }

        public int? ChildQuestionId { get; set; }

        public bool? IsAllowMultipleAnswer { get; set; }

        public bool? IsNotApplicableChoiceRequired { get; set; }

        public bool? IsAllMandatory { get; set; }

        public string Answered { get; set; }

        public int QuestionTypeId { get; set; }

        public bool? CorrectAnswer { get; set; }

        public string LevelDescription { get; set; }

        public string SectionDescription { get; set; }
    }
}
