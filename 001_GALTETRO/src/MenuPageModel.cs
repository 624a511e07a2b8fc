/*
 * Builds the side-menu entries for the signed-in user and keeps the header's name, designation and
 * profile picture bound for the view. The constructor reads the stored user id, finds the user's
 * markets offline, asks the service for the user's privileges in the first usable market and turns
 * three privilege codes into visibility flags. changeMenuItems then rebuilds ListSource from those
 * flags. Init subscribes to MessagingCenter messages: a profile picture message updates the image,
 * and a language or results-sync message reruns the privilege lookup and the menu rebuild. The
 * three flags, IsResultsSyncing and ListSource are the state these paths share.
 */
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GALTETRO.Global;
using GALTETRO.Resx;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Connectivity;
using Constants = GALTETRO.Global.Constants;

namespace GALTETRO
{
    public class MenuPageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// Used for localized texts, for converting profile picture messages into image sources and
        /// for the error alerts in every catch block.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();

        /// <summary>
        /// Passed with a method name as the last DisplayAlert argument, giving the menu text
        /// followed by "- Init" or "- GetuserPrivilegeDetails".
        /// </summary>
        public string pageName = AppResources.Menu + "- ";
        /// <summary>
        /// Market ids of the current user, filled by GetuserPrivilegeDetails from offline data; its
        /// first entry picks the market used for the privilege query.
        /// </summary>
        private List<int> markets = new List<int>();
        private ObservableCollection<MenuItems> listSource = new ObservableCollection<MenuItems>();
        /// <summary>
        /// Set by GetuserPrivilegeDetails from privilege codes and read by changeMenuItems. All
        /// start false, so a menu built before the privilege lookup completes has none of the three
        /// optional entries.
        /// </summary>
        public bool MyAssessmentVisible,AssessmentResultsVisible,MyProfileVisible;
        private string userName = string.Empty;
        private string userDesignation = string.Empty;
        private ImageSource profileImageSource = "";

        /// <summary>
        /// "N" selects the idle sync icon in changeMenuItems; any other value, taken from an
        /// ISRESULTSSYNCING message, selects the syncing icon.
        /// </summary>
        public string IsResultsSyncing = "N";

        public List<int> Markets
        {
            get { return markets; }
            set
            {
                // This is a reference comparison, so a list changed in place raises no
                // PropertyChanged; GetuserPrivilegeDetails assigns a new list after removing an
                // item for this reason.
                if (markets == value) return; markets = value;
                RaisePropertyChanged(nameof(Markets));
            }
        }
        public MenuPageModel()
        {
            // GetuserPrivilegeDetails is async void, so it returns to the constructor at its first
            // await. changeMenuItems then builds the menu with the flags still at their current
            // values, and GetuserPrivilegeDetails rebuilds it again once the privileges arrive.
            GetuserPrivilegeDetails();
            changeMenuItems();
            // Shown as "LastName, FirstName" from the stored preferences.
            UserName = DependencyService.Get<IUserPreferences>().GetString(Constants.LASTNAME) + ", " + DependencyService.Get<IUserPreferences>().GetString(Constants.FIRSTNAME);
            UserDesignation = DependencyService.Get<IUserPreferences>().GetString(Constants.DESIGNATION);
        }

