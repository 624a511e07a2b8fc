/*
 * Drives a two-tab header laid out in the control's XAML, where each tab is a tappable stack
 * holding a caption label and a thin underline view. Bindable properties for the captions, text
 * colours and selected index pass their values to those named child views. Static property-changed
 * callbacks forward each change to an instance method. A tap or a change of SelectedIndex swaps
 * the selected and deselected colour pairs between the tabs, and a tap also runs that tab's
 * command. Both paths share the colour fields below, and setting a tab's text colour also
 * recolours its underline.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UCSegment : ContentView
    {
        /// <summary>
        /// Backing store for PgmCode; nothing in the control reads it, so it only carries a value
        /// for callers or bindings.
        /// </summary>
        string gow;
        /// <summary>
        /// Both background colours hold the same value, so a tab's selection shows only through its
        /// text colour and, by way of the text-colour callbacks, its underline.
        /// </summary>
        private Color SelectedBgColor = Color.FromHex("#FFFFFF");
        private Color DeSelectedBgColor = Color.FromHex("#FFFFFF");
        private Color SelectedTextColor = Color.FromHex("#FA7A22");
        private Color DeSelectedTextColor = Color.FromHex("#C5C5BF");

        public UCSegment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the control's AutomationId is set, each named child gets an id built from it so UI
        /// tests can reach parts of each instance separately; an id of "Seg" yields
        /// "Seg_stkl_Tab1", "Seg_lbl_Tab2" and so on. Other property names pass through after the
        /// base call.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(View.AutomationId))
            {
                stkl_Tab1.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(stkl_Tab1));
                stkl_Tab2.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(stkl_Tab2));
                lbl_Tab1.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(lbl_Tab1));
                lbl_Tab2.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(lbl_Tab2));
                cv_Tab1.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(cv_Tab1));
                cv_Tab2.AutomationId = string.Format("{0}_{1}", AutomationId, nameof(cv_Tab2));
            }
        }

        /// <summary>
        /// The default of -1 highlights neither tab. The changed callback doesn't run for a
        /// default, so until a value is set or a tab is tapped the labels keep the White from XAML
        /// and the underlines stay uncoloured.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex", typeof(int), typeof(UCSegment), -1, defaultBindingMode: BindingMode.Default, validateValue: null, propertyChanged: SelectedIndexChanged, propertyChanging: null, defaultValueCreator: null);

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set
            {
                // An equal value is skipped, so re-selecting the current index never repaints.
                // Taps don't write SelectedIndex: if it is 0 and tab 2 was tapped, setting 0 again
                // leaves tab 2 highlighted.
                if (SelectedIndex == value)
                    return;

                SetValue(SelectedIndexProperty, value);
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        /// <summary>
        /// Runs for every change, whether it comes through this setter, SetValue or a binding, and
        /// forwards it to the instance method; a bindable of any other type is ignored.
        /// </summary>
        public static void SelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as UCSegment;
                if (control == null)
                    return;

                control.OnSelectedIndexChanged((int)oldValue, (int)newValue);
            }
            catch (Exception) { }
        }

        public void OnSelectedIndexChanged(int oldValue, int newValue)
        {
            try
            {
                // Only 0 selects tab 1. Every other value selects tab 2, so 1, 5 and even a return
                // to -1 all highlight the second tab.
                if (newValue == 0)
                {
                    Tab1bgColor = SelectedBgColor;
                    Tab2bgColor = DeSelectedBgColor;
                    // The text colours go through bindable properties whose callbacks also paint
                    // each tab's underline, so these two lines recolour four views.
                    Tab1TextColor = SelectedTextColor;
                    Tab2TextColor = DeSelectedTextColor;
                }
                else
                {
                    Tab1bgColor = DeSelectedBgColor;
                    Tab2bgColor = SelectedBgColor;
                    Tab1TextColor = DeSelectedTextColor;
                    Tab2TextColor = SelectedTextColor;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Plain property over gow with ordinal comparison, so "a" and "A" count as different
        /// values; a change raises PropertyChanged but alters no view.
        /// </summary>
        public string PgmCode
        {
            get { return gow; }
            set
            {
                if (string.Equals(gow, value, StringComparison.Ordinal))
                    return;
                gow = value;
                OnPropertyChanged(nameof(PgmCode));
            }
        }

        /// <summary>
        /// Not a bindable property: it reads and writes the first tab's stack background directly,
        /// so the value lives on the child view, and an equal colour raises no notification.
        /// </summary>
        public Color Tab1bgColor
        {
            get { return stkl_Tab1.BackgroundColor; }
            set
            {
                if (Tab1bgColor == value)
                    return;
                stkl_Tab1.BackgroundColor = value; OnPropertyChanged(nameof(Tab1bgColor));
            }
        }
        public Color Tab2bgColor
        {
            get { return stkl_Tab2.BackgroundColor; }
            set
            {
                if (Tab2bgColor == value)
                    return;
                stkl_Tab2.BackgroundColor = value; OnPropertyChanged(nameof(Tab2bgColor));
            }
        }

        /// <summary>
        /// A null default leaves the caption empty until a value arrives; each new text is copied
        /// into lbl_Tab1 by the callback.
        /// </summary>
        public static readonly BindableProperty Tab1TextProperty = BindableProperty.Create("Tab1Text", typeof(string), typeof(UCSegment), null, defaultBindingMode: BindingMode.Default, validateValue: null, propertyChanged: OnTab1TextChanged, propertyChanging: null, defaultValueCreator: null);
        public string Tab1Text
        {
            get { return (string)GetValue(Tab1TextProperty); }
            set
            {
                // Ordinal comparison treats captions differing only in case or culture as
                // distinct, so they are always written through.
                if (string.Equals(Tab1Text, value, StringComparison.Ordinal))
                    return;

                SetValue(Tab1TextProperty, value);
                OnPropertyChanged(nameof(Tab1Text));
            }
        }
        public static void OnTab1TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as UCSegment;
                if (control == null)
                    return;

                control.OnTab1TextChanged((string)oldValue, (string)newValue);
            }
            catch (Exception) { }
        }
        public void OnTab1TextChanged(string oldValue, string newValue)
        {
            lbl_Tab1.Text = newValue;
        }

        /// <summary>
        /// The Black default is never applied to the label because the callback skips defaults; the
        /// White from XAML shows instead.
        /// </summary>
        public static readonly BindableProperty Tab1TextColorProperty = BindableProperty.Create("Tab1TextColor", typeof(Color), typeof(UCSegment), Color.Black, defaultBindingMode: BindingMode.Default, validateValue: null, propertyChanged: OnTab1TextColorChanged, propertyChanging: null, defaultValueCreator: null);
        public Color Tab1TextColor
        {
            get { return (Color)GetValue(Tab1TextColorProperty); }
            set
            {
                if (Tab1TextColor == value)
                    return;

                SetValue(Tab1TextColorProperty, value);
                OnPropertyChanged(nameof(Tab1TextColor));
            }
        }
        private static void OnTab1TextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as UCSegment;
                if (control == null)
                    return;

                control.OnTab1TextColorChanged((Color)oldValue, (Color)newValue);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Caption and underline always share one colour, which is how the selected tab gets its
        /// coloured underline.
        /// </summary>
        public void OnTab1TextColorChanged(Color oldValue, Color newValue)
        {
            lbl_Tab1.TextColor = newValue;
            cv_Tab1.BackgroundColor = newValue;
        }

        /// <summary>
        /// Mirrors Tab1TextProperty for the second caption, written into lbl_Tab2.
        /// </summary>
        public static readonly BindableProperty Tab2TextProperty = BindableProperty.Create("Tab2Text", typeof(string), typeof(UCSegment), null, defaultBindingMode: BindingMode.Default, validateValue: null, propertyChanged: OnTab2TextChanged, propertyChanging: null, defaultValueCreator: null);
        public string Tab2Text
        {
            get { return (string)GetValue(Tab2TextProperty); }
            set
            {
                if (string.Equals(Tab2Text, value, StringComparison.Ordinal))
                    return;

                SetValue(Tab2TextProperty, value);
                OnPropertyChanged(nameof(Tab2Text));
            }
        }
        public static void OnTab2TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as UCSegment;
                if (control == null)
                    return;

                control.OnTab2TextChanged((string)oldValue, (string)newValue);
            }
            catch (Exception) { }
        }
        public void OnTab2TextChanged(string oldValue, string newValue)
        {
            lbl_Tab2.Text = newValue;
        }

        /// <summary>
        /// Same pattern as Tab1TextColorProperty, driving lbl_Tab2 and cv_Tab2 together.
        /// </summary>
        public static readonly BindableProperty Tab2TextColorProperty = BindableProperty.Create("Tab2TextColor", typeof(Color), typeof(UCSegment), Color.Black, defaultBindingMode: BindingMode.Default, validateValue: null, propertyChanged: OnTab2TextColorChanged, propertyChanging: null, defaultValueCreator: null);
        public Color Tab2TextColor
        {
            get { return (Color)GetValue(Tab2TextColorProperty); }
            set
            {
                if (Tab2TextColor == value)
                    return;

                SetValue(Tab2TextColorProperty, value);
                OnPropertyChanged(nameof(Tab2TextColor));
            }
        }
        private static void OnTab2TextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as UCSegment;
                if (control == null)
                    return;

                control.OnTab2TextColorChanged((Color)oldValue, (Color)newValue);
            }
            catch (Exception) { }
        }
        public void OnTab2TextColorChanged(Color oldValue, Color newValue)
        {
            lbl_Tab2.TextColor = newValue;
            cv_Tab2.BackgroundColor = newValue;
        }

        /// <summary>
        /// OneWay with no change callback: the command is read only at tap time, so a command bound
        /// or swapped later takes effect on the next tap.
        /// </summary>
        public static readonly BindableProperty Tab1CommandProperty = BindableProperty.Create("Tab1Command", typeof(ICommand), typeof(UCSegment), null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: null, propertyChanging: null, defaultValueCreator: null);
        public ICommand Tab1Command
        {
            get { return (ICommand)GetValue(Tab1CommandProperty); }
            set
            {
                if (object.Equals(Tab1Command, value))
                    return;

                SetValue(Tab1CommandProperty, value);
                OnPropertyChanged(nameof(Tab1Command));
            }
        }

        /// <summary>
        /// Same as Tab1CommandProperty, read only when the second tab is tapped.
        /// </summary>
        public static readonly BindableProperty Tab2CommandProperty = BindableProperty.Create("Tab2Command", typeof(ICommand), typeof(UCSegment), null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: null, propertyChanging: null, defaultValueCreator: null);
        public ICommand Tab2Command
        {
            get { return (ICommand)GetValue(Tab2CommandProperty); }
            set
            {
                if (object.Equals(Tab2Command, value))
                    return;

                SetValue(Tab2CommandProperty, value);
                OnPropertyChanged(nameof(Tab2Command));
            }
        }

        /// <summary>
        /// Tap handler wired in XAML. It repaints the tabs the same way SelectedIndex 0 does but
        /// leaves SelectedIndex unchanged, then runs Tab1Command, if one is bound, with an empty
        /// string as its parameter.
        /// </summary>
        void Tab1_Clicked(object sender, EventArgs e)
        {
            try
            {
                Tab1bgColor = SelectedBgColor;
                Tab1TextColor = SelectedTextColor;
                Tab2bgColor = DeSelectedBgColor;
                Tab2TextColor = DeSelectedTextColor;
                Tab1Command?.Execute((string.Empty));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Mirror of Tab1_Clicked for the second tab. The colours are set before the command runs,
        /// so the highlight already shows while Tab2Command executes.
        /// </summary>
        void Tab2_Clicked(object sender, EventArgs e)
        {
            try
            {
                Tab1bgColor = DeSelectedBgColor;
                Tab1TextColor = DeSelectedTextColor;
                Tab2bgColor = SelectedBgColor;
                Tab2TextColor = SelectedTextColor;
                Tab2Command?.Execute((string.Empty));
            }
            catch (Exception) { }
        }
    }
}
