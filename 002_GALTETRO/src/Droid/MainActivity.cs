/*
 * The activity that hosts the Forms app. SplashActivity starts it at launch, and a tapped push
 * notification starts it with the message's ids as extras. OnCreate brings up Forms, Essentials,
 * CurrentActivity, the circle images and the quick-tour overlay, then loads App with those extras.
 * SingleTop keeps one copy: a notification tapped while it runs arrives through OnNewIntent and is
 * passed to App as one comma-separated message on "NotificationRecieved".
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using ImageCircle.Forms.Plugin.Droid;
using Plugin.CurrentActivity;
using QuickTour.Droid;
using Xamarin.Forms;

namespace GALTETRO.Droid
{
    [Activity(Label = "GALTETRO", Icon = "@mipmap/icon", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            ImageCircleRenderer.Init();
            OverlayService.Init(this);

            // A normal launch has no extras, and App takes empty strings as "no notification".
            LoadApplication(new App(Extra(Intent, MyFirebaseMessagingService.NOTIFICATION_TYPE),
                                    Extra(Intent, MyFirebaseMessagingService.ASSESSMENT_ID),
                                    Extra(Intent, MyFirebaseMessagingService.LEVEL_SECTION_ID),
                                    Extra(Intent, MyFirebaseMessagingService.MARKET_ID),
                                    Extra(Intent, MyFirebaseMessagingService.USER_ASSESSMENT_ID)));
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            string notificationType = Extra(intent, MyFirebaseMessagingService.NOTIFICATION_TYPE);
            if (string.IsNullOrEmpty(notificationType))
                return;

            // The field order is the one App.OnRecievingNotification reads.
            string message = string.Join(",", notificationType,
                                         Extra(intent, MyFirebaseMessagingService.USER_ID),
                                         Extra(intent, MyFirebaseMessagingService.ASSESSMENT_ID),
                                         Extra(intent, MyFirebaseMessagingService.LEVEL_SECTION_ID),
                                         Extra(intent, MyFirebaseMessagingService.MARKET_ID),
                                         Extra(intent, MyFirebaseMessagingService.USER_ASSESSMENT_ID));
            MessagingCenter.Send<string>(message, "NotificationRecieved");
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        static string Extra(Intent intent, string name)
        {
            return intent?.GetStringExtra(name) ?? "";
        }
    }
}
