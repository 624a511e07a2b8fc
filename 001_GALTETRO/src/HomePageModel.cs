/*
 * An empty FreshMvvm page model with no state or behaviour of its own.
 */
namespace GALTETRO
{
    public class HomePageModel : FreshMvvm.FreshBasePageModel
    {
        public HomePageModel()
        {
        }
    }
}
