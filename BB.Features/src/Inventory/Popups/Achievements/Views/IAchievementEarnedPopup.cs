/*
 * A popup view yielding an AchievementEarnedResult and implementing ICancallable; callers set the
 * achievement's name, description, resource path, credits and coins.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Popups.Achievements.Views
{
    public interface IAchievementEarnedPopup : IContentViewWithResult<AchievementEarnedResult>, ICancallable
    {
        void SetAchievement(string name, string description, string achievementResourcePath);
        void SetCredits(long credits);
        void SetCoins(long coins);
    }
}
