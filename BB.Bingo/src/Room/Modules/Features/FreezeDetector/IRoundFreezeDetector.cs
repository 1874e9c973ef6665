/*
 * Raises events when a freeze starts and when it is released, and exposes the current detected
 * flag.
 */
using System;

namespace BB.Bingo.Room.Modules.Features.FreezeDetector
{
    public interface IRoundFreezeDetector
    {
        event Action FreezeOccured;
        event Action FreezeReleased;

        bool FreezeDetected { get; }
    }
}
