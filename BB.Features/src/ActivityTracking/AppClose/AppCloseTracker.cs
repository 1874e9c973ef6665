/*
 * Sends an app-close analytics event each time the app's Stopped event fires after Start, until
 * Stop or Dispose unsubscribes the handler.
 */
using System;
using BB.Features.ActivityTracking.Common;
using BB.Features.Bootstrap;

namespace BB.Features.ActivityTracking.AppClose
{
    internal sealed class AppCloseTracker : IAppCloseTracker, IDisposable
    {
        private readonly IBingoApp _bingoApp;
        private readonly IActivityTrackingAnalytics _activityTrackingAnalytics;

        public AppCloseTracker(IBingoApp bingoApp, IActivityTrackingAnalytics activityTrackingAnalytics)
        {
            _bingoApp = bingoApp;
            _activityTrackingAnalytics = activityTrackingAnalytics;
        }

        public void Start()
        {
            // Reports each app stop while started; Stop detaches the handler.
            _bingoApp.Stopped += OnBingoAppStopped;
        }

        public void Stop()
        {
            _bingoApp.Stopped -= OnBingoAppStopped;
        }

        public void Dispose()
        {
            // Disposal only detaches the handler, so no app-close event is reported after
            // disposal.
            Stop();
        }

        private void OnBingoAppStopped()
        {
            // Runs on whichever thread raises Stopped and does not wait for the send to finish.
            _activityTrackingAnalytics.SendAppClose();
        }
    }
}
