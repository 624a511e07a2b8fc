/*
 * Builds the page's compiled XAML layout, then fetches a DatabaseContext from Xamarin.Forms
 * DependencyService and keeps it.
 */
using GALTETRO.Models;
using GALTETRO.Services;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExaminationListingPage : ContentPage
    {
        /// <summary>
        /// Readonly, so only the constructor can assign it.
        /// </summary>
        private readonly DatabaseContext _db;
        public ExaminationListingPage()
        {
            InitializeComponent();
            _db = DependencyService.Get<DatabaseContext>();
        }
    }
}
