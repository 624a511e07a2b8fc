/*
 * Shows a selected team member's assessment results or evaluations in a Xamarin.Forms page model
 * built on FreshMvvm. Init receives the team member and reads preference flags to choose one of
 * three modes: a performance results list without tabs, an assessment results list with Open/In
 * progress/Completed tabs, or an evaluations list with Completed/Not attended tabs. Data comes
 * from App.ServiceManager when the device is connected and from App.LocalDBManager otherwise.
 * GetAssessmentDetails stores the full list in ExaminationsListBind and then runs
 * TabSelectedCommand, which filters by status id into examResults and MyResultsBind. The search
 * setters refilter from examResults or evalResults, and the selection commands check score
 * calculation before pushing ResultSummaryPageModel, with IsNavigated blocking repeated taps.
 */
namespace GALTETRO
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using GALTETRO.Global;
    using GALTETRO.Resx;
    using FreshMvvm;
    using Plugin.Connectivity;
    using Xamarin.Forms;

    /// <summary>
    /// Reports view model.
    /// </summary>
    public class ReportsPageModel : FreshBasePageModel
    {
        #region Constants

        /// <summary>
        /// The current class name.
        /// </summary>
        public string pageName = AppResources.Reports + "- ";

        /// <summary>
        /// The status type.
        /// </summary>
        public int StatusType = 3;

        /// <summary>
        /// The global alert.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();

        #endregion

        #region private Variables

        /// <summary>
        /// Hour offset read from the OFFSETTIME preference in Init. Fractional values are allowed,
        /// so 5.5 becomes 5 hours 30 minutes.
        /// </summary>
        private TimeSpan offset;
        /// <summary>
        /// Current UTC time shifted by offset, captured once in Init. ItemSelectedCommand compares
        /// schedule start dates against this value, so it does not advance while the page stays
        /// open.
        /// </summary>
        private DateTime timezoneTime;

        /// <summary>
        /// Team member selected.
        /// </summary>
        private UserProfileViewModel selectedTeamMember = new UserProfileViewModel();

        /// <summary>
        /// List of examination results list of items.
        /// </summary>
        private List<ReportAndResultListingModel> examResults = new List<ReportAndResultListingModel>();

        /// <summary>
        /// List of evaluations results
        /// </summary>
        private List<AssesmentViewModel> evalResults = new List<AssesmentViewModel>();

        /// <summary>
        /// The profile image.
        /// </summary>
        private ImageSource profileImageSource = string.Empty;

        /// <summary>
        /// The image opacity.
        /// </summary>
        public double imageOpacity = 1;

        #endregion

        #region Public Variables

        /// <summary>
        /// The examination results list.
        /// </summary>
        public ObservableCollection<ReportAndResultListingModel> myResultsBind = new ObservableCollection<ReportAndResultListingModel>();

        /// <summary>
        /// Reference to the list of exaination items.
        /// </summary>
        private ObservableCollection<ReportAndResultListingModel> examinationsListBind = new ObservableCollection<ReportAndResultListingModel>();

        /// <summary>
        /// Evaluations list.
        /// </summary>
        private ObservableCollection<AssesmentViewModel> evaluations = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// Reference to the user name.
        /// </summary>
        private string userName = string.Empty;

        /// <summary>
        /// Reference to the user designation.
        /// </summary>
        private string userDesignation = string.Empty;

        /// <summary>
        /// The record is visible.
        /// </summary>
        private bool isRecordVisible = true;

        /// <summary>
        /// reference to the page title.
        /// </summary>
        private string pageTitle = App.GlobalAlertManager.GetLanguageText("MobileTag_CoachingResults", AppResources.MobileTag_EvaluationResults);

        /// <summary>
        /// The search text.
        /// </summary>
        private string searchText = string.Empty;

        /// <summary>
        /// The search text eval.
        /// </summary>
        private string searchTextEval = string.Empty;

        /// <summary>
        /// The tab pages.
        /// </summary>
        private ObservableCollection<AssesmentViewModel> _tabs = new ObservableCollection<AssesmentViewModel>();

        /// <summary>
        /// The layout is enabled.
        /// </summary>
        private bool layoutIsEnabled = true;

        /// <summary>
        /// Backing field for IsNavigated. Commands set it while a navigation or tab change runs, so
        /// a second tap in that window is ignored.
        /// </summary>
        public bool isNavigated;
        /// <summary>
        /// Backing fields for the three visibility flags. Init sets them per mode: the results list
        /// with or without the tab strip, or the evaluations list with tabs.
        /// </summary>
        bool isResultsVisible;
        bool isEvaluationsVisible;
        bool isTabVisible;

        /// <summary>
        /// Custom Control Visible
        /// </summary>
        private bool _CustomControlVisible;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportsPageModel"/> class.
        /// </summary>
        public ReportsPageModel()
        {
            // Starts in the idle state: indicator off, full opacity and layout enabled.
            // ShowProgressDialog sets all three together.
            this.ShowProgressDialog(false);
        }

        /// <summary>
        /// Parameterized constructor overiridden method.
        /// </summary>
        /// <param name="initData">Initialize data.</param>
        public async override void Init(object initData)
        {
            // Init is async void, so nothing awaits it. Any exception from the loading below has
            // to be caught here and shown as an alert.
            try
            {
                base.Init(initData);
                // Resets the result-accountable preference to "N" on every entry, including when
                // initData is null.
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSHOWRESULTACCOUNTABLE, "N");
                // With null initData nothing is loaded. The page keeps its default title, empty
                // lists and empty tabs.
                if (initData != null)
                {
                    // The self-evaluation preference is cleared only when a team member is passed
                    // in.
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSELFEVALUATION, "N");
                    // The as-cast yields null for any other type. The next line then throws, and
                    // the catch below reports the exception.
                    this.selectedTeamMember = initData as UserProfileViewModel;
                    // Only when a picture value is present is the image assigned and ImageOpacity
                    // lowered from 1 to 0.1.
                    if (!string.IsNullOrEmpty(this.selectedTeamMember.ProfilePicture))
                    {
                        this.ProfileImageSource = this.selectedTeamMember.ProfileImage;
                        this.ImageOpacity = 0.1;
                    }

                    // Shown as last name, comma, first name; for example LastName "B" and
                    // FirstName "A" give "B, A".
                    this.UserName = this.selectedTeamMember.LastName + ", " + this.selectedTeamMember.FirstName;

                    // The designation comes from the TEAMDESIGNATION preference, not from the
                    // passed team member.
                    this.UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.TEAMDESIGNATION);

                    string os = DependencyService.Get<IUserPreferences>().GetString(Constants.OFFSETTIME);
                    // A missing offset preference is treated as "0", which means plain UTC.
                    if (string.IsNullOrEmpty(os))
                    {
                        os = "0";
                    }

                    double db = 0.0;
                    // If parsing fails, TryParse leaves db at 0. An unreadable offset therefore
                    // also falls back to UTC.
                    double.TryParse(os, out db);
                    this.offset = TimeSpan.FromHours(db);
                    // Worked example: at 10:00 UTC with an offset string of "5.5", timezoneTime
                    // becomes 15:30 on the same day.
                    this.timezoneTime = DateTime.Now.ToUniversalTime();
                    this.timezoneTime = this.timezoneTime.Add(this.offset);
                    // Performance mode is chosen when ISPERFORMANCERESULT is "Y" and ISEVALUATION
                    // is "N". This check comes first, so this mode wins over the plain assessment
                    // mode.
                    if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISPERFORMANCERESULT).Equals("Y") && DependencyService.Get<IUserPreferences>().GetString(Constants.ISEVALUATION).Equals("N"))
                    {
                        this.ShowProgressDialog(true);
                        // Pauses for 40 ms after showing the indicator and before loading starts.
                        // The same pause appears in the other branches and in the selection
                        // commands.
                        await Task.Delay(40);
                        this.IsResultsVisible = true;
                        // In performance mode the tab strip stays hidden and Tabs stays empty. The
                        // list is still filtered to status id 1 through GetAssessmentDetails.
                        this.IsTabVisible = false;
                        string title = globalAlert.GetLanguageText("MobileTag_PerformanceEnhancementResults", AppResources.PerformanceEnhancementResults);
                        this.PageTitle = title;
                        await this.GetAssessmentDetails(1);
                    }
                    else if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISEVALUATION).Equals("N"))
                    {
                        this.ShowProgressDialog(true);
                        await Task.Delay(40);
                        this.IsResultsVisible = true;
                        this.IsTabVisible = true;
                        string title = globalAlert.GetLanguageText("MobileTag_AssessmentResults", AppResources.MobileTag_ExamResults);
                        this.PageTitle = title;
                        // Loads and filters with status id 1 before the tab strip exists. The
                        // first tab created below is the one marked selected.
                        await this.GetAssessmentDetails(1);
                        // Three tabs in the order Open, In progress, Completed, using localized
                        // names. Only the first starts selected.
                        Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = Static_Open, TabSelected = true},
                            new AssesmentViewModel(){TabName = Static_Inprogress, TabSelected = false},
                            new AssesmentViewModel(){TabName = Static_Completed, TabSelected = false }
                        };
                    }
                    else
                    {
                        // In evaluation mode the tabs must exist before GetEvaluationsDetails
                        // runs. That method marks the selected tab by matching names inside Tabs;
                        // with an empty Tabs nothing would be marked.
                        Tabs = new ObservableCollection<AssesmentViewModel>()
                        {
                            new AssesmentViewModel(){TabName = Static_Completed, TabSelected = true},
                            new AssesmentViewModel(){TabName = NotAttended, TabSelected = false }
                        };
                        this.ShowProgressDialog(true);
                        await Task.Delay(40);
                        // Only the evaluations list is made visible here. IsResultsVisible stays
                        // false in this mode.
                        this.IsEvaluationsVisible = true;
                        this.IsTabVisible = true;
                        await this.GetEvaluationsDetails();
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the indicator before the alert so the page is not left dimmed and
                // disabled after a failure.
                this.ShowProgressDialog(false);
                // The alert is tagged with the page name plus the method name, the same pattern
                // every catch block in this class uses.
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        #endregion

        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Returning from a pushed page raises this event. This is where IsNavigated is
                // cleared after ItemSelectedCommand's successful push, which does not clear it
                // itself.
                this.IsNavigated = false;
                // Hides any indicator a selection command left showing when it pushed the summary
                // page.
                this.ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        protected async override void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                // Clearing both search texts runs their setters. Each list is rebuilt from its
                // unfiltered source, but only when the text was not already empty.
                this.SearchTextEval = string.Empty;
                this.SearchText = string.Empty;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisAppearing");
            }
        }

        #region  Static Variables

        /// <summary>
        /// Gets the tag back.
        /// </summary>
        /// <value>The tag back.</value>
        public string Tag_Back
        {
            get
            {
                // Returns the same localized lookup as Common_Back.
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }

        #endregion

        #region  Bind Variables

        /// <summary>
        /// Gets or sets the profile image source.
        /// </summary>
        /// <value>The profile image source.</value>
        public ImageSource ProfileImageSource
        {
            get
            {
                return this.profileImageSource;
            }

            set
            {
                // Uses static object.Equals, so two null values count as equal and no notification
                // is raised.
                if (Equals(this.profileImageSource, value))
                {
                    return;
                }

                this.profileImageSource = value;
                this.RaisePropertyChanged("ProfileImageSource");
            }
        }

        /// <summary>
        /// Gets or sets the image opacity.
        /// </summary>
        /// <value>The image opacity.</value>
        public double ImageOpacity
        {
            get
            {
                return this.imageOpacity;
            }

            set
            {
                // Compares doubles exactly. Setting the same opacity again raises nothing.
                if (imageOpacity != value)
                {
                    this.imageOpacity = value;
                    this.RaisePropertyChanged("ImageOpacity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the examination results list.
        /// </summary>
        /// <value>The examination results list.</value>
        public ObservableCollection<ReportAndResultListingModel> MyResultsBind
        {
            get
            {
                return this.myResultsBind;
            }

            set
            {
                // Reference comparison through object.Equals. Assigning a new collection always
                // notifies, even when it holds the same items.
                if (Equals(this.myResultsBind, value))
                {
                    return;
                }

                this.myResultsBind = value;
                this.RaisePropertyChanged("MyResultsBind");
            }
        }

        /// <summary>
        /// Gets or sets the examinations list bind.
        /// </summary>
        /// <value>The examinations list bind.</value>
        public ObservableCollection<ReportAndResultListingModel> ExaminationsListBind
        {
            get
            {
                return this.examinationsListBind;
            }

            set
            {
                // Reference comparison, so each new collection built in GetAssessmentDetails
                // raises a change notification.
                if (this.examinationsListBind != value)
                {
                    this.examinationsListBind = value;
                    this.RaisePropertyChanged("ExaminationsListBind");
                }
            }
        }

        /// <summary>
        /// Gets or sets the evaluations.
        /// </summary>
        /// <value>The evaluations.</value>
        public ObservableCollection<AssesmentViewModel> Evaluations
        {
            get
            {
                return this.evaluations;
            }

            set
            {
                if(evaluations != value)
                {
                    // IsRecordVisible is updated from the incoming count before the collection is
                    // stored. An empty collection hides the record view.
                    IsRecordVisible = value.Count != 0;
                    this.evaluations = value;
                    this.RaisePropertyChanged("Evaluations");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get
            {
                return this.userName;
            }

            set
            {
                if (userName != value)
                {
                    this.userName = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the user designation.
        /// </summary>
        /// <value>The user designation.</value>
        public string UserDesignation
        {
            get
            {
                return this.userDesignation;
            }

            set
            {
                if (userDesignation != value)
                {
                    this.userDesignation = value;
                    this.RaisePropertyChanged("UserDesignation");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> record is visible.
        /// </summary>
        /// <value><c>true</c> if record is visible; otherwise, <c>false</c>.</value>
        public bool IsRecordVisible
        {
            get
            {
                return this.isRecordVisible;
            }

            set
            {
                if (isRecordVisible != value)
                {
                    this.isRecordVisible = value;
                    this.RaisePropertyChanged("IsRecordVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> is navigated.
        /// </summary>
        /// <value><c>true</c> if is navigated; otherwise, <c>false</c>.</value>
        public bool IsNavigated
        {
            get
            {
                return this.isNavigated;
            }
            set
            {
                if (isNavigated != value)
                {
                    this.isNavigated = value;
                    this.RaisePropertyChanged("IsNavigated");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> is results visible.
        /// </summary>
        /// <value><c>true</c> if is results visible; otherwise, <c>false</c>.</value>
        public bool IsResultsVisible
        {
            get
            {
                return this.isResultsVisible;
            }
            set
            {
                if (isResultsVisible != value)
                {
                    this.isResultsVisible = value;
                    this.RaisePropertyChanged("IsResultsVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> is evaluations visible.
        /// </summary>
        /// <value><c>true</c> if is evaluations visible; otherwise, <c>false</c>.</value>
        public bool IsEvaluationsVisible
        {
            get
            {
                return this.isEvaluationsVisible;
            }
            set
            {
                if (isEvaluationsVisible != value)
                {
                    this.isEvaluationsVisible = value;
                    this.RaisePropertyChanged("IsEvaluationsVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> is tab visible.
        /// </summary>
        /// <value><c>true</c> if is tab visible; otherwise, <c>false</c>.</value>
        public bool IsTabVisible
        {
            get
            {
                return this.isTabVisible;
            }
            set
            {
                if (isTabVisible != value)
                {
                    this.isTabVisible = value;
                    this.RaisePropertyChanged("IsTabVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> custom control visible.
        /// </summary>
        /// <value><c>true</c> if custom control visible; otherwise, <c>false</c>.</value>
        public bool CustomControlVisible
        {
            get
            {
                return this._CustomControlVisible;
            }

            set
            {
                if (this._CustomControlVisible != value)
                {
                    this._CustomControlVisible = value;
                    this.RaisePropertyChanged("CustomControlVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        /// <value>The page title.</value>
        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }

            set
            {
                // Ordinal comparison: titles that differ only in case still count as a change and
                // are re-raised.
                if (string.Equals(this.pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.pageTitle = value;
                this.RaisePropertyChanged("PageTitle");
            }
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        public string SearchText
        {
            get
            {
                return this.searchText;
            }

            set
            {
                // Runs only on a real change. Setting an empty text while it is already empty does
                // not refilter.
                if (searchText != value)
                {
                    this.searchText = value;
                    // Case-insensitive substring match against the current tab's examResults, not
                    // the full ExaminationsListBind. An empty search text matches every item; for
                    // example "qu" matches "Quiz 1" and "Final Quiz".
                    var results = examResults.Where(k => k.AssessmentTitle.ToLower().Contains(this.SearchText.ToLower())).ToList();
                    this.MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(results);
                    // The record view follows the filtered count, so a search with no matches
                    // shows the empty state.
                    this.IsRecordVisible = this.MyResultsBind.Count != 0;
                    // Raised after MyResultsBind and IsRecordVisible are updated, so the list is
                    // already filtered when the text change is observed.
                    this.RaisePropertyChanged("SearchText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the search text eval.
        /// </summary>
        /// <value>The search text eval.</value>
        public string SearchTextEval
        {
            get
            {
                return this.searchTextEval;
            }

            set
            {
                if (searchTextEval != value)
                {
                    this.searchTextEval = value;
                    // Filters evalResults, the list already narrowed to completed or not-attended
                    // items, with the same lower-cased substring match as SearchText.
                    var results = evalResults.Where(k => k.AssessmentTitle.ToLower().Contains(searchTextEval.ToLower())).ToList();
                    this.Evaluations = new ObservableCollection<AssesmentViewModel>(results);
                    // The Evaluations setter has already set IsRecordVisible from this count. This
                    // line sets the same value again.
                    this.IsRecordVisible = this.Evaluations.Count != 0;
                    this.RaisePropertyChanged("SearchTextEval");
                }
            }
        }

        /// <summary>
        /// Gets or sets the tabs.
        /// </summary>
        /// <value>The tabs.</value>
        public ObservableCollection<AssesmentViewModel> Tabs
        {
            get
            {
                return _tabs;
            }
            set
            {
                // Reference comparison. The new collections built in Init always notify.
                if (_tabs != value)
                {
                    _tabs = value;
                    RaisePropertyChanged("Tabs");
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>The back command.</value>
        public Command BackCommand
        {
            get
            {
                // Each read of this property builds a new Command. The double-tap guard is kept in
                // IsNavigated rather than in the command.
                return new Command(async () =>
                {
                    try
                    {
                        // Ignores the tap while another navigation or tab change has IsNavigated
                        // set.
                        if (!this.IsNavigated)
                        {
                        this.IsNavigated = true;
                        // Pops the current page model: not modal, animated.
                        await this.CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        // Runs after the pop and after the catch block, so the flag ends up false
                        // whether the pop succeeded or failed.
                        this.IsNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// Gets the item selected command.
        /// </summary>
        /// <value>The item selected command.</value>
        public Command ItemSelectedCommand
        {
            get
            {
                // Called with the tapped ReportAndResultListingModel as its parameter. The flow
                // decides between showing the summary, reloading first, or showing an alert.
                return new Command(async (data) =>
                {
                    try
                    {
                        if (!this.IsNavigated)
                        {
                            this.IsNavigated = true;
                            this.ShowProgressDialog(true);
                            await Task.Delay(40);
                            // The as-cast gives null for any other parameter type. The property
                            // read on the next line then throws and is handled in the catch.
                            ReportAndResultListingModel selectedAssessment = data as ReportAndResultListingModel;

                            // Status id 4 items whose scheduler status is not 2 need a fresh
                            // check. Only status 2 lets such an item through; the other outcomes
                            // show the calculation-in-progress message.
                            if (!selectedAssessment.SchedullerStatus.Equals(2) && selectedAssessment.StatusId == 4)
                            {
                                List<AssessmentResult> schedullerStatusList = new List<AssessmentResult>();
                                // Online, the scheduler status comes from the service. Offline, it
                                // comes from the local database, filtered by the stored offline
                                // assessment type.
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    schedullerStatusList = await App.ServiceManager.GetAssessmentresults(selectedAssessment.AssessmentScheduleId, selectedTeamMember.UserId);
                                }
                                else
                                {
                                    schedullerStatusList = App.LocalDBManager.GetAssesmentSchedulerStatus(selectedAssessment.AssessmentScheduleId, selectedTeamMember.UserId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                }
                                // A null or empty status list is treated the same as "not yet 2":
                                // the calculation message is shown.
                                if (schedullerStatusList?.Count > 0)
                                {
                                    // Only the first returned entry is checked.
                                    if (schedullerStatusList[0].SchedullerStatus.Equals(2))
                                    {
                                        // IsNavigated must be false before reloading.
                                        // GetAssessmentDetails filters through TabSelectedCommand,
                                        // which skips all work while the flag is set and would
                                        // leave MyResultsBind unchanged.
                                        this.IsNavigated = false;
                                        // Reloads and filters to status id 4, so MyResultsBind
                                        // holds freshly fetched completed items. The same schedule
                                        // id is then looked up there.
                                        await this.GetAssessmentDetails(4);
                                        // If the reload produced no items, nothing is pushed.
                                        // GetAssessmentDetails has already hidden the indicator.
                                        if (this.MyResultsBind?.Count > 0)
                                        {
                                            selectedAssessment = this.MyResultsBind.Where(x => x.AssessmentScheduleId == selectedAssessment.AssessmentScheduleId).FirstOrDefault();
                                            // Records "Reports" under FROMPAGE before pushing. The
                                            // evaluation command writes "Evaluation" instead.
                                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Reports");
                                            await this.CoreMethods.PushPageModel<ResultSummaryPageModel>(selectedAssessment, false, false);
                                        }
                                    }
                                    else
                                    {
                                        this.IsNavigated = false;
                                        this.ShowProgressDialog(false);
                                        // The message replaces "[AssessmentId]" with
                                        // "[T_ASSESSMENTID]" and then that with the title, so
                                        // either placeholder works. For example, "Result for
                                        // [AssessmentId] pending" becomes "Result for Quiz 1
                                        // pending".
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedAssessment.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                    }
                                }
                                else
                                {
                                    this.IsNavigated = false;
                                    this.ShowProgressDialog(false);
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedAssessment.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                }
                            }
                            else
                            {
                                // The start-date check applies only to items not in status 4.
                                // Completed items go straight to the summary.
                                if (selectedAssessment.StatusId != 4)
                                {
                                    // Blocks items scheduled in the future relative to
                                    // timezoneTime. For example, a start of 16:00 against a
                                    // timezoneTime of 15:30 shows the date-not-reached alert.
                                    if (selectedAssessment.ScheduleStartDate.Value > this.timezoneTime)
                                    {
                                        this.IsNavigated = false;
                                        this.ShowProgressDialog(false);
                                        await this.CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, AppResources.AssessmentDateNotReached, StaticLanguageTags.Ok);
                                        // Returns after clearing the flag and indicator, so the
                                        // user can tap again.
                                        return;
                                    }
                                }
                                DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Reports");
                                // Pushes the original tapped item, not a reloaded copy.
                                // IsNavigated stays true until ViewIsAppearing runs on return.
                                await this.CoreMethods.PushPageModel<ResultSummaryPageModel>(data, false, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.IsNavigated = false;
                        this.ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ItemSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Gets the evaluation item selected command.
        /// </summary>
        /// <value>The evaluation item selected command.</value>
        public Command EvaluationItemSelectedCommand
        {
            get
            {
                // Called with an AssesmentViewModel. It converts the evaluation into a
                // ReportAndResultListingModel so ResultSummaryPageModel receives the same type as
                // from the results list.
                return new Command(async (data) =>
                {
                    try
                    {
                        if (!this.IsNavigated)
                        {
                            this.IsNavigated = true;
                            this.ShowProgressDialog(true);
                            await Task.Delay(40);
                            AssesmentViewModel selectedEvaluation = data as AssesmentViewModel;
                            // Same readiness rule as ItemSelectedCommand: only status 4 items
                            // whose scheduler status is not 2 are checked again.
                            if (!selectedEvaluation.SchedullerStatus.Equals(2) && selectedEvaluation.StatusId == 4)
                            {
                                List<AssessmentResult> schedullerStatusList = new List<AssessmentResult>();
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    // Looks up the status for the team member passed to Init, even
                                    // though GetEvaluationsDetails loads its list by the
                                    // TEAMUSERID preference.
                                    schedullerStatusList = await App.ServiceManager.GetAssessmentresults(selectedEvaluation.AssessmentScheduleId, selectedTeamMember.UserId);
                                }
                                else
                                {
                                    schedullerStatusList = App.LocalDBManager.GetAssesmentSchedulerStatus(selectedEvaluation.AssessmentScheduleId, selectedTeamMember.UserId, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                                }
                                
                                if(schedullerStatusList?.Count > 0)
                                {
                                    if (schedullerStatusList[0].SchedullerStatus.Equals(2))
                                    {
                                        // Clears the flag, reloads the evaluation list, then finds
                                        // the same schedule id in the rebuilt Evaluations before
                                        // building the summary item.
                                        this.IsNavigated = false;
                                        // The reload also clears SearchTextEval and resets tab
                                        // selection, so a search the user typed is lost at this
                                        // point.
                                        await GetEvaluationsDetails();
                                        selectedEvaluation = Evaluations.Where(x => x.AssessmentScheduleId == selectedEvaluation.AssessmentScheduleId).FirstOrDefault();
                                    }
                                    else
                                    {
                                        // On "not ready" the indicator is hidden and the message
                                        // shown. Then the method returns without navigating.
                                        this.ShowProgressDialog(false);
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedEvaluation.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                        this.IsNavigated = false;
                                        this.ShowProgressDialog(false);
                                        return;
                                    }
                                }
                                else
                                {
                                    this.ShowProgressDialog(false);
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Common_CalculationInprogress.Replace("[AssessmentId]", "[T_ASSESSMENTID]").Replace("[T_ASSESSMENTID]", selectedEvaluation.AssessmentTitle), StaticLanguageTags.Ok, this, false, "");
                                    this.IsNavigated = false;
                                    this.ShowProgressDialog(false);
                                    return;
                                }
                                
                            }
                            
                            // The summary model is assembled by hand. StatusId is forced to 4, so
                            // the summary treats every evaluation as completed.
                            ReportAndResultListingModel item = new ReportAndResultListingModel();
                            item.AssessmentScheduleId = selectedEvaluation.AssessmentScheduleId;
                            item.AssessmentTitle = selectedEvaluation.AssessmentTitle;
                            item.StatusId = 4;
                            if (selectedEvaluation.TotalQuestions != null)
                            {
                                // TotalQuestions is nullable. When it is null,
                                // TotalNumberOfQuestions keeps its default.
                                item.TotalNumberOfQuestions = (int)selectedEvaluation.TotalQuestions;
                            }

                            item.AttendQuestionCount = selectedEvaluation.Attendedquestions;
                            if (!string.IsNullOrEmpty(selectedEvaluation.Duration))
                            {
                                // The duration text must be in a format TimeSpan.Parse accepts,
                                // such as "00:30:00". Other text throws FormatException, which the
                                // catch below handles.
                                item.Duration = TimeSpan.Parse(selectedEvaluation.Duration);
                            }

                            if (!string.IsNullOrEmpty(selectedEvaluation.TimeTaken))
                            {
                                item.DurationTaken = TimeSpan.Parse(selectedEvaluation.TimeTaken);
                            }

                            item.TotalMark = selectedEvaluation.TotalMarks;
                            item.UserScore = selectedEvaluation.Score;
                            item.CompletedDate = selectedEvaluation.ScheduleEndDate;
                            // StatusDescription is set to the fixed code "RR" for every
                            // evaluation.
                            item.StatusDescription = "RR";
                            item.DisplayFormat = selectedEvaluation.DisplayFormat;
                            // Stays empty unless the remaining time below comes out positive.
                            item.RemainingTime = string.Empty;
                            item.IsScoreCalculationRequired = selectedEvaluation.IsScoreCalculationRequired;
                            item.IsShowResultToAttendees = selectedEvaluation.IsShowResultToAttendees;
                            // Remaining time is Duration minus TimeTaken. For example, 00:30:00
                            // minus 00:18:20 gives "00:11:40".
                            if (!string.IsNullOrEmpty(selectedEvaluation.Duration))
                            {
                                TimeSpan totalTime = TimeSpan.Parse(selectedEvaluation.Duration);
                                TimeSpan timeTaken = new TimeSpan();
                                // A missing TimeTaken counts as zero, so the remaining time equals
                                // the full duration.
                                if (!string.IsNullOrEmpty(selectedEvaluation.TimeTaken))
                                {
                                    timeTaken = TimeSpan.Parse(selectedEvaluation.TimeTaken);
                                }

                                // When the time taken equals or exceeds the duration,
                                // RemainingTime stays empty instead of going negative.
                                if (totalTime > timeTaken)
                                {
                                    item.RemainingTime = (totalTime - timeTaken).ToString();
                                }
                            }

                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Evaluation");
                            await this.CoreMethods.PushPageModel<ResultSummaryPageModel>(item, false, false);
                            // Unlike ItemSelectedCommand, the flag is cleared here once the push
                            // returns.
                            this.IsNavigated = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.ShowProgressDialog(false);
                        this.IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "EvaluationItemSelectedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Gets the tab command.
        /// </summary>
        /// <value>The tab command.</value>
        public Command TabSelectedCommand
        {
            get
            {
                // Filters the loaded examinations by status id. It is bound to the tab strip and
                // also run directly by GetAssessmentDetails.
                return new Command(async (data) =>
                {
                    try
                    {
                        if (!this.IsNavigated)
                        {
                            // Cleared first, while examResults still holds the previous tab. The
                            // setter refilters that old list, and the result is replaced below.
                            this.SearchText = string.Empty;
                            this.IsNavigated = true;
                            var count = 0;
                            this.examResults = new List<ReportAndResultListingModel>();
                            this.MyResultsBind = new ObservableCollection<ReportAndResultListingModel>();
                            var statusExamList = new List<ReportAndResultListingModel>();
                            // The parameter must be a boxed int. A string or any other type throws
                            // InvalidCastException, which the catch reports.
                            int tabIndex = (int)data;
                            // The tab index is matched directly against each item's StatusId. For
                            // example, passing 4 keeps only items whose StatusId is 4.
                            foreach (var z in this.ExaminationsListBind)
                            {
                                if(z.StatusId == tabIndex)
                                {
                                    count++;
                                    // Serial numbers restart at 1 for each filter. Statuses [1, 4,
                                    // 1] with tab 1 give the first and third items SerialNo 1 and
                                    // 2. The items are shared with ExaminationsListBind, so those
                                    // objects change too.
                                    z.SerialNo = count;
                                    statusExamList.Add(z);
                                }
                            }

                            // examResults keeps the unfiltered tab list that SearchText searches.
                            // MyResultsBind gets its own collection, so searching never alters
                            // examResults.
                            this.examResults = statusExamList;
                            this.MyResultsBind = new ObservableCollection<ReportAndResultListingModel>(statusExamList);
                            this.IsRecordVisible = this.MyResultsBind.Count != 0;
                            // The results list is shown only when the chosen status has items. An
                            // empty tab hides it in addition to showing the empty state.
                            this.IsResultsVisible = this.IsRecordVisible;
                            // Cleared at the end of the normal path. The lambda has no await on
                            // this path, so it runs to completion inside Execute.
                            this.IsNavigated = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "TabSelectedCommand");
                    }
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the assessmentdetails.
        /// </summary>
        /// <returns>The assessmentdetails.</returns>
        /// <param name="tab">Tab.</param>
        public async Task GetAssessmentDetails(int tab = 1)
        {
            // Loads all assessments for the team member, then filters them to one status id by
            // running TabSelectedCommand with tab.
            try
            {
                this.ShowProgressDialog(true);
                // Pauses 100 ms after showing the indicator, before the data request.
                await Task.Delay(100);
                List<ReportAndResultListingModel> assessmentResult = new List<ReportAndResultListingModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Online, assessments are requested for the passed team member with the stored
                    // market id and the fixed value "E".
                    assessmentResult = await App.ServiceManager.AssesmentListGet(new object[] { selectedTeamMember.UserId, DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "E" });
                }
                else
                {
                    // Offline, the same list is read from the local database for the team member
                    // and the offline assessment type.
                    assessmentResult = App.LocalDBManager.GetAssesmentDetailsViewModel(selectedTeamMember.UserId, 0, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                }

                // Reset first, then replaced only when data arrived. A null or empty result from
                // either source leaves an empty list.
                this.ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>();
                if (assessmentResult?.Count > 0)
                {
                    this.ExaminationsListBind = new ObservableCollection<ReportAndResultListingModel>(assessmentResult);
                }
                
                // Execute finishes the filtering before returning. It is skipped if IsNavigated is
                // set at this moment, which is why ItemSelectedCommand clears the flag before
                // reloading.
                this.TabSelectedCommand.Execute(tab);
                // Hides the indicator after filtering, whether or not any item matched.
                this.ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                this.ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetAssessmentdetails");
            }
        }

        /// <summary>
        /// Gets the evaluation details.
        /// </summary>
        /// <returns>The evaluation details.</returns>
        public async Task GetEvaluationsDetails()
        {
            // Loads evaluations for the team, splits them into completed and not-attended, and
            // marks the matching tab as selected.
            try
            {
                // Cleared before the lists are reset. The setter refilters the old evalResults,
                // and the result is replaced just after.
                this.SearchTextEval = string.Empty;

                this.ShowProgressDialog(true);
                await Task.Delay(100);
                this.evalResults = new List<AssesmentViewModel>();
                // Assigning an empty collection sets IsRecordVisible to false until the new data
                // arrives.
                this.Evaluations = new ObservableCollection<AssesmentViewModel>();
                List<AssesmentViewModel> evaluationResult = new List<AssesmentViewModel>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Online, the request uses the TEAMUSERID, USERID and MARKETID preferences
                    // plus the fixed values "TEAM" and "TEAMEVAL", not the team member passed to
                    // Init.
                    evaluationResult = await App.ServiceManager.AssesmentResultGridData(new object[] { DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "TEAM", "TEAMEVAL" });
                }
                else
                {
                    // Offline, coaching details are read by the TEAMUSERID preference and the
                    // offline assessment type.
                    evaluationResult = App.LocalDBManager.GetCoachingDetailsViewModel(DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID), DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                }

                // On a null or empty result, tab selection is left as it was and the list stays
                // empty.
                if (evaluationResult?.Count > 0)
                {
                    // Deselects every tab so that exactly the tab matched by name below ends up
                    // selected.
                    this.Tabs.ToList().ForEach(x => x.TabSelected = false);

                    List<AssesmentViewModel> resultItems = new List<AssesmentViewModel>();
                    // While StatusType keeps its initial 3, the Completed branch is taken: items
                    // with a nonzero attended count. With 4, the Not attended branch keeps items
                    // with zero.
                    if (StatusType.Equals(4))
                    {
                        this.Tabs.Where(x => x.TabName == NotAttended).ToList().ForEach(x => x.TabSelected = true);
                        // For example, attended counts [0, 5, 3] leave one not-attended item; the
                        // Completed branch would keep the other two.
                        resultItems = evaluationResult.Where(asst => asst.Attendedquestions.Equals(0)).ToList();
                    }
                    else
                    {
                        // Selection is found by comparing localized names, which both come from
                        // the Static_Completed getter.
                        this.Tabs.Where(x => x.TabName == Static_Completed).ToList().ForEach(x => x.TabSelected = true);
                        resultItems = evaluationResult.Where(asst => !asst.Attendedquestions.Equals(0)).ToList();
                    }

                    // evalResults holds the split list so that SearchTextEval searches within it.
                    this.evalResults = resultItems;
                    this.Evaluations = new ObservableCollection<AssesmentViewModel>(resultItems);
                }

                // Recomputed here because the Evaluations setter only ran when the collection
                // changed.
                this.IsRecordVisible = this.Evaluations?.Count == 0 ? false : true;
                this.ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                this.ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetEvaluationDetails");
            }
        }

        #endregion

        #region Progress Bar

        /// <summary>
        /// Backing field for the activity indicator state.
        /// </summary>
        private bool actIndRunningValue;

        /// <summary>
        /// Gets or sets the underlying activity indicator state.
        /// </summary>
        public bool actIndRunning
        {
            get
            {
                return this.actIndRunningValue;
            }

            // Raises notifications under both spellings, so bindings to either ActIndRunning or
            // actIndRunning update.
            set
            {
                if (this.actIndRunningValue == value)
                {
                    return;
                }

                this.actIndRunningValue = value;
                this.RaisePropertyChanged("ActIndRunning");
                this.RaisePropertyChanged("actIndRunning");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> act ind running.
        /// </summary>
        /// <value><c>true</c> if act ind running; otherwise, <c>false</c>.</value>
        public bool ActIndRunning
        {
            get
            {
                return this.actIndRunning;
            }

            // Forwards to actIndRunning only on a change. That setter already raises both names.
            set
            {
                if (this.actIndRunning != value)
                {
                    this.actIndRunning = value;
                    this.RaisePropertyChanged("ActIndRunning");
                }
            }
        }

        /// <summary>
        /// Backing field for the page opacity while loading, held as a decimal.
        /// </summary>
        private decimal layoutRootOpacityValue;

        /// <summary>
        /// Gets or sets the underlying layout root opacity.
        /// </summary>
        public decimal layoutRootOpacity
        {
            get
            {
                return this.layoutRootOpacityValue;
            }

            // Like actIndRunning, raises notifications for both capitalizations of the property
            // name.
            set
            {
                if (decimal.Equals(this.layoutRootOpacityValue, value))
                {
                    return;
                }

                this.layoutRootOpacityValue = value;
                this.RaisePropertyChanged("LayoutRootOpacity");
                this.RaisePropertyChanged("layoutRootOpacity");
            }
        }

        /// <summary>
        /// Gets or sets the layout root opacity.
        /// </summary>
        /// <value>The layout root opacity.</value>
        public decimal LayoutRootOpacity
        {
            get
            {
                return this.layoutRootOpacity;
            }

            // Forwards to layoutRootOpacity when the value changes.
            set
            {
                if (this.layoutRootOpacity != value)
                {
                    this.layoutRootOpacity = value;
                    this.RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GALTETRO.ReportsPageModel"/> layout is enabled.
        /// </summary>
        /// <value><c>true</c> if layout is enabled; otherwise, <c>false</c>.</value>
        public bool LayoutIsEnabled
        {
            get
            {
                return this.layoutIsEnabled;
            }

            // Disabled while the indicator shows, so taps on the page are blocked during loading.
            set
            {
                if (this.layoutIsEnabled == value)
                {
                    return;
                }

                this.layoutIsEnabled = value;
                this.RaisePropertyChanged("LayoutIsEnabled");
            }
        }

        /// <summary>
        /// Shows the progress dialog.
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        private void ShowProgressDialog(bool show)
        {
            // Sets the three loading properties together. true gives the indicator on, opacity
            // 0.20 and the layout disabled; false gives the indicator off, opacity 1 and the
            // layout enabled.
            try
            {
                this.ActIndRunning = show;
                this.LayoutRootOpacity = show ? (decimal)0.20 : (decimal)1;
                // Any exception from the property notifications is discarded, so it never reaches
                // callers, including those in catch blocks.
                this.LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Static Variables

        /// <summary>
        /// Gets the static completed.
        /// </summary>
        /// <value>The static completed.</value>
        public string Static_Completed
        {
            get
            {
                // Looked up on every read. It is used both to name the Completed tab and to find
                // that tab again in GetEvaluationsDetails.
                return globalAlert.GetLanguageText("Common_Completed", AppResources.Completed);
            }
        }

        /// <summary>
        /// Gets the assessment_ time taken.
        /// </summary>
        /// <value>The assessment_ time taken.</value>
        public string Assessment_TimeTaken
        {
            get
            {
                return globalAlert.GetLanguageText("Common_TimeTaken", AppResources.Common_TimeTaken);
            }
        }

        /// <summary>
        /// Gets the common_ back.
        /// </summary>
        /// <value>The common_ back.</value>
        public string Common_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back);
            }
        }

        /// <summary>
        /// Gets the static open.
        /// </summary>
        /// <value>The static open.</value>
        public string Static_Open
        {
            get
            {
                // Name of the first tab in assessment mode, the one marked selected at creation.
                return globalAlert.GetLanguageText("Common_Open", AppResources.Common_Open);
            }
        }

        /// <summary>
        /// Gets the static in progress.
        /// </summary>
        /// <value>The static in progress.</value>
        public string Static_Inprogress
        {
            get
            {
                // Name of the second tab in assessment mode.
                return globalAlert.GetLanguageText("Common_Inprogress", AppResources.Common_Inprogress);
            }
        }

        /// <summary>
        /// Gets the no records found.
        /// </summary>
        /// <value>The no records found.</value>
        public string NoRecordsFound
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
            }
        }

        /// <summary>
        /// Gets the common_ search_ assessment.
        /// </summary>
        /// <value>The common_ search_ assessment.</value>
        public string Common_Search_Assessment
        {
            get
            {
                return globalAlert.GetLanguageText("Mobile_SearchAssessment", AppResources.Common_Search_Assessment);
            }
        }

        /// <summary>
        /// Gets the common_ calculation in progress.
        /// </summary>
        /// <value>The common_ calculation in progress.</value>
        public string Common_CalculationInprogress
        {
            get
            {
                // The localized text may contain "[AssessmentId]" or "[T_ASSESSMENTID]". The
                // selection commands replace either one with the assessment title.
                return globalAlert.GetLanguageText("Common_CalculationInprogress", AppResources.Common_CalculationInprogress); 
            }
        }

        /// <summary>
        /// Gets the not attended.
        /// </summary>
        /// <value>The not attended.</value>
        public string NotAttended
        {
            get
            {
                // Name of the second evaluation tab. GetEvaluationsDetails matches it by this
                // string when the not-attended branch is chosen.
                return globalAlert.GetLanguageText("Common_NotAttended", AppResources.Common_NotAttended);
            }
        }

        #endregion
    }
}
