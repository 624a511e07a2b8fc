/*
 * Stand-in for Cross.Pie.Forms (not served here): CrossPie is a plain Xamarin.Forms view that
 * holds the pie's slices (PieItem: value and colour) and the display options the app sets.
 * Nothing is rendered here; Update announces that Items changed, for whatever shows the view.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Cross.Pie.Forms
{
    public class PieItem
    {
        public double Value { get; set; }

        public Color Color { get; set; }
    }

    public class CrossPie : View
    {
        public List<PieItem> Items { get; } = new List<PieItem>();

        public bool IsNameVisible { get; set; }

        public bool IsPercentVisible { get; set; }

        public bool IsValueVisible { get; set; }

        public float StartAngle { get; set; }

        public void AddRange(IEnumerable<PieItem> items)
        {
            Items.AddRange(items);
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Update()
        {
            OnPropertyChanged(nameof(Items));
        }
    }
}