        public string Tag_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }

        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                App.IsfromNavigation = false;
                // An empty message restores full opacity and any other message drops it to 0.01.
                // In both cases the message is passed to ImageSourceConverter and the result
                // becomes the profile image.
                MessagingCenter.Subscribe<string>(this, Constants.PROFILE_PIC_CHANGED, (message) =>
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        ImageOpacity = 1.0;
                    }
                    else
                    {
                        ImageOpacity = 0.01;
                    }
                    ProfileImageSource = globalAlert.ImageSourceConverter(message);
                });

                // PROFILEPIC messages get exactly the same handling as PROFILE_PIC_CHANGED.
                MessagingCenter.Subscribe<string>(this, Constants.PROFILEPIC, (message) =>
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        ImageOpacity = 1.0;
                    }
                    else
                    {
                        ImageOpacity = 0.01;
                    }
                    ProfileImageSource = globalAlert.ImageSourceConverter(message);
                });

                // A non-empty language message reloads privileges and rebuilds the menu, so titles
                // are looked up again through GetLanguageText. Empty messages are ignored.
                MessagingCenter.Subscribe<string>(this, Constants.GETLANGUAGE, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        GetuserPrivilegeDetails();
                        changeMenuItems();
                    }
                });
                MessagingCenter.Subscribe<string>(this, Constants.ISRESULTSSYNCING, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        // The status is stored before the rebuild so that the synchronize entry
                        // picks the matching icon.
                        IsResultsSyncing = message;
                        GetuserPrivilegeDetails();
                        changeMenuItems();
                    }
                });
            }
            catch (Exception ed)
            {
                // An exception thrown while subscribing is shown as an alert tagged with the page
                // prefix and "Init".
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ed.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(Init));
            }
        }

        /// <summary>
        /// Resolves the market to query, fetches the user's privileges, sets the three visibility
        /// flags and then rebuilds the menu. Exceptions, including ones from the service call, are
        /// shown as an alert instead of propagating, and in that case the flags keep their previous
        /// values.
        /// </summary>
        public async void GetuserPrivilegeDetails()
        {
            try
            {
                int UserID = DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID);
                // Stays 0 when no markets are stored offline for the user.
                int MarketID = 0;
                var data = App.OfflineDataAccessManager.GetMarket(UserID);
                if (data?.Count > 0)
                {
                    Markets = data.Select(x => x.MarketId).ToList();
                    // A leading market id of 0 is dropped only when other ids follow. For example,
                    // stored ids [0, 5, 7] give Markets [5, 7] and MarketID 5. Stored [0] alone
                    // stays as it is, giving MarketID 0. Stored [3, 0] keeps both ids, because
                    // only index 0 is checked, and gives MarketID 3.
                    if ((data[0].MarketId.Equals(0)) && (data.Count > 1))
                    {
                        Markets.RemoveAt(0);
                        // The list is re-wrapped so the Markets setter sees a new reference and
                        // raises PropertyChanged after the in-place removal.
                        Markets = new List<int>(Markets);
                    }
                    MarketID = Markets[0];
                }
                var result = await App.ServiceManager.GetuserPrivilegeDetails(UserID, MarketID);
                // menu based on user roles
                if (result.Count > 0)
                {
                    var MyAssessments = result.Where(x => x.Code == "MOBMYASS").Select(x => x.Code).FirstOrDefault();
                    if (!MyAssessments.IsNullOrEmpty() && MyAssessments.Equals("MOBMYASS")) { MyAssessmentVisible = true; } else { MyAssessmentVisible = false; }
                    var AssessmentResults = result.Where(x => x.Code == "MOBASSRES").Select(x => x.Code).FirstOrDefault();
                    if (!AssessmentResults.IsNullOrEmpty() && AssessmentResults.Equals("MOBASSRES")) { AssessmentResultsVisible = true; } else { AssessmentResultsVisible = false; }
                    var MyProfile = result.Where(x => x.Code == "MOBMYPROFILE").Select(x => x.Code).FirstOrDefault();
                    if (!MyProfile.IsNullOrEmpty() && MyProfile.Equals("MOBMYPROFILE")) { MyProfileVisible = true; } else { MyProfileVisible = false; }
                }
                else
                {
                    MyAssessmentVisible = false;
                    AssessmentResultsVisible = false;
                    MyProfileVisible = false;
                }
                // The menu is rebuilt here, after the flags are settled, because the constructor's
                // own call ran before the service call returned.
                changeMenuItems();
            }
            catch (Exception ex)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, pageName + nameof(GetuserPrivilegeDetails));
            }
        }
        /// <summary>
        /// Builds a fresh list in a fixed order: My Assessments, Assessment Results, Change
        /// Password, My Profile, Settings, Synchronize Data, Suggestions, Language and Log Out. The
        /// first, second and fourth entries appear only when their flag is set, so the list holds
        /// six entries with all flags false and nine with all true. Titles come from
        /// GetLanguageText with the AppResources text passed alongside, and PageName holds the
        /// AppResources text, upper-cased for some entries.
        /// </summary>
        public async void changeMenuItems()
        {
            ObservableCollection<MenuItems> menuItems = new ObservableCollection<MenuItems>();
            try
            {
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_MyAssessments");
                if (MyAssessmentVisible)
                {
                    menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("MobileTag_MyAssessments", AppResources.MobileTag_MyAssessments), ImageSource = "menu_exam.png", PageName = AppResources.Common_Assessment.ToUpperInvariant() });
                }
                if (AssessmentResultsVisible)
                {
                    App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_AssessmentResults");
                    menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("MobileTag_AssessmentResults", AppResources.MobileTag_ExamResults), ImageSource = "menu_results.png", PageName = AppResources.MobileTag_ExamResults });
                }
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_ChangePassword");
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("Common_ChangePassword", AppResources.Common_ChangePassword), ImageSource = "menu_changePassword.png", PageName = AppResources.Common_ChangePassword });
                if (MyProfileVisible)
                {
                    App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_MyProfile");
                    menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("Common_MyProfile", AppResources.MobileTag_MyProfile), ImageSource = "menu_profile.png", PageName = AppResources.MobileTag_MyProfile });
                }
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_Settings");
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("MobileTag_Settings", AppResources.MobileTag_Settings), ImageSource = "menu_setting.png", PageName = AppResources.MobileTag_Settings.ToUpperInvariant() });
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_SynchronizeData");
                // The icon is "menu_databasesync.png" only while IsResultsSyncing is "N"; any
                // other value shows "menu_databasesyncing.png".
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("MobileTag_SynchronizeData", AppResources.MobileTag_SynchronizeData), ImageSource = IsResultsSyncing.Equals("N") ? "menu_databasesync.png" : "menu_databasesyncing.png", PageName = AppResources.MobileTag_SynchronizeData.ToUpperInvariant() });
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("MobileTag_Suggestions");
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("MobileTag_Suggestions", AppResources.MobileTag_Suggestions), ImageSource = "menu_suggestion.png", PageName = AppResources.MobileTag_Suggestions.ToUpperInvariant() });
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_Language");
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("Common_Language", AppResources.Common_Language), ImageSource = "menu_language.png", PageName = AppResources.Common_Language.ToUpperInvariant() });
                App.OfflineDataAccessManager.GetLanguageTagsByKeyword("Common_LogOut");
                menuItems.Add(new MenuItems { Title = globalAlert.GetLanguageText("Common_LogOut", AppResources.MobileTag_LogOut), ImageSource = "menu_logout.png", PageName = AppResources.MobileTag_LogOut.ToUpperInvariant() });
                // A new collection is assigned, so the ListSource setter's reference check sees a
                // change and raises a single PropertyChanged for the whole menu.
                ListSource = new ObservableCollection<MenuItems>(menuItems);
            }
            catch (Exception ex)
            {
                // Unlike the other alerts, this one passes an empty tag instead of the page prefix
                // and method name.
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this, true, "");
            }
        }

        public ObservableCollection<MenuItems> ListSource
        {
            get { return listSource; }
            set
            {
                // The collection is always replaced whole by changeMenuItems, so this reference
                // check is what notifies the view.
                if (listSource == value) return; listSource = value;
                RaisePropertyChanged(nameof(ListSource));
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    RaisePropertyChanged(nameof(UserName));
                    // The change is raised under both spellings, so bindings that use either name
                    // refresh.
                    RaisePropertyChanged("Username");
                }
            }
        }

        public string UserDesignation
        {
            get { return userDesignation; }
            set
            {
                if (userDesignation != value)
                {
                    userDesignation = value;
                    RaisePropertyChanged(nameof(UserDesignation));
                }
            }
        }

        public ImageSource ProfileImageSource
        {
            get { return profileImageSource; }

            set
            {
                // The object.Equals check skips notification when the same image source instance
                // is assigned again.
                if (!Equals(profileImageSource, value))
                {
                    profileImageSource = value;
                    RaisePropertyChanged(nameof(ProfileImageSource));
                }
            }
        }

        /// <summary>
        /// Starts at 1.0; the profile picture handlers set it to either 1.0 or 0.01 through the
        /// property so the view is notified.
        /// </summary>
        public double imageOpacity = 1.0;

        public double ImageOpacity
        {
            get { return imageOpacity; }
            set
            {
                if (imageOpacity != value)
                {
                    imageOpacity = value;
                    RaisePropertyChanged(nameof(ImageOpacity));
                }
            }
        }
    }
}
