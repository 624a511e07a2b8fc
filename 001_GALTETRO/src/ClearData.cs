/*
 * Clears local data at logout by emptying five local database tables and all stored preferences,
 * while keeping the push device token.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class ClearData
    {
        public static void ClearAll()
        {
            App.LocalDBManager.DeleteAllAssessmentAttachmentDetails();
            App.LocalDBManager.DeleteAllAssessmentScheduleDetails();
            App.LocalDBManager.DeleteAllMarketDetails();
            App.LocalDBManager.DeleteAllQuestionAnswerDetails();
            App.LocalDBManager.DeleteAllUserDetails();
            // The token is read before ClearAll wipes the preferences and written back afterwards;
            // a missing token is stored back as an empty string.
            string pushTokenKeyName = DependencyService.Get<IUserPreferences>().GetString("PushDeviceToken") ?? "";
            DependencyService.Get<IUserPreferences>().ClearAll();
            DependencyService.Get<IUserPreferences>().SetString("PushDeviceToken", pushTokenKeyName);
        }
    }
}
