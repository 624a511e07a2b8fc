/*
 * Shows sync progress from the bound page model: the constructor builds the XAML view and calls
 * Rotate once; while the page shows, Rotate runs again for every string message sent under the
 * NONATTENDSYNC key. The hardware back button is routed to the page model's BackCommand, the same command the
 * title bar arrow is bound to.
 */
using GALTETRO.Global;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssessmentSyncPage : ContentPage
    {
        /// <summary>
        /// Read from BindingContext on every access, so it is null until an AssessmentSyncPageModel
        /// is bound.
        /// </summary>
        private AssessmentSyncPageModel pageModel
        {
            get { return this.BindingContext as AssessmentSyncPageModel; }
        }

        public AssessmentSyncPage()
        {
            try
            {
                InitializeComponent();


                Rotate();
            }
            catch (Exception ex)
            {
                if (this.pageModel != null)
                    this.pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, this.pageModel, true, this.pageModel.pageName + "Constructor(Page)");
            }
        }

        public async void Rotate()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
            });
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Subscribe<string>(this, Global.Constants.NONATTENDSYNC, (message) =>
            {
                Rotate();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, Global.Constants.NONATTENDSYNC);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                base.OnBackButtonPressed();
                this.pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
            }
            // Returning true marks the back press as handled, so leaving the page is left to
            // BackCommand.
            return true;
        }
    }
}
