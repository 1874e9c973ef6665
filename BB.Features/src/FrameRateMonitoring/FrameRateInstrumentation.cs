/*
 * Links the frame rate monitor to game instrumentation for as long as the instance lives. It
 * subscribes to FpsRecalculated in the constructor and unsubscribes in Dispose, and each
 * recalculation sends one "framerate" client event.
 */
using System;
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Composition.Infra;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// While the authenticated scope lives, sends each recalculated rate, with the average, as a
    /// client instrumentation event.
    /// </summary>
    public class FrameRateInstrumentation : IAuthScopeInitializer, IDisposable
    {
        private readonly IFrameRateMonitor _monitor;
        private readonly IGameInstrumentationFacade _instrumentation;

        public FrameRateInstrumentation(IFrameRateMonitor monitor, IGameInstrumentationFacade instrumentation)
        {
            _monitor = monitor;
            _instrumentation = instrumentation;
            _monitor.FpsRecalculated += OnFpsRecalculated;
        }

        public void Dispose()
        {
            _monitor.FpsRecalculated -= OnFpsRecalculated;
        }

        /// <summary>
        /// fps is the value passed with the event, while average_fps is read from the monitor at
        /// the moment the event is sent.
        /// </summary>
        private void OnFpsRecalculated(float fps) =>
            _instrumentation.SendInstrumentClientEvent("framerate", new Dictionary<string, object> {
                { "fps", fps },
                { "average_fps", _monitor.AverageFps }
            });
    }
}
