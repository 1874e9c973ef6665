/*
 * Builds asset paths for the story trail feature's views, sounds, config and popups from five
 * bundle ids, each derived from the current skin name. Every Resolve method joins one bundle id
 * with a fixed file name, sometimes with a passed value inserted. Bundle ids are built on first
 * use and cached, so the skin name read at that moment fixes all later paths of this instance. The
 * info provider must have its info model set before any path is asked for.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal class StoryTrailPathResolver : IStoryTrailPathResolver
    {
        /// <summary>
        /// Source of SkinName, which is read only when a bundle id is first built.
        /// </summary>
        private readonly IStoryTrailInfoProvider _storyTrailInfoProvider;
        private string _preRoundBundleId;
        private string _miniGameBundleId;
        private string _configBundleId;
        private string _popupsBundleId;
        private string _mainBundleId;
        
        public StoryTrailPathResolver(IStoryTrailInfoProvider storyTrailInfoProvider)
        {
            _storyTrailInfoProvider = storyTrailInfoProvider;
        }

        /// <summary>
        /// The ?? with assignment caches each id on first read. For example, skin name forest gives
        /// dynamic/features/bingo_modules/feature_mods/forest_external/pre_round_elements. Four ids
        /// add an _external subfolder, while the main id uses the skin folder itself.
        /// </summary>
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_storyTrailInfoProvider.SkinName}_external/pre_round_elements");
        private string MiniGameBundleId => _miniGameBundleId ?? (_miniGameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_storyTrailInfoProvider.SkinName}_external/minigame");
        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_storyTrailInfoProvider.SkinName}_external/config");
        private string PopupsBundleId => _popupsBundleId ?? (_popupsBundleId = $"dynamic/features/bingo_modules/feature_mods/{_storyTrailInfoProvider.SkinName}_external/popups");
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_storyTrailInfoProvider.SkinName}");

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            // Only the story trail modifier gets a path list, holding a single sound scene from
            // the mini-game bundle. Any other modifier yields null paths and false.
            if (mod == BingoModifiers.StoryTrail)
            {
                paths = new[]
                {
                    $"{MiniGameBundleId}/sounds.object"
                };
                return true;
            }
            paths = null;
            return false;
        }
        
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            // Reading all five properties here also builds and caches every bundle id.
            return new[] { PreRoundBundleId, MiniGameBundleId, ConfigBundleId, PopupsBundleId, MainBundleId };
        }

        #region Main

        /// <summary>
        /// This is the only resolver that returns a JSON file; all the others return .object paths.
        /// </summary>
        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }
        
        public string ResolveMiniGameViewPath()
        {
            return $"{MiniGameBundleId}/minigame.object";
        }

        public string ResolveWorldViewPath()
        {
            return $"{MiniGameBundleId}/world.object";
        }
        
        public string ResolveCharacterViewPath()
        {
            return $"{MiniGameBundleId}/character_progress.object";
        }
        
        public string ResolveMilestoneViewPath(int type)
        {
            // The number is inserted as it is, so type 2 gives milestone_2.object in the mini-game
            // bundle.
            return $"{MiniGameBundleId}/milestone_{type}.object";
        }
        
        #endregion Main

        #region Pre-round
        
        public string ResolvePreRoundProgressWidgetViewPath()
        {
            // Pre-round paths keep the # marker in the file name exactly as written.
            return $"{PreRoundBundleId}/progress_bar#.object";
        }
        
        public string ResolveBffOverCardSelectionViewPath()
        {
            return $"{PreRoundBundleId}/bff_over#.object";
        }
        
        #endregion
        
        #region Minigame

        public string ResolveQuestCharacterViewPath()
        {
            return $"{MiniGameBundleId}/quest_character.object";
        }
        
        public string ResolveQuestItemViewPath()
        {
            return $"{MiniGameBundleId}/quest_item.object";
        }
        
        public string ResolveQuestBarViewPath()
        {
            return $"{MiniGameBundleId}/quest_widget.object";
        }
        
        public string ResolveRoadProgressViewPath()
        {
            return $"{MiniGameBundleId}/item_progress.object";
        }
        
        public string ResolveRoadMilestoneRewardsViewPath(string direction)
        {
            // The direction text goes straight into the name, so direction left gives
            // milestone_reward_left.object; it is not checked against known values.
            return $"{MiniGameBundleId}/milestone_reward_{direction}.object";
        }
        
        public string ResolveCrossroadMilestoneRewardsViewPath()
        {
            return $"{MiniGameBundleId}/milestone_reward_crossroad.object";
        }
        
        /// <summary>
        /// Popup views come from the popups bundle, while the quest and character views around them
        /// come from the mini-game bundle.
        /// </summary>
        public string ResolveMiniGameDisconnectionPopupViewPath()
        {
            return $"{PopupsBundleId}/disconnection_popup.object";
        }
        
        public string ResolveMiniGameSummaryPopupViewPath()
        {
            return $"{PopupsBundleId}/summary_popup.object";
        }
        
        public string ResolveQuestCompletedViewPath()
        {
            return $"{PopupsBundleId}/quest_win_popup.object";
        }
        
        public string ResolveGrandWinCharacterViewPath()
        {
            return $"{MiniGameBundleId}/character_final_progress.object";
        }
        
        public string ResolveGrandWinViewPath()
        {
            return $"{PopupsBundleId}/game_win_popup.object";
        }
        
        public string ResolveUncompletedQuestViewPath()
        {
            return $"{PopupsBundleId}/quest_end_popup.object";
        }
        
        /// <summary>
        /// Although grouped with the mini-game paths, this bar is loaded from the pre-round bundle.
        /// </summary>
        public string ResolveMiniGameProgressBarViewPath()
        {
            return $"{PreRoundBundleId}/progress_bar_minigame.object";
        }
        
        #endregion Minigame

        #region Summary
        
        /// <summary>
        /// Summary views are loaded from the mini-game bundle, not the popups bundle.
        /// </summary>
        public string ResolveSummaryCollectedMilestonesViewPath()
        {
            return $"{MiniGameBundleId}/summary_milestone.object";
        }

        public string ResolveSummaryCompletedQuestViewPath()
        {
            return $"{MiniGameBundleId}/summary_quest_complete.object";
        }

        public string ResolveSummaryUncompletedQuestViewPath()
        {
            return $"{MiniGameBundleId}/summary_quest.object";
        }
        
        public string ResolveSummaryGrandRewardsViewPath()
        {
            return $"{MiniGameBundleId}/summary_finish.object";
        }
        
        #endregion Summary

        #region Bingo animation
        
        public string ResolveRoundFeatureBarViewPath()
        {
            // Bingo animation views live in the main skin folder, without the _external subfolder.
            return $"{MainBundleId}/feature_bar#@.object";
        }
        
        public string ResolveBingoAnimationViewPath(int modeIndex)
        {
            // modeIndex is inserted unchanged, so index 0 gives win_animation_0#.object.
            return $"{MainBundleId}/win_animation_{modeIndex}#.object";
        }
        
        public string ResolveBingoAnimationFlyItemViewPath()
        {
            return $"{MainBundleId}/bar_fly_idle.object";
        }
        
        #endregion
    }
}
