/*
 * Stand-in for Firebase (Xamarin.Firebase.Iid and Xamarin.Firebase.Messaging): the instance id
 * token is made on this phone and kept in its preferences until deleted; a new token is announced
 * to the app's services that filter "com.google.firebase.INSTANCE_ID_EVENT", and a message that
 * the phone receives (its `push` action) reaches the service that filters
 * "com.google.firebase.MESSAGING_EVENT", on a worker thread as Firebase delivers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using GALTETRO.Stubs.Android;

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        internal const string TokenRefreshAction = "com.google.firebase.INSTANCE_ID_EVENT";
        const string Key = "token";
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        static ISharedPreferences Store => Android.App.Application.Context.GetSharedPreferences("com.google.android.gms.appid", FileCreationMode.Private);

        /// <summary>The current token; the first read after none exists makes one and announces it.</summary>
        public string Token
        {
            get
            {
                lock (this)
                {
                    var token = Store.GetString(Key, null);
                    if (token != null) return token;
                    token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_')
                        + ":APA91b" + Guid.NewGuid().ToString("N");
                    Store.Edit().PutString(Key, token).Commit();
                    Phone.RunOnMainThread(() => Phone.DeliverToServices(new Intent(TokenRefreshAction)));
                    return token;
                }
            }
        }

        public void DeleteInstanceId()
        {
            lock (this) Store.Edit().Remove(Key).Commit();
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent?.Action == FirebaseInstanceId.TokenRefreshAction) OnTokenRefresh();
            StopSelf(startId);
            return StartCommandResult.NotSticky;
        }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(string from, IDictionary<string, string> data) { From = from; Data = data; MessageId = Guid.NewGuid().ToString("N"); }
        public string From { get; }
        public string MessageId { get; }
        public IDictionary<string, string> Data { get; }
    }

    public class FirebaseMessagingService : Service
    {
        internal const string MessagingAction = "com.google.firebase.MESSAGING_EVENT";
        internal const string MessageExtra = "galtetro.remote_message";

        public virtual void OnMessageReceived(RemoteMessage message) { }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent?.Action == MessagingAction && intent.GetExtraObject(MessageExtra) is RemoteMessage message)
            {
                new Thread(() =>
                {
                    try { OnMessageReceived(message); }
                    catch (Exception e) { Android.OS.Looper.UncaughtException(e); }
                    Phone.RunOnMainThread(() => StopSelf(startId));
                }) { IsBackground = true, Name = "Firebase-Messaging" }.Start();
            }
            return StartCommandResult.NotSticky;
        }

        /// <summary>A data message arrives from the sender: handed to the app's messaging service.</summary>
        public static void Deliver(IDictionary<string, string> data, string from = "GALTETRO-server")
        {
            var intent = new Intent(MessagingAction).PutExtraObject(MessageExtra, new RemoteMessage(from, data));
            Phone.RunOnMainThread(() => Phone.DeliverToServices(intent));
        }
    }
}
