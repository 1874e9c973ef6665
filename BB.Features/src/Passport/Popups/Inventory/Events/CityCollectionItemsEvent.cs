/*
 * Carries the id of the city whose postcard was clicked.
 */
using BB.Controllers;

namespace BB.Features.Passport.Popups.Inventory.Events
{
    public class CityCollectionItemsEvent : IEvent
    {
        public int CityId;
    }
}
