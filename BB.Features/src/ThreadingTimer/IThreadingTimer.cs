/*
 * Disposable timer that can be restarted with an interval, stopped, and signals Elapsed.
 */
using System;

namespace BB.Features.ThreadingTimer
{
    public interface IThreadingTimer : IDisposable
    {
        event Action Elapsed;

        void Restart(TimeSpan interval);

        void Stop();
    }
}
