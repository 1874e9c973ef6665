using BB.Controllers;

namespace BB.App.Map.Events
{
    /// <summary>
    /// A map scroll event (edge reached or left, scroll clicked, scroll to a city), dispatched to
    /// the map controllers.
    /// </summary>
    public interface IMapScrollEvent : IEvent
    {
    }
}
