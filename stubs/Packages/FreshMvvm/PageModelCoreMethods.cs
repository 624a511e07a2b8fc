/*
 * Stand-in for FreshMvvm's page model CoreMethods (the FreshMvvm package is not served here).
 * Pushes and pops through the navigation of the page model's current page, or of the container
 * it was popped from (PushAsync / PushModalAsync, PopAsync / PopModalAsync) and shows alerts and action sheets through that
 * page's DisplayAlert / DisplayActionSheet, which the platform answers.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class PageModelCoreMethods
    {
        readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(FreshBasePageModel pageModel)
        {
            _pageModel = pageModel;
        }

        NavigationPage container;

        /// <summary>The navigation of the container the page is in, kept so that a page model whose page was
        /// just popped still pushes onto that container, as FreshMvvm's navigation service does.</summary>
        INavigation Navigation => (container = _pageModel.CurrentPage.Parent as NavigationPage ?? container)?.Navigation ?? _pageModel.CurrentPage.Navigation;

        public Task PushPageModel<T>() where T : FreshBasePageModel, new()
        {
            return PushPageModel<T>(null);
        }

        public Task PushPageModel<T>(bool animate) where T : FreshBasePageModel, new()
        {
            return PushPageModel<T>(null, false, animate);
        }

        /// <summary>
        /// Opens the page of T with data as its Init data. With resetNavigationHierarchy the pages
        /// below it are removed, so it becomes the only page of the stack.
        /// </summary>
        public async Task PushPageModel<T>(object data, bool modal = false, bool animate = true, bool resetNavigationHierarchy = false) where T : FreshBasePageModel, new()
        {
            var navigation = Navigation;
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            if (modal)
            {
                await navigation.PushModalAsync(page, animate);
            }
            else
            {
                await navigation.PushAsync(page, animate);
            }
            if (resetNavigationHierarchy)
            {
                foreach (var below in page.Navigation.NavigationStack.Where(p => p != page).ToList())
                {
                    page.Navigation.RemovePage(below);
                }
            }
        }

        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            return modal ? Navigation.PopModalAsync(animate) : Navigation.PopAsync(animate);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _pageModel.CurrentPage.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return _pageModel.CurrentPage.DisplayAlert(title, message, accept, cancel);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return _pageModel.CurrentPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
