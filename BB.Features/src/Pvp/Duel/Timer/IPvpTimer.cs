/*
 * Timer that is started from a given zero time and accepts callbacks registered through disposable
 * handles.
 */
using System;

namespace BB.Features.Pvp.Duel.Timer
{
    internal interface IPvpTimer
    {
        void Start(DateTime zeroTime);
        /// <summary>
        /// intervalMs defaults to 0 when it is omitted.
        /// </summary>
        IDisposable AddCallback(PvpTimerFunc callbackFunc, int intervalMs = 0);
    }

    /// <summary>
    /// Receives the time since the timer's start and a delta, both in milliseconds, and returns a
    /// bool.
    /// </summary>
    public delegate bool PvpTimerFunc(int timeFromStartMs, int deltaTimeMs);
}
