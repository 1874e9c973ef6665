/*
 * Builds asset paths for the lightning feature from the skin name held by the info provider. Five
 * bundle ids are made lazily from that skin name and cached on first use. Each Resolve method adds
 * a file name to one of those bundles. The same ids are reported as optional or mandatory bundles
 * for preloading, and as sound scenes, but only while the provider is active.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    [UsedImplicitly]
    internal class LightningPathResolver : ILightningPathResolver, IModSoundPathResolver, IOptionalAssetsBundleIdsProvider, IMandatoryAssetsBundleIdsProvider
    {
        private readonly ILightningInfoProvider _lightningInfoProvider;

        /// <summary>
        /// Cached on first access and never reset, so a skin name that changes after the first call
        /// is not picked up.
        /// </summary>
        private string _mainBundleId;
        private string _preRoundBundleId;
        private string _initBundleId;
        private string _miniGameBundleId;
        private string _configBundleId;

        public LightningPathResolver(ILightningInfoProvider lightningInfoProvider)
        {
            _lightningInfoProvider = lightningInfoProvider;
        }

        /// <summary>
        /// Reading any bundle id before the provider is active throws, because SkinName
        /// dereferences a null InfoModel.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_lightningInfoProvider.SkinName}");
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_lightningInfoProvider.SkinName}_external/pre_round_elements");
        private string InitBundleId => _initBundleId ?? (_initBundleId = $"dynamic/features/bingo_modules/feature_mods/{_lightningInfoProvider.SkinName}_external/init");
        private string MiniGameBundleId => _miniGameBundleId ?? (_miniGameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_lightningInfoProvider.SkinName}_external/minigame");
        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_lightningInfoProvider.SkinName}_external/config");

        public string ResolvePreRoundJackpotWidgetViewPath() =>
            $"{PreRoundBundleId}/feature_bar#@.object";

        public string ResolveJackpotFlyItemViewPath() =>
            $"{PreRoundBundleId}/fly.object";

        public string ResolveJackpotPromoFlyItemViewPath() =>
            $"{PreRoundBundleId}/fly_promo.object";
        
        public string ResolveBffOverCardSelectionViewPath() =>
            $"{PreRoundBundleId}/bff_over#.object";
        
        public string ResolveRankViewMobilePath() =>
            $"{InitBundleId}/user_list_mobile.object";

        public string ResolveStatsViewMobilePath() =>
            $"{InitBundleId}/status_mobile.object";

        public string ResolveMiniGameViewPath() =>
            $"{MiniGameBundleId}/scene.object";

        public string ResolveMiniGameJackpotWidgetViewPath() =>
            $"{MiniGameBundleId}/minigame_widget.object";

        public string ResolveMiniGameFlyItemViewPath() =>
            $"{MiniGameBundleId}/item_fly.object";

        /// <summary>
        /// Only Mini, Minor and Major get their own fly paths. Grand, None and any other type fall
        /// through to the choice based on the reward model. There, a styled-UI reward takes the
        /// staged chest path before its reward type is checked.
        /// </summary>
        public string ResolveFlyRewardViewPath(LightningRewardType type, RewardModel rewardModel)
        {
            switch (type)
            {
                case LightningRewardType.Mini:
                    return $"{MiniGameBundleId}/mini_fly.object";
                case LightningRewardType.Minor:
                    return $"{MiniGameBundleId}/minor_fly.object";
                case LightningRewardType.Major:
                    return $"{MiniGameBundleId}/major_fly.object";
            }

            if (rewardModel.IsStyleUi())
            {
                return $"{MiniGameBundleId}/staged_chest_fly.object";
            }

            switch (rewardModel.Type)
            {
                case RewardType.Credits:
                    return $"{MiniGameBundleId}/credit_fly.object";
                // Both boost types share one fly view.
                case RewardType.SuperBoost:
                case RewardType.FeatureBoost:
                    return $"{MiniGameBundleId}/boost_fly.object";
                // Any other reward type, such as an item, uses the generic extra-reward fly view.
                default:
                    return $"{MiniGameBundleId}/extra_reward_fly.object";
            }
        }

        /// <summary>
        /// Unlike the fly path, every jackpot type including Grand has a win view. None or any
        /// other value throws ArgumentOutOfRangeException.
        /// </summary>
        public string ResolveJackpotWinViewPath(LightningRewardType type)
        {
            switch (type)
            {
                case LightningRewardType.Mini:
                    return $"{MiniGameBundleId}/mini_win.object";
                case LightningRewardType.Minor:
                    return $"{MiniGameBundleId}/minor_win.object";
                case LightningRewardType.Major:
                    return $"{MiniGameBundleId}/major_win.object";
                case LightningRewardType.Grand:
                    return $"{MiniGameBundleId}/grand_win.object";
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, "Not supported LightningRewardType");
            }
        }

        public string ResolveCardProgressBarViewPath() =>
            $"{MainBundleId}/card_bar.object";

        public string ResolveSymbolsViewPath() =>
            $"{MiniGameBundleId}/symbols.object";

        public string ResolveMiniGameWinViewPath() =>
            $"{MiniGameBundleId}/win_animation.object";

        public string ResolveCardFlyBarViewPath() =>
            $"{MainBundleId}/item_fly.object";

        public string ResolveWinStateViewPath() =>
            $"{MiniGameBundleId}/summary.object";

        public string ResolveConfigPath() =>
            $"{ConfigBundleId}/config.json";

        public string ResolveRewardContainerStateViewPath() =>
            $"{MiniGameBundleId}/summary_announcer_anim.object";

        public string ResolveRewardExplosionStateViewPath() =>
            $"{MiniGameBundleId}/reward_explosion.object";

        public string ResolvePowerUpBarEffectViewPath() =>
            $"{MainBundleId}/seasonal_powerup_anim#.object";

        public string ResolveMiniGamePromoPopupViewPath() =>
            $"{MiniGameBundleId}/promo_popup.object";

        public string ResolvePowerUpCardFlyBarViewPath() =>
            $"{MainBundleId}/item_fly_promo.object";

        /// <summary>
        /// Returns nothing while inactive, which also keeps the lazy ids from reading a null
        /// SkinName.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (!_lightningInfoProvider.IsActive)
            {
                yield break;
            }

            yield return MainBundleId;
            yield return PreRoundBundleId;
            yield return MiniGameBundleId;
        }

        /// <summary>
        /// The init and config bundles are listed as mandatory. The config bundle holds the file
        /// returned by ResolveConfigPath.
        /// </summary>
        public IEnumerable<string> GetMandatoryBundleIds()
        {
            if (!_lightningInfoProvider.IsActive)
            {
                yield break;
            }

            yield return InitBundleId;
            yield return ConfigBundleId;
        }

        /// <summary>
        /// Matches only the Lightning modifier while the provider is active. The paths are returned
        /// in the order pre-round, mini-game, main. Any other case returns false with null paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Lightning && _lightningInfoProvider.IsActive)
            {
                paths = new[]
                {
                    $"{PreRoundBundleId}/sounds.object",
                    $"{MiniGameBundleId}/sounds.object",
                    $"{MainBundleId}/sounds.object",
                };
                return true;
            }

            paths = null;
            return false;
        }

        public string ResolvePreRoundBffWidgetViewPath() =>
            $"{PreRoundBundleId}/bff_over_evm#.object";

        public string ResolvePreRoundMaximizedWidgetViewPath() =>
            $"{PreRoundBundleId}/maxmode_popup_evm#.object";
    }
}
