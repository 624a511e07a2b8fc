/*
 * Stand-in for FreshMvvm's FreshPageModelResolver (the FreshMvvm package is not served here).
 * ResolvePageModel<XPageModel>(data) finds the page type XPage by name (the page model's full
 * type name with "PageModel" replaced by "Page", in the page model's assembly), creates both,
 * then, in the library's order, hooks the page's Appearing/Disappearing to ViewIsAppearing/
 * ViewIsDisappearing, gives the page model its page and CoreMethods, calls Init(data) and only
 * then binds the page to the page model (so Init runs while the page is not yet bound).
 */
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel, new()
        {
            var pageModel = new T();
            var pageModelType = typeof(T);
            var pageTypeName = pageModelType.FullName.Replace("PageModel", "Page");
            var pageType = pageModelType.Assembly.GetType(pageTypeName);
            if (pageType == null)
            {
                throw new InvalidOperationException(pageTypeName + " not found for " + pageModelType.FullName);
            }

            var page = (Page)Activator.CreateInstance(pageType);
            pageModel.WirePageEvents(page);
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(pageModel);
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }
    }
}
