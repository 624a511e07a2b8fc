/*
 * Describes a learning curriculum record: its document-management item, market, audit stamps, and
 * flags for approval, certificates and activity tracking. It also defines a small hashtag id and
 * text pair.
 */
using System;

namespace GALTETRO.Models
{
  public class LearningCurriculum
    {
        public int LearningCurriculumId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The link ids and audit fields here are nullable and may be null. The bool flags default
        /// to false when unset.
        /// </summary>
        public Nullable<int> DocumentManagementId { get; set; }
        public Nullable<int> MarketID { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.DateTime> Created { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> Updated { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<int> UserTypeId { get; set; }
        public bool ApprovalRequired { get; set; }
        public bool IsApproved { get; set; }
        public bool CertificateRequired { get; set; }
        public Nullable<int> CertificateId { get; set; }
        public bool TracklearningActivity { get; set; }
    }

    public class GetHashtags
    {
        /// <summary>
        /// HashtagId is a string rather than a number, so ids compare as text.
        /// </summary>
        public string HashtagId { get; set; }
        public string Hashtag { get; set; }
    }
}
