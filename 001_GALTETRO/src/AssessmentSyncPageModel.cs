/*
 * Uploads completed assessment answers stored on the device to the server and reports progress to
 * the bound view. On its first appearance, the page starts SendAssementDetailsToServer on a
 * long-running task. That method reads completed questions from the offline store and groups
 * answers by question bank. It sends them one at a time through App.ServiceManager, deletes each
 * handled row locally, and updates Progress, ProgressStatus and IsSyncCompleted as it goes. A
 * second pass then sends one record for each schedule/user pair that had no answered question with
 * a positive order, and deletes that pair's rows. The shared ISSYNCING preference is "Y" while an
 * upload runs and "N" afterwards; if it is already "Y", or the network is down, the page shows an
 * alert and pops itself.
 */
using GALTETRO.Global;
using GALTETRO.Resx;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALTETRO
{
    public class AssessmentSyncPageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// Supplies both the localized text lookups and the alert dialogs used throughout the page
        /// model.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();

        /// <summary>
        /// Set while an upload runs and when BackCommand fires; BackCommand pops the page only
        /// while this is false, so back presses are ignored during an upload. The finally block in
        /// SendAssementDetailsToServer resets it.
        /// </summary>
        public bool isNavigated;
        /// <summary>
        /// Each connectivity and sync-in-progress alert branch checks and sets this flag, so the
        /// user sees only one of those alerts per page model.
        /// </summary>
        public bool isAlertShown;
        /// <summary>
        /// Makes sure the upload starts only on the first ViewIsAppearing, not each time the page
        /// reappears.
        /// </summary>
        public bool isPageLoaded;
        private double progress;
        private bool isSyncCompleted;
        /// <summary>
        /// Prefix that, joined with a method name, labels the alerts raised from exceptions.
        /// </summary>
        public string pageName = AppResources.MobileTag_AssessmentSync + "- ";
        /// <summary>
        /// Initial status text, which Init sets again through globalAlert.
        /// </summary>
        private string progressStatus = App.GlobalAlertManager.GetLanguageText("Mobile_synchronizing", AppResources.Sync);

        /// <summary>
        /// Sets the status text before the base initialization runs; any exception is shown as an
        /// alert tagged with this page and "Init".
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                ProgressStatus = globalAlert.GetLanguageText("Mobile_synchronizing", AppResources.Sync);
                base.Init(initData);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Runs the base handler first and then, on first appearance only, starts the upload on a
        /// LongRunning task. StartNew with an async lambda produces a Task&lt;Task&gt;, so the
        /// await here finishes once the lambda hands back its inner task. Exceptions raised after
        /// the upload's first await are therefore handled by SendAssementDetailsToServer's own
        /// catch block, not by the one below.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            try
            {
                if (!isPageLoaded)
                {
                    isPageLoaded = true;
                    await Task.Factory.StartNew(() =>
                    {
                        return SendAssementDetailsToServer();
                    }, TaskCreationOptions.LongRunning);
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        /// <summary>
        /// Upload percentage from 0 to 100. PropertyChanged is raised only when the value actually
        /// changes.
        /// </summary>
        public double Progress
        {
            get
            {
                return progress;
            }
            set
            {
                if (progress != value)
                {
                    progress = value;
                    RaisePropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// Localized status text shown to the user: synchronizing, completed or error.
        /// </summary>
        public string ProgressStatus
        {
            get
            {
                return progressStatus;
            }
            set
            {
                if (progressStatus != value)
                {
                    progressStatus = value;
                    RaisePropertyChanged("ProgressStatus");
                }
            }
        }

        /// <summary>
        /// Becomes true when an upload pass ends, on success or after an exception; each step
        /// inside a pass sets it back to false.
        /// </summary>
        public bool IsSyncCompleted
        {
            get { return isSyncCompleted; }
            set
            {
                if (isSyncCompleted != value)
                {
                    isSyncCompleted = value;
                    RaisePropertyChanged("IsSyncCompleted");
                }
            }
        }

        /// <summary>
        /// Runs two passes over the completed questions and shares their lists between them. The
        /// first pass uploads every question-bank group that contains a row with QuestionOrder
        /// above 0. The second pass sends one row for each schedule/user pair that the first pass
        /// did not cover. Both passes claim the ISSYNCING preference while they run and release it
        /// when they finish, and each early exit also sets it back to "N". The platform task id is
        /// released in the finally block on every path.
        /// </summary>
        public async Task SendAssementDetailsToServer()
        {
            // The id comes from the platform service and is passed to StopTask in the finally
            // block. Every exit path, including the early returns, therefore ends the platform
            // task.
            int taskID = DependencyService.Get<ICloseApplication>().GetTaskID();
            List<AssesmentViewModel> listOrder = new List<AssesmentViewModel>();
            List<AssesmentViewModel> AssessmentListOrder = new List<AssesmentViewModel>();
            List<AssesmentViewModel> AssessmentList = new List<AssesmentViewModel>();
            try
            {
                // If another upload already holds the flag, nothing is read or sent; the final
                // else only shows the "auto sync in progress" alert and pops the page.
                if (!DependencyService.Get<IUserPreferences>().GetString(Constants.ISSYNCING).Equals("Y"))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        isNavigated = true;
                        // listOrder keeps the complete set of rows and is used later to look up
                        // hidden rows for each question bank.
                        listOrder = App.OfflineDataAccessManager.GetCompletedAssessmentQuestions();
                        // A null result from the store turns AssessmentListOrder into null. The
                        // null-conditional checks below then skip both passes, and the method ends
                        // at the "completed" block.
                        AssessmentListOrder = listOrder?.OrderBy(c => c.QuestionOrder).ToList();
                        List<AssessmentHint> AttendedAssessments = new List<AssessmentHint>();
                        // Each row with QuestionOrder above 0 pulls in every row that shares its
                        // QuestionBankId, sorted by ChoiceId. This makes the row the entry point
                        // for its whole question group.
                        for (int i = 0; i < AssessmentListOrder?.Count; i++)
                        {
                            if (AssessmentListOrder[i].QuestionOrder > 0)
                            {
                                List<AssesmentViewModel> selectedQuestionList = AssessmentListOrder.Where(c => c.QuestionBankId.Equals(AssessmentListOrder[i].QuestionBankId)).OrderBy(x => x.ChoiceId).ToList();
                                List<string> choiceTextList = selectedQuestionList.Select(x => x.ChoiceText).ToList();
                                int indexValue = 0;
                                // Moves the "Not Applicable" choice to the end of the group when
                                // it is not already last. For example, [A, Not Applicable, B] has
                                // the choice at index 1, which is not the last index 2, so the
                                // group becomes [A, B, Not Applicable].
                                if (choiceTextList.Contains("Not Applicable"))
                                {
                                    indexValue = choiceTextList.IndexOf("Not Applicable");
                                    if (indexValue != choiceTextList.Count() - 1)
                                    {
                                        var x = selectedQuestionList[indexValue];
                                        selectedQuestionList.Remove(x);
                                        selectedQuestionList.Add(x);
                                    }
                                }
                                // Several rows can belong to the same question bank, so the group
                                // is added only the first time its QuestionBankId is seen.
                                if (!AssessmentList.Any(c => c.QuestionBankId.Equals(AssessmentListOrder[i].QuestionBankId)))
                                    AssessmentList.AddRange(selectedQuestionList);
                                // Records the schedule/user pair for every row with a positive
                                // order, duplicates included. The second pass uses this list to
                                // skip pairs that were already uploaded here.
                                AssessmentHint assementDetail = new AssessmentHint()
                                {
                                    AssessmentScheduleID = AssessmentListOrder[i].AssessmentScheduleId,
                                    UserID = AssessmentListOrder[i].UserId
                                };
                                AttendedAssessments.Add(assementDetail);
                            }
                        }
                        if (AssessmentList?.Count > 0)
                        {
                            // Checks the flag again just before claiming it. If it changed since
                            // the first check, this pass is skipped and the alert branch below
                            // runs.
                            if (!DependencyService.Get<IUserPreferences>().GetString(Constants.ISSYNCING).Equals("Y"))
                            {
                                bool isnotification = true;
                                int CurrentAssessmentId = 0;
                                int userID = 0;
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");
                                int ListCount = 0;
                                AssesmentViewModel PreviousAttendedQues = new AssesmentViewModel();
                                // The two OrderBy calls run in sequence and LINQ ordering is
                                // stable, so the final order is by AssessmentScheduleId, with
                                // UserId order kept within each schedule.
                                AssessmentList = AssessmentList.OrderBy(c => c.UserId).ToList();
                                AssessmentList = AssessmentList.OrderBy(c => c.AssessmentScheduleId).ToList();
                                // The current pair starts from the first item, so the first item
                                // only counts as a new pair when it is also the last one.
                                CurrentAssessmentId = AssessmentList[0].AssessmentScheduleId;
                                userID = AssessmentList[0].UserId;
                                foreach (var syncItem in AssessmentList)
                                {
                                    // Connectivity is checked again before every item. If the link
                                    // drops and an alert was already shown, that item is skipped
                                    // without uploading or deleting it.
                                    if (CrossConnectivity.Current.IsConnected)
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");
                                        ListCount += 1;
                                        // Collects the rows from the full list that share this
                                        // question bank and are marked IsHide. IsHide must have a
                                        // value, because reading .Value on a null throws and sends
                                        // control to the catch block.
                                        List<AssesmentViewModel> AssessmentHideOrderList = listOrder.Where(c => c.QuestionBankId.Equals(syncItem.QuestionBankId)).ToList().Where(c => c.IsHide.Value).ToList();
                                        // PreviousAttendedQues is the item before the current one.
                                        // For example, when ListCount is 3 it is
                                        // AssessmentList[1]. For the first item of a longer list
                                        // it keeps the empty model created above.
                                        if (AssessmentList.Count == 1)
                                        {
                                            PreviousAttendedQues = AssessmentList[0];
                                        }
                                        else if (ListCount > 1)
                                        {
                                            PreviousAttendedQues = AssessmentList[(ListCount - 2)];
                                        }
                                        // Only items whose question bank has hidden rows are sent
                                        // to the server. All other items are just deleted locally
                                        // and counted toward the progress.
                                        if (AssessmentHideOrderList.Count > 0)
                                        {
                                            // isnotification is true when the schedule or user
                                            // differs from the previous pair, or when this is the
                                            // last item. For example, with schedules 5, 5, 7: the
                                            // first two items give false and the third gives true.
                                            if (CurrentAssessmentId != syncItem.AssessmentScheduleId || syncItem.UserId != userID || ListCount == AssessmentList.Count)
                                            {
                                                CurrentAssessmentId = syncItem.AssessmentScheduleId;
                                                userID = syncItem.UserId;
                                                isnotification = true;
                                            }
                                            else
                                            {
                                                isnotification = false;
                                            }
                                            // The submitted status is 1 when a Duration was
                                            // recorded and 0 when it is null or empty.
                                            int submittedStatus = (string.IsNullOrEmpty(syncItem.Duration)) ? 0 : 1;
                                            // The time taken is looked up by schedule and user and
                                            // sent together with the item.
                                            int timetaken = App.LocalDBManager.GetTimeTakenByScheduleId(syncItem.AssessmentScheduleId, syncItem.UserId);
                                            var returnResult = await App.ServiceManager.SyncAssessmentToServer(syncItem, syncItem.UserId, syncItem.MarketId, timetaken, syncItem.ChosenLanguage, submittedStatus, isnotification, DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE), PreviousAttendedQues, PreviousAttendedQues.MarketId, PreviousAttendedQues.AssessmentScheduleExamId);
                                            // Any reply other than "SUCCESS" (compared without
                                            // case) leaves the row in local storage and leaves the
                                            // progress unchanged for this item.
                                            if (returnResult.Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                                            {
                                                double Syncresult = 0;
                                                if (ListCount > 0)
                                                {
                                                    if (AssessmentList?.Count > 0)
                                                    {
                                                        // The percentage counts every item processed so far,
                                                        // uploaded or not. For example, 3 of 8 gives 37.5,
                                                        // which rounds away from zero to 38.
                                                        Syncresult = Math.Round(((Convert.ToDouble(ListCount) / AssessmentList.Count) * 100), 0, MidpointRounding.AwayFromZero);
                                                    }
                                                }
                                                Progress = Syncresult;
                                                // Once the count reaches 100, IsSyncCompleted is
                                                // left for the code after the loop to set.
                                                if (Syncresult < 100)
                                                {
                                                    IsSyncCompleted = false;
                                                    MessagingCenter.Send<string>("", Constants.NONATTENDSYNC);
                                                    ProgressStatus = globalAlert.GetLanguageText("Mobile_synchronizing", AppResources.Sync);
                                                }
                                                // Removes the local row for this choice now that the
                                                // server has accepted it.
                                                App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)syncItem.ChoiceId, syncItem.AssessmentScheduleId, syncItem.UserId);
                                                // At a pair boundary, any completed rows still
                                                // stored for the previous item's schedule and user
                                                // are deleted as well.
                                                if (isnotification)
                                                {
                                                    List<AssesmentViewModel> deleteAttendedAssessment = App.OfflineDataAccessManager.GetCompletedAssessmentQuestions().Where(c => c.AssessmentScheduleId == PreviousAttendedQues.AssessmentScheduleId && c.UserId == PreviousAttendedQues.UserId).ToList();
                                                    if (deleteAttendedAssessment?.Count > 0)
                                                    {
                                                        foreach (var delitem in deleteAttendedAssessment)
                                                        {
                                                            App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)delitem.ChoiceId, delitem.AssessmentScheduleId, delitem.UserId);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // This item has no hidden rows and is not sent, yet
                                            // its progress is counted and its local row is deleted
                                            // in the same way.
                                            double Syncresult = Math.Round((Convert.ToDouble(ListCount) / AssessmentList.Count) * 100, 0, MidpointRounding.AwayFromZero);
                                            Progress = Syncresult;
                                            if (Syncresult < 100)
                                            {
                                                IsSyncCompleted = false;
                                                MessagingCenter.Send<string>("", Constants.NONATTENDSYNC);
                                                ProgressStatus = globalAlert.GetLanguageText("Mobile_synchronizing", AppResources.Sync);
                                            }
                                            App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)syncItem.ChoiceId, syncItem.AssessmentScheduleId, syncItem.UserId);
                                        }
                                    }
                                    else if (!isAlertShown)
                                    {
                                        // When the connection is lost during the loop, the flag is
                                        // released and the page is popped. Returning here skips
                                        // the second pass, while the finally block still runs.
                                        isAlertShown = true;
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                        await CoreMethods.PopPageModel(false, true);
                                        return;
                                    }
                                }
                                // Releases the flag between the passes so the second pass can
                                // claim it again.
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                IsSyncCompleted = true;
                            }
                            else
                            {
                                // The alert is posted to the main thread because this method runs
                                // on a background task. Execution then continues into the second
                                // pass, where the same flag check leads to the same alert branch.
                                string MobileTag_Autosyncinprogress = globalAlert.GetLanguageText("MobileTag_Autosyncinprogress", AppResources.MobileTag_Autosyncinprogress);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (!isAlertShown)
                                    {
                                        isAlertShown = true;
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, MobileTag_Autosyncinprogress, StaticLanguageTags.Ok, this, false, "");
                                        await CoreMethods.PopPageModel(false, true);
                                    }
                                }
                                    );
                            }
                        }
                        // The second pass runs whenever any completed rows were read. It always
                        // ends in a return, so the completion block further down runs only when
                        // there were no rows.
                        if (AssessmentListOrder?.Count > 0)
                        {
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                if (!DependencyService.Get<IUserPreferences>().GetString(Constants.ISSYNCING).Equals("Y"))
                                {
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");
                                    // This is the same list object, not a copy.
                                    List<AssesmentViewModel> listOrderAssessment = AssessmentListOrder;

                                    // Builds one schedule/user hint per row. The loop below
                                    // removes duplicates by comparing UserID and
                                    // AssessmentScheduleID directly.
                                    List<AssessmentHint> AssessmentIdList = listOrderAssessment?.Select(c => new AssessmentHint()
                                    {
                                        AssessmentScheduleID = c.AssessmentScheduleId,
                                        UserID = c.UserId
                                    }).ToList()?.Distinct().ToList();
                                    List<AssessmentHint> finallist = new List<AssessmentHint>();
                                    foreach (var Assement in AssessmentIdList)
                                    {
                                        if (!(finallist.Where(x => x.UserID == Assement.UserID && x.AssessmentScheduleID == Assement.AssessmentScheduleID).ToList().Count > 0))
                                        {
                                            finallist.Add(Assement);
                                        }
                                    }

                                    foreach (var assessmentID in finallist)
                                    {
                                        // The flag is set to "Y" again before each pair.
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");
                                        if (CrossConnectivity.Current.IsConnected)
                                        {
                                            // All rows in memory for this pair. The list was read
                                            // before the first pass, so it still holds rows
                                            // deleted there; such pairs are skipped by the check
                                            // below.
                                            List<AssesmentViewModel> NonAttendedAssessments = AssessmentListOrder.Where(c => c.AssessmentScheduleId.Equals(assessmentID.AssessmentScheduleID) && c.UserId.Equals(assessmentID.UserID)).ToList();

                                            // Only pairs with no positively ordered row in the
                                            // first pass are handled here.
                                            if ((AttendedAssessments.Where(x => x.UserID == assessmentID.UserID && x.AssessmentScheduleID == assessmentID.AssessmentScheduleID).ToList()).Count <= 0)
                                            {
                                                // Only the pair's first row is sent. It is marked
                                                // with isnotification true and passed as its own
                                                // previous item.
                                                int submittedStatus = (string.IsNullOrEmpty(NonAttendedAssessments[0].Duration)) ? 0 : 1;
                                                var returnResult = await App.ServiceManager.SyncAssessmentToServer(NonAttendedAssessments[0], NonAttendedAssessments[0].UserId, NonAttendedAssessments[0].MarketId, App.LocalDBManager.GetTimeTakenByScheduleId(NonAttendedAssessments[0].AssessmentScheduleId, NonAttendedAssessments[0].UserId), NonAttendedAssessments[0].ChosenLanguage, submittedStatus, true, DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE), NonAttendedAssessments[0], NonAttendedAssessments[0].MarketId, NonAttendedAssessments[0].AssessmentScheduleExamId);
                                                // When the upload fails, the pair's rows stay in
                                                // local storage and the loop moves on to the next
                                                // pair.
                                                if (!returnResult.Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                                                    continue;
                                                int AppendedSyncCount = 0;
                                                // Progress restarts for each pair and then rises as
                                                // its rows are deleted. For example, 4 rows give 25,
                                                // 50, 75 and 100.
                                                Progress = 0;
                                                IsSyncCompleted = false;
                                                MessagingCenter.Send<string>("", Constants.NONATTENDSYNC);
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");

                                                foreach (var questionItem in NonAttendedAssessments)
                                                {
                                                    AppendedSyncCount++;
                                                    IsSyncCompleted = false;
                                                    double result = Math.Round((Convert.ToDouble(AppendedSyncCount) / NonAttendedAssessments.Count) * 100, 0, MidpointRounding.AwayFromZero);
                                                    Progress = result;
                                                    ProgressStatus = globalAlert.GetLanguageText("Mobile_synchronizing", AppResources.Sync);
                                                    App.OfflineDataAccessManager.DeleteSynchedQuestionsAndAnswer((int)questionItem.ChoiceId, questionItem.AssessmentScheduleId, questionItem.UserId);
                                                }
                                            }
                                        }
                                        else if (!isAlertShown)
                                        {
                                            // When the connection is lost in this pass, the same
                                            // path runs as in the first pass: alert, release the
                                            // flag, pop the page and return.
                                            isAlertShown = true;
                                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                            await CoreMethods.PopPageModel(false, true);
                                            return;
                                        }
                                    }
                                    // After all pairs, the view is shown as completed and the flag
                                    // is released, even if some uploads failed.
                                    Progress = Math.Round(100.0, 0, MidpointRounding.AwayFromZero);
                                    ProgressStatus = globalAlert.GetLanguageText("MobileTag_SyncCompleted", AppResources.MobileTag_SyncCompleted);
                                    IsSyncCompleted = true;
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                }
                                else
                                {
                                    // The flag was already held when this pass began, so the page
                                    // shows the in-progress alert, unless one was shown earlier,
                                    // and is popped.
                                    string MobileTag_Autosyncinprogress = globalAlert.GetLanguageText("MobileTag_Autosyncinprogress", AppResources.MobileTag_Autosyncinprogress);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (!isAlertShown)
                                        {
                                            isAlertShown = true;
                                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, MobileTag_Autosyncinprogress, StaticLanguageTags.Ok, this, false, "");
                                            await CoreMethods.PopPageModel(false, true);
                                        }
                                    }
                                        );
                                }
                            }
                            else if (!isAlertShown)
                            {
                                isAlertShown = true;
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                await CoreMethods.PopPageModel(false, true);
                                return;
                            }
                            return;
                        }

                        // Reached only when no completed rows were found, so the upload counts as
                        // finished at once.
                        Progress = Math.Round(100.0, 0, MidpointRounding.AwayFromZero);
                        ProgressStatus = globalAlert.GetLanguageText("MobileTag_SyncCompleted", AppResources.MobileTag_SyncCompleted);
                        IsSyncCompleted = true;
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                    }
                    else if (!isAlertShown)
                    {
                        // There was no connection at the start, so nothing is read and the page
                        // closes after the alert.
                        isAlertShown = true;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                        await CoreMethods.PopPageModel(false, true);
                        return;
                    }
                }
                else
                {
                    // Another upload held the flag at entry. The alert is shown on the main
                    // thread, and only if no earlier alert was shown.
                    string MobileTag_Autosyncinprogress = globalAlert.GetLanguageText("MobileTag_Autosyncinprogress", AppResources.MobileTag_Autosyncinprogress);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!isAlertShown)
                        {
                            isAlertShown = true;
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, MobileTag_Autosyncinprogress, StaticLanguageTags.Ok, this, false, "");
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                   );
                }
            }
            catch (Exception ex)
            {
                // On any exception the flag is released so later uploads can start. The view shows
                // the error text and is marked completed, and the exception message is shown on
                // the main thread.
                isNavigated = false;
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                ProgressStatus = globalAlert.GetLanguageText("MobileTag_ErrorOccuredOnsyncing", AppResources.MobileTag_ErrorOccuredOnsyncing);
                IsSyncCompleted = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "SendAssementDetailsToServer");
                }
                   );
            }
            finally
            {
                // Runs on every exit. It clears the working lists and stops the platform task
                // started with taskID.
                isNavigated = false;
                listOrder.Clear();
                AssessmentListOrder.Clear();
                AssessmentList.Clear();
                DependencyService.Get<ICloseApplication>().StopTask(taskID);
            }
        }

        /// <summary>
        /// Mirrors connectivity into the shared flag: "N" when connected and "Y" when disconnected,
        /// so while offline the upload's flag checks take the in-progress branch.
        /// </summary>
        void CrossConnectivityConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (e.IsConnected)
            {
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
            }
            else
            {
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "Y");
            }
        }

      
        /// <summary>
        /// Each read creates a new Command. It pops the page only when no upload or earlier
        /// navigation has set isNavigated.
        /// </summary>
        public Command BackCommand
        {
            get { return new Command(async () =>
                {
                    if (!isNavigated)
                    {
                        isNavigated = true;
                        await CoreMethods.PopPageModel(false, true);
                    }
                }
            ); }
        }

        /// <summary>
        /// The localized page title is looked up again on every read.
        /// </summary>
        public string Tag_AssessmentSync
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_AssessmentSync", AppResources.MobileTag_AssessmentSync);
            }
        }

        public string Tag_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }
        /// <summary>
        /// Localized text for the cancel-sync label, looked up on each read with the resource
        /// string as the fallback argument.
        /// </summary>
        public string CancelSync
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_CancelSync", AppResources.MobileTag_CancelSync);
            }
        }
    }
}
