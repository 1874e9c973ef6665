/*
 * Holds whether multiple rewards are handled, an optional title and a minimum reward count. The
 * two shared presets differ only in the handle flag, and both use a minimum of 2.
 */
namespace BB.Features.Rewards
{
    public class MultipleRewardsHandlerSettings
    {
        public static MultipleRewardsHandlerSettings Default = new MultipleRewardsHandlerSettings(true, handledRewardsCount: 2);
        public static MultipleRewardsHandlerSettings NoHandle = new MultipleRewardsHandlerSettings(false, handledRewardsCount: 2);

        public readonly bool HandleRewards;
        public readonly string Title;
        public readonly int MinimumCountOfRewardsToBeShown;

        public MultipleRewardsHandlerSettings(bool handle, string title = null, int handledRewardsCount = 2)
        {
            // handledRewardsCount is stored as MinimumCountOfRewardsToBeShown. When omitted it
            // defaults to 2.
            MinimumCountOfRewardsToBeShown = handledRewardsCount;
            HandleRewards = handle;
            Title = title;
        }
    }
}
