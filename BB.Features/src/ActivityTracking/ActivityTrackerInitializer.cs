/*
 * Ties the last-activity and app-close trackers to the life of this object: both start when it is
 * constructed and stop when it is disposed. The module registers it per lifetime scope tagged
 * "Authenticated", so tracking runs while that scope exists, with no separate start call.
 */
using System;
using BB.Features.ActivityTracking.AppClose;
using BB.Features.ActivityTracking.LastActivity;
using BB.Features.Composition.Infra;

namespace BB.Features.ActivityTracking
{
    internal sealed class ActivityTrackerInitializer : IAuthScopeInitializer, IDisposable
    {
        private readonly ILastActivityTracker _lastActivityTracker;
        private readonly IAppCloseTracker _appCloseTracker;

        public ActivityTrackerInitializer(ILastActivityTracker lastActivityTracker, IAppCloseTracker appCloseTracker)
        {
            _lastActivityTracker = lastActivityTracker;
            _appCloseTracker = appCloseTracker;
            
            _lastActivityTracker.Start();
            _appCloseTracker.Start();
        }

        public void Dispose()
        {
            _lastActivityTracker.Stop();
            _appCloseTracker.Stop();
        }
    }
}
