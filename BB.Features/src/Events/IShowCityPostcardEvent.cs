/*
 * Event carrying a city id and an AutoLoad flag.
 */
namespace BB.Features.Events
{
    using BB.Controllers;

    public interface IShowCityPostcardEvent : IEvent
    {
        int CityId { get; }

        bool AutoLoad { get; }
    }
}
