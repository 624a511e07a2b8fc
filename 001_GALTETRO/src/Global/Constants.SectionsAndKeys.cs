/*
 * Gathers the app's fixed strings in one class: section names, menu identifiers, keys under which
 * settings and user details are stored, role and status words, a question-type enum, and a few
 * exact message texts. No member holds behaviour. Members declared const are compile-time values
 * copied into every place that uses them. Members declared static string are ordinary fields read
 * at run time.
 */
using Xamarin.Essentials;

namespace GALTETRO.Global
{
    /// <summary>
    /// Every member is static or const; the other part of this class is in Constants.cs.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Section names stored as display text. Spaces and spellings are part of each value, so
        /// any comparison against them must match character for character.
        /// </summary>
        public const string Dashboard = "Dashboard";
        public const string Learning = "Learning";
        public const string Assign = "Assign";
        public const string Assesment = "Assesment";
        public const string MyResults = "MyResults";
        public const string Inbox = "Inbox";
        public const string Evaluation = "Evaluation";
        public const string SkillSetView = "Skill Set View";
        public const string ER = "ER";
        public const string RR = "RR";
        public const string MT = "MT";
        public const string PT = "PT";
        public const string RT = "RT";
        public const string ShowQueue = "ShowQueue";
        public const string ISMOBILEQUICKTOURREQUIRED = "IsMobileQuickTourRequired";
        public const string PerformanceEnhancement = "Performance Enhancement";
        public const string PerformanceEnhancementResults = "Performance Enhancement Results";
        public const string Performanceprivilege = "Performanceprivilege";
        /// <summary>
        /// Numbering starts at 1, so default(QuestionareType), which is 0, matches no named member.
        /// Because every number is explicit, reordering the members keeps each one's value
        /// unchanged.
        /// </summary>
        public enum QuestionareType {
            MultipleChoice = 1,
            TrueOrFalse = 2,
            FillBlanks = 3,
            AgreeOrDisagree = 4,
            FreeText = 5
        }

        /// <summary>
        /// Result status codes, the same numbers as the dashboard tiles (4 completed, 6 not attended)
        /// and as MyDocument, whose values are compared with these.
        /// </summary>
        public enum Status
        {
            InProgress = 2,
            Completed = 4,
            NotAttended = 6
        }

        //Storage names for settings

        public static string  APP_URL = nameof(APP_URL);
        /// <summary>
        /// The key texts here can differ from the field names, for example FORCE_PWD is stored as
        /// IsForcePassword. APP_URL just above takes its key from nameof, so renaming that field
        /// would change its key.
        /// </summary>
        public static string FORCE_PWD = "IsForcePassword";
        public static string PASSWORD = "Password";
        public static string PWD_TYPE_ID = "PasswordTypeID";
        public static string ISCASESENSITIVE = "IsCaseSensitive";
        public static string PWD_AGE_MIN_DAYS = "PasswordAgeMinimumDays";
        public static string PWD_AGE_MAX_DAYS = "PasswordAgeMaximumDays";
        public static string UNSUCCESSFULLLOGINATTEMPT = "UnsuccessfulLoginPermitCount";
        public static string USERINACTIVITYDAYSNOTIFICATION = "UserInActiveDaysNotification";
        public static string MIN_PWD_LENGTH = "MinimumPasswordLength";

        /// <summary>
        /// User-profile keys. A value already saved under a key is found again only while that
        /// key's text stays the same, so a field can be renamed but its string should not change.
        /// </summary>
        public static string USERID = "UserId";
        public static string PREVIOUSUSERID = "PreviousUserId";
        public static string FIRSTNAME = "FirstName";
        public static string LASTNAME = "LastName";
        public static string EMAIL = "EmailId";
        public static string LOGIN = "Login";
        public static string USERTYPEDESCRIPTION = "UserTypeDescription";
        public static string LASTLOGINDATE = "LastLoginDate";
        public static string SUCCESS = "SUCCESS";
        /// <summary>
        /// Not a literal: it copies StaticLanguageTags.ApplicationName when Constants is first
        /// initialised. Later changes to that source do not reach this field unless it is
        /// reassigned.
        /// </summary>
        public static string APP_TITLE = StaticLanguageTags.ApplicationName;
        /// <summary>
        /// The key text differs from the field name here (UserType_ID), as it does for PHONE_NO,
        /// which is stored as PhoneNO.
        /// </summary>
        public static string USERTYPEID = "UserType_ID";
        public static string PHONE_NO = "PhoneNO";
        public static string ADDRESS = "Address";
        public static string GENDER = "Gender";
        public static string DESIGNATION = "Designation";
        public static string TEAMDESIGNATION = "TeamDesignation";
        public static string PROFILEPIC = "ProfilePic";
        public static string MARKETID = "MarketId";
        public static string USERASSESSMENTID = "UserAssessmentId";
        public static string PROFILE_PIC_CHANGED = "ProfilePicChanged";

