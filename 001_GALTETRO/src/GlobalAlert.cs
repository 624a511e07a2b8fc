/*
 * Shared helpers for a FreshMvvm app: showing alerts and turning caught-error messages into
 * localized ones, writing error logs to the service, looking up localized texts with resource
 * fallbacks, converting Base64 images, trimming the navigation stack, and loading languages and
 * user types. Localized text comes from App.OfflineDataAccessManager, which GetLanguages and then
 * LoadLanguageTags fill from App.ServiceManager. GetUserTypeDetails stores the primary and
 * secondary user types in IUserPreferences and derives USERTYPEID through GetHigherUserType and
 * GetUserTypeId. GetDashboardUserType later reads those same two preferences. Most methods catch
 * their own exceptions, and many pass the message to SaveErrorLog.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using GALTETRO.Global;
using GALTETRO.Resx;
using FreshMvvm;
using Plugin.Connectivity;

namespace GALTETRO
{
    public class GlobalAlert
    {
        /// <summary>
        /// Display the alert on diffrent scenarios - i.e.,response completed or error raised
        /// </summary>
        /// <returns>The alert.</returns>
        /// <param name="Title">Title.</param>
        /// <param name="Message">Message.</param>
        /// <param name="CancelString">Cancel string.</param>
        /// <param name="PageModel">Page model.</param>
        /// <param name="IsCatch">If set to <c>true</c> is catch.</param>
        public async Task DisplayAlert(string Title, string Message, string CancelString, FreshBasePageModel PageModel, bool IsCatch = false, string FunctionName = "")
        {
            try
            {
                // When IsCatch is false, the Message is shown unchanged and nothing is logged.
                if (IsCatch == false)
                {
                    await PageModel.CoreMethods.DisplayAlert(Title, Message, CancelString);
                }
                else
                {
                    // On the caught-error path the raw message is logged first, and the recognized
                    // cases then get a localized text in its place.
                    SaveErrorLog(Message, FunctionName);
                    // These are exact text matches. HttpStatusCode's ToString yields the member
                    // name, so the second and third tests compare against "Unauthorized" and
                    // "BadRequest".
                    if (Message.Equals("Un - Authorized User") ||
                        Message.Equals(HttpStatusCode.Unauthorized.ToString()) ||
                        Message.Equals(HttpStatusCode.BadRequest.ToString()))
                    {
                        var invalidResLanguageTag = GetLanguageText("MobileTag_SessionexpiredReLoginagain", AppResources.MobileTag_SessionexpiredReLoginagain);
                        
                        await PageModel.CoreMethods.DisplayAlert(Title, invalidResLanguageTag, CancelString);
                        
                        // This runs only after the user dismisses the session-expired alert,
                        // because that alert is awaited above. Both sync services then stop and
                        // the app returns to its root page.
                        DependencyService.Get<ISync>().StopService();
                        
                        DependencyService.Get<ISync>().StopSyncService();
                        
                        App.AppManager.PopToRoot();
                    }
                    else if (Message.Equals("Not Found"))
                    {
                        var invalidResLanguageTag = GetLanguageText("MobileTag_ServiceNotAvailable", AppResources.MobileTag_ServiceNotAvailable);
                        await PageModel.CoreMethods.DisplayAlert(Title, invalidResLanguageTag, CancelString);
                    }
                    else
                    {
                        var resLanguageTag = GetLanguageText("Common_SomethingWrong", AppResources.SomethingWentWrong);
                        // Any other caught error shows its original message.
                        await PageModel.CoreMethods.DisplayAlert(Title, Message, CancelString);
                    }
                }
            }
            catch (Exception ex) {
            }
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers, so they continue at once. Any
        /// failure here, including one while reading the user id, is swallowed.
        /// </summary>
        public async void SaveErrorLog(string Message, string FunctionName)
        {
            try
            {
                int userId = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                await App.ServiceManager.saveerrorlog(userId, Message, FunctionName);
            }
            catch
            {

            }
        }
        public string GetLanguageText (string KeyValue, string DefaultValue)
        {
            try
            {
                // Only a null lookup result falls back to DefaultValue. An exception also returns
                // DefaultValue, after logging.
                return App.OfflineDataAccessManager.GetLanguageTagsByKeyword(KeyValue) ?? DefaultValue;
            }
            catch(Exception ex)
            {
                SaveErrorLog(ex.Message, "GetLanguageText");
                return DefaultValue;
            }
        }

        public string[] mediaOption (string tabName = "")
        {
            var takePhoto = GetLanguageText("MobileTag_TakePhoto", AppResources.TakePhoto);

            var pickPhoto = GetLanguageText("MobileTag_PickPhoto", AppResources.MobileTag_PickPhoto);

            // Index 0 holds the take-photo text and index 1 the pick-photo text.
            return new[] { takePhoto, pickPhoto };
        }

        public ImageSource ImageSourceConverter (string Base64Icon)
        {
            try
            {
                // Null or malformed Base64 throws, which is logged, and the default image is
                // returned. An empty string decodes to zero bytes and reaches the default without
                // a log entry.
                var ImageBytes = Convert.FromBase64String(Base64Icon);
                if (ImageBytes.Length > 0)
                {
                    // The factory opens a new MemoryStream over the same bytes each time it is
                    // called.
                    var UserProfileImage = ImageSource.FromStream(() =>
                        new System.IO.MemoryStream(ImageBytes));

                    return UserProfileImage;
                }
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "ImageSourceConverter");
            }
            var DefaultProfileImage = ImageSource.FromResource("ic_person.png");
            return DefaultProfileImage;
        }

        /// <summary>
        /// Pops the current page model.
        /// </summary>
        /// <param name="CurrentPage">Current page.</param>
        /// <param name="PageName">Page name.</param>
        public static void PopCurrentPageModel (Page CurrentPage, string PageName)
        {
            try
            {
                // Strips "MODEL" so that a page model name maps to its page name; for example,
                // "LoginPageModel" becomes "LOGINPAGE".
                PageName = PageName.ToUpper().Contains("MODEL") ? PageName.ToUpper().Replace("MODEL", "") : PageName;

                var StackList = CurrentPage.Navigation.NavigationStack.ToList();
                // TopPage[i] lines up with StackList[i], so a matching index identifies the page
                // to remove.
                var TopPage = StackList.Select(x => x.ToString().Replace("GALTETRO.", "").ToUpper()).ToList();

                for (int i = 0; i < TopPage.Count; i++)
                {
                    // Every page whose name matches is removed, not just the first. StackList is a
                    // copy, so removing pages does not disturb the loop.
                    if (TopPage[i] == PageName.ToUpper())
                    {
                        CurrentPage.Navigation.RemovePage(StackList[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        public async Task GetLanguages(int userId)
        {
            try
            {
                List<Language> dbLanguages = new List<Language>();
                dbLanguages = await App.ServiceManager.LanguageGet(userId);

                // The chosen language is set only when none is stored (a value of 0 or below). It
                // takes the first language flagged IsDefault, and FirstOrDefault gives 0 if none
                // is flagged.
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.CHOOSENLANGUAGE) <= 0)
                {
                    DependencyService.Get<IUserPreferences>().SetInt
                        (Constants.CHOOSENLANGUAGE, dbLanguages.Where(x => x.IsDefault == true).Select(x => x.LanguageId).FirstOrDefault());
                }

                if (dbLanguages != null && dbLanguages.Count > 0)
                {
                    // Languages are stored before their tags are fetched.
                    App.OfflineDataAccessManager.AddLanguage(dbLanguages);
                    await LoadLanguageTags(userId);
                }
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "GetLanguages");
            }
        }

        public async Task LoadLanguageTags(int userId)
        {
            List<LanguageTagMobileGet_Result> dbLanguageTags = new List<LanguageTagMobileGet_Result>();

            try
            {
                // When offline, the method does nothing.
                if (CrossConnectivity.Current.IsConnected)
                {
                    dbLanguageTags = await App.ServiceManager.LanguageTag(userId);

                    if (dbLanguageTags != null && dbLanguageTags.Count > 0)
                    {
                        App.OfflineDataAccessManager.SaveLanguageTags(dbLanguageTags);
                        // The tags are read back right after they are saved.
                        App.OfflineDataAccessManager.GetLanguageTags();
                    }
                }
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "LoadLanguageTags");
            }
        }

        public async Task GetUserTypeDetails(int userId, int marketId)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var data = await App.ServiceManager.GetUserTypeDetails(userId, marketId);
                    if(data != null)
                    {
                        // Expects "primary,secondary". For example, "4,2" stores 4 and 2, plus a
                        // USERTYPEID of GetUserTypeId(ADMIN), which is 4. Any other count of parts
                        // changes nothing. A non-numeric part throws and is logged, possibly after
                        // PRIMARYUSERTYPE has already been written.
                        var userTypes = data.Split(',');             
                        if (userTypes.Length == 2)
                         {
                             DependencyService.Get<IUserPreferences>().SetInt(Constants.PRIMARYUSERTYPE, Convert.ToInt32(userTypes[0]));
                             DependencyService.Get<IUserPreferences>().SetInt(Constants.SECONDARYUSERTYPE, Convert.ToInt32(userTypes[1]));

                            DependencyService.Get<IUserPreferences>().SetInt(Constants.USERTYPEID, GetUserTypeId(GetHigherUserType(Convert.ToInt32(userTypes[0]), 
                                Convert.ToInt32(userTypes[1]))));
                         }
                    }
                }
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "GetUserTypeDetails");
            }
        }

        /// <summary>
        /// Maps the four type constants to 1 through 4 and everything else to 0.
        /// </summary>
        public int GetUserTypeId(string userType)
        {
            int userTypeId = 0;
            try
            {
                if (userType == Constants.NORMAL)
                {
                    userTypeId = Convert.ToInt32("1");
                }
                else if (userType == Constants.SUPERVISOR)
                {
                    userTypeId = Convert.ToInt32("2");
                }
                else if (userType == Constants.TRAINER)
                {
                    userTypeId = Convert.ToInt32("3");
                }
                else if (userType == Constants.ADMIN)
                {
                    userTypeId = Convert.ToInt32("4");
                }
                else
                {
                    userTypeId = 0;
                }
                return userTypeId;
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "GetUserTypeId");
                return userTypeId;
            }
        }

        public string GetHigherUserType(int primaryUserType, int secondaryUserType)
        {
            try
            {
                // Checks rank 4 down to rank 1, testing primary before secondary at each rank, so
                // the higher type wins whichever slot holds it. For example, (2, 4) gives ADMIN
                // and (1, 3) gives TRAINER. If neither value is between 1 and 4, the result is
                // string.Empty.
                if (primaryUserType.Equals(4))
                {
                    return Constants.ADMIN;
                }
                if (secondaryUserType.Equals(4))
                {
                    return Constants.ADMIN;
                }
                if (primaryUserType.Equals(3))
                {
                    return Constants.TRAINER;
                }
                if (secondaryUserType.Equals(3))
                {
                    return Constants.TRAINER;
                }
                if (primaryUserType.Equals(2))
                {
                    return Constants.SUPERVISOR;
                }
                if (secondaryUserType.Equals(2))
                {
                    return Constants.SUPERVISOR;
                }
                if (primaryUserType.Equals(1))
                {
                    return Constants.NORMAL;
                }
                if (secondaryUserType.Equals(1))
                {
                    return Constants.NORMAL;
                }
            }
            catch (Exception ex)
            {
                SaveErrorLog(ex.Message, "GetHigherUserType");
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the stored pair rather than USERTYPEID. Listed pairs give 2 or 3, (1, 0) gives 1,
        /// and every unlisted pair falls through to 3. For example, (4, 2) gives 2, (4, 3) gives 3,
        /// and both (4, 0) and (0, 0) give 3.
        /// </summary>
        public int GetDashboardUserType()
        {
            var primaryUserType = DependencyService.Get<IUserPreferences>().GetInt(Constants.PRIMARYUSERTYPE);
            var secondaryUsertype = DependencyService.Get<IUserPreferences>().GetInt(Constants.SECONDARYUSERTYPE);

            if ((primaryUserType == 4 && secondaryUsertype == 2) ||
                (primaryUserType == 4 && secondaryUsertype == 1) ||
                (primaryUserType == 3 && secondaryUsertype == 2) ||
                (primaryUserType == 3 && secondaryUsertype == 1) ||
                (primaryUserType == 2 && secondaryUsertype == 4) ||
                (primaryUserType == 2 && secondaryUsertype == 3) ||
                (primaryUserType == 2 && secondaryUsertype == 1) ||
                (primaryUserType == 1 && secondaryUsertype == 4) ||
                (primaryUserType == 1 && secondaryUsertype == 3) ||
                (primaryUserType == 1 && secondaryUsertype == 2) ||
                (primaryUserType == 2 && secondaryUsertype == 0))
            {
                return Convert.ToInt32("2");
            }
            else if ((primaryUserType == 4 && secondaryUsertype == 3) ||
                (primaryUserType == 3 && secondaryUsertype == 4) ||
                (primaryUserType == 3 && secondaryUsertype == 0))
            {
                return Convert.ToInt32("3");
            }
            else if (primaryUserType == 1 && secondaryUsertype == 0)
            {
                return Convert.ToInt32("1");
            }
            else
            {
                return Convert.ToInt32("3");
            }
        }

        /// <summary>
        /// Button text and colour.
        /// </summary>
        public class ButtonTextAndColour
        {
            public string Text { get; set; }          
            /// <summary>
            /// Colour starts as "Gray" unless it is set.
            /// </summary>
            public string Colour { get; set; } = "Gray";
        }
    }
}
