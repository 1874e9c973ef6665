/*
 * Event with no data; handlers react to its type alone.
 */
using BB.Controllers;

namespace BB.Features.Passport.Popups.Inventory.Events
{
    public class CityPostcardsEvent : IEvent
    {
    }
}
