/*
 * Backs three "My Learning" screens, and Init picks which one from its initData. A null value
 * shows the document-type listing with three training strips, whose type codes are "M", "P" and
 * "R". An int value lists the sub documents of one document type. A string such as "MT", "PT" or
 * "RT" shows the full list of one training type, with its own search box. Tapping an item either
 * pushes another MyLearningPageModel or opens MyDocumentsPageModel, and the IsNavigated flag keeps
 * a second tap from pushing twice. A filter popup chains three pickers (document type, curriculum,
 * hashtag), and SearchCommand turns the chosen curriculum name into SearchText, which reloads the
 * strips. ShowProgressDialog switches the busy indicator, the root opacity and the enabled state
 * together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GALTETRO.Global;
using GALTETRO.Models;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Forms;
using static GALTETRO.Global.Constants;

namespace GALTETRO
{
    public class MyLearningPageModel : FreshBasePageModel
    {
        #region Declaration
        /// <summary>
        /// Shared helper used for every localized label (a key plus a resource fallback) and for
        /// every error alert raised in the catch blocks below.
        /// </summary>
        public GlobalAlert GlobalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix joined with a method name when an error alert is raised. For example, "Init"
        /// gives the resource text followed by "- Init", which tags where the exception came from.
        /// </summary>
        public String PageName = GALTETRO.Resx.AppResources.Common_MyLearning + "- ";
        /// <summary>
        /// Navigation guard. It is set true just before a push or pop, and also while the offline
        /// alert is open. ViewIsAppearing, the catch blocks and the alert branches set it back to
        /// false, so after a successful push it stays true until this page appears again.
        /// </summary>
        bool IsNavigated = false;
        public string Tag_Back => GlobalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back);

        /// <summary>
        /// Filled only in the document-type mode of Init, and only when the fetch or local read
        /// returns at least one item. Otherwise it keeps the empty collection created here.
        /// </summary>
        ObservableCollection<DocumentManagement> documents = new ObservableCollection<DocumentManagement>();
        public ObservableCollection<DocumentManagement> Documents
        {
            get { return documents; }
            set
            {
                // The setter compares references, so any newly built collection raises the change
                // event. Adding to or removing from the current collection does not pass through
                // here; the ObservableCollection raises its own events for that.
                if (documents != value)
                {
                    documents = value;
                    RaisePropertyChanged("Documents");
                }
            }
        }

        ObservableCollection<SubDocumentManagement> subDocuments = new ObservableCollection<SubDocumentManagement>();

        public ObservableCollection<SubDocumentManagement> SubDocuments
        {
            get { return subDocuments; }
            set
            {
                if (subDocuments != value)
                {
                    subDocuments = value;
                    RaisePropertyChanged("SubDocuments");
                }
            }
        }

        /// <summary>
        /// Set true only by the catch in Init, so the "no records" view appears when loading the
        /// page fails, not when a list merely comes back empty.
        /// </summary>
        bool isNoRecordVisible;
        public bool IsNoRecordVisible
        {
            get
            {
                return isNoRecordVisible;
            }
            set
            {
                if (isNoRecordVisible != value)
                {
                    isNoRecordVisible = value;
                    RaisePropertyChanged("IsNoRecordVisible");
                }
            }
        }

        /// <summary>
        /// True in the document-type mode. ItemTappedCommand checks it to decide whether the tapped
        /// item is cast to DocumentManagement and opens another listing of this page.
        /// </summary>
        bool isDocuments;
        public bool IsDocuments
        {
            get
            {
                return isDocuments;
            }
            set
            {
                if (isDocuments != value)
                {
                    isDocuments = value;
                    RaisePropertyChanged("IsDocuments");
                }
            }
        }

        /// <summary>
        /// True for the sub-document and the typed training-list modes. In ItemTappedCommand the
        /// IsDocuments branch is tested first, so this flag only matters when IsDocuments is false.
        /// </summary>
        bool isSubDocuments = false;
        public bool IsSubDocuments
        {
            get
            {
                return isSubDocuments;
            }
            set
            {
                if (isSubDocuments != value)
                {
                    isSubDocuments = value;
                    RaisePropertyChanged("IsSubDocuments");
                }
            }
        }

        /// <summary>
        /// Switched by SetVisibility: true for the "MT", "PT" and "RT" list modes, false otherwise.
        /// </summary>
        private bool _IsMyLearningListVisible = false;
        public bool IsMyLearningListVisible { get { return _IsMyLearningListVisible; } set { if (_IsMyLearningListVisible != value) { _IsMyLearningListVisible = value; RaisePropertyChanged("IsMyLearningListVisible"); } } }

        /// <summary>
        /// The counterpart of IsMyLearningListVisible; SetVisibility sets it to the opposite value.
        /// </summary>
        private bool _IsMyLearningAllVisible = false;
        public bool IsMyLearningAllVisible { get { return _IsMyLearningAllVisible; } set { if (_IsMyLearningAllVisible != value) { _IsMyLearningAllVisible = value; RaisePropertyChanged("IsMyLearningAllVisible"); } } }

        /// <summary>
        /// Opened by FilterCommand. SearchCommand, CancelCommand and every SetVisibility call close
        /// it again.
        /// </summary>
        private bool _FilterPopup = false;
        public bool FilterPopup { get { return _FilterPopup; } set { if (_FilterPopup != value) { _FilterPopup = value; RaisePropertyChanged("FilterPopup"); } } }

        /// <summary>
        /// Set to black while the filter popup is open and back to white when Search or Cancel
        /// closes it.
        /// </summary>
        private Color _BackgroundColor = Color.FromHex("#FFFFFF");
        public Color BackgroundColor { get { return _BackgroundColor; } set { if (_BackgroundColor != value) { _BackgroundColor = value; RaisePropertyChanged("BackgroundColor"); } } }

        /// <summary>
        /// Drops to 0.1 while the popup is open and returns to 1 when the popup closes.
        /// </summary>
        private decimal _ParentPageOpacity = 1;
        public decimal ParentPageOpacity { get { return _ParentPageOpacity; } set { if (_ParentPageOpacity != value) { _ParentPageOpacity = value; RaisePropertyChanged("ParentPageOpacity"); } } }

        /// <summary>
        /// Header of the typed list. Only the "MT", "PT" or "RT" branches of
        /// LoadAssesmentListingDetails set it.
        /// </summary>
        private String _SubDocumentTitle = string.Empty;
        public String SubDocumentTitle { get { return _SubDocumentTitle; } set { if (_SubDocumentTitle != value) { _SubDocumentTitle = value; RaisePropertyChanged("SubDocumentTitle"); } } }
        private String _ViewAll = string.Empty;
        /// <summary>
        /// These string setters use string.Equals, which compares by value. That gives the same
        /// result as != on strings, so a change event fires only when the text actually differs.
        /// </summary>
        public String ViewAll { get { return _ViewAll; } set { if (!string.Equals(_ViewAll, value)) { _ViewAll = value; RaisePropertyChanged("ViewAll"); } } }
        private String _MadatoryTraining = string.Empty;
        public String MadatoryTraining { get { return _MadatoryTraining; } set { if (!string.Equals(_MadatoryTraining, value)) { _MadatoryTraining = value; RaisePropertyChanged("MadatoryTraining"); } } }
        private String _PopularTraining = string.Empty;
        public String PopularTraining { get { return _PopularTraining; } set { if (!string.Equals(_PopularTraining, value)) { _PopularTraining = value; RaisePropertyChanged("PopularTraining"); } } }
        private String _RecommendedTraining = string.Empty;
        public String RecommendedTraining { get { return _RecommendedTraining; } set { if (!string.Equals(_RecommendedTraining, value)) { _RecommendedTraining = value; RaisePropertyChanged("RecommendedTraining"); } } }
        /// <summary>
        /// Each of the three strip visibility flags follows its last successful load: true when
        /// that load returned at least one item, false when it returned none. When the device is
        /// offline the load is skipped and the flag keeps its previous value.
        /// </summary>
        private bool _RecommendedTrainingIsVisible = false;
        public bool RecommendedTrainingIsVisible { get { return _RecommendedTrainingIsVisible; } set { if (_RecommendedTrainingIsVisible != value) { _RecommendedTrainingIsVisible = value; RaisePropertyChanged("RecommendedTrainingIsVisible"); } } }
        private bool _PopularTrainingIsVisible = false;
        public bool PopularTrainingIsVisible { get { return _PopularTrainingIsVisible; } set { if (_PopularTrainingIsVisible != value) { _PopularTrainingIsVisible = value; RaisePropertyChanged("PopularTrainingIsVisible"); } } }
        private bool _MadatoryTrainingIsVisible = false;
        public bool MadatoryTrainingIsVisible { get { return _MadatoryTrainingIsVisible; } set { if (_MadatoryTrainingIsVisible != value) { _MadatoryTrainingIsVisible = value; RaisePropertyChanged("MadatoryTrainingIsVisible"); } } }
        private String _searchText = string.Empty;
        /// <summary>
        /// Search text for the three strips on the document-type screen.
        /// </summary>
        public String SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Only a real change triggers the reload. Assigning the same text again fetches
                // nothing.
                if (_searchText != value)
                {
                    _searchText = value;
                    RaisePropertyChanged("SearchText");
                    // These three loads are not awaited, so the setter returns before any results
                    // arrive, and the strips may fill in any order.
                    LoadMandatoryTraining();
                    LoadPopularTraining();
                    LoadRecommendTraining();
                }
            }
        }
        private String _ListSearchText = string.Empty;
        /// <summary>
        /// Search text for the typed list mode. It is kept apart from SearchText so the list and
        /// the strips filter independently.
        /// </summary>
        public String ListSearchText
        {
            get
            {
                return _ListSearchText;
            }
            set
            {
                if (_ListSearchText != value)
                {
                    _ListSearchText = value;
                    RaisePropertyChanged("ListSearchText");
                    // Passes TrainingType, which is a single-letter code such as "M". No
                    // "MT"/"PT"/"RT" branch matches it, so the title and TrainingType stay as they
                    // are and only the fetch reruns with the new text.
                    LoadAssesmentListingDetails(TrainingType ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Full records behind the document picker. DocumentIDBind is projected from this list in
        /// the same order, so a picker index addresses the same position here.
        /// </summary>
        private List<MyLearningViewModel> DocumentIDDetails;
        public List<string> _DocumentIDBind = new List<string>();
        public List<string> DocumentIDBind { get { return _DocumentIDBind; } set { if (_DocumentIDBind != value) { _DocumentIDBind = value; RaisePropertyChanged("DocumentIDBind"); } } }
        /// <summary>
        /// -1 means nothing is selected. The load methods send 0 as the id in that case.
        /// </summary>
        public int _DocumentIDSelectedIndex = -1;
        /// <summary>
        /// Changing the selected document type reloads the curriculum list for that document.
        /// </summary>
        public int DocumentIDSelectedIndex { get { return _DocumentIDSelectedIndex; } set { if (_DocumentIDSelectedIndex != value) { _DocumentIDSelectedIndex = value; RaisePropertyChanged("DocumentIDSelectedIndex"); LoadLearningCurriculum(); } } }
        /// <summary>
        /// Records behind the curriculum names. The names in LearningCurriculumBind come from this
        /// list, except when ViewIsAppearing replaces them with a single "Select" entry.
        /// </summary>
        private List<LearningCurriculum> LearningCurriculumDetail;
        public List<string> _LearningCurriculumBind = new List<string>();
        public List<string> LearningCurriculumBind { get { return _LearningCurriculumBind; } set { if (_LearningCurriculumBind != value) { _LearningCurriculumBind = value; RaisePropertyChanged("LearningCurriculumBind"); } } }
        public int _LearningCurriculumSelectedIndex = -1;
        public int LearningCurriculumSelectedIndex { get { return _LearningCurriculumSelectedIndex; } set { if (_LearningCurriculumSelectedIndex != value) { _LearningCurriculumSelectedIndex = value; RaisePropertyChanged("LearningCurriculumSelectedIndex"); } } }
        private List<GetHashtags> HashtagBindDetails;
        public List<string> _HashtagBind = new List<string>();
        public List<string> HashtagBind { get { return _HashtagBind; } set { if (_HashtagBind != value) { _HashtagBind = value; RaisePropertyChanged("HashtagBind"); } } }
        public int _HashtagSelectedIndex = -1;
        public int HashtagSelectedIndex { get { return _HashtagSelectedIndex; } set { if (_HashtagSelectedIndex != value) { _HashtagSelectedIndex = value; RaisePropertyChanged("HashtagSelectedIndex"); } } }
        public int ParentID;
        /// <summary>
        /// Type code sent to GetTrainingDetailsMobile for the typed list. It starts as "M" and is
        /// changed only when LoadAssesmentListingDetails receives "MT", "PT" or "RT".
        /// </summary>
        public String TrainingType = "M";
        #endregion
        #region Load SPL

        /// <summary>
        /// Maps a page type to the visible layout. "MT", "PT" and "RT" show the list layout, while
        /// any other value, including the empty default, shows the overview layout. The filter
        /// popup is closed in every case.
        /// </summary>
        public void SetVisibility(string PageType = "")
        {
            try
            {
                FilterPopup = false;
                switch (PageType)
                {
                    case "MT":
                        IsMyLearningAllVisible = false;
                        IsMyLearningListVisible = true;
                        break;
                    case "PT":
                        IsMyLearningAllVisible = false;
                        IsMyLearningListVisible = true;
                        break;
                    case "RT":
                        IsMyLearningAllVisible = false;
                        IsMyLearningListVisible = true;
                        break;
                    default:
                        IsMyLearningAllVisible = true;
                        IsMyLearningListVisible = false;
                        break;
                }

            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Fetches the document-type choices for the filter, using the stored user and market ids.
        /// It runs only while the device is online.
        /// </summary>
        public async void LoadMyLearningFilterdetails(int Index = -1)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    DocumentIDDetails = await App.ServiceManager.GetDocumentManagementList(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                    // An empty result leaves the earlier picker entries in place, because
                    // DocumentIDBind is replaced only when the fetch returns items.
                    if (DocumentIDDetails.Count > 0)
                    {
                        DocumentIDBind = DocumentIDDetails.Select(x => x.DocumentManagementDescription).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadMyLearningFilterdetails");
            }
        }
        public async void LoadLearningCurriculum()
        {
            try
            {
                // Sends the id of the selected document, or 0 when the list is empty or nothing is
                // selected. For example, with index 2 selected it sends
                // DocumentIDDetails[2].DocumentManagementId converted by ToInt32. Any failure is
                // swallowed without an alert.
                var result = await App.ServiceManager.LearningCurriculumMobileList((DocumentIDDetails.Count > 0 && DocumentIDSelectedIndex != -1) ? DocumentIDDetails[DocumentIDSelectedIndex].DocumentManagementId.ToInt32() : 0, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                LearningCurriculumDetail = result;
                // As with the document picker, an empty result keeps the previous curriculum
                // names.
                if (LearningCurriculumDetail.Count > 0)
                {
                    LearningCurriculumBind = LearningCurriculumDetail.Select(x => x.Name).ToList();
                }
            }
            catch (Exception)
            {
            }
        }
        public async void LoadHashtag()
        {
            try
            {
                // Both ids fall back to 0. The curriculum id is 0 when its list is null or empty
                // or nothing is selected. The document id is 0 when DocumentIDDetails is still
                // null (the ?. check turns the test false), empty, or unselected. With nothing
                // loaded yet, the call becomes HashtagMobile(0, 0, user, market).
                var result = await App.ServiceManager.HashtagMobile(LearningCurriculumDetail.IsNullOrEmpty() ? 0 : (LearningCurriculumDetail.Count > 0 && LearningCurriculumSelectedIndex != -1) ? LearningCurriculumDetail[LearningCurriculumSelectedIndex].LearningCurriculumId : 0, (DocumentIDDetails?.Count > 0 && DocumentIDSelectedIndex != -1) ? DocumentIDDetails[DocumentIDSelectedIndex].DocumentManagementId.ToInt32() : 0, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID));
                HashtagBindDetails = result;
                if (HashtagBindDetails.Count > 0)
                {
                    // Replaced only when the fetch returns items, so an empty result keeps the
                    // earlier hashtags.
                    HashtagBind = HashtagBindDetails.Select(x => x.Hashtag).ToList();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Loads the mandatory strip with type code "M" and the current SearchText. The popular and
        /// recommended loads below differ only in the code ("P", "R") and the collection and flag
        /// they set. Each one runs only while the device is online.
        /// </summary>
        public async void LoadMandatoryTraining()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var result = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "M", "12", SearchText);
                    // The collection is rebuilt as a whole rather than updated item by item, so
                    // the bound list refreshes through the property change.
                    MandatoryItems = new ObservableCollection<SubDocumentManagement>(result);

                    if (MandatoryItems?.Count > 0)
                        MadatoryTrainingIsVisible = true;
                    else
                        MadatoryTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadMandatoryTraining");
            }
        }
        /// <summary>
        /// Same flow as LoadMandatoryTraining, with type code "P" and PopularItems as the target.
        /// </summary>
        public async void LoadPopularTraining()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var result = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "P", "12", SearchText);
                    PopularItems = new ObservableCollection<SubDocumentManagement>(result);
                    if (PopularItems?.Count > 0)
                        PopularTrainingIsVisible = true;
                    else
                        PopularTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadPopularTraining");
            }
        }
        /// <summary>
        /// Same flow as LoadMandatoryTraining, with type code "R" and RecommendedItems as the
        /// target.
        /// </summary>
        public async void LoadRecommendTraining()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var result = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", "R", "12", SearchText);
                    RecommendedItems = new ObservableCollection<SubDocumentManagement>(result);

                    if (RecommendedItems?.Count > 0)
                        RecommendedTrainingIsVisible = true;
                    else
                        RecommendedTrainingIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadRecommendTraining");
            }
        }

        /// <summary>
        /// Fills MyLearningTrainingItems for the typed list. The page type chooses the title and
        /// the type code: "MT" maps to "M", "PT" to "P" and "RT" to "R". Any other value keeps the
        /// current ones.
        /// </summary>
        public async void LoadAssesmentListingDetails(string PageType = "")
        {
            try
            {
                ViewAll = GlobalAlert.GetLanguageText("MobileTag_ViewAll", Resx.AppResources.ViewAll);

                // IsEquals is called on PageType, so callers pass a non-null string.
                // ListSearchText does this by falling back to string.Empty.
                if (PageType.IsEquals("MT"))
                {
                    SubDocumentTitle = GlobalAlert.GetLanguageText("Common_MadatoryTraining", Resx.AppResources.MadatoryTraining);
                    TrainingType = "M";
                }
                else if (PageType.IsEquals("PT"))
                {
                    SubDocumentTitle = GlobalAlert.GetLanguageText("Common_PopularTraining", Resx.AppResources.PopularTraining);
                    TrainingType = "P";
                }
                else if (PageType.IsEquals("RT"))
                {
                    SubDocumentTitle = GlobalAlert.GetLanguageText("Common_RecommendedTraining", Resx.AppResources.RecommendedTraining);
                    TrainingType = "R";
                }

                // Filters by ListSearchText, not SearchText. Unlike the strip loads, there is no
                // connectivity check here, so an offline failure reaches the alert in the catch.
                var result = await App.ServiceManager.GetTrainingDetailsMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), "0", "0", "", TrainingType, "12", ListSearchText);
                MyLearningTrainingItems = new ObservableCollection<SubDocumentManagement>(result);
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "LoadAssesmentListingDetails");
            }
        }
        #endregion

        /// <summary>
        /// Called with the navigation data. It first sets the layout and then fills one of the
        /// three modes described at the top of the file.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            try
            {
                // The spinner is cleared before SetVisibility picks the layout, so the root
                // opacity moves from its initial 0 to 1.
                ShowProgressDialog(false);
                SetVisibility(initData.IsStringEmpty());

                // A null initData is the document-type listing.
                if (initData == null)//document type listing
                {
                    // Shows the spinner and waits 40 ms before starting the fetches.
                    ShowProgressDialog(true);
                    await Task.Delay(40);
                    List<DocumentManagement> ResultedDocuments = new List<DocumentManagement>();

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // When online, the fetched document types are synced into the local store
                        // for the current market and added there. The offline branch reads them
                        // back from that store.
                        ResultedDocuments = await App.ServiceManager.GetDocumentTypes(DependencyService.Get<IUserPreferences>().GetInt(MARKETID), DependencyService.Get<IUserPreferences>().GetInt(USERID));
                        int currentMarketID = DependencyService.Get<IUserPreferences>().GetInt(MARKETID);
                        App.LocalDBManager.SyncLearningCurriculum(ResultedDocuments, currentMarketID);
                        App.LocalDBManager.AddLearningCuriculum(ResultedDocuments);

                        // Downloads the attachment list and, when it is not empty, removes local
                        // files through DeleteUnwantedFilesFromDirectory based on that list.
                        List<LearningAttachmentDetails> AttacmentDetails = await App.ServiceManager.GetAttachmentDetailMobile(DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));
                        if (AttacmentDetails.Count > 0)
                        {
                            App.LocalDBManager.DeleteUnwantedFilesFromDirectory(AttacmentDetails);
                        }
                    }
                    else //offline
                    {
                        // Offline, the stored documents are narrowed to the current market. For
                        // example, stored markets 3 and 5 with a current market of 5 keep only the
                        // market-5 rows.
                        ResultedDocuments = App.LocalDBManager.GetDocumentDetails();
                        int currentMarketID = DependencyService.Get<IUserPreferences>().GetInt(MARKETID);
                        ResultedDocuments = ResultedDocuments.Where(doc => doc.MarketId.Equals(currentMarketID)).ToList();
                    }
                    // Documents is replaced only when at least one item exists, so an empty result
                    // keeps the initial empty collection.
                    if (ResultedDocuments?.Count > 0)
                    {
                        Documents = new ObservableCollection<DocumentManagement>(ResultedDocuments);
                    }
                    // Sets the labels before the strips load, so the section headings appear
                    // before the strip contents arrive.
                    IsDocuments = true;
                    ViewAll = GlobalAlert.GetLanguageText("MobileTag_ViewAll", Resx.AppResources.ViewAll);
                    MadatoryTraining = GlobalAlert.GetLanguageText("Common_MadatoryTraining", Resx.AppResources.MadatoryTraining);
                    PopularTraining = GlobalAlert.GetLanguageText("Common_PopularTraining", Resx.AppResources.PopularTraining);
                    RecommendedTraining = GlobalAlert.GetLanguageText("Common_RecommendedTraining", Resx.AppResources.RecommendedTraining);

                    //Mandatory Training
                    LoadMandatoryTraining();
                    //Popular Training
                    LoadPopularTraining();
                    //Recommended Training
                    LoadRecommendTraining();

                }
                else //sub document listing
                {
                    // Any non-null initData is one of the sub-listing modes.
                    IsSubDocuments = true;
                    // An int is used as the document type id for GetLearningCurriculumList. Any
                    // other value goes to the typed-list loader.
                    if (initData is int)//a document type's id: its sub documents
                        MyLearningTrainingItems = new ObservableCollection<SubDocumentManagement>(await App.ServiceManager.GetLearningCurriculumList((int)initData, DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID)));
                    else
                        LoadAssesmentListingDetails(initData.IsStringEmpty());
                }
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                // Besides the alert, the catch shows the "no records" view and clears the spinner.
                IsNoRecordVisible = true;
                ShowProgressDialog(false);
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "Init");
            }
        }

        /// <summary>
        /// Runs every time the page appears, including when the user returns from a pushed page. It
        /// re-enables navigation and reloads the strips and the filter data.
        /// </summary>
        protected async override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                // Resetting the guard here is what lets taps navigate again after returning from a
                // pushed page.
                IsNavigated = false;

                //Mandatory Training
                LoadMandatoryTraining();
                //Popular Training
                LoadPopularTraining();
                //Recommended Training
                LoadRecommendTraining();


                // Neither load is awaited. LoadHashtag can therefore read DocumentIDDetails before
                // this fetch finishes, and it sends 0 for the document id in that case.
                LoadMyLearningFilterdetails();
                LoadHashtag();
                // Resets the curriculum picker to one localized "Select" entry.
                // LearningCurriculumDetail keeps its records until LoadLearningCurriculum runs
                // again.
                List<string> strList = new List<string> { Common_Select };
                LearningCurriculumBind = strList;
                ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "ViewIsAppearing");
            }
        }

        #region Commands
        /// <summary>
        /// A new Command object is built on every read of this property.
        /// </summary>
        public Command ItemTappedCommand
        {
            get
            {
                return new Command<object>(async (data) =>
                {
                    try
                    {
                        // Ignores taps while a navigation is in progress and taps that carry empty
                        // data.
                        if (!IsNavigated && !data.IsNullOrEmpty())
                        {
                            ShowProgressDialog(true);
                            await Task.Delay(40);
                            if (IsDocuments)
                            {
                                DocumentManagement SelectedDocument = (DocumentManagement)data;

                                // Stores the tapped document's description under DOCUMENTCATEGORY
                                // before navigating.
                                DependencyService.Get<IUserPreferences>().SetString(DOCUMENTCATEGORY, SelectedDocument.DocumentManagementDescription);

                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    IsNavigated = true;
                                    // Pushes this same page model with the document id, which Init
                                    // then treats as a sub-document listing.
                                    await CoreMethods.PushPageModel<MyLearningPageModel>(SelectedDocument.DocumentManagementId, false, false);
                                }
                                else if (App.LocalDBManager.GetSubDocumentDetails().Where(doc => doc.ParentId == SelectedDocument.DocumentManagementId).ToList()?.Count > 0)
                                {
                                    IsNavigated = true;
                                    await CoreMethods.PushPageModel<MyLearningPageModel>(SelectedDocument.DocumentManagementId, false, false);
                                }
                                else
                                {
                                    // The guard stays true while the alert is shown, so further
                                    // taps are ignored until the alert is closed.
                                    IsNavigated = true;
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                                    IsNavigated = false;
                                }
                            }
                            else if (IsSubDocuments)
                            {
                                // In the sub-listing modes the tapped SubDocumentManagement is
                                // passed as-is to MyDocumentsPageModel.
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    IsNavigated = true;
                                    await CoreMethods.PushPageModel<MyDocumentsPageModel>(data, false, false);
                                }
                                else if (App.LocalDBManager.GetSubDocumentDetails().Where(doc => doc.ParentId == ((SubDocumentManagement)data).ParentId).ToList()?.Count > 0)
                                {
                                    IsNavigated = true;
                                    await CoreMethods.PushPageModel<MyDocumentsPageModel>(data, false, false);
                                }
                                else
                                {
                                    IsNavigated = true;
                                    await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                                    IsNavigated = false;
                                }
                            }
                            // Runs after the push completes, and also when no branch matched.
                            ShowProgressDialog(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "ItemTappedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// Pops this page. The finally clears the guard in every case, unlike the push commands,
        /// which leave it set until the page appears again.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            await CoreMethods.PopPageModel(false, true);
                        }

                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "BackCommand");
                    }
                    finally { IsNavigated = false; }
                });
            }
        }
        /// <summary>
        /// Opens the filter popup and dims the page behind it with a black background at 0.1
        /// opacity.
        /// </summary>
        public Command FilterCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        BackgroundColor = Color.FromHex("#000000");
                        ParentPageOpacity = 0.1M;
                        FilterPopup = true;
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "FilterCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Closes the popup and takes the selected curriculum name as the strip search text.
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        BackgroundColor = Color.FromHex("#FFFFFF");
                        ParentPageOpacity = 1;
                        FilterPopup = false;
                        // The index is checked against the bound list. For example, with the list
                        // ["Select"], index 0 yields the localized "Select" text, while -1 or any
                        // index past the end yields an empty string.
                        SearchText = (LearningCurriculumSelectedIndex >= 0 && LearningCurriculumSelectedIndex < LearningCurriculumBind.Count) ? LearningCurriculumBind[LearningCurriculumSelectedIndex] : string.Empty;
                        LoadMandatoryTraining();
                        LoadPopularTraining();
                        LoadRecommendTraining();
                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "SearchCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Closes the popup and restores the background without touching any search value.
        /// </summary>
        public Command CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {

                        ShowProgressDialog(true);
                        BackgroundColor = Color.FromHex("#FFFFFF");
                        ParentPageOpacity = 1;
                        FilterPopup = false;

                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "CancelCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Clears all three picker selections back to -1 but leaves the popup open and SearchText
        /// unchanged.
        /// </summary>
        public Command ClearCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ShowProgressDialog(true);
                        // If a document was selected, this change runs LoadLearningCurriculum
                        // through the setter with a document id of 0.
                        DocumentIDSelectedIndex = -1;
                        LearningCurriculumSelectedIndex = -1;
                        HashtagSelectedIndex = -1;

                        ShowProgressDialog(false);
                    }
                    catch (Exception ex)
                    {
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "CancelCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Opens the full mandatory list by pushing a new instance of this page with "MT". It does
        /// nothing while offline or while a navigation is in progress.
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
                            // The spinner and guard set above stay on after a successful push.
                            // ViewIsAppearing clears both when this page shows again.
                            await CoreMethods.PushPageModel<MyLearningPageModel>("MT", false, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Same flow as MadatoryTrainingCommand, pushing "PT" for the popular list.
        /// </summary>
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
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Same flow as MadatoryTrainingCommand, pushing "RT" for the recommended list.
        /// </summary>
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
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        ShowProgressDialog(false);
                        await GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, PageName + "CategoryItemTappedCommand");
                    }
                });
            }
        }
        /// <summary>
        /// Opens a document from the training items in MyDocumentsPageModel.
        /// </summary>
        public Command ItemDocumentTappedCommand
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
                                IsNavigated = true;
                                await CoreMethods.PushPageModel<MyDocumentsPageModel>(data, false, false);
                            }
                            else
                            {
                                IsNavigated = true;
                                await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok);
                                IsNavigated = false;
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

        /// <summary>
        /// Replaced as a whole by LoadMandatoryTraining. Its count also sets
        /// MadatoryTrainingIsVisible.
        /// </summary>
        ObservableCollection<SubDocumentManagement> _MandatoryItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> MandatoryItems
        {
            get
            {
                return _MandatoryItems;
            }
            set
            {
                if (_MandatoryItems != value)
                {
                    _MandatoryItems = value; RaisePropertyChanged("MandatoryItems");
                }
            }
        }
        /// <summary>
        /// Replaced as a whole by LoadPopularTraining. Its count sets PopularTrainingIsVisible.
        /// </summary>
        ObservableCollection<SubDocumentManagement> _PopularItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> PopularItems
        {
            get
            {
                return _PopularItems;
            }
            set
            {
                if (_PopularItems != value)
                {
                    _PopularItems = value; RaisePropertyChanged("PopularItems");
                }
            }
        }
        /// <summary>
        /// Replaced as a whole by LoadRecommendTraining. Its count sets
        /// RecommendedTrainingIsVisible.
        /// </summary>
        ObservableCollection<SubDocumentManagement> _RecommendedItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> RecommendedItems
        {
            get
            {
                return _RecommendedItems;
            }
            set
            {
                if (_RecommendedItems != value)
                {
                    _RecommendedItems = value; RaisePropertyChanged("RecommendedItems");
                }
            }
        }
        /// <summary>
        /// List shown in both the sub-document and typed-list modes. It is filled by Init for an
        /// int id, or by LoadAssesmentListingDetails otherwise.
        /// </summary>
        ObservableCollection<SubDocumentManagement> _MyLearningTrainingItems = new ObservableCollection<SubDocumentManagement>();
        public ObservableCollection<SubDocumentManagement> MyLearningTrainingItems
        {
            get
            {
                return _MyLearningTrainingItems;
            }
            set
            {
                if (_MyLearningTrainingItems != value)
                {
                    _MyLearningTrainingItems = value; RaisePropertyChanged("MyLearningTrainingItems");
                }
            }
        }
        #region Dynamic Labels

        /// <summary>
        /// Each of these labels calls GetLanguageText on every read, using the resource text as the
        /// fallback.
        /// </summary>
        public string Common_Select => GlobalAlert.GetLanguageText("Common_Select", Resx.AppResources.Common_Select);
        public string PageTitle => GlobalAlert.GetLanguageText("Common_MyLearning", Resx.AppResources.Common_MyLearning);
        public string Common_Back => GlobalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back);
        public string NoRecordsFound => GlobalAlert.GetLanguageText("Common_NoRecordsFound", Resx.AppResources.Common_NoRecordsFound);
        public string Filters => GlobalAlert.GetLanguageText("MobileTag_Filter", Resx.AppResources.Filters);
        public string Clear => GlobalAlert.GetLanguageText("MobileTag_Clear", Resx.AppResources.Clear);
        public string Common_Search => GlobalAlert.GetLanguageText("Common_Search", Resx.AppResources.Search);
        /// <summary>
        /// Cancel and OK come straight from StaticLanguageTags without a lookup.
        /// </summary>
        public string Common_Cancel => StaticLanguageTags.Cancel;
        public string Common_OK => StaticLanguageTags.Ok;
        public string Common_DocumentType => GlobalAlert.GetLanguageText("Common_DocumentType", Resx.AppResources.DocumentType);
        public string Common_LearningCurriculum => GlobalAlert.GetLanguageText("Common_LearningCurriculum", Resx.AppResources.LearningCurriculum);
        public string Common_Hashtagkeyword => GlobalAlert.GetLanguageText("Common_Hashtagkeyword", Resx.AppResources.Hashtag);
        public string SalesTraining => GlobalAlert.GetLanguageText("MobileTag_SalesTraining", Resx.AppResources.SalesTraining);

        #endregion

        #region MyProvider

        /// <summary>
        /// The layout starts enabled. ShowProgressDialog disables it while the spinner is shown.
        /// </summary>
        bool layoutIsEnabled = true;
        bool actIndRunningValue;
        /// <summary>
        /// Raises the change event under both the public and the private name. When set through
        /// ActIndRunning, "ActIndRunning" is therefore raised twice.
        /// </summary>
        bool actIndRunning
        {
            get { return actIndRunningValue; }
            set
            {
                if (actIndRunningValue != value)
                {
                    actIndRunningValue = value;
                    RaisePropertyChanged("ActIndRunning");
                    RaisePropertyChanged("actIndRunning");
                }
            }
        }
        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged("ActIndRunning");
                }
            }
        }
        /// <summary>
        /// Starts at decimal's default of 0, so the layout is fully transparent until the first
        /// ShowProgressDialog call sets it to 1.
        /// </summary>
        decimal layoutRootOpacityValue;
        /// <summary>
        /// Like actIndRunning, it raises the change event under both spellings of its name.
        /// </summary>
        decimal layoutRootOpacity
        {
            get { return layoutRootOpacityValue; }
            set
            {
                if (value != layoutRootOpacityValue)
                {
                    layoutRootOpacityValue = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                    RaisePropertyChanged("layoutRootOpacity");
                }
            }
        }
        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (value != layoutRootOpacity)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }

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
                    RaisePropertyChanged("LayoutIsEnabled");
                }
            }
        }
        /// <summary>
        /// Turns the busy state on or off in one step. Show gives the spinner on, opacity 0.2 and
        /// input disabled; hide gives the spinner off, opacity 1 and input enabled. Calls are not
        /// counted, so the first hide ends the busy state even if another load is still running.
        /// </summary>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;                  //No i18n
                LayoutRootOpacity = show ? .2M : 1M;   //No i18n
                LayoutIsEnabled = !show;               //No i18n
            }
            catch (Exception)
            {
            }
        }



        #endregion
    }
}
