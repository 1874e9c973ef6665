/*
 * Derives the per-category counts for the comparison header from the same view model arrays that
 * the tables use. Each method indexes the provider again, so all three counts come from whatever
 * the provider returns for that category.
 */
using System.Linq;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.Friend
{
    public class FriendsAchievementsCounter : IFriendsAchievementsCounter
    {
        private readonly IAchievementViewModelsProvider<FriendAchievementViewModel> _viewModelsProvider;

        public FriendsAchievementsCounter(IAchievementViewModelsProvider<FriendAchievementViewModel> viewModelsProvider)
        {
            _viewModelsProvider = viewModelsProvider;
        }

        public int GetTotal(AchievementCategory category)
        {
            return _viewModelsProvider[category].Length;
        }

        public int GetCollected(AchievementCategory category)
        {
            return _viewModelsProvider[category].Count(vm => vm.IsCollected);
        }

        public int GetFriendCollected(AchievementCategory category)
        {
            // Counts by the friend's flag, while GetCollected counts by the player's own flag.
            return _viewModelsProvider[category].Count(vm => vm.IsCollectedByFriend);
        }
    }
}
