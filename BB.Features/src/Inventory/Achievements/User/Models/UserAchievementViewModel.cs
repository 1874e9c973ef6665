/*
 * The player-side achievement view model; it adds daily rewards, collected versus total item
 * counts and the related city model.
 */
using BB.Features.City.Models;
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.User.Models
{
    public class UserAchievementViewModel : AchievementViewModelBase
    {
        public bool IsJoinElite;
        public int DailyCredits;
        public int DailyCoins;

        public int CollectedItems;
        public int TotalItems;
        
        public CityModel City;
        
    }
}
