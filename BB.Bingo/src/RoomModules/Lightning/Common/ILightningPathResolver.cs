/*
 * Declares the Lightning path resolver, which returns a content path string for each Lightning
 * view and one for the config. Most methods take no arguments. For most of these paths,
 * ILightningViewsFactory has a create method with a matching name.
 */
using Monosyne.Scene;

using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    internal interface ILightningPathResolver
    {
        string ResolvePreRoundJackpotWidgetViewPath();
        string ResolveJackpotFlyItemViewPath();
        /// <summary>
        /// The promo fly item has a path of its own, while the factory has a single
        /// CreateJackpotFlyItemViewAsync that takes an isPromo flag.
        /// </summary>
        string ResolveJackpotPromoFlyItemViewPath();
        string ResolveBffOverCardSelectionViewPath();
        string ResolveRankViewMobilePath();
        string ResolveStatsViewMobilePath();
        string ResolveMiniGameViewPath();
        string ResolveMiniGameJackpotWidgetViewPath();
        string ResolveMiniGameFlyItemViewPath();
        /// <summary>
        /// This is the only resolver that needs the general reward model as well as the Lightning
        /// reward type.
        /// </summary>
        string ResolveFlyRewardViewPath(LightningRewardType type, RewardModel rewardModel);
        /// <summary>
        /// Takes the reward type alone, as does CreateJackpotWinViewAsync in the views factory.
        /// </summary>
        string ResolveJackpotWinViewPath(LightningRewardType type);
        string ResolveCardProgressBarViewPath();
        string ResolveCardFlyBarViewPath();
        string ResolveSymbolsViewPath();
        string ResolveMiniGameWinViewPath();
        string ResolveWinStateViewPath();
        /// <summary>
        /// The config path is the one entry here that does not name a view.
        /// </summary>
        string ResolveConfigPath();
        string ResolveRewardContainerStateViewPath();
        string ResolveRewardExplosionStateViewPath();
        string ResolveMiniGamePromoPopupViewPath();
        string ResolvePowerUpCardFlyBarViewPath();
        string ResolvePowerUpBarEffectViewPath();
        string ResolvePreRoundBffWidgetViewPath();
        string ResolvePreRoundMaximizedWidgetViewPath();
    }
}
