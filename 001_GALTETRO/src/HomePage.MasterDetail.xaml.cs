/*
 * Builds the home screen: a menu page beside a dashboard opened on a market id. The page also
 * opens the menu on a message and decides what the back button does.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System;
using FreshMvvm;

namespace GALTETRO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : MasterDetailPage
	{
		#region - Constructors -

		public HomePage()
		{
			try
			{
				InitializeComponent();

				this.Master = FreshPageModelResolver.ResolvePageModel<MenuPageModel>();

				var marketId = string.Empty;

				// When offline, the dashboard opens on market "0" instead of the saved one.
				if (!CrossConnectivity.Current.IsConnected)
				{
					marketId = "0";
				}
				else
				{
					marketId = Xamarin.Forms.DependencyService.Get<IUserPreferences>().GetInt(Global.Constants.MARKETID).ToString() ?? "";
				}

				// The dashboard is wrapped in a NavigationPage so that it can push further pages.
				this.Detail = new NavigationPage(FreshPageModelResolver.ResolvePageModel<DashboardPageModel>(marketId));
				Title = "MENU";

				// Any string sent under "Ispresented" opens the menu.
				MessagingCenter.Subscribe<string>(this, "Ispresented", (message) =>
				{
					this.IsPresented = true;
				});
			}
			catch (Exception ex)
			{
				DisplayAlert("GALTETRO", ex.ToString(), StaticLanguageTags.Close);
			}
		}

		#endregion - Constructors -

		#region - Events Xamarin -

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The menu always starts closed when the page reappears.
			this.IsPresented = false;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			this.IsPresented = false;
		}

		protected override bool OnBackButtonPressed()
		{
			if (this.IsPresented)
			{
				this.IsPresented = false;
			}
			else
			{
				Xamarin.Forms.DependencyService.Get<ICloseApplication>().CloseApp();
			}

			// Returning true marks the press as handled, so the platform's default back action
			// never runs.
			return true;
		}

		#endregion - Events Xamarin -
	}
}
