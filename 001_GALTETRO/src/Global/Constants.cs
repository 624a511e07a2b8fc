/*
 * Holds app-wide string keys and values used by parts of the app that must agree on identical
 * text: preference, session and bundle keys, search-screen identifiers, alert titles, assessment
 * tab names and exam durations. Most members are const and are compiled into their callers. The
 * search filter names further down are static fields that any code can change while the app runs.
 */
namespace GALTETRO.Global
{
    /// <summary>
    /// Global Class
    /// </summary>
    public static partial class Constants
    {
        #region App key at the time opening application
        public const string testKey = "YOUR_TEST_KEY";

        public const string liveKey = "YOUR_LIVE_KEY";
        #endregion

        #region GlobalConstans
        public const int AudioPlayTime = 180;
        public const string LOGINTEXT = "Logintext";
        public const string DueTime = "DueTime";
        /// <summary>
        /// The value matches the literal "LanguageCode" that PerformanceEnhancementPageModel passes
        /// to SetInt, so code reading through this constant gets the language stored there before
        /// an exam starts.
        /// </summary>
        public const string LanguageCode = "LanguageCode";
        public const string EITHERWITHAPPROVED = "EITHERWITHAPPROVED";
        public const string EVALUATERESULTSEITHER = "EVALUATERESULTSEITHER";
        public const string EVALUATERESULTSREOPEN = "EVALUATERESULTSREOPEN";
        public const string EVALUATERESULTSAPPROVED = "EVALUATERESULTSAPPROVED";
        public const string MYRESULTSSUBMITTED = "MYRESULTSSUBMITTED";
        public const string PDF = "PDF";
        public const string AUDIO = "AUDIO";
        public const string VIDEO = "VIDEO";
        public const string BUILDEDITINGCATEGORYNAME = "BUILDEDITINGCATEGORYNAME";
        public const string STYLEEDITINGCATEGORYNAME = "STYLEEDITINGCATEGORYNAME";
        public const string WORKINGSTAGEEDITINGCATEGORYNAME = "WORKINGSTAGEEDITINGCATEGORYNAME";

        #endregion

        #region For Login

        public const string OFFLINE = "OFFLINE";
        /// <summary>
        /// These keys use lower-case snake_case spellings, unlike the upper-case keys above. A
        /// stored value is found only with exactly these strings.
        /// </summary>
        public const string ACCESSTOKEN = "access_token";
        public const string USERNAME = "User_Name";
        /// <summary>
        /// CREATEDBY and USERNAME share the text "User_Name", so they address the same stored
        /// entry. A write through one is seen through the other.
        /// </summary>
        public const string CREATEDBY = "User_Name";
        public const string LOGINTYPE = "login_type";
        public const string EXPIREIN = "expires_in";
        public const string TOKENTYPE = "token_type";
        public const string DTO_SESSIONID = "SessionID";
        public const string ISFIRSTTIME = "IsFirstTime";       
        #endregion

        #region Transaction
        public const string DCMENDRENDERDATETIME = "DCMENDRENDERDATETIME";
        public const string DCMSTARTRENDERDATETIME = "DCMSTARTRENDERDATETIME";
        public const string DCMSLIDENUMBER = "DCMSLIDENUMBER";
        public const string TOTALTIMERENDER = "PLAYTIME";
        #endregion

        #region Customise Views
        public const string NAMESPACE= "XF_Preferences";

        #endregion

        #region Alerts Title
        public const string Information = "Information!";
        public const string Response = "Response!";
        #endregion

        #region Assessment Tabs
        public const string ASMTAB_INCOMPLETED = "Incomplete"; //Inprogress
        public const string ASMTAB_COMPLETED = "Completed"; //Completed
        public const string ASMTAB_ORDERSCREEN_ANONYMOUSE = "MyAnounmousIdentity";//enable AnonymouseName label and answers list for that person
        public const string ASMTAB_ORDERSCREEN_ANONYMOUSE_EXAM = "MyAnounmousIdentityExam";//enable AnonymouseName Textbox for fill out in exam
        #endregion

        #region BundleKey
        public const string MEDIACATEGORY = "MEDIACATEGORY";
        public const string MEDIAPATH =  "MEDIAPATH";
        public const string CURRENTSTATE =  "CURRENTSTATE";
        public const string MEDIATYPE =  "MEDIATYPE";
        #endregion

        #region SearchScreen
        /// <summary>
        /// Section names for the search screen. These plain words differ from the upper-case media
        /// types PDF, AUDIO and VIDEO above, so the two sets cannot be used in place of each other.
        /// </summary>
        public const string RECENT = "Recent";
        public const string SUGGESTED = "Suggested";
        public const string DOCUMENTS = "Documents";
        public const string VIDEOS = "Videos";
        public const string AUDIOS = "Audios";
        public const string PICTURES = "Pictures";
        public const string SearchTypeReset = "SearchTypeReset";
        public const string SearchInit = "SearchInit";
        public const string SearchResult = "SearchResult";



        /// <summary>
        /// The My and Team assessment searches each have their own reset, init and result
        /// identifiers, so the two screens' search states stay apart.
        /// </summary>
        public const string AssessmentMySearchTypeReset = "AssessmentMySearchTypeReset";
        public const string AssessmentMySearchInit = "AssessmentMySearchInit";
        public const string AssessmentMySearchResult = "AssessmentMySearchResult";

        public const string AssessmentTeamSearchTypeReset = "AssessmentTeamSearchTypeReset";
        public const string AssessmentTeamSearchInit = "AssessmentTeamSearchInit";
        public const string AssessmentTeamSearchResult = "AssessmentTeamSearchResult";

        public const string LibrarySearch = "LibrarySearch";
        public const string AssessmentMySearch = "AssessmentMySearch";
        public const string AssessmentTeamSearch = "AssessmentTeamSearch";
        public const string RankingSearch = "RankingSearch";
        public const string ApplicablemarketScreen = "ApplicablemarketScreen";
        public const string top = "Top Most";
        public const string rest = "Rest Rank";
        public const string PublicScreen = "PublicScreen";
        /// <summary>
        /// These are static fields, not const. They start as "All", or as "Rank not set" and
        /// "Open", and act as shared filter selections that can be changed. Any assignment is seen
        /// by every reader for the rest of the process.
        /// </summary>
        public static string StageName = "All";
        public static string ServiceOfferingName = "All";
        public static string RegionName = "All";
        public static string MarketName = "All";
        public static string RankingStatusName = "All";
        public static string RankingStatus = "Rank not set";
        public static string ExamStatusName = "All";
        public static string ExamStatus = "Open";
        #endregion

        #region Exam Constands
        /// <summary>
        /// Durations are written as hours:minutes:seconds text; for example "00:50:00" is 50
        /// minutes and "01:00:00" is one hour.
        /// </summary>
        public const string Exam_20Minutes = "00:20:00";
        public const string Exam_30Minutes = "00:30:00";
        public const string Exam_40Minutes = "00:40:00";
        public const string Exam_50Minutes = "00:50:00";
        public const string Exam_60Minutes = "01:00:00";
        public const int MaxLimitCount = 1000;
        public const string LimitExceed = "You have more rankings set than Rankings available for your user type, please contact your administrator.";
        #endregion
    }
}
