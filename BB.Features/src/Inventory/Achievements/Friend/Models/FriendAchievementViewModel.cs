/*
 * Adds the friend's collected flag and date, plus city ranking data, to the shared achievement
 * model.
 */
using System;
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.Friend.Models
{
    public class FriendAchievementViewModel : AchievementViewModelBase
    {
        public Boolean IsCollectedByFriend;
        public DateTime CollectedDateByFriend;

        public FriendAchievementCityInfo CityInfo;
    }
}
