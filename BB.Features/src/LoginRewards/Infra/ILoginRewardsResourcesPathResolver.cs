/*
 * Supplies the asset paths for the login rewards popup: its scene, fly items, star effects and
 * animation config.
 */
namespace BB.Features.LoginRewards.Infra
{
    internal interface ILoginRewardsResourcesPathResolver
    {
        string GetLoginRewardsViewPath();
        string GetLoginRewardsCreditPath();
        string GetLoginRewardsCreditStarsPath();
        string GetLoginRewardsPowerupPath();
        string GetLoginRewardsPowerupStarsPath();
        string GetLoginRewardsConfigPath();
    }
}
