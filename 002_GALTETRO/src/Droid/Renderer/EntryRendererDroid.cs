/*
 * Renders XfxEntry as a native Android EditText and keeps its text, hint, colors, alignment, font,
 * input type and enabled state in step with the Forms element. OnElementChanged builds the control
 * and hooks this renderer in as text watcher, editor-action listener and focus handler, then
 * applies every property once. OnElementPropertyChanged reapplies only the property that changed.
 * Typed text flows back to the element through OnTextChanged, and element changes flow out through
 * SetText, which writes only when the texts differ so the two directions don't loop.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALTETRO.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.FastRenderers;
using AView = Android.Views.View;
using System.ComponentModel;
using static Android.Views.View;
using AColor = Android.Graphics.Color;
using Android.Views.InputMethods;
using AGravityFlags = Android.Views.GravityFlags;
using Android.Runtime;
[assembly: ExportRenderer(typeof(GALTETRO.XfxEntry), typeof(EntryRendererDroid))]
namespace GALTETRO.Droid.Renderer
{
    public class EntryRendererDroid : ViewRenderer<XfxEntry, Android.Widget.EditText>, Android.Text.ITextWatcher, Android.Runtime.IJavaObject, IDisposable, Android.Text.INoCopySpan, Android.Widget.TextView.IOnEditorActionListener
    {
        public EntryRendererDroid(Context context) : base(context)
        {
            AutoPackage = false;
        }

        /// <summary>
        /// Returning false from OnCreateActionMode cancels the selection action mode, so no cut,
        /// copy or paste bar appears when text is selected.
        /// </summary>
        public class Callback : Java.Lang.Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }
        }



        /// <summary>
        /// Platform colors captured from each new control before any custom color is set;
        /// SetHintTextColor and SetTextColor restore them when the element's color is Default.
        /// </summary>
        Android.Content.Res.ColorStateList _defaultHintColor;
        Android.Content.Res.ColorStateList _defaultTextColor;

        Android.Widget.EditText EditText => Control;

        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            try
            {
                // The test on actionId comes first, so the key event is read only for ImeNull, the
                // case where Enter comes from a key press; Done matches because ImeOptions is set
                // to Done.
                if ((actionId == ImeAction.Done || (actionId == ImeAction.ImeNull && e.KeyCode == Keycode.Enter)))
                {
                    // Focus is cleared and the keyboard hidden before Completed is raised, so
                    // handlers see the entry already unfocused.
                    Control.ClearFocus();
                    HideKeyboard();
                    ((IEntryController)Element).SendCompleted();
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }

            // Returning true marks the action as handled, even for actions not matched above, so
            // the EditText applies no default handling.
            return true;
        }

        public virtual void AfterTextChanged(Android.Text.IEditable s)
        {

        }

        public virtual void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public virtual void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Each edit writes the whole control text to Entry.Text. The PropertyChanged that
            // follows reaches SetText, which finds the texts equal and leaves the control alone.
            try
            {
                // Skips the write when the element text is null or blank and the control is empty;
                // for example, a null Text with an empty control stays null instead of becoming an
                // empty string.
                if (String.IsNullOrWhiteSpace(Element.Text) && s.Length() == 0)
                    return;

                ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, s.ToString());
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        protected override Android.Widget.EditText CreateNativeControl()
        {
            return new Android.Widget.EditText(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XfxEntry> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.OldElement != null)
                {
                    EditText.FocusChange -= ControlOnFocusChange;
                }

                if (e.NewElement != null)
                {
                    // A new EditText is made for every new element, and SetNativeControl makes it
                    // the Control that the EditText property returns.
                    var control = CreateNativeControl();
                    SetNativeControl(control);

                    if (!String.IsNullOrWhiteSpace(Element.AutomationId))
                    {
                        EditText.ContentDescription = Element.AutomationId;
                    }

                    // These are read before the gray hint color on the next line, so the stored
                    // defaults are the platform's own.
                    _defaultHintColor = EditText.HintTextColors;
                    _defaultTextColor = EditText.TextColors; ;
                    control.SetHintTextColor(Android.Graphics.Color.Gray);
                    this.Focusable = true;

                    EditText.ShowSoftInputOnFocus = true;
                    EditText.FocusChange += ControlOnFocusChange;

                    // The renderer itself is the text watcher, so OnTextChanged receives every
                    // edit.
                    EditText.AddTextChangedListener(this);
                   
                    EditText.SetOnEditorActionListener(this);
                    // Done makes the keyboard show a Done key, which OnEditorAction matches.
                    EditText.ImeOptions = Android.Views.InputMethods.ImeAction.Done;


                    // Every setter runs once here to bring the new control up to the element's
                    // current values; later changes go through OnElementPropertyChanged.
                    SetText();
                    SetInputType();
                    SetHintText();
                    SetTextColor();
                    SetHintTextColor();
                    SetHorizontalTextAlignment();
                    SetFont();
                    SetIsEnabled();
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                if (Control != null)
                {
                    // This runs on every property change, so the selection callback and the
                    // disabled long press are reapplied each time, replacing whatever was set
                    // before.
                    Control.CustomSelectionActionModeCallback = new Callback();
                    Control.LongClickable = false;
                }

                if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
                {
                    SetHintText();
                }
                else if (e.PropertyName == Entry.TextColorProperty.PropertyName)
                {
                    SetTextColor();
                }
                else if (e.PropertyName == Entry.IsPasswordProperty.PropertyName)
                {
                    // Both IsPassword and Keyboard feed the computed InputType, so a change to
                    // either one recomputes it from scratch.
                    SetInputType();
                }
                else if (e.PropertyName == Entry.TextProperty.PropertyName)
                {
                    SetText();
                }
                else if (e.PropertyName == Entry.PlaceholderColorProperty.PropertyName)
                {
                    SetHintTextColor();
                }
                else if (e.PropertyName == InputView.KeyboardProperty.PropertyName)
                {
                    SetInputType();
                }
                else if (e.PropertyName == Entry.HorizontalTextAlignmentProperty.PropertyName)
                {
                    SetHorizontalTextAlignment();
                }
                else if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                {
                    SetIsEnabled();
                }
                else if (e.PropertyName == Entry.FontAttributesProperty.PropertyName
                    || e.PropertyName == Entry.FontFamilyProperty.PropertyName
                    || e.PropertyName == Entry.FontSizeProperty.PropertyName)
                {
                    // Any of the three font properties reapplies the size and reloads the typeface.
                    SetFont();
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void ControlOnFocusChange(Object sender, FocusChangeEventArgs args)
        {
            try
            {
                if (args.HasFocus)
                {
                    InputMethodManager manager = (InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);

                    // The 100 ms delay posts the work to the UI thread after the current focus
                    // event finishes. Focus is requested again before ShowSoftInput because the
                    // keyboard is shown only for a focused view.
                    EditText.PostDelayed(() =>
                    {
                        try
                        {
                            EditText.RequestFocus();
                            manager.ShowSoftInput(EditText, Android.Views.InputMethods.ShowFlags.None);
                        }
                        catch (Exception)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                            });
                        }

                    }, 100);
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void SetText()
        {
            try
            {
                if (EditText.Text != Element.Text)
                {
                    EditText.Text = Element.Text;
                    // When the text changes while the control is focused, the cursor moves to the
                    // end; for example, setting Text to "abc" places it at 3.
                    if (EditText.IsFocused)
                        EditText.SetSelection(EditText.Text.Length);
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void SetHintText()
        {
            try
            {
                Control.Hint = Element.Placeholder;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void SetHintTextColor()
        {
            try
            {
                // Default means no color was chosen in Forms, so the captured platform hint colors
                // are restored instead.
                if (Element.PlaceholderColor == Xamarin.Forms.Color.Default)
                    EditText.SetHintTextColor(_defaultHintColor);
                else
                    EditText.SetHintTextColor(Element.PlaceholderColor.ToAndroid());
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void SetTextColor()
        {
            try
            {
                if (Element.TextColor == Xamarin.Forms.Color.Default)
                    EditText.SetTextColor(_defaultTextColor);
                else
                    EditText.SetTextColor(Element.TextColor.ToAndroid());
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        private void SetHorizontalTextAlignment()
        {
            try
            {
                switch (Element.HorizontalTextAlignment)
                {
                    // Center maps to CenterHorizontal, End to Right, and Start or any other value
                    // to Left; each replaces the whole Gravity, so any vertical gravity set before
                    // is dropped.
                    case Xamarin.Forms.TextAlignment.Center:
                        EditText.Gravity = AGravityFlags.CenterHorizontal;
                        break;
                    case Xamarin.Forms.TextAlignment.End:
                        EditText.Gravity = AGravityFlags.Right;
                        break;
                    default:
                        EditText.Gravity = AGravityFlags.Left;
                        break;
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        protected void HideKeyboard()
        {
            try
            {
                Android.Views.InputMethods.InputMethodManager keyboardService = (Android.Views.InputMethods.InputMethodManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.InputMethodService);
                // Hiding uses the control's window token, so it has effect only while the EditText
                // is attached to a window.
                keyboardService.HideSoftInputFromWindow(EditText.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        /// <summary>
        /// Everything before the first # is used as the asset path: "Lato.ttf#Lato" loads
        /// "Lato.ttf", and a value without # is used whole. An empty FontFamily uses the default
        /// typeface; FontSize and FontAttributes are applied as well.
        /// </summary>
        void SetFont()
        {
            try
            {
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)Element.FontSize);
                var style = (Element.FontAttributes.HasFlag(FontAttributes.Bold) ? TypefaceStyle.Bold : TypefaceStyle.Normal)
                    | (Element.FontAttributes.HasFlag(FontAttributes.Italic) ? TypefaceStyle.Italic : TypefaceStyle.Normal);
                //To offer different variants of this font, the .TTF files must include strings after the #
                //For example: LatoBold.ttf -> Lato#Bold
                //Within the property ‘Font family’ of the Label : ‘Lato#Bold’
                var typeface = String.IsNullOrEmpty(Element.FontFamily)
                    ? Android.Graphics.Typeface.Default
                    : Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, Element.FontFamily.Split('#')[0]);
                Control.Typeface = Android.Graphics.Typeface.Create(typeface, style);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        void SetIsEnabled()
        {
            try
            {
                EditText.Enabled = Element.IsEnabled;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        void SetInputType()
        {
            try
            {
                // ToInputType turns the Forms Keyboard into an Android input class and flags. A
                // password variation is then ORed in only for the text or number class, so Numeric
                // plus IsPassword gives a masked number field.
                EditText.InputType = Element.Keyboard.ToInputType();

                if (Element.IsPassword && (EditText.InputType & Android.Text.InputTypes.ClassText) == Android.Text.InputTypes.ClassText)
                    EditText.InputType = EditText.InputType | Android.Text.InputTypes.TextVariationPassword;

                if (Element.IsPassword && (EditText.InputType & Android.Text.InputTypes.ClassNumber) == Android.Text.InputTypes.ClassNumber)
                    EditText.InputType = EditText.InputType | Android.Text.InputTypes.NumberVariationPassword;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }
    }
}
