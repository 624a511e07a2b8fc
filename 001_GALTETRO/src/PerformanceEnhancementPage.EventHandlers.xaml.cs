/*
 * Code-behind for a page that lists assessment schedules under two tabs: the user's own and the
 * team's. It routes taps on list rows and row images to page-model operations: question download,
 * take, continue, attachment navigation and sync. The row's flags, a local database check and
 * connectivity decide which operation runs. Two flags keep handlers from running twice: the page's
 * isLayoutEnabled and the page model's isNavigated. The toolbar is rebuilt through a
 * MessagingCenter subscription. Tab header colours switch between two mirrored styles, applied
 * once on first appearance from a stored tab name and then by the tab handlers.
 */
using System;
using System.Linq;
using System.Text;
using Plugin.Connectivity;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PerformanceEnhancementPage : ContentPage
    {
        /// <summary>
        /// Set true after the first OnAppearing applies header colours, so later appearances keep
        /// whatever colours the tab handlers have set since.
        /// </summary>
        public bool isPageLoded = false;
        ToolbarItem refreshItem;
        ToolbarItem backItem;
        /// <summary>
        /// Null until BindingContext holds a PerformanceEnhancementPageModel; every handler below
        /// except the constructor's catch dereferences it directly, so they assume the binding
        /// context is already set.
        /// </summary>
        PerformanceEnhancementPageModel pageModel => BindingContext as PerformanceEnhancementPageModel;
        /// <summary>
        /// Cleared while a tap handler runs and restored when it finishes or fails; taps arriving
        /// while it is false, including during an awaited navigation or alert, are ignored.
        /// </summary>
        public bool isLayoutEnabled = true;
        public PerformanceEnhancementPage()
        {
            try
            {
                InitializeComponent();
                // Applies the own-tab colour style as the default before any appearance logic
                // runs.
                MyEnhancementColor();
                var userTypeId = DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.USERTYPEID);
                // The message text picks the toolbar layout. "Y", in any case, removes the
                // Priority 0 item, but only when exactly two items exist. Any other text rebuilds
                // the refresh and back items from scratch. The page is the subscriber, so the
                // subscription is tied to this instance.
                MessagingCenter.Subscribe<string>(this, Global.Constants.ToolBarItems, message =>
                {
                    // Stays 0 when no item has Priority 0, so the first item is removed in that
                    // case.
                    int index = 0;
                    if (message.Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        if (ToolbarItems.Count.Equals(2))
                        {
                            // If several items had Priority 0, the last one found wins.
                            foreach (var item in ToolbarItems)
                            {
                                if (item.Priority.Equals(0))
                                {
                                    index = ToolbarItems.IndexOf(item);
                                }
                            }
                            // Example: toolbar [refresh(Priority 0), back(Priority 1)] gives index
                            // 0, so only the back item remains and the count drops to 1.
                            ToolbarItems.RemoveAt(index);
                        }
                    }
                    else
                    {
                        // Clearing first means repeated non-"Y" messages always leave exactly two
                        // items instead of accumulating duplicates.
                        ToolbarItems.Clear();
                        this.refreshItem = new ToolbarItem { Text = Resx.AppResources.Common_Save, Icon = "ic_referesh.png", Priority = 0, Order = ToolbarItemOrder.Primary };
                        // Bound by path, so the command is resolved from the toolbar item's
                        // binding context rather than held directly by the page.
                        refreshItem.SetBinding(ToolbarItem.CommandProperty, "RefreshCommand");
                        ToolbarItems.Add(this.refreshItem);
                        this.backItem = new ToolbarItem { Text = Resx.AppResources.Common_Back, Icon = "ic_backarrow.png", Priority = 1, Order = ToolbarItemOrder.Primary };
                        backItem.SetBinding(ToolbarItem.CommandProperty, "BackCommand");
                        ToolbarItems.Add(this.backItem);
                    }
                }
                );
            }
            catch (Exception ex)
            {
                // The null-conditional skips the whole call, including evaluation of its
                // arguments, when the binding context is not yet a page model, which can be the
                // case during construction.
                pageModel?.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "Constructor(Page)");
            }
        }

        /// <summary>
        /// The stored tab name picks the initial header style. An empty name or "EXAM" selects the
        /// own-tab style; any other value selects the team style. The style is applied only on the
        /// first appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var tabName = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ASSESSMENTTABNAME);
                if(tabName == "")
                {
                    if (!isPageLoded)
                    {
                        MyEnhancementColor();
                        isPageLoded = true;
                    }
                    // A single toolbar item means the "Y" message removed the refresh item
                    // earlier. Sending "N" to this page's own subscription restores both items.
                    if (ToolbarItems.Count.Equals(1))
                    {
                        MessagingCenter.Send<string>("N", Global.Constants.ToolBarItems);
                    }
                }
                else if (tabName.Equals("EXAM"))
                {
                    if (!isPageLoded)
                    {
                        MyEnhancementColor();
                        isPageLoded = true;
                    }
                }
                else
                {
                    if (!isPageLoded)
                    {
                        TeamEnhancementColor();
                        isPageLoded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The method is async void, so any exception must be handled here; it is reported
                // through the page model's alert with a location tag.
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnAppearing(Page)");
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// IsTabVisible selects the own-tab behaviour; otherwise the tapped item goes to the team
        /// command. The list selection is cleared after handling so the same row can be tapped
        /// again.
        /// </summary>
        async void ListItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (pageModel.IsTabVisible)
                {
                    AssesmentViewModel viewModel = e.Item as AssesmentViewModel;
                    // Stored under a literal key before any branching, so it is written even when
                    // the tap leads to no action.
                    DependencyService.Get<IUserPreferences>().SetInt("AssessmentScheduleExamId", viewModel.AssessmentScheduleExamId);
                    if (viewModel.IsPlayVisible)
                    {
                        // When no schedule detail exists locally for this assessment, market, user
                        // and exam type, the questions are downloaded first instead of starting
                        // the assessment.
                        if (!App.LocalDBManager.ValidateAssessmentScheduleDetailbyId(viewModel.AssessmentScheduleId, viewModel.MarketId, viewModel.UserId, viewModel.ExamType))
                        {
                            var index = pageModel.AssessmentScheduleListBind.IndexOf(viewModel);
                            if (index != -1)
                            {
                                pageModel.QuestionDownload(index);
                            }
                        }
                        else
                        {
                            var index = pageModel.AssessmentScheduleListBind.IndexOf(viewModel);
                            // Starting is allowed only when all of these hold: RemainingPercentage
                            // does not contain "100", the end date is not before today, and either
                            // time remains or the duration is "00:00:00" or empty. Example:
                            // duration "00:30:00" with remaining "00:00:00" is blocked, while
                            // duration "00:00:00" passes whatever time remains.
                            if (!viewModel.RemainingPercentage.Contains("100") && !(viewModel.ScheduleEndDate < DateTime.Now.Date) && (viewModel.TotalRemainingTime != "00:00:00" || viewModel.Duration == "00:00:00" || string.IsNullOrEmpty(viewModel.Duration)))
                            {
                                if (index != -1)
                                {
                                    // A positive time taken means the assessment was already
                                    // started, so it is continued; otherwise it is taken fresh.
                                    if (viewModel.TimeTakenInSeconds > 0)
                                    {
                                        pageModel.ContinueAssessment(index);
                                    }
                                    else
                                        pageModel.TakeAssessment(index);
                                }
                            }
                            else
                            {
                                ((ListView)sender).SelectedItem = null;
                                // The selection is cleared just above because this return skips
                                // the common reset at the end of the try.
                                return;
                            }
                        }
                    }
                    else
                    {
                        // For rows without a play option that are not downloaded to the mobile, a
                        // processing message is shown only when StatusId is 2. The tab decides
                        // whether the assessment or coaching text is used.
                        if (viewModel.IsMobileDownload == false)
                        {
                            if (viewModel.StatusId.Equals(2))
                            {
                                var languageText = pageModel.globalAlert.GetLanguageText("Mobile_AssessmentProcessing", Resx.AppResources.Mobile_AssessmentProcessing);
                                if (pageModel.tab.Equals("EV"))
                                {
                                    languageText = pageModel.globalAlert.GetLanguageText("Mobile_CoachingProcessing", Resx.AppResources.Mobile_CoachingProcessing);
                                }
                                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, languageText, StaticLanguageTags.Ok,pageModel,false,"");
                            }
                        }
                    }
                }
                else
                {
                    // On the team tab the item is passed unchanged to the page model's command,
                    // with no local checks.
                    pageModel.TeamEnhancementItemSelectedCommand.Execute(e.Item);
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");
            }
        }

        /// <summary>
        /// This will be invoked when attachment image control is tapped to open the attachment details of the assessment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        async void AttachmentTapped(object sender, EventArgs e)
        {
            // Connectivity is checked before either guard flag is touched, so an offline tap only
            // shows the network alert.
            try
            {
                //If the device does not have no internet connectivity 
                //then show an internet error message
                if (CrossConnectivity.Current.IsConnected)
                {

                    if (isLayoutEnabled)
                    {
                        isLayoutEnabled = false;

                        if (!pageModel.isNavigated)
                        {
                            // Set before the awaited push so a second tap during navigation is
                            // refused. This code clears it again only when the row is not found or
                            // an exception occurs.
                            pageModel.isNavigated = true;
                            // The sender must be an Image whose BindingContext is an
                            // AssesmentViewModel; otherwise the cast throws and the catch restores
                            // both flags.
                            var imgsrc = (AssesmentViewModel)((Image)sender).BindingContext;
                            // IndexOf confirms the row is still in the bound list before
                            // navigating with its schedule id.
                            if (pageModel.AssessmentScheduleListBind.IndexOf(imgsrc) != -1)
                            {
                                await pageModel.CoreMethods.PushPageModel<AttachmentDetailsPageModel>(imgsrc.AssessmentScheduleId);
                            }
                            else
                            {
                                pageModel.isNavigated = false;
                            }
                        }
                        // Restored after the await returns, so the page accepts taps again once
                        // navigation has completed.
                        isLayoutEnabled = true;
                    }
                }
                else
                {
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok,pageModel,false,"");
                }

            }
            catch (Exception ex)
            {
                // Both flags are reset before the alert so the page stays usable after a failure.
                pageModel.isNavigated = false;
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "AttachmentTapped(Page)");
            }
        }

        async void DownloadTapped(object sender, EventArgs e)
        {
            try
            {
                //If the device does not have no internet connectivity 
                //then show an internet error message
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isLayoutEnabled)
                    {
                        isLayoutEnabled = false;

                        if (!pageModel.isNavigated)
                        {
                            // Same guard sequence as AttachmentTapped, but here the row index is
                            // handed to QuestionDownload instead of navigating.
                            pageModel.isNavigated = true;
                            var imgsrc = (AssesmentViewModel)((Image)sender).BindingContext;
                            var index = pageModel.AssessmentScheduleListBind.IndexOf(imgsrc);
                            if (index != -1)
                            {
                                pageModel.QuestionDownload(index);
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
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false, "");
                }

            }
            catch (Exception ex)
            {
                pageModel.isNavigated = false;
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "DownloadTapped(Page)");
            }
        }

        async void ExamStartTapped(object sender, EventArgs e)
        {
            try
            {
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;

                    if (!pageModel.isNavigated)
                    {
                        // Unlike the download and attachment handlers, this handler has no
                        // connectivity check before resolving the row.
                        var imgsrc = (AssesmentViewModel)((Image)sender).BindingContext;
                        var index = pageModel.AssessmentScheduleListBind.IndexOf(imgsrc);

                        if (index != -1)
                        {
                                pageModel.TakeAssessment(index);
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
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ExamStartTapped(Page)");
            }
        }

        async void ProgressExamStartTapped(object sender, EventArgs e)
        {
            try
            {
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;

                    if (!pageModel.isNavigated)
                    {
                        // The row index, not the view model, is passed on, so the page model works
                        // on its own list entry.
                        pageModel.isNavigated = true;
                        var imgsrc = (AssesmentViewModel)((Image)sender).BindingContext;
                        var index = pageModel.AssessmentScheduleListBind.IndexOf(imgsrc);

                        if (index != -1)
                        {
                            pageModel.ContinueAssessment(index);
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
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ProgressExamStartTapped(Page)");
            }
        }

        /// <summary>
        /// State is set before the command runs: SelectedType 1, tab "EX" and submit 0. The command
        /// then receives "MyRATING". Teamenhancement mirrors this with "EV", submit 1 and
        /// "TEAMRATING".
        /// </summary>
        async void MyEnhancementTapped(object sender, EventArgs e)
        {
            try
            {
                if (isLayoutEnabled)
                {
                    pageModel.SelectedType = 1;
                    isLayoutEnabled = false;
                    pageModel.tab = "EX";
                    pageModel.submit = 0;
                    MyEnhancementColor();
                    pageModel.TabSelectedCommand.Execute("MyRATING");
                    isLayoutEnabled = true;
                }
            }
            catch (Exception ex)
            {
                isLayoutEnabled = true;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "AssessmentTapped(Page)");
            }
        }

        /// <summary>
        /// Highlights the own-tab header by giving exam_gradient the two highlight colours and
        /// whitening evaluation_gradient. The label colours are swapped to match.
        /// TeamEnhancementColor applies the exact mirror image.
        /// </summary>
        public void MyEnhancementColor()
        {
            evaluation_gradient.StartColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.EndColor = Color.FromHex("#FFFFFF");
            exam_gradient.StartColor = Color.FromHex("#FD585E");
            exam_gradient.EndColor = Color.FromHex("#F856A0");
            Assement_label.TextColor = Color.FromHex("#FFFFFF");
            TeamEvaluation_label.TextColor = Color.FromHex("#FC5761");
        }

        public void TeamEnhancementColor()
        {
            exam_gradient.StartColor = Color.FromHex("#FFFFFF");
            exam_gradient.EndColor = Color.FromHex("#FFFFFF");
            evaluation_gradient.StartColor = Color.FromHex("#FD585E");
            evaluation_gradient.EndColor = Color.FromHex("#F856A0");
            TeamEvaluation_label.TextColor = Color.FromHex("#FFFFFF");
            Assement_label.TextColor = Color.FromHex("#FC5761");
        }

        private void TeamEnhancementTapped(object sender, EventArgs e)
        {
                // This handler is gated by the page model's LayoutIsEnabled flag, not the page's
                // isLayoutEnabled, and it has no try block of its own.
                if (pageModel.LayoutIsEnabled)
                {
                    Teamenhancement();
                }
        }
        /// <summary>
        /// Returning true consumes the hardware back press; navigating back is left to the page
        /// model's BackCommand, and the base result is discarded.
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
                pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnBackButtonPressed(Page)");
            }
            return true;
        }
        public void Teamenhancement()
        {
            try
            {
                // The tab switch happens only when the page model passes its IsNullOrEmpty check;
                // otherwise nothing changes.
                if (!pageModel.IsNullOrEmpty())
                {
                    pageModel.tab = "EV";
                    pageModel.SelectedType = 1;
                    pageModel.submit = 1;
                    TeamEnhancementColor();
                    pageModel.TabSelectedCommand.Execute("TEAMRATING");
                }
            }
            catch (Exception ex)
            {
                // Exceptions propagate to the caller; TeamEnhancementTapped does not catch them.
                throw ex;
            }
        }

        /// <summary>
        /// A sync tap is handled in stages. Connectivity is checked first, then the offline record
        /// is loaded. A record at 100 percent only gets a completion message and a refresh.
        /// Otherwise a sync starts unless the shared ISSYNCING preference already reads "Y".
        /// </summary>
        private async void SyncTapped(object sender, EventArgs e)
        {
            try
            {
                if (isLayoutEnabled)
                {
                    isLayoutEnabled = false;
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        var imgsrc = (AssesmentViewModel)((Image)sender).BindingContext;
                        // A null binding context ends the tap silently, but the flag is still
                        // restored below.
                        if (imgsrc != null)
                        {
                            var assessment = App.OfflineDataAccessManager.GetAssessmentById(imgsrc.AssessmentScheduleId, imgsrc.MarketId, imgsrc.UserId);
                            if (assessment != null)
                            {
                                if (assessment.CompletedPercentage.Equals(100))
                                {
                                    var languageText = App.GlobalAlertManager.GetLanguageText("MobileTag_SyncCompleted", Resx.AppResources.MobileTag_SyncCompleted);
                                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, languageText, StaticLanguageTags.Ok, pageModel, false, "");
                                    pageModel.RefreshCommand.Execute("");
                                }
                                else
                                {
                                    // The ISSYNCING preference acts as a cross-page lock. It is
                                    // set to "Y" before starting the sync, and this method resets
                                    // it to "N" only in its catch.
                                    var isSyncing = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISSYNCING);
                                    if (!isSyncing.Equals("Y"))
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSYNCING, "Y");
                                        DependencyService.Get<Sync>().SyncAssessment(imgsrc.AssessmentScheduleId, imgsrc.UserId);
                                        // The list is refreshed right after the sync call so the
                                        // row reflects any change it made.
                                        pageModel.RefreshCommand.Execute("");
                                    }
                                    else
                                    {
                                        var languageText = App.GlobalAlertManager.GetLanguageText("MobileTag_Autosyncinprogress", Resx.AppResources.MobileTag_Autosyncinprogress);
                                        await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, languageText, StaticLanguageTags.Ok, pageModel, false, "");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false, "");
                    }
                    isLayoutEnabled = true;
                }
            }
            catch (Exception ex)
            {
                isLayoutEnabled = true;
                // Releases the sync lock so a failed attempt does not block later sync taps.
                DependencyService.Get<IUserPreferences>().SetString(Global.Constants.ISSYNCING, "N");
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "SyncTapped(Page)");
            }
        }



        public async void OpenTapped(object sender, EventArgs e)
        {
            try
            {
                // Status filter 1 reloads open assessments for the current exam type;
                // InProgressTapped uses 2.
                pageModel.GetAssessments(pageModel.ExamTypeStr, 1);
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OpenTapped(Page)");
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
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "InProgressTapped(Page)");
            }
        }

        /// <summary>
        /// Deselects every tab and then selects the tapped one. Index 0 loads status 1 and index 1
        /// loads status 2. Example: tapping the second tab sets tabNO to 1 and calls
        /// GetAssessments(ExamTypeStr, 2), the same load as InProgressTapped. Any other index only
        /// moves the highlight.
        /// </summary>
        private void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var index = e.ItemIndex;
            // ToList takes a snapshot so the flags can be cleared with ForEach before the tapped
            // tab is marked.
            pageModel.Tabs.ToList().ForEach(x => x.TabSelected = false);
            pageModel.Tabs[index].TabSelected = true;
            if (index.Equals(0))
            {
                pageModel.tabNO = 0;
                pageModel.GetAssessments(pageModel.ExamTypeStr, 1);
            }
            if (index.Equals(1))
            {
                pageModel.tabNO = 1;
                pageModel.GetAssessments(pageModel.ExamTypeStr, 2);
            }
        }
    }
}
