/*
 * Each time the page appears, the page model's display state is reset: white background, filter
 * popup hidden and the parent page fully opaque.
 */
using FreshMvvm;
using ImageCircle.Forms.Plugin.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class MyLearningPage : ContentPage
    {
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The hex string "#FFFFFF" parses to solid white.
                this.PageModel.BackgroundColor = Color.FromHex("#FFFFFF");
                this.PageModel.FilterPopup = false;
                // An opacity of 1 draws the parent page fully opaque.
                this.PageModel.ParentPageOpacity = 1;
            }
            catch(Exception ex)
            {
                App.AppManager.ActionToNewThread(async () =>
                {
                });
            }
        }
    }
}
