/*
 * Event with no payload that signals a return to the slots map.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class ReturnToSlotsMapEvent : IEvent { }
}
