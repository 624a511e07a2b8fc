/*
 * Holds a level's mark, percentage and qualification for results display, with a background color
 * derived from the qualification.
 */
using System;

namespace GALTETRO
{
    public class LevelWiseResult
    {
        public int? LevelId { get; set; }

        public string LevelDescription { get; set; }

        public int? LevelWeightage { get; set; }

        public decimal? Mark { get; set; }

        public decimal? Percentage { get; set; }

        public string Qualification { get; set; }

        public int feedback { get; set; }

        public string BGColor
        {
            get
            {
                // Qualification is lowered before the exact comparison, so any letter case of
                // "disqualified" switches the color; null keeps the default.
                if (Qualification != null && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#f75d5d";
                }
                return "#ffffff";
            }
        }

    }
}
