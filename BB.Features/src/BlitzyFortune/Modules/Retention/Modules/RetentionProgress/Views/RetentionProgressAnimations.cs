/*
 * Plain holder for five retention progress animations; nothing here sets the public fields, so
 * each stays null until a caller assigns it.
 */
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views
{
    internal class RetentionProgressAnimations
    {
        public AbstractAction FirstDayAnimation;
        public AbstractAction FallbackAnimation;
        public AbstractAction UpdateProgressAnimation;
        public AbstractAction MilestoneTransformsIntoPassedAnimation;
        public AbstractAction ProgressBarTransformationAnimation;
    }
}
