/*
 * Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs a headless Xamarin.Forms
 * platform (Device.PlatformServices on the phone's main thread, timers, ticker, device info, the
 * registrations of the app's [assembly: ExportRenderer] and [assembly: Dependency] attributes,
 * system styles), FormsAppCompatActivity.LoadApplication shows the app as the real platform does
 * (Application.Current, start, sleep and resume, back key, page appearing and disappearing,
 * DisplayAlert and DisplayActionSheet kept as the phone's pending dialog), and the renderer base
 * classes keep a native view for each element whose renderer the app registers. Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using GALTETRO.Stubs.Android;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
    {
        public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        static string[] flags;
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags) => Forms.flags = flags;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle) => Init(activity, bundle, Assembly.GetCallingAssembly());

        static void Init(Context activity, Bundle bundle, Assembly resourceAssembly)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // Idiom and flow direction are fixed at Phone and LeftToRight. The real Forms.Init
            // picks Tablet when the configuration's smallest screen width is at least 600dp, and
            // it reads the layout direction from the device configuration.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            if (flags != null) Device.SetFlags(flags);
            LoadReferences(resourceAssembly, new HashSet<string>());
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute), typeof(ExportFontAttribute) });
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            PopupManager.Subscribe();
            IsInitialized = true;
        }

        /// <summary>Loads the app and what it references, so their registrations are found.</summary>
        static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            if (!seen.Add(assembly.FullName)) return;
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name == "netstandard" || name.Name == "mscorlib") continue;
                try { LoadReferences(Assembly.Load(name), seen); }
                catch (Exception) { }
            }
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            public AndroidDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
            /// <summary>
            /// This stub reports a fixed 1080×1920 pixel portrait screen at scale 3, which is
            /// 360×640 units. The real device info reads the display metrics and follows rotation.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Fixed text sizes stand in for the theme's text appearances, which the real provider
            /// reads from Android resources.
            /// </summary>
            public IResourceDictionary GetSystemResources()
            {
                Style Text(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
                return new ResourceDictionary
                {
                    [Device.Styles.TitleStyleKey] = Text(24),
                    [Device.Styles.SubtitleStyleKey] = Text(16),
                    [Device.Styles.BodyStyleKey] = Text(14),
                    [Device.Styles.CaptionStyleKey] = Text(12),
                    [Device.Styles.ListItemTextStyleKey] = Text(16),
                    [Device.Styles.ListItemDetailTextStyleKey] = Text(14),
                };
            }
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Phone.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light here, while the real service reads the night-mode bit of the
        /// current UI configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Phone.Handler.Post(action);
        public Ticker CreateTicker() => new AndroidTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Phone.FolderOf("files/.config/.isolated-storage"));
        public void OpenUriAction(Uri uri) => Forms.Context.StartActivity(new Intent(Intent.ActionView) { Data = global::Android.Net.Uri.Parse(uri.ToString()) });
        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.FinishAffinity();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var ms = (long)interval.TotalMilliseconds;
            void Tick() { if (callback()) Phone.Handler.PostDelayed(Tick, ms); }
            Phone.Handler.PostDelayed(Tick, ms);
        }

        /// <summary>Android's sizes, in device-independent units.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            _ => typeof(Button).IsAssignableFrom(targetElementType) ? 14 : typeof(Entry).IsAssignableFrom(targetElementType) ? 18 : 14,
        };

        /// <summary>No text is measured: a view asks for about one line of its text, or a finger's size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The real service measures the element's native view, but this stub estimates from
            // the text. A Label with "Hello" asks 5×8+16 = 56 units wide, capped by
            // widthConstraint, and 48 high, with a minimum of 48×48. A view without text asks 48.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text;
            var width = Math.Min(widthConstraint, text != null ? text.Length * 8 + 16 : 48);
            return new SizeRequest(new Size(width, 48), new Size(Math.Min(width, 48), 48));
        }

        sealed class AndroidTicker : Ticker
        {
            Timer timer;
            int posted;
            /// <summary>
            /// Frames come from a 16 ms thread-pool timer, with at most one signal waiting on the
            /// main thread at a time. The real ticker is driven by an Android ValueAnimator.
            /// </summary>
            protected override void EnableTimer() => timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref posted, 1) == 1) return;
                Phone.Handler.Post(() => { posted = 0; SendSignals(-1); });
            }, null, 0, 16);
            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }

        sealed class IsolatedStorage : IIsolatedStorageFile
        {
            readonly string root;
            public IsolatedStorage(string root) { this.root = root; }
            string Full(string path) => Path.Combine(root, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>Page alerts and action sheets become the phone's pending dialogs; busy pages are remembered.</summary>
    public static class PopupManager
    {
        static readonly object subscriber = new object();
        public static readonly HashSet<Page> BusyPages = new HashSet<Page>();

        public static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => Phone.ShowDialog(new AlertDialog(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => Phone.ShowDialog(new ActionSheet(args)));
            // IsBusy is only recorded in BusyPages. The real platform also shows an indeterminate
            // progress indicator while a page is busy.
            MessagingCenter.Subscribe<Page, bool>(subscriber, Page.BusySetSignalName, (page, busy) => { if (busy) BusyPages.Add(page); else BusyPages.Remove(page); });
        }

        sealed class AlertDialog : PhoneDialog
        {
            readonly AlertArguments args;
            public AlertDialog(AlertArguments args) : base(args) { this.args = args; }
            public override string Title => args.Title;
            public override string Message => args.Message;
            public override IList<string> Buttons => new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList();
            public override void Answer(string button) => args.SetResult(button == args.Accept);
            public override void Cancel() => args.SetResult(false);
        }

        sealed class ActionSheet : PhoneDialog
        {
            readonly ActionSheetArguments args;
            public ActionSheet(ActionSheetArguments args) : base(args) { this.args = args; }
            public override string Title => args.Title;
            public override string Message => null;
            public override IList<string> Buttons => new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Append(args.Cancel).Where(b => b != null).ToList();
            public override void Answer(string button) => args.SetResult(button);
            public override void Cancel() => args.SetResult(args.Cancel);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        enum State { None, Created, Started, Paused, Stopped }
        State state;
        Xamarin.Forms.Application application;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); state = State.Created; }

        /// <summary>Shows the app: it becomes Application.Current and its MainPage the screen.</summary>
        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            if (!Forms.IsInitialized) throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            Platform.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (state == State.Created) application?.SendStart();
            else if (state == State.Stopped) application?.SendResume();
            state = State.Started;
        }

        /// <summary>In front (at the start, or back after another app): the pages in view appear.</summary>
        protected override void OnResume()
        {
            base.OnResume();
            Platform.Hidden = false;
        }

        protected override void OnPause() { base.OnPause(); state = State.Paused; }

        /// <summary>Out of sight (another app in front, or finishing): the app sleeps and the pages in view disappear.</summary>
        protected override void OnStop()
        {
            base.OnStop();
            if (state == State.Paused) application?.SendSleep();
            state = State.Stopped;
            Platform.Hidden = true;
        }

        /// <summary>The page in front handles the back key first, then a modal page closes, else the activity finishes.</summary>
        public override void OnBackPressed()
        {
            var root = application?.MainPage;
            if (root == null) { base.OnBackPressed(); return; }
            var modals = root.Navigation.ModalStack;
            var top = modals.Count > 0 ? modals[modals.Count - 1] : root;
            if (top.SendBackButtonPressed()) return;
            if (modals.Count > 0) { root.Navigation.PopModalAsync(); return; }
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        void SetElement(VisualElement element);
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(Context context) : base(context) { }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        EventHandler<VisualElementChangedEventArgs> elementChanged;

        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;
        protected bool AutoPackage { get; set; } = true;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;
        event EventHandler<VisualElementChangedEventArgs> IVisualElementRenderer.ElementChanged { add => elementChanged += value; remove => elementChanged -= value; }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            elementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
                if (Platform.GetRenderer(Element) == this) Platform.SetRenderer(Element, null);
            }
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            if (control == null) return;
            control.Enabled = Element?.IsEnabled ?? true;
            AddView(control);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName && Control != null) Control.Enabled = Element.IsEnabled;
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context) : base(context) { }
    }

    /// <summary>The renderer of an element that the app registers none for.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context) { }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context) { }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    /// <summary>Sends the native text back to the element, as the real renderers' watchers do.</summary>
    sealed class TextWatcher : Java.Lang.Object, global::Android.Text.ITextWatcher
    {
        readonly Action<string> changed;
        public TextWatcher(Action<string> changed) { this.changed = changed; }
        public void AfterTextChanged(global::Android.Text.IEditable s) { }
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after) { }
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count) => changed(s.ToString());
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { AutoPackage = false; }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null)
            {
                SetNativeControl(CreateNativeControl());
                Control.AddTextChangedListener(new TextWatcher(text =>
                {
                    if (Element == null || (string.IsNullOrEmpty(Element.Text) && text.Length == 0) || Element.Text == text) return;
                    ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, text);
                }));
            }
            Control.Text = Element.Text;
            Control.Hint = Element.Placeholder;
            Control.InputType = Element.Keyboard.ToInputType() | (Element.IsPassword ? global::Android.Text.InputTypes.TextVariationPassword : 0);
        }

        /// <summary>
        /// Only Text and Placeholder changes reach the native control here, and keyboard and
        /// password are applied only when the element is set. The real EntryRenderer also follows
        /// colours, font, alignment, maximum length and the other Entry properties.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control == null) return;
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != (Element.Text ?? "")) Control.Text = Element.Text;
            else if (e.PropertyName == Entry.PlaceholderProperty.PropertyName) Control.Hint = Element.Placeholder;
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { AutoPackage = false; }

        /// <summary>
        /// No click handler is attached, so tapping the field does nothing. The real PickerRenderer
        /// opens a dialog listing Items and sets SelectedIndex from the choice.
        /// </summary>
        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context) { Focusable = false };

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(CreateNativeControl());
            UpdatePicker();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName) UpdatePicker();
        }

        void UpdatePicker()
        {
            if (Control == null) return;
            Control.Hint = Element.Title;
            var index = Element.SelectedIndex;
            Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : null;
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { AutoPackage = false; }

        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null)
            {
                SetNativeControl(CreateNativeControl());
                Control.Click += (s, a) => ((IButtonController)Element)?.SendClicked();
            }
            Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Button.TextProperty.PropertyName && Control != null) Control.Text = Element.Text;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            byte C(double v) => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
            return self.IsDefault ? global::Android.Graphics.Color.Black : new global::Android.Graphics.Color(C(self.R), C(self.G), C(self.B), C(self.A));
        }

        public static global::Android.Graphics.Color ToAndroid(this Color self, Color defaultColor) => (self.IsDefault ? defaultColor : self).ToAndroid();

        public static Color ToColor(this global::Android.Graphics.Color color) => Color.FromRgba(color.R, color.G, color.B, color.A);
    }

    public static class KeyboardExtensions
    {
        public static global::Android.Text.InputTypes ToInputType(this Keyboard self)
        {
            if (self == Keyboard.Email) return global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextVariationEmailAddress;
            if (self == Keyboard.Numeric) return global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.NumberFlagSigned;
            if (self == Keyboard.Telephone) return global::Android.Text.InputTypes.ClassPhone;
            if (self == Keyboard.Url) return global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextVariationUri;
            if (self == Keyboard.Chat || self == Keyboard.Text) return global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextFlagCapSentences | global::Android.Text.InputTypes.TextFlagAutoCorrect;
            return global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextFlagNoSuggestions;
        }
    }

    /// <summary>
    /// The headless screen: after each message on the main thread it finds the pages in view, sends
    /// them appearing and disappearing (all of them disappear while the activity is stopped and
    /// appear again when it resumes), gives them the screen's size, makes the renderers that the app
    /// registers for the elements on screen, and answers each scroll view's ScrollToAsync as the
    /// scroll view renderer does (scrolls there, then SendScrollFinished).
    /// </summary>
    public class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Xamarin.Forms.Application application;
        static readonly ConditionalWeakTable<ScrollView, object> scrollViews = new ConditionalWeakTable<ScrollView, object>();
        static List<Page> shown = new List<Page>();
        static bool dirty;
        static bool hooked;
        static bool hidden;

        /// <summary>True while the app's activity is stopped: no page of it is in view.</summary>
        internal static bool Hidden
        {
            set { if (hidden != value) { hidden = value; dirty = true; } }
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element) => element != null && renderers.TryGetValue(element, out var r) ? r : null;

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.Remove(element);
            if (renderer != null) renderers.Add(element, renderer);
            element.IsPlatformEnabled = renderer != null;
        }

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        internal static void Show(Xamarin.Forms.Application app)
        {
            application = app;
            dirty = true;
            // The pages of an app that ended before are gone with it.
            shown = new List<Page>();
            if (hooked) return;
            hooked = true;
            Looper.AfterMessage += Refresh;
            app.DescendantAdded += (s, e) => dirty = true;
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage)) dirty = true; };
        }

        /// <summary>The app has crashed: its pages are gone from the screen, with no calls into it.</summary>
        internal static void Forget()
        {
            shown = new List<Page>();
            hidden = true;
        }

        /// <summary>The pages in view, outermost first: a modal page covers the main page.</summary>
        public static List<Page> PagesInView()
        {
            var pages = new List<Page>();
            var root = application?.MainPage;
            if (root == null) return pages;
            var modals = root.Navigation.ModalStack;
            void Add(Page page)
            {
                if (page == null) return;
                pages.Add(page);
                switch (page)
                {
                    case NavigationPage n: Add(n.CurrentPage); break;
                    case MasterDetailPage m: Add(m.Master); Add(m.Detail); break;
                    case FlyoutPage f: Add(f.Flyout); Add(f.Detail); break;
                    case TabbedPage t: Add(t.CurrentPage); break;
                    case CarouselPage c: Add(c.CurrentPage); break;
                }
            }
            Add(modals.Count > 0 ? modals[modals.Count - 1] : root);
            return pages;
        }

        static void Refresh()
        {
            try
            {
                var now = hidden ? new List<Page>() : PagesInView();
                if (!dirty && now.SequenceEqual(shown)) return;
                dirty = false;
                var gone = shown.Except(now).Reverse().ToList();
                var come = now.Except(shown).ToList();
                shown = now;
                foreach (var page in gone)
                {
                    page.SendDisappearing();
                    (GetRenderer(page)?.View)?.DispatchVisibility(global::Android.Views.ViewStates.Gone);
                }
                foreach (var page in come)
                {
                    page.DescendantAdded -= OnDescendantAdded;
                    page.DescendantAdded += OnDescendantAdded;
                    // A page gets a fixed 360×640 layout only while it has no width. The real
                    // platform lays pages out to the activity's content size, and again whenever
                    // that size changes.
                    if (page.Bounds.Width <= 0) page.Layout(new Rectangle(0, 0, 360, 640));
                }
                foreach (var page in now) MakeRenderers(page);
                foreach (var page in come)
                {
                    page.SendAppearing();
                    (GetRenderer(page)?.View)?.DispatchVisibility(global::Android.Views.ViewStates.Visible);
                }
            }
            catch (Exception e)
            {
                Looper.UncaughtException(e);
            }
        }

        static void OnScrollToRequested(object sender, ScrollToRequestedEventArgs e)
        {
            var controller = (IScrollViewController)sender;
            var to = e.Mode == ScrollToMode.Element ? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
            // The position is set at once on a later main-thread message, whatever e.ShouldAnimate
            // says, and only negative coordinates are clamped. The real scroll view renderer
            // animates when asked.
            Phone.Handler.Post(() =>
            {
                controller.SetScrolledPosition(Math.Max(0, to.X), Math.Max(0, to.Y));
                controller.SendScrollFinished();
            });
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e) => dirty = true;

        static void MakeRenderers(Element element)
        {
            if (element is ScrollView scrollView && !scrollViews.TryGetValue(scrollView, out _))
            {
                scrollViews.Add(scrollView, null);
                ((IScrollViewController)scrollView).ScrollToRequested += OnScrollToRequested;
            }
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                if (visual is Page) visual.IsPlatformEnabled = true;
                var type = Registrar.Registered.GetHandlerTypeForObject(visual);
                // Only elements whose type has a registered renderer get one here. The real
                // platform gives every visual element a renderer, falling back to a default one.
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    try
                    {
                        var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, Forms.Context);
                        renderer.SetElement(visual);
                        SetRenderer(visual, renderer);
                    }
                    catch (Exception e) { Looper.UncaughtException(e); }
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(child is Page)) MakeRenderers(child);
        }
    }

    static class ViewExtensions
    {
        internal static void DispatchVisibility(this AView view, global::Android.Views.ViewStates state) => view.DispatchWindowVisibilityChanged(state);
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    /// <summary>Namespace of the fast renderers; none is used here.</summary>
    public static class AutomationPropertiesProvider { }
}
