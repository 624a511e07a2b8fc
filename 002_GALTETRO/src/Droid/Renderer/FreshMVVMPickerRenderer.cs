/*
 * Renders FreshMVVMPicker on Android as a styled text field. Tapping it opens a dialog holding a
 * NumberPicker wheel instead of the default picker list. OnElementChanged applies the first
 * colours, size, enabled state and hint, and hooks the click handler. OnElementPropertyChanged
 * reapplies only the values that changed, using the cached last values, and Dispose unhooks the
 * handler. Choosing the positive button writes the wheel's value back to the Forms element as
 * SelectedIndex, which keeps the element and the native text in step.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using GALTETRO.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(GALTETRO.FreshMVVMPicker), typeof(FreshMVVMPickerRenderer))]
namespace GALTETRO.Droid.Renderer
{
	public class FreshMVVMPickerRenderer : PickerRenderer
	{
        /// <summary>
        /// Holds the dialog that is currently open. Either button sets it back to null.
        /// </summary>
        private AlertDialog _dialog;
        IElementController ElementController => Element as IElementController;

        /// <summary>
        /// These fields remember what was last applied to the native control, so a property change
        /// re-parses and re-applies a colour only when its string differs.
        /// </summary>
        bool lastIsEnabled = true;
        string lastTextColor = string.Empty;
        string lastBackgroundColor = string.Empty;

        public FreshMVVMPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            var view = (FreshMVVMPicker)Element;

            if (Control != null)
            {
                // Color.ParseColor throws on a string it cannot parse, so CustomTextColor and
                // CustomBackgroundColor need valid colour strings such as "#RRGGBB" before the
                // control is created.
                Control.SetTextColor(Android.Graphics.Color.ParseColor(view.CustomTextColor));
                Control.SetBackgroundColor(Android.Graphics.Color.ParseColor(view.CustomBackgroundColor));
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
                Control.Enabled = view.IsEnabled;

                lastBackgroundColor = view.CustomBackgroundColor;
                lastTextColor = view.CustomTextColor;
                lastIsEnabled = view.IsEnabled;

                // The hint is drawn in the same colour as the text, so the placeholder looks like
                // a chosen value.
                Control.SetHintTextColor(Android.Graphics.Color.ParseColor(view.CustomTextColor));

                // Placeholder wins over Title whenever it is not null, even when it is empty.
                // Title is used only when Placeholder is null.
                if (view.Placeholder != null)
                {
                    Control.Hint = view.Placeholder;
                }
                else {
                    Control.Hint = view.Title;
                }


                Control.Click += Control_Click;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var view = (FreshMVVMPicker)Element;

            if (Control != null)
            {
                if (view.Placeholder != null)
                {
                    Control.Hint = view.Placeholder;
                }
                else
                {
                    Control.Hint = view.Title;
                }

               

                // string.Equals compares by value, so switching CustomTextColor from "#000000" to
                // "#FF0000" re-parses it once, and later unrelated property changes skip it.
                if (!string.Equals(lastTextColor, view.CustomTextColor))
                {
                    
                    Control.SetTextColor(Android.Graphics.Color.ParseColor(view.CustomTextColor));
                    lastTextColor = view.CustomTextColor;

                }

                if (!string.Equals(lastBackgroundColor, view.CustomBackgroundColor))
                {
                    Control.SetBackgroundColor(Android.Graphics.Color.ParseColor(view.CustomBackgroundColor));
                    lastBackgroundColor = view.CustomBackgroundColor;
                }

                // The enabled state is compared with the native control's own Enabled value, not
                // with lastIsEnabled.
                if (Control.Enabled != view.IsEnabled)
                {
                    Control.Enabled = view.IsEnabled;
                    lastIsEnabled = view.IsEnabled;
                }            
            }
        }

        protected override void Dispose(bool disposing)
        {
            
            // The handler added in OnElementChanged is removed before base disposal, while Control
            // still exists.
            if (Control != null)
                Control.Click -= Control_Click;

            base.Dispose(disposing);
        }

        void Control_Click(object sender, System.EventArgs e)
        {
            try
            {
                var model = ((FreshMVVMPicker)Element);
                var picker = new NumberPicker(Context);
                // With three items the wheel gets MinValue 0, MaxValue 2, the item strings as
                // labels and the element's SelectedIndex as its start value. With no items the
                // wheel is left unconfigured and the dialog opens with it empty.
                if (model.Items != null && model.Items.Any())
                {
                    picker.MaxValue = model.Items.Count - 1;
                    picker.MinValue = 0;
                    picker.SetDisplayedValues(model.Items.ToArray());
                    // With wrapping off, scrolling stops at the last item instead of returning to
                    // the first. Blocking descendant focus keeps the wheel's inner text field from
                    // taking focus, so values are chosen by scrolling rather than typing.
                    picker.WrapSelectorWheel = false;
                    picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
                    picker.Value = model.SelectedIndex;
                }
                var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                layout.AddView(picker);
                // The Forms element is marked focused while the dialog is open. Each way out
                // (either button, or the dialog being dismissed) sets it back to false.
                ElementController.SetValueFromRenderer(VisualElement.IsFocusedProperty, true);

                var builder = new AlertDialog.Builder(Context);
                builder.SetView(layout);
                builder.SetTitle((model.Title ?? ""));
                builder.SetNegativeButton(model.NegativeText, (s, a) =>
                {
                    ElementController.SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
                    Control?.ClearFocus();
                    _dialog = null;
                });
                builder.SetPositiveButton(model.PositiveText, (s, a) =>
                {
                    // The wheel's value becomes the element's SelectedIndex. The native text is
                    // then set to the matching item, but only if the list is not empty and the
                    // index is not negative.
                    ElementController.SetValueFromRenderer(Xamarin.Forms.Picker.SelectedIndexProperty, picker.Value);

                    if (Element != null)
                    {
                        if (model.Items.Count > 0)
                        {
                            if (Element.SelectedIndex >= 0)
                            {
                                Control.Text = model.Items[Element.SelectedIndex];
                            }
                        }

                        ElementController.SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
                        Control?.ClearFocus();
                    }

                    _dialog = null;

                });
                _dialog = builder.Create();
                // Dismissal also fires after a button press, so this handler clears focus for taps
                // outside the dialog and for the back button too.
                _dialog.DismissEvent += (ssender, args) => { ElementController?.SetValueFromRenderer(VisualElement.IsFocusedProperty, false); };

                _dialog.Show();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
