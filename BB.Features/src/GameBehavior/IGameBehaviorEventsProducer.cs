using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.GameBehavior {
    /// <summary>
    /// Raised when a safe close of the game is requested.
    /// </summary>
    public interface IGameBehaviorEventsProducer {
        event Action SafeCloseRequested;
    }
}
