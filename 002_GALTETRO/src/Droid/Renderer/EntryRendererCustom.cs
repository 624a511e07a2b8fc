/*
 * Removes the copy, cut and paste menu from every Xamarin.Forms Entry on Android and stops long
 * presses on it. Once the base renderer has built the native text field, this renderer installs an
 * action-mode callback that refuses to start and turns off long-click. The callback class is
 * nested here and shares no state with the renderer.
 */
using System;
using GALTETRO.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(EntryRendererCustom))]
namespace GALTETRO.Droid.Renderer
{
	public class EntryRendererCustom : EntryRenderer
	{
        public EntryRendererCustom(Android.Content.Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            // The base call creates the native control that Control refers to, so it must run
            // before anything below touches Control.
            base.OnElementChanged(e);
            
            try
            {
                var element = this.Element;
                if (Control != null)
                {
                    Control.CustomSelectionActionModeCallback = new Callback();
                    Control.LongClickable = false;

                    // A null placeholder becomes an empty string only when the entry has an
                    // AutomationId. Entries without one keep their placeholder as it was.
                    if ((Element.Placeholder ?? "") == string.Empty)
                    {
                        if ((Element.AutomationId ?? "") != string.Empty)
                        {
                            Element.Placeholder = string.Empty;
                        }                         
                    } 
                }
            }
            catch (Exception ex)
            {
               
                Device.BeginInvokeOnMainThread(async () => { });
            }
        }

        /// <summary>
        /// Because OnCreateActionMode returns false, the selection action mode is cancelled and no
        /// text-selection toolbar appears. The other members exist only to satisfy the interface.
        /// </summary>
        public class Callback : Java.Lang.Object, Android.Views.ActionMode.ICallback
        {
            public bool OnActionItemClicked(Android.Views.ActionMode mode, Android.Views.IMenuItem item)
            {
                return false;
            }

            public bool OnCreateActionMode(Android.Views.ActionMode mode, Android.Views.IMenu menu)
            {
                return false;
            }

            public void OnDestroyActionMode(Android.Views.ActionMode mode)
            {
            }

            public bool OnPrepareActionMode(Android.Views.ActionMode mode, Android.Views.IMenu menu)
            {
                return false;
            }
        }
    }
}
