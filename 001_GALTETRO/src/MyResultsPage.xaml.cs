/*
 * Code-behind for a results screen. It switches between an active view and a history view and,
 * below them, between open, in-progress and completed sub-tabs, passing each tap on to commands of
 * the bound page model. The starting view comes from stored user preferences. Handlers that start
 * navigation share the model's IsNavigated flag to block repeated taps. They reset it when an
 * exception occurs, then show the error in an alert. Tab colours are set here in code rather than
 * bound, so each handler must keep the visuals in step with the command it runs.
 */
using GALTETRO.Global;
using GALTETRO.Helpers;
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    /// <summary>
    /// Ui class
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyResultsPage : ContentPage
    {
        /// <summary>
        /// The isteamassesment
        /// </summary>
        public bool isteamassesment;

        public MyResultsPage()
        {
            // This must run before Activated or History, because both write to named XAML elements
            // that exist only after the component is loaded.
            InitializeComponent();
            // A stored value of exactly 1 puts the page in team mode with history styling; any
            // other value, including 0, gives active styling.
            if (DependencyService.Get<IUserPreferences>().GetInt(Constants.ISTEAMASSESSMENT).Equals(1))
            {
                isteamassesment = true;
                History();

            }
            else
            {
                Activated();
            }
            if (DependencyService.Get<IUserPreferences>().GetString(Constants.ISDASHBOARD).Equals("Y", StringComparison.OrdinalIgnoreCase))
            {
                if (DependencyService.Get<IUserPreferences>().GetInt(Constants.STATUS).Equals((int)MyDocument.OutProgress))
                {
                }
            }
        }

        /// <summary>
        /// Pages the model.
        /// </summary>
        /// <value>
        /// The page model.
        /// </value>
        MyResultsPageModel pageModel => BindingContext as MyResultsPageModel;

        /// <summary>
        /// When overridden, allows application developers to customize behavior immediately before the page is displayed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        // MyResults page navigation codes
        /// <summary>
        /// My results list item tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs"/> instance containing the event data.</param>
        private async void MyResultsListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                (sender as ListView).SelectedItem = null;

                // The tapped row's item is passed unchanged to the model's command, which decides
                // what the item leads to.
                pageModel.MyResultsItemSelectedCommand.Execute(e.Item);

            }
            catch (Exception ex)
            {
                // The final argument tags the alert with the page name and handler name, so the
                // error can be traced to this tap.
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "MyResultsListItemTapped(Page)");
            }
        }

        private async void TeamUsersListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                (sender as ListView).SelectedItem = null;
                // The first tap sets IsNavigated and later taps do nothing while it is set; this
                // handler clears the flag only in its catch block.
                if (!pageModel.IsNavigated) { 
                    pageModel.IsNavigated = true;
                    pageModel.TeamUsersItemSelectedCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag after a failure keeps the list usable; otherwise every later
                // tap would be ignored.
                pageModel.IsNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "TeamUsersListItemTapped(Page)");
            }
        }

        /// <summary>
        /// Switches to active styling. When the result is not complete it runs the "MR" tab command
        /// and leaves IsNavigated set. When it is complete it clears the flag and does the same
        /// work as OpenTapped.
        /// </summary>
        private async void ActivatedTapped(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    pageModel.IsNavigated = true;
                    Activated();

                    // The early return in this branch leaves IsNavigated true, so taps stay
                    // blocked until some other code clears it.
                    if (!pageModel.isCompleteResult)
                    {
                        pageModel.TabSelectedCommand.Execute("MR");
                        return;
                    }
                    else
                    {
                        // This branch does not navigate away, so the flag is cleared here;
                        // otherwise the sub-tab handlers below, which check it, would ignore every
                        // tap.
                        pageModel.IsNavigated = false;
                        pageModel.IsTabVisible = false;
                        // Exactly one sub-tab bar gets the highlight colour and the other two get
                        // the grey, matching the Open selection passed as 1 below.
                        OpentabBar.BackgroundColor = Color.FromHex("#C9D441");
                        InProgressTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                        CompletedTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                        pageModel.TabSuperSelectedCommand.Execute(1);
                    }

                }

            }
            catch (Exception ex)
            {
                pageModel.IsNavigated = false;
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ActivatedTapped(Page)");
            }
        }
        /// <summary>
        /// Gives the Active label the pink gradient with white text and turns the History label
        /// white with pink text. History is the exact mirror, so calling either one fully sets both
        /// labels.
        /// </summary>
        public void Activated()
        {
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
        /// <summary>
        /// Marks navigation as started, applies history styling and runs the tab command with "TR".
        /// When the result is complete it also hides the tab, and it never clears IsNavigated on
        /// success.
        /// </summary>
        public async void HistoryTapped(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    pageModel.IsNavigated = true;
                    History();
                    pageModel.TabSelectedCommand.Execute("TR");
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


        /// <summary>
        /// Checks IsNavigated but does not set it, so tapping it again just reapplies the same
        /// colours and command.
        /// </summary>
        public async void OpenTapped(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    OpentabBar.BackgroundColor = Color.FromHex("#C9D441");
                    InProgressTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    CompletedTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    // Open passes 1 to the super-tab command; in-progress passes 2 and completed
                    // passes 4.
                    pageModel.TabSuperSelectedCommand.Execute(1);
                }

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OpenTapped(Page)");
            }
        }

        /// <summary>
        /// Same pattern as OpenTapped: only the in-progress bar is highlighted and 2 is passed.
        /// </summary>
        public async void InProgressTapped(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    OpentabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    InProgressTabBar.BackgroundColor = Color.FromHex("#C9D441");
                    CompletedTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    pageModel.TabSuperSelectedCommand.Execute(2);
                }

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "InProgressTapped(Page)");
            }
        }
        /// <summary>
        /// Same pattern again: only the completed bar is highlighted and 4 is passed.
        /// </summary>
        public async void CompleteTapped(object sender, EventArgs e)
        {
            try
            {
                if (!pageModel.IsNavigated)
                {
                    OpentabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    InProgressTabBar.BackgroundColor = Color.FromHex("#EAEAEB");
                    CompletedTabBar.BackgroundColor = Color.FromHex("#C9D441");
                    pageModel.TabSuperSelectedCommand.Execute(4);
                }

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "CompleteTapped(Page)");
            }
        }

        /// <summary>
        /// List item tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs"/> instance containing the event data.</param>
        private async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                (sender as ListView).SelectedItem = null;
                // As in the other list handlers, the selection is cleared first so the same row
                // can be tapped again, and then the item is handed to the model.
                pageModel.ItemSelectedCommand.Execute(e.Item);

            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");
            }
        }

        /// <summary>
        /// When overridden, allows application developers to customize behavior when the hardware back button is pressed.
        /// </summary>
        /// <returns>
        /// Always true, so the page handles the back navigation itself.
        /// </returns>
        protected override bool OnBackButtonPressed()
        {
            // The base call's result is discarded; only the value returned below decides how the
            // back press is handled.
            base.OnBackButtonPressed();
            try
            {
                // Back navigation is left to the model's command, and any exception it throws is
                // ignored without an alert.
                pageModel.BackCommand.Execute("");
            }
            catch (Exception)
            {

            }
            // Returning true tells Xamarin.Forms the press was handled, so the page is not popped
            // automatically.
            return true;
        }
        /// <summary>
        /// Clears every tab's selection and then marks the tapped index. Index 0 sets the status to
        /// Completed and index 1 sets it to Active, and both then run the "MR" command; any other
        /// index only changes the highlight. Unlike the tap handlers above, it does not check
        /// IsNavigated.
        /// </summary>
        private async void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tabId = e.ItemIndex;
            pageModel.Tabs.ToList().ForEach(x => { x.TabSelected = false; });
            // The index from the event is used directly as a position in Tabs, so it assumes the
            // list shows Tabs in the same order.
            pageModel.Tabs[tabId].TabSelected = true;
            if (tabId.Equals(0))
            {
                // The status is set before the command runs, so the command sees the new value;
                // for example, tapping index 0 runs "MR" with StatusType set to Completed.
                pageModel.StatusType = (int)MyDocument.Completed;
                pageModel.TabSelectedCommand.Execute("MR");
            }
            if (tabId.Equals(1))
            {
                pageModel.StatusType = (int)MyDocument.Active;
                pageModel.TabSelectedCommand.Execute("MR");
            }
        }
    }

}
