/*
 * Orders by ascending CityOrder only when both items have a City. If either City is null, the
 * result rests on ascending Id alone, so items without cities are not grouped apart.
 */
using System.Collections.Generic;

namespace BB.Features.Inventory.Achievements.User.Models.Comparers
{
    public class AchievementsViewModelCityUnlockComparer : IComparer<UserAchievementViewModel>
    {
        public int Compare(UserAchievementViewModel x, UserAchievementViewModel y)
        {
            var result = 0;
            if (x.City != null && y.City != null)
            {
                if (x.City.CityOrder < y.City.CityOrder) result = -1;
                if (x.City.CityOrder > y.City.CityOrder) result = +1;    
            }
            
            
            if (result == 0) result = x.Id.CompareTo(y.Id);
            return result;
        }
    
    }
}
