/*
 * A user's profile as the server returns it (GetUserInfo, team members): name, type, picture
 * (base64 text), markets and the quick-tour flag; the list items show its name, type and picture.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace GALTETRO
{
    public class UserProfileViewModel
    {
        public int UserId { get; set; }
        public int? UserTypeId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Designation { get; set; }
        public string UserType { get; set; }
        public string UserTypeDisplayName { get; set; }
        public string ProfilePicture { get; set; }
        public int ApprovalStatus { get; set; }
        public bool IsMobileQuickTourRequired { get; set; }
        public List<UserMarketDetails> UserMarkets { get; set; }
        public List<MarketDetailsModel> MarketDetails { get; set; }
        public string TileStartColor { get; set; }
        public string TileEndColor { get; set; }

        /// <summary>
        /// Shown as "LastName, FirstName", as the result pages write a member's name.
        /// </summary>
        public string UserName
        {
            get { return LastName + ", " + FirstName; }
        }

        public string UserAvatarText
        {
            get { return string.IsNullOrEmpty(LastName) ? string.Empty : LastName.ToUpper().Substring(0, 1); }
        }

        public bool ProfileAvatarVisible
        {
            get { return !string.IsNullOrEmpty(ProfilePicture); }
        }

        /// <summary>
        /// The picture as an image; the default person image when there is none.
        /// </summary>
        public ImageSource ProfileImage
        {
            get { return App.GlobalAlertManager.ImageSourceConverter(ProfilePicture); }
        }
    }

    /// <summary>
    /// One of the user's markets; the Market table holds the same fields.
    /// </summary>
    public class UserMarketDetails : Market
    {
    }

    /// <summary>
    /// A privilege of the user: its feature code, such as MOBMYASS.
    /// </summary>
    public class UserFeatureRoleGet_Result
    {
        public string Code { get; set; }
    }

    public class MarketSettingViewModel
    {
        public MarketSetting MarketSetting { get; set; }
    }

    public class MarketSetting
    {
        public bool DisplayLearning { get; set; }
        public bool PerformanceEnhancement { get; set; }
    }

    /// <summary>
    /// The culture a locale item names; nothing calls ILocale yet.
    /// </summary>
    public class LocaleItemWithCultureCode
    {
    }
}

namespace GALTETRO.Models
{
    public class ApplicationVersionDetails
    {
        public string MobileMinVersion { get; set; }
    }
}
