/*
 * Event raised with the clicked city's id and the position where the click happened.
 */
using BB.Controllers;
using Monosyne;

namespace BB.App.Map.Events
{
    public class CityClickedEvent : IEvent
    {
        public readonly int Id;
        public readonly Vector2D Position;

        public CityClickedEvent(int id, Vector2D position)
        {
            Id = id;
            Position = position;
        }
    }
}
