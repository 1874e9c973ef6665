/*
 * Builds the asset path of each themed dice view, popup, board and config file from a small set of
 * format strings. Most paths sit in dynamic/features/dice/themes/{theme}/, in one folder per
 * category, and end in .object. Board paths sit in dynamic/features/dice/boards/{board}/ and take
 * a board name instead of a theme. The methods share no state, and only
 * ResolveDashboardMissionViewPath can throw.
 */
using System;
using BB.Features.Dice.Adventure.Views.Dashboard;

namespace BB.Features.Dice.Common
{
    internal class DicePathResolver : IDicePathResolver
    {
        /// <summary>
        /// This format takes no theme; it is used for icons shared by all themes.
        /// </summary>
        private const string DiceCommonIconsPathFormat = "dynamic/features/dice/common/icons/{0}.object";
        private const string DiceFeaturedDockIconPathFormat = "dynamic/features/dice/themes/{0}/fd_icon/{1}.object";
        private const string DiceFeaturedDockIconFaceliftPathFormat = "dynamic/features/dice/themes/{0}/fd_icon_facelift/{1}.object";
        private const string DiceMinigamePathFormat = "dynamic/features/dice/themes/{0}/minigame/{1}.object";
        /// <summary>
        /// Keyed by board name; its folder is the same dynamic/features/dice/boards/{board} bundle
        /// that DiceAssetsLoader schedules for download.
        /// </summary>
        private const string DiceBoardPathFormat = "dynamic/features/dice/boards/{0}/{1}.object";
        private const string DiceRewardsPathFormat = "dynamic/features/dice/themes/{0}/rewards/{1}.object";
        private const string DicePopupsPathFormat = "dynamic/features/dice/themes/{0}/popups/{1}.object";
        private const string DiceDashboardPathFormat = "dynamic/features/dice/themes/{0}/dashboard/{1}.object";
        /// <summary>
        /// Two board names fill {1}_{2}: theme "t", current "a" and next "b" give
        /// dynamic/features/dice/themes/t/board_transitions/a_b.object, so swapping the arguments
        /// gives a different asset.
        /// </summary>
        private const string DiceTransitionsViewPathFormat = "dynamic/features/dice/themes/{0}/board_transitions/{1}_{2}.object";

        public string ResolveTransitionViewPath(string themeName, string currentBoardName, string nextBoardName)
        {
            return string.Format(DiceTransitionsViewPathFormat,
                themeName,
                currentBoardName,
                nextBoardName
            );
        }
        
