/*
 * Base for synchronous handlers. It keeps the Priority used for ordering and casts the untyped
 * Handle argument to T before calling the typed overload.
 */
namespace BB.EventBus.Handlers
{
    internal abstract class EventHandler<T> : IEventHandler<T>
    {
        protected EventHandler(int priority)
        {
            Priority = priority;
        }
        
        public int Priority { get; }

        public abstract void Handle(T arg);

        public void Handle(object arg)
        {
            Handle((T)arg);
        }
    }
}
