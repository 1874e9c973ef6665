/*
 * Start/Stop service that raises parameterless events when sound starts and when it stops.
 */
using System;

namespace BB.Features.LobbySounds.Services
{
    public interface ILobbySoundsService
    {
        event Action SoundStarted;
        event Action SoundStopped;

        void Start();
        void Stop();
    }
}
