/*
 * Code-behind for a page whose binding context is expected to be a ReportsPageModel. Taps on list
 * rows, tabs and buttons are forwarded to that model's commands and properties. Any exception
 * raised there is shown through the model's globalAlert, with the page name and handler name as
 * context. Tab taps also reset the tabs' selection flags and, depending on the tapped position,
 * may switch the model's status filter and reload evaluation details.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsPage : ContentPage
    {
        /// <summary>
        /// Re-read on every access and null whenever BindingContext is not a ReportsPageModel.
        /// </summary>
        private ReportsPageModel pageModel => this.BindingContext as ReportsPageModel;

        public ReportsPage()
        {
            try
            {
               InitializeComponent();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ((ListView)sender).SelectedItem = null;
                // The row is deselected first, then the tapped item is passed as the command
                // parameter.
                pageModel.ItemSelectedCommand.Execute(e.Item);
            }
            catch (Exception ex)
            {
                // The last argument joins the page name with the handler name, for example
                // pageName followed by "ListItemTapped(Page)".
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");
            }
        }

        void ActivatedTapped(object sender, EventArgs e)
        {
            
        }

        void HistoryTapped(object sender, EventArgs e)
        {
            
        }
        public async void OpenTapped(object sender, EventArgs e)
        {
            try
            {
                var x = pageModel.IsNavigated;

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

                var x = pageModel.IsNavigated;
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
                var x = pageModel.IsNavigated;
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "CompleteTapped(Page)");
            }
        }

        async void EvalutionListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ((ListView)sender).SelectedItem = null;
                // Same flow as ListItemTapped, but the tapped row goes to the evaluation command
                // instead.
                pageModel.EvaluationItemSelectedCommand.Execute(e.Item);
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "EvalutionListItemTapped(Page)");
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true below tells Xamarin.Forms the press is handled, so the page is not
            // popped automatically and navigation is left to BackCommand.
            base.OnBackButtonPressed();
            try
            {
                pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
                // This override is synchronous and cannot await the alert, so the alert is queued
                // on the main thread instead.
                Device.BeginInvokeOnMainThread(async () => await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnBackButtonPressed(Page)"));
            }
            return true;
        }

        async void TabListing_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var index = e.ItemIndex;
            // Every tab is cleared before the tapped one is flagged, so only one tab stays
            // selected.
            pageModel.Tabs.ToList().ForEach(x => { x.TabSelected = false; });
            pageModel.Tabs[index].TabSelected = true;
            // Tab positions map to command values: 0 to 1, 1 to 2 and 2 to 4; the command only
            // runs while IsNavigated is false.
            if(index.Equals(0))
            {
                if(!pageModel.IsNavigated)
                {
                    pageModel.TabSelectedCommand.Execute(1);
                }
             
                if(pageModel.IsEvaluationsVisible)
                {
                    // StatusType is assigned before the reload is awaited, so the new value is in
                    // place when GetEvaluationsDetails runs.
                    pageModel.StatusType = 3;
                    await  pageModel.GetEvaluationsDetails();
                }

            }

            if (index.Equals(1))
            {
                if (!pageModel.IsNavigated)
                {
                    pageModel.TabSelectedCommand.Execute(2);
                }
                if (pageModel.IsEvaluationsVisible)
                {
                    // For example, tapping the second tab while evaluations are visible sets
                    // StatusType to 4 and reloads the details.
                    pageModel.StatusType = 4;
                    await pageModel.GetEvaluationsDetails();
                }

            }

            // The third tab only runs the tab command and never reloads evaluation details.
            if (index.Equals(2))
            {
                if (!pageModel.IsNavigated)
                {
                    pageModel.TabSelectedCommand.Execute(4);
                }
            }

        }
    }
}
