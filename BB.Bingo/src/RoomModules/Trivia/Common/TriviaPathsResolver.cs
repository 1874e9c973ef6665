/*
 * Builds the asset paths for the trivia module by joining one of three bundle ids with an asset
 * name, and also builds remote paths for question images. Mod-related paths resolve only for the
 * Trivia modifier while the info provider reports the module active. The item idle and pick assets
 * are picked by the index of the current BFF mode. The same activity check decides whether the
 * three bundles are offered as optional bundles.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Features.Models.Rewards;
using DynamicConfig;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaPathsResolver : ITriviaPathsResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// These are asset names inside the bundles, appended after the bundle id and a slash.
        /// </summary>
        private const string MiniGameDefaultPath = "minigame.object";
        private const string MiniGameAnswerButtonDefaultPath = "minigame_btn_contMC";
        private const string MiniGameRewardPathDefaultPath = "reward_credits.object";
        private const string MiniGameQuestionsIndicatorsRackDefaultPath = "indicators.object";
        private const string MiniGameDefaultMilestoneViewPath = "default_milestone.object";

        /// <summary>
        /// Format template with one placeholder for the indicator's question count.
        /// </summary>
        private const string MiniGameQuestionsIndicatorDefaultPathFormat = "indicator_states_{0}_MC";
        private const string MilestoneSummaryDefaultPath = "summary_prize.object";
        private const string BigRewardSummaryDefaultPath = "summary_credits.object";
        private const string RewardContainerSummaryDefaultPath = "item_reward_container_summary.object";

        private const string MiniGameFlyCreditsRewardDefaultPath = "fly_credit.object";

        private readonly ITriviaModuleInfoProvider _triviaModuleInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        private readonly IDynamicConfig _dynamicConfig;
        private readonly ScreenSettings _screenSettings;

        public TriviaPathsResolver(ITriviaModuleInfoProvider triviaModuleInfoProvider, IBffModuleInfoProvider bffModuleInfoProvider, 
            IDynamicConfig dynamicConfig, ScreenSettings screenSettings)
        {
            _triviaModuleInfoProvider = triviaModuleInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _dynamicConfig = dynamicConfig;
            _screenSettings = screenSettings;
        }
        
        /// <summary>
        /// These bundle ids prefix every mini-game, summary and item path; the main bundle holds
        /// the mod items and its sounds.
        /// </summary>
        private string MainBundleId => "external/features/bingo_modules/new_trivia";
        private string MiniGameBundleId => "external/features/bingo_modules/new_trivia_external/minigame";
        private string SummaryBundleId => "external/features/bingo_modules/new_trivia_external/summary";

        /// <summary>
        /// Shares the trivia/{id} prefix with the bundle ids that TriviaRemoteResoucesBundlesHelper
        /// registers for question images.
        /// </summary>
        private string TriviaRemoteAssetsFolder => "trivia";

        public string ResolveMiniGamePath()
        {
            return MiniGameBundleId + "/" + MiniGameDefaultPath;
        }

        public string ResolveMiniGameAnswerButtonPath()
        {
            return MiniGameBundleId + "/" + MiniGameAnswerButtonDefaultPath;
        }

        public string ResolveRewardContainerSummaryPath()
        {
            return SummaryBundleId + "/" + RewardContainerSummaryDefaultPath;
        }

        public bool TryResolveMiniGameRewardPath(RewardType type, out string path)
        {
            // Only credits have a reward view; other types return false with an empty path.
            if (type == RewardType.Credits)
            {
                path = MiniGameBundleId + "/" + MiniGameRewardPathDefaultPath;
                return true;
            }

            path = string.Empty;
            return false;
        }

        public string ResolveMiniGameQuestionsIndicatorsRackPath()
        {
            return MiniGameBundleId + "/" + MiniGameQuestionsIndicatorsRackDefaultPath;
        }

        public string ResolveMiniGameQuestionsIndicatorPath(int questionsCount)
        {
            // The bundle id is joined into the template before formatting, so it must contain no
            // braces; a count of 5 yields the bundle id followed by /indicator_states_5_MC.
            string path = string.Format(MiniGameBundleId + "/" + MiniGameQuestionsIndicatorDefaultPathFormat, questionsCount);
            return path;
        }

        public string ResolveMilestoneSummaryPath()
        {
            return SummaryBundleId + "/" + MilestoneSummaryDefaultPath;
        }

        public string ResolveDefaultMilestoneViewPath()
        {
            return MiniGameBundleId + "/" + MiniGameDefaultMilestoneViewPath;
        }

        public string ResolveBigRewardSummaryPath()
        {
            return SummaryBundleId + "/" + BigRewardSummaryDefaultPath;
        }

        public bool TryResolveFlyRewardPath(RewardType type, out string path)
        {
            if (type == RewardType.Credits)
            {
                path = MiniGameBundleId + "/" + MiniGameFlyCreditsRewardDefaultPath;
                return true;
            }

            path = string.Empty;
            return false;
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            // Both conditions are required: another modifier or an inactive trivia module returns
            // false with a null path.
            if (mod == BingoModifiers.Trivia && _triviaModuleInfoProvider.IsActive)
            {
                // The index selects the item variant for the current BFF mode; for example, index
                // 0 gives item_idle_0.object.
                int itemIndex = GetItemIndex();
                path = MainBundleId + "/" + $"item_idle_{itemIndex}.object";
                return true;
            }
            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.Trivia && _triviaModuleInfoProvider.IsActive)
            {
                int itemIndex = GetItemIndex();
                path = MainBundleId + "/" + $"item_pick_{itemIndex}.object";
                return true;
            }
            path = null;
            return false;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            if (mod == BingoModifiers.Trivia && _triviaModuleInfoProvider.IsActive)
            {
                path = SummaryBundleId + "/" + "item_summary.object";
                return true;
            }
            path = null;
            return false;
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Trivia && _triviaModuleInfoProvider.IsActive)
            {
                // Order is priority: main bundle sounds come before mini-game sounds.
                paths = new[] {MainBundleId + "/sounds.object", MiniGameBundleId + "/sounds.object"};
                return true;
            }
            paths = null;
            return false;
        }

        public string ResolveQuestionImagePath(int id)
        {
            // This is the path inside the per-question remote bundle; id 42 gives
            // trivia/42/scene.object.
            return $"{TriviaRemoteAssetsFolder}/{id}/scene.object";
        }

        public string ResolveAdditionalAssetsPath()
        {
            // Reads two config values. The {resolution} placeholder in the trivia path is replaced
            // by the screen height, such as 1080, and the result is appended to the assets URL
            // with no separator added.
            string fsAssetsUrl = _dynamicConfig.Get<string>("stage_data:fs_assets_url");
            string resolution = _screenSettings.ResolutionHeight.ToString();
            string triviaAssetsPath = _dynamicConfig.Get<string>("stage_data:trivia_assets_path").Replace("{resolution}", resolution);
            return fsAssetsUrl + triviaAssetsPath;
        }

        private int GetItemIndex()
        {
            // Without an active BFF module, every mode falls back to item index 0; otherwise the
            // index is what GetModeIndex returns for the current mode's id.
            if (_bffModuleInfoProvider.IsActive)
            {
                int chosenModeId = _bffModuleInfoProvider.CurrentMode.ModeId;
                return _bffModuleInfoProvider.Model.GetModeIndex(chosenModeId);
            }
            return 0;
        }

        public IEnumerable<string> GetOptionalBundleIds()
        {
            // As an iterator, the activity check runs when the caller enumerates, not when the
            // method is called; an inactive module yields no bundles.
            if (_triviaModuleInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return MiniGameBundleId;
                yield return SummaryBundleId;
            }
        }
    }
}
