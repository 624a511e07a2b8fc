/*
 * Fetches the Firebase push token on a worker thread and stores it in the private "MySharedPrefs"
 * preferences under "PushDeviceToken", the same entry the token-refresh service writes, encrypted
 * as AndroidUserPreferences reads it. Started with a "userCode" extra, it then registers the token
 * with the server for that user.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;

namespace solveMex
{
    [Service]
    public class RegistrationIntentService : IntentService {
        public RegistrationIntentService() : base("RegistrationIntentService") { }
        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                // A true "regen" extra first deletes the instance ID, so the token read next
                // belongs to a fresh registration; a null intent just reads the current token.
                if (intent != null && intent.GetBooleanExtra("regen", false))
                {
                    FirebaseInstanceId.Instance.DeleteInstanceId();
                }
                string token = FirebaseInstanceId.Instance.Token;
                Log.Info("TAG", "FCM Registration Token received");
                var prefs = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
                var editor = prefs.Edit();
                editor.PutString("PushDeviceToken", new GALTETRO.Encryption.Encryption().Encrypt(token ?? ""));
                editor.Apply();
                string userCode = intent?.GetStringExtra("userCode");
                if (!string.IsNullOrEmpty(userCode) && !string.IsNullOrEmpty(token))
                {
                    GALTETRO.App.ServiceManager.RegisterUserDeviceToken(token, userCode, "A").Wait();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
