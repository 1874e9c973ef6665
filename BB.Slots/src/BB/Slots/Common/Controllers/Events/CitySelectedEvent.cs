/*
 * Stateless event with one shared Default instance; the preloader bubbles it once room settings
 * load successfully.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class CitySelectedEvent : IEvent
    {
        public static readonly IEvent Default = new CitySelectedEvent();

        private CitySelectedEvent()
        {
        }
    }
}
