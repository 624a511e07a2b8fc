/*
 * Runs a change-password screen: it reads the stored login details from user preferences, fetches
 * the password policy from the service, checks the typed passwords against it and submits the
 * change. ViewIsAppearing must run before RequestCommand, because it fills presentPassword,
 * loginId, userName, emailId and the policy fields that IsPasswordValid and ChangePassword read.
 * RequestCommand passes input through PasswordAlertMessage or IsPasswordValid, then
 * ChangePassword, and clears the fields on failure. IsNavigated works as a lock shared by both
 * commands. ShowProgressDialog switches the indicator, opacity and enabled state together.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Connectivity;
using FreshMvvm;
using System.Text.RegularExpressions;
using GALTETRO.Resx;
using SQLite;
using System.Net.Http;

namespace GALTETRO
{
    public class ChangePasswordPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Shows every alert and looks up every localized text; GetLanguageText takes a language
        /// key and a resource string as the fallback.
        /// </summary>
        GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Filled in ViewIsAppearing: presentPassword, loginId, userName and emailId come from
        /// preferences, passwordType from the service reply.
        /// </summary>
        string passwordType = string.Empty, presentPassword = string.Empty, userName = string.Empty;
        string loginId = string.Empty, emailId = string.Empty;
        /// <summary>
        /// Both keep their defaults, false and 0, until a policy reply arrives; with a minimum of 0
        /// the length check in IsPasswordValid passes any new password.
        /// </summary>
        bool isCaseSensitive;
        int passwordMinLength;
        /// <summary>
        /// Prefix for the location text passed to DisplayAlert; each catch block appends its method
        /// name, as in pageName + "Init".
        /// </summary>
        string pageName = Resx.AppResources.Common_ChangePassword + "- ";

        #region Variables 

        /// <summary>
        /// Backing field of IsNavigated; it is public, so it can be set without raising a change
        /// notification.
        /// </summary>
        public bool isNavigated;
        string oldPassword = string.Empty, newPassword = string.Empty, confirmPassword = string.Empty;
        /// <summary>
        /// Starts true, so the old password field is shown unless Init finds a forced change.
        /// </summary>
        bool isOldVisible = true;
        bool layoutIsEnabled = true;

        #endregion 

        #region Constructor

        public ChangePasswordPageModel()
        {
            
        }

        #endregion


        #region View LifeCycle

        /// <summary>
        /// When the forced-change flag is "Y", the old password is filled from the stored password
        /// and its field is hidden; IsPasswordValid then skips both old password checks because
        /// they test IsOldVisible first.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // Resets indicator, opacity and enabled state; this also moves LayoutRootOpacity
                // off its default 0 to 1.
                ShowProgressDialog(false);
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FORCE_PWD) == "Y")
                {
                    OldPassword = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.PASSWORD);
                    IsOldVisible = false;
                }
                else
                {
                    IsOldVisible = true;
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Reloads the user data and password policy each time the page appears, so the values stay
        /// current after returning from another page.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Releases the command lock, so the buttons respond again after coming back to this
            // page.
            IsNavigated = false;
            try
            {
                // Refreshes the hidden old password, since ClearValues may have emptied it after a
                // failed attempt.
                if (!IsOldVisible)
                {
                    OldPassword = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.PASSWORD);
                }
                presentPassword = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.PASSWORD);
                loginId = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.LOGIN);
                // First and last name joined with one space; the result goes to the service
                // together with emailId.
                userName = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.FIRSTNAME) + ' ' + DependencyService.Get<IUserPreferences>().GetString(Global.Constants.LASTNAME);
                emailId = DependencyService.Get<IUserPreferences>().GetString(Global.Constants.EMAIL);
                // Returning here skips the ShowProgressDialog(false) call below, but the indicator
                // has not been turned on yet at this point.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Resx.AppResources.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                    return;
                }
                ShowProgressDialog(true);
                await Task.Delay(40);// Avoiding Crash due to Double loader showing in Click on Login Button
                // The reply is comma-separated: type, minimum length, case-sensitivity flag. For
                // "AN,8,True", passwordType becomes "AN", passwordMinLength 8 and isCaseSensitive
                // true. Parts that are missing keep their earlier values. A part that does not
                // convert throws, and the catch below shows the error.
                string result = await App.ServiceManager.GetPasswordType();
                if (!String.IsNullOrEmpty(result))
                {
                    string[] resultArray = result.Split(',');
                    if (resultArray != null && resultArray.Length > 0)
                    {
                        passwordType = resultArray[0];
                    }
                    // Each index is guarded by the array length, so a shorter reply such as "ANS"
                    // only sets passwordType.
                    if (resultArray != null && resultArray.Length > 1)
                    {
                        passwordMinLength = Convert.ToInt32(resultArray[1]);
                    }
                    if (resultArray != null && resultArray.Length > 2)
                    {
                        isCaseSensitive = Convert.ToBoolean(resultArray[2]);
                    }
                }
            }
            catch (Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
            // Reached after success or after the catch, so the indicator is hidden either way.
            ShowProgressDialog(false);
        }
        #endregion 

        #region Bind Resource

        public string Tag_Back
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Back", Resx.AppResources.Common_Back);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The setter raises a change notification only when the value differs; the other bound
        /// properties below work the same way.
        /// </summary>
        public string OldPassword
        {
            get
            {
                return oldPassword;
            }
            set
            {
                if (oldPassword != value)
                {
                    oldPassword = value;
                    RaisePropertyChanged("OldPassword");
                }
            }
        }

        public string NewPassword
        {
            get
            {
                return newPassword;
            }
            set
            {
                if (newPassword != value)
                {
                    newPassword = value;
                    RaisePropertyChanged("NewPassword");
                }
            }
        }


        public string ConfirmPassword
        {
            get
            {
                return confirmPassword;
            }
            set
            {
                if (confirmPassword != value)
                {
                    confirmPassword = value;
                    RaisePropertyChanged("ConfirmPassword");
                }
            }
        }

        /// <summary>
        /// Drives both the visibility of the old password field and whether validation checks the
        /// old password.
        /// </summary>
        public bool IsOldVisible
        {
            get
            {
                return isOldVisible;
            }
            set
            {
                if (isOldVisible != value)
                {
                    isOldVisible = value;
                    RaisePropertyChanged("IsOldVisible");
                }
            }
        }

        #endregion

        #region Events

        ///<summary>
        ///Lock Mechanism to Button
        ///</summary>
        public bool IsNavigated
        {
            get
            {
                return isNavigated;
            }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged("IsNavigated");
                }
            }
        }

        ///<summary>
        ///When user clicks on Save
        ///</summary>
        public Command RequestCommand
        {
            get
            {
                // Each read of the property builds a new Command, so the lock against repeated
                // taps lives in IsNavigated and not in the command.
                return new Command(async () =>
                {
                    try
                    {
                        // Taps that arrive while an earlier run is still awaiting are ignored.
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            if (!IsOldVisible)// Password is Ignored
                            {
                                // With the old password field hidden, only the new and confirm
                                // fields are checked, because the old value came from preferences.
                                if (!string.IsNullOrEmpty(NewPassword) && ConfirmPassword == NewPassword)
                                {
                                    if (await IsPasswordValid())
                                    {
                                        await ChangePassword();
                                    }
                                    else
                                    {
                                        // IsPasswordValid has already shown its own message, so
                                        // only the fields are cleared here.
                                        ClearValues();
                                    }
                                }
                                else
                                {
                                    await PasswordAlertMessage();// To display Error Inputs
                                    ClearValues();
                                }
                            }
                            else
                            {
                                // All three fields must be non-empty and the new and confirm
                                // fields must match exactly, case included.
                                if (!string.IsNullOrEmpty(OldPassword) && !string.IsNullOrEmpty(NewPassword) && !string.IsNullOrEmpty(ConfirmPassword) && NewPassword == ConfirmPassword)
                                {
                                    if (await IsPasswordValid())
                                    {
                                        await ChangePassword();
                                    }
                                    else
                                    {
                                        ClearValues();
                                    }
                                }
                                else
                                {
                                    await PasswordAlertMessage();// To display Error Inputs
                                    ClearValues();
                                }
                            }
                            // Releases the lock after every path that ends without an exception;
                            // the catch below releases it on the error path.
                            IsNavigated = false;
                        }
                    }
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "RequestCommand");
                    }
                });
            }
        }

        ///<summary>
        ///When user clicks on Cancel Button
        ///</summary>
        public Command CancelCommand
        {
            get
            {
                // Sets the lock before popping, so a second tap cannot start a second pop; the
                // finally releases it in every case.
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
                    catch (Exception e)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "RequestCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }

        #endregion

        #region Common Methods

        #region Fields

        bool actIndRunning;
        /// <summary>
        /// Activity indicator is running
        /// </summary>
        public bool ActIndRunning
        {
            get
            {
                return actIndRunning;
            }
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
        /// Stays at its decimal default of 0 until ShowProgressDialog assigns it.
        /// </summary>
        decimal layoutRootOpacity;
        /// <summary>
        /// Opacity For Root Layout
        /// </summary>
        public decimal LayoutRootOpacity
        {
            get
            {
                return layoutRootOpacity;
            }
            set
            {
                if (layoutRootOpacity != value)
                {
                    layoutRootOpacity = value;
                    RaisePropertyChanged("LayoutRootOpacity");
                }
            }
        }

        /// <summary>
        /// Can Touch on Root Layout
        /// </summary>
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

        #endregion

        #region Activity Indicator
        /// <summary>
        /// For true: indicator on, opacity 0.2, layout disabled; for false: indicator off, opacity
        /// 1, layout enabled. Any exception is swallowed, so callers are never interrupted.
        /// </summary>
        private void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? Convert.ToDecimal(0.2) : 1;
                LayoutIsEnabled = !show;
            }
            catch (Exception e)
            {
            }
        }

        #endregion

        #region Password Validation
        /// <summary>
        /// Checks in a fixed order (old password, only when visible; new; confirm; mismatch) and
        /// shows at most one alert, for the first failing check. When no check fails, nothing is
        /// shown.
        /// </summary>
        public async Task PasswordAlertMessage()
        {
            try
            {
                if (IsOldVisible && string.IsNullOrEmpty(OldPassword))
                {
                    string errorMessage = globalAlert.GetLanguageText("MobileTag_EnterOldPassword", Resx.AppResources.MobileTag_EnterOldPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, errorMessage, StaticLanguageTags.Ok, this, false, "");
                }
                else if (string.IsNullOrEmpty(NewPassword))
                {
                    string errorMessage = globalAlert.GetLanguageText("MobileTag_EnterNewPassword", Resx.AppResources.MobileTag_EnterNewPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, errorMessage, StaticLanguageTags.Ok, this, false, "");
                }
                else if (string.IsNullOrEmpty(ConfirmPassword))
                {
                    string errorMessage = globalAlert.GetLanguageText("MobileTag_EnterConfirmPassword", Resx.AppResources.MobileTag_EnterConfirmPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, errorMessage, StaticLanguageTags.Ok, this, false, "");
                }
                else if (NewPassword != ConfirmPassword)
                {
                    string errorMessage = globalAlert.GetLanguageText("MobileTag_ConfirmPassworddoesnotmatchwithNewPassword", Resx.AppResources.MobileTag_ConfirmPassworddoesnotmatchwithNewPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, errorMessage, StaticLanguageTags.Ok, this, false, "");
                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "PasswordAlertMessage");
            }
        }

        /// <summary>
        /// Runs the checks in order; the first one that fails shows its alert and returns false,
        /// and passing all of them returns true. Only one of the "AN" and "ANS" branches can run;
        /// any other type skips the character checks.
        /// </summary>
        public async Task<bool> IsPasswordValid()
        {
            try
            {
                // With the policy case-sensitive, the typed old password must match the stored one
                // exactly. Otherwise the next branch compares upper-invariant forms, so "abc"
                // matches "ABC".
                if (IsOldVisible && isCaseSensitive && OldPassword != presentPassword)
                {
                    string key = globalAlert.GetLanguageText("MobileTag_The'[VAR]'youhaveenterediswrong", Resx.AppResources.MobileTag_TheVARyouhaveenterediswrong);
                    string result = key.Replace("[VAR]", StaticLanguageTags.OldPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok, this, false, "");
                    return false;
                }
                else if (IsOldVisible && OldPassword.ToUpperInvariant() != presentPassword.ToUpperInvariant())
                {
                    string key = globalAlert.GetLanguageText("MobileTag_The'[VAR]'youhaveenterediswrong", Resx.AppResources.MobileTag_TheVARyouhaveenterediswrong);
                    // Replacing through the intermediate "[T_VAR]" token gives the same final text
                    // as replacing "[VAR]" directly.
                    string result = key.Replace("[VAR]", "[T_VAR]");
                    result = result.Replace("[T_VAR]", StaticLanguageTags.OldPassword);
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok, this, false, "");
                    return false;
                }
                else if (NewPassword.Length < passwordMinLength)
                {
                    string key = globalAlert.GetLanguageText("Common_NewPasswordmustcontainatleast'[VAR]'character", Resx.AppResources.PasswordLength);
                    string result = key.Replace("[VAR]", "[T_VAR]");
                    result = result.Replace("[T_VAR]", passwordMinLength.ToString());
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, result, StaticLanguageTags.Ok, this, false, "");
                    return false;
                }
                else if (passwordType == "AN")
                {
                    // "AN" needs at least one ASCII letter and one ASCII digit: "abc12345" passes,
                    // "abcdefgh" fails.
                    if (!IsLetter(NewPassword) || !IsDigit(NewPassword))
                    {
                        string error = globalAlert.GetLanguageText("Common_NewPasswordatleastonenumberalphabetcharacter", Resx.AppResources.Password_AN);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, error, StaticLanguageTags.Ok, this, false, "");
                        return false;
                    }
                }
                else if (passwordType == "ANS")
                {
                    // "ANS" also needs IsSymbol, so "abc12345" fails and "abc1234!" passes.
                    if (!IsLetter(NewPassword) || !IsDigit(NewPassword) || !IsSymbol(NewPassword))
                    {
                        string error = globalAlert.GetLanguageText("Common_NewPasswordatleastonenumberalphabetspecial", Resx.AppResources.Password_ANS);
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, error, StaticLanguageTags.Ok, this, false, "");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "IsPasswordValid");
                // An exception counts as an invalid password, so the caller clears the fields.
                return false;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; each setter raises a change
        /// notification, which empties the bound fields.
        /// </summary>
        public async void ClearValues()
        {
            try
            {
                OldPassword = String.Empty;
                NewPassword = String.Empty;
                ConfirmPassword = String.Empty;
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "ClearValues");
            }
        }

        public async Task ChangePassword()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    // The alert is queued on the main thread and not awaited, so this method
                    // returns at once and the caller releases its lock.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                    });
                    ShowProgressDialog(false);
                    return;
                }
                ShowProgressDialog(true);
                await Task.Delay(40);// Avoiding Crash due to Double loader showing in Click on Login Button
                // Sends the stored password (presentPassword), not the typed old password,
                // together with loginId, NewPassword, userName and emailId, in that order.
                var Result = await App.ServiceManager.ChangePassword(new object[] { presentPassword, loginId, NewPassword, userName, emailId });
                string PASSWORD_UPDATED = globalAlert.GetLanguageText("MobileTag_PasswordSuccessfullyChanged", Resx.AppResources.MobileTag_PasswordSuccessfullyChanged);
                // Success is detected by comparing the reply, case-insensitively, with the
                // resource string; the text shown to the user comes from GetLanguageText instead.
                if (Result.Equals(Resx.AppResources.MobileTag_PasswordSuccessfullyChanged, StringComparison.OrdinalIgnoreCase))
                {
                    // Clears the forced-change flag and the stored login. PASSWORD is written
                    // twice, and the empty write comes last, so the stored password ends empty.
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.FORCE_PWD, "N");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.PASSWORD, NewPassword);
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.LOGIN, "");
                    DependencyService.Get<IUserPreferences>().SetString(Global.Constants.PASSWORD, "");
                    // The alert is awaited, so the language reset and the return to the root page
                    // happen only after the user dismisses it.
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, PASSWORD_UPDATED, StaticLanguageTags.Ok, this, false, "");
                    DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.CHOOSENLANGUAGE, 0);
                    App.IsPassWordChanged = true;
                    App.AppManager.PopToRoot();

                }
                else
                {
                    // Computed from the raw reply before the translations below replace Result.
                    bool isMailOrHistoryError = Result.Equals("Error on Sending Mail", StringComparison.OrdinalIgnoreCase) || Result.Equals("Error on saving password history", StringComparison.OrdinalIgnoreCase);
                    // Known replies are swapped for their localized texts; any other reply is
                    // shown as received.
                    if (Result.Equals(Resx.AppResources.Mobile_NewPasswordInvalidItHasBeenUsedEarlier, StringComparison.OrdinalIgnoreCase))
                    {
                        Result = globalAlert.GetLanguageText("Mobile_NewPasswordInvalidItHasBeenUsedEarlier", Resx.AppResources.Mobile_NewPasswordInvalidItHasBeenUsedEarlier);
                    }
                    if (Result.Equals(Resx.AppResources.Mobile_ErroronSendingMail, StringComparison.OrdinalIgnoreCase))
                    {
                        Result = globalAlert.GetLanguageText("Mobile_ErroronSendingMail", Resx.AppResources.Mobile_ErroronSendingMail);
                    }
                    if (Result.Equals("Error on saving password history", StringComparison.OrdinalIgnoreCase))
                    {
                        Result = globalAlert.GetLanguageText("Mobile_Erroronsavingpasswordhistory", Resx.AppResources.Mobile_Erroronsavingpasswordhistory);
                    }
                    await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, Result, StaticLanguageTags.Ok, this, false, "");
                    ClearValues();
                    // For these two replies, the stored login is cleared, the final PASSWORD write
                    // leaves NewPassword stored, the language choice is reset to 0 and navigation
                    // returns to the root page.
                    if (isMailOrHistoryError)
                    {
                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.LOGIN, "");
                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.PASSWORD, "");
                        DependencyService.Get<IUserPreferences>().SetString(Global.Constants.PASSWORD, NewPassword);
                        DependencyService.Get<IUserPreferences>().SetInt(Global.Constants.CHOOSENLANGUAGE, 0);
                        App.AppManager.PopToRoot();
                    }

                }
            }
            catch (Exception e)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, e.Message, StaticLanguageTags.Ok, this, true, pageName + "ChangePassword");
            }
            // Hides the indicator on every path except the offline return, which hides it itself.
            ShowProgressDialog(false);
        }

        /// <summary>
        /// Returns true at the first ASCII letter; letters outside a–z and A–Z, such as 'é', do not
        /// count, and an empty string gives false.
        /// </summary>
        public bool IsLetter(string value)
        {
            foreach (char c in value.ToCharArray())
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true at the first ASCII digit '0'–'9'; an empty string gives false.
        /// </summary>
        public bool IsDigit(string value)
        {
            foreach (char c in value.ToCharArray())
            {
                if (c >= '0' && c <= '9')
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Matches any character outside a–z and 0–9, ignoring case, so spaces and non-ASCII
        /// letters also count: "abc 1" returns true.
        /// </summary>
        public bool IsSymbol(string value)
        {
            Match m = Regex.Match(value, @"[^a-z0-9]", RegexOptions.IgnoreCase);
            return m.Success;
        }
        #endregion

        #endregion

        #region Language


        /// <summary>
        /// Each label is looked up again on every read, with the resource string as the fallback
        /// when the language key has no text.
        /// </summary>
        public string Key_OldPassword
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_OldPassword", Resx.AppResources.MobileTag_OldPassword);
            }
        }

        public string Key_NewPassword
        {
            get
            {
                return globalAlert.GetLanguageText("Common_NewPassword", Resx.AppResources.MobileTag_NewPassword);
            }
        }
        public string Key_ConfirmPassword
        {
            get
            {
                return globalAlert.GetLanguageText("Common_ConfirmPassword", Resx.AppResources.MobileTag_ConfirmPassword);
            }
        }

        public string Key_ChangePassword
        {
            get
            {
                return globalAlert.GetLanguageText("Common_ChangePassword", Resx.AppResources.Common_ChangePassword);
            }
        }

        public string Common_Save
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Save", Resx.AppResources.Common_Save);
            }
        }

        public string Common_Change
        {
            get
            {
                return globalAlert.GetLanguageText("MobileTag_Change", Resx.AppResources.Common_Change);
            }
        }

        public string Common_Cancel
        {
            get
            {
                return globalAlert.GetLanguageText("Common_Cancel", Resx.AppResources.Common_Cancel);
            }
        }

        #endregion
    }
}
