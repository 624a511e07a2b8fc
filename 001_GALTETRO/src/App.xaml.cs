/*
 * Boots the app by creating shared managers and storing any notification data passed at launch
 * into user preferences. It then shows a login page inside a FreshMvvm navigation container whose
 * bar colour follows connectivity. Later notifications arrive as one comma-separated string over
 * MessagingCenter; when the user is logged in, their fields overwrite the same preference keys and
 * the app root is replaced by the screen matching the notification type. Connectivity changes and,
 * on iOS, sleep and resume broadcast "Y" or "N" so other screens can react.
 */
using System;
using Plugin.Connectivity;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALTETRO.Global;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Created by a static initializer, so it exists before any App constructor runs and is
        /// shared by every instance.
        /// </summary>
        public static IRestService ServiceManager = RestService.Create();

        //Assigns refrences to managers for accessing throughout the project
        public static App AppManager { get; private set; }

        /// <summary>
        /// Set only by InitManagers; stays null until the constructor has called it.
        /// </summary>
        public static LocalDB LocalDBManager { get; private set; }

        public static OfflineDataAccess OfflineDataAccessManager { get; private set; }

        /// <summary>
        /// Unlike the other managers this has a public setter, so other code can replace it after
        /// InitManagers.
        /// </summary>
        public static StaticLanguageTags staticLanguageTags { get; set; }
        /// <summary>
        /// Set to true by a launch with a notification type or by any received notification;
        /// nothing here sets it back to false.
        /// </summary>
        public static Boolean IsfromNavigation { get; set; }

        //Identify whether screen is navigating to exam
        public static Boolean IsExamDetailsPage { get; set; }

        //Identifies whether the user has logged in for notifications
        public static Boolean IsloggedIn { get; set; }

        //Identifies if password is changed in mobile app
        public static Boolean IsPassWordChanged { get; set; }

        //Manager to show alert globally to the user across the application
        public static GlobalAlert GlobalAlertManager { get; private set; }
        //Colors for online and offline indicator
        public static Color OlineColor { get; private set; }
        /// <summary>
        /// OlineColor and OfflineColor are set in the constructor and used by the connectivity
        /// handler to tint the navigation bar.
        /// </summary>
        public static Color OfflineColor { get; private set; }

        /// <summary>
        /// All notification arguments default to empty strings, so a normal launch skips the
        /// preference writes; each id is parsed with Convert.ToInt32 only when non-empty and must
        /// then be a valid integer.
        /// </summary>
        public App(String notificationType = "", String assessmentId = "", string levelSectionId = "", string marketId = "", string userAssessmentId = "")
        {
            try
            {
                //Intialize all the global managers
                InitializeComponent();
                // Must run before the notification block below, which calls
                // GlobalAlertManager.GetUserTypeDetails when the market changes.
                InitManagers();
                //Subscribing to message bus to recieve message from notifications
                OnRecievingNotification();

                // Reset on every construction so flags left by an earlier App instance do not
                // carry over.
                IsPassWordChanged = false;
                IsExamDetailsPage = false;

                // 64, 141, 123 is hex 40 8D 7B, the same value as the MainPageBackgroundColor
                // resource.
                OlineColor = Color.FromRgb(64, 141, 123);
                OfflineColor = Color.FromRgb(255, 128, 10);

                // The login page model receives marketId as FreshMvvm init data; an empty string
                // is passed on a normal launch.
                Page loginPage = FreshPageModelResolver.ResolvePageModel<LoginPageModel>(marketId);
                // Launch-time notification data is written to the same preference keys the message
                // handler uses, so later screens read it the same way.
                if (!string.IsNullOrEmpty(notificationType))
                {
                    IsfromNavigation = true;
                    DependencyService.Get<IUserPreferences>().SetString(Constants.NOTIFICATIONTYPE, notificationType);
                    if (!string.IsNullOrEmpty(levelSectionId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.LevelSecId, Convert.ToInt32(levelSectionId));

                    }
                    if (!String.IsNullOrEmpty(assessmentId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.NOTIFYASSESSMENTSCHEDULEID, Convert.ToInt32(assessmentId));
                    }
                    if (!string.IsNullOrEmpty(marketId))
                    {
                        // User type details are refetched only when the market differs from the
                        // stored one, e.g. stored 2 and incoming "5" stores 5 and fetches for the
                        // current user and market 5, while incoming "2" does nothing.
                        if (!DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID).Equals(Convert.ToInt32(marketId)))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, Convert.ToInt32(marketId));
                            GlobalAlertManager.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), Convert.ToInt32(marketId));
                        }

                    }
                    if (!string.IsNullOrEmpty(userAssessmentId))
                    {
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.USERASSESSMENTID, Convert.ToInt32(userAssessmentId));

                    }

                }
                // Wrapping the login page in a FreshNavigationContainer is what lets the
                // connectivity handler cast MainPage to NavigationPage.
                FreshNavigationContainer rootPage = new FreshNavigationContainer(loginPage);
                //CrossConnectivity is used to recieve network information
                CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
                {
                    // "Y" and "N" on NETWORKCHANGESTATE carry the new state to subscribers, and
                    // the bar colour changes to match.
                    if (args.IsConnected)
                    {
                        //checks the status of network
                        MessagingCenter.Send("Y", Constants.NETWORKCHANGESTATE);
                        ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = OlineColor;
                    }
                    else
                    {
                        //checks the status of network 
                        MessagingCenter.Send("N", Constants.NETWORKCHANGESTATE);
                        ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = OfflineColor;
                    }
                };
                MainPage = rootPage;
            }
            catch (Exception ex)
            {
                // A start that fails before the root page is set, such as on a launch notification
                // whose id is not a number, still opens the login page.
                if (MainPage == null)
                {
                    MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>(marketId));
                }
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        /// <summary>
        /// Sends "N" on the Timer channel when the app goes to the background, but only on iOS
        /// while IsExamDetailsPage is true.
        /// </summary>
        protected override void OnSleep()
        {
            //To check the status of a timer based on app status
            if (IsExamDetailsPage && Device.RuntimePlatform == "iOS")
            {
                MessagingCenter.Send("N", Constants.Timer);
            }
        }

        /// <summary>
        /// Mirror of OnSleep: sends "Y" on the Timer channel when the app returns, under the same
        /// conditions.
        /// </summary>
        protected override void OnResume()
        {
            //To check the status of a timer based on app status
            if (IsExamDetailsPage && Device.RuntimePlatform == "iOS")
            {
                MessagingCenter.Send("Y", Constants.Timer);
            }
        }
        //Initializing global manager instance & asssigning values
        private void InitManagers()
        {
            try
            {
                // Each manager is replaced with a fresh instance whenever a new App is
                // constructed.
                LocalDBManager = new LocalDB();
                OfflineDataAccessManager = new OfflineDataAccess();
                GlobalAlertManager = new GlobalAlert();
                staticLanguageTags = new StaticLanguageTags();
                // Exposes the running instance statically so other code can call PopToRoot or
                // ActionToNewThread.
                AppManager = this;
            }
            catch (Exception ex)
            {
            }
        }

        //when navigating from other pages
        public void PopToRoot()
        {
            // Replaces the whole navigation stack with a new login page and no init data,
            // discarding any pages pushed earlier.
            FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>());
            MainPage = rootPage;
        }

        //recieves notification message and navigates to apropirate screen based on notificaiton message
        public void OnRecievingNotification()
        {
            // The payload is sent as the string sender; field 0 is the notification type, 1 and 5
            // go to GetAssessmentDetails, 2 is the schedule id, 3 the level or section id, 4 the
            // market id and 5 the user assessment id. A null source accepts the message from any
            // sender.
            MessagingCenter.Subscribe<String>(this, "NotificationRecieved", async (String message) =>
            {
                try
                {
                    IsfromNavigation = true;
                    // Notifications received before login only set IsfromNavigation; no
                    // preferences change and no navigation happens.
                    if (IsloggedIn)
                    {
                        // Clears dashboard, status, team and tab preferences before navigating so
                        // values from earlier screens do not carry into the notification target.
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISDASHBOARD, "N");
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.STATUS, 0);
                        DependencyService.Get<IUserPreferences>().SetInt(Constants.ISTEAMASSESSMENT, 0);
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ISSTATUSTEAMMEMBER, "N");
                        DependencyService.Get<IUserPreferences>().SetString(Constants.ASSESSMENTTABNAME, "");
                        // Indexes up to 5 are read, so the message needs at least six
                        // comma-separated fields.
                        var Message = message.Split(',');
                        var Notificaiton = Message[0];
                        //Setting preferances
                        DependencyService.Get<IUserPreferences>().SetString(Constants.NOTIFICATIONTYPE, Message[0]);
                        if (!string.IsNullOrEmpty(Message[3]))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.LevelSecId, Convert.ToInt32(Message[3]));
                        }
                        if (!String.IsNullOrEmpty(Message[2]))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.NOTIFYASSESSMENTSCHEDULEID, Convert.ToInt32(Message[2]));
                        }
                        if (!string.IsNullOrEmpty(Message[4]))
                        {
                            // Same market-change rule as the constructor: user type details are
                            // refetched only when the incoming market differs from the stored one.
                            int MarketId = DependencyService.Get<IUserPreferences>().GetInt(Constants.MARKETID);
                            if (!MarketId.Equals(Convert.ToInt32(Message[4])))
                            {
                                DependencyService.Get<IUserPreferences>().SetInt(Constants.MARKETID, Convert.ToInt32(Message[4]));
                                GlobalAlertManager.GetUserTypeDetails(DependencyService.Get<IUserPreferences>().GetInt(Constants.USERID), Convert.ToInt32(Message[4]));
                            }

                        }
                        if (!string.IsNullOrEmpty(Message[5]))
                        {
                            DependencyService.Get<IUserPreferences>().SetInt(Constants.USERASSESSMENTID, Convert.ToInt32(Message[5]));

                        }
                        // Stays null when offline or when the message names no user assessment, so
                        // "A" and "AE" notifications then return without navigating; the other
                        // types do not need assessment details.
                        AssessmentDetails assessmentDetails = null;
                        if (CrossConnectivity.Current.IsConnected && !string.IsNullOrEmpty(Message[5]))
                            assessmentDetails = await ServiceManager.GetAssessmentDetails(Convert.ToInt32(Message[1]), Convert.ToInt32(Message[5]));
                        //Navigating to screen based on notification type
                        //checking for examination notification
                        if (Notificaiton.Equals("A") || Notificaiton.Equals("AE"))
                        {
                            if (assessmentDetails != null)
                            {
                                //Navigating to screen based on assessment status if user has assigned for that particular assessment
                                if (assessmentDetails.IsAssignedUser)
                                {
                                    // Status below 3 opens the examination list and status 4 opens
                                    // results; any other status, including 3, leaves the current
                                    // screen in place.
                                    if (assessmentDetails.StatusId < 3 && assessmentDetails.StatusId != null)
                                    {
                                        FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ExaminationListingPageModel>());
                                        MainPage = rootPage;

                                    }
                                    else if (assessmentDetails.StatusId == 4 && assessmentDetails.StatusId != null)
                                    {
                                        // For status 4 the assigned user goes to MyResults, while
                                        // the unassigned branch below goes to EvaluationResults
                                        // instead.
                                        FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MyResultsPageModel>());
                                        MainPage = rootPage;
                                    }
                                  
                                }
                                //Navigating to screen based on assessment status if user has not assigned for that particular evaluation
                                else
                                {
                                    if (assessmentDetails.StatusId < 3 && assessmentDetails.StatusId != null)
                                    {
                                        FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ExaminationListingPageModel>());
                                        MainPage = rootPage;

                                    }
                                    else if (assessmentDetails.StatusId == 4 && assessmentDetails.StatusId != null)
                                    {
                                        FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<EvaluationResultsPageModel>());
                                        MainPage = rootPage;
                                    }

                                }
                            }
                            else return;


                        }
                        //checking for feedback notification for level
                        else if (Notificaiton.Equals("FL"))
                        {
                            // FL and FS differ only in whether the stored LevelSecId is passed as
                            // LevelId or SectionId, with ISLEVEL set to "Y" or "N" to match.
                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "Y");
                            // The feedback page model gets its ids from preferences written
                            // earlier in this handler; a field left empty keeps the value stored
                            // previously.
                            FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<FeedbackSuggestionPageModel>(new ReportAndResultListingModel
                            {
                                LevelId = DependencyService.Get<IUserPreferences>().GetInt(Constants.LevelSecId),
                                AssessmentScheduleId = DependencyService.Get<IUserPreferences>().GetInt(Constants.NOTIFYASSESSMENTSCHEDULEID)
                            }));
                            MainPage = rootPage;
                        }
                        //checking for feedback notification for section
                        else if (Notificaiton.Equals("FS"))
                        {
                            DependencyService.Get<IUserPreferences>().SetString(Constants.FROMPAGE, "Results");
                            DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "N");
                            FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<FeedbackSuggestionPageModel>(new ReportAndResultListingModel
                            {
                                SectionId = DependencyService.Get<IUserPreferences>().GetInt(Constants.LevelSecId),
                                AssessmentScheduleId = DependencyService.Get<IUserPreferences>().GetInt(Constants.NOTIFYASSESSMENTSCHEDULEID)
                            }));
                            MainPage = rootPage;
                        }
                        //checking for evaluator notification
                        else if (Notificaiton.Equals("ER"))
                        {
                            // ER and AC navigate without checking assessment details, so they also
                            // work offline.
                            FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<EvaluationResultsPageModel>());
                            MainPage = rootPage;
                        }
                        //checking for score card notification
                        else if (Notificaiton.Equals("AC"))
                        {
                            FreshNavigationContainer rootPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MyResultsPageModel>());
                            MainPage = rootPage;
                        }



                    }

                }
                catch (Exception ex)
                {

                }
            }, null);

        }
        /// <summary>
        /// Queues the action on the UI thread through Xamarin.Essentials and returns without
        /// waiting for it to run.
        /// </summary>
        public void ActionToNewThread(Action action)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(action);
        }
    }
    //Class to invert values to other type
    public class InverseValueConverter : IValueConverter
    {
        /// <summary>
        /// Negates a bool binding value; a non-bool value throws an InvalidCastException and a null
        /// value throws a NullReferenceException.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        /// <summary>
        /// Negation is its own inverse, so converting back applies the same flip and a two-way
        /// binding round-trips.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
