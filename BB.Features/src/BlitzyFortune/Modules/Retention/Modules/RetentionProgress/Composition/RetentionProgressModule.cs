/*
 * Wires the retention progress bar into the container: the path resolver, the milestone converter,
 * the controller, the view factory and each view type. The path resolver is registered once under
 * two interfaces, so both resolve to the same component. The views are marked ExternallyOwned, and
 * the controller disposes its main view itself in OnDispose.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Composition
{
    internal class RetentionProgressModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Keeping both As calls on one registration means the bundle id provider and the path
            // resolver compute the bundle id from the same skin.
            container.Register<RetentionProgressPathResolver>()
                .As<IRetentionProgressPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();

            container.Register<IRetentionMilestonesConverter, RetentionMilestonesConverter>();

            container.RegisterController<RetentionProgressController>();
            container.Register<IRetentionProgressViewFactory, RetentionProgressViewFactory>();

            // The main view and the element views are ExternallyOwned, so their lifetime is left
            // to the code that creates and holds them.
            container.Register<IRetentionProgressView, RetentionProgressView>().ExternallyOwned();
                
            container.Register<IPassedMilestoneView, PassedMilestoneView>().ExternallyOwned();
            container.Register<IUpcomingMilestoneView, UpcomingMilestoneView>().ExternallyOwned();
            container.Register<ILastMilestoneView, LastMilestoneView>().ExternallyOwned();
            
            container.Register<IDayStatusView, DayStatusView>().ExternallyOwned();

            container.Register<IProgressRescueView, ProgressRescueView>().ExternallyOwned();
        }
    }
}
