/*
 * Orders by descending City.Id, then by ascending Id. Both items need a non-null City, because
 * City.Id is read directly.
 */
using System.Collections.Generic;

namespace BB.Features.Inventory.Achievements.User.Models.Comparers
{
    public class AchievementsViewModelCityIdComparer : IComparer<UserAchievementViewModel>
    {
        public int Compare(UserAchievementViewModel x, UserAchievementViewModel y)
        {
            var result = 0;
            if (x.City.Id > y.City.Id) result = -1;
            if (x.City.Id < y.City.Id) result = +1;
            
            if (result == 0) result = x.Id.CompareTo(y.Id);
            return result;
        }
    
    }
}
