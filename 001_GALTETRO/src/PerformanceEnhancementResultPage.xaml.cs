/*
 * Turns taps on a results page into commands on its page model, which it reads from
 * BindingContext, and keeps the two tab buttons' colours in step. The pageModel property is looked
 * up on each call, so every handler relies on BindingContext holding that model type before any
 * tap. Most navigation handlers check the model's shared IsNavigated flag, set it before running a
 * command, and clear it only when they catch an exception, which they report through the model's
 * alert helper. The constructor reads a stored preference and, when it is 1, starts with the
 * history tab styled as selected.
 */
using System;
using System.Linq;
using GALTETRO.Global;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerformanceEnhancementResultPage : ContentPage
	{
		/// <summary>
		/// Set to true only in the constructor, when the team-assessment preference equals 1;
		/// otherwise it stays false.
		/// </summary>
		public bool isteamassesment;
		PerformanceEnhancementResultPageModel pageModel
		{
			get
			{
				// The as cast gives null when BindingContext holds any other type.
				return this.BindingContext as PerformanceEnhancementResultPageModel;
			}
		}
		public PerformanceEnhancementResultPage()
		{
			InitializeComponent();
			// This runs after InitializeComponent because History() colours named XAML elements,
			// which exist only once the page is built.
			if (DependencyService.Get<IUserPreferences>().GetInt(Constants.ISTEAMASSESSMENT) == 1)
			{
				isteamassesment = true;
				History();
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
		async void MyResultsListItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				((ListView)sender).SelectedItem = null; // de-select the row	

				this.pageModel.MyResultsItemSelectedCommand.Execute(e.Item);
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "MyResultsListItemTapped(Page)");
			}
		}

		async void TeamUsersListItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				((ListView)sender).SelectedItem = null; // de-select the row
				// While IsNavigated is true, further taps do nothing, so a quick double tap cannot
				// run the command twice.
				if (!pageModel.IsNavigated)
				{
					pageModel.IsNavigated = true;

					this.pageModel.TeamUsersItemSelectedCommand.Execute(e.Item);
				}
			}
			catch (Exception ex)
			{
				// Clearing the flag after a failure lets later taps run commands again.
				pageModel.IsNavigated = false;

				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "TeamUsersListItemTapped(Page)");
			}
		}
		/// Active
		async void ActivatedTapped(object sender, EventArgs e)
		{
			try
			{
				if (!pageModel.IsNavigated)
				{
					pageModel.IsNavigated = true;
					// Styling switches to Active before the "MR" command runs.
					Activated();
					pageModel.TabSelectedCommand.Execute("MR");
				}
			}
			catch (Exception ex)
			{
				pageModel.IsNavigated = false;
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ActivatedTapped(Page)");
			}
		}
		public void Activated()
		{
			// Activated and History mirror each other: the chosen tab gets the #FD585E to #F856A0
			// gradient with white text, and the other gets white with #FC5761 text.
			History_label.StartColor = Color.FromHex("#FFFFFF");
			History_label.EndColor = Color.FromHex("#FFFFFF");
			txt_Historylabel.TextColor = Color.FromHex("#FC5761");

			Active_label.StartColor = Color.FromHex("#FD585E");
			Active_label.EndColor = Color.FromHex("#F856A0");
			txt_Activelabel.TextColor = Color.FromHex("#FFFFFF");
		}
		/// History
		public void History()
		{
			History_label.StartColor = Color.FromHex("#FD585E");
			History_label.EndColor = Color.FromHex("#F856A0");
			txt_Historylabel.TextColor = Color.FromHex("#FFFFFF");


			Active_label.StartColor = Color.FromHex("#FFFFFF");
			Active_label.EndColor = Color.FromHex("#FFFFFF");
			txt_Activelabel.TextColor = Color.FromHex("#FC5761");
		}
		public async void HistoryTapped(object sender, EventArgs e)
		{
			try
			{
				if (!pageModel.IsNavigated)
				{
					pageModel.IsNavigated = true;
					History();
					pageModel.TabSelectedCommand.Execute("TR");
					// When isCompleteResult is true, the tab strip is hidden after the switch to
					// "TR".
					if (pageModel.isCompleteResult)
					{
						pageModel.IsTabVisible = false;
					}
				}
			}
			catch (Exception ex)
			{
				pageModel.IsNavigated = false;
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "HistoryTapped(Page)");
			}
		}
		//Open
		public async void OpenTapped(object sender, EventArgs e)
		{
			try
			{
				// Unlike the tab handlers, Open, InProgress and Complete check IsNavigated but
				// never set it, so each tap runs TabSuperSelectedCommand. They pass 1, 2 and 4
				// respectively.
				if (!pageModel.IsNavigated)
				{
					pageModel.TabSuperSelectedCommand.Execute(1);
				}
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OpenTapped(Page)");
			}
		}
		public async void InProgressTapped(object sender, EventArgs e)
		{
			try
			{
				if (!pageModel.IsNavigated)
				{
					pageModel.TabSuperSelectedCommand.Execute(2);
				}
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "InProgressTapped(Page)");
			}
		}

		public async void CompleteTapped(object sender, EventArgs e)
		{
			try
			{
				if (!pageModel.IsNavigated)
				{
					pageModel.TabSuperSelectedCommand.Execute(4);
				}
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "CompleteTapped(Page)");
			}
		}
		async void ListItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				((ListView)sender).SelectedItem = null; // de-select the row	

				this.pageModel.ItemSelectedCommand.Execute(e.Item);
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");
			}
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true stops the default back navigation. BackCommand handles leaving the
			// page, and any exception it throws is swallowed.
			base.OnBackButtonPressed();
			try
			{
				this.pageModel.BackCommand.Execute("");
			}
			catch (Exception)
			{ }
			return true;
		}
		async void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// The tapped row's index is used directly as an index into Tabs, so Tabs must match
			// the list's order.
			int tabIndex = e.ItemIndex;
			// Every tab is cleared before one is marked, so exactly one stays selected.
			pageModel.Tabs.ToList().ForEach(x => x.TabSelected = false);
			pageModel.Tabs[tabIndex].TabSelected = true;
			// Index 0 sets StatusType 4 and index 1 sets StatusType 6, and both then run "MR". Any
			// other index only changes which tab is selected.
			if (tabIndex.Equals(0))
			{
				pageModel.StatusType = 4;
				pageModel.TabSelectedCommand.Execute("MR");
			}
			if (tabIndex.Equals(1))
			{
				pageModel.StatusType = 6;
				pageModel.TabSelectedCommand.Execute("MR");
			}
		}
	}
}