        /// <summary>
        /// The dice item view lives in the rewards folder under the name dice.
        /// </summary>
        public string ResolveItemViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "dice");
        }

        /// <summary>
        /// The out-of-dice tooltip is stored as minigame/tooltip.
        /// </summary>
        public string ResolveOutOfDiceTooltipPath(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "tooltip");
        }
        
        public string ResolveMinigameViewPath(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "minigame");
        }

        /// <summary>
        /// Takes a board name rather than a theme name.
        /// </summary>
        public string ResolveBoardViewPath(string boardName)
        {
            return string.Format(DiceBoardPathFormat, boardName, "board");
        }

        public string ResolveMeepleViewPath(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "meeple");
        }

        public string ResolveThrowingDiceViewPath(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "throwing_dice");
        }
        
        public string ResolveDicePointsViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "dice_points");
        }

        public string ResolveDicePointsBigViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "dice_points_big");
        }

        public string ResolveDicePointsAnimationViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "reward_points_anim");
        }

        public string ResolveIncreaseAdventureProgressFlyItemViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "goal_item_fly_increase");
        }
        
        public string ResolveDecreaseAdventureProgressFlyItemViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "goal_item_fly_decrease");
        }
        
        public string ResolveTileRewardAnimationViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "reward_anim_small");
        }
        
        public string ResolveMissionCompletePopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "mission_complete");
        }

        public string ResolveEventCompletePopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "event_complete");
        }
        
        public string ResolveEventRecompletePopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "recomplete");
        }

        /// <summary>
        /// Both featured dock icon variants use a file named scene.object; only the folder differs,
        /// fd_icon against fd_icon_facelift.
        /// </summary>
        public string ResolveFeaturedDockIconViewPath(string themeName)
        {
            return string.Format(DiceFeaturedDockIconPathFormat, themeName, "scene");
        }

        public string ResolveFeaturedDockIconFaceliftViewPath(string themeName)
        {
            return string.Format(DiceFeaturedDockIconFaceliftPathFormat, themeName, "scene");
        }

        /// <summary>
        /// The file name is built separately: goalId 3 on theme "t" gives
        /// dynamic/features/dice/themes/t/goal/goal3.object, one file per goal id.
        /// </summary>
        public string ResolveGoalViewPath(string themeName, int goalId)
        {
            return string.Format("dynamic/features/dice/themes/{0}/goal/{1}", themeName, string.Format("goal{0}.object", goalId));
        }

        public string ResolveDoubleDiceBoosterAnimationViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "reward_anim_booster");
        }
        
        public string ResolveDashboardViewPath(string themeName)
        {
            return string.Format(DiceDashboardPathFormat, themeName, "scene");
        }
        
        public string ResolveDashboardGoalIconViewPath(string themeName)
        {
            return string.Format(DiceDashboardPathFormat, themeName, "goal");
        }
        
        /// <summary>
        /// Picks the dashboard segment by position: Start, Middle and End map to start, middle and
        /// end.object; any other enum value throws ArgumentOutOfRangeException instead of returning
        /// a path.
        /// </summary>
        public string ResolveDashboardMissionViewPath(string themeName, AdventureDashboardMissionViewType missionViewType)
        {
            switch (missionViewType)
            {
                case AdventureDashboardMissionViewType.Start:
                    return string.Format(DiceDashboardPathFormat, themeName, "start");
                case AdventureDashboardMissionViewType.Middle:
                    return string.Format(DiceDashboardPathFormat, themeName, "middle");
                case AdventureDashboardMissionViewType.End:
                    return string.Format(DiceDashboardPathFormat, themeName, "end");
                default:
                    throw new ArgumentOutOfRangeException(nameof(missionViewType), missionViewType, null);
            }
        }
        
        public string ResolveMapPopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "map_popup");
        }
        
        /// <summary>
        /// Returns a .json file rather than an .object asset: theme "t" gives
        /// dynamic/features/dice/themes/t/minigame/config.json.
        /// </summary>
        public string ResolveMinigameConfigPath(string themeName)
        {
            return string.Format("dynamic/features/dice/themes/{0}/minigame", themeName) + "/config.json";
        }

        /// <summary>
        /// Takes no theme, because the booster icon comes from the common icons folder.
        /// </summary>
        public string ResolveDoubleDiceBoostPath()
        {
            return string.Format(DiceCommonIconsPathFormat , "booster");
        }

        public string ResolveThrowingExtraDiceView(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "throwing_extra_dice");
        }
        
        public string ResolveSideMissionFlyRewardView(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "side_item_fly");
        }

        public string ResolveSurpriseBoxAnimationViewPath(string themeName)
        {
            return string.Format(DiceRewardsPathFormat, themeName, "reward_anim_box");
        }
        
        /// <summary>
        /// Like ResolveBoardViewPath, this is keyed by board; teleport_containers sits in the same
        /// board folder as board.object.
        /// </summary>
        public string ResolveTeleportMapViewPath(string boardTheme)
        {
            return string.Format(DiceBoardPathFormat, boardTheme, "teleport_containers");
        }
        
        /// <summary>
        /// sceneName becomes the file name as given and .object is appended, so callers pass it
        /// without an extension.
        /// </summary>
        public string ResolveTeleportViewPath(string boardTheme, string sceneName)
        {
            return string.Format(DiceBoardPathFormat, boardTheme, sceneName);
        }
        public string ResolveNextMissionPopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "next_mission");
        }
        /// <summary>
        /// The lap-complete fly item is stored as minigame/gate_fly_anim.
        /// </summary>
        public string ResolveCompleteLapFlyItem(string themeName)
        {
            return string.Format(DiceMinigamePathFormat, themeName, "gate_fly_anim");
        }

        public string ResolveSideMissionRewardsPopupViewPath(string themeName)
        {
            return string.Format(DicePopupsPathFormat, themeName, "side_mission_complete");
        }

        /// <summary>
        /// Uses its own fixed format: the rules page lives in a rules_page folder with a single
        /// scene.object file.
        /// </summary>
        public string ResolveRulesPopupViewPath(string themeName)
        {
            return string.Format("dynamic/features/dice/themes/{0}/rules_page/scene.object", themeName);
            
        }
    }
}
