/*
 * Mutable reward item; RemainingPoints and IsAvailableToCollect are recomputed by
 * BingoPointsInfo.UpdateRewardItems.
 */
namespace BB.Features.Models.Bonus.BingoPoints
{
    public class BingoPointsRewardItemInfo
    {
        public int Id;
        public bool IsAvailableToCollect;
        public bool IsCollected;
        public int PointsToCollect;
        public int RemainingPoints;
        public long Amount;
    }
}
