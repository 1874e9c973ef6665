/*
 * Holds one shared event source that carries OverlayType values to its subscribers.
 */
using Core.Events;

namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal class TutorialEventAggregator
    {
        public readonly EventSource<OverlayType> OverlaySet = new EventSource<OverlayType>();
    }
}
