/*
 * Stand-in for FreshMvvm's FreshNavigationContainer (the FreshMvvm package is not served here):
 * a NavigationPage whose root is the given (resolved) page.
 */
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page page) : base(page)
        {
        }
    }
}
