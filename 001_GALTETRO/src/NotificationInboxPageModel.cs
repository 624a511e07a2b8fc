/*
 * Runs a paged notification inbox screen. Each time the page appears it reads the user and market
 * ids from preferences, fetches the user's privilege codes and reloads page one, sorted newest
 * first by InboxId. Load-more appends the next page. Select-all marks every loaded item and
 * records it in ChangedSet, which DeleteCommand turns either into a comma-joined id list or into a
 * delete-all request. Tapping an item marks it viewed, fetches its assessment details and pushes a
 * target page chosen by status and notify type, but only when the matching privilege code was
 * found. ShowProgressDialog dims and disables the layout around service calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using GALTETRO.Global;
using Xamarin.Forms;
using GALTETRO.Resx;
using Plugin.Connectivity;


namespace GALTETRO
{
    /// <summary>
    /// Page model bound to the inbox view; the paging fields, ChangedSet and the selection flags
    /// below are shared between the load, select-all and delete paths.
    /// </summary>
    public class NotificationInboxPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Backing store for InboxNotifications; the setter replaces it with a new collection
        /// instead of editing it in place.
        /// </summary>
        private ObservableCollection<InboxDetailsGet_Result> inboxNotifications = new ObservableCollection<InboxDetailsGet_Result>();
        public GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix for error alerts, which append the failing member name, giving for example the
        /// notifications label followed by "- Init".
        /// </summary>
        public string pageName = AppResources.Common_Notifications + "- ";
        /// <summary>
        /// pageNo is the 1-based page last requested from the service, rowPerPage is the page size
        /// sent with it, and pageCount only holds the next page number during a load-more.
        /// </summary>
        public int pageNo = 1, rowPerPage = 10, pageCount = 0;
        /// <summary>
        /// Set by BackCommand so a second tap cannot pop twice; ViewIsAppearing clears it again.
        /// </summary>
        public bool isNavigated = false;
        public List<UserFeatureRoleGet_Result> privileges;
        /// <summary>
        /// Each field holds its own code string when the privilege list contains that code, and
        /// null otherwise; NavigateCommand checks them before pushing a page.
        /// </summary>
        public string MOBPERFMYENHANCE, MOBPERFTEAMENHANCE,
                    MOBPERFMYRESULT, MOBMYASSASS, MOBASSMYRES, MOBCHMYRES;
        private string deleteBGcolor = "#88898E", pageTitle = App.GlobalAlertManager.GetLanguageText("Common_Notifications", AppResources.Common_Notifications);
        public int UserId, marketID;
        /// <summary>
        /// One entry per item currently marked for deletion; DeleteCommand reads it, and a reset
        /// load or a select-all change rebuilds it.
        /// </summary>
        public List<DeleteInboxModel> ChangedSet = new List<DeleteInboxModel>();
        /// <summary>
        /// Only ever cleared here, by NavigateCommand when it finishes or exits early.
        /// </summary>
        public bool isListItemClicked = false;
        private bool deleteEnabled, isSelectAllChecked;
        /// <summary>
        /// While false, the IsSelectAllChecked setter only stores the flag and skips rebuilding
        /// ChangedSet and item states; a reset load lowers it to clear the checkbox quietly.
        /// </summary>
        public bool isSelectAllCalled = true;
        private bool _isRecordVisible = true, _isDeleteVisible;

        /// <summary>
        /// Only forwards to the base Init; any exception is shown as an alert tagged with this
        /// member's name.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page, so the inbox is always
        /// reloaded from page one.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Cleared here so the back button works again after returning from another page.
                isNavigated = false;
                UserId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                marketID = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                // This is async void and not awaited, so control returns here at its first await
                // and the inbox load starts while privileges may still be loading.
                GetuserPrivilegeDetails();
                // "D" resets paging to page one and replaces the whole list.
                await LoadNotificationInboxAsync("D");
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                           StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        /// <summary>
        /// Takes privileges from the service for the current user and market; a code missing from
        /// the list leaves its field null, and an empty list leaves all fields as they were.
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                privileges = await App.ServiceManager.GetuserPrivilegeDetails(UserId, marketID);
                if (privileges.Count > 0)
                {
                    // Where plus FirstOrDefault yields the code itself when present, so a field is
                    // either its own code text or null.
                    MOBPERFMYENHANCE = privileges.Where(x => x.Code == "MOBPERFMYENHANCE").Select(x => x.Code).FirstOrDefault();
                    MOBPERFTEAMENHANCE = privileges.Where(x => x.Code == "MOBPERFTEAMENHANCE").Select(x => x.Code).FirstOrDefault();
                    MOBPERFMYRESULT = privileges.Where(x => x.Code == "MOBPERFMYRESULT").Select(x => x.Code).FirstOrDefault();
                    MOBMYASSASS = privileges.Where(x => x.Code == "MOBMYASSASS").Select(x => x.Code).FirstOrDefault();
                    MOBASSMYRES = privileges.Where(x => x.Code == "MOBASSMYRES").Select(x => x.Code).FirstOrDefault();
                    MOBCHMYRES = privileges.Where(x => x.Code == "MOBCHMYRES").Select(x => x.Code).FirstOrDefault();
                }
            }
            catch (Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message,
                                           StaticLanguageTags.Ok, this, true, pageName + "GetuserPrivilegeDetails");
            }
        }

        /// <summary>
        /// A type of "D" or "R" restarts at page one and replaces the list; any other value, such
        /// as "L" from load-more, fetches the next page and appends it.
        /// </summary>
        public async Task LoadNotificationInboxAsync(string type)
        {
            try
            {
                ShowProgressDialog(true);
                // Reset path: page one is fetched again and pageCount is cleared.
                if (type.Equals("D") || type.Equals("R"))
                {
                    pageCount = 0;
                    pageNo = 1;
                }
                else
                {
                    // Load-more path: with pageNo 2 this sets pageCount to 3 and then pageNo to 3,
                    // so each call advances exactly one page.
                    pageCount = pageNo + 1;
                    pageNo = pageCount;
                }

                // Asks the service for page pageNo with rowPerPage rows for the current user.
                List<InboxDetailsGet_Result> NotificationInbox = await App.ServiceManager.GetNotificationInbox(UserId, pageNo, rowPerPage);
                // An empty or null next page leaves the list untouched, but a reset always
                // continues so that a reset with no results empties the list.
                if (NotificationInbox?.Count > 0 || type.Equals("D") || type.Equals("R"))
                {
                    if (type.Equals("D") || type.Equals("R"))
                    {
                        InboxNotifications.Clear();
                        ChangedSet.Clear();
                        // A null result is treated as an empty list; items are ordered by
                        // descending InboxId.
                        InboxNotifications = new ObservableCollection<InboxDetailsGet_Result>((NotificationInbox ?? new List<InboxDetailsGet_Result>()).OrderByDescending(s => s.InboxId));
                        // Lowering isSelectAllCalled around the assignment clears the checkbox
                        // without the setter rewriting item states or ChangedSet.
                        isSelectAllCalled = false;
                        IsSelectAllChecked = false;
                        isSelectAllCalled = true;
                    }
                    else
                    {
                        for (int i = 0; i < NotificationInbox.Count; i++)
                        {
                            // While select-all is on, each appended item arrives already selected
                            // and is added to ChangedSet. ChangedSet then still matches the list
                            // count, so DeleteCommand can take the delete-all branch.
                            if (IsSelectAllChecked)
                            {
                                NotificationInbox[i].Status = true;
                                DeleteInboxModel delmodel = new DeleteInboxModel
                                {
                                    InboxId = NotificationInbox[i].InboxId,
                                    Status = true
                                };
                                ChangedSet.Add(delmodel);
                            }
                            InboxNotifications.Add(NotificationInbox[i]);
                        }
                    }
                }
                // Drives the visibility of the list versus the empty-state text.
                IsRecordVisible = InboxNotifications.Count > 0 ? true : false;
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                // Hides the list and removes the overlay before the alert so the page is not left
                // disabled.
                IsRecordVisible = false;
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                StaticLanguageTags.Ok, this, true, pageName + "LoadNotificationInboxAsync");
            }
        }

        /// <summary>
        /// Localized back label, looked up by key with the resource string passed along.
        /// </summary>
        public string Tag_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }

        /// <summary>
        /// Bound list of inbox items; reassigning it is how the view is told to refresh after item
        /// Status values change.
        /// </summary>
        public ObservableCollection<InboxDetailsGet_Result> InboxNotifications
        {
            get
            {
                return inboxNotifications;
            }

            set
            {
                // Assigning the same instance does nothing; any other value is copied into a new
                // collection and change notification is raised.
                if (inboxNotifications != value)
                {
                    inboxNotifications = new ObservableCollection<InboxDetailsGet_Result>(value);
                    RaisePropertyChanged(nameof(InboxNotifications));
                }
            }
        }

        /// <summary>
        /// Whether a delete may run; each change is also copied into IsDeleteVisible, so the delete
        /// control shows exactly when deleting is enabled.
        /// </summary>
        public bool DeleteEnabled
        {
            get
            {
                return deleteEnabled;
            }
            set
            {
                if (deleteEnabled != value)
                {
                    deleteEnabled = value;
                    if (!value)
                    {
                        IsDeleteVisible = value;
                    }
                    else
                    {
                        IsDeleteVisible = value;
                    }
                    RaisePropertyChanged(nameof(DeleteEnabled));
                }
            }
        }

        /// <summary>
        /// Select-all checkbox. When isSelectAllCalled is true, a change sets every loaded item's
        /// Status to the new value. Checking refills ChangedSet with one entry per item; unchecking
        /// leaves it empty and turns DeleteEnabled off.
        /// </summary>
        public bool IsSelectAllChecked
        {
            get
            {
                return isSelectAllChecked;
            }
            set
            {
                if (isSelectAllChecked != value)
                {
                    if (isSelectAllCalled)
                    {
                        // Starts the selection from empty, or creates the list if it was set to
                        // null.
                        if (ChangedSet != null)
                            ChangedSet.Clear();
                        else
                            ChangedSet = new List<DeleteInboxModel>();

                        // Checking enables delete and unchecking disables it, before the items are
                        // walked.
                        DeleteEnabled = value;

                        foreach (InboxDetailsGet_Result inbox in InboxNotifications)
                        {
                            int index = -1;
                            // Looks the item up again by InboxId; with duplicate ids the first
                            // match is the one whose Status is set.
                            var item = InboxNotifications.Where(x => x.InboxId.Equals(inbox.InboxId)).FirstOrDefault();
                            if (item != null)
                            {
                                index = InboxNotifications.IndexOf(item);
                            }
                            if (!index.Equals(-1))
                            {
                                InboxNotifications[index].Status = value;
                            }
                            // Only a check adds entries, so after an uncheck ChangedSet stays
                            // empty.
                            if (value)
                            {
                                DeleteInboxModel delmodel = new DeleteInboxModel
                                {
                                    InboxId = inbox.InboxId,
                                    Status = value
                                };
                                ChangedSet.Add(delmodel);
                            }
                        }

                        if (InboxNotifications.Count > 0)
                        {
                            // Rebuilding the collection raises change notification, so the view
                            // redraws the changed Status values; the order stays descending by
                            // InboxId.
                            InboxNotifications = new ObservableCollection<InboxDetailsGet_Result>(InboxNotifications.OrderByDescending(s => s.InboxId));
                        }

                        // For example, checking with five items loaded gives five entries and
                        // delete stays enabled; with no items loaded it stays as set above.
                        if (ChangedSet.Count > 0)
                        {
                            DeleteEnabled = true;
                        }
                    }
                    // The field is stored only after the loop, so code running during the loop
                    // still reads the previous value.
                    isSelectAllChecked = value;
                    RaisePropertyChanged(nameof(IsSelectAllChecked));
                }
            }
        }

        /// <summary>
        /// Visibility of the delete control, kept in step with DeleteEnabled by its setter.
        /// </summary>
        public bool IsDeleteVisible
        {
            get
            {
                return _isDeleteVisible;
            }
            set
            {
                if (_isDeleteVisible != value)
                {
                    _isDeleteVisible = value;
                    RaisePropertyChanged(nameof(IsDeleteVisible));
                }
            }
        }

        /// <summary>
        /// Bound background colour for the delete control; the start value is set in the field
        /// declaration.
        /// </summary>
        public string DeleteBGcolor
        {
            get
            {
                return deleteBGcolor;
            }
            set
            {
                if (deleteBGcolor != value)
                {
                    deleteBGcolor = value;
                    RaisePropertyChanged(nameof(DeleteBGcolor));
                }
            }
        }

        /// <summary>
        /// Page heading, initialised from the localized notifications text.
        /// </summary>
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (pageTitle != value)
                {
                    pageTitle = value;
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        /// <summary>
        /// True when at least one inbox item is loaded; false also after a load failure.
        /// </summary>
        public bool IsRecordVisible
        {
            get
            {
                return _isRecordVisible;
            }
            set
            {
                if (_isRecordVisible != value)
                {
                    _isRecordVisible = value;
                    RaisePropertyChanged(nameof(IsRecordVisible));
                }
            }
        }

        /// <summary>
        /// A new Command is built on every get; the isNavigated field, not the command, holds the
        /// state.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // The first tap sets the flag before the pop, so repeated taps while the
                        // pop is running are ignored.
                        if (!isNavigated)
                        {
                            isNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Does nothing unless DeleteEnabled is true; offline it only shows the network alert.
        /// </summary>
        public Command DeleteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (DeleteEnabled)
                        {
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                {
                                    ShowProgressDialog(true);
                                    // Waits 100 ms after showing the overlay before building the
                                    // request.
                                    await Task.Delay(100);
                                    // Stays empty on the delete-all path and is filled only for a
                                    // partial delete.
                                    string inboxIds = string.Empty;
                                    if (ChangedSet != null && ChangedSet.Count > 0)
                                    {
                                        // When select-all is on and every loaded item is selected,
                                        // the user must confirm. The service is then called with
                                        // the empty id string and the flag true, and on success
                                        // the page pops back.
                                        if (IsSelectAllChecked && InboxNotifications.Count == ChangedSet.Count)
                                        {
                                            bool ok = await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_Delete_All_Alert,
                                                StaticLanguageTags.Ok, StaticLanguageTags.Cancel);

                                            if (ok)
                                            {
                                                if ((await App.ServiceManager.DeleteInbox(inboxIds, UserId, true)).Equals(Constants.SUCCESS))
                                                {
                                                    DeleteEnabled = false;
                                                    BackCommand.Execute("");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Joins the selected ids with commas, e.g. ids 12, 15
                                            // and 20 give "12,15,20", and sends them with the flag
                                            // false.
                                            foreach (DeleteInboxModel delete in ChangedSet)
                                            {
                                                inboxIds = inboxIds.Equals(string.Empty) ? delete.InboxId.ToString() : inboxIds + "," + delete.InboxId.ToString();
                                            }

                                            if ((await App.ServiceManager.DeleteInbox(inboxIds, UserId, false)).Equals(Constants.SUCCESS))
                                            {
                                                DeleteEnabled = false;
                                                // A successful partial delete reloads from page one
                                                // with "R", which also clears ChangedSet and the
                                                // select-all flag.
                                                await LoadNotificationInboxAsync("R");
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed,
                                    StaticLanguageTags.Ok);
                            }
                            // Reached after both the online and offline paths, so the overlay is
                            // removed either way.
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Removes the overlay before the alert so the page is usable again.
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                    StaticLanguageTags.Ok, this, true, pageName + "DeleteCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Load-more trigger for the list; it runs the append load on the main thread so the bound
        /// collection is changed there.
        /// </summary>
        public Command OnLoadMoreCommand
        {
            get
            {
                return new Command(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoadNotificationInboxAsync("L");
                    });
                });
            }
        }

        /// <summary>
        /// Item tap handler; it receives the tapped InboxDetailsGet_Result as its parameter.
        /// </summary>
        public Command NavigateCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    InboxDetailsGet_Result SelectedInbox = data as InboxDetailsGet_Result;
                    // Online only, it asks the service to mark the item viewed; on success the
                    // list is rebuilt so the view refreshes it.
                    if (CrossConnectivity.Current.IsConnected && (await App.ServiceManager.UpdateViewStatus(SelectedInbox.InboxId.ToString())).Equals(Constants.SUCCESS))
                    {
                        var index = -1;
                        if (SelectedInbox != null)
                        {
                            index = InboxNotifications.IndexOf(SelectedInbox);
                        }
                        if (!index.Equals(-1) && InboxNotifications.Count > 0)
                        {
                            InboxNotifications = new ObservableCollection<InboxDetailsGet_Result>(InboxNotifications.OrderByDescending(s => s.InboxId));
                        }
                    }

                    // Stays null when offline, which sends control to the final else branch so no
                    // navigation happens.
                    AssessmentDetails AssessmentDetails = null;
                    if (CrossConnectivity.Current.IsConnected)
                    {
                       AssessmentDetails = await App.ServiceManager.GetAssessmentDetails(UserId, Convert.ToInt32(SelectedInbox.UserAssessmentId));
                    }

                   
                   
                    if (!AssessmentDetails.IsNullOrEmpty())
                    {
                        // Items with a positive AssessmentScheduleExamId are routed by StatusId
                        // alone; all others are routed by NotifyType further down.
                        if (!(AssessmentDetails.AssessmentScheduleExamId.IsNullOrEmpty()) && AssessmentDetails.AssessmentScheduleExamId > 0)
                        {
                            // StatusId below 3 or equal to 6 goes to the enhancement page when
                            // MOBPERFMYENHANCE was granted.
                            if ((AssessmentDetails.StatusId < 3) || AssessmentDetails.StatusId.Equals(6))
                            {
                                if (!MOBPERFMYENHANCE.IsNullOrEmpty() && MOBPERFMYENHANCE.Equals("MOBPERFMYENHANCE"))
                                    await CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(false);
                            }
                            else if (AssessmentDetails.StatusId.Equals(7) || AssessmentDetails.StatusId.Equals(9))
                            {
                                // Stores the team-assessment preference as 1 for StatusId 7 or 9
                                // before the privilege check, so it is set even when no page is
                                // pushed.
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 1);
                                if (!MOBPERFTEAMENHANCE.IsNullOrEmpty() && MOBPERFTEAMENHANCE.Equals("MOBPERFTEAMENHANCE"))
                                    await CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(false);
                            }
                            else if (AssessmentDetails.StatusId.Equals(8))
                            {
                                // StatusId 8 goes to the enhancement result page when
                                // MOBPERFMYRESULT was granted.
                                if (!MOBPERFMYRESULT.IsNullOrEmpty() && MOBPERFMYRESULT.Equals("MOBPERFMYRESULT"))
                                {
                                    await CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                                }
                            }
                        }
                        else
                        {
                            // Compared without regard to case; a value that matches none of the
                            // branches pushes nothing.
                            string NotifyType = SelectedInbox.NotifyType;
                            if (!NotifyType.IsNullOrEmpty())
                            {
                                if (NotifyType.Equals("A", StringComparison.OrdinalIgnoreCase) ||
                                NotifyType.Equals("AE", StringComparison.OrdinalIgnoreCase))
                                {
                                    // With type "A" or "AE", StatusId below 3 opens the
                                    // examination listing for either kind of user. StatusId 4
                                    // opens my results for an assigned user and evaluation results
                                    // for anyone else, each behind its own privilege code.
                                    if (AssessmentDetails.IsAssignedUser)
                                    {
                                        if (AssessmentDetails.StatusId < 3)
                                        {
                                            if (!MOBMYASSASS.IsNullOrEmpty() && MOBMYASSASS.Equals("MOBMYASSASS"))
                                                await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                        }
                                        else if (AssessmentDetails.StatusId.Equals(4))
                                        {
                                            if (!MOBASSMYRES.IsNullOrEmpty() && MOBASSMYRES.Equals("MOBASSMYRES"))
                                                await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                        }
                                    }
                                    else
                                    {
                                        if (AssessmentDetails.StatusId < 3)
                                        {
                                            if (!MOBMYASSASS.IsNullOrEmpty() && MOBMYASSASS.Equals("MOBMYASSASS"))
                                                await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                        }
                                        else if (AssessmentDetails.StatusId.Equals(4))
                                        {
                                            if (!MOBCHMYRES.IsNullOrEmpty() && MOBCHMYRES.Equals("MOBCHMYRES"))
                                                await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                        }

                                    }
                                }
                                else if (NotifyType.Equals("FL", StringComparison.OrdinalIgnoreCase))
                                {
                                    // "FL" and "FS" both mark the source page as results and pass
                                    // LevelSectionId and AssessmentScheduleId. "FL" sends it as
                                    // LevelId with the level preference "Y", and "FS" sends it as
                                    // SectionId with "N".
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "Y");
                                    ReportAndResultListingModel reportmodel = new ReportAndResultListingModel
                                    {
                                        LevelId = Convert.ToInt32(SelectedInbox.LevelSectionId),
                                        AssessmentScheduleId = Convert.ToInt32(SelectedInbox.AssessmentScheduleId)
                                    };
                                    await CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(reportmodel, false, false);
                                }
                                else if (NotifyType.Equals("FS", StringComparison.OrdinalIgnoreCase))
                                {
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "N");
                                    ReportAndResultListingModel reportmodel = new ReportAndResultListingModel
                                    {
                                        SectionId = Convert.ToInt32(SelectedInbox.LevelSectionId),
                                        AssessmentScheduleId = Convert.ToInt32(SelectedInbox.AssessmentScheduleId)
                                    };
                                    await CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(reportmodel, false, false);
                                }
                                else if (NotifyType.Equals("ER", StringComparison.OrdinalIgnoreCase))
                                {
                                    // "ER" opens evaluation results and "AC" opens my results,
                                    // each only when its privilege code was granted.
                                    if (!MOBCHMYRES.IsNullOrEmpty() && MOBCHMYRES.Equals("MOBCHMYRES"))
                                        await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                }
                                else if (NotifyType.Equals("AC", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!MOBASSMYRES.IsNullOrEmpty() && MOBASSMYRES.Equals("MOBASSMYRES"))
                                        await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                }
                            }
                            else
                            {
                                // An item with no NotifyType clears the click flag and ends
                                // without navigating.
                                isListItemClicked = false;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // No assessment details, whether offline or returned empty, also ends
                        // without navigating.
                        isListItemClicked = false;
                        return;
                    }
                    // Reached after any routed branch, whether or not a page was actually pushed.
                    isListItemClicked = false;
                });
            }
        }

        #region ProgressIndicator
        /// <summary>
        /// Each indicator below has a lowercase property that sets the field and raises change
        /// events for both spellings, and an uppercase property that writes through the lowercase
        /// one.
        /// </summary>
        private bool _actIndRunning;
        public bool actIndRunning
        {
            get { return _actIndRunning; }
            set
            {
                if (_actIndRunning != value)
                {
                    _actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                    RaisePropertyChanged(nameof(actIndRunning));
                }
            }
        }
        /// <summary>
        /// Bound spinner state; ShowProgressDialog sets it.
        /// </summary>
        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }
        /// <summary>
        /// Opacity of the root layout, held as a decimal and set to 0.2 or 1 by ShowProgressDialog.
        /// </summary>
        private decimal _layoutRootOpacity;
        public decimal layoutRootOpacity
        {
            get { return _layoutRootOpacity; }
            set
            {
                if (_layoutRootOpacity != value)
                {
                    _layoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                    RaisePropertyChanged(nameof(layoutRootOpacity));
                }
            }
        }
        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }
        /// <summary>
        /// Starts true so the page can be used before any load runs.
        /// </summary>
        private bool layoutIsEnabled = true;
        public bool LayoutIsEnabled
        {
            get
            {
                return layoutIsEnabled;
            }
            set
            {
                if (layoutIsEnabled != value)
                {
                    layoutIsEnabled = value;
                    RaisePropertyChanged(nameof(LayoutIsEnabled));
                }
            }
        }
        /// <summary>
        /// Second spinner flag with the same paired pattern; this page model never sets it.
        /// </summary>
        private bool _secActIndRunning;
        public bool secActIndRunning
        {
            get { return _secActIndRunning; }
            set
            {
                if (_secActIndRunning != value)
                {
                    _secActIndRunning = value;
                    RaisePropertyChanged(nameof(SecActIndRunning));
                    RaisePropertyChanged(nameof(secActIndRunning));
                }
            }
        }
        public bool SecActIndRunning
        {
            get { return secActIndRunning; }
            set
            {
                if (secActIndRunning != value)
                {
                    secActIndRunning = value;
                    RaisePropertyChanged(nameof(SecActIndRunning));
                }
            }
        }

        /// <summary>
        /// To Show Progress
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            // Showing starts the spinner, dims the layout to 0.2 and disables input; hiding
            // restores opacity 1 and input. Calls must be paired or the page stays disabled.
            try
            {
                if (show)
                {
                    ActIndRunning = true;
                    LayoutRootOpacity = 0.2m;
                    LayoutIsEnabled = false;
                }
                else
                {
                    ActIndRunning = false;
                    LayoutRootOpacity = 1;
                    LayoutIsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Localized labels below are each looked up by key, with the resource string passed along.
        /// </summary>
        public string Tag_Cancel
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
            }
        }

        public string Tag_Delete
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Delete", AppResources.Common_Delete);
            }
        }

        public string Tag_Select_All
        {
            get
            {
                return globalAlert.GetLanguageText("Common_SelectAll", AppResources.SelectAll);
            }
        }

        /// <summary>
        /// Confirmation text for the delete-all branch of DeleteCommand.
        /// </summary>
        public string Tag_Delete_All_Alert
        {
            get
            {
                return globalAlert.GetLanguageText("Common_DeleteAllAlert", AppResources.Common_DeleteAllAlert);
            }
        }

        /// <summary>
        /// Empty-state text shown when IsRecordVisible is false.
        /// </summary>
        public string NoRecordsFound
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
            }
        }
    }
}
