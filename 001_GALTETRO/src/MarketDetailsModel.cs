/*
 * Holds a market's time zone, reading TimeZoneHours as whole hours plus minutes written after the
 * point. Both getters require TimeZoneHours to be non-null.
 */
using System;
using System.Globalization;

namespace GALTETRO
{
    public class MarketDetailsModel
    {
        public int MarketId { get; set; }
        public string MarketName { get; set; }
        public decimal? TimeZoneHours { get; set; }
        public double TimeHours
        {
            get
            {
              return Math.Round((double)(double)TimeZoneHours.Value,2);
            }
        }
        public string OffSet
        {
            get
            {
                // The invariant culture keeps "." as the separator for the split. For 5.30, the
                // "30" minutes become 30/60*100 = 50, which gives "5.50" and returns 5.5; -3.30
                // gives -3.5.
                string[] x = TimeZoneHours.Value.ToString(CultureInfo.InvariantCulture).Split('.');
                double perc = (Convert.ToInt32(x.Length > 1 ? x[1] : "0") / 60.0) * 100;
                double offset =Convert.ToDouble(x[0] + "." + (Math.Round(perc)).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                return offset.ToString();
            }
        }
    }
}
