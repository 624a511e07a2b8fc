/*
 * ContentPage whose first toolbar item can be hidden through ToolbarItem1IsVisible: false takes
 * the item off the toolbar and keeps it, true puts it back in first place.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class CustomContentPage : ContentPage
    {
        ToolbarItem hiddenToolbarItem;

        public static readonly BindableProperty ToolbarItem1IsVisibleProperty =
            BindableProperty.Create(nameof(ToolbarItem1IsVisible), typeof(bool), typeof(CustomContentPage), true,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomContentPage)bindable).UpdateToolbarItem1());

        public bool ToolbarItem1IsVisible
        {
            get { return (bool)GetValue(ToolbarItem1IsVisibleProperty); }
            set { SetValue(ToolbarItem1IsVisibleProperty, value); }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UpdateToolbarItem1();
        }

        void UpdateToolbarItem1()
        {
            if (!ToolbarItem1IsVisible && hiddenToolbarItem == null && ToolbarItems.Count > 0)
            {
                hiddenToolbarItem = ToolbarItems[0];
                ToolbarItems.RemoveAt(0);
            }
            else if (ToolbarItem1IsVisible && hiddenToolbarItem != null)
            {
                ToolbarItems.Insert(0, hiddenToolbarItem);
                hiddenToolbarItem = null;
            }
        }
    }
}
