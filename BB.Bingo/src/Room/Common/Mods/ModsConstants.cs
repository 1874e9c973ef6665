/*
 * Holds resource object names for modifier views, grouped by stage (idle, show, pick, hide, fly,
 * summary, sounds, warning, dauber), along with the sound ids used inside those objects.
 */
namespace BB.Bingo.Room.Common.Mods
{
    public class ModsConstants
    {
        /// <summary>
        /// ModCellPathFinder writes its own string literals that equal some of these names, so
        /// changing a constant here does not change its fallback tables.
        /// </summary>
        public const string ChestModIdleObject = "chest.object";
        public const string CoinsModIdleObject = "coins.object";
        public const string InstantModIdleObject = "instant_win.object";
        public const string FeatureModIdleObject = "item_idle.object";
        /// <summary>
        /// Pattern constants hold a {0} slot that is meant to be filled through string formatting,
        /// so "item_idle_{0}.object" becomes "item_idle_x.object" for the argument "x".
        /// </summary>
        public const string FeatureModIdleObjectPattern = "item_idle_{0}.object";

        public const string FreeSpaceModShowObject = "free_daub_anim.object";
        public const string ChestModShowObject = "chest_anim.object";
        public const string CoinsModShowObject = "coins_anim.object";
        public const string InstantWinModShowObject = "instant_win_anim.object";
        public const string FeatureModShowObject = "item_show.object";
        public const string FeatureModShowObjectPattern = "item_show_{0}.object";
        /// <summary>
        /// Values ending in SoundId name sounds, not object files, and have no .object extension.
        /// </summary>
        public const string FeatureModShowSoundId = "sound_show";

        /// <summary>
        /// Pick objects for the chest, coins, feature items and wild daub modifiers.
        /// </summary>
        public const string ChestModPickObject = "chest_pick.object";
        public const string CoinsModPickObject = "coins_pick.object";
        public const string FeatureModPickObject = "item_pick.object";
        public const string FeatureModPickObjectPattern = "item_pick_{0}.object";
        public const string WildDaubModPickObject = "wild_daub_pick.object";
        public const string FeatureModPickSoundId = "sound_pick";

        public const string FeatureModHideObject = "item_hide.object";
        public const string FeatureModHideSoundId = "sound_hide";
        public const string FeatureModHideObjectPattern = "item_hide_{0}.object";

        public const string FeatureModFlyObject = "item_fly.object";

        public const string ChestModIconObject = "chest_icon.object";

        /// <summary>
        /// Summary names include the item summary icon object as well as the plain and patterned
        /// summary objects.
        /// </summary>
        public const string FeatureModSummaryObject = "item_summary.object";
        public const string FeatureModSummaryObjectPattern = "item_summary_{0}.object";
        public const string ChestModSummaryObject = "chest_summary.object";
        public const string FeatureModSummarySoundId = "sound_summary";
        public const string FeatureModItemSummaryIconObject = "item_summary_icon.object";

        public const string ChestModPowerUpObj = "chest_powerup.object";

        /// <summary>
        /// These two are sound scene objects, the single name and its pattern.
        /// </summary>
        public const string FeatureModSoundUpObject = "sounds.object";
        public const string FeatureModSoundUpObjectPattern = "sounds_{0}.object";

        public const string FeatureModWarningObject = "item_warning.object";
        public const string FeatureModWarningObjectPattern = "item_warning_{0}.object";
        public const string FeatureModWarnSoundId = "sound_warning";

        public const string FeatureModDauberObject = "dauber.object";
        public const string FeatureModDauberObjectPattern = "dauber_{0}.object";

        /// <summary>
        /// A plain suffix with no extension or pattern slot.
        /// </summary>
        public const string SuperSuffix = "super";

        public const string BingoButtonObject = "bingo_btn.object";
    }
}
