/*
 * Schedules moving or removing one package; both methods take the package together with the bundle
 * that contains it, and both return nothing.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote.Update
{
    internal interface IRemoteResourceOperationScheduler
    {
        void ScheduleMove(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> containingBundle);
        void ScheduleRemove(RemoteResourcePackage package, RemoteResourceBundle<string, RemoteResourcePackage> containingBundle);
    }
}
