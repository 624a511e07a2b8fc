/*
 * Both methods look up the app's own package through the application context and return one field
 * of its package info, queried anew on every call.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GALTETRO.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.AppVersion))]
namespace GALTETRO.Droid
{
    public class AppVersion : IAppVersion
    {
        public string GetVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int GetBuild()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
