/*
 * Editor with two bindable settings used by the pages: CustomTextColor sets the text colour and
 * EditorEnabled turns editing on or off.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class ExtendedEditor : Editor
    {
        public static readonly BindableProperty CustomTextColorProperty =
            BindableProperty.Create(nameof(CustomTextColor), typeof(Color), typeof(ExtendedEditor), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((ExtendedEditor)bindable).TextColor = (Color)newValue);

        public static readonly BindableProperty EditorEnabledProperty =
            BindableProperty.Create(nameof(EditorEnabled), typeof(bool), typeof(ExtendedEditor), true,
                propertyChanged: (bindable, oldValue, newValue) => ((ExtendedEditor)bindable).IsEnabled = (bool)newValue);

        public Color CustomTextColor
        {
            get { return (Color)GetValue(CustomTextColorProperty); }
            set { SetValue(CustomTextColorProperty, value); }
        }

        public bool EditorEnabled
        {
            get { return (bool)GetValue(EditorEnabledProperty); }
            set { SetValue(EditorEnabledProperty, value); }
        }
    }
}
