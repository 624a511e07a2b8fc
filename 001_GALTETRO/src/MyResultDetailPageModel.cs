/*
 * Shows the detailed result of one assessment. Init reads the navigation origin and a
 * performance-result flag from user preferences, copies header fields from the passed
 * ReportAndResultListingModel, picks the user id by origin, then loads section- and level-wise
 * marks from the web service when connected or from the local database otherwise.
 * GetSectionWiseMarks turns those marks into display strings, two-slice pie data per section,
 * qualification colours and feedback visibility, and then calls checkFeedbackAvail. That method
 * stores a Y/N feedback-available preference and switches the feedback label. ShowProgressDialog
 * ties the busy indicator, root opacity and enabled state together.
 */
namespace GALTETRO
{
    #region using

    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Essentials;

    using FreshMvvm;
    using GALTETRO.Global;
    using GALTETRO.Helpers;
    using Plugin.Connectivity;
    using Cross.Pie.Forms;
    using Global;
    using System.Runtime.CompilerServices;
    using System.Net.NetworkInformation;

    #endregion

    /// <summary>
    ///  MyResultDetail PageModel
    /// </summary>
    public class MyResultDetailPageModel : FreshBasePageModel
    {
		/// <summary>
		/// Chosen in Init from fromPage and the report status; it stays 0 when no branch matches,
		/// and that 0 is then passed to every marks and feedback query.
		/// </summary>
		public int userId;
        private int assessmentScheduleID;
        /// <summary>
        /// Sent to the online marks query only; the offline query uses a preference value in its
        /// place.
        /// </summary>
        private int AssessmentScheduleExamId;
        /// <summary>
        /// Set true for the Reports origin and for Evaluation results with status RR.
        /// </summary>
        public bool isSetFeedBack = false;
        /// <summary>
        /// False until the first ViewIsAppearing. That first appearance only sets it, and every
        /// later appearance, such as returning from a pushed page, re-runs checkFeedbackAvail.
        /// </summary>
        public bool isFeedBackCheked = false;
        private bool isSectionQualificationRequired = false;
        private bool isLevelQualificationRequired = false;
        private bool isShowMarks = false;

        #region Global Declaration
        /// <summary>
        /// Replaced in Init when initData is a ReportAndResultListingModel. Its LevelId is then
        /// overwritten from the loaded level marks before the feedback queries read it.
        /// </summary>
        public ReportAndResultListingModel reports = new ReportAndResultListingModel();

        public GlobalAlert globalAlert = new GlobalAlert();
        private string fromPage = string.Empty;
        /// <summary>
        /// Default before Init reads the ISPERFORMANCERESULT preference; checkFeedbackAvail
        /// compares it with "N" for the Results origin.
        /// </summary>
        private string fromPerformanceResult = "N";
        /// <summary>
        /// Prefix for the context string passed to DisplayAlert; each catch block appends its
        /// method name.
        /// </summary>
        public string pageName = GALTETRO.Resx.AppResources.MyResultsDetails + "- ";
        /// <summary>
        /// Starts as the generic Feedback text; checkFeedbackAvail swaps in the View Feedback text
        /// when feedback is available.
        /// </summary>
        private string feedbackLbl = App.GlobalAlertManager.GetLanguageText(StaticLanguageTags.Common_Feedback, GALTETRO.Resx.AppResources.MobileTag_Feedback);
        private ObservableCollection<Results> resultsData = new ObservableCollection<Results>();    
        private ResultDetailsViewModel assessmentDetails = new ResultDetailsViewModel();
        private ObservableCollection<GetSectionwiseMarks_Result> sectionWiseMark = new ObservableCollection<GetSectionwiseMarks_Result>();
        private string assessmentName = string.Empty;
        private string assessmentDate = string.Empty;
        private string scoredPercentage = string.Empty;
        private string scoredMarks = string.Empty;
        private string levelName = string.Empty;
        /// <summary>
        /// These four colours apply unless level qualification is required; GetSectionWiseMarks
        /// then replaces them with the disqualified or qualified set.
        /// </summary>
        private string levelBGColor = "#C1CD23";
        private string marksBGColor = "#00664E";
        private string marksTextColor = "#FFFFFF";
        private string percentageTextColor = "#00664E";
        public bool isFeedback = true;
        public bool isNavigated = false;
        private bool layoutIsEnabled = true;
        private bool actIndRunningValue = false;
        /// <summary>
        /// Starts at 0, so the root layout stays invisible until ShowProgressDialog sets the
        /// opacity to 1.
        /// </summary>
        private decimal layoutRootOpacityValue = 0;
        #endregion    
        public MyResultDetailPageModel()
        {
        }       

