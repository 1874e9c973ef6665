/*
 * Countdown contract. It starts either toward a zero time or from a remaining span, can have time
 * added, and can be paused, resumed, stopped or reset. Both Start overloads return a bool, and
 * each state change has its own event carrying a TimeSpan.
 */
using System;

namespace BB.Features.Utils
{
    public interface ICountdown
    {
        #region Public Properties

        TimeSpan TimeLeft { get; }

        #endregion
        #region Public Methods

        bool Start(DateTime zeroTime);

        bool Start(TimeSpan timeLeft);

        void AddTime(TimeSpan addingTime);

        void Resume();

        void Pause();

        void Stop();

        void Reset();

        #endregion

        #region Public Events

        event Action<TimeSpan> Started;

        event Action<TimeSpan> Updated;

        event Action<TimeSpan> Resumed;

        event Action<TimeSpan> Paused;

        event Action<TimeSpan> Stopped;

        #endregion
    }
}
