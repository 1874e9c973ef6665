/*
 * Maps a theme name to the asset path of each board-reward view, all in the theme's board_rewards
 * folder. Every method fills the same format with the theme and a fixed asset name, so theme
 * "beach" gives "dynamic/features/dice/themes/beach/board_rewards/coins.object" for the coins
 * view.
 */
namespace BB.Features.Dice.Common
{
    internal class DiceBoardRewardsPathResolver: IDiceBoardRewardsPathResolver
    {
        /// <summary>
        /// {0} is the theme name and {1} the asset file name without extension; changing this
        /// string moves every path this class returns.
        /// </summary>
        private const string DiceBoardRewardsPathFormat = "dynamic/features/dice/themes/{0}/board_rewards/{1}.object";
        
        /// <summary>
        /// The adventure progress views are stored as increase_goal and decrease_goal, not under
        /// their method names.
        /// </summary>
        public string ResolveIncreaseAdventureProgressViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "increase_goal");
        }
        
        public string ResolveDecreaseAdventureProgressViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "decrease_goal");
        }

        /// <summary>
        /// The extra-roll view's file is reward_extra_dice, so searching the assets for extra_roll
        /// finds nothing.
        /// </summary>
        public string ResolveExtraRollViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "reward_extra_dice");
        }
        
        public string ResolveBoardDicePointsViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "dice_points");
        }
        
        public string ResolveBoardCoinsViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "coins");
        }
        
        public string ResolveBoardCreditsViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "credits");
        }
        
        public string ResolveBoardDoubleXpBoosterViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "double_xp");
        }

        public string ResolveBoardDaubAlertBoosterViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "daub_alert");
        }

        public string ResolveBoardPowerUpViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "powerups");
        }

        /// <summary>
        /// The theme's board view is double_dice_booster; DicePathResolver's booster icon is a
        /// separate, theme-free asset.
        /// </summary>
        public string ResolveBoardDoubleDiceBoostViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "double_dice_booster");
        }

        /// <summary>
        /// The rewards background sits in the same board_rewards folder as the reward views
        /// themselves.
        /// </summary>
        public string ResolveRewardsBackgroundViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "reward_bg");
        }

        /// <summary>
        /// The surprise box view is stored as reward_box.
        /// </summary>
        public string ResolveBoardSurpriseBoxViewPath(string themeName)
        {
            return string.Format(DiceBoardRewardsPathFormat, themeName, "reward_box");
        }
    }
}
