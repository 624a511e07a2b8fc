/*
 * Assessment data as the server returns it: the assessment dashboard (counts per status and the
 * tiles built from them), team assessments to pick, one assessment's state for a notification,
 * its attachments, its result state and coaching feedback, and the offline assessment rows
 * (AssessmentDetailsViewModel, the fields the AssesmentDetailsViewModel table keeps), and the
 * assessments the sync page sends (AssessmentHint).
 */
namespace GALTETRO
{
    /// <summary>
    /// The counts of GetAssessmentListDetailsexam; a tile holds Count, its status in TotalCount,
    /// Percentage, Title and colours.
    /// </summary>
    public class DashboardViewModel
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

        public int Count { get; set; }
        public int Percentage { get; set; }
        public string Title { get; set; }
        public string TileStartColor { get; set; }
        public string TileEndColor { get; set; }
    }

    public class AssessmentTeamTitle
    {
        public int AssessmentScheduleId { get; set; }
        public string AssessmentTitle { get; set; }
    }

    public class AssessmentDetails
    {
        public int? StatusId { get; set; }
        public int? AssessmentScheduleExamId { get; set; }
        public bool IsAssignedUser { get; set; }
    }

    public class AssessmentAttachmentGet_Result : AssessmentAttachment
    {
    }

    public class AssessmentResult
    {
        /// <summary>
        /// 2 once the result has been calculated.
        /// </summary>
        public int? SchedullerStatus { get; set; }
    }

    public class AssessmentFeedback
    {
        public string CoachingFeedback { get; set; }
        public string FeedbackDescription { get; set; }
    }

    public class AssessmentDetailsViewModel : AssesmentDetailsViewModel
    {
    }

    /// <summary>
    /// An assessment of a user, as the sync page lists the ones to send.
    /// </summary>
    public class AssessmentHint
    {
        public int AssessmentScheduleID { get; set; }
        public int UserID { get; set; }
    }
}
