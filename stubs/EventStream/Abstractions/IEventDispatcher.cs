// Replaces the EventStream library's dispatcher interface (stand-in written from the game's callers).
namespace EventStream.Abstractions
{
    /// <summary>
    /// Takes built events and delivers them, at once or in batches; Flush delivers what it holds.
    /// </summary>
    public interface IEventDispatcher
    {
        void Dispatch(Event @event);

        void Flush();
    }
}
