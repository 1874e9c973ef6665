/*
 * Offers a fixed set of three reward modes: handle only, handle and claim, or neither. The private
 * constructor stops callers from building any other combination.
 */
namespace BB.Features.Inventory.Achievements
{
    public class AchievementRewardsHandlerSettings
    {
        public static readonly AchievementRewardsHandlerSettings Handle = new AchievementRewardsHandlerSettings(true, false);
        /// <summary>
        /// This is the only preset with ClaimRewards set, so claiming never happens without
        /// handling.
        /// </summary>
        public static readonly AchievementRewardsHandlerSettings HandleAndClaim = new AchievementRewardsHandlerSettings(true, true);
        public static readonly AchievementRewardsHandlerSettings NoHandle = new AchievementRewardsHandlerSettings(false, false);

        public readonly bool HandleRewards;
        public readonly bool ClaimRewards;

        private AchievementRewardsHandlerSettings(bool handleRewards, bool claimRewards)
        {
            HandleRewards = handleRewards;
            ClaimRewards = claimRewards;
        }
    }
}
