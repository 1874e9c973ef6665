using System;
using System.Collections.Generic;

namespace BB.Features.Inventory.Achievements.Models.Comparers
{
    public class AchievementsViewModelRewardComparer : IComparer<AchievementViewModelBase>
    {
        /// <summary>
        /// Items without credits come before items with credits. Credits decide the order when both
        /// items grant credits, then coins decide, then Id. For example, (credits 0, coins 50) comes
        /// before (credits 100, coins 80) because only the second grants credits.
        /// </summary>
        public int Compare(AchievementViewModelBase x, AchievementViewModelBase y)
        {
            if ((x.Credits > 0) != (y.Credits > 0))
                return x.Credits > 0 ? +1 : -1;

            if (x.Credits > 0 && y.Credits > 0)
            {
                if (x.Credits < y.Credits) return -1;
                if (x.Credits > y.Credits) return +1;
            }

            if (x.Coins < y.Coins) return -1;
            if (x.Coins > y.Coins) return +1;

            return x.Id.CompareTo(y.Id);
        }
    }
}
