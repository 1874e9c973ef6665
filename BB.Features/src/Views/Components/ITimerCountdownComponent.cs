/*
 * Disposable countdown started toward an expiration date, raising OnElapsed when it elapses.
 */
using System;

namespace BB.Features.Views.Components
{
    public interface ITimerCountdownComponent : IDisposable
    {
        event Action OnElapsed;

        void StartTimer(DateTime expirationDate);
    }
}
