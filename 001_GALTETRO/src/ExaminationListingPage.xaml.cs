/*
 * Shows a list of assessment cards under two top tabs (exam and team evaluation) plus a secondary
 * tab strip, and turns taps into calls on the page model. The constructor gives the card templates
 * to an AssessmentListingDataSelector and subscribes to a ToolBarItems message that removes or
 * rebuilds the refresh and back toolbar buttons. OnAppearing colours the active top tab on first
 * appearance and can ask for that rebuild. Tap handlers find the tapped row in
 * pageModel.AssessmentScheduleListBind and pass its index to the page model to download, start,
 * continue or sync it. Two flags, isLayoutEnabled on the page and isNavigated on the page model,
 * hold off repeated taps while work is running.
 */
using System;
using System.Linq;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GALTETRO
{
    /// <summary>
    /// Examination listing page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExaminationListingPage : ContentPage
    {

        /// <summary>
        /// Whether the page load functions have already run.
        /// </summary>
        public bool isPageLoded;


        /// <summary>
        /// pageModel gives this page's binding context 
        /// (as ExaminationListingPageModel) for easy access in methods called by the Vm.
        /// </summary>
        /// <value>The page model.</value>
        ExaminationListingPageModel pageModel { get { return BindingContext as ExaminationListingPageModel; } }

        /// <summary>
        /// The refresh item.
        /// </summary>
        private ToolbarItem refreshItem;

        /// <summary>
        /// The back item.
        /// </summary>
        private ToolbarItem backItem;


        /// <summary>
        /// Page-level tap guard shared by the async tap handlers: each one checks it, sets it false
        /// before doing its work, and sets it true again afterwards. The handlers await inside that
        /// window, so a second tap that arrives during an await finds it false and is ignored. The
        /// error paths of AttachmentTapped and SyncTapped also restore it.
        /// </summary>
        public bool isLayoutEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GALTETRO.ExaminationListingPage"/> class.
        /// </summary>
        public ExaminationListingPage()
        {

            // Any failure while building the page ends in the catch. That call uses ?. on
            // pageModel, so when no binding context is set yet, the whole call is skipped,
            // arguments included, and no alert is shown.
            try
            {

                InitializeComponent();
                // The card templates and the tab header come from the page's card builders.
                var listingSelector = (AssessmentListingDataSelector)Resources["AssessmentListingDataSelector"];
                // The selector taken from the page resources gets one template per card state. The
                // fresh and completed templates wrap the LoadDataTemplate method of ws and ww
                // objects that hold this page as root, so that method is called each time a cell
                // is realized.
                listingSelector.FreshTemplate = new DataTemplate(new ws { root = this }.LoadDataTemplate);
                listingSelector.InProgressTemplate = new DataTemplate(CreateExaminationCell);
                listingSelector.EvaluationTemplate = new DataTemplate(CreateTeamExaminationCell);
                // Unlike the other four, this template is produced once, here, by the page's own
                // LoadDataTemplate and cast to DataTemplate, so the selector keeps that single
                // instance.
                listingSelector.EvaluationProgressTemplate = (DataTemplate)LoadDataTemplate();
                listingSelector.CompletedTemplate = new DataTemplate(new ww { root = this }.LoadDataTemplate);
                // Header cells of the secondary tab strip come from CreateCategoryHeaderView, and
                // TabListing_ItemTapped below handles taps on them.
                TabListing.ItemTemplate = new DataTemplate(CreateCategoryHeaderView);
                var roletypeId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERTYPEID);
                // With MessagingCenter.Subscribe<string>, the string that is sent is itself the
                // sender, so message is the literal passed to Send, such as the "N" that
                // OnAppearing sends. A "Y" in any letter case removes the refresh button, and any
                // other value rebuilds both buttons from scratch.
                MessagingCenter.Subscribe<string>(this, Global.Constants.ToolBarItems, (message) =>
                {
                    int toRemove = 0;


                    // Removal happens only when exactly two items exist, so a second "Y" after the
                    // refresh button is gone changes nothing.
                    if (message.Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        if (ToolbarItems.Count.Equals(2))
                        {
                            // The loop keeps the index of the last item with priority 0. Because
                            // toRemove starts at 0, the first item is removed when no item has
                            // priority 0. Example: [refresh (priority 0), back (priority 1)] gives
                            // toRemove 0 and leaves only back.
                            foreach (var item in ToolbarItems)
                            {
                                if (item.Priority.Equals(0))
                                {
                                    toRemove = ToolbarItems.IndexOf(item);
                                }
                            }

                            ToolbarItems.RemoveAt(toRemove);//refresh btn in position 0 priority

                        }
                    }
                    else
                    {
                        // Clearing first means that repeated non-"Y" messages always end with
                        // exactly the refresh and back buttons, in that order, never with
                        // duplicates.
                        ToolbarItems.Clear();

                        //Refresh button
                        refreshItem = new ToolbarItem
                        {
                            Text = Resx.AppResources.Common_Save,
                            Icon = "ic_referesh.png",
                            Priority = 0,
                            Order = ToolbarItemOrder.Primary
                        };
                        // The command is bound by property name, so it is resolved from the page's
                        // binding context (the page model's RefreshCommand) and not held by the
                        // page.
                        refreshItem.SetBinding(MenuItem.CommandProperty, "RefreshCommand");
                        ToolbarItems.Add(refreshItem);

                        //Back button
                        backItem = new ToolbarItem
                        {
                            Text = Resx.AppResources.Common_Back,
                            Icon = "ic_backarrow.png",
                            Priority = 1,
                            Order = ToolbarItemOrder.Primary
                        };
                        // BackCommand is the same command that OnBackButtonPressed runs, so the
                        // toolbar back button and the hardware back key behave alike.
                        backItem.SetBinding(MenuItem.CommandProperty, "BackCommand");
                        ToolbarItems.Add(backItem);
                    }
                });





            }
            catch (Exception ex)
            {
                pageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "Constructor(Page)");

            }
        }



        /// <summary>
        /// Picks which top tab to colour from the ASSESSMENTTABNAME preference: an empty value or
        /// "EXAM" colours the exam tab, and any other value colours the team coaching tab.
        /// isPageLoded limits this colouring to the first appearance, so a colour chosen later by a
        /// tab tap is not overwritten when the page reappears.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.STATUS);
                }

                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ASSESSMENTTABNAME) == "")
                {
                    if (!isPageLoded)
                    {


                        MyAssessmentcolor();
                        isPageLoded = true;



                    }
                    // This applies only in the empty-tab case: if an earlier "Y" message left a
                    // single toolbar item, sending "N" to the constructor's subscription restores
                    // both refresh and back.
                    if (ToolbarItems.Count.Equals(1))
                    {
                        MessagingCenter.Send<string>("N", Global.Constants.ToolBarItems);
                    }

                }
                else if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ASSESSMENTTABNAME).Equals("EXAM"))
                {
                    if (!isPageLoded)
                    {
                        MyAssessmentcolor();
                        isPageLoded = true;
                    }

                }
                else
                {
                    if (!isPageLoded)
                    {
                        TeamCoachingcolor();
                        isPageLoded = true;
                    }

                }

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnAppearing(Page)");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        /// <summary>
        /// Handles taps on rows of the main list. A row with IsPlayVisible either downloads its
        /// questions or opens the exam, and any other row can only show a processing notice. The
        /// page model methods take the row's position in AssessmentScheduleListBind, so a row that
        /// is no longer in that list (index -1) is ignored.
        /// </summary>
        async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                var item = e.Item as AssesmentViewModel;
                if (item.IsPlayVisible)
                {
                    // When the local database does not validate this schedule for the given
                    // market, user and exam type, the questions are fetched first instead of
                    // opening the exam.
                    if (!App.LocalDBManager.ValidateAssessmentScheduleDetailbyId(item.AssessmentScheduleId,
                                                                                 item.MarketId, item.UserId, item.ExamType))//1- send request to server
                    {


                        var choice = pageModel.AssessmentScheduleListBind.IndexOf(item);

                        if (choice != -1)
                        {
                            pageModel.QuestionDownload(choice);
                        }
                    }
                    else
                    {


                        var choice = pageModel.AssessmentScheduleListBind.IndexOf(item);
                        // A playable row is not opened when its remaining-percentage text contains
                        // "100", its schedule ended before today, or its timer has run out. The
                        // timer test needs a non-empty, non-zero Duration: Duration "00:30:00"
                        // with TotalRemainingTime "00:00:00" blocks the tap, while Duration
                        // "00:00:00" does not trip this test. The selection is cleared here
                        // because the early return skips the clear at the end.
                        if (item.RemainingPercentage.Contains("100") || (item.ScheduleEndDate < DateTime.Now.Date)
                            || (item.TotalRemainingTime == "00:00:00" && item.Duration != "00:00:00" && !string.IsNullOrEmpty(item.Duration)))
                        {
                            ((ListView)sender).SelectedItem = null;
                            return;
                        }
                   
                            if (choice != -1)
                            {
                                // Any recorded time means the exam was started before, so it is
                                // resumed; with 0 seconds it starts fresh.
                                if (item.TimeTakenInSeconds>0)//continue exam
                                {
                                    pageModel.ContinueAssessment(choice);
                                }
                                else//take exam
                                {
                                    pageModel.TakeAssessment(choice);
                                }


                            }

                        


                    }
                }
                else
                {
                    // A non-playable row reacts only when it is not marked for mobile download and
                    // its StatusId is 2. The message text depends on the page model's tab, and
                    // "EV" gets the coaching variant.
                    if (!item.IsMobileDownload)
                    {
                        if (item.StatusId.Equals(2))
                        {
                            var processingMessage = pageModel.globalAlert.GetLanguageText("Mobile_AssessmentProcessing", Resx.AppResources.Mobile_AssessmentProcessing);
                            if (pageModel.tab.Equals("EV"))
                            {
                                processingMessage = pageModel.globalAlert.GetLanguageText("Mobile_CoachingProcessing", Resx.AppResources.Mobile_CoachingProcessing);

                            }
                            await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, processingMessage,
                                                              StaticLanguageTags.Ok, pageModel, false, "");

                        }

                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                 StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");

            }
        }



        /// <summary>
        /// Opens the attachment details for the tapped card. Two guards are stacked: the page's
        /// isLayoutEnabled stops taps during this handler's own await, and pageModel.isNavigated,
        /// which the page model shares, stops a second navigation. isNavigated is left true after a
        /// successful push; here only the not-found branch and the catch clear it.
        /// </summary>
        async void AttachmentTapped(object sender, EventArgs e)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Prevents user from tapping the button multiple time
                    if (isLayoutEnabled)
                    {
                        isLayoutEnabled = false;
                        if (pageModel.isNavigated == false)
                        {
                            pageModel.isNavigated = true;

                            // The sender is the card's Image, whose BindingContext is the row's
                            // AssesmentViewModel, and the IndexOf check confirms that the row is
                            // still in the bound list.
                            var item = (AssesmentViewModel)((Image)sender).BindingContext;
                            if (pageModel.AssessmentScheduleListBind.IndexOf(item) != -1)
                            {
                                // The schedule id is the navigation parameter, and isLayoutEnabled
                                // stays false until this push completes.
                                await pageModel.CoreMethods.PushPageModel<AttachmentDetailsPageModel>(item.AssessmentScheduleId, false);
                            }
                            else
                            {
                                pageModel.isNavigated = false;
                            }
                        }
                        isLayoutEnabled = true;
                    }
                }
                else
                {

                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName,
                                                                   StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false, "");
                }
            }
            catch (Exception ex)
            {

                // Both guards are reset so that a failed push leaves the card tappable again.
                pageModel.isNavigated = false;
                isLayoutEnabled = true;

                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "AttachmentTapped(Page)");
            }
        }

        /// <summary>
        /// Uses the same connectivity check and guards as AttachmentTapped, but passes the row's
        /// index to QuestionDownload. That call is made without await, so isLayoutEnabled is
        /// restored as soon as it returns.
        /// </summary>
        async void DownloadTapped(object sender, EventArgs e)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Prevents user from tapping the button multiple time
                    if (isLayoutEnabled)
                    {
                        isLayoutEnabled = false;
                        if (pageModel.isNavigated == false)
                        {
                            pageModel.isNavigated = true;

                            var item = (AssesmentViewModel)((Image)sender).BindingContext;
                            var choice = pageModel.AssessmentScheduleListBind.IndexOf(item);
                            if (choice != -1)
                            {
                                pageModel.QuestionDownload(choice);
                            }
                            else
                            {
                                pageModel.isNavigated = false;
                            }
                        }
                        isLayoutEnabled = true;
                    }
                }
                else
                {

                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName,
                                                                   StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false, "");
                }
            }
            catch (Exception ex)
            {
                pageModel.isNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "DownloadTapped(Page)");
            }
        }

        /// <summary>
        /// Starts the tapped exam through TakeAssessment when isNavigated is false. This handler
        /// does not set isNavigated itself; it only clears it when the row is not found or an
        /// exception is caught.
        /// </summary>
        async void ExamStartTapped(object sender, EventArgs e)
        {
            try
            {
                // Prevents user from tapping the button multiple time
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;
                    if (pageModel.isNavigated == false)
                    {

                        var item = (AssesmentViewModel)((Image)sender).BindingContext;
                        var choice = pageModel.AssessmentScheduleListBind.IndexOf(item);
                        if (choice != -1)
                        {
                            pageModel.TakeAssessment(choice);
                        }
                        else
                        {
                            pageModel.isNavigated = false;
                        }
                    }
                    isLayoutEnabled = true;
                }


            }
            catch (Exception ex)
            {
                pageModel.isNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ExamStartTapped(Page)");
            }
        }

        /// <summary>
        /// Resumes the tapped exam through ContinueAssessment, the same call ListItemTapped makes
        /// when TimeTakenInSeconds is above 0. It sets isNavigated before the call and clears it
        /// again if the row is not found.
        /// </summary>
        async void ProgressExamStartTapped(object sender, EventArgs e)
        {
            try
            {
                // Prevents user from tapping the button multiple time
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;
                    if (pageModel.isNavigated == false)
                    {
                        pageModel.isNavigated = true;

                        var item = (AssesmentViewModel)((Image)sender).BindingContext;
                        var choice = pageModel.AssessmentScheduleListBind.IndexOf(item);
                        if (choice != -1)
                        {
                            pageModel.ContinueAssessment(choice);
                        }
                        else
                        {
                            pageModel.isNavigated = false;
                        }
                    }
                    isLayoutEnabled = true;
                }
            }
            catch (Exception ex)
            {
                pageModel.isNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ProgressExamStartTapped(Page)");
            }
        }

        /// <summary>
        /// Switches to the exam tab: SelectedType 1 and tab "EX" are set on the page model before
        /// TabSelectedCommand runs with "EXAM". The "EX"/"EV" code is the value ListItemTapped
        /// checks to choose its processing message.
        /// </summary>
        async void AssessmentTapped(object sender, EventArgs e)
        {
            try
            {
                if (isLayoutEnabled)
                {
                    pageModel.SelectedType = 1;
                    isLayoutEnabled = false;
                    pageModel.tab = "EX";
                    MyAssessmentcolor();
                    pageModel.TabSelectedCommand.Execute("EXAM");
                    isLayoutEnabled = true;
                }

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "AssessmentTapped(Page)");
            }
        }

        /// <summary>
        /// Marks the exam tab as active: its gradient takes the accent colours and its label turns
        /// white, while the team evaluation tab turns white with accent-coloured text.
        /// TeamCoachingcolor is the exact mirror, so any colour change must be made in both.
        /// </summary>
        public void MyAssessmentcolor()
        {
            evaluation_gradient.StartColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.EndColor = Color.FromHex("#FFFFFF");
            exam_gradient.StartColor = Color.FromHex("#FD585E");
            exam_gradient.EndColor = Color.FromHex("#F856A0");
            Assement_label.TextColor = Color.FromHex("#FFFFFF");
            TeamEvaluation_label.TextColor = Color.FromHex("#FC5761");
        }

        public void TeamCoachingcolor()
        {
            exam_gradient.StartColor = Color.FromHex("#FFFFFF");
            exam_gradient.EndColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.StartColor = Color.FromHex("#FD585E");
            evaluation_gradient.EndColor = Color.FromHex("#F856A0");
            TeamEvaluation_label.TextColor = Color.FromHex("#FFFFFF");
            Assement_label.TextColor = Color.FromHex("#FC5761");
        }

        void MyEvaluationTapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Team evaluation counterpart of AssessmentTapped. It is gated by the page model's
        /// LayoutIsEnabled instead of the page's isLayoutEnabled, and it runs TabSelectedCommand
        /// with "TEAMEVALMOBILE".
        /// </summary>
        void TeamEvaluationTapped(object sender, EventArgs e)
        {
            if (pageModel.LayoutIsEnabled)
            {
                pageModel.tab = "EV";
                pageModel.SelectedType = 1;
                TeamCoachingcolor();
                pageModel.TabSelectedCommand.Execute("TEAMEVALMOBILE");

            }
        }

        /// <summary>
        /// Hands the hardware back key to the page model's BackCommand. Any exception from that
        /// command is swallowed, so the back press is still consumed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            try
            {
                pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
            }
            // Always return true because at Android level we need app to stay open.
            return true;
        }

        /// <summary>
        /// Syncs one card's results. The offline record is looked up by schedule, market and user.
        /// A record at 100 percent is reported as synced and the list is refreshed; otherwise a
        /// sync starts unless one is already running. A null row or a missing record does nothing
        /// beyond restoring the tap guard.
        /// </summary>
        async void SyncTapped(object sender, EventArgs e)
        {
            try
            {
                // Prevents user from tapping the button multiple time
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;
                    if (CrossConnectivity.Current.IsConnected)
                    {

                        var item = (AssesmentViewModel)((Image)sender).BindingContext;
                        if (item != null)
                        {
                            var exam = App.OfflineDataAccessManager.GetAssessmentById(item.AssessmentScheduleId, item.MarketId, item.UserId);
                            if (exam != null)
                            {
                                // Equals(100) counts only exactly 100 as complete, so any lower
                                // value goes on to the sync path.
                                if (exam.CompletedPercentage.Equals(100))
                                {
                                    var msg = App.GlobalAlertManager.GetLanguageText("MobileTag_SyncCompleted", Resx.AppResources.MobileTag_SyncCompleted);
                                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, msg,
                                                                  StaticLanguageTags.Ok, pageModel, false, "");
                                    pageModel.RefreshCommand.Execute("");
                                }
                                else
                                {
                                    // ISSYNCING is a stored preference used as a sync-in-progress
                                    // flag, so it persists beyond this page. It is set to "Y"
                                    // before SyncAssessment starts, and while it reads "Y" further
                                    // sync taps only show the auto-sync-in-progress message. On
                                    // this page, only the catch sets it back to "N".
                                    if (!(DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISSYNCING).Equals("Y")))
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSYNCING, "Y");
                                        DependencyService.Get<Sync>().SyncAssessment(item.AssessmentScheduleId, item.UserId);
                                    }
                                    else
                                    {
                                        var msg = App.GlobalAlertManager.GetLanguageText("MobileTag_Autosyncinprogress", Resx.AppResources.MobileTag_Autosyncinprogress);
                                        await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, msg,
                                                                      StaticLanguageTags.Ok, pageModel, false, "");
                                    }

                                }
                            }


                        }
                    }
                    else
                    {

                        await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName,
                                                                      StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false, "");
                    }
                    isLayoutEnabled = true;
                }

            }
            catch (Exception ex)
            {
                // Resetting the flag on failure keeps a failed start from blocking later sync
                // taps.
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSYNCING, "N");
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "SyncTapped(Page)");
            }
        }

        /// <summary>
        /// Reloads the list through GetAssessments with the current ExamTypeStr and 1.
        /// InProgressTapped passes 2, and TabListing_ItemTapped maps tab indexes 0 and 1 to those
        /// same two values.
        /// </summary>
        public async void OpenTapped(object sender, EventArgs e)
        {
            try
            {
                pageModel.GetAssessments(pageModel.ExamTypeStr, 1);
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OpenTapped(Page)");
            }
        }

        public async void InProgressTapped(object sender, EventArgs e)
        {
            try
            {
                pageModel.GetAssessments(pageModel.ExamTypeStr, 2);
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "InProgressTapped(Page)");
            }
        }

        /// <summary>
        /// Keeps a single tab marked as selected: every tab's TabSelected is cleared, then the
        /// tapped tab's flag is set. Index 0 loads with 1 and index 1 loads with 2, as OpenTapped
        /// and InProgressTapped do. A tap on any further tab changes the selection but loads
        /// nothing.
        /// </summary>
        private void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            int index = e.ItemIndex;
            pageModel.Tabs.ToList<AssesmentViewModel>().ForEach(x => x.TabSelected = false);
            pageModel.Tabs[index].TabSelected = true;
            if (index.Equals(0))
            {
                pageModel.GetAssessments(pageModel.ExamTypeStr, 1);
            }
            if (index.Equals(1))
            {
                pageModel.GetAssessments(pageModel.ExamTypeStr, 2);
            }
        }
    }
}
