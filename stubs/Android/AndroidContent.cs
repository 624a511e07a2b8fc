/*
 * Stand-in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Net: Context,
 * Intent with its extras, shared preferences that persist as XML files under shared_prefs/ in the
 * phone's folder (as Android keeps them), broadcast receivers, the package manager (version and
 * package name from the app's AndroidManifest.xml), resources, assets and Uri.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.OS;
using GALTETRO.Stubs.Android;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        public virtual Java.Lang.Object GetSystemService(string name) => Phone.GetSystemService(name);
        /// <summary>
        /// The mode argument is ignored here, so WorldReadable and WorldWriteable open the file
        /// just like Private, whereas Android rejects those two modes with a SecurityException.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);
        public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;
        public virtual string PackageName => Phone.Manifest.Package;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Res.Resources Resources => Res.Resources.System;
        public virtual Res.Resources.Theme Theme { get; } = new Res.Resources.Theme();
        public virtual Res.AssetManager Assets => Res.AssetManager.Instance;
        public virtual void StartActivity(Intent intent) => Phone.StartActivity(this, intent);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual ComponentName StartService(Intent service) => Phone.StartService(this, service);
        public virtual bool StopService(Intent service) => Phone.StopService(service);
        public virtual void SendBroadcast(Intent intent) => Phone.SendBroadcast(this, intent);
    }

    public class ContextWrapper : Context { }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ClearTask = 0x8000,
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        MultipleTask = 0x8000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
    }

    public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768 }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type cls) { Type = cls; PackageName = context?.PackageName ?? Phone.Manifest.Package; }
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
        public Type Type { get; }
        public string PackageName { get; }
        string className;
        public string ClassName { get => className ?? Type?.FullName; private set => className = value; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Bundle extras = new Bundle();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Intent other)
        {
            Action = other.Action; Component = other.Component; Flags = other.Flags; Data = other.Data; Type = other.Type;
            foreach (var kv in other.extras.Values) extras.Values[kv.Key] = kv.Value;
        }

        public string Action { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public Bundle Extras => extras.IsEmpty ? null : new Bundle(extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent PutExtra(string name, string value) { extras.Values[name] = value; return this; }
        internal Intent PutExtraObject(string name, object value) { extras.Values[name] = value; return this; }
        internal object GetExtraObject(string name) => extras.Get(name);
        internal void ReplaceExtras(Intent other) { extras.Values.Clear(); foreach (var kv in other.extras.Values) extras.Values[kv.Key] = kv.Value; }
        public bool HasExtra(string name) => extras.ContainsKey(name);
        /// <summary>
        /// Any stored extra comes back through ToString here, whereas Android returns null when the
        /// extra under that name is not a string.
        /// </summary>
        public string GetStringExtra(string name) => extras.Get(name)?.ToString();
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.Get(name) is bool b ? b : defaultValue;

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtraObject(ExtraIntent, target).PutExtra(ExtraTitle, title);

        /// <summary>Android's rule for "the same intent": action, data, type and component, not extras.</summary>
        public bool FilterEquals(Intent other) =>
            other != null && Action == other.Action && Type == other.Type && Data?.ToString() == other.Data?.ToString()
            && Component?.ClassName == other.Component?.ClassName;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>One preferences file, shared_prefs/NAME.xml, read once and written on each commit.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static SharedPreferences Open(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var prefs)) open[name] = prefs = new SharedPreferences(Path.Combine(Phone.FolderOf("shared_prefs"), name + ".xml"));
                return prefs;
            }
        }

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var value = (string)e.Attribute("value");
                values[key] = e.Name.LocalName switch
                {
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "long" => long.Parse(value, CultureInfo.InvariantCulture),
                    "float" => float.Parse(value, CultureInfo.InvariantCulture),
                    "boolean" => bool.Parse(value),
                    _ => e.Value,
                };
            }
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        /// <summary>
        /// A key that holds a value of another type gives defValue here, whereas Android's getters
        /// throw a ClassCastException in that case.
        /// </summary>
        T Get<T>(string key, T defValue) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue; }
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);

        void Write()
        {
            var root = new XElement("map");
            foreach (var kv in values)
            {
                root.Add(kv.Value switch
                {
                    string s => new XElement("string", new XAttribute("name", kv.Key), s),
                    bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
                    IFormattable f => new XElement(kv.Value is int ? "int" : kv.Value is long ? "long" : "float", new XAttribute("name", kv.Key), new XAttribute("value", f.ToString(null, CultureInfo.InvariantCulture))),
                    _ => null,
                });
            }
            var temp = path + ".tmp";
            new XDocument(root).Save(temp);
            File.Move(temp, path, true);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            static readonly object Removed = new object();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value ?? Removed; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// Apply writes the file synchronously here, exactly like Commit, whereas Android's
            /// Apply updates memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var kv in changes)
                    {
                        if (kv.Value == Removed) prefs.values.Remove(kv.Key);
                        else prefs.values[kv.Key] = kv.Value;
                    }
                    try { prefs.Write(); return true; }
                    catch (IOException) { return false; }
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags { MetaData = 128 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10, Locked = 14 }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64,
        Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048,
        Density = 4096, LayoutDirection = 8192, FontScale = 1073741824,
    }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        /// <summary>
        /// Android puts versionCodeMajor in the upper 32 bits of this value, but this stub has no
        /// major part, so the value is always VersionCode.
        /// </summary>
        public long LongVersionCode => VersionCode;
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string ProcessName { get; set; }
        public string SourceDir { get; set; }
    }

    /// <summary>Knows the one app installed on this phone: the one its manifest describes.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Phone.Manifest.Package) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = Phone.Manifest.VersionName, VersionCode = Phone.Manifest.VersionCode };
        }

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags) => new List<ApplicationInfo>
        {
            new ApplicationInfo { PackageName = Phone.Manifest.Package, ProcessName = Phone.Manifest.Package, SourceDir = AppContext.BaseDirectory },
        };

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>Theme attributes are not resolved here: nothing is drawn.</summary>
        public class Theme : Java.Lang.Object
        {
            public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs) => false;
        }
    }

    /// <summary>The app's assets: the Assets folder beside the app.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        internal static string PathOf(string name) => Path.Combine(AppContext.BaseDirectory, "Assets", name);
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(Android.Graphics.Color color) { DefaultColor = color.ToArgb(); }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string value;
        Uri(string value) { this.value = value; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        /// <summary>
        /// The scheme here is whatever comes before the first colon anywhere in the string. Android
        /// stops looking at the first '/', '?' or '#', so for "a/b:c" Android finds no scheme,
        /// while this stub returns "a/b".
        /// </summary>
        public string Scheme => value.Contains(':') ? value.Substring(0, value.IndexOf(':')) : null;
        /// <summary>
        /// System.Uri's AbsolutePath stays percent-encoded, whereas Android's getPath decodes it,
        /// so a path containing "%20" differs between the two.
        /// </summary>
        public string Path => global::System.Uri.TryCreate(value, UriKind.Absolute, out var u) ? u.AbsolutePath : value;
        public override string ToString() => value;
    }
}
