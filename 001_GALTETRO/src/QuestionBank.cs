/*
 * Describes one stored question. It places the question by questionnaire type, section, category,
 * subcategory, level, market and sequence number. It also holds the default score and type ids,
 * the choice-handling flags, the regional-language text and audit fields.
 */
using System;

namespace GALTETRO
{
    public class QuestionBank
    {
        public int QuestionBankId { get; set; }

        public int? QuestionareTypeId { get; set; }

        public int? SectionId { get; set; }

        public int? CategoryId { get; set; }

        public int? SubCategoryId { get; set; }

        public int? SequenceNo { get; set; }

        public string QuestionText { get; set; }

        public int? DefaultScore { get; set; }

        public int? QuestionTypeId { get; set; }

        public bool IsSuffleChoice { get; set; }

        public int? ChoiceTypeId { get; set; }

        public bool IsAllMandatory { get; set; }

        public int? MarketId { get; set; }

        public DateTime? Created { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime? Updated { get; set; }

        public int? UpdatedBy { get; set; }

        public bool IsAllowMultipleAnswer { get; set; }

        public int? LevelId { get; set; }

        public bool IsNotApplicableChoiceRequired { get; set; }

        public string RegionalLanguageQuestionText { get; set; }

        /// <summary>
        /// These flags are plain bools, unlike their nullable copies in OfflineEvaluationViewModel,
        /// so they read false until set.
        /// </summary>
        public bool IsRegionalLanguage { get; set; }

        public bool IsPerformanceEnhancement { get; set; }
    }
}
