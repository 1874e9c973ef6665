/*
 * Name strings for piggy view nodes: the countdown and the containers for the feature, freeze and
 * promo timers and for promo rewards.
 */
namespace BB.Features.Piggy.Common.Views
{
    public static class PiggyViewsConstants
    {
        public const string CountdownName = "countdown";
        public const string FeatureTimerContainerName = "countdown_cont";
        public const string FreezeTimerContainerName = "freeze_countdown_cont";
        public const string PromoTimerContainerName = "promo_countdown_cont";
        public const string PromoRewardsContainerName = "rewards_cont";
    }
}
