using Core.Events;

namespace BB.App.Facelift.World
{
    /// <summary>
    /// Holds three float event channels for island scrolling: offset changes, scroll finishing and
    /// scroll finished. They are shared by the world and island controllers.
    /// </summary>
    internal class WorldEventAggregator
    {
        public readonly EventSource<float> IslandsScrollOffsetChanged = new EventSource<float>();
        public readonly EventSource<float> IslandsScrollFinished = new EventSource<float>();
        public readonly EventSource<float> IslandsScrollFinishing = new EventSource<float>();
    }
}
