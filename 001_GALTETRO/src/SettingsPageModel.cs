using static GALTETRO.Global.Constants;
using FreshMvvm;
using Xamarin.Forms;
using GALTETRO.Resx;

namespace GALTETRO
{
    public class SettingsPageModel : FreshBasePageModel
    {
        #region private members
        /// <summary>
        /// Backing flag for IsNavigated. It is public, so writing it directly, as SaveCommand's
        /// catch does, changes the value without raising a property change.
        /// </summary>
        public bool isNavigated = false;
        bool isActIndRunning;
        /// <summary>
        /// Backing value for layoutRootOpacity. It stays 0 until Init's first
        /// ShowProgressDialog(false) call sets it to 1.
        /// </summary>
        decimal layoutOpacity;
        GlobalAlert globalAlert = new GlobalAlert();
        /// <summary>
        /// Prefix of the context label passed to DisplayAlert, for example the localized settings
        /// tag, then "- ", then a method name such as "Init".
        /// </summary>
        string pageName = AppResources.MobileTag_Settings + "- ";
        /// <summary>
        /// Starting value of the URL entry. SaveCommand treats exactly this prefix, in any letter
        /// case, as no input.
        /// </summary>
        string configureServiceURL = "https://";
        bool layoutIsEnabled = true;
        #endregion

