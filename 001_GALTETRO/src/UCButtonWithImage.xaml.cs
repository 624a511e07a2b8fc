/*
 * Draws a blue, tappable frame holding a 15x15 icon beside a bold white caption, both declared in
 * the markup that InitializeComponent loads. A single tap on the frame calls FrameBtn_Click, which
 * runs the bound command and then raises UCButtonWithImageClicked. Text and IV_buttonVisible are
 * bindable, and their change callbacks copy each new value into the label or the icon. ClickedBtn,
 * PageName, PageType, PgmCode and PopupName only store a value and raise a change notice. Nothing
 * in this class reads them back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UCButtonWithImage : StackLayout
    {
        #region Constructor
        /// <summary>
        /// These plain backing fields are not bindable, so only direct assignment or the property
        /// setters below change them.
        /// </summary>
        private string clickedBtn;
        private Page pageName;
        private string pageType;
        private string pgmCode;
        private string popupName;
        public UCButtonWithImage()
        {
            try
            {
                // This builds lblForBtnText and IV_button, which the property callbacks and the
                // AutomationId handler reach into, so it must run before any of them.
                InitializeComponent();
            }
            catch { }
        }
        #endregion
        #region Declarations
        public event EventHandler<EventArgs> UCButtonWithImageClicked;

        /// <summary>
        /// The default is an empty string. TwoWay lets a binding that targets this property receive
        /// values set on the control.
        /// </summary>
        public static readonly BindableProperty TextProperty =
              BindableProperty.Create("Text", typeof(string), typeof(UCButtonWithImage), string.Empty,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: OnTextDetailChanged);

        public static readonly BindableProperty UCButtonWithImageCommandProperty =
              BindableProperty.Create("UCButtonWithImageCommand", typeof(ICommand), typeof(UCButtonWithImage), null);

        public static readonly BindableProperty IV_buttonVisibleProperty =
              BindableProperty.Create("IV_buttonVisible", typeof(bool), typeof(UCButtonWithImage), true,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: OnIV_buttonVisibleChanged);
        #endregion
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Setting AutomationId to "Save" gives the inner label the id "Save_lbl" and the same
            // help text, so the label can be found apart from the container.
            if (propertyName == AutomationIdProperty.PropertyName)
            {
                lblForBtnText.AutomationId = string.Format("{0}_lbl", AutomationId);
                AutomationProperties.SetHelpText(lblForBtnText, lblForBtnText.AutomationId);
            }
        }

        public void FrameBtn_Click(object sender, EventArgs args)
        {
            try
            {
                // The command gets a null parameter, and CanExecute is never checked here. It runs
                // before the event, so handlers see its effects already applied.
                UCButtonWithImageCommand?.Execute(null);
                // This shares the try block with the command, so if the command throws, the event
                // is not raised.
                UCButtonWithImageClicked?.Invoke(this, new EventArgs());
            }
            catch (Exception) { }
        }
        #region Property Change Methods
        private static void OnTextDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // The as-cast returns early when the callback is fired for a bindable of another
                // type, instead of throwing on the cast.
                var UCButtonWithImageCtrl = bindable as UCButtonWithImage;
                if (UCButtonWithImageCtrl == null)
                    return;
                // Without this copy, a bound caption would change the property value but not the
                // text shown.
                UCButtonWithImageCtrl.lblForBtnText.Text = (string)newValue;
            }
            catch (Exception) { }
        }

        private static void OnIV_buttonVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var UCButtonWithImageCtrl = bindable as UCButtonWithImage;
                if (UCButtonWithImageCtrl == null)
                    return;
                // Only the icon is hidden, and the caption stays visible. The default of true
                // shows it until a binding says otherwise.
                UCButtonWithImageCtrl.IV_button.IsVisible = (bool)newValue;
            }
            catch (Exception) { }
        }
        #endregion
        #region Properties
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // The ordinal comparison skips both the store and the notice when the same caption
                // is assigned again. For example, setting "OK" twice stores it once.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;
                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public string ClickedBtn
        {
            get { return clickedBtn; }
            set
            {
                if (string.Equals(clickedBtn, value, StringComparison.Ordinal))
                    return;
                clickedBtn = value;
                OnPropertyChanged();
            }
        }

        public Page PageName
        {
            get { return pageName; }
            set
            {
                // Equals on a Page compares by reference unless the page type overrides it, so
                // only assigning the same page instance is skipped.
                if (Equals(pageName, value))
                    return;
                pageName = value;
                OnPropertyChanged();
            }
        }

        public string PageType
        {
            get { return pageType; }
            set
            {
                if (string.Equals(pageType, value, StringComparison.Ordinal))
                    return;
                pageType = value;
                OnPropertyChanged();
            }
        }

        public string PgmCode
        {
            get { return pgmCode; }
            set
            {
                if (string.Equals(pgmCode, value, StringComparison.Ordinal))
                    return;
                pgmCode = value;
                OnPropertyChanged();
            }
        }

        public string PopupName
        {
            get { return popupName; }
            set
            {
                if (string.Equals(popupName, value, StringComparison.Ordinal))
                    return;
                popupName = value;
                OnPropertyChanged();
            }
        }

        public ICommand UCButtonWithImageCommand
        {
            get { return (ICommand)GetValue(UCButtonWithImageCommandProperty); }
            set
            {
                // Assigning the same command object again returns here without re-storing it or
                // raising a notice.
                if (Equals(UCButtonWithImageCommand, value))
                    return;
                SetValue(UCButtonWithImageCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IV_buttonVisible
        {
            get { return (bool)GetValue(IV_buttonVisibleProperty); }
            set
            {
                if (IV_buttonVisible == value)
                    return;
                SetValue(IV_buttonVisibleProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion
    }
}
