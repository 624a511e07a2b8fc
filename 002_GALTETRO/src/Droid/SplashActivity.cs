/*
 * Launcher activity whose only job is to start MainActivity; NoHistory keeps it off the back
 * stack, so pressing Back never returns here.
 */
using Android.App;

namespace GALTETRO.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                StartActivity(typeof(MainActivity));
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
