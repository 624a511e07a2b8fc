/*
 * Quick tour: highlights the given views one after another through the platform's
 * IOverlayService, each with its caption. Closing one highlight shows the next; after the last,
 * the finished action runs.
 */
using System;
using Xamarin.Forms;

namespace QuickTour
{
    public class Overlay
    {
        static readonly Color BackColor = Color.FromRgba(0, 0, 0, 0.8);
        static readonly Color FocusBorderColor = Color.White;

        public void ShowQueue(View[] views, string[] titles, Action finished)
        {
            ShowAt(DependencyService.Get<IOverlayService>(), views, titles, 0, finished);
        }

        static void ShowAt(IOverlayService overlayService, View[] views, string[] titles, int index, Action finished)
        {
            if (index >= views.Length)
            {
                finished?.Invoke();
                return;
            }
            overlayService.Show(views[index], BackColor, FocusBorderColor,
                () => ShowAt(overlayService, views, titles, index + 1, finished), titles[index]);
        }
    }
}
