/*
 * Shows an overlay on one view with background and focus border colours, an optional skip action
 * and title, or over a list of views. It also declares a member to hide the overlay.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace QuickTour
{
    public interface IOverlayService
    {
        void Show(View onView, Color backColor, Color focusBorderColor, Action skipAction = null, string title = null);
        void ShowList(List<View> list);
        void HideOverlay();
    }
}
