/*
 * A stack that builds one child per item of ItemsSource from ItemTemplate (a template selector
 * is asked per item), with the item as the child's binding context. It rebuilds when the source
 * or its collection changes. Tapping a child raises ItemTapped with the item and its index.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace GALTETRO
{
    public class DynamicStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DynamicStackLayout), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DynamicStackLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((DynamicStackLayout)bindable).Rebuild());

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (DynamicStackLayout)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= layout.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += layout.OnCollectionChanged;
            layout.Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        void Rebuild()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            int index = 0;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                int itemIndex = index++;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, itemIndex));
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }
}
