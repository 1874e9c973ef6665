using BB.Controllers;

namespace BB.Features.City.Events
{
    /// <summary>
    /// Triggered when a city is loaded.
    /// </summary>
    public class CityLoadedEvent : IEvent
    {
        /// <summary>
        /// Carries no data, so one shared instance serves every raise.
        /// </summary>
        public static readonly CityLoadedEvent Default = new CityLoadedEvent();

        private CityLoadedEvent()
        { }
    }
}
