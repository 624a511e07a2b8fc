/*
 * Lets the reviewer pick a rating for the page's bound model. Tapping the rating frame shows an
 * action sheet of the model's rating texts. The chosen text is written back to the model, along
 * with the id and colour from the model's rating details whose name matches it.
 */
using Plugin.Media.Abstractions;
using System;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerformanceEvaluationPage : ContentPage
    {

        /// <summary>
        /// This is null when the binding context is some other type.
        /// </summary>
        private PerformanceEvaluationPageModel PageModel => this.BindingContext as PerformanceEvaluationPageModel;

        public PerformanceEvaluationPage()
        {
            InitializeComponent();
        }

        private async void Rating_Tapped(object sender, EventArgs e)
        {
            try
            {
                PageModel.ShowProgressDialog(true);

                String MarketStr = App.GlobalAlertManager.GetLanguageText("MobileTag_SOLVATIAMarket", Resx.AppResources.MobileTag_SOLVATIAMarket);
                String CancelStr = App.GlobalAlertManager.GetLanguageText("Common_Cancel", Resx.AppResources.Common_Cancel);

                // Cancel is also treated as no choice, so the model is left unchanged.
                string action = await DisplayActionSheet(PageModel.Rating_text, CancelStr, null, PageModel.Ratings.ToArray());
                if (!string.IsNullOrEmpty(action) && action != CancelStr)
                {
                    PageModel.Rating = action;

                    var selectedratingname = action.Split('-');

                    // The name is taken from the text before the first dash, minus one trailing
                    // character, so "Good - x" gives "Good"; "--Select--" gives no name.
                    if (selectedratingname[0].Length > 0)
                        selectedratingname[0] = selectedratingname[0].Remove(selectedratingname[0].Length - 1);
                    // If no detail name matches, this yields the default id and colour.
                    PageModel.RatingId = PageModel.RatingDetail.Where(x => x.RatingName == selectedratingname[0]).Select(x => x.RatingId).FirstOrDefault();
                    PageModel.RatingColor = PageModel.RatingDetail.Where(x => x.RatingName == selectedratingname[0]).Select(x => x.RatingColor).FirstOrDefault();

                }

                PageModel.ShowProgressDialog(false);
            }
            catch (Exception ex)
            {
                await PageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message,
                    StaticLanguageTags.Ok, PageModel, true, PageModel.pageName + "Market_Tapped(Page)");
            }
        }

    }
}
