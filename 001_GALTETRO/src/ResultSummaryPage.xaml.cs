/*
 * Sends the hardware back button to the bound page model's back command instead of default
 * navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultSummaryPage : ContentPage
    {
        ResultSummaryPageModel pageModel
        {
            get
            {
                // Null when the binding context is unset or another type, so the command call
                // below then throws and is swallowed.
                return BindingContext as ResultSummaryPageModel;
            }
        }

        public ResultSummaryPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The base result is discarded; only the value returned below counts.
            base.OnBackButtonPressed();
            try
            {
                pageModel.BackCommand.Execute("");
            }
            catch (Exception)
            {
            }

            return true;
        }
    }
}
