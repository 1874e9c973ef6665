/*
 * Plain data for laying out the progress bars. Each bar lists its milestones and passed markers,
 * and the top level adds the start position and animation timings in milliseconds.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.Config
{
    internal class MilestoneViewConfig
    {
        /// <summary>
        /// Index, Position, PreviousStepPosition and Skin are carried as data only; none of the
        /// code shown reads them.
        /// </summary>
        public int Index;
        public float Position;
        public float PreviousStepPosition;
        public string Skin;
    }
    
    internal class PassedMilestoneViewConfig
    {
        public float Position;
    }

    internal class RetentionProgressBarViewConfig
    {
        public MilestoneViewConfig[] Milestones;
        public PassedMilestoneViewConfig[] PassedMilestones;
    }

    internal class RetentionProgressViewConfig
    {
        public float InitPosition;

        public int ProgressBarTransformationAnimationDurationMs;
        public int UpcomingMilestoneAppearanceDelayMs;
        /// <summary>
        /// Holds several bar layouts, each with its own milestones and passed markers.
        /// </summary>
        public RetentionProgressBarViewConfig[] ProgressBars;
    }
}
