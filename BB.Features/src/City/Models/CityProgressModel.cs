/*
 * Progress toward the next city level; PointsRemainder is derived, so 30 of 100 points leaves 70.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.City.Models
{
    public class CityProgressModel
    {
        public int Level;
        public float Points;
        public float PointsToLevel;
        public RewardModel[] Rewards;
        public float PointsRemainder => PointsToLevel - Points;
    }
}
