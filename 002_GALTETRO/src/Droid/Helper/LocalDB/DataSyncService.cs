/*
 * The background sync that SQLiteDroid.StartSyncService starts, and SyncService on every alarm.
 * While online and while no other sync runs (ISSYNCING), it sends the stored answers of each
 * assessment that the listing shows as completed (every question passed, the schedule ended, or
 * the time run out: those whose card offers its sync) with SyncFullAssessmentToServer, deletes them
 * once the server answers SUCCESS, and then refills the offline result tables from
 * OfflineAssessmentResultsGet. The service stops itself when it is done.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using GALTETRO.Global;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO.Droid.Helper.LocalDB
{
    /// <summary>
    /// Started for one run at a time, never bound: OnBind gives null, so clients can only start it.
    /// </summary>
    [Service(Exported = false)]
    public class DataSyncService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// SyncAndStop is not awaited, so this returns at once; NotSticky means Android does not
        /// restart the service if its process dies before StopSelf, and the next alarm starts a
        /// fresh run instead.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            SyncAndStop(startId);
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// StopSelf waits until SyncAsync has ended, including the early return taken when offline
        /// or already syncing.
        /// </summary>
        async void SyncAndStop(int startId)
        {
            await SyncAsync();
            StopSelf(startId);
        }

        async Task SyncAsync()
        {
            var preferences = DependencyService.Get<IUserPreferences>();
            // When offline, or when ISSYNCING is already Y, it returns before the try: the flag is
            // left as it is and no ISRESULTSSYNCING message is sent.
            if (!CrossConnectivity.Current.IsConnected || preferences.GetString(Constants.ISSYNCING).Equals("Y"))
                return;

            // Set before any work, so a second start during this run takes the early return above.
            preferences.SetString(Constants.ISSYNCING, "Y");
            try
            {
                var answers = App.OfflineDataAccessManager.GetCompletedAssessmentQuestions();
                // One request per assessment: answers sharing schedule, user and market form one
                // group.
                foreach (var assessment in answers.GroupBy(a => new { a.AssessmentScheduleId, a.UserId, a.MarketId }))
                {
                    var schedule = App.OfflineDataAccessManager.GetAssessmentById(assessment.Key.AssessmentScheduleId, assessment.Key.MarketId, assessment.Key.UserId);
                    // A group is skipped when its schedule is missing or none of the three
                    // completion rules holds. Example: Duration 00:30:00 with TimeTaken 1800
                    // matches 30 minutes and is sent; with TimeTaken 1200, an unfinished schedule
                    // before its end date is skipped and its answers stay stored.
                    if (schedule == null || (schedule.IsCompleṭed != 1 && !(schedule.ScheduleEndDate < DateTime.Now.Date)
                        && (string.IsNullOrEmpty(schedule.Duration) || schedule.Duration == "00:00:00" || Convert.ToDateTime(schedule.Duration, CultureInfo.InvariantCulture).TimeOfDay != TimeSpan.FromSeconds(schedule.TimeTaken))))
                        continue;

                    // Sorted by question order, then choice, so the first answer supplies the
                    // user, market, language and Duration.
                    var assessmentAnswers = assessment.OrderBy(a => a.QuestionOrder).ThenBy(a => a.ChoiceId).ToList();
                    var first = assessmentAnswers[0];
                    // 1 for a timed assessment (Duration set), 0 for an untimed one.
                    int submittedStatus = string.IsNullOrEmpty(first.Duration) ? 0 : 1;
                    var result = await App.ServiceManager.SyncFullAssessmentToServer(assessmentAnswers, first.UserId, first.MarketId,
                        App.LocalDBManager.GetTimeTakenByScheduleId(first.AssessmentScheduleId, first.UserId), first.ChosenLanguage, submittedStatus,
                        preferences.GetInt(Constants.CHOOSENLANGUAGE), 1, schedule.AssessmentScheduleExamId);
                    // Any other reply leaves the whole group stored, to be sent again on a later
                    // run.
                    if ("SUCCESS".Equals(result, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var answer in assessmentAnswers)
                            App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)answer.ChoiceId, answer.AssessmentScheduleId, answer.UserId);
                    }
                }

                // Runs even when some groups failed or were skipped, for the user, market and user
                // type in preferences.
                var offlineResults = await App.ServiceManager.OfflineAssessmentResultsGet(preferences.GetInt(Constants.USERID),
                    preferences.GetInt(Constants.MARKETID), preferences.GetInt(Constants.USERTYPEID));
                // A null response keeps the previous offline tables; otherwise they are cleared
                // first and then filled from the response, assessment and coaching lists alike.
                if (offlineResults != null)
                {
                    App.LocalDBManager.ClearOfflineTables();
                    App.LocalDBManager.AddAssesmentDetailsViewModel(offlineResults.AssessmentDetailsList, Constants.ASSESSMENT);
                    App.LocalDBManager.AddLevelFeedbackViewModel(offlineResults.AssessmentLevelFeedbackList, Constants.ASSESSMENT);
                    App.LocalDBManager.AddSectionFeedbackViewModel(offlineResults.AssessmentSectionFeedbackList, Constants.ASSESSMENT);
                    App.LocalDBManager.AddEvaluationViewModel(offlineResults.AssessmentEvaluationList, Constants.ASSESSMENT);
                    App.LocalDBManager.AddAssesmentDetailsViewModel(offlineResults.CoachingDetailsList, Constants.COACHING);
                    App.LocalDBManager.AddLevelFeedbackViewModel(offlineResults.CoachingLevelFeedbackList, Constants.COACHING);
                    App.LocalDBManager.AddSectionFeedbackViewModel(offlineResults.CoachingSectionFeedbackList, Constants.COACHING);
                    App.LocalDBManager.AddEvaluationViewModel(offlineResults.CoachingEvaluationList, Constants.COACHING);
                    App.LocalDBManager.AddTeamMembersViewModel(offlineResults.TeamMembersList);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // In finally, so an exception swallowed above still frees the flag and tells
                // listeners on ISRESULTSSYNCING that the sync is over.
                preferences.SetString(Constants.ISSYNCING, "N");
                MessagingCenter.Send<string>("N", Constants.ISRESULTSSYNCING);
            }
        }
    }
}
