/*
 * ListView that asks for more rows: when the last item of ItemsSource appears, LoadMoreCommand
 * is executed (if it can execute).
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace GALTETRO
{
    /// <summary>
    /// Asks for more rows through LoadMoreCommand whenever the current last item of ItemsSource
    /// scrolls into view.
    /// </summary>
    public class InfiniteListView : ListView
    {
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteListView), null);

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        public InfiniteListView()
        {
            // Subscribed in the constructor, so every instance listens for its whole lifetime.
            ItemAppearing += OnItemAppearing;
        }

        /// <summary>
        /// The appearing item is compared with the last element using Equals. Because of that, an
        /// ItemsSource that is not an IList never triggers loading, and an earlier item equal to
        /// the last one also triggers it. CanExecute and Execute both get a null parameter.
        /// </summary>
        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ItemsSource as IList;
            if (items != null && items.Count > 0 && Equals(e.Item, items[items.Count - 1])
                && LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                LoadMoreCommand.Execute(null);
        }
    }
}
