/*
 * Builds the certificate page from its XAML and sends the hardware back button to the bound page
 * model's BackCommand, so both back paths run the same action.
 */
using System;
using System.ComponentModel.Design;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificatePage : ContentPage
    {
        private int UserCode;
        private CertificatePageModel PageModel { get { return this.BindingContext as CertificatePageModel; } }
        public CertificatePage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            try
            {
                            PageModel.BackCommand.Execute("");


            }
            catch (Exception ex)
            {

            }
            // Returning true marks the press as handled, so Xamarin.Forms skips its default pop
            // and BackCommand alone decides navigation.
            return true;
        }
    }
}
