/*
 * Creates the config for a named retention progress layout, and views built from such a config and
 * a milestones array. It can build either a static view at a fixed integer progress, or a view
 * paired with RetentionProgressAnimations built from a MilestonesProgressModel. It also builds a
 * static rescue view from a rescue count.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.Config;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common
{
    internal interface IRetentionProgressViewFactory
    {
        RetentionProgressViewConfig CreateRetentionProgressViewConfig(
            string configName);

        IRetentionProgressView CreateStaticRetentionProgressView(
            RetentionProgressViewConfig config,
            int[] milestones,
            int progress);

        (IRetentionProgressView view, RetentionProgressAnimations animations) CreateRetentionProgressViewWithProgressAnimations(
            RetentionProgressViewConfig config,
            int[] milestones,
            MilestonesProgressModel milestonesProgressModel);

        IProgressRescueView CreateStaticProgressRescueView(
            int rescueCount);
    }
}
