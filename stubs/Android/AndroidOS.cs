/*
 * Stand-in for Android.OS, Android.Runtime and Android.Util: the main thread's Looper (a
 * single-threaded message loop that the phone runs, with a SynchronizationContext so awaits come
 * back to it; an exception that nothing catches there ends the app), Handler, Bundle, Build,
 * SystemClock, Environment, Log (written to logcat.txt in the phone's folder) and the binding
 * attributes and helpers that 002 calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALTETRO.Stubs.Android;

namespace Android.OS
{
    public class Looper : Java.Lang.Object
    {
        sealed class Message { public long Due; public long Seq; public Action Action; public object Token; }

        public static Looper MainLooper { get; private set; }
        [ThreadStatic] static Looper current;

        readonly object gate = new object();
        readonly List<Message> queue = new List<Message>();
        long seq;
        bool quitting;
        public Thread Thread { get; private set; }
        /// <summary>Milliseconds (System.Environment.TickCount64) when the loop last finished a message.</summary>
        public long LastBusy { get; private set; } = System.Environment.TickCount64;
        public bool Working { get; private set; }
        /// <summary>
        /// Called with every exception a message throws (and one that ends an app's worker thread):
        /// as on Android, the crash report goes to logcat.txt and standard error and the app ends.
        /// </summary>
        public static Action<System.Exception> UncaughtException = Phone.Crash;

        public static void PrepareMainLooper()
        {
            Prepare();
            MainLooper = current;
        }

        public static void Prepare()
        {
            // Android throws when the thread already has a Looper, but this stub silently replaces
            // it and installs a new synchronization context.
            current = new Looper { Thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(current));
        }

        public static Looper MyLooper() => current;

        internal void Post(Action action, long delayMillis, object token = null)
        {
            lock (gate)
            {
                queue.Add(new Message { Due = SystemClock.UptimeMillis() + Math.Max(0, delayMillis), Seq = seq++, Action = action, Token = token });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>True when a message is due now.</summary>
        public bool HasDueWork
        {
            get { lock (gate) return queue.Any(m => m.Due <= SystemClock.UptimeMillis()); }
        }

        /// <summary>Drops every waiting message (the app's process has ended).</summary>
        internal void RemoveAll()
        {
            lock (gate) queue.Clear();
        }

        public void Quit()
        {
            lock (gate) { quitting = true; Monitor.PulseAll(gate); }
        }

        public static void Loop()
        {
            var looper = current;
            while (true)
            {
                Message next;
                lock (looper.gate)
                {
                    while (true)
                    {
                        if (looper.quitting) return;
                        var now = SystemClock.UptimeMillis();
                        next = looper.queue.OrderBy(m => m.Due).ThenBy(m => m.Seq).FirstOrDefault();
                        if (next != null && next.Due <= now) { looper.queue.Remove(next); break; }
                        Monitor.Wait(looper.gate, next == null ? 1000 : (int)Math.Min(1000, next.Due - now));
                    }
                    looper.Working = true;
                }
                try { next.Action(); }
                catch (System.Exception e) { UncaughtException(e); }
                finally
                {
                    looper.Working = false;
                    looper.LastBusy = System.Environment.TickCount64;
                    AfterMessage?.Invoke();
                }
            }
        }

        /// <summary>Run after each message on the looper's thread: the platform's layout and drawing pass.</summary>
        public static event Action AfterMessage;
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper looper;
        public LooperSynchronizationContext(Looper looper) { this.looper = looper; }
        public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state), 0);
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == looper.Thread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            System.Exception error = null;
            looper.Post(() => { try { d(state); } catch (System.Exception e) { error = e; } finally { done.Set(); } }, 0);
            done.Wait();
            if (error != null) throw error;
        }
        public override SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        /// <summary>
        /// Android's parameterless Handler throws on a thread that has no Looper, but this stub
        /// falls back to the main Looper.
        /// </summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper; }
        /// <summary>
        /// This always returns true here, whereas Android's post returns false when the looper is
        /// quitting.
        /// </summary>
        public bool Post(Action action) { looper.Post(action, 0, this); return true; }
        public bool PostDelayed(Action action, long delayMillis) { looper.Post(action, delayMillis, this); return true; }
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public bool IsEmpty => Values.Count == 0;
        public object Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        public string GetString(string key) => Get(key) as string;
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33,
    }

    /// <summary>The stand-in phone runs Android 13 (API 33), a build signed with release keys.</summary>
    public static class Build
    {
        public static string Tags => "release-keys";
        public static string Manufacturer => "GALTETRO";
        public static string Model => "Phone stand-in";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }

    public static class SystemClock
    {
        static readonly long boot = System.Environment.TickCount64;
        /// <summary>
        /// On Android the elapsed realtime keeps counting during deep sleep while uptime does not,
        /// but this stub returns the same value for both.
        /// </summary>
        public static long ElapsedRealtime() => System.Environment.TickCount64 - boot;
        public static long UptimeMillis() => System.Environment.TickCount64 - boot;
        /// <summary>
        /// Android gives the CPU time of the calling thread, whereas this stub gives the CPU time
        /// of the whole process.
        /// </summary>
        public static long CurrentThreadTimeMillis() => (long)System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds;
    }

    public static class Environment
    {
        /// <summary>The shared storage ("/sdcard") is a folder in the phone's own folder.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = System.IO.Path.Combine(Phone.Dir, "sdcard");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    /// <summary>Holds a .NET value that crosses into Java.</summary>
    public sealed class JavaObject : Java.Lang.Object
    {
        public JavaObject(object instance) { Instance = instance; }
        public object Instance { get; }
        public override string ToString() => Instance?.ToString();
    }

    public static class Extensions
    {
        /// <summary>
        /// This is only a plain .NET type test, whereas the Android binding can also wrap the Java
        /// object in a new peer of the requested interface.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject =>
            instance == null ? null : instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType() + "' to type '" + typeof(TResult) + "'.");
    }

    /// <summary>Resource ids are final at build time here, so there is nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        /// <summary>
        /// The signature and connector are dropped here, whereas the Android binding keeps them in
        /// its Signature and Connector properties.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) { Name = name; }
        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }
}

namespace Android.Util
{
    /// <summary>Writes to logcat.txt in the phone's folder.</summary>
    public static class Log
    {
        static readonly object gate = new object();
        static int Write(string level, string tag, string msg)
        {
            lock (gate)
            {
                try { System.IO.File.AppendAllText(System.IO.Path.Combine(Phone.Dir, "logcat.txt"), $"{DateTime.Now:MM-dd HH:mm:ss.fff} {level}/{tag}: {msg}\n"); }
                catch (System.Exception) { }
            }
            // Android's Log methods return the number of bytes written, but this stub always
            // returns 0 and ignores any failure to write the file.
            return 0;
        }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public float ScaledDensity { get; set; } = 3f;
        public float Xdpi { get; set; } = 480f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
        public int ResourceId { get; set; }
        public int Type { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value,
        };
    }
}
