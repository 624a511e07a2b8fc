/*
 * Drives the dashboard screen: it loads the signed-in user's profile picture, markets and
 * privilege flags, fills three training lists and a notification badge, and pushes other page
 * models when its commands run. Init either opens the examination listing for a market id handed
 * to it, or runs GetUserInformation (which ends in GetuserPrivilegeDetails) and a document sync;
 * both paths then start GetMarketDetails, which loads the training lists and has the DashboardPage
 * load its category items. The selected market and user ids live in IUserPreferences, and almost
 * every method reads them from there rather than from fields, so Constants.MARKETID must be
 * written before the dependent loads run. ShowProgressDialog dims and disables the layout while
 * work runs. IsNavigated blocks repeated pushes until ViewIsAppearing clears it when the dashboard
 * shows again.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using FreshMvvm;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Threading.Tasks;
using Plugin.Connectivity;
using GALTETRO.Global;
using GALTETRO.Resx;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;

namespace GALTETRO
{
    /// <summary>
    /// Builds on FreshBasePageModel, which supplies CoreMethods for navigation and alerts,
    /// CurrentPage (cast to DashboardPage below) and RaisePropertyChanged. Init and ViewIsAppearing
    /// override its lifecycle hooks.
    /// </summary>
    public class DashboardPageModel : FreshBasePageModel
    {
        /// <summary>
        /// One helper instance serves the whole page model: alert display, language-text lookup,
        /// profile-picture conversion, and refreshing user type details after the market changes.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        
        /// <summary>
        /// Prefix for the context string handed to every catch block's alert; each catch appends
        /// its own method name, so the Init catch passes the dashboard resource text followed by "-
        /// Init".
        /// </summary>
        public  string pageName = AppResources.DashBoard + "- ";

        #region variables
        /// <summary>
        /// Starts from an empty string through the implicit string-to-ImageSource conversion.
        /// GetUserInformation and the profile-picture message handlers replace it once a picture
        /// value is known.
        /// </summary>
        private Xamarin.Forms.ImageSource profileImageSource = "";
    
        /// <summary>
        /// The market the commands act on. Zero means no usable market, and most navigation
        /// commands then show the SelectMarket alert instead of pushing. It is set by the
        /// MarketSelectedIndex setter and by the display-name lookup in GetUserInformation.
        /// </summary>
        public int marketId;
        #endregion variables

        #region Properties
        /// <summary>
        /// Read once in the constructor. A later market change updates IsSupervisor and the page's
        /// UserTypeId but not this field.
        /// </summary>
        public int userTypeId;
        public bool ShowPerformanceEnhancement;       
        private string login = string.Empty;

        /// <summary>
        /// The following visibility flags are plain fields, so setting them raises no change
        /// notification. GetuserPrivilegeDetails sets them from the privilege codes, and code such
        /// as MyProfileCommand reads them directly.
        /// </summary>
        public bool DashboardVisible;
        public bool MyLearningVisible;
        public bool AssignAssessmentVisible;
        public bool MyAssessmentVisible;
        public bool AssessmentResultsVisible;
        public bool CoachingResultsVisible;
        public bool SkillSetViewVisible;
        public bool EnhancementVisible;
        public bool EnhancementResultsVisible;
        public bool MyProfileVisible;
        #endregion

        private ObservableCollection<UserProfileViewModel> lst_CategoryItems;
        public MarketSettingViewModel MarketSettingDetails;

        /// <summary>
        /// Private backing property. A real change raises notifications for both its own name and
        /// ParentPageOpacity, so a binding to either name refreshes.
        /// </summary>
        private decimal parentPageOpacityValue;
        private decimal parentPageOpacity
        {
            get { return parentPageOpacityValue; }
            set
            {
                if (decimal.Equals(parentPageOpacityValue, value)) return;
                parentPageOpacityValue = value;
                RaisePropertyChanged(nameof(ParentPageOpacity));
                RaisePropertyChanged(nameof(parentPageOpacity));
            }
        }

        /// <summary>
        /// Goes through the private property above, which already raises ParentPageOpacity on a
        /// change, and then raises it once more. The constructor sets it to one.
        /// </summary>
        public decimal ParentPageOpacity
        {
            get { return parentPageOpacity; }
            set
            {
                if (parentPageOpacity != value)
                {
                    parentPageOpacity = value;
                    RaisePropertyChanged(nameof(ParentPageOpacity));
                }
            }
        }

        private bool _NotificationVisible;
        /// <summary>
        /// Turned on together with IsBadgeTextVisible when the MOBNOTIFICATION privilege is
        /// present, and off when the user has none of the ten screen privileges.
        /// </summary>
        public bool NotificationVisible
        {
            get { return _NotificationVisible; }
            set
            {
                if (_NotificationVisible != value)
                {
                    _NotificationVisible = value;
                    RaisePropertyChanged(nameof(NotificationVisible));
                }
            }
        }

        /// <summary>
        /// object.Equals stops a re-raise when the same source instance is assigned again, which
        /// happens when the same picture value arrives through several messages.
        /// </summary>
        public Xamarin.Forms.ImageSource ProfileImageSource
        {
            get => this.profileImageSource;
            set
            {
                if (object.Equals((object)this.profileImageSource, (object)value))
                    return;
                this.profileImageSource = value;
                this.RaisePropertyChanged(nameof(ProfileImageSource));
            }
        }

        public string Login
        {
            get { return login; }
            set
            {
                if (login != value)
                {
                    login = value;
                    RaisePropertyChanged(nameof(Login));
                }
            }
        }
        public bool isSupervisor;
        /// <summary>
        /// True when the stored user type id is greater than one, so type 1 gives false and type 2
        /// gives true. It is set in the constructor and again after a market change that yields a
        /// non-zero type, and is then copied onto the DashboardPage.
        /// </summary>
        public bool IsSupervisor
        {
            get { return isSupervisor; }
            set
            {
                if (isSupervisor != value)
                {
                    isSupervisor = value;
                    RaisePropertyChanged(nameof(IsSupervisor));
                }
            }
        }
        public bool isNavigated;
        /// <summary>
        /// Navigation guard: each command sets it before pushing and skips its body while it is
        /// true. Catch blocks and the no-market branches reset it, and ViewIsAppearing clears it
        /// when the user comes back to this page.
        /// </summary>
        public bool IsNavigated
        {
            get { return isNavigated; }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged(nameof(IsNavigated));
                }
            }
        }

        public bool _IsMarketVisible;
        /// <summary>
        /// Controls the market picker. GetUserInformation shows it whenever the market count is
        /// anything but exactly one, including zero.
        /// </summary>
        public bool IsMarketVisible
        {
            get { return _IsMarketVisible; }
            set
            {
                if (_IsMarketVisible != value)
                {
                    _IsMarketVisible = value;
                    RaisePropertyChanged(nameof(IsMarketVisible));
                }
            }
        }

        private List<UserMarketDetails> marketsDetail = new List<UserMarketDetails>();
        /// <summary>
        /// Full market records, in server or offline-cache order. MarketSelectedIndex indexes this
        /// list, not Markets.
        /// </summary>
        public List<UserMarketDetails> MarketsDetail
        {
            get { return marketsDetail; }
            set
            {
                if (marketsDetail != value)
                {
                    marketsDetail = value;
                    RaisePropertyChanged(nameof(MarketsDetail));
                }
            }
        }

        private List<string> markets = new List<string>();
        /// <summary>
        /// Display names built from MarketsDetail. GetUserInformation may drop the first name or
        /// rename it to "--select--", so positions here can be shifted by one against
        /// MarketsDetail. The setter compares references, so in-place edits raise nothing; that is
        /// why a fresh copy is assigned after RemoveAt.
        /// </summary>
        public List<string> Markets
        {
            get { return markets; }
            set
            {
                if (markets != value)
                {
                    markets = value;
                    RaisePropertyChanged(nameof(Markets));
                }
            }
        }


        /// <summary>
        /// Minus one means nothing has been chosen yet, so the first assignment of 0 in
        /// GetUserInformation still passes the equality check and runs the setter's side effects.
        /// </summary>
        private int marketSelectedIndex = -1;
        public int MarketSelectedIndex
        {
            get { return marketSelectedIndex; }
            set
            {
                // Re-selecting the current index does nothing, not even a notification.
                if (marketSelectedIndex == value) return;
                try
                {
                    if (marketSelectedIndex != value)
                    {
                        marketSelectedIndex = value;

                        // Out-of-range indexes skip all the market work. With three markets, an
                        // index of 2 reads MarketsDetail[2], while 3 does nothing. A negative
                        // index passes this test, and the indexing that follows throws into the
                        // catch below.
                        if (this.MarketsDetail?.Count > value)
                        {
                            marketId = this.MarketsDetail[value].MarketId;

                            // Only a real change of stored market rewrites MARKETID and refreshes
                            // user type details. That call is not awaited, so the setter carries
                            // on before it finishes.
                            if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(marketId))
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, marketId);
                                this.globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), marketId);
                            }

                            // For a non-zero market, the offset is copied from the first
                            // UserMarketsDetail entry with the same MarketId. If none matches,
                            // indexing the empty list throws, the catch swallows it, and
                            // OFFSETTIME keeps its old value.
                            if (!this.MarketsDetail[value].MarketId.Equals(0))
                            {
                                var market = this.UserMarketsDetail?.Where(c => c.MarketId == this.MarketsDetail[value].MarketId).ToList();
                                DependencyService.Get<IUserPreferences>().SetString(Constants.OFFSETTIME, market[0].OffSet);
                            }
                        }
                    }
                }
                catch(Exception ex) { } 

                // Raised on every path past the early return, including after a swallowed
                // exception, so the picker always sees the new index.
                RaisePropertyChanged(nameof(MarketSelectedIndex));
            }
        }

        /// <summary>
        /// Per-market details carrying the OffSet used by MarketSelectedIndex. Only the online
        /// branch of GetUserInformation fills it, so offline it stays at its last value.
        /// </summary>
        private List<MarketDetailsModel> userMarketsDetail = new List<MarketDetailsModel>();
        public List<MarketDetailsModel> UserMarketsDetail
        {
            get { return userMarketsDetail; }
            set
            {
                if (userMarketsDetail != value)
                {
                    userMarketsDetail = value;
                    RaisePropertyChanged(nameof(UserMarketsDetail));
                }
            }
        }

        public double imageOpacity = 1;
        /// <summary>
        /// Kept at 1 when there is no profile picture and dropped to 0.01 when there is one. Every
        /// place that sets ProfileImageSource applies this same rule first.
        /// </summary>
        public double ImageOpacity
        {
            get => this.imageOpacity;
            set
            {
                if (this.imageOpacity == value)
                    return;
                this.imageOpacity = value;
                this.RaisePropertyChanged("ImageOpacity");
            }
        }

        private string market = string.Empty;
        public string Market
        {
            get { return this.market; }
            set
            {
                if (string.Equals(this.market, value, StringComparison.Ordinal)) return;
                this.market = value;
                this.RaisePropertyChanged(nameof(Market));
            }
        }

        private string badgeText = string.Empty;
        /// <summary>
        /// Holds the unread count as text when it is above zero and is empty otherwise. Its trimmed
        /// length picks the badge sizes in GetNotificationInboxCount.
        /// </summary>
        public string BadgeText
        {
            get { return badgeText; }
            set
            {
                if (badgeText != value)
                {
                    badgeText = value;
                    RaisePropertyChanged(nameof(BadgeText));
                }
            }
        }

        public bool isBadgeTextVisible = false;
        public bool IsBadgeTextVisible
        {
            get { return isBadgeTextVisible; }
            set
            {
                if (isBadgeTextVisible != value)
                {
                    isBadgeTextVisible = value;
                    RaisePropertyChanged(nameof(IsBadgeTextVisible));
                }
            }
        }

        public int badgeFontSize = 10;
        /// <summary>
        /// The defaults of 10 and 20 hold only until GetNotificationInboxCount first sizes the
        /// badge from the count's digits.
        /// </summary>
        public int BadgeFontSize
        {
            get { return badgeFontSize; }
            set
            {
                if (badgeFontSize != value)
                {
                    badgeFontSize = value;
                    RaisePropertyChanged(nameof(BadgeFontSize));
                }
            }
        }

        public int badgeCircleSize = 20;
        public int BadgeCircleSize
        {
            get { return badgeCircleSize; }
            set
            {
                if (badgeCircleSize != value)
                {
                    badgeCircleSize = value;
                    RaisePropertyChanged(nameof(BadgeCircleSize));
                }
            }
        }

        private ObservableCollection<SubDocumentManagement> _MandatoryItems = new ObservableCollection<SubDocumentManagement>();
        /// <summary>
        /// Each training collection is replaced wholesale by its loader rather than edited, so the
        /// setter's reference check always raises a change after a load.
        /// </summary>
        public ObservableCollection<SubDocumentManagement> MandatoryItems
        {
            get { return _MandatoryItems; }
            set
            {
                if (_MandatoryItems != value)
                {
                    _MandatoryItems = value;
                    RaisePropertyChanged(nameof(MandatoryItems));
                }
            }
        }

        private ObservableCollection<SubDocumentManagement> _PopularItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> PopularItems
        {
            get { return _PopularItems; }
            set
            {
                if (_PopularItems != value)
                {
                    _PopularItems = value;
                    RaisePropertyChanged(nameof(PopularItems));
                }
            }
        }

        private ObservableCollection<SubDocumentManagement> _RecommendedItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> RecommendedItems
        {
            get { return _RecommendedItems; }
            set
            {
                if (_RecommendedItems != value)
                {
                    _RecommendedItems = value;
                    RaisePropertyChanged(nameof(RecommendedItems));
                }
            }
        }

        #region Tag Properties
        /// <summary>
        /// The tag strings below are filled by AssignLanguageTags, both in Init and again whenever
        /// a non-empty GETLANGUAGE message arrives. The ordinal comparison skips notifications when
        /// a language refresh produces identical text.
        /// </summary>
        private string _SOLVATIAMarketing = string.Empty;
        public string SOLVATIAMarketing
        {
            get { return this._SOLVATIAMarketing; }
            set
            {
                if (string.Equals(this._SOLVATIAMarketing, value, StringComparison.Ordinal)) return;
                this._SOLVATIAMarketing = value;
                this.RaisePropertyChanged(nameof(SOLVATIAMarketing));
            }
        }
        private string _Category = string.Empty;
        public string Category
        {
            get { return this._Category; }
            set
            {
                if (string.Equals(this._Category, value, StringComparison.Ordinal)) return;
                this._Category = value;
                this.RaisePropertyChanged(nameof(Category));
            }
        }
        private string _ViewAll = string.Empty;
        public string ViewAll
        {
            get { return this._ViewAll; }
            set
            {
                if (string.Equals(this._ViewAll, value, StringComparison.Ordinal)) return;
                this._ViewAll = value;
                this.RaisePropertyChanged(nameof(ViewAll));
            }
        }
        private string _MadatoryTraining = string.Empty;
        public string MadatoryTraining
        {
            get { return _MadatoryTraining; }
            set
            {
                if (string.Equals(this._MadatoryTraining, value, StringComparison.Ordinal)) return;
                this._MadatoryTraining = value;
                this.RaisePropertyChanged(nameof(MadatoryTraining));
            }
        }
        private string _PopularTraining = string.Empty;
        public string PopularTraining
        {
            get { return _PopularTraining; }
            set
            {
                if (string.Equals(this._PopularTraining, value, StringComparison.Ordinal)) return;
                this._PopularTraining = value;
                this.RaisePropertyChanged(nameof(PopularTraining));
            }
        }
        private string _RecommendedTraining = string.Empty;
        public string RecommendedTraining
        {
            get { return _RecommendedTraining; }
            set
            {
                if (string.Equals(this._RecommendedTraining, value, StringComparison.Ordinal)) return;
                this._RecommendedTraining = value;
                this.RaisePropertyChanged(nameof(RecommendedTraining));
            }
        }
        #endregion

        #region TAGS
        /// <summary>
        /// Computed on every read and never raised, so a bound label picks up a language change
        /// only when the binding is re-evaluated.
        /// </summary>
        public string Tag_Back { get => globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        #endregion TAGS

        #region show/Hide Training
        /// <summary>
        /// The three section flags start false and become true only when GetMarketDetails loads a
        /// non-empty list for that section.
        /// </summary>
        private bool _RecommendedTrainingIsVisible = false;
        public bool RecommendedTrainingIsVisible
        {
            get { return _RecommendedTrainingIsVisible; }
            set
            {
                if (_RecommendedTrainingIsVisible == value) return;
                _RecommendedTrainingIsVisible = value;
                RaisePropertyChanged(nameof(RecommendedTrainingIsVisible));
            }
        }

        private bool _PopularTrainingIsVisible = false;
        public bool PopularTrainingIsVisible
        {
            get { return _PopularTrainingIsVisible; }
            set
            {
                if (_PopularTrainingIsVisible == value) return;
                _PopularTrainingIsVisible = value;
                RaisePropertyChanged(nameof(PopularTrainingIsVisible));
            }
        }

        private bool _MadatoryTrainingIsVisible = false;
        public bool MadatoryTrainingIsVisible
        {
            get { return _MadatoryTrainingIsVisible; }
            set
            {
                if (_MadatoryTrainingIsVisible == value) return;
                _MadatoryTrainingIsVisible = value;
                RaisePropertyChanged(nameof(MadatoryTrainingIsVisible));
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Runs before Init. It dims the page straight away, reads the login and user type from
        /// preferences, and starts the sync service with a 100-second interval.
        /// </summary>
        public DashboardPageModel()
        {
            try
            {
                ShowProgressDialog(true);
                this.Login = DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN);
                // Uses the same greater-than-one rule as GetUserInformation, so IsSupervisor is
                // right before any market refresh runs.
                IsSupervisor = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) > 1;
                this.userTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                DependencyService.Get<ISync>().StartService(TimeSpan.FromSeconds(100.0));
                ParentPageOpacity = decimal.One;
            }
            catch (Exception)
            {
                // Any exception abandons the rest of the constructor silently. A failure before
                // the last line leaves ParentPageOpacity at its default of zero.
                return;
            }
        }
        #endregion
        #region Methods

        #region Initialization

        /// <summary>
        /// async void override, so FreshMvvm does not wait for it, and any exception must be caught
        /// here. The progress dialog is shown at the start and hidden on both the success and
        /// failure paths.
        /// </summary>
        public  async override void Init(object initData)
        {
            try
            {
                base.Init(initData);
                ShowProgressDialog(true);
                App.IsloggedIn = true;
                App.IsfromNavigation = false;
                AssignLanguageTags();
                // Clears the team-assessment flag so a session that starts on the dashboard never
                // inherits it from an earlier screen.
                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                // Re-reads the tag strings whenever another part of the app broadcasts a non-empty
                // GETLANGUAGE message, keeping labels in step with a language switch.
                MessagingCenter.Subscribe<string>(this, Constants.GETLANGUAGE, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        AssignLanguageTags();
                    }
                });
                bool isAssessmentOpened = false;
                // initData is treated as a market id. A value other than empty or "0" opens the
                // examination listing directly, unless a password change is pending. A non-numeric
                // value makes Convert.ToInt32 throw, and the catch shows it as an alert.
                if (!string.IsNullOrEmpty(initData?.ToString() ?? ""))
                {
                    if (!string.Equals(initData?.ToString()??"", "0") && !App.IsPassWordChanged)
                    {
                        // Example: initData 5 with stored market 3 stores 5, awaits the user type
                        // refresh for it, clears the assessment tab name, and pushes
                        // ExaminationListingPageModel without animation. With stored market
                        // already 5, only the last two steps run.
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(Convert.ToInt32(initData)))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, Convert.ToInt32(initData));
                            await this.globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), Convert.ToInt32(initData));
                        }
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
                        await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                        isAssessmentOpened = true;
                    }
                }
                // The normal start-up path runs when no market id was handed in or a password
                // change is pending. It clears the pending flag, so the next Init with a market id
                // goes straight to the examination listing.
                if (!isAssessmentOpened)
                {
                    App.IsPassWordChanged = false;
                    // Passes the user id from preferences, converted to a string, as the device
                    // token key.
                    DependencyService.Get<IGenerateToken>().GenerateDeviceToken(Convert.ToString(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID)));
                    // Awaited before the sync below because it may rewrite MARKETID, and the
                    // document and attachment calls read MARKETID afresh.
                    await GetUserInformation();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // Offline, the sync and attachment cleanup are skipped entirely, and the
                        // local store keeps whatever it already holds.
                        var documentDetailslist = await App.ServiceManager.GetDocumentTypes(DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                        var selectedMarketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                        App.LocalDBManager.SyncLearningCurriculum(documentDetailslist, selectedMarketId);
                        var attachmentDetails = await App.ServiceManager.GetAttachmentDetailMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                        // DeleteUnwantedFilesFromDirectory is called only when the server returns
                        // at least one attachment, so an empty answer never triggers a cleanup
                        // pass.
                        if (attachmentDetails.Count > 0)
                        {
                            App.LocalDBManager.DeleteUnwantedFilesFromDirectory(attachmentDetails);
                        }
                    }
                }
                // GetMarketDetails is async void and not awaited, so the QueueShow call and hiding
                // the progress dialog can run before the training lists arrive.
                GetMarketDetails();
                // Casts CurrentPage to DashboardPage. If the current page is another type, the
                // cast throws and the catch shows it as an alert.
                await ((DashboardPage)base.CurrentPage).QueueShow();
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                ShowProgressDialog(false);
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "Init");
            }
        }

        #endregion Initialization

        #region View Events
        /// <summary>
        /// Runs each time the page appears, including on return from a pushed page. It resets the
        /// screen-scoped preference flags and the navigation guard, then refreshes the badge count.
        /// </summary>
        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                IsNavigated = false;
                DependencyService.Get<IUserPreferences>().SetString(Constants.ISDASHBOARD, "N");
                DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, 0);
                DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                DependencyService.Get<IUserPreferences>().SetInt(Constants.SELECTEDASSESSMENTID, 0);
                // Awaited last, so a failed count request surfaces its alert only after all the
                // resets above have been applied.
                await GetNotificationInboxCount();
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "ViewIsAppearing");
            }
        }
        #endregion View Events

        #region Get appAuthorization
        /// <summary>
        /// Fetches the privilege records for the stored user and market and turns each known code
        /// into a visibility flag. ShowRecord is set true as soon as any record arrives and false
        /// again if none of the ten screen privileges is present.
        /// </summary>
        public async Task GetuserPrivilegeDetails()
        {
            try
            {
                var marketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                var userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                var appAuthorization = await App.ServiceManager.GetuserPrivilegeDetails(userId, marketId);
                if (appAuthorization.Count > 0)
                {

                    ShowRecord = true;

                    // Every block follows one pattern: take the Code of the first record with that
                    // code, and set the flag true only when the lookup returned exactly that code.
                    // Duplicate records for a code change nothing.
                    var Dashboard = appAuthorization.Where(x => x.Code == "MOBDASHBOARD").Select(x => x.Code).FirstOrDefault();
                    if (!Dashboard.IsNullOrEmpty() && Dashboard.Equals("MOBDASHBOARD"))
                    { DashboardVisible = true; }
                    else
                    {
                        DashboardVisible = false;
                    }

                    var AssignAssessment = appAuthorization.Where(x => x.Code == "MOBASSASS").Select(x => x.Code).FirstOrDefault();
                    if (!AssignAssessment.IsNullOrEmpty() && AssignAssessment.Equals("MOBASSASS"))
                    { AssignAssessmentVisible = true; }
                    else
                    {
                        AssignAssessmentVisible = false;
                    }

                    var MyAssessment = appAuthorization.Where(x => x.Code == "MOBMYASS").Select(x => x.Code).FirstOrDefault();
                    if (!MyAssessment.IsNullOrEmpty() && MyAssessment.Equals("MOBMYASS"))
                    { MyAssessmentVisible = true; }
                    else
                    {
                        MyAssessmentVisible = false;
                    }

                    var AssessmentResults = appAuthorization.Where(x => x.Code == "MOBASSRES").Select(x => x.Code).FirstOrDefault();
                    if (!AssessmentResults.IsNullOrEmpty() && AssessmentResults.Equals("MOBASSRES"))
                    { AssessmentResultsVisible = true; }
                    else
                    {
                        AssessmentResultsVisible = false;
                    }

                    var CoachingResults = appAuthorization.Where(x => x.Code == "MOBCOACHRES").Select(x => x.Code).FirstOrDefault();
                    if (!CoachingResults.IsNullOrEmpty() && CoachingResults.Equals("MOBCOACHRES"))
                    { CoachingResultsVisible = true; }
                    else
                    {
                        CoachingResultsVisible = false;
                    }

                    var SkillSetView = appAuthorization.Where(x => x.Code == "MOBSKILLVIEW").Select(x => x.Code).FirstOrDefault();
                    if (!SkillSetView.IsNullOrEmpty() && SkillSetView.Equals("MOBSKILLVIEW"))
                    { SkillSetViewVisible = true; }
                    else
                    {
                        SkillSetViewVisible = false;
                    }

                    var PerformanceEnhancement = appAuthorization.Where(x => x.Code == "MOBPERFENHANCE").Select(x => x.Code).FirstOrDefault();
                    if (!PerformanceEnhancement.IsNullOrEmpty() && PerformanceEnhancement.Equals("MOBPERFENHANCE"))
                    { EnhancementVisible = true; }
                    else
                    {
                        EnhancementVisible = false;
                    }

                    var PerformanceEnhancementResults = appAuthorization.Where(x => x.Code == "MOBPERFENHANCERES").Select(x => x.Code).FirstOrDefault();
                    if (!PerformanceEnhancementResults.IsNullOrEmpty() && PerformanceEnhancementResults.Equals("MOBPERFENHANCERES"))
                    { EnhancementResultsVisible = true; }
                    else
                    {
                        EnhancementResultsVisible = false;
                    }

                    var MyProfile = appAuthorization.Where(x => x.Code == "MOBMYPROFILE").Select(x => x.Code).FirstOrDefault();
                    if (!MyProfile.IsNullOrEmpty() && MyProfile.Equals("MOBMYPROFILE"))
                    { MyProfileVisible = true; }
                    else
                    {
                        MyProfileVisible = false;
                    }

                    var MyLearning = appAuthorization.Where(x => x.Code == "MOBMYLEARN").Select(x => x.Code).FirstOrDefault();
                    if (!MyLearning.IsNullOrEmpty() && MyLearning.Equals("MOBMYLEARN"))
                    { MyLearningVisible = true; }
                    else
                    {
                        MyLearningVisible = false;
                    }

                    // The notification code drives two bound properties instead of a field, so the
                    // badge and the bell appear and disappear together.
                    var Notification = appAuthorization.Where(x => x.Code == "MOBNOTIFICATION").Select(x => x.Code).FirstOrDefault();
                    if (!Notification.IsNullOrEmpty() && Notification.Equals("MOBNOTIFICATION"))
                    {
                        IsBadgeTextVisible = true;
                        NotificationVisible = true;
                    }
                    else
                    {
                        IsBadgeTextVisible = false;
                        NotificationVisible = false;
                    }

                    // Checks the ten screen flags; the notification privilege is not one of them.
                    // With none of the ten present, the picker, badge and bell are hidden and
                    // ShowRecord goes false even if MOBNOTIFICATION was granted.
                    if (!DashboardVisible && !MyLearningVisible && !AssignAssessmentVisible && !MyAssessmentVisible && !AssessmentResultsVisible && !CoachingResultsVisible && !SkillSetViewVisible && !EnhancementVisible && !EnhancementResultsVisible && !MyProfileVisible)
                    {
                        IsMarketVisible = false;
                        IsBadgeTextVisible = false;
                        NotificationVisible = false;
                        ShowRecord = false;
                        return;
                    }
                }
                else
                {
                    // An empty privilege list clears ShowRecord, the market picker and every
                    // screen flag in one step. IsBadgeTextVisible is not touched on this path.
                    IsMarketVisible = false;
                    ShowRecord = false;
                    DashboardVisible = false;
                    MyLearningVisible = false;
                    AssignAssessmentVisible = false;
                    MyAssessmentVisible = false;
                    AssessmentResultsVisible = false;
                    NotificationVisible = false;
                    CoachingResultsVisible = false;
                    SkillSetViewVisible = false;
                    EnhancementVisible = false;
                    EnhancementResultsVisible = false;
                    MyProfileVisible = false;
                }

            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetuserPrivilegeDetails");
            }
        }

        #endregion
        #region getmarketdetails

        /// <summary>
        /// async void and not awaited by Init. Offline it does nothing, so the training sections
        /// keep whatever visibility they already had.
        /// </summary>
        public async void GetMarketDetails()
        {
            try
            {
				if (CrossConnectivity.Current.IsConnected)
				{
					MarketSettingDetails = await App.ServiceManager.GetMarketSettingDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
					// Everything below depends on the settings record for the stored market. If
					// MarketSetting fails the IsNullOrEmpty check, the training lists, the
					// privilege preference and the category items are all left untouched.
					if (!MarketSettingDetails.MarketSetting.IsNullOrEmpty())
					{
                        // When learning display is on, the three lists load one after another,
                        // each awaited before the next starts.
                        if(MarketSettingDetails.MarketSetting.DisplayLearning)
						{
                            await LoadMandatoryTraining();
                            await LoadPopularTraining();
                            await LoadRecommendTraining();
                        }
						else
						{
                            MadatoryTrainingIsVisible = false;
                            PopularTrainingIsVisible = false;
                            RecommendedTrainingIsVisible = false;
                        }							
					
						// Stores the performance flag as "Y" or "N" under the
						// "Performanceprivilege" key for other screens to read.
						if (MarketSettingDetails.MarketSetting.PerformanceEnhancement)
						{
							DependencyService.Get<IUserPreferences>().SetString("Performanceprivilege", "Y");
						}
						else
						{ 
							DependencyService.Get<IUserPreferences>().SetString("Performanceprivilege", "N");
						}
						// Hands the supervisor flag, as it stands now, to the page's category
						// loader, so any market refresh that changes IsSupervisor must finish
						// before this call.
						await ((DashboardPage)base.CurrentPage).LoadCategoryItems(IsSupervisor);
					}
				}
			}
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetMarketDetails");
            }
        }

        #endregion getmarketdetails

        #region Get User Information
        /// <summary>
        /// Settles the market list, the selected market and the profile picture, then loads
        /// privileges. Offline it reads the cached market list; online it fetches the user record
        /// and caches its markets for later offline runs. Both branches end by loading privileges
        /// with the dialog shown.
        /// </summary>
        public async Task GetUserInformation()
        {
            try
            {
                ShowProgressDialog(true);
                UserProfileViewModel userDetails = new UserProfileViewModel();
                // Offline branch. The market list comes from the offline store, so it is whatever
                // the last online run saved through AddMarket.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    MarketsDetail = App.OfflineDataAccessManager.GetMarket(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));

                    if (MarketsDetail.Count.Equals(1)) { IsMarketVisible = false; } else { IsMarketVisible = true; }

                    if (MarketsDetail?.Count > 0)
                    {
                        Markets = this.MarketsDetail.Select(x => x.DisplayName).ToList();
                        // Setting index 0 runs the setter's side effects on MarketsDetail[0],
                        // which may update MARKETID before the name-based lookup below sets it
                        // again.
                        MarketSelectedIndex = 0;

                        // A leading entry with MarketId 0 is dropped from the names only when
                        // other markets follow, so a lone zero entry stays. Example: records
                        // {0,"All"} and {7,"North"} give names ["North"], Market "North" and
                        // marketId 7.
                        if ((MarketsDetail[0].MarketId).Equals(0) && (MarketsDetail.Count > 1))
                        {
                            Markets.RemoveAt(0);
                            Markets = new List<string>(Markets);
                        }
                        else
                        {
                            // The name is changed in place on the same list, so this edit raises
                            // no Markets notification of its own.
                            Markets[0] = "--select--";
                        }
                        Market = Markets[0];

                        // The market is found by display name, so a renamed first entry matches
                        // nothing. Example: a single record {7,"North"} becomes ["--select--"],
                        // the lookup finds no match, FirstOrDefault gives 0, and marketId ends at
                        // 0.
                        marketId = this.MarketsDetail.Where(x => x.DisplayName == Market).Select(x => x.MarketId).FirstOrDefault();
                        // When the derived market differs from the stored one, it is stored, the
                        // user type is refreshed for it, and the dashboard grid is shown only when
                        // that refresh leaves a non-zero user type.
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(marketId))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, marketId);
                            await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), marketId);
                            var dashBoardPage = ((DashboardPage)base.CurrentPage);
                            if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID).Equals(0))
                            {
                                IsSupervisor = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) > 1;
                                dashBoardPage.IsSupervisor = IsSupervisor;
                                dashBoardPage.UserTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                                dashBoardPage.DashboardGridControl.IsVisible = true;
                                // After the resolver has bound the page model, which the tiles read.
                                Device.BeginInvokeOnMainThread(dashBoardPage.ChangeLanguageTags);
                            }
                            else
                            {
                                dashBoardPage.DashboardGridControl.IsVisible = false;
                            }
                        }

                        // This message is sent before the subscription below is added, so this
                        // instance does not receive it. Only handlers already registered elsewhere
                        // see this first send.
                        MessagingCenter.Send<string>(DependencyService.Get<IUserPreferences>().GetString(Constants.PROFILEPIC), Constants.PROFILEPIC);
                        // Later PROFILEPIC messages update the image. The same opacity rule
                        // applies: an empty value shows the image fully opaque, anything else sets
                        // 0.01.
                        MessagingCenter.Subscribe<string>(this, Constants.PROFILEPIC, (message) =>
                        {
                            if (string.IsNullOrEmpty(message))
                            {
                                ImageOpacity = 1;
                            }
                            else
                            {
                                ImageOpacity = 0.01;
                            }
                            this.ProfileImageSource = globalAlert.ImageSourceConverter(message);
                        });
                    }
                }
                else
                {
                    // Online branch. A short 40 ms pause comes before the user-info request.
                    await Task.Delay(40);

                    userDetails = await App.ServiceManager.GetUserInfo(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                    // Stores the quick-tour flag from the user record in Xamarin.Essentials
                    // Preferences, apart from the IUserPreferences store used elsewhere.
                    Preferences.Set("IsMobileQuickTourRequired", userDetails.IsMobileQuickTourRequired);
                    if (string.IsNullOrEmpty(userDetails.ProfilePicture))
                    {
                        ImageOpacity = 1;
                    }
                    else
                    {
                        ImageOpacity = 0.01;
                    }
                    this.ProfileImageSource = globalAlert.ImageSourceConverter(userDetails.ProfilePicture);
                	// Markets comes from the user record and UserMarketsDetail from the same
                	// record. The picker below is shown based on UserMarketsDetail's count, while
                	// the names come from MarketsDetail.
                	MarketsDetail = userDetails.UserMarkets; 
                   	Markets = MarketsDetail?.Select(x => x.DisplayName).ToList();
                    UserMarketsDetail = userDetails.MarketDetails;
                    
                    if (UserMarketsDetail.Count.Equals(1)) { IsMarketVisible = false; } else { IsMarketVisible = true;  }

                    // With more than one market, a leading zero-id entry is removed, otherwise the
                    // first name is renamed. With exactly one market, it is renamed to
                    // "--select--". With none, Markets stays empty.
                    if (MarketsDetail?.Count > 1)
                    {
                        if ((MarketsDetail[0].MarketId).Equals(0))
                        {
                            Markets.RemoveAt(0);
                            Markets = new List<string>(Markets);
                        }
                        else
                        {
                            Markets[0] = "--select--";
                        }
                    }
                    else if (Markets?.Count > 0)
                        Markets[0] = "--select--";
                    // An empty or null Markets leaves Market as an empty string, so the lookup
                    // below finds nothing and marketId becomes 0.
                    Market = Markets?.FirstOrDefault() ?? string.Empty;

                    // Example: names ["North","South"] from records {7,"North"} and {9,"South"}
                    // give Market "North" and marketId 7. A null MarketsDetail falls through to 0
                    // through the null-conditional and coalesce.
                    marketId = this.MarketsDetail?.Where(x => x.DisplayName == Market).Select(x => x.MarketId).FirstOrDefault() ?? 0;
                    if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(marketId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, marketId);
                        await globalAlert.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), marketId);
                        var dashBoardPage = ((DashboardPage)base.CurrentPage);
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID).Equals(0))
                        {
                            IsSupervisor = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID) > 1;
                            dashBoardPage.IsSupervisor = IsSupervisor;
                            dashBoardPage.UserTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                            dashBoardPage.DashboardGridControl.IsVisible = true;
                            // Unlike the offline branch, the language tags are refreshed on the
                            // spot rather than posted to the main thread.
                            dashBoardPage.ChangeLanguageTags();
                        }
                        else
                        {
                            dashBoardPage.DashboardGridControl.IsVisible = false;
                        }
                    }
                    

                    // The fetched picture is stored first, so the shared read after this branch
                    // picks up the fresh value.
                    DependencyService.Get<IUserPreferences>().SetString(Constants.PROFILEPIC, userDetails.ProfilePicture);
                    MessagingCenter.Send<string>(userDetails.ProfilePicture, Constants.PROFILEPIC);

                    // Saves the fetched markets under the user id. This is the data the offline
                    // branch reads on a later run without a connection.
                    App.OfflineDataAccessManager.AddMarket(MarketsDetail, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                }
                // Both branches meet here. The picture is re-read from preferences, so offline it
                // is the cached value, and it is broadcast again.
                userDetails.ProfilePicture = DependencyService.Get<IUserPreferences>().GetString(Constants.PROFILEPIC);

                MessagingCenter.Send<string>(userDetails.ProfilePicture, Constants.PROFILEPIC);

                // A separate PROFILE_PIC_CHANGED message also updates the image, using the same
                // opacity rule as the PROFILEPIC handler.
                MessagingCenter.Subscribe<string>(this, Constants.PROFILE_PIC_CHANGED, (message) =>
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        ImageOpacity = 1;
                    }
                    else
                    {
                        ImageOpacity = 0.01;
                    }
                    this.ProfileImageSource = globalAlert.ImageSourceConverter(message);
                });
                // Shows the dialog again in case a nested call hid it. Init hides it after the
                // whole start-up chain finishes.
                ShowProgressDialog(true);
                await GetuserPrivilegeDetails();
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetUserInformation");
            }
        }

        #endregion

        #region Get Notification Count
        /// <summary>
        /// Refreshes the badge only when connected; offline, the badge keeps its last text and
        /// size.
        /// </summary>
        public async Task GetNotificationInboxCount()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                    var notificationInboxCount = await App.ServiceManager.GetNotificationInboxCount(userId);
                    if (!string.IsNullOrEmpty(notificationInboxCount))
                    {
                        // The count arrives as a string. A non-numeric value makes Convert.ToInt32
                        // throw into the catch, and "0" hides the badge with empty text.
                        this.BadgeText = Convert.ToInt32(notificationInboxCount) > 0 ? notificationInboxCount : string.Empty;
                        this.IsBadgeTextVisible = Convert.ToInt32(notificationInboxCount) > 0 ? true : false;
                        // Sizes follow the digit count: "7" gives circle 20 and font 14, "42"
                        // gives 20 and 12, "123" gives 24 and 10. Empty text, after a zero count,
                        // falls to the default of 24 and 10.
                        switch (this.BadgeText.Trim().Length)
                        {
                            case 1:
                                BadgeCircleSize = 20;
                                BadgeFontSize = 14;
                                break;
                            case 2:
                                BadgeCircleSize = 20;
                                BadgeFontSize = 12;
                                break;
                            case 3:
                                BadgeCircleSize = 24;
                                BadgeFontSize = 10;
                                break;
                            default:
                                BadgeCircleSize = 24;
                                BadgeFontSize = 10;
                                break;
                        }
                    }
                    else
                    {
                        // A null or empty answer clears the badge the same way as a count of zero.
                        BadgeText = string.Empty;
                        IsBadgeTextVisible = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "GetNotificationInboxCount");
            }
        }
        #endregion
        #endregion

        #region Command
        /// <summary>
        /// Each command getter builds a new Command on every read. Shared pattern: skip if
        /// IsNavigated is set, refuse with SelectMarket when marketId is 0, otherwise set the
        /// guard, dim the page, pause 40 ms, push without animation, and undim. Failures reset the
        /// guard and undim.
        /// </summary>
        public Command MyResultCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                IsNavigated = true;
                                // Written before the push: assessment type ASSESSMENT and
                                // performance-result "N". EvaluationCommand writes COACHING with
                                // "N", and the performance commands write only the result flag.
                                DependencyService.Get<IUserPreferences>().SetString(Constants.OFFLINEASSESSMENTTYPE, Constants.ASSESSMENT);
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISPERFORMANCERESULT, "N");
                                await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "MyResultCommand");
                    }
                });
            }
        }

        public Command MyLearningCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                IsNavigated = true;
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                await CoreMethods.PushPageModel<MyLearningPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "MtyLearningCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Clears the assessment tab name before opening the listing, the same step Init takes
        /// before its own push of this page model.
        /// </summary>
        public Command AssessmentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                IsNavigated = true;
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
                                await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "AssessmentCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Needs a connection as well as a market. Offline, it shows the network-failure alert and
        /// also clears the guard and the dialog.
        /// </summary>
        public Command ReportsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            if (!IsNavigated)
                            {
                                if (!marketId.Equals(0))
                                {
                                    IsNavigated = true;
                                    ShowProgressDialog(true);
                                    await Task.Delay(40);
                                    await CoreMethods.PushPageModel<TeamUsersPageModel>(false);
                                    ShowProgressDialog(false);
                                }
                                else
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                                }
                            }
                        }
                        else
                        {
                            IsNavigated = false;
                            ShowProgressDialog(false);
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "ReportsCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Does nothing at all without the MOBMYPROFILE privilege, and has no market check, unlike
        /// the market-scoped commands.
        /// </summary>
        public Command MyProfileCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!MyProfileVisible)
                        {
                            return;
                        }
                        else
                        {
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                if (!IsNavigated)
                                {
                                    IsNavigated = true;
                                    ShowProgressDialog(true);
                                    await Task.Delay(40);
                                    await CoreMethods.PushPageModel<StaffDetailsPageModel>(false);
                                    ShowProgressDialog(false);
                                }
                            }
                            else
                            {
                                IsNavigated = false;
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "MyProfileCommand");
                    }
                });
            }
        }

        public Command AssignAssessmentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            if (!IsNavigated)
                            {
                                if (!marketId.Equals(0))
                                {
                                    IsNavigated = true;
                                    ShowProgressDialog(true);
                                    await Task.Delay(40);
                                    await CoreMethods.PushPageModel<AssignAssignmentPageModel>(false);
                                    ShowProgressDialog(false);
                                }
                                else
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                                }
                            }
                        }
                        else
                        {
                            IsNavigated = false;
                            ShowProgressDialog(false);
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "AssignAssessmentCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Sets the performance-result flag to "N" and the offline type to COACHING before opening
        /// evaluation results.
        /// </summary>
        public Command EvaluationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                IsNavigated = true;
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISPERFORMANCERESULT, "N");
                                DependencyService.Get<IUserPreferences>().SetString(Constants.OFFLINEASSESSMENTTYPE, Constants.COACHING);
                                await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "EvaluationCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Requires both a connection and a market before opening the assessment dashboard. It
        /// follows the same structure as ReportsCommand.
        /// </summary>
        public Command DashBoardCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            if (!IsNavigated)
                            {
                                if (!marketId.Equals(0))
                                {
                                    IsNavigated = true;
                                    ShowProgressDialog(true);
                                    await Task.Delay(40);
                                    await CoreMethods.PushPageModel<AssessmentDashBoardPageModel>(false);
                                    ShowProgressDialog(false);
                                }
                                else
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                                }
                            }
                        }
                        else
                        {
                            IsNavigated = false;
                            ShowProgressDialog(false);
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "DashBoardCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Opens the inbox whatever the selected market, so only connectivity and the guard gate
        /// it. Its catch passes the "MyProfileCommand" context string.
        /// </summary>
        public Command NotificationInboxCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            if (!IsNavigated)
                            {
                                IsNavigated = true;
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                await CoreMethods.PushPageModel<NotificationInboxPageModel>(false);
                                ShowProgressDialog(false);
                            }
                        }
                        else
                        {
                            IsNavigated = false;
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "MyProfileCommand");
                    }
                });
            }
        }

        #region Trainings
        /// <summary>
        /// The three loaders differ only in the sixth argument, "M", "P" or "R", and in the
        /// collection and flag they fill. Each wraps the returned list in a new
        /// ObservableCollection and shows its section only when the list is non-empty.
        /// </summary>
        public async Task LoadMandatoryTraining()
        {
            try
            {
                List<SubDocumentManagement> MandatoryTrainingdata = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "M", "12", "");
                // A null list makes the ObservableCollection constructor throw, so the catch shows
                // the alert and the collection and flag keep their previous values.
                MandatoryItems = new ObservableCollection<SubDocumentManagement>(MandatoryTrainingdata);
                if (MandatoryItems.Count > 0)
                {
                    MadatoryTrainingIsVisible = true;
                }
                else
                {
                    MadatoryTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "LoadMandatoryTraining");
            }
        }

        public async Task LoadPopularTraining()
        {
            try
            {
                List<SubDocumentManagement> PopularTrainingdata = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "P", "12", "");
                PopularItems = new ObservableCollection<SubDocumentManagement>(PopularTrainingdata);
                if (PopularItems.Count > 0)
                {
                    PopularTrainingIsVisible = true;
                }
                else
                {
                    PopularTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "LoadPopularTraining");
            }
        }

        public async Task LoadRecommendTraining()
        {
            try
            {
                List<SubDocumentManagement> RecommendedTrainingdata = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "R", "12", "");
                RecommendedItems = new ObservableCollection<SubDocumentManagement>(RecommendedTrainingdata);
                if (RecommendedItems.Count > 0)
                {
                    RecommendedTrainingIsVisible = true;
                }
                else
                {
                    RecommendedTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "LoadRecommendTraining");
            }
        }

        /// <summary>
        /// The three section commands ignore their parameter and push MyLearningPageModel with
        /// "MT", "PT" or "RT" as init data, not modal and animated. Offline, a tap does nothing and
        /// shows no alert.
        /// </summary>
        public Command MadatoryTrainingCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected && !IsNavigated)
                        {
                            IsNavigated = true;
                            ShowProgressDialog(true);
                            await CoreMethods.PushPageModel<MyLearningPageModel>("MT", false, true);
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }
        public Command PopularTrainingCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected && !IsNavigated)
                        {
                            IsNavigated = true;
                            ShowProgressDialog(true);
                            await CoreMethods.PushPageModel<MyLearningPageModel>("PT", false, true);
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }
        public Command RecommendedTrainingCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected && !IsNavigated)
                        {
                            IsNavigated = true;
                            ShowProgressDialog(true);
                            await CoreMethods.PushPageModel<MyLearningPageModel>("RT", false, true);
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Passes the tapped item as init data to MyDocumentsPageModel. Offline, it still navigates
        /// when the local store holds sub-documents, and otherwise alerts through CoreMethods. Any
        /// failure is swallowed after the guard and dialog are reset.
        /// </summary>
        public Command ItemTappedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            ShowProgressDialog(true);
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                IsNavigated = true;
                                await CoreMethods.PushPageModel<MyDocumentsPageModel>(data, false, false);
                            }
                            else if (App.LocalDBManager.GetSubDocumentDetails()?.Count > 0)
                            {
                                // The offline path needs GetSubDocumentDetails to return a
                                // non-empty list. A null result fails the count test and falls to
                                // the alert.
                                IsNavigated = true;
                                await CoreMethods.PushPageModel<MyDocumentsPageModel>(data, false, false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                            }
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        #endregion

        #region SkillSetView
        /// <summary>
        /// Opens the skill-set view for the selected market. It hides the dialog after the whole
        /// branch instead of after the push, so the dialog also closes when the guard skips the
        /// body.
        /// </summary>
        public Command SkillSetViewCommand
        {
            get
            {
                return new Command(async () =>
                {

                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                IsNavigated = true;
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                await CoreMethods.PushPageModel<SkillSetViewPageModel>(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                        // Reached on every non-throwing path, including the SelectMarket branch
                        // and taps ignored by the guard.
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "SkillSetViewCommand");
                    }

                });
            }
        }
        #endregion

        #region PerformanceEnhancement

        /// <summary>
        /// Writes the performance-result flag as "N" before opening performance enhancement;
        /// PerformanceResultsCommand writes "Y" before opening the results page.
        /// </summary>
        public Command PerformanceEnhancementCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                IsNavigated = true;
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISPERFORMANCERESULT, "N");
                                await CoreMethods.PushPageModel<PerformanceEnhancementPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "PerformanceEnhancementCommand");
                    }
                });
            }
        }

        public Command PerformanceResultsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            if (!marketId.Equals(0))
                            {
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                IsNavigated = true;
                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISPERFORMANCERESULT, "Y");
                                await CoreMethods.PushPageModel<PerformanceEnhancementResultPageModel>(false);
                                ShowProgressDialog(false);
                            }
                            else
                            {
                                IsNavigated = false;
                                await this.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.SelectMarket, StaticLanguageTags.Close, this, false, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, IsCatch: true, pageName + "PerformanceResultsCommand");
                    }
                });
            }
        }
        #endregion

        #endregion

        #region ProgressDialog
        private bool actIndRunningValue;
        /// <summary>
        /// Private backing property. A change raises both its own name and ActIndRunning, so the
        /// activity indicator updates through either binding.
        /// </summary>
        private bool _actIndRunning
        {
            get { return actIndRunningValue; }
            set
            {
                if (actIndRunningValue == value) return;
                actIndRunningValue = value;
                RaisePropertyChanged(nameof(ActIndRunning));
                RaisePropertyChanged(nameof(_actIndRunning));
            }
        }

        public bool ActIndRunning
        {
            get { return _actIndRunning; }
            set
            {
                if (_actIndRunning != value)
                {
                    _actIndRunning = value;
                    this.RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }

        private decimal layoutRootOpacityValue;
        /// <summary>
        /// Private backing property. It holds zero until the constructor's first ShowProgressDialog
        /// call sets 0.2.
        /// </summary>
        private decimal _layoutRootOpacity
        {
            get { return layoutRootOpacityValue; }
            set
            {
                if (decimal.Equals(layoutRootOpacityValue, value)) return;
                layoutRootOpacityValue = value;
                RaisePropertyChanged(nameof(LayoutRootOpacity));
                RaisePropertyChanged(nameof(_layoutRootOpacity));
            }
        }

        public decimal LayoutRootOpacity
        {
            get { return _layoutRootOpacity; }
            set
            {
                if (_layoutRootOpacity != value)
                {
                    _layoutRootOpacity = value;
                    this.RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }

        private bool _layoutIsEnabled = true;
        public bool LayoutIsEnabled
        {
            get { return _layoutIsEnabled; }
            set
            {
                if (_layoutIsEnabled == value) return;
                _layoutIsEnabled = value;
                RaisePropertyChanged(nameof(LayoutIsEnabled));
            }
        }

        /// <summary>
        /// The three bound properties always move together: showing sets the indicator running,
        /// opacity 0.2 and the layout disabled, and hiding restores false, 1 and enabled. Callers
        /// pair true with false, so a path that skips the false call leaves the page dimmed.
        /// </summary>
        public void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? 0.2m : decimal.One;
                LayoutIsEnabled = !show;
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion ProgressDialog

        #region GlobalTags

        /// <summary>
        /// Fills the six bound label strings from language text keys, each with an AppResources
        /// value supplied as the fallback argument. Any exception leaves the remaining labels
        /// unchanged.
        /// </summary>
        public void AssignLanguageTags()
        {
            try
            {
                SOLVATIAMarketing = globalAlert.GetLanguageText("MobileTag_SOLVATIAMarket", AppResources.MobileTag_SOLVATIAMarket);
                Category = globalAlert.GetLanguageText("Common_Category", AppResources.Category);
                ViewAll = globalAlert.GetLanguageText("MobileTag_ViewAll", AppResources.ViewAll);
                MadatoryTraining = globalAlert.GetLanguageText("Common_MadatoryTraining", AppResources.MadatoryTraining);
                PopularTraining = globalAlert.GetLanguageText("Common_PopularTraining", AppResources.PopularTraining);
                RecommendedTraining = globalAlert.GetLanguageText("Common_RecommendedTraining", AppResources.RecommendedTraining);
            }
            catch (Exception ex) { }
        }
        #endregion GlobalTags

        private bool _ShowRecord;
        /// <summary>
        /// Set true by GetuserPrivilegeDetails once any privilege record arrives, and false when
        /// none of the ten screen privileges is present or the list is empty.
        /// </summary>
        public bool ShowRecord
        {
            get { return _ShowRecord; }
            set
            {
                if (_ShowRecord != value)
                {
                    _ShowRecord = value;
                    RaisePropertyChanged(nameof(ShowRecord));
                }
            }
        }

        #region NoRecordsFound
        /// <summary>
        /// Computed on every read like Tag_Back, so it reflects the current language only when the
        /// binding reads it again.
        /// </summary>
        public string NoRecordsFound
        {
            get => globalAlert.GetLanguageText("Common_NoRecordsFound", AppResources.Common_NoRecordsFound);
        }
        #endregion
    }
}
