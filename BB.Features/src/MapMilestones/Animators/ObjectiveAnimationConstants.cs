/*
 * Timing and count constants for objective animations; DelayBetweenObjectives is the stagger step
 * used by the collect sequence.
 */
namespace BB.Features.MapMilestones.Animators {
    public class ObjectiveAnimationConstants {
        public const int DelayBetweenObjectives = 125;
        public const int OpacityAnimationDuration = 292;
        public const int WidgetAppearanceDelay = 500;
        public const int CountOfWidgetsToFly = 4;
        public const int DelayBetweenWidgetsToFly = 75;
    }
}
