using System;
using System.Collections.Generic;

namespace BB.Features.Inventory.Achievements.Models.Comparers
{
    public class AchievementsViewModelRewardComparer : IComparer<AchievementViewModelBase>
    {
        /// <summary>
        /// Credits decide the order only when both items grant credits. Otherwise coins decide,
        /// then Id. For example, (credits 0, coins 50) comes before (credits 100, coins 80) because
        /// the coins are compared.
        /// </summary>
        public int Compare(AchievementViewModelBase x, AchievementViewModelBase y)
        {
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
