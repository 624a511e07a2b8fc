/*
 * Stand-in for FreshMvvm's FreshPageModelResolver (the FreshMvvm package is not served here).
 * ResolvePageModel<XPageModel>(data) finds the page type XPage by name (the page model's full
 * type name with "PageModel" replaced by "Page", in the page model's assembly), creates both,
 * binds the page to the page model, gives the page model its page and CoreMethods, hooks the
 * page's Appearing/Disappearing to ViewIsAppearing/ViewIsDisappearing and calls Init(data).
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
            page.BindingContext = pageModel;
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(pageModel);
            pageModel.WirePageEvents(page);
            pageModel.Init(initData);
            return page;
        }
    }
}
