/*
 * Holds localized texts and fixed names shared across the app. The static string fields are filled
 * only when an instance is constructed, each through App.GlobalAlertManager.GetLanguageText with a
 * resource default. App.GlobalAlertManager must therefore exist first, and the fields stay null
 * until a constructor has run. The constants need no setup, because each equals its own identifier
 * through nameof.
 */
namespace GALTETRO

{
    public class StaticLanguageTags
    {
        /// <summary>
        /// These fields are static, so every construction overwrites the texts that all readers
        /// see. Constructing again after new language tags are stored picks up those tags.
        /// </summary>
        public static string ApplicationName,
             Close,
             NetworkConnectionFailed,
             Ok,
             OldPassword,
             SelectMarket,
             Cancel,
             InvalidConfiguration,
             Later,
             LogIn;

        // Names used as they are: language tag keys and the property names that page models raise.
        public const string ActIndRunning = nameof(ActIndRunning);
        public const string AssessmentDate = nameof(AssessmentDate);
        public const string AssessmentDetails = nameof(AssessmentDetails);
        public const string AssessmentName = nameof(AssessmentName);
        public const string Common_Back = nameof(Common_Back);
        public const string Common_Feedback = nameof(Common_Feedback);
        public const string Common_MyLearning = nameof(Common_MyLearning);
        public const string Common_NoRecordsFound = nameof(Common_NoRecordsFound);
        public const string Common_ViewFeedBack = nameof(Common_ViewFeedBack);
        public const string FeedbackLbl = nameof(FeedbackLbl);
        public const string IsFeedback = nameof(IsFeedback);
        public const string IsLevelQualificationRequired = nameof(IsLevelQualificationRequired);
        public const string IsSectionQualificationRequired = nameof(IsSectionQualificationRequired);
        public const string LayoutIsEnabled = nameof(LayoutIsEnabled);
        public const string LayoutRootOpacity = nameof(LayoutRootOpacity);
        public const string LevelBGColor = nameof(LevelBGColor);
        public const string LevelName = nameof(LevelName);
        public const string MarksBGColor = nameof(MarksBGColor);
        public const string MarksTextColor = nameof(MarksTextColor);
        public const string PercentageTextColor = nameof(PercentageTextColor);
        public const string ScoredMarks = nameof(ScoredMarks);
        public const string ScoredPercentage = nameof(ScoredPercentage);
        public const string SectionWiseMark = nameof(SectionWiseMark);
        public const string TestDate = nameof(TestDate);
        public const string TestName = nameof(TestName);
        /// <summary>
        /// Differs from LayoutRootOpacity only by the case of its first letter, so the two are
        /// distinct strings.
        /// </summary>
        public const string layoutRootOpacity = nameof(layoutRootOpacity);


        /// <summary>
        /// Performs ten lookups in order. A lookup that fails is logged by GetLanguageText and
        /// leaves its field at the resource text.
        /// </summary>
        public StaticLanguageTags()
        {
            ApplicationName = App.GlobalAlertManager.GetLanguageText("MobileTag_GALTETRO", Resx.AppResources.MobileTag_GALTETRO);
            // The lookup key and the resource entry name do not always match; here "Common_Close"
            // pairs with MobileTag_Close.
            Close = App.GlobalAlertManager.GetLanguageText("Common_Close", Resx.AppResources.MobileTag_Close);
            NetworkConnectionFailed = App.GlobalAlertManager.GetLanguageText("MobileTag_NoNetworkConnection", Resx.AppResources.NetworkConnectionFailed);
            Ok = App.GlobalAlertManager.GetLanguageText("Common_OK", Resx.AppResources.Common_OK);
            OldPassword = App.GlobalAlertManager.GetLanguageText("MobileTag_OldPassword", Resx.AppResources.MobileTag_OldPassword);
            SelectMarket = App.GlobalAlertManager.GetLanguageText("MobileTag_PleaseSelectMarket", Resx.AppResources.MobileTag_PleaseSelectMarket);
            Cancel = App.GlobalAlertManager.GetLanguageText("Common_Cancel", Resx.AppResources.Common_Cancel);
            InvalidConfiguration = App.GlobalAlertManager.GetLanguageText("MobileTag_InvalidConfigurationURL", Resx.AppResources.MobileTag_InvalidConfigurationURL);
            Later = App.GlobalAlertManager.GetLanguageText("MobileTag_Later", Resx.AppResources.MobileTag_Later);
            LogIn = App.GlobalAlertManager.GetLanguageText("Common_Login", Resx.AppResources.Common_Login);
        }
    }
}
