/*
 * Carries an inbox message id and an optional status flag.
 */
namespace GALTETRO
{
    public class DeleteInboxModel
    {
        public int InboxId { get; set; }

        public bool? Status { get; set; }
    }
}
