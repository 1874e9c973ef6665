/*
 * Carries the flag for handling chef starter-pack rewards, plus an optional feed post model used
 * for sharing.
 */
using BB.Features.Feed.Model;

namespace BB.Features.Rewards
{
    public class ChefStarterPackRewardsHandlerSettings
    {
        /// <summary>
        /// Both presets are shared static instances that start with no feed post model.
        /// </summary>
        public static readonly ChefStarterPackRewardsHandlerSettings Default = new ChefStarterPackRewardsHandlerSettings(
            handleRewards: true, feedpostModel: null);

        public static readonly ChefStarterPackRewardsHandlerSettings NoHandle = new ChefStarterPackRewardsHandlerSettings(
            handleRewards: false, feedpostModel: null);

        public FeedpostModel FeedpostModel;
        public readonly bool HandleRewards;

        private ChefStarterPackRewardsHandlerSettings(bool handleRewards, FeedpostModel feedpostModel)
        {
            HandleRewards = handleRewards;
            FeedpostModel = feedpostModel;
        }

        /// <summary>
        /// Sets FeedpostModel on this same instance rather than on a copy, and returns it so the
        /// call can be chained.
        /// </summary>
        public ChefStarterPackRewardsHandlerSettings WithSharing(FeedpostModel model)
        {
            FeedpostModel = model;
            return this;
        }
    }
}
