/*
 * Code-behind for an evaluation results page that passes list and tab taps to the page model bound
 * as its BindingContext and recolours two tab headers. Every handler reaches the model through
 * pageModel, so the binding must be set before any tap arrives. The constructor reads a stored
 * integer preference. When it is 1, the page starts in team-assessment mode with the History
 * header highlighted. The page model's IsNavigated flag stops taps from starting a second
 * navigation while one is in progress.
 */
using System;
using System.Linq;
using GALTETRO.Encryption;
using GALTETRO.Global;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultsPage : ContentPage
    {
        /// <summary>
        /// Set to true by the constructor when the preference is 1, and by HistoryTapped. No shown
        /// code sets it back to false.
        /// </summary>
        public bool isteamassesment = false;

        EvaluationResultsPageModel pageModel
        {
            get
            {
                // This yields null when the BindingContext is of another type.
                return BindingContext as EvaluationResultsPageModel;
            }
        }

        public EvaluationResultsPage()
        {
            InitializeComponent();

            // Any value other than 1 keeps the default false and applies no header colours.
            if (DependencyService.Get<IUserPreferences>().GetInt(GALTETRO.Global.Constants.ISTEAMASSESSMENT) == 1)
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
                ((ListView)sender).SelectedItem = null;
                // Clearing the selection first removes the row highlight, so the list does not
                // stay visibly selected.
                pageModel.MyResultsItemSelectedCommand.Execute(e.Item);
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
                ((ListView)sender).SelectedItem = null;

                if (!pageModel.IsNavigated)
                {
                    // The flag is set before the command runs, so a second tap during navigation
                    // is ignored.
                    pageModel.IsNavigated = true;
                    pageModel.TeamUsersItemSelectedCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                // The flag is reset on failure so that later taps can navigate again.
                pageModel.IsNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "TeamUsersListItemTapped(Page)");
            }
        }

        async void ActivatedTapped(object sender, System.EventArgs e)
        {
            try
            {
                // This handler only checks IsNavigated and never sets it, unlike
                // TeamUsersListItemTapped.
                if(!pageModel.IsNavigated)
                {
                    Activated();
                    // "MR" selects the model's results tab, and HistoryTapped sends "TR" instead.
                    pageModel.TabSelectedCommand.Execute("MR");
                }
                
            }
            catch (Exception ex)
            {
                
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true,  pageModel.pageName + "ActivatedTapped(Page)");
            }
        }

        async void HistoryTapped(object sender, System.EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    isteamassesment = true;
                    History();
                    
                    pageModel.TabSelectedCommand.Execute("TR");
                }
            }
            catch (Exception ex)
            {
                
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true,  pageModel.pageName + "HistoryTapped(Page)");
            }
        }

        public void Activated()
        {
            // Activated and History are mirror images. The chosen header gets a #FD585E to #F856A0
            // gradient with white text, and the other header turns white with #FC5761 text.
            History_label.StartColor = Color.FromHex("#FFFFFF");
            History_label.EndColor = Color.FromHex("#FFFFFF");
            txt_Historylabel.TextColor = Color.FromHex("#FC5761");

            Active_label.StartColor = Color.FromHex("#FD585E");
            Active_label.EndColor = Color.FromHex("#F856A0");
            txt_Activelabel.TextColor = Color.FromHex("#FFFFFF");

        }

        public void History()
        {
            History_label.StartColor = Color.FromHex("#FD585E");
            History_label.EndColor = Color.FromHex("#F856A0");
            txt_Historylabel.TextColor = Color.FromHex("#FFFFFF");

            Active_label.StartColor = Color.FromHex("#FFFFFF");
            Active_label.EndColor = Color.FromHex("#FFFFFF");
            txt_Activelabel.TextColor = Color.FromHex("#FC5761");
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Navigation back is left to BackCommand, and any exception from either call is
                // swallowed.
                base.OnBackButtonPressed();
                pageModel.BackCommand.Execute("");
            }
            catch (Exception)
            {

            }
            
            // Returning true tells the platform the press was handled, so it does not pop the page
            // itself.
            return true;
        }

        async void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var intselectedIndex = e.ItemIndex;
            // Every tab is cleared first, so exactly the tapped tab ends up marked selected.
            pageModel.Tabs.ToList().ForEach(x => x.TabSelected = false);
            pageModel.Tabs[intselectedIndex].TabSelected = true;

            // Both tabs send "MR" and differ only in StatusType: index 0 sets it to 4 and index 1
            // sets it to 6. Any other index only changes the selection flags.
            if (intselectedIndex.Equals(0))
            {
                pageModel.StatusType = 4;
                pageModel.TabSelectedCommand.Execute("MR");
            }

            if (intselectedIndex.Equals(1))
            {
                pageModel.StatusType = 6;
                pageModel.TabSelectedCommand.Execute("MR");
            }
           
        }
    }
}
