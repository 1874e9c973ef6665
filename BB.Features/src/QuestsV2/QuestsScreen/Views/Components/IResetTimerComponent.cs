/*
 * A disposable timer that is started with a target DateTime, halted with Stop, and exposes an
 * Elapsed event.
 */
using System;

namespace BB.Features.QuestsV2.QuestsScreen.Views.Components
{
    public interface IResetTimerComponent : IDisposable
    {
        event Action Elapsed;
        void Start(DateTime resetTime);
        void Stop();
    }
}
