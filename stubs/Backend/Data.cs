/*
 * The server stand-in's data: the shape of seed.json, read at start and changed in memory by
 * the endpoints for the rest of the run. Names follow the app's models, so a reply can often
 * be a row as it stands.
 */
using System.Text.Json.Serialization;

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public GlobalSettings GlobalSettings { get; set; }
        /// <summary>PasswordTypeID of the global settings -> the rule code the app checks (A, AN, ANS).</summary>
        public Dictionary<int, string> PasswordTypes { get; set; }
        public int TokenMinutes { get; set; }
        public string MobileMinVersion { get; set; }
        public List<UserType> UserTypes { get; set; }
        public List<User> Users { get; set; }
        public List<Market> Markets { get; set; }
        public List<Language> Languages { get; set; }
        public List<LanguageTag> LanguageTags { get; set; }
        /// <summary>User type id -> the feature codes (MOB...) that the type may use.</summary>
        public Dictionary<int, List<string>> Privileges { get; set; }
        public List<ErrorLog> ErrorLogs { get; set; } = new List<ErrorLog>();
        /// <summary>The mails and text messages the server sends: kept here and printed, as nothing can be sent.</summary>
        public List<Message> Outbox { get; set; } = new List<Message>();
    }

    public class GlobalSettings
    {
        public int GlobalSettingId { get; set; }
        public int? MinimumPasswordLength { get; set; }
        public int? PasswordTypeID { get; set; }
        public bool IsCaseSensitive { get; set; }
        public int? PasswordAgeMinimumDays { get; set; }
        public int? PasswordAgeMaximumDays { get; set; }
        public int? UnsuccessfulLoginPermitCount { get; set; }
        public int? UserInActiveDaysNotification { get; set; }
        public int? PasswordExpiryNotification { get; set; }
        public int? LastKnownPasswordCount { get; set; }
        public string AllowedFileType { get; set; }
        public int? AllowedFileSize { get; set; }
    }

    public class UserType
    {
        public int UserTypeId { get; set; }
        public string Description { get; set; }
    }

    public class User
    {
        public int UserId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        /// <summary>Every password the user has had, the current one last.</summary>
        public List<string> PasswordHistory { get; set; } = new List<string>();
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        public string PhoneNo { get; set; }
        public string Address { get; set; }
        public string Gender { get; set; }
        public string Designation { get; set; }
        public int UserTypeId { get; set; }
        public int SecondaryUserTypeId { get; set; }
        /// <summary>Mobile, Web or Both: a Web user may not use the app.</summary>
        public string AccessType { get; set; }
        public bool IsActive { get; set; }
        /// <summary>0 open, 1 locked (failed logins), 2 locked for no activity.</summary>
        public int LockStatus { get; set; }
        public int FailedAttempts { get; set; }
        public bool IsReset { get; set; }
        public int? SupervisorId { get; set; }
        public List<int> MarketIds { get; set; } = new List<int>();
        public int? DefaultMarketId { get; set; }
        /// <summary>The picture as base64 text.</summary>
        public string ProfilePicture { get; set; }
        /// <summary>Set by SaveQuickTourMobile once the dashboard tour has been shown.</summary>
        public bool IsMobileQuickTourRequired { get; set; }
        /// <summary>Days before the start of the run; turned into the dates below.</summary>
        public int PasswordChangedDaysAgo { set { PasswordChanged = DateTime.Today.AddDays(-value); } }
        public int? LastLoginDaysAgo { set { LastLoginDate = value == null ? null : DateTime.Today.AddDays(-value.Value); } }
        [JsonIgnore] public DateTime PasswordChanged { get; set; }
        [JsonIgnore] public DateTime? LastLoginDate { get; set; }
    }

    public class Market
    {
        public int MarketId { get; set; }
        public string MarketName { get; set; }
        public decimal? TimeZoneHours { get; set; }
        public bool DisplayLearning { get; set; }
        public bool PerformanceEnhancement { get; set; }
    }

    public class Language
    {
        public int LanguageId { get; set; }
        public string LanguageCode { get; set; }
        public string LanguageName { get; set; }
        public string DisplayName { get; set; }
        public string CultureCode { get; set; }
        public bool IsActive { get; set; }
        public bool? IsDefault { get; set; }
    }

    public class LanguageTag
    {
        public int LanguageTagId { get; set; }
        public string KeyWord { get; set; }
        public string DefaultTagText { get; set; }
        public int? LanguageId { get; set; }
        public string TranslationLanguage { get; set; }
    }

    public record ErrorLog(int UserId, string ErrorInformation, string FunctionName, DateTime Time);

    public record Message(string To, string Text);
}
