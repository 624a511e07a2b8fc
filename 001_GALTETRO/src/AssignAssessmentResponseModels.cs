/*
 * Two plain data classes with only auto-properties and no behaviour: one describes a question
 * assigned to an assessment schedule, the other a user on such a schedule. Nothing links them in
 * code, though both carry AssessmentScheduleExamId and StatusId.
 */
using System;

namespace GALTETRO
{
    public class AssignAssessmentQuestionDetail_Result
    {
        /// <summary>
        /// RowNum is the only 64-bit field and may be null.
        /// </summary>
        public Nullable<long> RowNum { get; set; }
        public int QuestionBankId { get; set; }
        public string QuestionText { get; set; }
        public Nullable<int> SectionId { get; set; }
        public Nullable<int> LevelId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public int CategoryId { get; set; }
        public int SubCategoryId { get; set; }
        public string LevelDescription { get; set; }
        public string SectionDescription { get; set; }
        public int Flag { get; set; }
        public int AssessmentScheduleId { get; set; }
        public int StatusId { get; set; }

        public bool IsEditVisible { get; set; }
        public bool IsDeleteVisible { get; set; }
        /// <summary>
        /// Only this flag has an initializer, so new instances start deletable, while both
        /// visibility flags start false.
        /// </summary>
        public bool IsDeleteEnabled { get; set; } = true;
    }
    public class AssignAssessmentUserGet_Result
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int UserAssessmentId { get; set; }
        public Nullable<bool> Status { get; set; }
        public int StatusId { get; set; }
        public string StatusDescription { get; set; }
        /// <summary>
        /// Unlike the question type's int field, this schedule id can be null.
        /// </summary>
        public Nullable<int> AssessmentScheduleId { get; set; }
        public string UserTypeDescription { get; set; }
        public string Designation { get; set; }
        /// <summary>
        /// Nullable bools like disableStatus and flag have three states, so null is distinct from
        /// false.
        /// </summary>
        public Nullable<bool> disableStatus { get; set; }
        public int PrimaryUplineUserId { get; set; }
        public int SecondaryUplineUserId { get; set; }
        public int AssessmentScheduleStatus { get; set; }
        public string StatusText { get; set; }
        public string UserTypeText { get; set; }
        public Nullable<bool> flag { get; set; }
        public Nullable<int> SupervisorId { get; set; }
        public string ProfileImage { get; set; }
        public int AssessmentScheduleExamId { get; set; }
    }
}
