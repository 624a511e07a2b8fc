/*
 * Server stand-in: the notification inbox and the devices that get push messages. The server's own
 * actions (an assignment, a submitted result, feedback ...) put a row here through Notify, which
 * also "pushes" it to the user's registered devices (printed, as nothing can be sent); the inbox
 * endpoints read and change the rows.
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public List<InboxRow> Inbox { get; set; } = new List<InboxRow>();
        public List<DeviceToken> DeviceTokens { get; set; } = new List<DeviceToken>();
    }

    /// <summary>A phone's push token, registered for a user; platform A (Android) or I.</summary>
    public record DeviceToken(string Token, int UserId, string Platform);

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
        /// <summary>Seed rows: hours before the start of the run.</summary>
        public int CreatedHoursAgo { set { Created = DateTime.Now.AddHours(-value); } }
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
            foreach (var device in db.DeviceTokens.Where(d => d.UserId == userId))
                Send("device " + device.Token, $"{type},{userId},{assessmentScheduleId},{levelSectionId},{marketId},{userAssessmentId},{body}");
        }

        IEnumerable<InboxRow> InboxOf(int userId) => db.Inbox.Where(r => r.ToUserId == userId && r.IsDelete != true);

        /// <summary>(user id): the number of notifications not yet opened, as text.</summary>
        public object GetNotificationInboxCount(Args a) => InboxOf(a.I(0)).Count(r => r.IsView != true).ToString();

        /// <summary>
        /// (user id, page from 1, rows a page): the newest first. Subject is the row's colour, as the
        /// app's list paints it: #F0E8DE once opened (with blue text), else dark blue (white text).
        /// </summary>
        public object GetNotificationInbox(Args a)
        {
            var user = UserById(a.I(0));
            return InboxOf(a.I(0)).OrderByDescending(r => r.InboxId).Skip((a.I(1) - 1) * a.I(2)).Take(a.I(2)).Select(r => new
            {
                r.InboxId,
                r.ToUserId,
                Subject = r.IsView == true ? "#F0E8DE" : "#0181B2",
                r.mailBody,
                r.AssessmentScheduleId,
                r.AssessmentScheduleExamId,
                r.UserAssessmentId,
                r.notificationType,
                r.LevelSectionId,
                r.MarketId,
                r.IsView,
                r.IsDelete,
                Created = r.Created.ToString("yyyy-MM-ddTHH:mm:ss"),
                UserName = $"{user?.FirstName} {user?.LastName}",
            }).ToList();
        }

        /// <summary>(inbox ids "1,2", user id, delete all): the user's rows leave the inbox.</summary>
        public object DeleteInbox(Args a)
        {
            var ids = (a.S(0) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => int.TryParse(id, out var n) ? n : 0).ToList();
            foreach (var row in InboxOf(a.I(1)).Where(r => a.B(2) || ids.Contains(r.InboxId)))
                row.IsDelete = true;
            return Success;
        }

        /// <summary>(inbox id): the row has been opened.</summary>
        public object UpdateViewStatus(Args a)
        {
            var row = db.Inbox.FirstOrDefault(r => r.InboxId == a.I(0) && r.IsDelete != true);
            if (row == null)
                return "No such notification";
            row.IsView = true;
            return Success;
        }

        /// <summary>(push token, user id as text, platform): the device gets the user's push messages.</summary>
        public object RegisterUserDeviceToken(Args a)
        {
            if (string.IsNullOrEmpty(a.S(0)) || UserById(a.I(1)) == null)
                return "Invalid device token or user";
            db.DeviceTokens.RemoveAll(d => d.Token == a.S(0));
            db.DeviceTokens.Add(new DeviceToken(a.S(0), a.I(1), a.S(2)));
            return Success;
        }

        /// <summary>
        /// (push token, user id as text, platform): the device no longer gets the user's messages. Open, as
        /// the app sends it at logout beside DeleteToken, which may reach the server first.
        /// </summary>
        [Open]
        public object DeleteUserDeviceToken(Args a)
        {
            db.DeviceTokens.RemoveAll(d => d.Token == a.S(0) && d.UserId == a.I(1));
            return Success;
        }
    }
}
