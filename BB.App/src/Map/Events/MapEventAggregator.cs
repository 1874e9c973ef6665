/*
 * Groups the map's event sources: map switch requests, animation requests, scroll-to-city requests
 * by city id, and a payload-less map-opened signal.
 */
using BB.App.Map.Sections;
using Core.Events;

namespace BB.App.Map.Events
{
    public class MapEventAggregator
    {
        public readonly EventSource<MapType> SwitchMap = new EventSource<MapType>();
        public readonly EventSource<MapAnimationContext> ShowAnimation = new EventSource<MapAnimationContext>();
        public readonly EventSource<int> ScrollToCity = new EventSource<int>();
        public readonly EventSource MapOpened = new EventSource();
    }
}
