/*
 * One option of a BindableRadioGroup: a button showing the option's text. Tapping it checks it;
 * the group unchecks the others. Index is the option's position in the group.
 */
using System;
using Xamarin.Forms;

namespace GALTETRO
{
    public class CustomRadioButton : Button
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CustomRadioButton), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var button = (CustomRadioButton)bindable;
                    button.CheckedChanged?.Invoke(button, (bool)newValue);
                });

        public event EventHandler<bool> CheckedChanged;

        public int Index { get; set; }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public CustomRadioButton()
        {
            Clicked += (sender, e) => Checked = true;
        }
    }
}
