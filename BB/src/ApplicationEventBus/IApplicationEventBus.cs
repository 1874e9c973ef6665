using BB.EventBus;

namespace BB.ApplicationEventBus
{
    /// <summary>
    /// The application-wide event bus.
    /// </summary>
    public interface IApplicationEventBus : IEventBus
    {
    }
}
