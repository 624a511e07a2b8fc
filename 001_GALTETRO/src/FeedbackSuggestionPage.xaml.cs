/*
 * Code-behind for a Xamarin.Forms page whose binding context is a FeedbackSuggestionPageModel. The
 * first time the page appears, it adds Save and Back toolbar items bound to the model's commands.
 * It also sends the hardware back button to the model's BackCommand. The model's isSaveAdded flag
 * stops later appearances from adding the items again.
 */
using System;
using GALTETRO.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackSuggestionPage : ContentPage
    {

        private FeedbackSuggestionPageModel pageModel
        {
            // This is null until a binding context of this type is set.
            get { return this.BindingContext as FeedbackSuggestionPageModel; }
        }

        private ToolbarItem saveItem;

        private ToolbarItem backItem;

        public FeedbackSuggestionPage()
        {
            try
            {
                InitializeComponent();

            }
            catch (Exception ex)
            {

            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Save is added only when the page is not in suggestion mode, the toolbar is not
                // yet built, and the stored ISFEEDBACKAVAILABLE preference equals "N".
                if (!pageModel.IsSuggestion && !pageModel.isSaveAdded && DependencyService.Get<IUserPreferences>().GetString(GALTETRO.Global.Constants.ISFEEDBACKAVAILABLE).Equals("N"))
                {
                    saveItem = new ToolbarItem
                    {
                        Order = ToolbarItemOrder.Primary,
                        Text = AppResources.Common_Save,
                        Icon = "ic_save.png"
                    };
                    // The binding resolves SaveCommand by name against the page's binding context.
                    saveItem.SetBinding(MenuItem.CommandProperty, "SaveCommand");

                    ToolbarItems.Add(saveItem);
                }

                if (!pageModel.isSaveAdded)
                {
                    backItem = new ToolbarItem
                    {
                        Order = ToolbarItemOrder.Primary,
                        Text = AppResources.Common_Back,
                        Icon = "ic_backarrow.png"
                    };
                    backItem.SetBinding(MenuItem.CommandProperty, "BackCommand");

                    ToolbarItems.Add(backItem);
                }

                // The flag is set after both checks, so returning to this page does not add
                // duplicate items.
                pageModel.isSaveAdded = true;
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnAppearing(Page)");
            }
        }

        /// <summary>
        /// Clearing SelectedItem removes the highlight, so the same row can be tapped again.
        /// </summary>
        private void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            try
            {
                pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {

            }

            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself and navigation is left to BackCommand.
            return true;
        }
    }
}
