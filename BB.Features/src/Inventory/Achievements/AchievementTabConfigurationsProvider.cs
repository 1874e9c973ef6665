/*
 * Registers one tab configuration for each of the four achievement categories, all built with the
 * same false flag. The achievement tab controller passes this provider to its multi-tab base.
 */
namespace BB.Features.Inventory.Achievements
{
    using BB.Controllers.MultiTab;
    using BB.Features.Inventory.Achievements.Models;

    public class AchievementTabConfigurationsProvider : TabConfigrationsProviderBase<AchievementCategory>
    {
        public AchievementTabConfigurationsProvider()
        {
            AddConfiguration(AchievementCategory.Bingo, new TabConfiguration(false));
            AddConfiguration(AchievementCategory.Slots, new TabConfiguration(false));
            AddConfiguration(AchievementCategory.Gameplay, new TabConfiguration(false));
            AddConfiguration(AchievementCategory.Specialty, new TabConfiguration(false));
        }
    }
}
