/*
 * Handles Firebase token-refresh events by saving the new token into the same "PushDeviceToken"
 * entry that RegistrationIntentService writes, encrypted as AndroidUserPreferences reads it, so
 * whichever service runs last decides the stored value.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;

namespace GALTETRO
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService { 
        public override void OnTokenRefresh()
        {
            try
            {
                string refreshedToken = FirebaseInstanceId.Instance.Token;
                Log.Debug("TAG", "Refreshed token received");
                var prefs = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
                var editor = prefs.Edit();
                editor.PutString("PushDeviceToken", new GALTETRO.Encryption.Encryption().Encrypt(refreshedToken ?? ""));
                // Apply commits in the background, so the value may not be on disk yet when this
                // method returns.
                editor.Apply();
            }
            catch (Exception)
            {

            }
        }
    }
}
