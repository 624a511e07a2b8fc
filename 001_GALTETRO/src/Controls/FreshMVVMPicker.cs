/*
 * Picker with the settings that FreshMVVMPickerRenderer (002) reads: text and background colours
 * as colour strings, a placeholder, and the captions of the dialog's two buttons.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class FreshMVVMPicker : Picker
    {
        public static readonly BindableProperty CustomTextColorProperty =
            BindableProperty.Create(nameof(CustomTextColor), typeof(string), typeof(FreshMVVMPicker), "#000000");

        public static readonly BindableProperty CustomBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomBackgroundColor), typeof(string), typeof(FreshMVVMPicker), "#FFFFFF");

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FreshMVVMPicker), null);

        public static readonly BindableProperty PositiveTextProperty =
            BindableProperty.Create(nameof(PositiveText), typeof(string), typeof(FreshMVVMPicker), "OK");

        public static readonly BindableProperty NegativeTextProperty =
            BindableProperty.Create(nameof(NegativeText), typeof(string), typeof(FreshMVVMPicker), "Cancel");

        public string CustomTextColor
        {
            get { return (string)GetValue(CustomTextColorProperty); }
            set { SetValue(CustomTextColorProperty, value); }
        }

        public string CustomBackgroundColor
        {
            get { return (string)GetValue(CustomBackgroundColorProperty); }
            set { SetValue(CustomBackgroundColorProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public string PositiveText
        {
            get { return (string)GetValue(PositiveTextProperty); }
            set { SetValue(PositiveTextProperty, value); }
        }

        public string NegativeText
        {
            get { return (string)GetValue(NegativeTextProperty); }
            set { SetValue(NegativeTextProperty, value); }
        }
    }
}
