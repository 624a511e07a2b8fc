/*
 * Fills a dropdown adapter from a list of items: PerformFiltering copies Originals into a Java
 * list, then PublishResults clears Adapter and refills it from that list, or only invalidates the
 * adapter when the count is zero.
 */
using Android.Widget;
using Java.Lang;
using System;
using System.Linq;
using System.Collections.Generic;
using Java.Util;

namespace GALTETRO.Droid
{
    class XfxTwoComboBoxFilter : Filter
    {
        public ArrayAdapter Adapter { private get; set; }

        public IList<XfxComboItem> Originals { get; set; }

        /// <summary>
        /// The constraint is never read here, so every item in Originals is returned; if Originals
        /// is null, the exception leaves Count at zero.
        /// </summary>
        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            FilterResults rv = new FilterResults();
            try
            {
                rv.Values = Originals.ToList().ToArrayList();
                rv.Count = Originals.Count;
            }
            catch (System.Exception)
            {
            }
            return rv;
        }

        protected override void PublishResults(ICharSequence constraint, FilterResults results)
        {
            if (results.Count == 0)
            {
                Adapter.NotifyDataSetInvalidated();
            }
            else
            {
                Adapter.Clear();
                foreach (Java.Lang.Object item in ((ArrayList)results.Values).ToArray())
                {
                    Adapter.Add(item);
                }
                Adapter.NotifyDataSetChanged();
            }
        }


        /// <summary>
        /// Matches Code case-insensitively as a substring; any exception, such as a null
        /// charSequence, yields an empty list.
        /// </summary>
        private List<XfxComboItem> SortList(string charSequence, IList<XfxComboItem> list)
        {
            try
            {
                return list.Where(x => x.Code.ToUpper().Contains(charSequence.ToUpper())
                                    || x.Code.ToUpper().Contains(charSequence.ToUpper())).ToList();

            }
            catch (System.Exception)
            {
                return new List<XfxComboItem>();
            }
        }
    }
}
