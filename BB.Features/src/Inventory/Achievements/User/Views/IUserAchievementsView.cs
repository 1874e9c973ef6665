using BB.Features.Inventory.Achievements.Views;

namespace BB.Features.Inventory.Achievements.User.Views
{
    /// <summary>
    /// The achievements table of the user's inventory.
    /// </summary>
    public interface IUserAchievementsView : IAchievementsView
    {
    }
}
