/*
 * Code-behind for the enhancement page. It collapses its second grid column at start and moves the
 * highlight between the two tab indicator boxes when the page model calls MyEnhancementColor or
 * Teamenhancement.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerformanceEnhancementPage : ContentPage
    {
        #region Constructor

        public PerformanceEnhancementPage()
        {
            InitializeComponent();
            // A width of 0 in absolute units collapses seccol when the page is built.
            seccol.Width = new GridLength(0, GridUnitType.Absolute);
        }
        
        #endregion

        public void MyEnhancementColor()
        {
            BoxView Status_MyEnhancement =  this.FindByName<BoxView>("boxclose");
            Status_MyEnhancement.BackgroundColor = Color.White;
            // The theme colour is read from this page's own Resources under the key named by
            // ThemeConstants.ThemeColor. The ResourceDictionary indexer throws if that key is
            // absent.
            Color color = (Color)this.Resources[$"{ ThemeConstants.ThemeColor}"];
            Status_MyEnhancement.BackgroundColor = color;

            BoxView Status_TeamEnhancement = this.FindByName<BoxView>("boxopen");
            Status_TeamEnhancement.BackgroundColor = Color.White;
        }

        public void Teamenhancement()
        {
            BoxView Status_MyEnhancement = this.FindByName<BoxView>("boxclose");
            Status_MyEnhancement.BackgroundColor = Color.White;

            BoxView Status_TeamEnhancement = this.FindByName<BoxView>("boxopen");
            Status_TeamEnhancement.BackgroundColor = Color.White;
            Color color = (Color)this.Resources[$"{ ThemeConstants.ThemeColor}"];
            Status_TeamEnhancement.BackgroundColor = color;
        }

        #region Property

        /// <summary>
        /// The page model sets this to true when only the My Enhancement tab is permitted.
        /// </summary>
        public bool isPageLoded;
        
        #endregion
    }
}
