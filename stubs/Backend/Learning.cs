/*
 * Server stand-in: learning (my learning, a course's documents, certificates). Document types and
 * courses (curricula) of each market, in three kinds: M mandatory, R recommended, P popular; each
 * course has files (under files/, sent by DownloadAttachement) and links. What a user opens is
 * stored, and the stored progress gives the percentages and the certificate.
 */
using System.Globalization;
using System.Net;
using System.Text;

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public List<DocumentType> DocumentTypes { get; set; } = new List<DocumentType>();
        public List<Curriculum> Curricula { get; set; } = new List<Curriculum>();
        public List<CurriculumFile> CurriculumFiles { get; set; } = new List<CurriculumFile>();
        /// <summary>The files each user has opened.</summary>
        public List<FileProgress> FileProgress { get; set; } = new List<FileProgress>();
        /// <summary>A course's overall status per user, as the app saves it.</summary>
        public List<CourseStatus> CourseStatuses { get; set; } = new List<CourseStatus>();
    }

    public class DocumentType
    {
        public int DocumentManagementId { get; set; }
        public string DocumentManagementCode { get; set; }
        public string DocumentManagementDescription { get; set; }
        public int MarketId { get; set; }
        public bool IsActive { get; set; }
        public string BGColor { get; set; }
        public string ColBGColor { get; set; }
    }

    public class Curriculum
    {
        public int LearningCurriculumId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int DocumentManagementId { get; set; }
        public int MarketId { get; set; }
        /// <summary>M mandatory, R recommended or P popular.</summary>
        public string TrainingType { get; set; }
        /// <summary>The user types it is for; none means everyone.</summary>
        public List<int> UserTypeIds { get; set; } = new List<int>();
        public bool CertificateRequired { get; set; }
        public List<string> Hashtags { get; set; } = new List<string>();
        public string TileStartColor { get; set; }
        public string TileEndColor { get; set; }
    }

    /// <summary>A course's file (FilePath under files/) or, with Link set, a web link.</summary>
    public class CurriculumFile
    {
        public int LearningCurriculumAttachmentId { get; set; }
        public int LearningCurriculumId { get; set; }
        public string OriginalFileName { get; set; }
        public string FilePath { get; set; }
        public string Link { get; set; } = string.Empty;
        public int CreatedDaysAgo { set { Created = DateTime.Today.AddDays(-value); } }
        public DateTime Created { get; set; }
    }

    public record FileProgress(int UserId, int LearningCurriculumAttachmentId, DateTime Completed);

    public class CourseStatus
    {
        public int UserId { get; set; }
        public int LearningCurriculumId { get; set; }
        public decimal Percentage { get; set; }
        public DateTime? CompletedDate { get; set; }
    }

    public partial class Api
    {
        /// <summary>The courses of a market that a user may take.</summary>
        IEnumerable<Curriculum> CoursesOf(int userId, int marketId)
        {
            var user = UserById(userId);
            return db.Curricula.Where(c => user != null && c.MarketId == marketId && user.MarketIds.Contains(marketId)
                && (c.UserTypeIds.Count == 0 || c.UserTypeIds.Contains(user.UserTypeId))
                && db.DocumentTypes.Any(t => t.DocumentManagementId == c.DocumentManagementId && t.IsActive));
        }

        CourseStatus StatusOf(int userId, int curriculumId) =>
            db.CourseStatuses.FirstOrDefault(s => s.UserId == userId && s.LearningCurriculumId == curriculumId);

        bool Completed(int userId, int curriculumId) => StatusOf(userId, curriculumId)?.Percentage >= 100;

        static string Day(DateTime? date) => date?.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);

        /// <summary>A market's active document types with the count of the user's courses in each.</summary>
        IEnumerable<object> DocumentTypesOf(int marketId, int userId)
        {
            var courses = CoursesOf(userId, marketId).ToList();
            return db.DocumentTypes.Where(t => t.MarketId == marketId && t.IsActive).Select(t => new
            {
                t.DocumentManagementId, t.DocumentManagementCode, t.DocumentManagementDescription, t.MarketId, t.IsActive,
                db.Markets.First(m => m.MarketId == t.MarketId).MarketName,
                DocumentManagementCount = courses.Count(c => c.DocumentManagementId == t.DocumentManagementId),
                t.BGColor, t.ColBGColor,
            });
        }

        /// <summary>(market id, user id).</summary>
        public object GetDocumentTypes(Args a) => DocumentTypesOf(a.I(0), a.I(1));

        /// <summary>(user id, market id): the document types of the filter.</summary>
        public object GetDocumentManagementList(Args a) => DocumentTypesOf(a.I(1), a.I(0));

        /// <summary>(market id, user id): the ids of the attachments still assigned to the user; the app deletes other stored files.</summary>
        public object GetAttachmentDetailMobile(Args a)
        {
            var courses = CoursesOf(a.I(1), a.I(0)).Select(c => c.LearningCurriculumId).ToList();
            return db.CurriculumFiles.Where(f => courses.Contains(f.LearningCurriculumId)).Select(f => new { f.LearningCurriculumAttachmentId });
        }

        /// <summary>
        /// (user id, market id, "0", "0", "", kind M/P/R, count, search text): up to count courses of
        /// that kind whose name, document type or hashtag holds the text, with the user's progress.
        /// </summary>
        public object GetTrainingDetailsMobile(Args a)
        {
            var search = a.S(7) ?? string.Empty;
            return CoursesOf(a.I(0), a.I(1)).Where(c => c.TrainingType == a.S(5)).Select(c => new
            {
                Course = c,
                Type = db.DocumentTypes.First(t => t.DocumentManagementId == c.DocumentManagementId),
                Status = StatusOf(a.I(0), c.LearningCurriculumId),
            })
            .Where(r => new[] { r.Course.Name, r.Type.DocumentManagementDescription }.Concat(r.Course.Hashtags)
                .Any(text => text.Contains(search, StringComparison.OrdinalIgnoreCase)))
            .Take(a.I(6) > 0 ? a.I(6) : int.MaxValue)
            .Select(r => new
            {
                r.Course.LearningCurriculumId,
                ParentId = r.Course.DocumentManagementId,
                r.Course.Name,
                CategoryName = r.Type.DocumentManagementDescription,
                CompletionPercentage = Math.Round(r.Status?.Percentage ?? 0).ToString(CultureInfo.InvariantCulture),
                CompletedDate = Day(r.Status?.CompletedDate),
                StatusIcon = r.Course.TrainingType == "M" ? "ic_mandatory" : null,
                r.Course.TileStartColor,
                r.Course.TileEndColor,
                r.Type.BGColor,
                r.Type.ColBGColor,
            });
        }

        /// <summary>(document type id or 0, user id): the courses of the filter, of the user's markets.</summary>
        public object LearningCurriculumMobileList(Args a)
        {
            var user = UserById(a.I(1));
            return (user?.MarketIds ?? new List<int>()).SelectMany(m => CoursesOf(user.UserId, m))
                .Where(c => a.I(0) == 0 || c.DocumentManagementId == a.I(0))
                .Select(c => new
                {
                    c.LearningCurriculumId, c.Code, c.Name, DocumentManagementId = (int?)c.DocumentManagementId, MarketID = (int?)c.MarketId,
                    IsActive = true, c.CertificateRequired, TracklearningActivity = true,
                });
        }

        /// <summary>(course id or 0, document type id or 0, user id, market id): the hashtags of the matching courses.</summary>
        public object HashtagMobile(Args a) =>
            CoursesOf(a.I(2), a.I(3))
                .Where(c => (a.I(0) == 0 || c.LearningCurriculumId == a.I(0)) && (a.I(1) == 0 || c.DocumentManagementId == a.I(1)))
                .SelectMany(c => c.Hashtags).Distinct()
                .Select(tag => new { HashtagId = tag, Hashtag = tag });

        /// <summary>(course id, user id): the course's files and links, each with the user's progress.</summary>
        public object GetLearningAttachments(Args a) =>
            db.CurriculumFiles.Where(f => f.LearningCurriculumId == a.I(0)).Select(f => new
            {
                f.LearningCurriculumAttachmentId,
                LearningCurriculumId = (int?)f.LearningCurriculumId,
                f.OriginalFileName,
                FileName = Path.GetFileName(f.FilePath),
                f.FilePath,
                Created = (DateTime?)f.Created,
                f.Link,
                Progress = db.FileProgress.FirstOrDefault(p => p.UserId == a.I(1) && p.LearningCurriculumAttachmentId == f.LearningCurriculumAttachmentId),
            }).Select(f => new
            {
                f.LearningCurriculumAttachmentId, f.LearningCurriculumId, f.OriginalFileName, f.FileName, f.FilePath, f.Created, f.Link,
                CompletedDate = f.Progress?.Completed.ToString("s"),
                CompletionPercentage = f.Progress == null ? 0 : 100,
            });

        /// <summary>(attachment id, course id, user id): the user has opened the file.</summary>
        public object SaveLearningAttachment(Args a)
        {
            if (!db.CurriculumFiles.Any(f => f.LearningCurriculumAttachmentId == a.I(0) && f.LearningCurriculumId == a.I(1)))
                return "Attachment not found";
            if (!db.FileProgress.Any(p => p.UserId == a.I(2) && p.LearningCurriculumAttachmentId == a.I(0)))
                db.FileProgress.Add(new FileProgress(a.I(2), a.I(0), DateTime.Now));
            return Success;
        }

        /// <summary>(course id, user id, percentage, date): the course's overall status; 100 completes it on that date.</summary>
        public object SaveCurriculumOverallStatus(Args a)
        {
            if (!int.TryParse(a.S(0), out var courseId) || !db.Curricula.Any(c => c.LearningCurriculumId == courseId))
                return "Course not found";
            var status = StatusOf(a.I(1), courseId);
            if (status == null)
                db.CourseStatuses.Add(status = new CourseStatus { UserId = a.I(1), LearningCurriculumId = courseId });
            status.Percentage = decimal.TryParse(a.S(2), NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage) ? Math.Min(percentage, 100) : 0;
            status.CompletedDate = status.Percentage >= 100 ? a.Get<DateTime>(3) : null;
            return Success;
        }

        /// <summary>(user id, market id, course id): mails the user and the supervisor that the course is completed.</summary>
        public object SendNotificationMail(Args a)
        {
            var user = UserById(a.I(0));
            var course = db.Curricula.FirstOrDefault(c => c.LearningCurriculumId == a.I(2));
            if (user != null && course != null && Completed(user.UserId, course.LearningCurriculumId))
            {
                Send(user.EmailId, $"Dear {user.FirstName}, you have completed the course {course.Name}.");
                if (UserById(user.SupervisorId ?? 0) is User supervisor)
                    Send(supervisor.EmailId, $"{user.FirstName} {user.LastName} has completed the course {course.Name}.");
            }
            return new List<object>();
        }

        /// <summary>(user id, market id, course id): the user, with ApprovalStatus 2 when the course is completed and gives a certificate.</summary>
        public object GetCertificateMobile(Args a)
        {
            var user = UserById(a.I(0));
            var course = CoursesOf(a.I(0), a.I(1)).FirstOrDefault(c => c.LearningCurriculumId == a.I(2));
            if (user == null || course == null)
                return new List<object>();
            return new[] { new { user.UserId, user.FirstName, user.LastName, ApprovalStatus = course.CertificateRequired && Completed(user.UserId, course.LearningCurriculumId) ? 2 : 0 } };
        }

        /// <summary>The certificate of a completed course as HTML; null when there is none.</summary>
        string Certificate(int userId, int marketId, int courseId)
        {
            var user = UserById(userId);
            var course = CoursesOf(userId, marketId).FirstOrDefault(c => c.LearningCurriculumId == courseId);
            if (user == null || course == null || !course.CertificateRequired || !Completed(userId, courseId))
                return null;
            var market = db.Markets.First(m => m.MarketId == marketId).MarketName;
            return "<html><body style=\"text-align:center\"><h1>Certificate of Completion</h1>"
                + $"<p>This certifies that</p><h2>{WebUtility.HtmlEncode(user.FirstName + " " + user.LastName)}</h2>"
                + $"<p>has completed the course</p><h2>{WebUtility.HtmlEncode(course.Name)}</h2>"
                + $"<p>{WebUtility.HtmlEncode(market)}, {Day(StatusOf(userId, courseId).CompletedDate)}</p></body></html>";
        }

        /// <summary>(user id, market id, course id): the certificate's HTML.</summary>
        public object GetCertificateHtlmLoad(Args a) => Certificate(a.I(0), a.I(1), a.I(2)) ?? string.Empty;

        /// <summary>(user id, market id, course id): the certificate as a file, base64.</summary>
        public object DownloadAttachment(Args a) =>
            Certificate(a.I(0), a.I(1), a.I(2)) is string html ? Convert.ToBase64String(Encoding.UTF8.GetBytes(html)) : Results.NotFound();

        /// <summary>(user id, market id, course id): mails the certificate to the user.</summary>
        public object SendMailtoUser(Args a)
        {
            if (!(Certificate(a.I(0), a.I(1), a.I(2)) is string html))
                return Results.NotFound();
            var user = UserById(a.I(0));
            Send(user.EmailId, $"Dear {user.FirstName}, your certificate for {db.Curricula.First(c => c.LearningCurriculumId == a.I(2)).Name} is attached ({html.Length} characters of HTML).");
            return Success;
        }
    }
}
