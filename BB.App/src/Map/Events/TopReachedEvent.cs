/*
 * Map scroll event with no payload; its type alone is the signal.
 */
using BB.Controllers;

namespace BB.App.Map.Events
{
    public class TopReachedEvent : IMapScrollEvent
    {
    }
}
