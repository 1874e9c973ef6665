namespace BB.EventBus
{
    /// <summary>
    /// An event that the event bus delivers to asynchronous handlers through RaiseAsync.
    /// </summary>
    public interface IEventBusAsyncEvent
    {
    }
}
