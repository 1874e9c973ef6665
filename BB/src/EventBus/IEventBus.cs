/*
 * Event bus contract: handlers subscribe per event type, and events are either raised
 * synchronously or awaited. The generic constraints split the two paths, so IEventHandler works
 * only with IEventBusEvent and IAsyncEventHandler only with IEventBusAsyncEvent.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.EventBus.Handlers;

namespace BB.EventBus
{
    public interface IEventBus
    {
        void Subscribe<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent; 
        void Subscribe<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler) where TAsyncEvent : IEventBusAsyncEvent; 
 
        /// <summary>
        /// The SubscribeAsync variants take a cancellation token and return a task to await.
        /// </summary>
        Task SubscribeAsync<TEvent>(IEventHandler<TEvent> eventHandler, CancellationToken token) where TEvent : IEventBusEvent; 
        Task SubscribeAsync<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler, CancellationToken token) where TAsyncEvent : IEventBusAsyncEvent;

        void Unsubscribe<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent;
        void Unsubscribe<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler) where TAsyncEvent : IEventBusAsyncEvent; 
        
        void Raise<TEvent>(TEvent e) where TEvent : IEventBusEvent;
        Task RaiseAsync<TAsyncEvent>(TAsyncEvent e, CancellationToken token) where TAsyncEvent : IEventBusAsyncEvent;
    }
}
