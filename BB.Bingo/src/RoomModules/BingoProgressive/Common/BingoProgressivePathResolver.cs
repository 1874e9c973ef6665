/*
 * Builds the asset paths for the progressive-bingo mod from four bundle ids derived from the info
 * provider's skin name: a main bundle and three external ones for pages, summary and pre-round
 * elements. Each Resolve method appends a fixed file name to one of these ids.
 * GetOptionalBundleIds and TryResolvePriorityOrderedSoundsScenes offer bundles and sound scenes
 * only while the info provider is active.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal class BingoProgressivePathResolver : IBingoProgressivePathResolver, IModSoundPathResolver
    {
        private const string PagesBundle = "pages";
        private const string SummaryBundle = "summary";
        private const string PreRoundElementsBundle = "pre_round_elements";

        private readonly IBingoProgressiveInfoProvider _bingoProgressiveInfoProvider;
        /// <summary>
        /// Each id is built on first use and then cached for the life of this resolver, so a later
        /// change of skin name is not reflected.
        /// </summary>
        private string _mainBundleId;
        private string _pagesBundleId;
        private string _summaryBundleId;
        private string _preRoundBundleId;

        public BingoProgressivePathResolver(IBingoProgressiveInfoProvider bingoProgressiveInfoProvider)
        {
            _bingoProgressiveInfoProvider = bingoProgressiveInfoProvider;
        }

        /// <summary>
        /// Reads SkinName, which reads the provider's InfoModel, so first use must follow a collect
        /// that stored one; for skin &lt;skin&gt; this gives
        /// dynamic/features/bingo_modules/feature_mods/&lt;skin&gt;_external/pages.
        /// </summary>
        private string PagesBundleId => _pagesBundleId ??
                                        (_pagesBundleId =
                                            $"dynamic/features/bingo_modules/feature_mods/{_bingoProgressiveInfoProvider.SkinName}_external/{PagesBundle}");

        private string SummaryBundleId => _summaryBundleId ??
                                          (_summaryBundleId =
                                              $"dynamic/features/bingo_modules/feature_mods/{_bingoProgressiveInfoProvider.SkinName}_external/{SummaryBundle}");

        private string PreRoundBundleId => _preRoundBundleId ??
                                           (_preRoundBundleId =
                                               $"dynamic/features/bingo_modules/feature_mods/{_bingoProgressiveInfoProvider.SkinName}_external/{PreRoundElementsBundle}");

        /// <summary>
        /// Unlike the other three ids, the main bundle has no _external suffix and no sub-bundle
        /// name.
        /// </summary>
        private string MainBundleId => _mainBundleId ??
                                       (_mainBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_bingoProgressiveInfoProvider.SkinName}"
                                       );

        public string ResolveBcsProgressWidgetPath() =>
            $"{PreRoundBundleId}/progress_bar#.object";

        public string ResolveBcsProgressWidgetHolderPath() =>
            $"{PreRoundBundleId}/buy_cards_MG_pa_over#.object";

        public string ResolveProgressWidgetMilestoneViewPath() =>
            $"{PreRoundBundleId}/milestone_progress.object";

        public string ResolveProgressWidgetMilestoneExpandedViewPath() =>
            $"{PreRoundBundleId}/milestone_progress_unwrap.object";

        public string ResolveProgressWidgetMilestoneItemViewPath() =>
            $"{PreRoundBundleId}/milestone.object";

        public string ResolveProgressWidgetMilestoneExpandedItemViewPath() =>
            $"{PreRoundBundleId}/milestone_unwrap.object";

        public string ResolveProgressWidgetJackpotItemViewPath() =>
            $"{PreRoundBundleId}/jackpot.object";

        public string ResolveProgressWidgetJackpotExpandedItemViewPath() =>
            $"{PreRoundBundleId}/jackpot_unwrap.object";

        public string ResolveMilestoneProgressCharacterViewPath() =>
            $"{PreRoundBundleId}/character_progress_unwrap.object";

        /// <summary>
        /// The index is inserted as is: slide 3 resolves to &lt;pages id&gt;/slide3.object.
        /// </summary>
        public string ResolveBcsProgressSlidePath(int slideIndex) =>
            $"{PagesBundleId}/slide{slideIndex}.object";

        public string ResolvePreRoundUpgradeWidgetPath() =>
            $"{PreRoundBundleId}/feature_bar#.object";

        /// <summary>
        /// Same path as the second entry returned by TryResolvePriorityOrderedSoundsScenes.
        /// </summary>
        public string ResolvePreRoundUpgradeWidgetSoundsScenePath() =>
            $"{PreRoundBundleId}/sounds.object";

        public string ResolveRoundProgressBarViewPath() =>
            $"{MainBundleId}/round_progress#.object";

        /// <summary>
        /// With mode 2 and withPromo true this yields &lt;main id&gt;/item_fly_2_promo.object;
        /// without promo the suffix is empty, giving item_fly_2.object.
        /// </summary>
        public string ResolveFlyItemView(int mode, bool withPromo) =>
            $"{MainBundleId}/item_fly_{mode}{(withPromo ? "_promo" : string.Empty)}.object";

        /// <summary>
        /// Mode is appended unchanged: mode 1 gives win_animation_1#.object.
        /// </summary>
        public string ResolveBingoAnimationView(int mode) =>
            $"{MainBundleId}/win_animation_{mode}#.object";

        public string ResolveSummaryView() =>
            $"{SummaryBundleId}/item_summary.object";

        public string ResolveSummaryJackpotItemViewPath() =>
            $"{SummaryBundleId}/jackpot_idle.object";

        public string ResolveSummaryMilestoneItemView() =>
            $"{SummaryBundleId}/milestone_idle.object";

        /// <summary>
        /// The main, pages and pre-round bundles each carry their own config.json.
        /// </summary>
        public string ResolveBingoAnimationConfigPath() =>
            $"{MainBundleId}/config.json";

        public string ResolveBcsProgressSlideConfigPath() =>
            $"{PagesBundleId}/config.json";

        public string ResolveBcsProgressPreRoundElementsConfigPath() =>
            $"{PreRoundBundleId}/config.json";

        public string ResolveRoadProgressViewPath()
        {
            return PreRoundBundleId + "/road_progress_unwrap.object";
        }

        /// <summary>
        /// An iterator, so IsActive is checked when enumeration starts, not when the method is
        /// called; an inactive provider yields an empty sequence, an active one yields main, pages,
        /// summary and pre-round in that order.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_bingoProgressiveInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PagesBundleId;
                yield return SummaryBundleId;
                yield return PreRoundBundleId;
            }
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // Cleared first so the out value is null on every false return.
            paths = null;
            if (mod == BingoModifiers.BingoProgressive && _bingoProgressiveInfoProvider.IsActive)
            {
                // The three sound scenes are listed main, pre-round, summary, and callers receive
                // them in this order; any other modifier or an inactive provider leaves paths
                // null.
                paths = new[]
                {
                    $"{MainBundleId}/sounds.object",
                    $"{PreRoundBundleId}/sounds.object",
                    $"{SummaryBundleId}/sounds.object"
                };
            }

            return paths != null;
        }
    }
}
