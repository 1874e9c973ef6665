// Replaces the EventStream library's stream interface (stand-in written from the game's callers).
namespace EventStream
{
    /// <summary>
    /// Takes events for delivery. SendAsync queues without waiting; Flush hands over everything
    /// queued; SendImmediatelyAsync does both for one event.
    /// </summary>
    public interface IEventStream
    {
        void SendAsync(Event eventToSend);

        void Flush();

        void SendImmediatelyAsync(Event eventToSend)
        {
            SendAsync(eventToSend);
            Flush();
        }
    }
}
