/*
 * Maps pirate assets to string paths. Sounds come as an array, and single paths are given for
 * barrel progress, the feature bar, power-up effects, the mini-game and map piece, the configs,
 * the summary views and the reward explosion. Most methods take no arguments.
 */
using BB.Bingo.RoomModules.Pirate.Common.Models;
namespace BB.Bingo.RoomModules.Pirate.Common {
    internal interface IPiratePathResolver {
        string[] GetSoundsPaths();
        string GetBarrelCardProgressPath();
        string GetFeatureBarPath();
        string GetPowerUpBarEffectPath();
        string GetPowerUpCardEffectPath();
        string ResolveMiniGameViewPath();
        string ResolveMapPieceViewPath();
        string ResolveMiniGameConfigPath();
        string ResolveConfigPath();
        string GetProgressSummaryViewPath();
        string GetMiniGameSmallWinStateViewPath();
        string GetMiniGameTierCompletionStateViewPath();
        string GetSummaryRewardBoxViewPath();
        string GetRewardExplosionViewPath();
        /// <summary>
        /// Two overloads return the super suffix string, chosen either by barrel type or by a plain
        /// super flag.
        /// </summary>
        string GetSuperSuffix(PirateBarrelType barrelType);
        string GetSuperSuffix(bool isSuper);
    }
}
