/*
 * Enumerates the view lengths that IRewardView.Configure accepts, where Short is its default.
 */
namespace BB.Features.Rewards.Views
{
    public enum RewardViewType
    {
        Short,
        Medium,
        Long
    }
}
