/*
 * Filter of XfxComboBoxArrayAdapter: PerformFiltering hands the typed text and Originals to the
 * sorting function and keeps what it returns (all of Originals when nothing is typed), then
 * PublishResults clears Adapter and refills it with those strings, or only invalidates the adapter
 * when nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Java.Lang;
using Java.Util;

namespace GALTETRO.Droid
{
    class XfxComboBoxFilter : Filter
    {
        private readonly Func<string, ICollection<string>, ICollection<string>> _sortingAlgorithm;

        public XfxComboBoxFilter(Func<string, ICollection<string>, ICollection<string>> sortingAlgorithm)
        {
            _sortingAlgorithm = sortingAlgorithm;
        }

        public ArrayAdapter Adapter { private get; set; }

        public IList<string> Originals { get; set; }

        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            FilterResults rv = new FilterResults();
            try
            {
                ICollection<string> matches = constraint == null ? Originals : _sortingAlgorithm(constraint.ToString(), Originals);
                rv.Values = matches.ToList().ToArrayList();
                rv.Count = matches.Count;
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
    }
}
