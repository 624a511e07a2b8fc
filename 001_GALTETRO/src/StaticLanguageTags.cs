namespace GALTETRO

{
    public class StaticLanguageTags
    {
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

        public StaticLanguageTags()
        {
            ApplicationName = App.GlobalAlertManager.GetLanguageText("MobileTag_GALTETRO", Resx.AppResources.MobileTag_GALTETRO);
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
