/*
 * Synchronous counterpart of the async handler: a priority plus untyped and typed Handle methods.
 */
namespace BB.EventBus.Handlers
{
    public interface IEventHandler
    {
        int Priority { get; }
        void Handle(object arg);
    }

    public interface IEventHandler<in T> : IEventHandler
    {
        void Handle(T arg);
    }
}
