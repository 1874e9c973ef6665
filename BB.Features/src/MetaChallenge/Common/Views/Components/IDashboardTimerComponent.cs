/*
 * Disposable dashboard timer that is given a long start time.
 */
using System;
namespace BB.Features.MetaChallenge.Common.Views.Components
{
    public interface IDashboardTimerComponent : IDisposable
    {
        void SetStartTime(long startTime);
    }
}
