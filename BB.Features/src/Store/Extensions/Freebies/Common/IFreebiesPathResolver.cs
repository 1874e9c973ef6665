/*
 * Resolves asset paths for the freebies tile, reward box, collect reward animation, VIP icon views
 * and tutorial tooltip. Every path depends on a skin string except the reward box particles path,
 * which takes none.
 */
namespace BB.Features.Store.Extensions.Freebies.Common
{
    internal interface IFreebiesPathResolver
    {
        string GetFreebieTileViewPath(string skin);
        string GetFreebiesRewardBoxAnimationViewPath(string skin);
        string GetFreebiesCollectRewardAnimationPath(string skin);
        string GetFreebiesCollectRewardAnimationViewPath(string skin);
        string GetFreebiesVipIconAnimationViewPath(string skin);
        string GetFreebiesVipIconOverlayViewPath(string skin);
        string GetFreebiesVipIconParticlesViewPath(string skin);
        string GetFreebiesRewardBoxParticlesViewPath();
        string GetFreebiesTutorialTooltipViewPath(string skin);
    }
}
