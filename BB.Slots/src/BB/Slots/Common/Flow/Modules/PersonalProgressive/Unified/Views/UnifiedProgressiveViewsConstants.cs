/*
 * Holds the string identifiers the unified progressive views use to look up containers, controls
 * and named states in their content. The two templates take one format argument; every other value
 * is used as is.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal static class UnifiedProgressiveViewsConstants
    {
        public const string ProgressCompleteControlId = "progress_complete";

        /// <summary>
        /// The {0} placeholder is filled by string.Format, so an argument of 3 yields
        /// "quest_3_cont".
        /// </summary>
        public const string QuestContainerTemplate = "quest_{0}_cont";
        public const string QuestStateControlId = "quest_state";
        public const string QuestAdvanceControlId = "quest_advance";

        public const string QuestFinishContainerId = "quest_finish_cont";
        public const string QuestFinishControlId = "quest_finish";

        /// <summary>
        /// Same pattern as the quest template: an argument of "a" yields "label_a_cont".
        /// </summary>
        public const string LabelContainerTemplate = "label_{0}_cont";
        public const string LabelStateControlId = "label_state";
        public const string LabelUpdateControlId = "label_update";

        public const string JackpotContainerId = "jackpot_cont";
        public const string JackpotId = "tf_jackpot";

        public const string FlyTargetContainerId = "fly_target_cont";
        public const string FlyTargetId = "fly_target";
        public const string TargetHitId = "target_hit";

        public const string CounterContainerId = "counter_cont";
        public const string CounterId = "tf_counter";

        public const string ProgressBarContainerId = "progressbar_cont";
        public const string ProgressBarId = "progressbar";

        public const string DefaultStateName = "default";
        public const string AnimateStateName = "anim";
        public const string DisabledStateName = "dis";
    }
}
