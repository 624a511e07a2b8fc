/*
 * Stand-in for Android.App: activities (created, started and finished by the phone with their
 * lifecycle calls), the application, services and intent services (created and run in this
 * process), PendingIntent, AlarmManager (real timers on the main thread), NotificationManager and
 * notifications (kept by the phone, which prints them and opens them when tapped), AlertDialog
 * (a pending dialog that the phone answers), and the manifest attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using GALTETRO.Stubs.Android;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        /// <summary>The running app's context, set when the phone starts the app.</summary>
        public static Context Context { get; internal set; }
        public virtual void OnCreate() { }
    }

    public class Activity : ContextThemeWrapper
    {
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager => (IWindowManager)Phone.GetSystemService(WindowService);
        public Application Application => Android.App.Application.Context as Application;
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        /// <summary>
        /// Always null in this stub, unlike Android, which gives the view that has focus in the
        /// window.
        /// </summary>
        public View CurrentFocus => null;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void Finish() => Phone.Finish(this);
        public void FinishAffinity() => Phone.FinishAffinity(this);
        public void RequestPermissions(string[] permissions, int requestCode) => Phone.RequestPermissions(this, permissions, requestCode);

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        /// <summary>
        /// A default of null here; on Android OnBind is abstract and every service must override
        /// it.
        /// </summary>
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual void OnDestroy() { }
        public void StopSelf() => Phone.StopService(this);
        /// <summary>
        /// The startId is ignored and the stop is requested regardless; Android stops the service
        /// only when startId is the latest start it received.
        /// </summary>
        public void StopSelf(int startId) => Phone.StopService(this);
        public Application Application => Android.App.Application.Context as Application;
    }

    /// <summary>Runs each intent on a worker thread, one at a time, then stops itself.</summary>
    public abstract class IntentService : Service
    {
        readonly object queueGate = new object();
        protected IntentService() { }
        protected IntentService(string name) { Name = name; }
        public string Name { get; }
        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Each intent gets its own thread waiting on the lock, and a lock does not promise
            // order, so waiting intents may run out of order, unlike Android's single worker,
            // which takes them as they arrive.
            new Thread(() =>
            {
                lock (queueGate)
                {
                    try { OnHandleIntent(intent); }
                    catch (Exception e) { Looper.UncaughtException(e); }
                }
                Phone.RunOnMainThread(() => StopSelf(startId));
            }) { IsBackground = true, Name = "IntentService[" + Name + "]" }.Start();
            return StartCommandResult.NotSticky;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000,
        Immutable = 0x4000000, Mutable = 0x2000000,
    }

    /// <summary>
    /// A token for an intent that the system sends later. As on Android, asking again for the same
    /// kind, request code and intent (extras aside) gives the same token.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast, Service }
        static readonly List<PendingIntent> live = new List<PendingIntent>();
        readonly Kind kind;
        readonly int requestCode;
        readonly Context context;
        readonly Intent intent;
        public bool IsCanceled { get; private set; }

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent)
        {
            this.kind = kind; this.context = context; this.requestCode = requestCode; this.intent = new Intent(intent);
        }

        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (live)
            {
                var existing = live.FirstOrDefault(p => p.kind == kind && p.requestCode == requestCode && p.intent.FilterEquals(intent));
                if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent)) { existing.Cancel(); existing = null; }
                if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) existing.intent.ReplaceExtras(intent);
                    return existing;
                }
                if (flags.HasFlag(PendingIntentFlags.NoCreate)) return null;
                var created = new PendingIntent(kind, context, requestCode, intent);
                live.Add(created);
                return created;
            }
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, context, requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, context, requestCode, intent, flags);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Service, context, requestCode, intent, flags);

        public void Cancel()
        {
            lock (live) { live.Remove(this); IsCanceled = true; }
        }

        /// <summary>
        /// OneShot is ignored in this stub, so a token can be sent any number of times, while
        /// Android lets a OneShot token be sent only once.
        /// </summary>
        public void Send()
        {
            if (IsCanceled) throw new CanceledException();
            var sent = new Intent(intent);
            switch (kind)
            {
                case Kind.Activity: Phone.StartActivity(context, sent.AddFlags(ActivityFlags.NewTask)); break;
                case Kind.Broadcast: Phone.SendBroadcast(context, sent); break;
                default: Phone.StartService(context, sent); break;
            }
        }

        internal Intent Intent => intent;

        public class CanceledException : Android.Util.AndroidException { }
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>Fires pending intents at their times on the main thread while the phone runs.</summary>
    public class AlarmManager : Java.Lang.Object
    {
        readonly List<(PendingIntent Operation, Timer Timer)> alarms = new List<(PendingIntent, Timer)>();

        long DelayUntil(AlarmType type, long triggerAtMillis) => Math.Max(0, type == AlarmType.Rtc || type == AlarmType.RtcWakeup
            ? triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            : triggerAtMillis - SystemClock.ElapsedRealtime());

        void Schedule(PendingIntent operation, long delay, long interval)
        {
            Cancel(operation);
            Timer timer = null;
            timer = new Timer(_ => Phone.RunOnMainThread(() =>
            {
                if (operation.IsCanceled) { Cancel(operation); return; }
                operation.Send();
                if (interval <= 0) Cancel(operation);
            }), null, delay, interval > 0 ? interval : Timeout.Infinite);
            lock (alarms) alarms.Add((operation, timer));
        }

        /// <summary>
        /// Fires exactly on every interval here, while Android, since API 19, treats repeating
        /// alarms as inexact and may shift or batch them.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Schedule(operation, DelayUntil(type, triggerAtMillis), intervalMillis);

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                foreach (var alarm in alarms.Where(a => a.Operation == operation).ToList()) { alarm.Timer.Dispose(); alarms.Remove(alarm); }
            }
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; set; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public void EnableVibration(bool vibration) { ShouldVibrate = vibration; }
        public bool ShouldVibrate { get; private set; }
    }

    /// <summary>Posts notifications to the phone's shade, which the phone prints and can open.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Phone.Channels)
            {
                if (Phone.Channels.TryGetValue(channel.Id, out var existing)) existing.Name = channel.Name;
                else Phone.Channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification) => Phone.PostNotification(id, notification);
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public int SmallIcon { get; internal set; }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public string BigText { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        public abstract class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            internal string Title, Text;
            public BigTextStyle SetBigContentTitle(string title) { Title = title; return this; }
            public BigTextStyle BigText(string cs) { Text = cs; return this; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { n.ChannelId = channelId; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { n.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { n.ContentText = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style)
            {
                if (style is BigTextStyle big) { n.BigText = big.Text; n.ContentTitle ??= big.Title; }
                return this;
            }
            public Notification Build() => n;
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public event EventHandler DismissEvent;
        internal void RaiseDismiss() => DismissEvent?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A native dialog: shown as the phone's pending dialog, answered by its button text.</summary>
    public class AlertDialog : Dialog
    {
        internal string Title;
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();
        internal View View;

        public void Show() => Phone.ShowDialog(new NativeDialog(this));
        public void Dismiss() => Phone.CloseDialog(this);

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, -1, handler)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, -2, handler)); return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }

        sealed class NativeDialog : PhoneDialog
        {
            readonly AlertDialog dialog;
            public NativeDialog(AlertDialog dialog) : base(dialog) { this.dialog = dialog; }
            public override string Title => dialog.Title;
            public override string Message => null;
            public override IList<string> Buttons => dialog.Buttons.Select(b => b.Text).ToList();
            public override void Answer(string button)
            {
                var chosen = dialog.Buttons.First(b => b.Text == button);
                chosen.Handler?.Invoke(dialog, new DialogClickEventArgs(chosen.Which));
                dialog.RaiseDismiss();
            }
            public override void Cancel() => dialog.RaiseDismiss();
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public bool Immersive { get; set; }
        public bool ResizeableActivity { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public int Priority { get; set; }
        public string Label { get; set; }
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception { }
}

namespace Android.Views
{
    [Flags]
    public enum SoftInput { AdjustUnspecified = 0, StateHidden = 2, AdjustResize = 16, AdjustPan = 32 }

    public class ContextThemeWrapper : Android.Content.ContextWrapper { }
}
