/*
 * Code-behind for the team members page: row taps go to the page model's ItemSelectedCommand and
 * the hardware back button to its BackCommand, both reached through the BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamUsersPage : ContentPage
    {
        TeamUsersPageModel pageModel { get { return BindingContext as TeamUsersPageModel; } }

        public TeamUsersPage()
        {
            InitializeComponent();
        }

        async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Setting IsNavigated before running the command makes later taps do nothing while
                // it stays true, so a quick double tap can't navigate twice.
                if (!pageModel.IsNavigated)
                {
                    pageModel.IsNavigated = true;

                    ListView lstview = (sender as ListView);
                    // Clearing the selection removes the row highlight, so the same row can be
                    // tapped again.
                    lstview.SelectedItem = null;

                    UserProfileViewModel showTappedObject = e.Item as UserProfileViewModel;

                    pageModel.ItemSelectedCommand.Execute(showTappedObject);
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, "TeamUsersPage - ListItemTapped(Page)");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            pageModel.BackCommand.Execute(null);

            // Returning true stops the default back handling, leaving BackCommand to decide how to
            // leave the page.
            return true;
        }
    }
}
