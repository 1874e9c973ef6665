using System;

namespace BB.Features.Store.Tabs.Basis.Tiles
{
    /// <summary>
    /// Provides methods for tile timer
    /// </summary>
    internal interface ITileTimerComponent : IDisposable
    {
        /// <summary>
        /// Notified when timer elapsed
        /// </summary>
        event Action Elapsed;

        /// <summary>
        /// Starts the timer, which raises Elapsed once the interval has passed.
        /// </summary>
        void Start(TimeSpan collectTimerInterval);
    }
}
