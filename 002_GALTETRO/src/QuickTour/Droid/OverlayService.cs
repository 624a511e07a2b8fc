/*
 * Wraps ShowCaseView to implement IOverlayService on Android. Init must run first, because it
 * stores the Activity that every later call uses as context. Show takes a Forms view to its native
 * view through that view's renderer and builds a circular highlight that closes on touch. It keeps
 * the highlight in a field so HideOverlay can close it, and passes dismissal on to the caller's
 * action. ShowList hands a list of views to ShowcaseFlow instead.
 */
using Android.App;
using GALTETRO.Droid;
using ShowcaseView.Interfaces;
using ShowcaseView.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(QuickTour.Droid.OverlayService))]
namespace QuickTour.Droid
{
    public class OverlayService : IOverlayService
    {
        /// <summary>
        /// Static and shared by every instance; Show, ShowList and GetOrCreateRenderer dereference
        /// it, so calling them before Init fails.
        /// </summary>
        public static Activity activity;
        /// <summary>
        /// Holds only the latest overlay; each Show overwrites it, so HideOverlay closes just the
        /// most recent one.
        /// </summary>
        ShowCaseView showcase;

        public static void Init(Activity activitya)
        {
            activity = activitya;
        }

        public void HideOverlay()
        {
            if (showcase != null)
                showcase.Hide();
        }

        public void Show(View onView, Color backColor, Color focusBorderColor, Action skipAction, string title)
        {
            // Only these three exact captions put the title at Start; every other caption,
            // including one differing in case, goes to Bottom. A null title throws here.
            if (title.Equals("You can view the mandatory training") || title.Equals("You can view the recommended training") || title.Equals("You can view the popular training"))
            {
                showcase = new ShowCaseView.Builder()
                    .Context(activity)
                    .FocusOn(GetOrCreateRenderer(onView).View)
                    .CloseOnTouch(true)
                    .BackgroundColor(backColor.ToAndroid())
                    .FocusBorderColor(focusBorderColor.ToAndroid())
                    .FocusBorderSize(5)
                    .Title(title)
                    .TitleGravity(Android.Views.GravityFlags.Start)
                    .FocusCircleRadiusFactor(1.0D)
                    .FocusShape(FocusShape.Circle)
                    .SetDismissListener(new OverlayServiceDismissListener(skipAction))
                    .Build();

            }
            else
            {
                showcase = new ShowCaseView.Builder()
                    .Context(activity)
                    .FocusOn(GetOrCreateRenderer(onView).View)
                    .CloseOnTouch(true)
                    .BackgroundColor(backColor.ToAndroid())
                    .FocusBorderColor(focusBorderColor.ToAndroid())
                    .FocusBorderSize(5)
                    .Title(title)
                    .TitleGravity(Android.Views.GravityFlags.Bottom)
                    .FocusCircleRadiusFactor(1.0D)
                    .FocusShape(FocusShape.Circle)
                    .SetDismissListener(new OverlayServiceDismissListener(skipAction))
                    .Build();
            }
            showcase.Show();
        }
        /// <summary>
        /// Adapts the caller's Action to the library's dismiss callback interface.
        /// </summary>
        private class OverlayServiceDismissListener : DismissListener
        {
            Action SkipAction;
            public OverlayServiceDismissListener(Action skipAction)
            {
                SkipAction = skipAction;
            }

            public void OnDismiss(string id)
            {
                // A null action is allowed and is simply not run.
                if (SkipAction != null)
                    SkipAction();
            }

            public void OnSkipped(string id)
            {
            }
        }
        public void ShowList(List<View> list)
        {
            // The flow gets the application context rather than the activity itself.
            var showcaseFlow = new ShowcaseFlow(activity.ApplicationContext);
            showcaseFlow.Flow(list, TimeSpan.FromSeconds(3));
        }
        IVisualElementRenderer GetOrCreateRenderer(VisualElement element)
        {
            // Reuses a renderer Forms already attached; otherwise creates one and attaches it, so
            // later calls for the same element find it.
            var visualElementRenderer = Platform.GetRenderer(element);
            if (visualElementRenderer == null)
            {
                visualElementRenderer = Platform.CreateRendererWithContext(element, activity.ApplicationContext);
                Platform.SetRenderer(element, visualElementRenderer);
            }

            return visualElementRenderer;
        }
    }
}
