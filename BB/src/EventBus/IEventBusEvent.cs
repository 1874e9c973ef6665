namespace BB.EventBus
{
    /// <summary>
    /// An event that the event bus delivers to synchronous handlers.
    /// </summary>
    public interface IEventBusEvent
    {
    }
}
