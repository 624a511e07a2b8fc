/*
 * Holds application-wide settings as properties with no logic of their own. They cover the
 * outgoing mail server and its credentials, SMS sender and provider details, password policy
 * limits, allowed upload types and sizes, and Azure storage options. The nullable ints can leave a
 * limit unset. The bool flags cannot be null and read false until assigned. PasswordLevelId is
 * typed as a string, while PasswordTypeID next to it is a nullable int.
 */
namespace GALTETRO
{
    public class GlobalSetting
    {
        public string AzureFolder { get; set; }
        public int GlobalSettingId { get; set; }

        public string SMTPServerIP { get; set; }

        public int? SendingMailPort { get; set; }

        public bool IsSMTPAuthentication { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string SMSSendorName { get; set; }

        public string SMSProviderURL { get; set; }

        public int? SMSCharacterCount { get; set; }

        public bool IsTruncateExceedingCharacter { get; set; }

        public string PasswordLevelId { get; set; }

        public int? MinimumPasswordLength { get; set; }

        public int? PasswordTypeID { get; set; }

        public bool IsCaseSensitive { get; set; }

        public int? PasswordAgeMinimumDays { get; set; }

        public int? PasswordAgeMaximumDays { get; set; }

        public int? UnsuccessfulLoginPermitCount { get; set; }

        public int? UserInActiveDaysNotification { get; set; }

        public int? PasswordExpiryNotification { get; set; }

        public int? NotReuseLastPasswordDays { get; set; }

        public string AllowedFileType { get; set; }

        public int? AllowedFileSize { get; set; }

        public int? AttachmentSize { get; set; }

        public string FileServerPath { get; set; }

        public string EmailGateway { get; set; }

        public string FromEmailId { get; set; }

        public int? LastKnownPasswordCount { get; set; }

        public bool IsSMSRequired { get; set; }

        public bool IsAzureConnection { get; set; }

        public string AzureConnectionStorage { get; set; }
    }
}
