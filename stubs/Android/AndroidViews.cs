/*
 * Stand-in for Android.Views, Android.Widget, Android.Text and Android.Views.InputMethods: views
 * hold their state (text, hint, colours, focus, listeners) without drawing anything; typing into an
 * EditText tells its text watchers as Android does. The window keeps its status bar colour and
 * flags, and the window manager reports a portrait display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using GALTETRO.Stubs.Android;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80,
        Start = 8388611, End = 8388613,
    }

    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256, LightStatusBar = 8192 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, Secure = 8192, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public enum Keycode { Back = 4, Enter = 66 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(Keycode code) { KeyCode = code; }
        public Keycode KeyCode { get; }
    }

    public interface IMenu { }
    public interface IMenuItem { }

    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public class View : Java.Lang.Object
    {
        readonly Android.OS.IBinder windowToken = new Android.OS.Binder();
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public bool Enabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool IsFocused { get; private set; }
        public bool LongClickable { get; set; } = true;
        public string ContentDescription { get; set; }
        public ViewStates Visibility { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Android.Graphics.Drawables.Drawable Background { get; private set; }
        public Color BackgroundColor { get; private set; }
        public Android.OS.IBinder WindowToken => windowToken;
        public object Tag { get; set; }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool PerformClick() { if (!Enabled) return false; Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        /// <summary>
        /// Android returns false and leaves focus alone for a view that cannot take focus, and it
        /// takes focus away from the previously focused view. This stub always focuses this view
        /// and returns true.
        /// </summary>
        public bool RequestFocus() { SetFocused(true); return true; }
        public void ClearFocus() => SetFocused(false);
        void SetFocused(bool focused)
        {
            if (IsFocused == focused) return;
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }
        public bool Post(Action action) { Phone.Handler.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Phone.Handler.PostDelayed(action, delayMillis); return true; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetBackground(Android.Graphics.Drawables.Drawable background) { Background = background; }
        public virtual void SetBackgroundColor(Color color) { BackgroundColor = color; }
        protected virtual void OnWindowVisibilityChanged(ViewStates visibility) { }
        internal void DispatchWindowVisibilityChanged(ViewStates visibility) => OnWindowVisibilityChanged(visibility);

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// Android throws when the child already has a parent, but this stub adds it again, so one
        /// view can be listed twice.
        /// </summary>
        public virtual void AddView(View child) => children.Add(child);
        public virtual void RemoveView(View child) => children.Remove(child);
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; } = Color.Black;
        public View DecorView { get; } = new View(null);
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        /// <summary>
        /// The mode is ignored here, whereas Android stores it in the window's attributes.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
        /// <summary>As on Android, the colour shows only when the window draws the system bar backgrounds.</summary>
        public void SetStatusBarColor(Color color)
        {
            if (Flags.HasFlag(WindowManagerFlags.DrawsSystemBarBackgrounds)) StatusBarColor = color;
        }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; set; } = SurfaceOrientation.Rotation0;
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public enum ShowFlags { None = 0, Implicit = 1, Forced = 2 }

    /// <summary>The soft keyboard: the phone only remembers whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool KeyboardShown { get; private set; }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { var was = KeyboardShown; KeyboardShown = false; return was; }
        public bool ShowSoftInput(View view, ShowFlags flags) { KeyboardShown = view != null && view.IsFocused; return KeyboardShown; }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextFlagCapCharacters = 4096, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextFlagAutoCorrect = 32768,
        TextFlagNoSuggestions = 524288, TextVariationEmailAddress = 32, TextVariationUri = 16, TextVariationPassword = 128,
        NumberVariationPassword = 16, NumberFlagSigned = 4096, NumberFlagDecimal = 8192,
    }

    public interface IEditable : Java.Lang.ICharSequence { }
    public interface INoCopySpan { }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly string text;
        public Editable(string text) { this.text = text ?? ""; }
        public int Length() => text.Length;
        public char CharAt(int index) => text[index];
        public override string ToString() => text;
        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => text.GetEnumerator();
    }
}

namespace Android.Text.Style
{
    /// <summary>Namespace of Android's text spans; no span is drawn here.</summary>
    public abstract class CharacterStyle : Java.Lang.Object { }
}

namespace Android.Widget
{
    using Android.Text;
    using Android.Views;
    using Android.Views.InputMethods;

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class TextView : View
    {
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        IOnEditorActionListener editorActionListener;
        string text = "";

        public TextView(Context context) : base(context) { }

        /// <summary>Setting the text tells every watcher, as the user's typing does.</summary>
        public string Text
        {
            get => text;
            set
            {
                var old = text;
                var now = value ?? "";
                foreach (var w in watchers.ToList()) w.BeforeTextChanged(new Editable(old), 0, old.Length, now.Length);
                text = now;
                foreach (var w in watchers.ToList()) w.OnTextChanged(new Editable(now), 0, old.Length, now.Length);
                foreach (var w in watchers.ToList()) w.AfterTextChanged(new Editable(now));
            }
        }
        public string Hint { get; set; }
        public Android.Content.Res.ColorStateList TextColors { get; private set; } = Android.Content.Res.ColorStateList.ValueOf(Color.Black);
        public Android.Content.Res.ColorStateList HintTextColors { get; private set; } = Android.Content.Res.ColorStateList.ValueOf(Color.Gray);
        public float TextSize { get; private set; } = 14 * 3f;
        public GravityFlags Gravity { get; set; } = GravityFlags.Start;
        public Typeface Typeface { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public ImeAction ImeOptions { get; set; }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public void SetTextColor(Color color) => TextColors = Android.Content.Res.ColorStateList.ValueOf(color);
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => TextColors = colors;
        public void SetHintTextColor(Color color) => HintTextColors = Android.Content.Res.ColorStateList.ValueOf(color);
        public void SetHintTextColor(Android.Content.Res.ColorStateList colors) => HintTextColors = colors;
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = Android.Util.TypedValue.ApplyDimension(unit, size, Context?.Resources.DisplayMetrics ?? new Android.Util.DisplayMetrics());
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);
        public void SetOnEditorActionListener(IOnEditorActionListener listener) => editorActionListener = listener;
        /// <summary>The keyboard's action key (Done, Next ...) pressed in this field.</summary>
        public bool OnEditorAction(ImeAction action) => editorActionListener?.OnEditorAction(this, action, null) ?? false;

        public interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public int SelectionStart { get; private set; }
        /// <summary>
        /// Android throws when the index is outside the text, but this stub keeps any number.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
    }

    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Android keeps Value between MinValue and MaxValue, by wrapping or clamping, but this
        /// stub stores whatever number is set.
        /// </summary>
        public int Value { get; set; }
        public bool WrapSelectorWheel { get; set; } = true;
        public string[] DisplayedValues { get; private set; }
        public void SetDisplayedValues(string[] values) => DisplayedValues = values;
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public event EventHandler DataSetChanged;
        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
        public void NotifyDataSetInvalidated() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();
        /// <summary>
        /// The context and resource id are ignored here, whereas Android keeps them to build each
        /// row's view.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId) { }
        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects)
        {
            foreach (var o in objects) items.Add(Java.Util.ArrayList.Wrap(o));
        }
        public int Count => items.Count;
        public Java.Lang.Object GetItem(int position) => items[position];
        public void Add(Java.Lang.Object item) => items.Add(item);
        public void Clear() => items.Clear();
        /// <summary>
        /// Android's ArrayAdapter returns a working filter over its items, but this stub returns
        /// null.
        /// </summary>
        public virtual Filter Filter => null;
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        /// <summary>Filters on the caller's thread and publishes on the main thread, as Android does.</summary>
        public void InvokeFilter(string constraint)
        {
            var cs = constraint == null ? null : new Java.Lang.String(constraint);
            var results = PerformFiltering(cs);
            Phone.RunOnMainThread(() => PublishResults(cs, results));
        }

        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }
            public Java.Lang.Object Values { get; set; }
        }
    }
}
