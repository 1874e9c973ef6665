using BB.Controllers;

namespace BB.Features.City.Events
{
    /// <summary>
    /// Triggered when a city has to be loaded
    /// </summary>
    public class LoadCityAsyncEvent : AsyncEvent
    {
        /// <summary>
        /// An Id of a city being loaded
        /// </summary>
        public readonly int CityId;

        /// <summary>
        /// The id is fixed at construction and cannot change while the load runs.
        /// </summary>
        public LoadCityAsyncEvent(int cityId)
        {
            CityId = cityId;
        }
    }
}
