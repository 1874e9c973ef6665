/*
 * Bingo points state for a rewarding interval and its reward items; UpdateRewardItems recomputes
 * each item's remaining points and availability from a points total.
 */
using System;
using System.Linq;

namespace BB.Features.Models.Bonus.BingoPoints
{
    public class BingoPointsInfo
    {
        public DateTime RewardingIntervalStart;
        public DateTime RewardingIntervalEnd;
        public int BonusPoints;
        public BingoPointsRewardItemInfo[] RewardItems;
        public DateTime CloseDate;

        /// <summary>
        /// True for an empty RewardItems array, because All holds vacuously.
        /// </summary>
        internal bool AllRewardsCollected => RewardItems.All(x => x.IsCollected);
        
        internal void UpdateRewardItems(int bingoPoints)
        {
            foreach (var reward in RewardItems)
            {
                var pointsToCollect = reward.PointsToCollect;
                
                // Example: with 40 points, an item needing 100 gets RemainingPoints 60 and is
                // unavailable, and one needing 30 gets 0 and is available; IsCollected is never
                // touched.
                if (bingoPoints < pointsToCollect)
                {
                    reward.RemainingPoints = pointsToCollect - bingoPoints;
                    reward.IsAvailableToCollect = false;
                }
                else
                {
                    reward.RemainingPoints = 0;
                    reward.IsAvailableToCollect = true;
                }
            }
        }
    }    
}
