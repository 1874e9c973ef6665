/*
 * Enumerates the section sizes that ICollectRewardsPopup takes when it builds icon sections.
 */
namespace BB.Features.Rewards.Views
{
    public enum RewardsSectionType
    {
        Small,
        Medium,
        Big
    }
}
