/*
 * FreshMvvm page model for the home page; the constructor does nothing and Init only passes its
 * data to the base class.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class HomePageModel : FreshBasePageModel
    {

        #region Constructor 

        public HomePageModel()
        {
           
        }

        #endregion

        #region Base Class Method
        public override void Init(object initData)
        {
            base.Init(initData);
        }

        #endregion  
    }
}
