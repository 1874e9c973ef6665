/*
 * Internal event for leaving the city, used through its single shared Default instance.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    internal class ExitCityEvent : IEvent
    {
        public static readonly IEvent Default = new ExitCityEvent();

        private ExitCityEvent() { }
    }
}
