/*
 * Check box of the pages: a Xamarin.Forms CheckBox whose state the pages bind and read as Checked
 * (the same bindable property as IsChecked), so CheckedChanged fires with the box as sender.
 * CheckboxBackgroundColor colours the box; TickColor is kept for the platform's tick.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class Checkbox : CheckBox
    {
        public static readonly BindableProperty CheckedProperty = IsCheckedProperty;

        public static readonly BindableProperty CheckboxBackgroundColorProperty =
            BindableProperty.Create(nameof(CheckboxBackgroundColor), typeof(Color), typeof(Checkbox), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Checkbox)bindable).Color = (Color)newValue);

        public static readonly BindableProperty TickColorProperty =
            BindableProperty.Create(nameof(TickColor), typeof(Color), typeof(Checkbox), Color.Default);

        public bool Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        public Color CheckboxBackgroundColor
        {
            get { return (Color)GetValue(CheckboxBackgroundColorProperty); }
            set { SetValue(CheckboxBackgroundColorProperty, value); }
        }

        public Color TickColor
        {
            get { return (Color)GetValue(TickColorProperty); }
            set { SetValue(TickColorProperty, value); }
        }
    }
}
