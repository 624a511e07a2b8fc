/*
 * A stack of CustomRadioButton, one per item of ItemsSource (its text is the item's ToString, or a
 * GlobalAlert.ButtonTextAndColour's text in its colour),
 * rebuilt when the source or its collection changes. At most one is checked: SelectedIndex (two
 * way, -1 for none) checks the matching option, and checking an option sets SelectedIndex and
 * raises CheckedChanged with that option as sender and its index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace GALTETRO
{
    public class BindableRadioGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableRadioGroup), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BindableRadioGroup), -1, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((BindableRadioGroup)bindable).CheckSelected());

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BindableRadioGroup), 14d,
                propertyChanged: (bindable, oldValue, newValue) => ((BindableRadioGroup)bindable).Rebuild());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BindableRadioGroup), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((BindableRadioGroup)bindable).Rebuild());

        public event EventHandler<int> CheckedChanged;

        public List<CustomRadioButton> Items { get; } = new List<CustomRadioButton>();

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var group = (BindableRadioGroup)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= group.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += group.OnCollectionChanged;
            group.Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        void Rebuild()
        {
            Items.Clear();
            Children.Clear();
            if (ItemsSource == null)
                return;
            foreach (var item in ItemsSource)
            {
                var button = new CustomRadioButton
                {
                    Text = item is GlobalAlert.ButtonTextAndColour option ? option.Text : item?.ToString(),
                    Index = Items.Count,
                    FontSize = FontSize,
                    TextColor = item is GlobalAlert.ButtonTextAndColour coloured ? (Color)new ColorTypeConverter().ConvertFromInvariantString(coloured.Colour) : TextColor,
                    Checked = Items.Count == SelectedIndex
                };
                button.CheckedChanged += OnButtonCheckedChanged;
                Items.Add(button);
                Children.Add(button);
            }
        }

        void CheckSelected()
        {
            foreach (var button in Items)
                button.Checked = button.Index == SelectedIndex;
        }

        void OnButtonCheckedChanged(object sender, bool isChecked)
        {
            if (!isChecked)
                return;
            var checkedButton = (CustomRadioButton)sender;
            foreach (var button in Items)
            {
                if (button != checkedButton)
                    button.Checked = false;
            }
            SelectedIndex = checkedButton.Index;
            CheckedChanged?.Invoke(checkedButton, checkedButton.Index);
        }
    }
}
