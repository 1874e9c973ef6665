/*
 * Orders collected achievements newest first by CollectedDate, then by ascending Id; for example,
 * the same date with Ids 4 and 2 puts 2 first.
 */
using System;
using System.Collections.Generic;
using Core.Utils;

namespace BB.Features.Inventory.Achievements.Models.Comparers
{
    public class AchievementsViewModelRecentlyCompletedComparer : IComparer<AchievementViewModelBase>
    {
        public int Compare(AchievementViewModelBase x, AchievementViewModelBase y)
        {
            var result = 0;
            if (x.CollectedDate > y.CollectedDate) result = -1;
            if (x.CollectedDate < y.CollectedDate) result = +1;
            
            if (result == 0) result = x.Id.CompareTo(y.Id);
            return result;
        }
    }
}
