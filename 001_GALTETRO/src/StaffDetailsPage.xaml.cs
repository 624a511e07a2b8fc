/*
 * Keeps the page header's color in step with network connectivity and routes back navigation
 * through the page model. The constructor sets the primary color and picks the header color from
 * the current connection. While the page is visible, it listens for network-change messages and
 * recolors the header. Tapping back or pressing the hardware back button runs the model's
 * BackCommand.
 */
using System;
using GALTETRO.Global;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class StaffDetailsPage: ContentPage
    {
        private StaffDetailsPageModel pageModel => this.BindingContext as StaffDetailsPageModel;

        public StaffDetailsPage()
        {
            InitializeComponent();

            DependencyService.Get<IUtils>().ChangePrimaryColor("#00664E", "L");

            // The first color comes from the current state, because network-change messages only
            // arrive after OnAppearing subscribes.
            if (CrossConnectivity.Current.IsConnected)
            {
                Header.BackgroundColor = Color.FromHex("#00664E");
            }
            else
            {
                Header.BackgroundColor = App.OfflineColor;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // "Y" in any letter case means online and any other non-empty value means offline,
            // while null or empty messages leave the color unchanged.
            MessagingCenter.Subscribe<string>(this, Constants.NETWORKCHANGESTATE, message =>
            {
                if (!string.IsNullOrEmpty(message))
                {
                    if (message.Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        Header.BackgroundColor = Color.FromHex("#00664E");
                    }
                    else
                    {
                        Header.BackgroundColor = App.OfflineColor;
                    }
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Dropping the subscription here means that when the page appears again, the new
            // subscription does not add to an old one.
            MessagingCenter.Unsubscribe<string>(this, Constants.NETWORKCHANGESTATE);
        }

        public void BackTapped(object sender, EventArgs e)
        {
            pageModel.BackCommand.Execute("");
        }

        public void EditTapped(object sender, EventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            try
            {
                // Before leaving, the primary color is reset to white, and any exception from this
                // or from BackCommand is swallowed.
                DependencyService.Get<IUtils>().ChangePrimaryColor("#FFFFFF", "L");
                pageModel.BackCommand.Execute("");
            }
            catch (Exception) { }

            // Returning true marks the press as handled, so leaving the page depends on
            // BackCommand.
            return true;
        }
    }
}
