/*
 * Six parameterless getters that return resource path strings for the rewards view, the credit and
 * powerup items with their star views, and the config.
 */
namespace BB.Features.LoginRewards.Infra
{
	public interface ILoginRewardsResourcesPathResolver
    {
        string GetLoginRewardsViewPath();
        string GetLoginRewardsCreditPath();
        string GetLoginRewardsCreditStarsPath();
        string GetLoginRewardsPowerupPath();
        string GetLoginRewardsPowerupStarsPath();
        string GetLoginRewardsConfigPath();
    }
}
