/*
 * String constants that name sounds. Entries containing {0} are composite format templates.
 */
namespace BB.Slots.Common.Sounds
{
    public static class SoundNames
    {
        public const string ReelStop = "reel_stop";
        public const string SpinMusic = "spin_music";
        public const string BonusMusic = "bonus_music";
        public const string ScatterMusic = "scatter_music";
        /// <summary>
        /// string.Format(MiniGameMusicTemplate, 2) gives "minigame_2_music".
        /// </summary>
        public const string MiniGameMusicTemplate = "minigame_{0}_music";
        public const string WheelMusic = "wheel_music";
        /// <summary>
        /// For id 7, this template gives "symbol_7", and SymbolHitTemplate below gives
        /// "symbol_7_hit".
        /// </summary>
        public const string SymbolTemplate = "symbol_{0}";
        public const string SymbolHitTemplate = "symbol_{0}_hit";
        public const string ScatterLockTemplate = "scatter_lock_{0}";
        public const string NudgeTemplate = "nudge_{0}";
        /// <summary>
        /// Differs from NudgeTemplate only by the "for_reel" part, so index 1 gives "nudge_1" there
        /// and "nudge_for_reel_1" here.
        /// </summary>
        public const string NudgeForReelTemplate = "nudge_for_reel_{0}";
        public const string ReelStart = "reel_start";
        public const string SkillStop = "skill_stop";
        public const string ScatterAnticipation = "scatter_anticipation";
        public const string ProgressFly = "progress_fly";
        /// <summary>
        /// The value starts with "personal_progressive_", which the constant name does not include.
        /// </summary>
        public const string FirstCoinDrop = "personal_progressive_first_coin_drop";
        public const string ProgressAdvance = "progress_advance";
        public const string ProgressReveal = "progress_reveal";
        public const string MysteryReveal = "mystery_reveal";
        public const string SlotEnter = "slot_enter";
        public const string LockedSymbolArrear = "locked_appear";
        public const string LockedSymbolTransform = "locked_transform";
    }
}
