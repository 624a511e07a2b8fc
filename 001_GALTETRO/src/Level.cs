/*
 * Describes one level with its description, weightage type and value, market id, active flag and
 * audit fields.
 */
using System;

namespace GALTETRO
{
    public class Level
    {
        public int LevelId { get; set; }

        public string LevelDescription { get; set; }

        public string WeightageType { get; set; }

        public int? LevelWeightage { get; set; }

        public int? MarketId { get; set; }

        public bool IsActive { get; set; }

        public DateTime? Created { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime? Updated { get; set; }

        public int? UpdatedBy { get; set; }

    }
}
