/*
 * Stand-in for the Android build of Xamarin.Essentials: Platform (init and permission results),
 * Preferences (the app's shared preferences file "<package>.xamarinessentials"), VersionTracking
 * (builds seen, kept in "<package>.xamarinessentials.versiontracking"), MainThread, Browser (the
 * phone opens the address in another app) and Permissions (runtime permissions asked through the
 * phone's dialog; shared storage needs none on Android 13).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GALTETRO.Stubs.Android;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly Dictionary<int, TaskCompletionSource<Permission[]>> requests = new Dictionary<int, TaskCompletionSource<Permission[]>>();
        static int nextRequest = 1000;
        static Activity activity;

        public static Activity CurrentActivity => Phone.TopActivity ?? activity;
        public static Context AppContext => Android.App.Application.Context;

        /// <summary>
        /// Only the activity is kept here. Xamarin.Essentials' Init also registers activity
        /// lifecycle callbacks, so that CurrentActivity follows whichever activity is in front.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { Platform.activity = activity; }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            TaskCompletionSource<Permission[]> tcs;
            lock (requests) { if (!requests.Remove(requestCode, out tcs)) return; }
            tcs.TrySetResult(grantResults);
        }

        internal static Task<Permission[]> RequestAsync(string[] permissions)
        {
            var tcs = new TaskCompletionSource<Permission[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            int code;
            lock (requests) { code = nextRequest++; requests[code] = tcs; }
            MainThread.BeginInvokeOnMainThread(() => CurrentActivity.RequestPermissions(permissions, code));
            return tcs.Task;
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => Phone.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else new Handler(Looper.MainLooper).Post(action);
        }
    }

    public static class Preferences
    {
        static ISharedPreferences Store => AppContextPrefs(Phone.Manifest.Package + ".xamarinessentials");
        internal static ISharedPreferences AppContextPrefs(string name) => Android.App.Application.Context.GetSharedPreferences(name, FileCreationMode.Private);

        public static void Clear() => Store.Edit().Clear().Apply();

        public static string Get(string key, string defaultValue) => Store.GetString(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Store.GetBoolean(key, defaultValue);

        /// <summary>A null string removes the key, as Essentials does.</summary>
        public static void Set(string key, string value)
        {
            var editor = Store.Edit();
            if (value == null) editor.Remove(key); else editor.PutString(key, value);
            editor.Apply();
        }
        public static void Set(string key, bool value) => Store.Edit().PutBoolean(key, value).Apply();
    }

    /// <summary>Knows from the builds recorded so far whether this is the first launch of this build.</summary>
    public static class VersionTracking
    {
        const string BuildsKey = "VersionTracking.Builds";
        static bool? firstForBuild;

        static string CurrentBuild => Phone.Manifest.VersionCode.ToString(CultureInfo.InvariantCulture);

        public static bool IsFirstLaunchForCurrentBuild
        {
            get
            {
                if (firstForBuild == null) Track();
                return firstForBuild.Value;
            }
        }

        /// <summary>
        /// Only build codes are recorded here, joined by '|'. The Essentials class also records
        /// version names and answers first-launch-ever and previous-version questions, which this
        /// stub cannot.
        /// </summary>
        public static void Track()
        {
            if (firstForBuild != null) return;
            var store = Preferences.AppContextPrefs(Phone.Manifest.Package + ".xamarinessentials.versiontracking");
            var builds = (store.GetString(BuildsKey, null) ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            firstForBuild = !builds.Contains(CurrentBuild);
            if (firstForBuild.Value) store.Edit().PutString(BuildsKey, string.Join("|", builds.Append(CurrentBuild))).Commit();
        }
    }

    public enum BrowserLaunchMode { SystemPreferred = 0, External = 1 }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        /// <summary>
        /// launchMode is ignored, and the address always goes out as a view intent to another app.
        /// In Essentials, SystemPreferred opens a Chrome Custom Tab inside the app, and only
        /// External starts such an intent.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            var intent = new Intent(Intent.ActionView) { Data = Android.Net.Uri.Parse(uri.AbsoluteUri) };
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }

    public enum PermissionStatus { Unknown = 0, Denied = 1, Disabled = 2, Granted = 3, Restricted = 4 }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            /// <summary>The Android permissions this one needs; none means it is always granted.</summary>
            protected virtual string[] AndroidPermissions => new string[0];

            /// <summary>
            /// Neither the check nor the request here looks at the manifest. Essentials throws
            /// PermissionException when a needed permission is not declared in AndroidManifest.xml.
            /// </summary>
            public Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(AndroidPermissions.All(Phone.IsGranted) ? PermissionStatus.Granted : PermissionStatus.Denied);

            public async Task<PermissionStatus> RequestAsync()
            {
                if (AndroidPermissions.All(Phone.IsGranted)) return PermissionStatus.Granted;
                var results = await Platform.RequestAsync(AndroidPermissions);
                return results.All(r => r == Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
        }

        public class Camera : BasePermission
        {
            protected override string[] AndroidPermissions => new[] { "android.permission.CAMERA" };
        }

        /// <summary>On Android 13 and later the app's shared storage needs no permission.</summary>
        public class StorageRead : BasePermission
        {
            protected override string[] AndroidPermissions => (int)Build.VERSION.SdkInt >= 33 ? new string[0] : new[] { "android.permission.READ_EXTERNAL_STORAGE" };
        }

        public class StorageWrite : BasePermission
        {
            protected override string[] AndroidPermissions => (int)Build.VERSION.SdkInt >= 33 ? new string[0] : new[] { "android.permission.WRITE_EXTERNAL_STORAGE" };
        }
    }
}