        #region methods
        public SettingsPageModel()
        {
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                ShowProgressDialog(false);

                var appURL = DependencyService.Get<IUserPreferences>().GetString(APP_URL);

                if (string.IsNullOrEmpty(appURL))
                {
                    ConfigureServiceURL = "https://";
                }
                else
                {
                    ConfigureServiceURL = appURL;
                }
            }
            catch (System.Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "Init");
            }
        }

        /// <summary>
        /// Clears IsNavigated each time the page shows, so a flag left set before navigating away
        /// does not block the commands on return.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                IsNavigated = false;
            }
            catch (System.Exception exception)
            {
                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "ViewIsAppearing");
            }
        }

        #endregion

        #region commands
        /// <summary>
        /// Each get builds a new Command. IsNavigated drops a second tap while PopPageModel is
        /// awaited, and the finally block clears the flag after success or failure.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            IsNavigated = true;
                            // Writes "D" under the ShowQueue preference; SaveCommand writes the
                            // same value.
                            Xamarin.Essentials.Preferences.Set("ShowQueue", "D");
                            // close this screen and go back to the previous screen
                            await CoreMethods.PopPageModel(false, true);
                        }

                    }
                    catch (System.Exception exception)
                    {
                        IsNavigated = false;
                        await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "BackCommand");
                    }
                    finally
                    {
                        IsNavigated = false;
                    }
                });
            }
        }

        /// <summary>
        /// The checks run in a fixed order: first the URL entry, then connectivity, then the
        /// service probe. Each early return clears IsNavigated and the busy state itself, because
        /// no finally block does it here.
        /// </summary>
        public Command SaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (!IsNavigated)
                        {
                            // Dims and disables the layout before the delay below, so the busy
                            // state shows while the save runs.
                            ShowProgressDialog(true);

                            // This is needed for delaying UI Processing
                            await System.Threading.Tasks.Task.Delay(50);

                            IsNavigated = true;
                            Xamarin.Essentials.Preferences.Set("ShowQueue", "D");

                            if (ConfigureServiceURL.Equals("https://", System.StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(ConfigureServiceURL))
                            {
                                var displayMessage = globalAlert.GetLanguageText("MobileTag_PleaseEnterConfigurationURL", AppResources.MobileTag_PleaseEnterConfigurationURL);
                                await new GlobalAlert().DisplayAlert(StaticLanguageTags.ApplicationName, displayMessage, StaticLanguageTags.Ok, this, false, "");
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                return;
                            }

                            // Checks connectivity before calling the service, so an offline device
                            // gets the network message instead of an exception.
                            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                            {
                                await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed, StaticLanguageTags.Ok, this, false, "");
                                IsNavigated = false;
                                ShowProgressDialog(false);
                                return;
                            }

                            // Probes the entered URL. Only a reply equal to "WORLD", ignoring
                            // case, counts as a valid service. Any other reply shows
                            // InvalidConfiguration and leaves the stored settings unchanged.
                            var world = await App.ServiceManager.World(ConfigureServiceURL);
                            if (world.Equals("WORLD", System.StringComparison.OrdinalIgnoreCase))
                            {
                                DependencyService.Get<IUserPreferences>().SetString(APP_URL, ConfigureServiceURL);

                                var displayMessage = globalAlert.GetLanguageText("MobileTag_URLConfiguredSuccessfully", AppResources.MobileTag_URLConfiguredSuccessfully);
                                await new GlobalAlert().DisplayAlert(StaticLanguageTags.ApplicationName, displayMessage, StaticLanguageTags.Ok, this, false, "");

                                // Blanks the stored login and password, so no credentials from the
                                // previous service stay stored.
                                DependencyService.Get<IUserPreferences>().SetString(LOGIN, "");
                                DependencyService.Get<IUserPreferences>().SetString(PASSWORD, "");
                                ClearData.ClearAll();

                                // Writes the URL a second time after ClearData.ClearAll, so it is
                                // stored even if ClearAll clears preferences.
                                DependencyService.Get<IUserPreferences>().SetString(APP_URL, ConfigureServiceURL);
                                // Resets the language state: sets GETLANGUAGE, sets the chosen
                                // language index to 0 and deletes the local language details.
                                // PopToRoot then leaves this screen.
                                DependencyService.Get<IUserPreferences>().SetString(GETLANGUAGE, "GetLanguage");
                                DependencyService.Get<IUserPreferences>().SetInt(CHOOSENLANGUAGE, 0);
                                App.LocalDBManager.DeleteAllLanguageDetails();
                                App.AppManager.PopToRoot();
                            }
                            else
                            {
                                await new GlobalAlert().DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.InvalidConfiguration, StaticLanguageTags.Ok, this, false, "");
                                IsNavigated = false;
                            }
                            // Runs after a valid or an invalid reply. After a valid reply
                            // IsNavigated stays true, because the app has already popped to root.
                            ShowProgressDialog(false);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // If the message equals METHODNOTALLOWED or ONEORMOREERRORSOCCURRED, it is
                        // shown as InvalidConfiguration with no context label. Any other exception
                        // shows its raw message with pageName + "SaveCommand".
                        if (exception.Message.Equals(METHODNOTALLOWED) || exception.Message.Equals(ONEORMOREERRORSOCCURRED))
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.InvalidConfiguration, StaticLanguageTags.Ok, this, false, "");
                        }
                        else
                        {
                            await globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, exception.Message, StaticLanguageTags.Ok, this, true, pageName + "SaveCommand");
                        }

                        isNavigated = false;
                        ShowProgressDialog(false);
                    }
                });
            }
        }

        #endregion

        #region bindings

        /// <summary>
        /// Looks up the localized text on every get and falls back to the resource string.
        /// </summary>
        public string Tag_Back
        {
            get { return globalAlert.GetLanguageText("Common_Back", AppResources.Common_Back); }
        }

        public string ConfigureServiceURL
        {
            get { return configureServiceURL; }
            set
            {
                if (configureServiceURL != value)
                {
                    configureServiceURL = value;
                    RaisePropertyChanged(nameof(ConfigureServiceURL));
                }
            }
        }

        public bool IsNavigated
        {
            get { return isNavigated; }
            set
            {
                if (isNavigated != value)
                {
                    isNavigated = value;
                    RaisePropertyChanged(nameof(IsNavigated));
                }
            }
        }

        /// <summary>
        /// Inner setter that raises both property names, so bindings to either one refresh.
        /// ActIndRunning wraps it and raises its own name once more.
        /// </summary>
        public bool actIndRunning
        {
            get { return isActIndRunning; }
            set
            {
                if (isActIndRunning != value)
                {
                    isActIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                    RaisePropertyChanged(nameof(actIndRunning));
                }
            }
        }

        public bool ActIndRunning
        {
            get { return actIndRunning; }
            set
            {
                if (actIndRunning != value)
                {
                    actIndRunning = value;
                    RaisePropertyChanged(nameof(ActIndRunning));
                }
            }
        }

        /// <summary>
        /// decimal.Equals compares by value, so 1 and 1.0m count as equal and raise no change.
        /// </summary>
        public decimal layoutRootOpacity
        {
            get { return layoutOpacity; }
            set
            {
                if (!decimal.Equals(layoutOpacity, value))
                {
                    layoutOpacity = value;
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                    RaisePropertyChanged(nameof(layoutRootOpacity));
                }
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
                    RaisePropertyChanged(nameof(LayoutRootOpacity));
                }
            }
        }

        public bool LayoutIsEnabled
        {
            get { return layoutIsEnabled; }
            set
            {
                if (layoutIsEnabled != value)
                {
                    layoutIsEnabled = value;
                    RaisePropertyChanged(nameof(LayoutIsEnabled));
                }
            }
        }

        /// <summary>
        /// show true turns the indicator on, sets opacity to 0.2 and disables the layout; false
        /// reverses all three. Exceptions from the setters are ignored.
        /// </summary>
        void ShowProgressDialog(bool show)
        {
            try
            {
                ActIndRunning = show;
                LayoutRootOpacity = show ? 0.2m : 1;
                LayoutIsEnabled = !show;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Localized labels, looked up on every get, each with a resource fallback.
        /// </summary>
        public string Settings { get { return globalAlert.GetLanguageText("MobileTag_Settings", AppResources.MobileTag_Settings); } }
        public string Common_Cancel { get { return globalAlert.GetLanguageText("Common_Cancel", AppResources.Common_Cancel); } }
        public string Common_Save { get { return globalAlert.GetLanguageText("Common_Save", AppResources.Common_Save); } }
        public string ServiceUrl { get { return globalAlert.GetLanguageText("MobileTag_ServiceUrl", AppResources.MobileTag_ServiceUrl); } }

        #endregion
    }
}
