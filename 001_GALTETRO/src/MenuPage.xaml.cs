/*
 * Routes taps on the side menu's list to actions. Most entries push a page model through the bound
 * MenuPageModel's CoreMethods, while others start a data sync, clear the stored sign-in on logout,
 * or switch the saved language. A single isNavigated flag, cleared each time the page appears,
 * lets only one push start until the menu is shown again. Entries that need the server check
 * connectivity first and show a network failure alert instead of navigating. Settings go through
 * the IUserPreferences dependency service, so other pages read the values written here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Connectivity;
using GALTETRO.Global;
using GALTETRO.Resx;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
	{
        /// <summary>
        /// Set to true just before a push and cleared in OnAppearing, so quick repeated taps push
        /// only one page.
        /// </summary>
        private bool isNavigated = false;

        /// <summary>
        /// Casts the binding context on every access, so it always refers to the page model bound
        /// at the moment of the tap.
        /// </summary>
        MenuPageModel pageModel => (MenuPageModel)this.BindingContext;
        StaticLanguageTags staticLanguageTags = new StaticLanguageTags();
        /// <summary>
        /// Shows the offline alerts, passing the page model along with the texts.
        /// </summary>
        GlobalAlert globalAlert = new GlobalAlert();

        public MenuPage()
		{
            // If the XAML fails to load, the exception text is shown in an alert rather than
            // thrown out of the constructor.
            try
            {

                InitializeComponent();
            }
            catch (Exception ex)
            {
                this.DisplayAlert(StaticLanguageTags.ApplicationName, ex.ToString(),
                                      StaticLanguageTags.Close);
            }

           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Coming back to the menu, for example after popping a pushed page, makes the entries
            // tappable again.
            isNavigated = false;
        }

        /// <summary>
        /// Occures on the Selection of the Menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void MenuTapped(object sender, ItemTappedEventArgs e) 
        {
            try
            {
                // Clearing SelectedItem removes the row highlight, so the same entry can be tapped
                // again later.
                MenuItems item = e.Item as MenuItems;
                ((ListView)sender).SelectedItem = null;

                // Entries are matched by PageName against localized resource text. Some branches
                // compare against the upper-invariant form, so those items must carry upper-case
                // names: if the Settings resource is "Settings", its PageName must be "SETTINGS".
                if (item.PageName.Equals(AppResources.Common_ChangePassword))
                {
                    // Connectivity is checked before the flag, so an offline tap always shows the
                    // alert, even while a push is pending.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (isNavigated)
                            return;
                        isNavigated = true;
                        // Stores "N" under FORCE_PWD before the push, so the password page opened
                        // from the menu sees that flag as "N".
                        DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "N");
                        await pageModel.CoreMethods.PushPageModel<ChangePasswordPageModel>();
                    }
                    else
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false);
                    }

                }
                else if (item.PageName.Equals(AppResources.MobileTag_MyProfile))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (isNavigated)
                            return;
                        isNavigated = true;
                        await pageModel.CoreMethods.PushPageModel<StaffDetailsPageModel>();
                    }
                    else
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false);
                    }
                }
                else if (item.PageName.Equals(AppResources.MobileTag_ExamResults))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (isNavigated)
                            return;
                        isNavigated = true;
                        await pageModel.CoreMethods.PushPageModel<MyResultsPageModel>();
                    }
                    else
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false);
                    }
                }
                else if (item.PageName.Equals(AppResources.MobileTag_Settings.ToUpperInvariant()))
                {
                    // Settings and Assessment have no connectivity check and open offline as well.
                    if (isNavigated)
                        return;
                    isNavigated = true;
                    await pageModel.CoreMethods.PushPageModel<SettingsPageModel>();
                }
                else if (item.PageName.Equals(AppResources.Common_Assessment.ToUpperInvariant()))
                {
                    if (isNavigated)
                        return;
                    isNavigated = true;
                    await pageModel.CoreMethods.PushPageModel<ExaminationListingPageModel>();
                }

                else if (item.PageName.Equals(AppResources.MobileTag_SynchronizeData.ToUpperInvariant()))
                {
                    // Sync does not use isNavigated and can be started on every tap. It sends "Y"
                    // on ISRESULTSSYNCING to subscribers, records ISSYNCDATACALLED as "Y", then
                    // starts the platform sync service.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        MessagingCenter.Send<string>("Y", Constants.ISRESULTSSYNCING);
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCDATACALLED, "Y");
                        DependencyService.Get<ISync>().StartSyncService();
                    }
                    else
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false);
                    }
                }
                else if (item.PageName == AppResources.MobileTag_LogOut.ToUpperInvariant())
                {
                    // The flag set here is cleared only by OnAppearing once the app has returned
                    // to the root.
                    if (isNavigated)
                       return;
                    isNavigated = true;
                    // Holds the push device token (an empty string when none is stored), the user
                    // id as text, and a platform code that is filled in next.
                    object[] logoutParams = new object[] { DependencyService.Get<IUserPreferences>().GetString("PushDeviceToken") ?? "", DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID).ToString() , null };

                    // "A" for Android and "I" for every other runtime platform.
                    if (Device.RuntimePlatform == "Android")
                        logoutParams[2] = "A";
                    else
                        logoutParams[2] = "I";

                    // Removes the device token on the server with the values built above, before
                    // the local sign-in data is cleared.
                    App.ServiceManager.DeleteUserDeviceToken(logoutParams);
                    App.ServiceManager.DeleteToken();
                    var ApplicationURL = DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL);
                   
                    // Copies the current login into PREVIOUSUSERLOGIN before LOGIN is emptied.
                    // With the order reversed, the previous login would be stored as an empty
                    // string.
                    DependencyService.Get<IUserPreferences>().SetString(Constants.PREVIOUSUSERLOGIN, DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN));
                    DependencyService.Get<IUserPreferences>().SetString(Constants.LOGIN, string.Empty);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TOKEN, string.Empty);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.PASSWORD, string.Empty);
                    // Resets the language id to 0. The tags are rebuilt afterwards so that later
                    // screens use that setting.
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.CHOOSENLANGUAGE, 0);
                   
                    App.staticLanguageTags = new StaticLanguageTags();
                    App.AppManager.PopToRoot();
                }
                else if (item.PageName.Equals(AppResources.MobileTag_Suggestions.ToUpperInvariant()))
                {
                    
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (isNavigated)
                            return;
                        isNavigated = true;
                        // Records "Suggestions" under FROMPAGE so the feedback page can tell which
                        // route opened it.
                        DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Suggestions");
                        await pageModel.CoreMethods.PushPageModel<FeedbackSuggestionPageModel>();
                    }
                    else
                    {
                        isNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, pageModel, false);
                    }
                }
                else if (item.PageName.Equals(AppResources.Common_Language.ToUpperInvariant()))
                {
                    // Sheet texts come from GetLanguageText, with the resource string given as the
                    // fallback.
                    string ActionSheetTitle = App.GlobalAlertManager.GetLanguageText("Common_Language", AppResources.Common_Language);
                    string CancelStr = App.GlobalAlertManager.GetLanguageText("Common_Cancel", AppResources.Common_Cancel);
                    List<string> resultLanguageName = new List<string>();
                    // Names come from the offline store. The sheet is shown only when at least one
                    // language exists.
                    resultLanguageName = App.OfflineDataAccessManager.GetLanguage().Select(x => x.LanguageName).ToList();
                    if (resultLanguageName?.Count > 0)
                    {
                        string action = await DisplayActionSheet(ActionSheetTitle, CancelStr, null, resultLanguageName.ToArray());
                        // A dismissed sheet yields null or empty, and choosing Cancel returns its
                        // text; both leave the setting unchanged.
                        if (!string.IsNullOrEmpty(action) && !action.Equals(CancelStr))
                        {
                            // Loads the list again to map the chosen name back to its id.
                            List<Language> result = App.OfflineDataAccessManager.GetLanguage();

                            if (result?.Count > 0)
                            {
                                // FirstOrDefault stores the id of the first language with that
                                // name, for example 2 when "French" has id 2, or 0 when nothing
                                // matches.
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.CHOOSENLANGUAGE, result.Where(x => x.LanguageName == action).Select(x => x.LanguageId).FirstOrDefault());
                                
                                //To get the default language when changing languages in settings - to set the registeruser static language.
                                MessagingCenter.Send<string>("GetLanguage", Constants.GETLANGUAGE);
                                // Rebuilt after the new id is stored and GETLANGUAGE is sent, so
                                // the tags pick up the chosen language.
                                App.staticLanguageTags = new StaticLanguageTags();

                                // Rewrites the stored role text in the new language: 4 is admin, 3
                                // trainer, 2 supervisor, 1 normal user. Any other id stores an
                                // empty string under USERTYPE.
                                int userTypeID = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);                               
                                string DesignationText = string.Empty;
                                if (userTypeID.Equals(4))
                                    DesignationText = App.GlobalAlertManager.GetLanguageText("Common_Admin", AppResources.Common_Admin);
                                else if (userTypeID.Equals(3))
                                    DesignationText = App.GlobalAlertManager.GetLanguageText("Common_Trainer", AppResources.Common_Trainer);
                                else if (userTypeID.Equals(2))
                                    DesignationText = App.GlobalAlertManager.GetLanguageText("Common_Supervisor", AppResources.Common_Supervisor);
                                else if (userTypeID.Equals(1))
                                    DesignationText = App.GlobalAlertManager.GetLanguageText("Common_NormalUser", AppResources.Common_NormalUser);

                                DependencyService.Get<IUserPreferences>().SetString(Constants.USERTYPE, DesignationText);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a branch is shown through the page model's alert, tagged with
                // the page name plus "OnAppearing(Page)".
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                                      StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnAppearing(Page)");
            }
        }
    }
}
