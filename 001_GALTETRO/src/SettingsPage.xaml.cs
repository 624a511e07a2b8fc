/*
 * Code-behind for the settings page; it sends the hardware back button to the bound page model's
 * BackCommand rather than letting the platform pop the page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    /// <summary>
    /// Settings page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPage()
        {
            InitializeComponent();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the model of the page.
        /// </summary>
        /// <value>The model of the page.</value>
        SettingsPageModel pageModel { get => BindingContext as SettingsPageModel; }

        #endregion

        #region methods

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            try
            {
                // If BindingContext is not a SettingsPageModel, pageModel is null and the
                // exception is swallowed below.
                pageModel.BackCommand.Execute("");
            }
            catch (Exception)
            { }

            // Returning true marks the press as handled, so Xamarin.Forms never pops the page
            // itself.
            return true;
        }

        #endregion
    }
}
