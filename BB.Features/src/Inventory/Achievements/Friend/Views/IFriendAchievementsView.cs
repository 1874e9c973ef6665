using BB.Features.Inventory.Achievements.Views;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
    /// <summary>
    /// The achievements table of the friend's inventory.
    /// </summary>
    public interface IFriendAchievementsView : IAchievementsView
    {
    }
}
