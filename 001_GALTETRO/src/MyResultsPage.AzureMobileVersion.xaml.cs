/*
 * Shows the signed-in judge's results. Each time the page appears, it fills Values from the Azure
 * Mobile table when online, or from AppCache when offline. It then sets the empty-results label
 * and the toolbar text. The rslts field carries the loaded list from LoadMyResultsData to
 * OnAppearing, and later to CacheProjects when the page disappears. Connectivity messages from
 * MyApp and HomePage toggle forceSync; these handlers are added in OnAppearing and removed in
 * OnDisappearing.
 */
using MvvmHelpers;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyResultsPage : ContentPage
    {
        /// <summary>
        /// Starts as an empty list, so CacheProjects has a list to store even when OnAppearing
        /// skipped loading.
        /// </summary>
        ObservableRangeCollection<Result> rslts = new ObservableRangeCollection<Result>();

        public MyResultsPage()
        {
            Values = new ObservableRangeCollection<Result>();
            InitializeComponent();
            // Replaces the placeholder with the BindingContext set by XAML. If that context is
            // null, Values becomes null, which OnAppearing covers.
            Values = (ObservableRangeCollection<Result>)BindingContext;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Values == null)
                Values = new ObservableRangeCollection<Result>();

            // Loading is skipped when DataContext already holds a result collection from an
            // earlier appearance. Otherwise the list is fetched again.
            if(!(DataContext is ObservableRangeCollection<Result>))
            {
                await LoadMyResultsData();

                // A null load result empties the list instead of being passed to ReplaceRange.
                if (rslts != null)
                    Values.ReplaceRange(rslts);
                else
                    Values.Clear();
            }

            if (Values.Count > 0)
            {
                HasItems = true;
                NoResults.IsVisible = false;
            }
            else
            {
                HasItems = false;
                NoResults.IsVisible = true;
            }

            DataContext = Values;

            if (AppCache.IsEditable)
                isEditableToolbarItem.Text = "Editable";
            else
                isEditableToolbarItem.Text = "Locked";

            if (CrossConnectivity.Current.IsConnected)
            {
                MessagingCenter.Send(this, "connectionChange", "Connected");
            }
            else
            {
                if (App.Current.Properties.ContainsKey("offline"))
                    await AppCache.ClearCache();

                MessagingCenter.Send(this, "connectionChange", "Not Connected");
            }

            if (DataContext == null)
                BindingContext = Values;

            // MyApp and HomePage send the same message name, so each sender type needs its own
            // subscription. The text "Connected" shows forceSync, and any other text hides it.
            MessagingCenter.Subscribe<MyApp, string>(this, "connectivity",
                (sender, arg) =>
                {
                    if (arg == "Connected")
                        forceSync.IsVisible = true;
                    else
                        forceSync.IsVisible = false;
                });
            MessagingCenter.Subscribe<HomePage, string>(this, "connectivity",
                (sender, arg) =>
                {
                    if (arg == "Connected")
                        forceSync.IsVisible = true;
                    else
                        forceSync.IsVisible = false;
                });
        }

        private async Task LoadMyResultsData()
        {
            if (CrossConnectivity.Current.IsConnected)
                rslts = await AzureMobile.MobileService.GetTable<Result>().Where(r => r.Judge == AppCache.UserID).ToObservableCollectionAsync();
            else
                rslts = await AppCache.LoadCachedProjects<Result>();
        }

        protected async override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stores rslts, not Values, so any edits to Values made elsewhere are not what gets
            // cached.
            await CacheProjects();

            MessagingCenter.Unsubscribe<MyApp, string>(this, "connectivity");
            MessagingCenter.Unsubscribe<HomePage, string>(this, "connectivity");
        }

        private async Task CacheProjects()
        {
            if (CrossConnectivity.Current.IsConnected)
                await AppCache.CacheProjects(rslts);
        }
    }
}
