/*
 * Receives Firebase data messages and turns each one into a system notification that reopens
 * MainActivity with the message's IDs as extras. OnMessageReceived hands every message to
 * SendNotification. SendNotification copies the payload fields into an intent, wraps it in a
 * PendingIntent and posts a big-text notification. On Android 8.0 and later it first creates a
 * high-importance channel. The public key constants name both the payload fields and the intent
 * extras, so MainActivity reads them back under the same names.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using GALTETRO.Droid;
using Firebase.Messaging;

namespace GALTETRO
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public static string NOTIFICATION_TYPE = "notificationType";
        public static string USER_ID = "userId";
        public static string ASSESSMENT_ID = "assessmentId";
        public static string LEVEL_SECTION_ID = "levelSectionId";
        public static string MARKET_ID = "marketId";
        public static string MESSAGE = "message";
        public static string USER_ASSESSMENT_ID = "userAssessmentId";

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                base.OnMessageReceived(message);
                Log.Debug("TAG", "From: " + message.From);
                SendNotification(message);
            }
            catch (Exception)
            {

            }
        }

        //This method is only generating push notification
        private void SendNotification(RemoteMessage message)
        {
            try
            {
                // The indexers below throw when a key is missing, so a payload lacking any of the
                // seven fields ends in the catch and no notification is shown.
                if (message.Data == null) return;
                Intent intent = new Intent(this, typeof(MainActivity));
                // ClearTop brings an existing MainActivity forward and drops the activities above
                // it, instead of stacking another copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                var notificationType = message.Data[NOTIFICATION_TYPE];
                intent.PutExtra(NOTIFICATION_TYPE, message.Data[NOTIFICATION_TYPE]);
                intent.PutExtra(USER_ID, message.Data[USER_ID]);
                intent.PutExtra(MARKET_ID, message.Data[MARKET_ID]);
                intent.PutExtra(ASSESSMENT_ID, message.Data[ASSESSMENT_ID]);
                intent.PutExtra(LEVEL_SECTION_ID, message.Data[LEVEL_SECTION_ID]);
                intent.PutExtra(USER_ASSESSMENT_ID, message.Data[USER_ASSESSMENT_ID]);
                // The value from 0 to 99 is both the PendingIntent request code and the
                // notification ID. Messages that draw different values get separate PendingIntents
                // with their own extras. A repeated value updates the earlier extras and replaces
                // the earlier notification.
                var notificationId = new Random().Next(0, 100);
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                var bigTextStyle = new Notification.BigTextStyle();
                bigTextStyle.SetBigContentTitle("GALTETRO");
                bigTextStyle.BigText(message.Data[MESSAGE]);
                Notification.Builder builder = null;

                NotificationManager notificationManager = (NotificationManager)ApplicationContext.GetSystemService(Context.NotificationService);
                // Level 26 is Android 8.0, from which a notification must name a channel; creating
                // a channel whose ID already exists changes nothing but its name.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    string CHANNEL_ID = "my_channel_01";
                    NotificationImportance importance = NotificationImportance.High;
                    NotificationChannel notificationChannel = new NotificationChannel(CHANNEL_ID, "GALTETRO", importance);
                    notificationChannel.EnableVibration(true);
                    notificationManager.CreateNotificationChannel(notificationChannel);
                    builder = new Notification.Builder(this, CHANNEL_ID)
                        .SetSmallIcon(Resource.Mipmap.icon)
                        .SetStyle(bigTextStyle)
                        .SetContentTitle("GALTETRO")
                        .SetContentText(message.Data[MESSAGE])
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent);
                }
                else
                {
                    builder = new Notification.Builder(this)
                        .SetSmallIcon(Resource.Mipmap.icon)
                        .SetStyle(bigTextStyle)
                        .SetContentTitle("GALTETRO")
                        .SetContentText(message.Data[MESSAGE])
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent);
                }

                if (builder != null)
                {
                    notificationManager.Notify(notificationId, builder.Build());
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
