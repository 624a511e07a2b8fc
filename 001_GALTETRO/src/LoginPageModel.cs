/*
 * Runs the login screen of a Xamarin.Forms app through FreshMvvm. It signs users in online against
 * the service or offline against a locally stored user record. Init runs first and submits
 * LoginCommand with "AUTO" when the service answers and stored credentials exist. LoginCommand
 * loads global settings, enforces the failed-attempt limit and calls ValidateCredentials, which
 * chains into ValidateLoginDetails and AssigningUserInfo. These share instance fields and
 * IUserPreferences keys that later pages read. The IsNavigated flag guards the commands against
 * re-entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GALTETRO.Encryption;
using GALTETRO.Global;
using GALTETRO.Helpers;
using GALTETRO.Models;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Page model for the login view; besides the login form it hosts the forgot-password popup and
    /// the overlays that dim either layer while work is running.
    /// </summary>
    public class LoginPageModel : FreshBasePageModel
    {
        #region Objects

        /// <summary>
        /// One alert helper is shared by every method here; besides showing dialogs it supplies
        /// localized text lookups and the user-type id mapping used when user info is stored.
        /// </summary>
        GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// isCaseSensitive comes from global settings and decides how ValidateLoginDetails compares
        /// passwords; moveToChangePassword is set by AssigningUserInfo and read by LoginCommand to
        /// choose the change-password page over normal navigation.
        /// </summary>
        bool isCaseSensitive, moveToChangePassword;
        /// <summary>
        /// Filled by GetLanguages with the service's language list; it is also what gets written to
        /// the local store.
        /// </summary>
        List<Language> languages = new List<Language>();
        List<LanguageTagMobileGet_Result> languageTags = new List<LanguageTagMobileGet_Result>();
        /// <summary>
        /// appVersion takes part in the minimum-version check in ValidateCredentials, while
        /// LocalappVersion only feeds the version label text.
        /// </summary>
        string appVersion = AppResources.ApplicationVersion, LocalappVersion = string.Empty;
        /// <summary>
        /// Decrypts the encrypted user-detail fields returned by the service before they are
        /// compared with the typed password or stored.
        /// </summary>
        Encryption.Encryption enDec = new Encryption.Encryption();
        /// <summary>
        /// maxLoginAttempts and inactiveDaysAllowed are filled by GetGlobalSettings and stay 0
        /// until it succeeds; loginAttempts counts failed password checks for the user in
        /// LastUsername and goes back to 0 when another username is entered, a web user is refused,
        /// or a forgot-password request succeeds.
        /// </summary>
        int maxLoginAttempts, inactiveDaysAllowed, loginAttempts;
        /// <summary>
        /// isGlobalSettingsRecieved makes LoginCommand fetch settings only until one fetch
        /// succeeds; isPasswordExpired is set when the server reports a negative password alert and
        /// keeps that user on this page.
        /// </summary>
        public bool isGlobalSettingsRecieved, isPasswordExpired;
        /// <summary>
        /// Prefix for the location text passed with exception alerts, so each alert names the
        /// member of this page that failed.
        /// </summary>
        string pageName = AppResources.Common_Login + "- ";
        /// <summary>
        /// Used by Init to run the permission check before any connectivity or service work.
        /// </summary>
        IDownloadManager downloadManager = DependencyService.Get<IDownloadManager>();

        /// <summary>
        /// Resource texts read once at construction; several carry placeholders such as "[VAR]" or
        /// "[VAR1]" that are replaced with numbers just before display.
        /// </summary>
        string PasswordExpiryInDays = AppResources.PasswordExpiryInDays;
        string InvalidPassword = AppResources.User_InvalidUserNameorPassword;
        string MailSendSuccessfully = AppResources.MailSendSuccessfully;
        string pwd_Forgot = AppResources.GeneratePassword;
        string pwd_Generate = AppResources.SystemPassword;
        string Tag_EnterUsernamAndPassword = AppResources.EnterUsernamAndPassword;
        string Tag_AccountInactive = AppResources.AccountInactive;
        string Tag_EnterUsername = AppResources.EnterUsername;
        string Tag_EnterPassword = AppResources.Common_PleaseenterPassword;
        string Tag_MobileAccessDenied = AppResources.MobileAccessDenied;
        string Tag_VersionMisMatch = AppResources.VersionMisMatch;
        string Tag_InvalidUsername = AppResources.User_InvalidUserNameorPassword;
        string Tag_InvalidUserNameorPassword = AppResources.User_InvalidUserNameorPassword;
        string Tag_AccountLocked = AppResources.MobileTag_YouraccounthasbeenlockedforsecurityreasonscontactSOLVATIAAdministrator;
        string Tag_LoginMaxAttemptsReached = AppResources.MobileTag_ReachedMaximumLoginAttemptsAccounthasbeenlocked;
        string Tag_PasswordExpiryToday = AppResources.PasswordExpiryToday;
        string Tag_AccountLockedForNoActivity = AppResources.MobileTag_Youraccounthasbeenlocked;
        string Tag_PasswordExpired = AppResources.MobileTag_YourPasswordhasbeenexpired;
        string Tag_NoSettings = AppResources.MobileTag_NoSettingsConfigured;

        #endregion

        #region	Properties

        /// <summary>
        /// Starts true but the constructor switches it off, so the settings area is hidden when the
        /// page first appears.
        /// </summary>
        bool isSettingsVisible = true;
        public string Tag_Back
        {
            // Looks up the localized "Common_Back" text and falls back to the bundled resource
            // when no language text is found.
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }
        /// <summary>
        /// Like the other properties here, the setter returns early on an unchanged value, so
        /// bindings are only notified about real changes.
        /// </summary>
        public bool IsSettingsVisible
        {
            get
            {
                return isSettingsVisible;
            }
            set
            {
                if (isSettingsVisible == value) return;
                isSettingsVisible = value; RaisePropertyChanged();
            }
        }
        bool forgotPasswordVisiblity;
        /// <summary>
        /// Visibility of the forgot-password popup; the constructor and ResetPasswordDialog both
        /// set it false.
        /// </summary>
        public bool ForgotPasswordVisiblity
        {
            get
            {
                return forgotPasswordVisiblity;
            }
            set
            {
                if (forgotPasswordVisiblity == value) return;
                forgotPasswordVisiblity = value; RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Bound to the username entry; Init and ValidateCredentials also fill it from preferences,
        /// and rejected logins clear it.
        /// </summary>
        private string username = string.Empty;
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                if (username != value)
                {
                    username = value;
                    RaisePropertyChanged();
                }
            }
        }
        string lastUsername = string.Empty;
        /// <summary>
        /// Remembers which username the attempt counter belongs to; LoginCommand compares it
        /// case-insensitively with Username and restarts the count when they differ.
        /// </summary>
        public string LastUsername
        {
            get
            {
                return lastUsername;
            }
            set
            {
                if (lastUsername != value)
                {
                    lastUsername = value;
                    RaisePropertyChanged();
                }
            }
        }
        string password = string.Empty;
        /// <summary>
        /// Bound to the password entry and, like Username, refilled from preferences for automatic
        /// logins and cleared when validation rejects the user.
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (password != value)
                {
                    password = value;
                    RaisePropertyChanged();
                }
            }
        }
        string userPasswordInput = "";
        /// <summary>
        /// Holds the value typed in the forgot-password popup: an email, a mobile number or a past
        /// password depending on the selected option. It is cleared whenever the option changes or
        /// the request fails validation.
        /// </summary>
        public string UserPasswordInput
        {
            get
            {
                return userPasswordInput;
            }
            set
            {
                if (userPasswordInput != value)
                {
                    userPasswordInput = value;
                    RaisePropertyChanged();
                }
            }
        }
        private bool forgotPasswordIsPassword;
        /// <summary>
        /// True only when an option other than 0 or 1 is selected, that is when the popup input is
        /// a past password rather than an email or phone number.
        /// </summary>
        public bool ForgotPasswordIsPassword
        {
            get
            {
                return forgotPasswordIsPassword;
            }
            set
            {
                if (forgotPasswordIsPassword != value)
                {
                    forgotPasswordIsPassword = value;
                    RaisePropertyChanged();
                }
            }
        }
        string forgotUsername = string.Empty;
        /// <summary>
        /// Username entered in the forgot-password popup; sent with the request and cleared on
        /// validation failure or reset.
        /// </summary>
        public string ForgotUsername
        {
            get
            {
                return forgotUsername;
            }
            set
            {
                if (forgotUsername != value)
                {
                    forgotUsername = value;
                    RaisePropertyChanged();
                }
            }
        }
        private decimal _popUpOpacity;
        /// <summary>
        /// The private and public opacity properties wrap the same field; the private setter raises
        /// notifications under both names, so a binding to either spelling updates.
        /// </summary>
        private decimal popUpOpacity
        {
            get { return _popUpOpacity; }
            set
            {
                if (_popUpOpacity == value)
                    return;
                _popUpOpacity = value;
                RaisePropertyChanged(nameof(PopUpOpacity));
                RaisePropertyChanged(nameof(popUpOpacity));
            }
        }
        /// <summary>
        /// The public setter raises PopUpOpacity even when the value did not change, unlike the
        /// other public setters in this class.
        /// </summary>
        public decimal PopUpOpacity
        {
            get { return popUpOpacity; }
            set
            {
                if (popUpOpacity != value)
                {
                    popUpOpacity = value;
                    RaisePropertyChanged(nameof(popUpOpacity));
                }
                RaisePropertyChanged(nameof(PopUpOpacity));
            }
        }
        int forgotPasswordSelectedIndex;
        /// <summary>
        /// Index of the chosen recovery option: 0 sets the email placeholder, 1 the mobile-number
        /// placeholder, and any other value the last-password placeholder with masked input.
        /// </summary>
        public int ForgotPasswordSelectedIndex
        {
            get { return forgotPasswordSelectedIndex; }
            set
            {
                if (forgotPasswordSelectedIndex != value)
                {
                    try
                    {
                        if (value == 0)
                        {
                            ForgotPasswordIsPassword = false;
                            ForgotPasswordPlaceHolder = AppResources.MobileTag_Email;
                        }
                        else if (value == 1)
                        {
                            ForgotPasswordIsPassword = false;
                            ForgotPasswordPlaceHolder = AppResources.MobileTag_MobileNumber;
                        }
                        else
                        {
                            ForgotPasswordIsPassword = true;
                            string SeedText = AppResources.LastPassword; ;
                            // For the last-password option the stored LASTKNOWNPASSWORDCOUNT
                            // replaces "[VAR]" in the seed text; a stored count of 3, for example,
                            // puts "3" where "[VAR]" stood.
                            if (string.IsNullOrEmpty(DependencyService.Get<IUserPreferences>().GetInt(Constants.LASTKNOWNPASSWORDCOUNT).ToString()))
                            {
                                ForgotPasswordPlaceHolder = SeedText.Replace("[VAR]", string.Empty);
                            }
                            else
                            {
                                ForgotPasswordPlaceHolder = SeedText.Replace("[VAR]", DependencyService.Get<IUserPreferences>().GetInt(Constants.LASTKNOWNPASSWORDCOUNT).ToString());
                            }
                        }
                        // The backing field changes only after the placeholder work succeeds, and
                        // clearing the input keeps text typed for one option from being submitted
                        // under another.
                        forgotPasswordSelectedIndex = value;
                        UserPasswordInput = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(ForgotPasswordSelectedIndex));
                    }
                    // Raised even after an exception, when the field still holds the old index, so
                    // the view re-reads the index that is actually in effect.
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Initial placeholder used until ForgotPasswordSelectedIndex changes; because the setter
        /// only reacts to a change, picking index 0 first leaves this text in place.
        /// </summary>
        string forgotPasswordPlaceHolder = "Email";
        public string ForgotPasswordPlaceHolder
        {
            get { return forgotPasswordPlaceHolder; }
            set
            {
                if (forgotPasswordPlaceHolder != value)
                {
                    forgotPasswordPlaceHolder = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Re-entry guard shared by the commands: each does nothing while it is true. It is set
        /// when a command starts and released on failure, on cancellation, or when this view
        /// appears or disappears, so a successful navigation leaves it set until the user returns.
        /// </summary>
        public bool isNavigated;
        public bool IsNavigated
        {
            get { return isNavigated; }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged();
                }
            }
        }
        string configureServiceURL = "https://";
        public string ConfigureServiceURL
        {
            get { return configureServiceURL; }
            set
            {
                if (configureServiceURL != value)
                {
                    configureServiceURL = value;
                    RaisePropertyChanged();
                }
            }
        }
        bool localeVisible;
        public bool LocaleVisible
        {
            get { return localeVisible; }
            set
            {
                if (localeVisible != value)
                {
                    localeVisible = value;
                    RaisePropertyChanged();
                }
            }
        }
        #endregion

        #region Constructor
        public LoginPageModel()
        {
            try
            {
                // Shown only through the version label text; the login version check uses
                // appVersion instead.
                LocalappVersion = "5.2.01";
                // APP_URL is seeded only while nothing is stored, taking the GALTETRO_APP_URL
                // environment variable when set and a built-in default otherwise; a URL saved
                // later through settings is never overwritten here.
                if (string.IsNullOrEmpty(DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL)))
                    DependencyService.Get<IUserPreferences>().SetString(Constants.APP_URL, Environment.GetEnvironmentVariable("GALTETRO_APP_URL") ?? "https://assessment-backend.example");
                // Initial visual state: settings and forgot-password popup hidden, popup layer
                // transparent, main layout fully opaque.
                IsSettingsVisible = false;
                ConfigureServiceURL = DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL);
                ForgotPasswordVisiblity = false;
                SecLayoutRootOpacity = 0;
                LayoutRootOpacity = 1;
                PopUpOpacity = 1;
            }
            catch (Exception ex)
            {
                globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Constructor");
            }
        }
        #endregion

        #region Applifecyles

        /// <summary>
        /// Called by FreshMvvm when this page is pushed. Credentials and URL come from preferences
        /// first, permissions are checked, then either the offline path or the online service check
        /// runs; the finally block hides the overlay on every exit.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                // On a rooted device preferences are wiped and the app is closed, but both run
                // later on the main thread through BeginInvokeOnMainThread, so the rest of Init
                // keeps running until that queued work executes.
                if (DependencyService.Get<IUtils>().CheckDeviceIsRooted())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Preferences.Clear();
                            DependencyService.Get<IUtils>().CloseApplication();
                        }
                        catch (Exception) { }
                    });
                }
                Username = DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN) ?? string.Empty;
                Password = DependencyService.Get<IUserPreferences>().GetString(Constants.PASSWORD) ?? string.Empty;
                ConfigureServiceURL = DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL);

                await downloadManager.PermisssionsCheck();

                // Offline, only stored credentials that match a locally saved user let the app
                // continue; with no stored credentials Init returns and leaves the form for manual
                // entry.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password))
                    {
                        ShowProgressDialog(true);
                        // Awaiting a short delay yields so the overlay can render before the
                        // synchronous local lookup runs.
                        await Task.Delay(40);
                        User userData = GetUserOfflineData(Username, Password);
                        if (userData != null)
                        {
                            // The local record's login, password and id are written back, so later
                            // pages read the same keys an online login would have set.
                            DependencyService.Get<IUserPreferences>().SetString(Constants.LOGIN, userData.Login);
                            DependencyService.Get<IUserPreferences>().SetString(Constants.PASSWORD, userData.Password);
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.USERID, userData.UserId);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                ShowProgressDialog(true);
                                await Task.Delay(40);
                                DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "N");
                                // With App.IsfromNavigation set the offline user is not sent to
                                // the home page; a network-failure alert is shown instead.
                                if (!App.IsfromNavigation)
                                {
                                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                    //dasboard navigation
                                    await CoreMethods.PushPageModel<HomePageModel>(false);
                                }
                                else
                                {
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                                }
                                ShowProgressDialog(false);
                            });
                        }
                        else
                        {
                            ShowProgressDialog(false);
                        }
                        ShowProgressDialog(false);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                ShowProgressDialog(true);
                await Task.Delay(40);
                if (ConfigureServiceURL.Equals("https://", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(ConfigureServiceURL))
                {
                    ShowProgressDialog(false);
                    await new GlobalAlert().DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.InvalidConfiguration, StaticLanguageTags.Ok, this, false, string.Empty);
                    IsNavigated = false;
                    return;
                }
                // The reply of this service call is compared with "WORLD" ignoring case; any other
                // reply is reported as an invalid configuration.
                var serviceManagerData = await App.ServiceManager.World(ConfigureServiceURL);

                if (serviceManagerData.Equals("WORLD", StringComparison.OrdinalIgnoreCase))
                {
                    // Credentials are re-read here and Init stops if either is missing. Otherwise
                    // LoginCommand runs with "AUTO", which ValidateCredentials uses to reload
                    // stored credentials and to skip the switch-user prompt.
                    Username = DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN) ?? string.Empty;
                    Password = DependencyService.Get<IUserPreferences>().GetString(Constants.PASSWORD) ?? string.Empty;
                    if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                    {
                        return;
                    }
                    // Execute returns once the async handler reaches its first await, so the
                    // finally block below may hide the overlay while the login is still running;
                    // LoginCommand shows it again in its next steps.
                    LoginCommand.Execute("AUTO");
                }
                else
                {
                    await new GlobalAlert().DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.InvalidConfiguration, StaticLanguageTags.Ok, this, false, string.Empty);
                    IsNavigated = false;
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(Init));
            }
            finally
            {
                // Runs on every path, including the early returns above, so the form is never left
                // dimmed and disabled by Init.
                ShowProgressDialog(false);
            }
        }

        /// <summary>
        /// Each time the page shows, the navigation guard is released and the app-wide logged-in
        /// flag is cleared, so coming back to this page allows a fresh login.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                IsNavigated = false;
                App.IsloggedIn = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(ViewIsAppearing));
            }
        }
        /// <summary>
        /// Releasing the guard on disappear as well means a page pushed from here does not leave
        /// the commands locked when the user comes back.
        /// </summary>
        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            try
            {
                IsNavigated = false;
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsDisAppearing");
            }
        }
        #endregion


        #region Commands

        /// <summary>
        /// The getter builds a new Command on every read; the command's state lives in the page
        /// model fields, not in the Command object.
        /// </summary>
        public Command ForgotPasswordRequestCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            // The secondary overlay belongs to the popup, so the main layout is
                            // hidden while the request runs.
                            ShowSecProgressDialog(true);
                            IsNavigated = true;
                            // The validator returns Constants.SUCCESS or a message to show; a
                            // failed validation clears both popup inputs.
                            var ReturnString = ForgotPasswordValidation.Validator(ForgotUsername, ForgotPasswordSelectedIndex, UserPasswordInput);
                            if (ReturnString.Equals(Constants.SUCCESS, StringComparison.OrdinalIgnoreCase))
                            {
                                var selectedvaluetype = string.Empty;
                                // The option index becomes the one-letter type code sent to the
                                // service: 0 gives "E", 1 gives "M", 2 gives "P", and any other
                                // index sends an empty code.
                                if (ForgotPasswordSelectedIndex == 0)
                                {
                                    selectedvaluetype = "E";
                                }
                                else if (ForgotPasswordSelectedIndex == 1)
                                {
                                    selectedvaluetype = "M";
                                }
                                else if (ForgotPasswordSelectedIndex == 2)
                                {
                                    selectedvaluetype = "P";
                                }

                                ReturnString = await App.ServiceManager.SendForgotPassword(ForgotUsername, UserPasswordInput, selectedvaluetype);
                                // The exact "SUCCESS" check must come first: it shows the
                                // mail-sent message. A reply that contains "SUCCESS:" carries a
                                // generated password, so the prefix is removed and the rest is
                                // shown, e.g. "SUCCESS:abc" displays "abc". Any other reply is
                                // shown as it is.
                                if (ReturnString.Equals(Constants.SUCCESS, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Success clears the failed-attempt counter and closes the
                                    // popup before the alert, so the user can try logging in again
                                    // straight away.
                                    loginAttempts = 0;
                                    ShowSecProgressDialog(false);
                                    ResetPasswordDialog();
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, MailSendSuccessfully, StaticLanguageTags.Ok, this, false, string.Empty);
                                }
                                else if (ReturnString.Contains("SUCCESS:"))
                                {
                                    var genPass = ReturnString.Replace("SUCCESS:", string.Empty);
                                    loginAttempts = 0;
                                    ShowSecProgressDialog(false);
                                    ResetPasswordDialog();
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, pwd_Generate + "\t:\t" + genPass + "\r\n\n" + pwd_Forgot, StaticLanguageTags.LogIn, this, false, string.Empty);
                                }
                                else
                                {
                                    ShowSecProgressDialog(false);
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ReturnString, StaticLanguageTags.Ok, this, false, string.Empty);
                                }
                            }
                            else
                            {
                                ForgotUsername = string.Empty;
                                UserPasswordInput = string.Empty;
                                ShowSecProgressDialog(false);
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ReturnString, StaticLanguageTags.Ok, this, false, string.Empty);
                            }
                            // Released after every completed path, including service-side
                            // refusals, so the request can be retried.
                            IsNavigated = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        // The popup overlay is also turned off here, otherwise an exception would
                        // leave the parent layout hidden.
                        IsNavigated = false;
                        ShowSecProgressDialog(false);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(ForgotPasswordRequestCommand));
                    }
                });
            }
        }
        public Command ConfigureCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // USERID is zeroed before settings open, so the settings page runs without
                        // a signed-in user id; the guard stays set until this page reappears.
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.USERID, 0);
                            await CoreMethods.PushPageModel<SettingsPageModel>(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(ConfigureCommand));
                    }

                });
            }
        }

        /// <summary>
        /// The command parameter is "AUTO" when Init triggers it and whatever the view binds
        /// otherwise; it is passed on unchanged to ValidateCredentials.
        /// </summary>
        public Command LoginCommand
        {
            get
            {
                return new Command(async (data) =>
                {
                    try
                    {
                        // The overlay is shown even when the guard blocks re-entry; the finally
                        // block hides it on every exit.
                        ShowProgressDialog(true);
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password))
                            {
                                // Both sides are upper-cased and compared ignoring case, so
                                // "user1" and "USER1" count as the same user and keep the counter,
                                // while a new name restarts it at 0.
                                if (!Username.ToUpperInvariant().Equals(LastUsername.ToUpperInvariant(), StringComparison.OrdinalIgnoreCase))
                                {
                                    loginAttempts = 0;
                                    LastUsername = Username;
                                }

                                // The offline path mirrors Init: a matching local record signs the
                                // user in without contacting the service, otherwise an
                                // invalid-credentials alert is shown. Its return skips every
                                // online check, including the attempt limit.
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    User userData = GetUserOfflineData(Username, Password);
                                    if (userData != null)
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.LOGIN, userData.Login);
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.PASSWORD, userData.Password);
                                        DependencyService.Get<IUserPreferences>().SetInt(Constants.USERID, userData.UserId);
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "N");
                                            if (!App.IsfromNavigation)
                                            {
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                                //dasboard navigation
                                                await CoreMethods.PushPageModel<HomePageModel>(false);
                                            }
                                            else
                                            {
                                                IsNavigated = false;
                                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, string.Empty);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        IsNavigated = false;
                                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                                    }

                                    return;
                                }
                                ShowProgressDialog(true);
                                await Task.Delay(40);

                                // Settings are fetched until one fetch succeeds; if it fails the
                                // flag stays false, so the attempt limit below is not applied on
                                // this tap and the next tap tries again.
                                if (!isGlobalSettingsRecieved)
                                {
                                    await GetGlobalSettings();
                                    ShowProgressDialog(true);
                                }

                                // With a limit of 3, three failed password checks leave
                                // loginAttempts at 3, so the next tap updates the lock status on
                                // the service and shows the max-attempts message without sending
                                // credentials. The counter is not increased here, so later taps
                                // hit the same branch.
                                if (isGlobalSettingsRecieved && loginAttempts >= maxLoginAttempts)
                                {
                                    if (loginAttempts == maxLoginAttempts)
                                    {
                                        await App.ServiceManager.UpdateLockStatus(Username);
                                    }
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_LoginMaxAttemptsReached, StaticLanguageTags.Ok, this, false, string.Empty);
                                    return;
                                }


                                // ValidateCredentials shows its own alerts for each failure; a
                                // false result here only releases the guard.
                                if (await ValidateCredentials(data))
                                {
                                    ShowProgressDialog(true);
                                    await Task.Delay(40);

                                    // GetLanguages is async void and cannot be awaited, so
                                    // languages and tags load in the background while this handler
                                    // goes on to navigation.
                                    GetLanguages(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID));

                                    var userTypeId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERTYPEID);
                                    string userType = string.Empty;
                                    // USERTYPEID, written by AssigningUserInfo, maps to a
                                    // localized label: 4 admin, 3 trainer, 2 supervisor, 1 normal
                                    // user; any other id stores an empty string.
                                    if (userTypeId.Equals(4))
                                    {
                                        userType = globalAlert.GetLanguageText("Common_Admin", AppResources.Common_Admin);
                                    }
                                    else if (userTypeId.Equals(3))
                                    {
                                        userType = globalAlert.GetLanguageText("Common_Trainer", AppResources.Common_Trainer);
                                    }
                                    else if (userTypeId.Equals(2))
                                    {
                                        userType = globalAlert.GetLanguageText("Common_Supervisor", AppResources.Common_Supervisor);
                                    }
                                    else if (userTypeId.Equals(1))
                                    {
                                        userType = globalAlert.GetLanguageText("Common_NormalUser", AppResources.Common_NormalUser);
                                    }

                                    DependencyService.Get<IUserPreferences>().SetString(Constants.USERTYPE, userType);
                                    // A reset account or an accepted expiry prompt leads to the
                                    // change-password page with FORCE_PWD "Y"; an expired password
                                    // the user postponed keeps them here; otherwise FORCE_PWD
                                    // becomes "N" and normal navigation follows.
                                    if (moveToChangePassword)
                                    {
                                        ///change password
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "Y");
                                        await CoreMethods.PushPageModel<ChangePasswordPageModel>(false);

                                    }
                                    else if (isPasswordExpired)
                                    {
                                        // The guard was already released by AssigningUserInfo
                                        // after its prompt, so the form stays usable when the
                                        // handler stops here.
                                        return;
                                    }
                                    else
                                    {
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "N");
                                        //Navigate to page
                                        DependencyService.Get<IUserPreferences>().SetString(Constants.FORCE_PWD, "N");
                                        // Without App.IsfromNavigation the user goes to the home
                                        // page; with it the target page is chosen from the stored
                                        // NOTIFICATIONTYPE.
                                        if (!App.IsfromNavigation)
                                        {
                                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISSYNCING, "N");
                                            //dasboard navigation
                                            await CoreMethods.PushPageModel<HomePageModel>(false);
                                        }
                                        else
                                        {
                                            AssessmentDetails GetAssessmentDetailsResult = null;
                                            // Assessment details are fetched only while connected;
                                            // if they are not fetched, the "A"/"AE" branch below
                                            // navigates nowhere.
                                            if (CrossConnectivity.Current.IsConnected)
                                            {
                                                GetAssessmentDetailsResult = await App.ServiceManager.GetAssessmentDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), DependencyService.Get<IUserPreferences>().GetInt(Constants.USERASSESSMENTID));
                                            }

                                            var preference = DependencyService.Get<IUserPreferences>().GetString(Constants.NOTIFICATIONTYPE);
                                            // For "A" or "AE": a status below 3 opens the
                                            // examination list for every user; status 4 opens my
                                            // results for the assigned user and evaluation results
                                            // for others; status 3 or above 4 stays on this page.
                                            if (preference.Equals("A", StringComparison.OrdinalIgnoreCase) || preference.Equals("AE", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (GetAssessmentDetailsResult != null)
                                                {
                                                    if (GetAssessmentDetailsResult.IsAssignedUser)
                                                    {
                                                        var status = GetAssessmentDetailsResult.StatusId;
                                                        if (status < 3)
                                                        {
                                                            await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                                        }
                                                        else if (status == 4)
                                                        {
                                                            await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var status = GetAssessmentDetailsResult.StatusId;
                                                        if (status < 3)
                                                        {
                                                            await CoreMethods.PushPageModel<ExaminationListingPageModel>(false);
                                                        }
                                                        else if (status == 4)
                                                        {
                                                            await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                                        }
                                                    }

                                                }
                                            }
                                            else if (preference.Equals("FL", StringComparison.OrdinalIgnoreCase))
                                            {
                                                // "FL" and "FS" both open the feedback page for the
                                                // schedule in NOTIFYASSESSMENTSCHEDULEID. The shared
                                                // LevelSecId value becomes LevelId with ISLEVEL "Y"
                                                // for FL and SectionId with ISLEVEL "N" for FS, and
                                                // FROMPAGE is set to "Results" in both.
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "Y");
                                                ReportAndResultListingModel reportAndResultListingModel = new ReportAndResultListingModel();
                                                reportAndResultListingModel.LevelId = DependencyService.Get<IUserPreferences>().GetInt(Constants.LevelSecId);
                                                reportAndResultListingModel.AssessmentScheduleId = DependencyService.Get<IUserPreferences>().GetInt(Constants.NOTIFYASSESSMENTSCHEDULEID);
                                                await CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(reportAndResultListingModel, false, false);
                                            }
                                            else if (preference.Equals("FS", StringComparison.OrdinalIgnoreCase))
                                            {
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                                                DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "N");
                                                ReportAndResultListingModel reportAndResultListingModel = new ReportAndResultListingModel();
                                                reportAndResultListingModel.SectionId = DependencyService.Get<IUserPreferences>().GetInt(Constants.LevelSecId);
                                                reportAndResultListingModel.AssessmentScheduleId = DependencyService.Get<IUserPreferences>().GetInt(Constants.NOTIFYASSESSMENTSCHEDULEID);
                                                await CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(reportAndResultListingModel, false, false);
                                            }
                                            else if (preference.Equals("ER", StringComparison.OrdinalIgnoreCase))
                                            {
                                                await CoreMethods.PushPageModel<EvaluationResultsPageModel>(false);
                                            }
                                            else if (preference.Equals("AC", StringComparison.OrdinalIgnoreCase))
                                            {
                                                await CoreMethods.PushPageModel<MyResultsPageModel>(false);
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    IsNavigated = false;
                                }
                            }
                            else
                            {
                                // A missing username, a missing password or both all give the same
                                // invalid-credentials alert and release the guard.
                                if (string.IsNullOrEmpty(Username) && string.IsNullOrEmpty(Password))
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                                    return;
                                }
                                if (string.IsNullOrEmpty(Username))
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                                    return;
                                }
                                if (string.IsNullOrEmpty(Password))
                                {
                                    IsNavigated = false;
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the flow releases the guard so the user can retry, and
                        // the finally block restores the layout.
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(LoginCommand));
                    }
                    finally
                    {
                        ShowProgressDialog(false);
                    }
                });
            }
        }
        #endregion



        #region	Functions
        /// <summary>
        /// Returns true only from the success path, which stores the offline copy and the user id.
        /// Every other path shows its own alert and falls through to isValid, which stays false.
        /// </summary>
        public async Task<bool> ValidateCredentials(object LoginType = null)
        {
            var isValid = false;
            try
            {
                // For an automatic login the entry fields are refreshed from preferences, but only
                // when a stored login exists.
                if (!string.IsNullOrEmpty(DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN) ?? string.Empty))
                {
                    if ((LoginType?.ToString() ?? string.Empty) == "AUTO")
                    {
                        Username = DependencyService.Get<IUserPreferences>().GetString(Constants.LOGIN) ?? string.Empty;
                        Password = DependencyService.Get<IUserPreferences>().GetString(Constants.PASSWORD) ?? string.Empty;
                    }
                }

                // Service pre-check: an empty reply or "SUCCESS" lets the login continue; any
                // other text is shown as the reason, the form is cleared and false is returned.
                var returnResult = await App.ServiceManager.ValidateUnsuccessLogin(Username, Password);
                if (!string.IsNullOrEmpty(returnResult))
                {
                    if (!returnResult.Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, returnResult, StaticLanguageTags.Ok, this, false, string.Empty);
                        Username = string.Empty;
                        Password = string.Empty;
                        return false;
                    }
                }
                // Manual logins only: when a different user, compared in lower case, last used
                // this device, the user must confirm that user's assessment will be deleted;
                // answering No clears the form and stops.
                if ((LoginType?.ToString() ?? string.Empty) != "AUTO")
                {
                    if (!string.IsNullOrEmpty(DependencyService.Get<IUserPreferences>().GetString(Constants.PREVIOUSUSERLOGIN)))
                    {
                        if (DependencyService.Get<IUserPreferences>().GetString(Constants.PREVIOUSUSERLOGIN).ToLower() != Username.ToLower())
                        {
                            if (await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, "Assessment found for the user " + DependencyService.Get<IUserPreferences>().GetString(Constants.PREVIOUSUSERLOGIN) + ",  by logging in " + DependencyService.Get<IUserPreferences>().GetString(Constants.PREVIOUSUSERLOGIN) + " assessment will be deleted. Please click Yes to continue, No to logout.", "Yes", "No"))
                            {
                                // The service URL is read before ClearData.ClearAll and written
                                // back after it, and LASTOFFLINESYNC is blanked; global settings
                                // are then fetched again.
                                var applicationUrl = DependencyService.Get<IUserPreferences>().GetString(Constants.APP_URL);
                                ClearData.ClearAll();
                                DependencyService.Get<IUserPreferences>().SetString(Constants.APP_URL, applicationUrl);
                                DependencyService.Get<IUserPreferences>().SetString(Constants.LASTOFFLINESYNC, string.Empty);
                                await GetGlobalSettings();
                            }
                            else
                            {
                                Username = string.Empty;
                                Password = string.Empty;
                                return false;
                            }
                        }

                    }
                }

                // The token request uses the "password" grant. When it returns null,
                // GetUserDetails gets an empty token and the stored tokens are left unchanged.
                var tokenResult = await App.ServiceManager.GetToken(Username, Password, "password");
                if (tokenResult != null)
                {
                    DependencyService.Get<IUserPreferences>().SetString(Constants.TOKEN, tokenResult.access_token);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.REFRESHTOKEN, tokenResult.refresh_token);
                }

                var loginResult = await App.ServiceManager.GetUserDetails(Username, Password, tokenResult != null ? tokenResult.access_token : string.Empty);
                var mobileAppVersion = appVersion;
                var isVersionCheck = true;
                // Both version strings are parsed as whole numbers, and a string that does not
                // parse yields 0. For example, an appVersion of "52" against a minimum of "53"
                // gives 52 < 53 and fails the check. With no version details the check passes.
                if (loginResult.versionDetails != null && loginResult.versionDetails.Count > 0)
                {
                    mobileAppVersion = loginResult.versionDetails[0].MobileMinVersion;
                    int.TryParse(appVersion, out int AppVersion);
                    long.TryParse(mobileAppVersion, out long ServiceVersion);
                    if (AppVersion < ServiceVersion)
                    {
                        isVersionCheck = false;
                    }
                }

                // A null or empty user list is reported as invalid credentials.
                if (loginResult.userdetails?.Count > 0)
                {
                    var loginUserGetResult = loginResult.userdetails.ToList();
                    if (isVersionCheck)
                    {
                        if (loginUserGetResult.Count > 0)
                        {
                            // Only an unlocked account (LockStatus 0) whose user type is not "Web"
                            // goes on; a "Web" user is refused mobile access whatever its lock
                            // status, and the attempt counter is reset.
                            if (loginUserGetResult[0].LockStatus == 0 && !loginResult.userType.Equals("Web", StringComparison.OrdinalIgnoreCase))
                            {
                                if (loginUserGetResult[0].IsActive)
                                {
                                    // These fields arrive encrypted and are decrypted in place, so
                                    // the password comparison, the preferences and the offline
                                    // copy all use plain values.
                                    loginUserGetResult[0].Address = enDec.Decrypt(loginUserGetResult[0].Address);
                                    loginUserGetResult[0].EmailId = enDec.Decrypt(loginUserGetResult[0].EmailId);
                                    loginUserGetResult[0].FirstName = enDec.Decrypt(loginUserGetResult[0].FirstName);
                                    loginUserGetResult[0].Gender = enDec.Decrypt(loginUserGetResult[0].Gender);
                                    loginUserGetResult[0].LastName = enDec.Decrypt(loginUserGetResult[0].LastName);
                                    loginUserGetResult[0].Login = enDec.Decrypt(loginUserGetResult[0].Login);
                                    loginUserGetResult[0].PhoneNo = enDec.Decrypt(loginUserGetResult[0].PhoneNo);
                                    loginUserGetResult[0].UserTypeDescription = enDec.Decrypt(loginUserGetResult[0].UserTypeDescription);
                                    loginUserGetResult[0].Password = enDec.Decrypt(loginUserGetResult[0].Password);
                                    // The offline copy and USERID are written only after the
                                    // password has matched.
                                    if (await ValidateLoginDetails(loginUserGetResult))
                                    {
                                        SaveUserOfflineData(loginUserGetResult);
                                        DependencyService.Get<IUserPreferences>().SetInt(Constants.USERID, loginUserGetResult[0].UserId);
                                        return true;
                                    }
                                }
                                else
                                {
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_AccountInactive, StaticLanguageTags.Ok, this, false, string.Empty);
                                }
                            }
                            else if (loginResult.userType.Equals("Web", StringComparison.OrdinalIgnoreCase))
                            {
                                loginAttempts = 0;
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_MobileAccessDenied, StaticLanguageTags.Ok, this, false, string.Empty);
                            }
                            else
                            {
                                // LockStatus 1 shows the security-lock message; 2 shows the
                                // inactivity message with "[VAR1]" replaced by
                                // inactiveDaysAllowed, so 30 from settings gives "30". Other
                                // values show nothing and return false.
                                if (loginUserGetResult[0].LockStatus == 1)
                                {
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_AccountLocked, StaticLanguageTags.Ok, this, false, string.Empty);
                                }
                                else if (loginUserGetResult[0].LockStatus == 2)
                                {
                                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_AccountLockedForNoActivity.Replace("[VAR1]", inactiveDaysAllowed.ToString()), StaticLanguageTags.Ok, this, false, string.Empty);
                                }
                            }
                        }
                        else
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                        }
                    }
                    else
                    {
                        // The mismatch alert appends the minimum version reported by the service.
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_VersionMisMatch + "(Minimum Ver: " + mobileAppVersion + ")", StaticLanguageTags.Ok, this, false, string.Empty);
                    }
                }
                else
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                }
            }
            catch (Exception ex)
            {
                isValid = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "Validatecredentials");
            }
            return isValid;
        }

        /// <summary>
        /// Compares the typed password with the decrypted one from the service. When
        /// case-sensitive, "Abc1" must match exactly; otherwise "ABC1" and "abc1" are equal. A
        /// match stores the user info and records "S" on the service. A mismatch raises
        /// loginAttempts, records "F" and shows the invalid-credentials alert.
        /// </summary>
        public async Task<bool> ValidateLoginDetails(List<LoginUserGet_Result> loginUserGet_Result)
        {
            try
            {
                var tUserPassword = Password.ToLower();
                if (isCaseSensitive)
                {
                    if (Password == loginUserGet_Result[0].Password)
                    {
                        // AssigningUserInfo runs before the success status is sent, so the
                        // preferences and password flags are in place when LoginCommand reads
                        // them.
                        await AssigningUserInfo(loginUserGet_Result);
                        await App.ServiceManager.UpdateLoginStatus(Username, "S");
                        return true;
                    }
                    else
                    {
                        loginAttempts++;
                        await App.ServiceManager.UpdateLoginStatus(Username, "F");
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                    }
                }
                else
                {
                    if (Password.ToLower() == loginUserGet_Result[0].Password.ToLower())
                    {
                        await AssigningUserInfo(loginUserGet_Result);
                        await App.ServiceManager.UpdateLoginStatus(Username, "S");
                        return true;
                    }
                    else
                    {
                        loginAttempts++;
                        await App.ServiceManager.UpdateLoginStatus(Username, "F");
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_InvalidUserNameorPassword, StaticLanguageTags.Ok, this, false, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(ValidateLoginDetails));
            }
            return false;
        }

        public async Task AssigningUserInfo(List<LoginUserGet_Result> loginUserGet_Result)
        {
            try
            {
                // Both flags are reset first so values from an earlier attempt on this page model
                // cannot steer this login.
                isPasswordExpired = false;
                moveToChangePassword = false;
                // Profile data goes into preferences for later pages; USERTYPEID comes from the
                // description through GetUserTypeId, and a null phone number or address is stored
                // as an empty string.
                DependencyService.Get<IUserPreferences>().SetString(Constants.FIRSTNAME, loginUserGet_Result[0].FirstName);
                DependencyService.Get<IUserPreferences>().SetString(Constants.LASTNAME, loginUserGet_Result[0].LastName);
                DependencyService.Get<IUserPreferences>().SetString(Constants.EMAIL, loginUserGet_Result[0].EmailId);
                DependencyService.Get<IUserPreferences>().SetInt(Constants.USERID, loginUserGet_Result[0].UserId);
                DependencyService.Get<IUserPreferences>().SetString(Constants.USERTYPEDESCRIPTION, loginUserGet_Result[0].UserTypeDescription);
                DependencyService.Get<IUserPreferences>().SetString(Constants.PASSWORD, loginUserGet_Result[0].Password);
                DependencyService.Get<IUserPreferences>().SetString(Constants.LOGIN, loginUserGet_Result[0].Login);
                DependencyService.Get<IUserPreferences>().SetInt(Constants.USERTYPEID, globalAlert.GetUserTypeId(loginUserGet_Result[0].UserTypeDescription));
                DependencyService.Get<IUserPreferences>().SetString(Constants.PHONE_NO, loginUserGet_Result[0].PhoneNo ?? string.Empty);
                DependencyService.Get<IUserPreferences>().SetString(Constants.ADDRESS, loginUserGet_Result[0].Address ?? string.Empty);
                DependencyService.Get<IUserPreferences>().SetString(Constants.GENDER, loginUserGet_Result[0].Gender);
                DependencyService.Get<IUserPreferences>().SetString(Constants.DESIGNATION, loginUserGet_Result[0].Designation);
                // MARKETID is reset to 0 unless App.IsfromNavigation is set.
                if (!App.IsfromNavigation)
                {
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, 0);
                }
                // IsReset forces the change-password page without asking. Otherwise PasswordAlert
                // drives a prompt whose Ok answer returns true and selects that page, and a null
                // PasswordAlert gives no prompt.
                if (loginUserGet_Result[0].IsReset)
                {
                    moveToChangePassword = true;
                }
                else
                {
                    if (loginUserGet_Result[0].PasswordAlert != null)
                    {
                        // A PasswordAlert of 5 puts "5" into "[VAR]" of the days-left message; 0
                        // uses the expires-today message; a negative value marks the password
                        // expired, so choosing Later keeps the user on this page. Each prompt
                        // releases the guard.
                        if (loginUserGet_Result[0].PasswordAlert > 0)
                        {
                            isPasswordExpired = false;
                            moveToChangePassword = await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, PasswordExpiryInDays.Replace("[VAR]", loginUserGet_Result[0].PasswordAlert.ToString()), StaticLanguageTags.Ok, StaticLanguageTags.Later);
                            IsNavigated = false;
                        }
                        else if (loginUserGet_Result[0].PasswordAlert == 0)
                        {
                            isPasswordExpired = false;
                            moveToChangePassword = await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_PasswordExpiryToday, StaticLanguageTags.Ok, StaticLanguageTags.Later);
                            IsNavigated = false;
                        }
                        else if (loginUserGet_Result[0].PasswordAlert < 0)
                        {
                            isPasswordExpired = true;
                            moveToChangePassword = await CoreMethods.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_PasswordExpired, StaticLanguageTags.Ok, StaticLanguageTags.Later);
                            IsNavigated = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "AssigningUserInfo");
            }
        }

        /// <summary>
        /// Loads service-wide settings and keeps the three used on this page in fields. It copies
        /// the rest into preferences for other pages and resets several navigation-state
        /// preferences to defaults. A null reply and an exception both clear the flag and show the
        /// no-settings alert.
        /// </summary>
        public async Task GetGlobalSettings()
        {
            try
            {
                ShowProgressDialog(true);
                await Task.Delay(40);
                var globalSetting = await App.ServiceManager.GetGlobalSettings();
                if (globalSetting != null)
                {
                    isGlobalSettingsRecieved = true;
                    // The casts narrow the service values to int; UnsuccessfulLoginPermitCount
                    // becomes the limit that LoginCommand compares loginAttempts against.
                    maxLoginAttempts = (int)globalSetting.UnsuccessfulLoginPermitCount;
                    isCaseSensitive = globalSetting.IsCaseSensitive;
                    inactiveDaysAllowed = (int)globalSetting.UserInActiveDaysNotification;
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISDASHBOARD, "N");
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, 0);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
                    DependencyService.Get<IUserPreferences>().SetBoolean(Constants.ISCASESENSITIVE, globalSetting.IsCaseSensitive);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.PWD_TYPE_ID, (int)globalSetting.PasswordTypeID);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.USERINACTIVITYDAYSNOTIFICATION, (int)globalSetting.UserInActiveDaysNotification);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.MIN_PWD_LENGTH, (int)globalSetting.MinimumPasswordLength);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.PWD_AGE_MIN_DAYS, (int)globalSetting.PasswordAgeMinimumDays);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.PWD_AGE_MAX_DAYS, (int)globalSetting.PasswordAgeMaximumDays);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.LASTKNOWNPASSWORDCOUNT, (int)globalSetting.LastKnownPasswordCount);
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.ALLOWEDFILESIZE, (int)globalSetting.AllowedFileSize);
                    DependencyService.Get<IUserPreferences>().SetString(Constants.ALLOWEDFILETYPE, globalSetting.AllowedFileType);
                }
                else
                {
                    isGlobalSettingsRecieved = false;
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_NoSettings, StaticLanguageTags.Ok, this, false, string.Empty);
                }
            }
            catch (Exception ex)
            {
                _ = ex;
                isGlobalSettingsRecieved = false;
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Tag_NoSettings, StaticLanguageTags.Ok, this, false, string.Empty);
            }
            // The overlay is hidden on every path, including failure; LoginCommand turns it on
            // again right after the call.
            ShowProgressDialog(false);
        }

        #endregion

        #region	Loader

        bool _actIndRunning;
        /// <summary>
        /// As with the opacity pair, the lower-case property holds the value and raises
        /// notifications under both spellings, so bindings to either name update.
        /// </summary>
        public bool actIndRunning
        {
            get { return _actIndRunning; }
            set
            {
                if (_actIndRunning == value)
                    return;
                _actIndRunning = value;
                RaisePropertyChanged("ActIndRunning");
                RaisePropertyChanged("actIndRunning");
            }
        }
        /// <summary>
        /// Bound to the main activity indicator; only ShowProgressDialog sets it.
        /// </summary>
        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged();
                }
            }
        }

        decimal _layoutRootOpacity;
        public decimal layoutRootOpacity
        {
            get { return _layoutRootOpacity; }
            set
            {
                if (_layoutRootOpacity == value)
                    return;
                _layoutRootOpacity = value;
                RaisePropertyChanged("LayoutRootOpacity");
                RaisePropertyChanged("layoutRootOpacity");
            }
        }
        public decimal LayoutRootOpacity
        {
            get { return layoutRootOpacity; }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged();
                }
            }
        }
        bool layoutIsEnabled = true;
        /// <summary>
        /// Set false while the main overlay shows, so taps on the form are ignored during work.
        /// </summary>
        public bool LayoutIsEnabled
        {
            get
            {
                return layoutIsEnabled;
            }
            set
            {
                if (layoutIsEnabled == value) return;
                layoutIsEnabled = value;
                RaisePropertyChanged();
            }
        }

        bool _secActIndRunning;
        public bool secActIndRunning
        {
            get { return _secActIndRunning; }
            set
            {
                if (_secActIndRunning == value)
                    return;
                _secActIndRunning = value;
                RaisePropertyChanged("SecActIndRunning");
                RaisePropertyChanged("secActIndRunning");
            }
        }
        /// <summary>
        /// Indicator of the forgot-password popup, driven only by ShowSecProgressDialog.
        /// </summary>
        public bool SecActIndRunning
        {
            get { return secActIndRunning; }
            set
            {
                if (secActIndRunning != value)
                {
                    secActIndRunning = value;
                    RaisePropertyChanged();
                }
            }
        }

        decimal _secLayoutRootOpacity;
        public decimal secLayoutRootOpacity
        {
            get { return _secLayoutRootOpacity; }
            set
            {
                if (_secLayoutRootOpacity == value)
                    return;
                _secLayoutRootOpacity = value;
                RaisePropertyChanged("SecLayoutRootOpacity");
                RaisePropertyChanged("secLayoutRootOpacity");
            }
        }
        public decimal SecLayoutRootOpacity
        {
            get { return secLayoutRootOpacity; }
            set
            {
                if (secLayoutRootOpacity != value)
                {
                    secLayoutRootOpacity = value;
                    RaisePropertyChanged();
                }
            }
        }
        bool _showParentLayout = true;
        public bool showParentLayout
        {
            get
            {
                return _showParentLayout;
            }
            set
            {
                if (_showParentLayout == value) return;
                _showParentLayout = value;
                RaisePropertyChanged("ShowParentLayout");
                RaisePropertyChanged("showParentLayout");
            }
        }
        /// <summary>
        /// Hidden while the popup overlay runs, so the main form cannot be touched during a
        /// forgot-password request.
        /// </summary>
        public bool ShowParentLayout
        {
            get
            {
                return showParentLayout;
            }
            set
            {
                if (showParentLayout != value) { showParentLayout = value; RaisePropertyChanged(); }
            }
        }
        /// <summary>
        /// Show starts the indicator, dims the main layout to 0.2 opacity and disables it; hide
        /// restores full opacity and input. Exceptions are swallowed, so it can be called from
        /// catch and finally blocks.
        /// </summary>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = (show) ? 0.2m : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Secondary overlay for the popup: the popup layer dims to 0.2 while the parent layout is
        /// hidden instead of disabled.
        /// </summary>
        private void ShowSecProgressDialog(bool show)
        {
            try
            {
                SecActIndRunning = show;
                SecLayoutRootOpacity = (show) ? 0.2m : 1;
                ShowParentLayout = !show;
            }
            catch (Exception) { }
        }
        #endregion

        #region	Reset Password


        /// <summary>
        /// Closes the popup, makes the popup layer transparent, restores the main layout and clears
        /// the inputs. Setting index 0 last resets the placeholder to the email option only if
        /// another option was selected, because the setter ignores an unchanged value.
        /// </summary>
        public void ResetPasswordDialog()
        {
            ForgotPasswordVisiblity = false;
            SecLayoutRootOpacity = 0;
            LayoutRootOpacity = 1;
            ForgotUsername = string.Empty;
            UserPasswordInput = string.Empty;
            ForgotPasswordSelectedIndex = 0;
        }


        #endregion

        #region Sqlite

        /// <summary>
        /// Stores the decrypted user record locally, so GetUserOfflineData can later match this
        /// user without a network; literal zeros are passed for the remaining numeric arguments. It
        /// is async void, so ValidateCredentials does not wait for it.
        /// </summary>
        public async void SaveUserOfflineData(List<LoginUserGet_Result> result)
        {
            try
            {
                App.OfflineDataAccessManager.InsertUserCredits(result[0].UserId, result[0].Login, result[0].Password,
                    0, result[0].FirstName, result[0].LastName, result[0].PhoneNo,
                    result[0].Address, result[0].EmailId, result[0].UserTypeId,
                    0, 0, result[0].IsActive, result[0].Login);
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(SaveUserOfflineData));
            }
        }

        /// <summary>
        /// Looks up the local user by both username and password; Init and LoginCommand treat a
        /// null result as a failed offline login.
        /// </summary>
        public User GetUserOfflineData(string username, string password)
        {
            return App.OfflineDataAccessManager.UserExists(username, password);
        }

        /// <summary>
        /// If no language has been chosen yet (stored id 0 or below), the chosen and default ids
        /// become those of the first language flagged IsDefault, or 0 when none is flagged. A
        /// non-empty list is then saved locally and its tags loaded.
        /// </summary>
        public async void GetLanguages(int userId)
        {
            try
            {
                languages = await App.ServiceManager.LanguageGet(userId);
                var currentLanguageId = DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE);
                if (languages != null && DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE) <= 0)
                {
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.CHOOSENLANGUAGE, languages
                        .Where(x => x.IsDefault == true).Select(x => x.LanguageId).FirstOrDefault());
                    DependencyService.Get<IUserPreferences>().SetInt(Constants.DEFAULTLANGUAGE, languages.Where(x => x.IsDefault == true).Select(x => x.LanguageId).FirstOrDefault());
                }
                if(languages != null && languages.Count > 0 )
                {
                    App.OfflineDataAccessManager.AddLanguage(languages);
                    LoadLanguageTags(userId);
                }

            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(GetLanguages));
            }
        }

        /// <summary>
        /// Works only while connected: a non-empty tag list is saved and then reread from the local
        /// store into languageTags. Offline or with an empty reply the field is left unchanged.
        /// </summary>
        public async void LoadLanguageTags(int userId)
        {
            List<LanguageTagMobileGet_Result> data = new List<LanguageTagMobileGet_Result>();
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    data = await App.ServiceManager.LanguageTag(userId);
                    if (data != null && data.Count > 0)
                    {
                        App.OfflineDataAccessManager.SaveLanguageTags(data);
                        languageTags = App.OfflineDataAccessManager.GetLanguageTags();
                    }
                }
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + "LoadLanguage");
            }
        }
        #endregion

        #region	Languages
        /// <summary>
        /// Label texts for the view, read straight from resources on each access.
        /// </summary>
        public string Tag_UserName
        {
            get { return AppResources.Common_UserName; }
        }
        public string Tag_Password
        {
            get { return AppResources.Common_Password; }
        }
        public string Tag_Login
        {
            get { return AppResources.Common_Login; }
        }
        public string Tag_ForgotPassword
        {
            get { return AppResources.MobileTag_ForgotPassword; }
        }
        public string ForgotPassword
        {
            get { return AppResources.Common_ForgotPassword; }
        }
        public string Tag_Version1SOLVATIA
        {
            // "[Version]" in the resource text is replaced with LocalappVersion.
            get { return AppResources.MobileTag_Version1SOLVATIA.Replace("[Version]", LocalappVersion); }
        }

        #region	Groups

        /// <summary>
        /// Button labels for the forgot-password popup.
        /// </summary>
        public string Tag_Request
        {
            get { return AppResources.MobileTag_Request; }
        }
        public string Tag_Cancel
        {
            get { return AppResources.Common_Cancel; }
        }
        #endregion
        #endregion
    }
}
