/*
 * Code-behind for the home page. It chooses which toolbar items show, has the bound HomePageModel
 * apply its theme each time the page appears, and pops the top page of the navigation stack when a
 * CurrentPage property change is reported.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        #region Constructor

        public HomePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With Istoolbar true, only the notification item shows. With false, the login, rank,
        /// search and notification items all show. The parameterless constructor leaves the XAML
        /// defaults as they are.
        /// </summary>
        public HomePage(bool Istoolbar)
        {
            InitializeComponent();
            if(Istoolbar)
            {
                tblogin.IsVisible = false;
                tbrank.IsVisible = false;
                tbsearch.IsVisible = false;
                tbnotification.IsVisible = true;
            }
            else
            {
                tblogin.IsVisible = true;
                tbrank.IsVisible = true;
                tbsearch.IsVisible = true;
                tbnotification.IsVisible = true;
            }
        }

        #endregion

        void ToolbarItem_Clicked(object sender, System.EventArgs e)
        {
            
        }

        #region theme changing   
        
        #region Event

        /// <summary>
        /// BindingContext must be a HomePageModel, or the cast below throws.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((HomePageModel)BindingContext).ApplyTheme();
        }

        #endregion

        #endregion

        void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the CurrentPage property with a non-null sender, popping without
            // animation.
            if ((e.PropertyName == "CurrentPage") && (sender != null))
            {
                Navigation.PopAsync(false);
            }
        }
    }
}
