/*
 * Holds one feedback entry for a level within an assessment schedule, with its feedback type and
 * supervisor id.
 */
namespace GALTETRO
{
    public class OfflineLevelFeedbackViewModel
    {
       public int UserId{ get; set; }

       public int AssessmentScheduleId { get; set; }

       public int? LevelId { get; set; }

       public string LevelDescription { get; set; }

       public int FeedBackTypeId { get; set; }

       public string FeedBackTypeDescription { get; set; }

       public string FeedBackDescription { get; set; }

       public int? SupervisorId { get; set; }
    }
}
