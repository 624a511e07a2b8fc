/*
 * Server stand-in: the notification inbox. The server's own actions (an assignment, a submitted
 * result, feedback ...) put a row here through Notify; the inbox endpoints read and change them.
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public List<InboxRow> Inbox { get; set; } = new List<InboxRow>();
    }

    /// <summary>A row of the inbox, named as the app's InboxDetailsGet_Result.</summary>
    public class InboxRow
    {
        public int InboxId { get; set; }
        public int? ToUserId { get; set; }
        public string Subject { get; set; }
        public string mailBody { get; set; }
        public int? AssessmentScheduleId { get; set; }
        public int? AssessmentScheduleExamId { get; set; }
        public int? UserAssessmentId { get; set; }
        /// <summary>A, AE, FL, FS, ER or AC: the page the app opens for it.</summary>
        public string notificationType { get; set; }
        public int? LevelSectionId { get; set; }
        public int? MarketId { get; set; }
        public bool? IsView { get; set; }
        public bool? IsDelete { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
    }

    public partial class Api
    {
        /// <summary>Puts a notification in a user's inbox.</summary>
        internal void Notify(int userId, string type, string subject, string body, int assessmentScheduleId = 0, int levelSectionId = 0, int marketId = 0, int userAssessmentId = 0)
        {
            db.Inbox.Add(new InboxRow
            {
                InboxId = db.Inbox.Count == 0 ? 1 : db.Inbox.Max(r => r.InboxId) + 1,
                ToUserId = userId,
                notificationType = type,
                Subject = subject,
                mailBody = body,
                AssessmentScheduleId = assessmentScheduleId,
                LevelSectionId = levelSectionId,
                MarketId = marketId,
                UserAssessmentId = userAssessmentId,
                IsView = false,
                IsDelete = false,
            });
        }
    }
}
