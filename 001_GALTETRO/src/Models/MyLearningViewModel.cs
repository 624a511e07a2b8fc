/*
 * Holds one learning catalogue entry: a document-management item with its code, description,
 * market, active flag and count.
 */
namespace GALTETRO.Models
{
    public class MyLearningViewModel
    {
        public int DocumentManagementId { get; set; }
        public string DocumentManagementDescription { get; set; }
        public string DocumentManagementCode { get; set; }
        public int MarketId { get; set; }
        public bool IsActive { get; set; }
        public string MarketName { get; set; }
        public int DocumentManagementCount { get; set; }
    }
}
