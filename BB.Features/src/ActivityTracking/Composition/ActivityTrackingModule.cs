/*
 * Registers the activity tracking services. Only the initializer has an explicit lifetime, one
 * instance per scope tagged "Authenticated", and resolving it there starts both trackers; the
 * trackers, settings and analytics use the container's default lifetime.
 */
using BB.Features.ActivityTracking.AppClose;
using BB.Features.ActivityTracking.Common;
using BB.Features.ActivityTracking.LastActivity;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.ActivityTracking.Composition
{
    internal class ActivityTrackingModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IAuthScopeInitializer, ActivityTrackerInitializer>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IActivityTrackerSettings, ActivityTrackerSettings>();
            builder.Register<IActivityTrackingAnalytics, ActivityTrackingAnalytics>();
            
            builder.Register<IAppCloseTracker, AppCloseTracker>();

            builder.Register<ILastActivityTracker, LastActivityTracker>();
        }
    }
}
