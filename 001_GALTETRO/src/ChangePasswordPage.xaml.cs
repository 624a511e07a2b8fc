/*
 * Loads the change-password layout and makes the hardware back button run the page model's cancel
 * command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        ChangePasswordPageModel pageModel => BindingContext as ChangePasswordPageModel;

        public ChangePasswordPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                base.OnBackButtonPressed();
                pageModel.CancelCommand.Execute("");
            }
            catch (System.Exception exp)
            {

            }
            // Returning true marks the back press as handled, so the platform never pops the page
            // itself.
            return true;
        }
    }
}
