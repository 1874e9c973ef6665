// Replaces the EventStream library's interceptor interface (stand-in written from the game's callers).
namespace EventStream
{
    /// <summary>
    /// Sees each built event before it is dispatched and returns the event to send; null drops it.
    /// </summary>
    public interface IEventInterceptor
    {
        Event Process(Event @event);
    }
}