        public static string TEAMUSERID = "TEAMUSERID";
        public static string TEAMUSER_FIRSTNAME = "TEAMFIRSTNAME";
        /// <summary>
        /// The key is TEAMSECONDNAME, not a last-name form, and stored values live under that exact
        /// text.
        /// </summary>
        public static string TEAMUSER_LASTNAME = "TEAMSECONDNAME";
        public static string TOKEN = "TOKEN";
        public static string REFRESHTOKEN = "REFRESHTOKEN";
        /// <summary>
        /// A short key text, From, behind a longer field name.
        /// </summary>
        public static string FROMPAGE = "From";
        public static string OFFSETTIME = "OffSet";
        public static string LASTKNOWNPASSWORDCOUNT = "LastKnownPasswordCount";
        public static string TEAMUSERTYPE = "TeamUserType";
        public static string USERTYPE = "UserType";
        public static string ALLOWEDFILETYPE = "FileType";
        public static string ALLOWEDFILESIZE = "FileSize";
        public static string DOCUMENTCATEGORY = "DocumentCategory";
        /// <summary>
        /// A display separator rather than a key: a bullet with one space on each side, so it can
        /// sit directly between two words.
        /// </summary>
        public static string BULLET = " • ";
        public static string ASSESSMENTTABNAME = "AssessmentTabName";
        public static string SELECTEDUSERID = "SelectedUserId";
        public static string ASSESSMENTSCHEDULEID = "AssessmentScheduleId";
        public static string ISEVALUATION = "IsEvaluation";
        public static string ISPERFORMANCERESULT = "IsPerformanceResult";
        public static string ISSELFEVALUATION = "IsSelfEvaluation";
        public static string ISFEEDBACK = "IsFeedback";
        public static string ISLEVEL = "IsLevel";
        public static string ISSYNCING = "IsSyncing";
        public static string ISRESULTSSYNCING = "IsResultsSyncing";
        public static string ISFEEDBACKAVAILABLE = "IsFeedbackAvailable";
        public static string LASTOFFLINESYNC = "LastOfflineSync";
        public static string OFFLINEASSESSMENTTYPE = "OfflineAssessmentType";
        public static string ISSYNCDATACALLED = "IsSyncDataCalled";
        public static string ISREGIONALLANGUAGESELECTED = "IsRegionalLanguageSelected";
        public static string NONATTENDSYNC = "NonAttendSync";
        public static string NOTIFICATIONTYPE = "NotificationType";
        /// <summary>
        /// The field name and key differ: LevelSecId is stored as NotifyLevelSecId.
        /// </summary>
        public static string LevelSecId = "NotifyLevelSecId";
        public static string NOTIFYASSESSMENTSCHEDULEID = "NotifyAssessmentScheduleId";
        public static string TEAMUSER_PROFILEPIC = "TeamProfilePic";
        public static string GETLANGUAGE = "GetLanguage";
        public static string CHOOSENLANGUAGE = "ChoosenLanguage";
        public static string Timer = "Timer";
        public static string ToolBarItems = "ToolBarItems";
        /// <summary>
        /// These are plain words rather than key names. Being static fields and not const, they
        /// cannot appear as case labels in a switch.
        /// </summary>
        public static string NORMAL = "Normal";
        public static string SUPERVISOR = "Supervisor";
        public static string TRAINER = "Trainer";
        public static string ADMIN = "Admin";
        //MenuIds
        public const string MOBDASHBOARD = "MOBDASHBOARD";
        public const string MOBASSASS = "MOBASSASS";
        public const string MOBMYASS = "MOBMYASS";
        public const string MOBASSRES = "MOBASSRES";
        public const string MOBCOACHRES = "MOBCOACHRES";
        public const string MOBSKILLVIEW = "MOBSKILLVIEW";
        public const string MOBPERFENHANCE = "MOBPERFENHANCE";
        public const string MOBPERFENHANCERES = "MOBPERFENHANCERES";
        public const string MOBMYPROFILE = "MOBMYPROFILE";
        public const string MOBMYLEARN = "MOBMYLEARN";
        public const string MOBNOTIFICATION = "MOBNOTIFICATION";
        public const string MOBMYASSESSMENT = "MOBMYASSESSMENT";
        public const string MOBTEAMASS = "MOBTEAMASS";
        public const string MOBMYCOACH = "MOBMYCOACH";
        public const string MOBTEAMCOACH = "MOBTEAMCOACH";
        public const string MOBMYENHANCE = "MOBMYENHANCE";
        public const string MOBTEAMENHANCE = "MOBTEAMENHANCE";
        public const string MOBASSESSMENT = "MOBASSESSMENT";
        public const string MOBCOACH = "MOBCOACH";
        public const string MOBASSPERFENHANCE = "MOBASSPERFENHANCE";
        public const string MOBMYASSASS = "MOBMYASSASS";
        public const string MOBMYASSTEAMASS = "MOBMYASSTEAMASS";
        public const string MOBASSMYRES = "MOBASSMYRES";
        public const string MOBASSTEAMRES = "MOBASSTEAMRES";
        public const string MOBMYSKILLS = "MOBMYSKILLS";
        public const string MOBTEAMSKILL = "MOBTEAMSKILL";
        public const string MOBCHMYRES = "MOBCHMYRES";
        public const string MOBCHTEAMRES = "MOBCHTEAMRES";
        public const string MOBPERFMYRESULT = "MOBPERFMYRESULT";
        public const string MOBPERFTEAMRES = "MOBPERFTEAMRES";
        public const string MOBPERFMYENHANCE = "MOBPERFMYENHANCE";
        public const string MOBPERFTEAMENHANCE = "MOBPERFTEAMENHANCE";
        public static string ASSESSMENTTYPE = "AssessmentType";
        public static string NETWORKCHANGESTATE = "NetworkChangeState";
        /// <summary>
        /// The lower-case first letter is part of this key's text, unlike most keys here.
        /// </summary>
        public static string EDITASSESSMENT = "editAssessment";
        public const string A = "A";
        public const string B = "B";
        public const string C = "C";
        public const string D = "D";
        public const string E = "E";
        public const string e = "e";
        public const string F = "F";
        public const string G = "G";
        public const string g = "g";
        public const string H = "H";
        public const string I = "I";
        public const string K = "K";
        public const string L = "L";
        public const string M = "M";
        public const string O = "O";
        public const string P = "P";
        public const string Q = "Q";
        public const string R = "R";
        public const string S = "S";
        public const string s = "s";
        public const string T = "T";
        public const string U = "U";
        public const string V = "V";
        public const string W = "W";
        public const string X = "X";
        public const string x = "x";
        public const string N = "N";
        public const string Y = "Y";
        public const string Z = "Z";
        public static string PRIMARYUSERTYPE = "PrimaryUserType";
        public static string SECONDARYUSERTYPE = "SecondaryUserType";
        /// <summary>
        /// ASSESSMENT holds "E" and COACHING holds "V", the same texts as two of the single-letter
        /// constants above, so comparisons against either field of a pair give the same result.
        /// </summary>
        public static string ASSESSMENT = "E";
        public static string COACHING = "V";
        public static string PerformanceEvaluation =" PerformanceEvaluation";
        public static string FILESERVERPATH = "FileServerPath";
        public static string AZURE_FOLDER = "AzureFolder";
        public static string IS_AZURE_CONNECTION = "IsAzureConnection";
        /// <summary>
        /// Two const keys among static ones. ISEVALUATE has its own key text, separate from
        /// ISEVALUATION above.
        /// </summary>
        public const string AssessmentScheduleExamId = "AssessmentScheduleExamId";
        public const string ISEVALUATE = "ISEVALUATE";
        public static string DEFAULTLANGUAGE = "DefaultLanguage";
        public static string PREVIOUSUSERLOGIN = "PreviousUserLogin";
        public static string ISTEAMASSESSMENT = "IsTeamAssessment";
        public static string ISSTATUSTEAMMEMBER = "IsStatusTeamMember";
        public static string ISDASHBOARD = "IsDashboard";
        public static string STATUS = "Status";
        /// <summary>
        /// The key begins in lower case even though the field name is upper case; the stored key is
        /// the string, not the field name.
        /// </summary>
        public static string ISSHOWRESULTACCOUNTABLE = "isShowResultAccountable";
        public static string SELECTEDASSESSMENTID = "SelectedAssessmentId";
        public static string COLOURNAME = "ColourName";
        public static string COLOURVALUE = "ColourValue";

       
        /// <summary>
        /// Whole message texts, not keys. ONEORMOREERRORSOCCURRED holds a complete sentence with
        /// parentheses, so any equality check against it must match every character.
        /// </summary>
        public static string METHODNOTALLOWED = "Method Not Allowed";
        public static string ONEORMOREERRORSOCCURRED = "One or more errors occurred. (No such host is known)";
    }
}
