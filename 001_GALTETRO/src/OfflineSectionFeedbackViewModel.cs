/*
 * Holds one feedback entry for a section within an assessment schedule, with its feedback type and
 * supervisor id.
 */
namespace GALTETRO
{
    public class OfflineSectionFeedbackViewModel
    {
       public int UserId{ get; set; }

       public int AssessmentScheduleId { get; set; }

       public int? SectionId { get; set; }

       public string SectionDescription { get; set; }

       public int FeedBackTypeId { get; set; }

       public string FeedBackTypeDescription { get; set; }

       public string FeedBackDescription { get; set; }

       public int? SupervisorId { get; set; }
    }
}