        #region PageModel Overrides
        /// <summary>
        /// Init data binding
        /// </summary>
        /// <param name="initData">Init data</param>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // Sets opacity 1 and enables the layout, making the page visible at the very start
                // of Init.
                ShowProgressDialog(false);
                fromPage = DependencyService.Get<IUserPreferences>().GetString(Constants.FROMPAGE);
                 fromPerformanceResult = DependencyService.Get<IUserPreferences>().GetString(Constants.ISPERFORMANCERESULT);
                if (initData is ReportAndResultListingModel)
                {
                    reports = initData as ReportAndResultListingModel;

                    // These origin checks ignore letter case, while checkFeedbackAvail compares
                    // the same origin names case-sensitively.
                    if (fromPage.Equals("Results", StringComparison.OrdinalIgnoreCase))
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                        userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    }
                    else if (fromPage.Equals("Reports", StringComparison.OrdinalIgnoreCase))
                    {
                        isSetFeedBack = true;
                        userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.TEAMUSERID);
                    }
                    else if (fromPage.Equals("Evaluation", StringComparison.OrdinalIgnoreCase))
                    {
                        // ER uses the default case-sensitive comparison and RR a case-insensitive
                        // one; any other status leaves userId at 0.
                        if (reports.StatusDescription.Equals(Constants.ER))
                        {
                            userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                        }
                        else if (reports.StatusDescription.Equals(Constants.RR, StringComparison.OrdinalIgnoreCase))
                        {
                            isSetFeedBack = true;
                            userId = DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.TEAMUSERID);
                        }
                    }
                    // Header values come straight from the list item. ScoredPercentage and
                    // ScoredMarks may be replaced below by level-wise values.
                    assessmentScheduleID = reports.AssessmentScheduleId;
                    AssessmentScheduleExamId = reports.AssessmentScheduleExamId;
                    AssessmentName = reports.AssessmentTitle;
                    AssessmentDate = reports.FinishedDate;
                    ScoredPercentage = reports.Percentage;
                    ScoredMarks = reports.TotalMarks;

                    // Awaited last, once userId and the schedule ids are set, because the query
                    // depends on them; its errors are caught inside that method.
                    await GetSectionWiseMarks();
                }
            }
            catch (Exception e)
            {
                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
				base.ViewIsAppearing(sender, e);
				// Clears the navigation guard so BackCommand works again after the page returns to
				// view.
				IsNavigated = false;
				if (isFeedBackCheked)
				{
					await checkFeedbackAvail();
				}
				else
				{
					isFeedBackCheked = true;
				}
			}
            catch (Exception g)
            {
                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, g.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsDisappearing(sender, e);
                // Leaves the page undimmed and enabled if it is left while a load is still showing
                // the indicator.
                ShowProgressDialog(false);
            }
            catch (Exception h)
            {
                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, h.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisappearing");
            }
        }

        #endregion
        public async Task GetSectionWiseMarks()
        {
            try
            {
                // Dims the layout to 0.2 opacity and disables it for the whole load; both exit
                // paths below undo this.
                ShowProgressDialog(true);
                // Waits 40 ms after the indicator properties change and before the data call
                // starts.
                await Task.Delay(40);
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Online the query is keyed by the schedule exam id; offline it is keyed by
                    // the stored offline assessment type.
                    this.AssessmentDetails = await App.ServiceManager.GetSectionWiseMarks(userId, assessmentScheduleID, AssessmentScheduleExamId);
                }
                else
                {
                    this.AssessmentDetails = App.LocalDBManager.GetSectionWiseMarks(userId, assessmentScheduleID, DependencyService.Get<IUserPreferences>().GetString(Constants.OFFLINEASSESSMENTTYPE));
                }
                // A null result skips all mapping and the feedback check; only the indicator is
                // hidden.
                if (this.AssessmentDetails != null)
                {
                    var getSectionWiseState = this.AssessmentDetails.SectionMarks;
                    // When the section list is null or empty, SectionWiseMark keeps its previous
                    // collection, which at first is empty.
                    if (getSectionWiseState?.Count > 0)
                    {
                        SectionWiseMark = new ObservableCollection<GetSectionwiseMarks_Result>(getSectionWiseState);
                    }

                    IsSectionQualificationRequired = this.AssessmentDetails.IsSectionEligibilityQualificationRequired;
                    if (this.AssessmentDetails.LevelWiseMarks?.Count > 0)
                    {
                        // Only the first level entry is used for the name, the id, the percentage
                        // and the marks.
                        LevelName = this.AssessmentDetails.LevelWiseMarks[0].LevelDescription;
                        if (this.AssessmentDetails.LevelWiseMarks[0].LevelId != null)
                        {
                            reports.LevelId = (int)this.AssessmentDetails.LevelWiseMarks[0].LevelId;
                        }
                        // The format string selects what is shown: "S" keeps the report percentage
                        // and shows marks, "P" shows only the percentage, and any other value does
                        // both.
                        if (!this.AssessmentDetails.LevelDisplayFormat.Equals("S", StringComparison.OrdinalIgnoreCase))
                        {
                            if (this.AssessmentDetails.LevelWiseMarks?.Count > 0)
                            {
                                if (this.AssessmentDetails.LevelWiseMarks[0].Percentage != null)
                                {
                                    // Convert.ToInt32 rounds the level percentage to a whole
                                    // number before "%" is appended.
                                    ScoredPercentage = Convert.ToInt32(this.AssessmentDetails.LevelWiseMarks[0].Percentage.Value) + "%";
                                }
                            }
                        }
                        if (!this.AssessmentDetails.LevelDisplayFormat.Equals("P", StringComparison.OrdinalIgnoreCase))
                        {
                            // Set true here and never set back to false anywhere in this class.
                            IsShowMarks = true;
                            if (this.AssessmentDetails.LevelWiseMarks?.Count > 0)
                            {
                                // Both values are needed; a mark of 17 with weightage 25 gives
                                // "17/25", and otherwise ScoredMarks keeps the value copied from
                                // the report.
                                if (this.AssessmentDetails.LevelWiseMarks[0].LevelWeightage != null && this.AssessmentDetails.LevelWiseMarks[0].Mark != null)
                                {
                                    ScoredMarks = Convert.ToInt32(this.AssessmentDetails.LevelWiseMarks[0].Mark.Value) + "/" + this.AssessmentDetails.LevelWiseMarks[0].LevelWeightage.Value;
                                }
                            }
                        }
                    }

                    if (SectionWiseMark?.Count > 0)
                    {
                        int itemsCount = SectionWiseMark.Count;
                        for (int itc = 0; itc < itemsCount; itc++)
                        {
                            // Each section item carries the section display format so its template
                            // can decide what to render.
                            SectionWiseMark[itc].DisplayFormat = this.AssessmentDetails.SectionDisplayFormat;
                            if (IsSectionQualificationRequired)
                            {
                                // Matches "disqualified" in any letter case, unlike the level
                                // check further down.
                                if (!string.IsNullOrEmpty(SectionWiseMark[itc].Qualification) && SectionWiseMark[itc].Qualification.ToLower().Equals("disqualified"))
                                {
                                    // Two slices, scored and remaining, each padded by 0.01, so
                                    // neither is zero even for a mark of 0 or full marks. Mark 6
                                    // of weightage 10 gives 6.01 and 4.01. Disqualified sections
                                    // get a white scored slice and a grey remainder.
                                    SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#FFFFFF") });
                                    SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].SectionWeightage.Value - SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#88898E") });
                                }
                                else
                                {
                                    // Qualified sections get a light grey scored slice and a dark
                                    // green remainder.
                                    SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#e2e0e0") });
                                    SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].SectionWeightage.Value - SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#00664e") });
                                }
                            }
                            else
                            {
                                // Without section qualification every section uses the same light
                                // grey and dark green colours.
                                SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#e2e0e0") });
                                SectionWiseMark[itc].PieChartCollection.Add(new PieItem { Value = SectionWiseMark[itc].SectionWeightage.Value - SectionWiseMark[itc].Mark.Value + 0.01, Color = Color.FromHex("#00664e") });
                            }
                        }
                    }

                    if(this.AssessmentDetails.LevelWiseMarks?.Count > 0)
                    {
                        // IsFeedback becomes true only when the first level's feedback equals 1;
                        // for the Results origin checkFeedbackAvail overwrites this value
                        // afterwards.
                        if(this.AssessmentDetails.LevelWiseMarks[0].feedback.Equals(1))
                        {
                            IsFeedback = true;
                        }
                        else
                        {
                            IsFeedback = false;
                        }
                    }

                    if (this.AssessmentDetails.IsLevelEligibilityQualificationRequired && this.AssessmentDetails.LevelWiseMarks?.Count > 0)
                    {
                        // Exact, case-sensitive match on "DisQualified"; any other value,
                        // including other casings, takes the qualified colours.
                        if (this.AssessmentDetails.LevelWiseMarks[0].Qualification.Equals("DisQualified"))
                        {
                            LevelBGColor = "#17262D";
                            MarksBGColor = "#FFFFFF";
                            MarksTextColor = "#17262D";
                            PercentageTextColor = "#17262D";
                        }
                        else
                        {
                            LevelBGColor = "#C1CD23";
                            MarksBGColor = "#00664E";
                            MarksTextColor = "#FFFFFF";
                            PercentageTextColor = "#C1CD23";
                        }
                    }
                    // Runs after reports.LevelId was updated from the level marks, because the
                    // feedback queries pass that id.
                    await checkFeedbackAvail();
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                // Restores the layout before showing the alert so the page is not left dimmed and
                // disabled.
                ShowProgressDialog(false);
                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "GetSectionWiseMarks");
            }
        }
        public async Task checkFeedbackAvail()
        {
            try
            {
                // Results origin: feedback is always marked available, and IsFeedback comes from
                // comparing fromPerformanceResult with "N".
                if (fromPage.Equals("Results"))
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                    FeedbackLbl = globalAlert.GetLanguageText(StaticLanguageTags.Common_ViewFeedBack, GALTETRO.Resx.AppResources.ViewFeedback);
                    IsFeedback = fromPerformanceResult.IsEquals("N");
                }
                else if (fromPage.Equals("Evaluation"))
                {
                    // ER status: feedback is marked available without any query, and IsFeedback is
                    // left as GetSectionWiseMarks set it.
                    if (reports.StatusDescription.Equals(Constants.ER))
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                        FeedbackLbl = globalAlert.GetLanguageText(StaticLanguageTags.Common_ViewFeedBack, GALTETRO.Resx.AppResources.ViewFeedback);
                    }
                    else if (reports.StatusDescription.Equals(Constants.RR))
                    {
                        // RR status: asks the service when connected, or the local database
                        // otherwise, whether level feedback exists for this user, schedule and
                        // level.
                        bool isAvailable = false;
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            isAvailable = await App.ServiceManager.IsFeedBackAvailable(userId, reports.AssessmentScheduleId, reports.LevelId, "Level");
                        }
                        else
                        {
                            isAvailable = App.LocalDBManager.GetIsFeedbackAvailable(userId, reports.AssessmentScheduleId, reports.LevelId);
                        }
                        if (isAvailable)
                        {
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                            FeedbackLbl = globalAlert.GetLanguageText(StaticLanguageTags.Common_ViewFeedBack, GALTETRO.Resx.AppResources.ViewFeedback);
                        }
                        else
                        {
                            // The label is left as it was; only the preference records "N".
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "N");
                        }
                    }
                }
                else if (fromPage.Equals("Reports"))
                {
                    // Reports origin runs the same availability query whatever the report status.
                    // Origins not matched above write nothing.
                    bool isAvailable = false;
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        isAvailable = await App.ServiceManager.IsFeedBackAvailable(userId, reports.AssessmentScheduleId, reports.LevelId, "Level");
                    }
                    else
                    {
                        isAvailable = App.LocalDBManager.GetIsFeedbackAvailable(userId, reports.AssessmentScheduleId, reports.LevelId);
                    }
                    if (isAvailable)
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
                        FeedbackLbl = globalAlert.GetLanguageText(StaticLanguageTags.Common_ViewFeedBack, GALTETRO.Resx.AppResources.ViewFeedback);
                    }
                    else
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "N");
                    }
                }
            }
            catch (Exception ee)
            {
                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ee.Message, StaticLanguageTags.Ok, this, true, pageName + "CheckFeedback");
            }

        }

        #region Tags
        public string Tag_Back
        {
            get
            {
                return globalAlert.GetLanguageText(StaticLanguageTags.Common_Back, GALTETRO.Resx.AppResources.Common_Back);
            }
        }

        public string FeedbackLbl
        {
            get
            {
                return this.feedbackLbl;
            }
            set
            {
                // The notification uses the name held in StaticLanguageTags.FeedbackLbl, which
                // must match the bound property name.
                if (!this.feedbackLbl.Equals(value))
                {
                    this.feedbackLbl = value;
                    this.RaisePropertyChanged(StaticLanguageTags.FeedbackLbl);
                }
            }
        }
        #endregion

        public ObservableCollection<Results> ResultsData
        {
            get
            {
                return this.resultsData;
            }

            set
            {
                if (!Equals(this.resultsData, value))
                {
                    this.resultsData = value;
                    this.RaisePropertyChanged("ResultsData");
                }
            }
        }

        public ResultDetailsViewModel AssessmentDetails
        {
            get
            {
                return this.assessmentDetails;
            }

            set
            {
                // Reference comparison; a new result object is always treated as a change.
                if (this.assessmentDetails != value)
                {
                    this.assessmentDetails = value;
                    this.RaisePropertyChanged(StaticLanguageTags.AssessmentDetails);
                }
            }
        }
        public ObservableCollection<GetSectionwiseMarks_Result> SectionWiseMark
        {
            get
            {
                return this.sectionWiseMark;
            }

            set
            {
                if (this.sectionWiseMark != value)
                {
                    this.sectionWiseMark = value;
                    this.RaisePropertyChanged(StaticLanguageTags.SectionWiseMark);
                }
            }
        }

        #region Properties
        /// <summary>
        /// TestName to display
        /// </summary>
        public string AssessmentName
        {
            get
            {
                return this.assessmentName;
            }

            set
            {
                if (this.assessmentName != value)
                {
                    this.assessmentName = value;
                    this.RaisePropertyChanged(StaticLanguageTags.AssessmentName);
                    // Both notification names are raised so views bound under either name refresh.
                    this.RaisePropertyChanged(StaticLanguageTags.TestName);
                }
            }
        }

        /// <summary>
        /// TestDate to display
        /// </summary>
        public string AssessmentDate
        {
            get
            {
                return this.assessmentDate;
            }

            set
            {
                if (this.assessmentDate != value)
                {
                    this.assessmentDate = value;
                    this.RaisePropertyChanged(StaticLanguageTags.AssessmentDate);
                    // Both notification names are raised so views bound under either name refresh.
                    this.RaisePropertyChanged(StaticLanguageTags.TestDate);
                }
            }
        }

        /// <summary>
        /// ScoredPercentage to display
        /// </summary>
        public string ScoredPercentage
        {
            get
            {
                return this.scoredPercentage;
            }

            set
            {
                if (this.scoredPercentage != value)
                {
                    this.scoredPercentage = value;
                    this.RaisePropertyChanged(StaticLanguageTags.ScoredPercentage);
                }
            }
        }

        /// <summary>
        /// ScoredMarks to display
        /// </summary>
        public string ScoredMarks
        {
            get
            {
                return this.scoredMarks;
            }

            set
            {
                if (this.scoredMarks != value)
                {
                    this.scoredMarks = value;
                    this.RaisePropertyChanged(StaticLanguageTags.ScoredMarks);
                }
            }
        }

        /// <summary>
        /// LevelName to display
        /// </summary>
        public string LevelName
        {
            get
            {
                return this.levelName;
            }

            set
            {
                if (this.levelName != value)
                {
                    this.levelName = value;
                    this.RaisePropertyChanged(StaticLanguageTags.LevelName);
                }
            }
        }

        public bool IsSectionQualificationRequired
        {
            get
            {
                return this.isSectionQualificationRequired;
            }

            set
            {
                if (this.isSectionQualificationRequired != value)
                {
                    this.isSectionQualificationRequired = value;
                    this.RaisePropertyChanged(StaticLanguageTags.IsSectionQualificationRequired);
                }
            }
        }

        public bool IsLevelQualificationRequired
        {
            get
            {
                return this.isLevelQualificationRequired;
            }

            set
            {
                if (this.isLevelQualificationRequired != value)
                {
                    this.isLevelQualificationRequired = value;
                    this.RaisePropertyChanged(StaticLanguageTags.IsLevelQualificationRequired);
                }
            }
        }

        public bool IsShowMarks
        {
            get
            {
                return this.isShowMarks;
            }

            set
            {
                if (this.isShowMarks != value)
                {
                    this.isShowMarks = value;
                    this.RaisePropertyChanged("IsShowMarks");
                }
            }
        }

        public string LevelBGColor
        {
            get
            {
                return this.levelBGColor;
            }

            set
            {
                if (this.levelBGColor != value)
                {
                    this.levelBGColor = value;
                    this.RaisePropertyChanged(StaticLanguageTags.LevelBGColor);
                }
            }
        }

        public string MarksBGColor
        {
            get
            {
                return this.marksBGColor;
            }

            set
            {
                if (this.marksBGColor != value)
                {
                    this.marksBGColor = value;
                    this.RaisePropertyChanged(StaticLanguageTags.MarksBGColor);
                }
            }
        }

        public string MarksTextColor
        {
            get
            {
                return this.marksTextColor;
            }

            set
            {
                if (this.marksTextColor != value)
                {
                    this.marksTextColor = value;
                    this.RaisePropertyChanged(StaticLanguageTags.MarksTextColor);
                }
            }
        }

        public string PercentageTextColor
        {
            get
            {
                return this.percentageTextColor;
            }

            set
            {
                if (this.percentageTextColor != value)
                {
                    this.percentageTextColor = value;
                    this.RaisePropertyChanged(StaticLanguageTags.PercentageTextColor);
                }
            }
        }

        #endregion

        #region BindingCommands
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Ignores further taps while a pop is in progress, so the page is popped
                        // at most once.
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        // Always clears the guard, whether the pop succeeded or failed.
                        IsNavigated = false;
                    }
                });
            }
        }
        public bool IsNavigated
        {
            get
            {
                return isNavigated;
            }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged("IsNavigated");
                }
            }
        }
        public bool IsFeedback
        {
            get
            {
                return isFeedback;
            }
            set
            {
                if (isFeedback != value)
                {
                    isFeedback = value;
                    RaisePropertyChanged(StaticLanguageTags.IsFeedback);
                }
            }
        }



		/// <summary>
		/// Private wrapper over the indicator flag that raises both the public and the lower-case
		/// names. Each change through ActIndRunning therefore raises the public name twice.
		/// </summary>
		private bool actIndRunning
        {
            get
            {
                return this.actIndRunningValue;
            }

            set
            {
                if (this.actIndRunningValue == value)
                {
                    return;
                }

                this.actIndRunningValue = value;
                this.RaisePropertyChanged(StaticLanguageTags.ActIndRunning);
                this.RaisePropertyChanged("actIndRunning");
            }
        }
        public bool ActIndRunning
        {
            get
            {
                return actIndRunning;
            }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(StaticLanguageTags.ActIndRunning);
                }
            }
        }
		/// <summary>
		/// Same pattern as actIndRunning, raising both opacity names on each change.
		/// </summary>
		private decimal layoutRootOpacity
		{
			get
			{
				return layoutRootOpacityValue;
			}

			set
			{
				if (Decimal.Equals(this.layoutRootOpacityValue, value))
				{
					return;
				}

				this.layoutRootOpacityValue = value;
				this.RaisePropertyChanged(StaticLanguageTags.LayoutRootOpacity);
				this.RaisePropertyChanged(StaticLanguageTags.layoutRootOpacity);
			}
		}
        public decimal LayoutRootOpacity
        {
            get
            {
                return layoutRootOpacity;
            }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged(StaticLanguageTags.LayoutRootOpacity);
                }
            }
        }
        public bool LayoutIsEnabled
        {
            get
            {
                return this.layoutIsEnabled;
            }

            set
            {
                if (this.layoutIsEnabled == value)
                {
                    return;
                }

                this.layoutIsEnabled = value;
                this.RaisePropertyChanged(StaticLanguageTags.LayoutIsEnabled);
            }
        }
        /// <summary>
        /// true shows the indicator, drops opacity to 0.2 and disables input; false restores
        /// opacity 1 and enables input. Any exception here is swallowed.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                // (decimal).2 is 0.2m, the dimmed opacity used while busy.
                LayoutRootOpacity = show ? (decimal).2 : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Tags

        public string Common_Back
        {
            get
            {
                return globalAlert.GetLanguageText(StaticLanguageTags.Common_Back, GALTETRO.Resx.AppResources.Common_Back);
            }
        }

        /// <summary>
        /// Always returns the generic Feedback text, unlike FeedbackLbl, which checkFeedbackAvail
        /// can change.
        /// </summary>
        public string Feedback
        {
            get
            {
                return globalAlert.GetLanguageText(StaticLanguageTags.Common_Feedback, GALTETRO.Resx.AppResources.MobileTag_Feedback);
            }
        }
		#endregion

	}
}
