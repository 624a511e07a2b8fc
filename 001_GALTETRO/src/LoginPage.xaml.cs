/*
 * Runs the login screen, which keeps a landscape and a portrait layout with their own entries and
 * copies the typed username and password between them whenever the page size changes. The header
 * is tinted once at construction from the current connectivity, and again whenever a network-state
 * message arrives. The forgot-password panel loads global settings, fills a three-option recovery
 * list and animates in. Cancel shrinks the panel and resets it. The shared pageModel.IsNavigated
 * flag stops these animations from overlapping, and on appearing a one-time guided tour may be
 * shown over a separate set of portrait controls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALTETRO.Resx;
using Plugin.Connectivity;
using QuickTour;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        #region Members
        /// <summary>
        /// The BindingContext is cast again on every access, so it must already be a LoginPageModel
        /// before any handler below runs.
        /// </summary>
        LoginPageModel pageModel => (LoginPageModel)BindingContext;
        /// <summary>
        /// Maps each recovery option's position to its label. Keys 0 to 2 are added in the order
        /// the RadioGroup shows them.
        /// </summary>
        private Dictionary<int, string> radioButtonItem;
        private bool isForgotPressed = false;
        #endregion
        #region Constructor
        public LoginPage()
        {
            try
            {
                InitializeComponent();

                #region Initial Color Setting
                // Only the offline case is set here. When the device is online, the header keeps
                // whatever colour the XAML gives it until a network message arrives.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    Header.BackgroundColor = App.OfflineColor;
                }
               
                DependencyService.Get<IUtils>().ChangePrimaryColor("#408D7B", "L");
                #endregion

                // Pressing Completed on a username entry moves focus to the matching password
                // entry. Completing the password runs the login button's own bound Command, with
                // pageModel.LoginCommand passed as its parameter.
                Username_Land.Completed += (sender, e) => { Password_Land.Focus(); };
                Password_Land.Completed += (sender, e) =>
                {
                    button_login_land.Command.Execute(pageModel.LoginCommand);
                };

                UserName_Port.Completed += (sender, e) => { Password_Port.Focus(); };
                Password_Port.Completed += (sender, e) =>
                {
                    button_login_port.Command.Execute(pageModel.LoginCommand);
                };

                #region Subscribe for Offline and Online Color change by user action in Login Page
                // Any non-empty message other than "Y" (compared case-insensitively) is treated as
                // offline. Null or empty messages leave the header unchanged.
                MessagingCenter.Subscribe<string>(this, Global.Constants.NETWORKCHANGESTATE, (message) =>
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        if (message.Equals("Y", StringComparison.OrdinalIgnoreCase))
                        {
                            Header.BackgroundColor = (Color)Color.FromHex("#408D7B");
                        }
                        else
                        {
                            Header.BackgroundColor = App.OfflineColor;
                        }
                    }
                });
                #endregion
            }
            catch (Exception ex)
            {
                // The alert is not awaited, and it shows the full exception text, including the
                // stack trace.
                DisplayAlert("GALTETRO", ex.ToString(), "Close");
            }
        }
        #endregion
        #region event
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Login_Port1 is the layout the tour points at. It is shown only while QueueShow runs
            // and hidden once that method returns.
            Login_Port1.IsVisible = true;
            Login_Port.IsVisible = false;
            await QueueShow();
            Login_Port1.IsVisible = false;
            // Portrait is shown only if OnSizeAllocated has not already chosen landscape.
            Login_Port.IsVisible = !Login_Land.IsVisible;
        }
        private async void ForgotPasswordTapped(object sender, EventArgs e)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    pageModel.SecLayoutRootOpacity = 1;
                    if (string.IsNullOrEmpty(pageModel.ConfigureServiceURL) ||
                        pageModel.ConfigureServiceURL.Equals("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        await DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.InvalidConfiguration,
                            StaticLanguageTags.Ok);
                        return;
                    }
                    // IsNavigated blocks a second tap while the panel is animating. It is set to
                    // true before the animations and back to false after them, and the catch block
                    // also resets it.
                    if (!pageModel.IsNavigated)
                    {
                        #region Load global settings and prepare recovery options
                        pageModel.isGlobalSettingsRecieved = false;
                        isForgotPressed = false;
                        if (pageModel.isGlobalSettingsRecieved == false)
                        {
                            await pageModel.GetGlobalSettings();
                        }
                        if (!isForgotPressed)
                        {
                            RadioGroup.SelectedIndex = -1;
                            isForgotPressed = true;
                            radioButtonItem = new Dictionary<int, string>();
                            radioButtonItem.Add(0, App.GlobalAlertManager.GetLanguageText("MobileTag_Email", AppResources.MobileTag_Email));
                            radioButtonItem.Add(1, App.GlobalAlertManager.GetLanguageText("MobileTag_MobileNumber", AppResources.MobileTag_MobileNumber));
                            // "[VAR]" in the label is replaced with the stored count. For example,
                            // a stored value of 3 puts "3" in its place.
                            radioButtonItem.Add(2, AppResources.LastPassword.Replace("[VAR]", DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.LASTKNOWNPASSWORDCOUNT).ToString() ?? string.Empty));
                            RadioGroup.ItemsSource = radioButtonItem.Values;
                            // Selecting index 0 picks the email option, which matches the email
                            // placeholder set just below.
                            RadioGroup.SelectedIndex = 0;
                        }
                        ForgotPasswordEntry.Placeholder = App.GlobalAlertManager.GetLanguageText("MobileTag_Email", AppResources.MobileTag_Email);
                        #endregion
                        pageModel.IsNavigated = true;
                        // The panel is first snapped to scale 0 in 20 ms so it grows from nothing
                        // once visible. It then scales to full size over 300 ms while the
                        // background is dimmed to 0.1 opacity.
                        await ForgotPassword.ScaleTo(0, 20, Easing.CubicOut);
                        pageModel.ForgotPasswordVisiblity = true;
                        await ForgotPassword.ScaleTo(1, 300, Easing.CubicIn);
                        pageModel.LayoutRootOpacity = 0.1m;
                        pageModel.IsNavigated = false;
                    }
                }
                else
                {
                    await DisplayAlert(StaticLanguageTags.ApplicationName, StaticLanguageTags.NetworkConnectionFailed,
                       StaticLanguageTags.Ok);
                }
            }
            catch (Exception ex)
            {
                // Clearing the guard here means a failed attempt does not leave the panel unable
                // to open again.
                pageModel.IsNavigated = false;
                await DisplayAlert(StaticLanguageTags.ApplicationName, ex.ToString(), StaticLanguageTags.Close);
            }
        }
        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    pageModel.IsNavigated = true;
                    // The parent layout is restored before the 400 ms shrink, and the dialog's
                    // model state is reset only after the shrink finishes.
                    pageModel.ShowParentLayout = true;
                    await ForgotPassword.ScaleTo(0, 400, Easing.CubicOut);
                    pageModel.ResetPasswordDialog();
                    pageModel.IsNavigated = false;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(StaticLanguageTags.ApplicationName, ex.ToString(), StaticLanguageTags.Close);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            try
            {
                // The orientation comes from the platform service rather than from width and
                // height. The text copy makes credentials typed in one layout survive a rotation.
                DeviceOrientations deviceOrientation = DependencyService.Get<IDeviceOrientation>().GetOrientation();
                switch (deviceOrientation)
                {
                    case DeviceOrientations.Landscape:
                        Login_Land.IsVisible = true; Login_Port.IsVisible = false;
                        Username_Land.Text = UserName_Port.Text;
                        Password_Land.Text = Password_Port.Text;
                        image_clientlogo.HeightRequest = 120;
                        image_clientlogo.WidthRequest = 140;
                        break;
                    // An undefined orientation is handled like portrait, but the logo keeps its
                    // current size.
                    case DeviceOrientations.Undefined:
                        Login_Port.IsVisible = true; Login_Land.IsVisible = false;
                        UserName_Port.Text = Username_Land.Text;
                        Password_Port.Text = Password_Land.Text;
                        break;
                    case DeviceOrientations.Portrait:
                        Login_Port.IsVisible = true; Login_Land.IsVisible = false;
                        UserName_Port.Text = Username_Land.Text;
                        Password_Port.Text = Password_Land.Text;
                        image_clientlogo.HeightRequest = 150;
                        image_clientlogo.WidthRequest = 150;
                        break;
                }

            }
            catch (Exception)
            {

            }

        }

        #endregion
        /// <summary>
        /// The tour runs only when no navigation is in progress, this is the first launch of the
        /// current build, and the "ShowQueue" preference is not "D". The tour targets are the
        /// *_Port1 controls, which OnAppearing makes visible for this call.
        /// </summary>
        public async System.Threading.Tasks.Task QueueShow()
        {
            try
            {
                bool isFirstRun = VersionTracking.IsFirstLaunchForCurrentBuild;
                string shouldShow = Preferences.Get("ShowQueue", "");
                if (!pageModel.isNavigated & isFirstRun && !ObjectsExtension.IsEquals(shouldShow, "D"))
                {
                    // The one-second wait happens before the overlay is created, so the page has
                    // time on screen before the tour starts.
                    await Task.Delay(1000);
                    if (pageModel.IsSettingsVisible)
                    {
                        // The views and the captions are paired by position, so both arrays must
                        // keep the same length and order. This branch adds a fifth step for
                        // settings_Port only when settings are visible.
                        new QuickTour.Overlay().ShowQueue
                        (
                            new View[]
                            {
                        UserName_Port1,
                        Password_Port1,
                        button_login_port1,
                        ForgotPassword_Port1,
                        settings_Port
                            }, new[]
                            {
                        "Enter Username",
                        "Enter Password",
                        "Click to login",
                        "You can able to reset password",
                        "You can able to configure the server"
                            }, () =>
                            {
                            }
                        );
                    }
                    else
                    {
                        new QuickTour.Overlay().ShowQueue
                        (
                            new View[]
                            {
                        UserName_Port1,
                        Password_Port1,
                        button_login_port1,
                        ForgotPassword_Port1
                            }, new[]
                            {
                        "Enter Username",
                        "Enter Password",
                        "Click to login",
                        "You can able to reset password"
                            }, () =>
                            {
                            }
                        );
                    }
                }

            }
            catch (Exception)
            {

            }
        }
    }
}
