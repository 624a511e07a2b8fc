/*
 * Represents one inbox message row and adds read-only properties that format it for display. The
 * color getters choose between two values based on Subject, UserAvatarText and NotifyType
 * normalize text, and CreatedDateTime reparses the Created string and reformats it. Nothing is
 * cached, so each getter recomputes on every read.
 */
using System;

namespace GALTETRO
{
    public class InboxDetailsGet_Result
    {
        public int InboxId { get; set; }

        public int? ToUserId { get; set; }

        public int? CCUserId { get; set; }

        public string FromMailId { get; set; }

        public string ToMailId { get; set; }

        public string CCMailId { get; set; }

        public string Subject { get; set; }

        public string mailBody { get; set; }

        public int? AssessmentScheduleId { get; set; }

        public int? AssessmentScheduleExamId { get; set; }

        public int? UserAssessmentId { get; set; }

        public string notificationType { get; set; }

        public int? LevelSectionId { get; set; }

        public int? MarketId { get; set; }

        public bool? Priority { get; set; }

        public bool? IsView { get; set; }

        public bool? IsTrash { get; set; }

        public string ApplicationType { get; set; }

        public bool? IsDelete { get; set; }

        public string Created { get; set; }

        public string DateTimeConvert { get; set; }

        public string UserName { get; set; }

        public bool Status { get; set; }

        public string mailBodyColor
        {
            get
            {
                // Both color getters call the IsEquals extension on Subject with the same literal
                // and return one of two colors depending on the result.
                if (Subject.IsEquals("#F0E8DE"))
                    return "#0181B2";
                else
                    return "#FFFFFF";
            }
        }
        public string CreatedDateTimeColor
        {
            get
            {
                if (Subject.IsEquals("#F0E8DE"))
                    return "#000000";
                else
                    return "#FFFFFF";
            }
        }
        public string UserAvatarText
        {
            get
            {
                // A null or empty name gives an empty string, which keeps Substring(0, 1) from
                // running on a string with no characters; "abc" gives "A".
                if (string.IsNullOrEmpty(UserName))
                    return string.Empty;
                return UserName.ToUpper().Substring(0, 1);
            }
        }
        public string NotifyType
        {
            get
            {
                // Upper-cases and then trims, so " email " becomes "EMAIL"; notificationType must
                // not be null.
                return notificationType.ToUpper().Trim();
            }
        }
        public string CreatedDateTime
        {
            get
            {
                // Created is parsed with the current culture and written back as month/day/year
                // with a 12-hour clock, so a time of 14:05 shows as 2:05 PM. The separators and
                // the AM/PM designator also follow the current culture.
                return Convert.ToDateTime(Created).ToString("MM/dd/yyyy h:mm tt");
            }
        }
    }
}
