/*
 * Array adapter for dropdown strings whose Filter property builds a new XfxComboBoxFilter on every
 * read, handing it this adapter, the display list the adapter was built with and the sorting
 * function.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;

namespace GALTETRO.Droid
{
    class XfxComboBoxArrayAdapter : ArrayAdapter
    {
        private readonly IList<string> _objectsdisplay;

        /// <summary>
        /// Takes a string and a string collection and returns a collection; the adapter never calls
        /// it, it only hands it to each filter.
        /// </summary>
        private readonly Func<string, ICollection<string>, ICollection<string>> _sortingAlgorithm;

        public XfxComboBoxArrayAdapter(Context context, int textViewResourceId,
                        List<string> objectsdisplay,
                        Func<string, ICollection<string>, ICollection<string>> sortingAlgorithm)
                        : base(context, textViewResourceId, objectsdisplay)
        {
            try
            {
                _objectsdisplay = objectsdisplay;
                _sortingAlgorithm = sortingAlgorithm;
            }
            catch (Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        public override Filter Filter
        {
            get
            {
                try
                {
                    // Because every read creates a new filter, no filter state carries over
                    // between reads; null is returned if construction throws.
                    return new XfxComboBoxFilter(_sortingAlgorithm) {
                        Adapter = this,
                        Originals = _objectsdisplay
                    };
                }
                catch (Exception)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                    });
                    return null;
                }
            }
        }
    }
}
