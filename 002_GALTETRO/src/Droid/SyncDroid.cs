/*
 * Sends the stored answers of one assessment schedule and user to the server, the way the sync page
 * does: the answers of each question the user was shown go one by one with SyncAssessmentToServer,
 * the last one asking the server to notify, in question order with "Not Applicable" last; each
 * answer is deleted once the server answers SUCCESS, the answers of questions never shown are
 * deleted unsent, and after the notifying answer the rest of the schedule goes too. When no
 * question was shown, the first answer alone is sent and all are deleted on SUCCESS. ISSYNCING is
 * "Y" while it runs. Returns the server's last answer, or "" when offline or nothing was stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Global;
using Plugin.Connectivity;
using Xamarin.Forms;

[assembly: Dependency(typeof(GALTETRO.Droid.SyncDroid))]
namespace GALTETRO.Droid
{
    public class SyncDroid : Sync
    {
        public async Task<string> SyncAssessment(int AssessmentScheduleID, int UserID)
        {
            var preferences = DependencyService.Get<IUserPreferences>();
            string result = string.Empty;
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                    return result;
                preferences.SetString(Constants.ISSYNCING, "Y");

                var stored = App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(AssessmentScheduleID, UserID);
                if (stored == null || stored.Count == 0)
                    return result;

                var first = stored[0];
                var schedule = App.OfflineDataAccessManager.GetAssessmentById(AssessmentScheduleID, first.MarketId, UserID);
                int examId = schedule?.AssessmentScheduleExamId ?? first.AssessmentScheduleExamId;
                int timeTaken = App.LocalDBManager.GetTimeTakenByScheduleId(AssessmentScheduleID, UserID);
                int submittedStatus = string.IsNullOrEmpty(first.Duration) ? 0 : 1;
                int languageId = preferences.GetInt(Constants.CHOOSENLANGUAGE);

                var attended = new List<AssesmentViewModel>();
                foreach (var questionBankId in stored.Where(c => c.QuestionOrder > 0).OrderBy(c => c.QuestionOrder).Select(c => c.QuestionBankId).Distinct())
                {
                    var choices = stored.Where(c => c.QuestionBankId.Equals(questionBankId)).OrderBy(c => c.ChoiceId).ToList();
                    var notApplicable = choices.FirstOrDefault(c => c.ChoiceText == "Not Applicable");
                    if (notApplicable != null)
                    {
                        choices.Remove(notApplicable);
                        choices.Add(notApplicable);
                    }
                    attended.AddRange(choices);
                }

                if (attended.Count == 0)
                {
                    result = await App.ServiceManager.SyncAssessmentToServer(first, UserID, first.MarketId, timeTaken, first.ChosenLanguage, submittedStatus, true, languageId, first, first.MarketId, examId);
                    if ("SUCCESS".Equals(result, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var answer in stored)
                            App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)answer.ChoiceId, answer.AssessmentScheduleId, answer.UserId);
                    }
                    return result;
                }

                int last = attended.FindLastIndex(a => IsShown(stored, a));
                for (int i = 0; i < attended.Count; i++)
                {
                    var answer = attended[i];
                    if (IsShown(stored, answer))
                    {
                        if (!CrossConnectivity.Current.IsConnected)
                            return result;
                        var previous = i > 0 ? attended[i - 1] : answer;
                        result = await App.ServiceManager.SyncAssessmentToServer(answer, UserID, answer.MarketId, timeTaken, answer.ChosenLanguage, submittedStatus, i == last, languageId, previous, previous.MarketId, examId);
                        if (!"SUCCESS".Equals(result, StringComparison.OrdinalIgnoreCase))
                            continue;
                    }
                    App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)answer.ChoiceId, answer.AssessmentScheduleId, answer.UserId);
                }

                // Once the notifying answer is through, whatever is left of this schedule goes too.
                if ("SUCCESS".Equals(result, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var answer in App.OfflineDataAccessManager.GetCompletedAssessmentQuestionsByAssessment(AssessmentScheduleID, UserID))
                        App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)answer.ChoiceId, answer.AssessmentScheduleId, answer.UserId);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                preferences.SetString(Constants.ISSYNCING, "N");
            }
            return result;
        }

        static bool IsShown(List<AssesmentViewModel> stored, AssesmentViewModel answer)
        {
            return stored.Any(c => c.QuestionBankId.Equals(answer.QuestionBankId) && c.IsHide == true);
        }
    }
}
