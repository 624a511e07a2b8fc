/*
 * Wraps the CrossPie chart named PieChart from the markup as a bindable control. Assigning
 * ItemSource, by binding or the setter, runs OnItemSourceChanged, which replaces the chart's slices
 * with the new ones and redraws it.
 */
using Cross.Pie.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UcChartPage : StackLayout
    {
        /// <summary>
        /// Bindings default to two-way, and OnItemSourceChanged runs only when the whole collection
        /// is replaced, not when items are added to it.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(
            "ItemSource",
            typeof(ObservableCollection<PieItem>),
            typeof(UcChartPage),
            null,
            BindingMode.TwoWay,
            null,
            OnItemSourceChanged
        );
        public UcChartPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public ObservableCollection<PieItem> ItemSource
        {
            get { return (ObservableCollection<PieItem>)GetValue(ItemSourceProperty); }
            set
            {
                // Assigning the current collection again does nothing.
                if (Equals(ItemSource, value)) return;

                SetValue(ItemSourceProperty, value);
                OnPropertyChanged(nameof(ItemSource));
            }
        }
        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var pieChart = bindable as UcChartPage;
                if (pieChart == null)
                {
                    return;
                }

                // Any exception from adding or redrawing is silently ignored; a null collection
                // leaves the chart empty.
                pieChart.PieChart.Clear();
                if (newValue != null)
                    pieChart.PieChart.AddRange((ObservableCollection<PieItem>)newValue);
                pieChart.PieChart.Update();
            }
            catch (Exception)
            {
            }
        }
    }
}
