/*
 * Builds the asset paths for the dice meta screens from the current meta challenge id. Two bundle
 * ids, the minigame bundle and the rules-page bundle, are formatted from that id on first use and
 * then cached. The tutorial view path uses the rules-page bundle, and the video path uses the
 * settings format instead. Every other getter appends a file name to the minigame bundle id.
 * GetAdditionalBundleIds yields both bundle ids, so the same class can also serve as the
 * bundles-id provider.
 */
using System.Collections.Generic;
using BB.Features.MetaChallenge.Common;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class DiceMetaPathResolver : IDiceMetaPathResolver, IDiceMetaBundlesIdsProvider
    {
        private readonly IDiceMetaInfoProvider _diceMetaInfoProvider;
        private readonly IMetaChallengeSettings _metaChallengeSettings;

        /// <summary>
        /// Cache for the minigame bundle id, empty until the property first runs.
        /// </summary>
        private string _minigameBundleId;
        private string _tutorialBundleId;

        public DiceMetaPathResolver(IDiceMetaInfoProvider diceMetaInfoProvider,
            IMetaChallengeSettings metaChallengeSettings)
        {
            _diceMetaInfoProvider = diceMetaInfoProvider;
            _metaChallengeSettings = metaChallengeSettings;
        }

        /// <summary>
        /// Builds and stores the id on first read, e.g. id 42 gives
        /// dynamic/features/meta_challenge/42/main/minigame. Once stored it is not rebuilt, so
        /// MetaChallengeId must be set before the first path is requested.
        /// </summary>
        private string MinigameBundleId => string.IsNullOrEmpty(_minigameBundleId)
            ? _minigameBundleId = string.Format("dynamic/features/meta_challenge/{0}/main/minigame",
                _diceMetaInfoProvider.MetaChallengeId)
            : _minigameBundleId;

        /// <summary>
        /// Same lazy caching as MinigameBundleId but ending in rules_page, so it also fixes the id
        /// at first use.
        /// </summary>
        private string TutorialBundleId => string.IsNullOrEmpty(_tutorialBundleId)
            ? _tutorialBundleId = string.Format("dynamic/features/meta_challenge/{0}/main/rules_page",
                _diceMetaInfoProvider.MetaChallengeId)
            : _tutorialBundleId;

        /// <summary>
        /// Not cached: the settings format receives the id as its first argument on each call, and
        /// /tutorial.bik is appended.
        /// </summary>
        public string GetTutorialVideoViewPath() =>
            $"{string.Format(_metaChallengeSettings.VideoPathFormat,_diceMetaInfoProvider.MetaChallengeId)}/tutorial.bik";

        /// <summary>
        /// The rules-page scene comes from the tutorial bundle, unlike the other views.
        /// </summary>
        public string GetTutorialViewPath() => $"{TutorialBundleId}/scene.object";

        public string GetRewardsMapViewPath() => $"{MinigameBundleId}/map_popup.object";

        public string GetMinigameViewPath() => $"{MinigameBundleId}/minigame.object";

        public string GetMiniGameBigWinTileViewPath() => $"{MinigameBundleId}/tile_big_win.object";
        
        public string GetMiniGameRewardBackgroundPath() => $"{MinigameBundleId}/reward_bg.object";

        public string GetDaoubleRewardLabelPath() => $"{MinigameBundleId}/double_reward_label.object";

        public string GetExtraDiceIconPath() => $"{MinigameBundleId}/reward_extra_dice.object";

        public string GetDicePointsIconPath() => $"{MinigameBundleId}/reward_bell.object";

        public string GetDicePointsBigIconPath() => $"{MinigameBundleId}/reward_bell_big.object";

        public string GetMiniGamePinPath() => $"{MinigameBundleId}/blitzy_game_piece.object";

        public string GetThrowingDicePath() => $"{MinigameBundleId}/throwing_dice.object";
        
        public string GetExtraThrowingDicePath() => $"{MinigameBundleId}/throwing_extra_dice.object";

        public string GetDiceIndicatorViewPath() => $"{MinigameBundleId}/dice_indicator.object";

        public string GetForwardArrowIconViewPath() =>
            $"{MinigameBundleId}/reward_anim_arrow_forward.object";

        public string GetForwardArrowTextViewPath() => $"{MinigameBundleId}/reward_txt_arrow_forward.object";

        public string GetBackwardArrowIconViewPath() =>
            $"{MinigameBundleId}/reward_anim_arrow_back.object";

        public string GetBackwardArrowTextViewPath() => $"{MinigameBundleId}/reward_txt_arrow_back.object";

        public string GetRewardMediumIconPath() => $"{MinigameBundleId}/reward_medium.object";

        public string GetSoundsScenePath() => $"{MinigameBundleId}/sounds.object";

        public string GetSpecialBoxBetterLootBoxPath() => $"{MinigameBundleId}/reward_special_tall.object";

        public string GetSpecialBoxDoubleRewardBoxPath() => $"{MinigameBundleId}/reward_special_double.object";

        public string GetSpecialBoxPath() => $"{MinigameBundleId}/reward_special.object";

        public string GetSpecialBoxBetterLootAnimPath() =>
            $"{MinigameBundleId}/reward_special_anim_tall.object";

        public string GetSpecialBoxAnimPath() => $"{MinigameBundleId}/reward_special_anim.object";

        public string GetDoubleSpecialBoxAnimPath() =>
            $"{MinigameBundleId}/reward_special_anim_double.object";

        public string GetRewardMediumPath() => $"{MinigameBundleId}/reward_anim_medium.object";
        public string GetRewardSmallPath() => $"{MinigameBundleId}/reward_anim_small.object";
        public string GetRewardBigPath() => $"{MinigameBundleId}/reward_anim_big.object";

        public string GetTileAnimPath() => $"{MinigameBundleId}/tile_anim.object";

        public string GetBigWinAnimPath() => $"{MinigameBundleId}/big_win_animation.object";

        public string GetJackpotDiceSignPath() => $"{MinigameBundleId}/promosign.object";

        public string GetOutOfDiceTooltipPath() => $"{MinigameBundleId}/tooltip.object";

        /// <summary>
        /// The only non-object entry: a JSON config file inside the minigame bundle.
        /// </summary>
        public string GetConfigPath() => $"{MinigameBundleId}/config.json";

        /// <summary>
        /// Yields the minigame bundle before the tutorial one. Enumerating it also builds and
        /// caches both ids.
        /// </summary>
        public IEnumerable<string> GetAdditionalBundleIds()
        {
            yield return MinigameBundleId;
            yield return TutorialBundleId;
        }
    }
}
