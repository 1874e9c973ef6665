/*
 * Synchronous subject: adds and removes untyped handlers and notifies them with an object event.
 */
using BB.EventBus.Handlers;

namespace BB.EventBus.Subjects
{
    public interface IEventSubject
    {
        void AddHandler(IEventHandler handler);
        void RemoveHandler(IEventHandler handler);

        void Notify(object e);
    }
}
