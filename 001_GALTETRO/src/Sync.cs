/*
 * Syncs one assessment, identified by schedule id and user id, and returns a string result.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    public interface Sync
    {
        Task<string> SyncAssessment(int AssessmentScheduleID, int UserID);
    }
}
