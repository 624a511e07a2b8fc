/*
 * Stand-in for FreshMvvm's FreshBasePageModel (the FreshMvvm package is not served here).
 * Only the members the app calls: property change notification, the page it drives
 * (CurrentPage), its navigation and alert helpers (CoreMethods), Init with the data it was
 * opened with, and the appearing/disappearing hooks of its page.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The page this page model is the binding context of.</summary>
        public Page CurrentPage { get; set; }

        /// <summary>Push, pop and alerts, done through CurrentPage.</summary>
        public PageModelCoreMethods CoreMethods { get; set; }

        /// <summary>Called once, with the data passed to ResolvePageModel or PushPageModel.</summary>
        public virtual void Init(object initData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e)
        {
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WirePageEvents(Page page)
        {
            page.Appearing += (sender, e) => ViewIsAppearing(sender, e);
            page.Disappearing += (sender, e) => ViewIsDisappearing(sender, e);
        }
    }
}
