/*
 * Stand-ins for the smaller Android libraries that 002 calls: ShowcaseView (the quick-tour overlay,
 * kept by the phone, which prints it and closes it on a touch), Plugin.CurrentActivity,
 * Dalvik's DexFile, AndroidX (AppCompatActivity, FileProvider) and the Android part of
 * ImageCircle. Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Android.App;
using Android.Content;
using Android.OS;
using GALTETRO.Stubs.Android;

namespace ShowcaseView.Interfaces
{
    public interface DismissListener
    {
        void OnDismiss(string id);
        void OnSkipped(string id);
    }
}

namespace ShowcaseView.Models
{
    using ShowcaseView.Interfaces;

    public enum FocusShape { Circle, RoundedRectangle }

    /// <summary>A dimmed overlay that circles one view and shows a title until it is touched or hidden.</summary>
    public class ShowCaseView : Java.Lang.Object
    {
        public string Id { get; } = Guid.NewGuid().ToString("N");
        public string Title { get; private set; }
        public Android.Views.View FocusView { get; private set; }
        public bool CloseOnTouch { get; private set; }
        DismissListener listener;
        bool shown;

        public void Show() { shown = true; Phone.ShowOverlay(this); }

        public void Hide()
        {
            if (!shown) return;
            shown = false;
            Phone.HideOverlay(this);
            listener?.OnDismiss(Id);
        }

        public class Builder : Java.Lang.Object
        {
            readonly ShowCaseView view = new ShowCaseView();
            public Builder Context(Activity activity) => this;
            public Builder FocusOn(Android.Views.View view) { this.view.FocusView = view; return this; }
            public Builder CloseOnTouch(bool close) { view.CloseOnTouch = close; return this; }
            public Builder BackgroundColor(Android.Graphics.Color color) => this;
            public Builder FocusBorderColor(Android.Graphics.Color color) => this;
            public Builder FocusBorderSize(int size) => this;
            public Builder Title(string title) { view.Title = title; return this; }
            public Builder TitleGravity(Android.Views.GravityFlags gravity) => this;
            public Builder FocusCircleRadiusFactor(double factor) => this;
            public Builder FocusShape(FocusShape shape) => this;
            public Builder SetDismissListener(DismissListener listener) { view.listener = listener; return this; }
            public ShowCaseView Build() => view;
        }
    }

    /// <summary>Circles each view in turn, each for the given time.</summary>
    public class ShowcaseFlow : Java.Lang.Object
    {
        public ShowcaseFlow(Context context) { }

        public void Flow(List<Xamarin.Forms.View> views, TimeSpan each)
        {
            void ShowAt(int index)
            {
                if (index >= views.Count) return;
                var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(views[index])
                    ?? Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(views[index], Android.App.Application.Context);
                var showcase = new ShowCaseView.Builder().FocusOn(renderer.View).CloseOnTouch(true).Build();
                showcase.Show();
                Phone.Handler.PostDelayed(() => { showcase.Hide(); ShowAt(index + 1); }, (long)each.TotalMilliseconds);
            }
            ShowAt(0);
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    /// <summary>The activity in front, as the plugin learns it from the activity lifecycle.</summary>
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            Activity set;
            public Activity Activity { get => Phone.TopActivity ?? set; set => set = value; }
            public Context AppContext => Android.App.Application.Context;
            public void Init(Application application) { }
            public void Init(Activity activity, Bundle bundle) { set = activity; }
        }
    }
}

namespace Dalvik.SystemInterop
{
    /// <summary>Lists the classes of an app's code file (here a .NET assembly).</summary>
    public class DexFile : Java.Lang.Object
    {
        readonly List<string> names;

        public DexFile(string fileName)
        {
            try
            {
                using var pe = new PEReader(File.OpenRead(fileName));
                var md = pe.GetMetadataReader();
                names = md.TypeDefinitions.Select(h => md.GetTypeDefinition(h))
                    .Select(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name)).ToList();
            }
            catch (Exception e) { throw new Java.IO.IOException("Not a code file " + fileName + ": " + e.Message); }
        }

        public Java.Util.IEnumeration Entries() => new Enumeration(names);
        public void Close() { }

        sealed class Enumeration : Java.Lang.Object, Java.Util.IEnumeration
        {
            readonly Queue<string> left;
            public Enumeration(IEnumerable<string> names) { left = new Queue<string>(names); }
            public bool HasMoreElements => left.Count > 0;
            public Java.Lang.Object NextElement() => new Java.Lang.String(left.Dequeue());
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.Core.Content
{
    /// <summary>Shares the app's files with other apps as content:// addresses.</summary>
    public class FileProvider : ContentProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/files/" + Uri.EscapeDataString(Path.GetFileName(file.Path)));
    }

    public abstract class ContentProvider : Java.Lang.Object { }
}

namespace AndroidX.Core.Widget
{
    /// <summary>Namespace of AndroidX's widget helpers; nothing in it is called.</summary>
    public static class TextViewCompat { }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    /// <summary>The Android part of ImageCircle: its renderer is registered by Init; nothing is drawn.</summary>
    public class ImageCircleRenderer
    {
        public static void Init() { }
    }
}
