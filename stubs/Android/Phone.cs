/*
 * The stand-in phone's system side (what Android's system server does for an app): its folder
 * (GALTETRO_PHONE_DIR, default ~/.galtetro-phone) where preferences and files persist, the app's
 * manifest, the main thread's handler, the activity back stack with the lifecycle calls, running
 * services, broadcasts, the notification shade, pending dialogs, the quick-tour overlay, the
 * runtime permissions, other apps coming in front (the app is stopped until the user comes back)
 * and crashes (an uncaught exception ends the app). The phone program (stubs/Device) drives it;
 * nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace GALTETRO.Stubs.Android
{
    /// <summary>A dialog waiting for the user: an alert, an action sheet, a native dialog or a permission request.</summary>
    public abstract class PhoneDialog
    {
        protected PhoneDialog(object source) { Source = source; }
        public object Source { get; }
        public abstract string Title { get; }
        public abstract string Message { get; }
        public abstract IList<string> Buttons { get; }
        public abstract void Answer(string button);
        public abstract void Cancel();
    }

    /// <summary>What the app's AndroidManifest.xml (copied beside the app) says about it.</summary>
    public sealed class AppManifest
    {
        public string Package { get; private set; } = "com.galtetro.app";
        public string VersionName { get; private set; } = "1.0";
        public int VersionCode { get; private set; } = 1;
        public string Label { get; private set; } = "GALTETRO";

        public static AppManifest Load()
        {
            var manifest = new AppManifest();
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!File.Exists(path)) return manifest;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = XDocument.Load(path).Root;
            manifest.Package = (string)root.Attribute("package") ?? manifest.Package;
            manifest.VersionName = (string)root.Attribute(android + "versionName") ?? manifest.VersionName;
            manifest.VersionCode = int.TryParse((string)root.Attribute(android + "versionCode"), out var code) ? code : manifest.VersionCode;
            var label = (string)root.Element("application")?.Attribute(android + "label");
            if (label != null && !label.StartsWith("@")) manifest.Label = label;
            return manifest;
        }
    }

    public static class Phone
    {
        static Handler handler;
        static readonly List<string> events = new List<string>();
        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int nextStartId;

        /// <summary>The phone's own folder: GALTETRO_PHONE_DIR, else ~/.galtetro-phone.</summary>
        public static string Dir { get; } = System.Environment.GetEnvironmentVariable("GALTETRO_PHONE_DIR") is string d && d.Length > 0
            ? Path.GetFullPath(d)
            : Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".galtetro-phone");

        public static string FolderOf(string name)
        {
            var path = Path.Combine(Dir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static AppManifest Manifest { get; private set; } = AppManifest.Load();
        public static Handler Handler => handler ??= new Handler(Looper.MainLooper);
        public static readonly List<Assembly> AppAssemblies = new List<Assembly>();
        public static readonly List<Activity> Activities = new List<Activity>();
        public static Activity TopActivity => Activities.LastOrDefault();
        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public static readonly SortedDictionary<int, Notification> Notifications = new SortedDictionary<int, Notification>();
        public static int? LastNotification { get; private set; }
        public static readonly List<PhoneDialog> Dialogs = new List<PhoneDialog>();
        public static ShowcaseView.Models.ShowCaseView Overlay { get; private set; }
        public static bool AppClosed { get; private set; }
        /// <summary>True while another app (a viewer, the browser, the camera) has the screen.</summary>
        public static bool OtherAppInFront { get; private set; }
        public static bool IsMainThread => Looper.MainLooper != null && Thread.CurrentThread == Looper.MainLooper.Thread;

        /// <summary>Something the user would see outside the app's screen (a notification, another app opening ...).</summary>
        public static void Event(string text) { lock (events) events.Add(text); }
        public static List<string> TakeEvents() { lock (events) { var taken = events.ToList(); events.Clear(); return taken; } }

        public static void RunOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else Handler.Post(action);
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                if (!systemServices.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        Context.NotificationService => new NotificationManager(),
                        Context.AlarmService => new AlarmManager(),
                        Context.InputMethodService => new global::Android.Views.InputMethods.InputMethodManager(),
                        Context.WindowService => new global::Android.Views.WindowManager(),
                        _ => null,
                    };
                    if (service != null) systemServices[name] = service;
                }
                return service;
            }
        }

        /// <summary>
        /// Installs the app as the launcher would start it: its private files folder becomes the
        /// home folder (so the app's own files stay in the phone's folder), its Application is created, then its MainLauncher activity. Call on the main thread.
        /// </summary>
        public static void Boot(Assembly app)
        {
            AppAssemblies.Add(app);
            // .NET's Personal folder (where the app keeps its database) is HOME/Documents here.
            System.Environment.SetEnvironmentVariable("HOME", FolderOf("files"));
            FolderOf("files/Documents");
            var application = new Application();
            Application.Context = application;
            application.OnCreate();
            Launch();
        }

        /// <summary>
        /// The app's icon in the launcher: starts the MainLauncher activity when the app is closed and
        /// brings the app back when another app is in front; false when the app is already in front.
        /// </summary>
        public static bool Launch()
        {
            if (OtherAppInFront) { ReturnFromOtherApp(); return true; }
            if (Activities.Count > 0) return false;
            var launcher = AppTypes.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("The app has no MainLauncher activity.");
            AppClosed = false;
            StartActivity(Application.Context, new Intent(Application.Context, launcher).SetAction(Intent.ActionMain).AddFlags(ActivityFlags.NewTask));
            return true;
        }

        /// <summary>Another app comes in front (the event says which): after the current message the app's activity is paused and stopped.</summary>
        public static void OpenOtherApp(string what)
        {
            Event(what);
            OtherAppInFront = true;
            Handler.Post(() =>
            {
                TopActivity?.PerformPause();
                TopActivity?.PerformStop();
            });
        }

        /// <summary>The user leaves the other app (its back key): the app's activity starts and resumes again.</summary>
        public static void ReturnFromOtherApp()
        {
            if (!OtherAppInFront) return;
            OtherAppInFront = false;
            TopActivity?.PerformStart();
            TopActivity?.PerformResume();
        }

        /// <summary>
        /// An exception nothing caught: as on Android, the crash report goes to logcat (and standard
        /// error) and the app's process ends at once, with no lifecycle calls and none of its pending
        /// work run; the user is told the app has stopped.
        /// </summary>
        public static void Crash(Exception e)
        {
            var report = $"FATAL EXCEPTION: {Thread.CurrentThread.Name ?? "main"}\nProcess: {Manifest.Package}, PID: {System.Environment.ProcessId}\n{e}";
            global::Android.Util.Log.Error("AndroidRuntime", report);
            Console.Error.WriteLine("E/AndroidRuntime: " + report);
            RunOnMainThread(() =>
            {
                if (AppClosed) return;
                Looper.MainLooper.RemoveAll();
                Activities.Clear();
                services.Clear();
                Dialogs.Clear();
                Overlay = null;
                OtherAppInFront = false;
                Xamarin.Forms.Platform.Android.Platform.Forget();
                AppClosed = true;
                Event($"{Manifest.Label} has stopped");
            });
        }

        static IEnumerable<Type> AppTypes => AppAssemblies.SelectMany(a => a.GetTypes());

        /// <summary>Starts an activity after the current message, as Android does.</summary>
        internal static void StartActivity(Context from, Intent intent)
        {
            var type = intent.Component?.Type;
            if (type == null)
            {
                if (intent.Action == Intent.ActionChooser && intent.GetExtraObject(Intent.ExtraIntent) is Intent target)
                    OpenOtherApp($"\"{intent.GetStringExtra(Intent.ExtraTitle)}\": another app opens {target.Data} ({target.Type})");
                else if (intent.Action == Intent.ActionView)
                    OpenOtherApp($"another app opens {intent.Data}" + (intent.Type != null ? $" ({intent.Type})" : ""));
                else
                    throw new ActivityNotFoundException("No Activity found to handle " + intent.Action);
                return;
            }
            Handler.Post(() => Launch(type, intent));
        }

        public class ActivityNotFoundException : Java.Lang.RuntimeException
        {
            public ActivityNotFoundException(string message) : base(message) { }
        }

        static void Launch(Type type, Intent intent)
        {
            if (AppClosed) return;
            global::Android.Util.Log.Info("ActivityManager", $"START {intent.Action} flg={intent.Flags} cmp={type.FullName}");
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            var singleTop = attr?.LaunchMode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            var singleTask = attr?.LaunchMode == LaunchMode.SingleTask || attr?.LaunchMode == LaunchMode.SingleInstance;
            var existing = Activities.LastOrDefault(a => a.GetType() == type);
            if (existing != null && (intent.Flags.HasFlag(ActivityFlags.ClearTop) || singleTask))
            {
                foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse().ToList()) Destroy(above, false);
                if (singleTop || singleTask) { Renew(existing, intent); return; }
                Destroy(existing, false);
            }
            else if (existing != null && existing == TopActivity && singleTop)
            {
                Renew(existing, intent);
                return;
            }

            var previous = TopActivity;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            previous?.PerformPause();
            Activities.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null)
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(previous, false);
            }
        }

        static void Renew(Activity activity, Intent intent)
        {
            activity.PerformPause();
            activity.PerformNewIntent(intent);
            activity.PerformResume();
        }

        static void Destroy(Activity activity, bool resumeNext)
        {
            if (!Activities.Contains(activity)) return;
            var wasTop = activity == TopActivity;
            if (wasTop) activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            Activities.Remove(activity);
            if (Activities.Count == 0)
            {
                AppClosed = true;
                Event("the app has closed");
            }
            else if (wasTop && resumeNext)
            {
                TopActivity.PerformStart();
                TopActivity.PerformResume();
            }
        }

        internal static void Finish(Activity activity) => RunOnMainThread(() => Destroy(activity, true));

        internal static void FinishAffinity(Activity activity) => RunOnMainThread(() =>
        {
            foreach (var a in Activities.AsEnumerable().Reverse().ToList()) Destroy(a, false);
        });

        internal static ComponentName StartService(Context from, Intent intent)
        {
            var type = intent.Component?.Type ?? FilteredTypes<Service>(intent.Action).FirstOrDefault();
            if (type == null) return null;
            RunOnMainThread(() =>
            {
                if (!services.TryGetValue(type, out var service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    services[type] = service;
                    service.OnCreate();
                }
                Event($"service {type.Name} started");
                service.OnStartCommand(intent, 0, ++nextStartId);
            });
            return new ComponentName(from, type);
        }

        /// <summary>Delivers an implicit intent to every service of the app whose intent filter names its action.</summary>
        public static void DeliverToServices(Intent intent)
        {
            foreach (var type in FilteredTypes<Service>(intent.Action).ToList())
                StartService(Application.Context, new Intent(intent) { Component = new ComponentName(Application.Context, type) });
        }

        static IEnumerable<Type> FilteredTypes<T>(string action) => action == null ? Enumerable.Empty<Type>() :
            AppTypes.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions?.Contains(action) == true));

        internal static bool StopService(Intent intent)
        {
            var type = intent.Component?.Type;
            return type != null && services.TryGetValue(type, out var service) && StopService(service);
        }

        internal static bool StopService(Service service)
        {
            if (!services.Remove(service.GetType())) return false;
            service.OnDestroy();
            return true;
        }

        internal static void SendBroadcast(Context from, Intent intent)
        {
            var types = intent.Component?.Type is Type t ? new[] { t } : FilteredTypes<BroadcastReceiver>(intent.Action).ToArray();
            foreach (var type in types)
                Handler.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application.Context, intent));
        }

        internal static void PostNotification(int id, Notification notification)
        {
            lock (Notifications) { Notifications[id] = notification; LastNotification = id; }
            Event($"notification {id}: {notification.ContentTitle} - {notification.BigText ?? notification.ContentText}");
        }

        /// <summary>Opens a notification from the shade (the last posted one when id is null).</summary>
        public static bool TapNotification(int? id = null)
        {
            Notification notification;
            lock (Notifications)
            {
                var key = id ?? (LastNotification is int last && Notifications.ContainsKey(last) ? last : Notifications.Keys.Cast<int?>().LastOrDefault());
                if (key == null || !Notifications.TryGetValue(key.Value, out notification)) return false;
                if (notification.AutoCancel) Notifications.Remove(key.Value);
            }
            // A closed app starts again from the notification's intent; one behind another app comes back.
            AppClosed = false;
            ReturnFromOtherApp();
            notification.ContentIntent?.Send();
            return true;
        }

        internal static void ShowDialog(PhoneDialog dialog) => RunOnMainThread(() => Dialogs.Add(dialog));

        internal static void CloseDialog(object source) => RunOnMainThread(() => Dialogs.RemoveAll(d => d.Source == source));

        /// <summary>Presses a button of the dialog in front; false when there is no such button.</summary>
        public static bool Answer(string text)
        {
            var dialog = Dialogs.LastOrDefault();
            var button = dialog?.Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (button == null) return false;
            Dialogs.Remove(dialog);
            dialog.Answer(button);
            return true;
        }

        internal static void ShowOverlay(ShowcaseView.Models.ShowCaseView overlay) => RunOnMainThread(() => Overlay = overlay);

        internal static void HideOverlay(ShowcaseView.Models.ShowCaseView overlay) => RunOnMainThread(() => { if (Overlay == overlay) Overlay = null; });

        /// <summary>The back key: leaves another app in front, else closes a dialog or the overlay, else the activity in front handles it.</summary>
        public static void Back()
        {
            if (OtherAppInFront) ReturnFromOtherApp();
            else if (Dialogs.Count > 0)
            {
                var dialog = Dialogs.Last();
                Dialogs.Remove(dialog);
                dialog.Cancel();
            }
            else if (Overlay != null) Overlay.Hide();
            else TopActivity?.OnBackPressed();
        }

        static ISharedPreferences Permissions => Application.Context.GetSharedPreferences("phone.permissions", FileCreationMode.Private);

        public static bool IsGranted(string permission) => Permissions.GetBoolean(permission, false);

        /// <summary>Asks the user (a dialog: Allow / Deny), then tells the activity, as Android does.</summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var missing = permissions.Where(p => !IsGranted(p)).ToArray();
            void Report() => activity.OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => IsGranted(p) ? Permission.Granted : Permission.Denied).ToArray());
            if (missing.Length == 0) { Handler.Post(Report); return; }
            ShowDialog(new PermissionDialog(missing, allow =>
            {
                var editor = Permissions.Edit();
                foreach (var p in missing) editor.PutBoolean(p, allow);
                editor.Commit();
                Report();
            }));
        }

        sealed class PermissionDialog : PhoneDialog
        {
            readonly string[] permissions;
            readonly Action<bool> done;
            public PermissionDialog(string[] permissions, Action<bool> done) : base(permissions) { this.permissions = permissions; this.done = done; }
            public override string Title => $"Allow {Manifest.Label} to use " + string.Join(", ", permissions.Select(p => p.Substring(p.LastIndexOf('.') + 1))) + "?";
            public override string Message => null;
            public override IList<string> Buttons => new[] { "Allow", "Deny" };
            public override void Answer(string button) => done(button == "Allow");
            public override void Cancel() => done(false);
        }
    }
}
