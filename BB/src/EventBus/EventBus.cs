/*
 * Routes events by event type to subject objects that hold the handlers, with synchronous and
 * async subjects kept in separate dictionaries. Each public method hands its work to the
 * IThreadEnvironment, and only the private methods passed there read or change the dictionaries. A
 * subject is made on the first subscribe or raise for a type. It is taken from the container by
 * key when one is registered there, or is a default subject otherwise. The Async variants return
 * the environment's task, so a caller can await until the subscription or notification has run.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using BB.EventBus.Handlers;
using BB.EventBus.Subjects;
using BB.Utils;
using Core.Threading;
using Ioc;
using Task = System.Threading.Tasks.Task;

namespace BB.EventBus
{
    public class EventBus : IEventBus
    {
        private readonly IThreadEnvironment _environment;
        private readonly IContainer _container;
        /// <summary>
        /// Subjects stay for the bus's lifetime, and unsubscribing the last handler leaves the
        /// subject in place.
        /// </summary>
        private readonly Dictionary<string, IAsyncEventSubject> _asyncSubjects = new Dictionary<string, IAsyncEventSubject>();
        private readonly Dictionary<string, IEventSubject> _subjects = new Dictionary<string, IEventSubject>();

        public EventBus(IThreadEnvironment environment, IContainer container)
        {
            _environment = environment;
            _container = container;
        }

        public void Subscribe<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent
        {
            // Returns nothing to await. SubscribeAsync returns the environment's task instead, for
            // callers that must know registration has happened before raising.
            _environment.Marshal(() => SubscribeInternal(eventHandler));
        }

        public void Subscribe<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler) where TAsyncEvent : IEventBusAsyncEvent
        {
            _environment.Marshal(() => SubscribeInternal(eventHandler));
        }

        public Task SubscribeAsync<TEvent>(IEventHandler<TEvent> eventHandler, CancellationToken token) where TEvent : IEventBusEvent
        {
            return _environment.MarshalAndAwaitAsync(() => SubscribeInternal(eventHandler), token);
        }

        public Task SubscribeAsync<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler, CancellationToken token) where TAsyncEvent : IEventBusAsyncEvent
        {
            return _environment.MarshalAndAwaitAsync(() => SubscribeInternal(eventHandler), token);
        }

        public void Unsubscribe<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent
        {
            _environment.Marshal(() => UnsubscribeInternal(eventHandler));
        }

        public void Unsubscribe<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler)
            where TAsyncEvent : IEventBusAsyncEvent
        {
            _environment.Marshal(() => UnsubscribeInternal(eventHandler));
        }

        public void Raise<TEvent>(TEvent e) where TEvent : IEventBusEvent
        {
            _environment.Marshal(() => RaiseInternal(e));
        }

        public Task RaiseAsync<TAsyncEvent>(TAsyncEvent e, CancellationToken token) where TAsyncEvent : IEventBusAsyncEvent
        {
            // The token goes to the environment and also to the subject, which decides how
            // notification stops between handlers.
            return _environment.MarshalAndAwaitAsync(() => RaiseInternalAsync(e, token), token);
        }

        private void UnsubscribeInternal<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler) where TAsyncEvent : IEventBusAsyncEvent
        {
            var key = GetKey<TAsyncEvent>();
            // Unsubscribing from a type that never had a subject is a no-op.
            if (_asyncSubjects.TryGetValue(key, out var subject))
            {
                subject.RemoveHandler(eventHandler);
            }
        }

        private void UnsubscribeInternal<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent
        {
            var key = GetKey<TEvent>();
            if (_subjects.TryGetValue(key, out var subject))
            {
                subject.RemoveHandler(eventHandler);
            }
        }

        private void SubscribeInternal<TEvent>(IEventHandler<TEvent> eventHandler) where TEvent : IEventBusEvent
        {
            var key = GetKey<TEvent>();

            if (!_subjects.TryGetValue(key, out var subject))
            {
                subject = GetSubject<TEvent>(key);

                _subjects.Add(key, subject);
            }

            subject.AddHandler(eventHandler);
        }

        private void SubscribeInternal<TAsyncEvent>(IAsyncEventHandler<TAsyncEvent> eventHandler) where TAsyncEvent : IEventBusAsyncEvent
        {
            var key = GetKey<TAsyncEvent>();

            if (!_asyncSubjects.TryGetValue(key, out var subject))
            {
                subject = GetAsyncSubject<TAsyncEvent>(key);

                _asyncSubjects.Add(key, subject);
            }

            subject.AddHandler(eventHandler);
        }

        private void RaiseInternal<TEvent>(TEvent e) where TEvent : IEventBusEvent
        {
            var key = GetKey<TEvent>();

            // Raising with no subscribers still creates and stores the subject. A keyed subject
            // such as HistoricalEventSubject can therefore keep events for handlers that subscribe
            // later.
            if (!_subjects.TryGetValue(key, out var subject))
            {
                subject = GetSubject<TEvent>(key);

                _subjects.Add(key, subject);
            }

            subject.Notify(e);
        }

        private Task RaiseInternalAsync<TAsyncEvent>(TAsyncEvent e, CancellationToken token) where TAsyncEvent : IEventBusAsyncEvent
        {
            var key = GetKey<TAsyncEvent>();

            if (!_asyncSubjects.TryGetValue(key, out var subject))
            {
                subject = GetAsyncSubject<TAsyncEvent>(key);

                _asyncSubjects.Add(key, subject);
            }

            return subject.NotifyAsync(e, token);
        }

        private IEventSubject GetSubject<TEvent>(string key) where TEvent : IEventBusEvent
        {
            // A subject registered in the container under the event's key replaces the default.
            // For example, registering a HistoricalEventSubject under that key gives the event
            // replay.
            var subject = _container.TryResolveKeyed<IEventSubject>(key);
            return subject ?? new EventSubject<TEvent>();
        }

        private IAsyncEventSubject GetAsyncSubject<TAsyncEvent>(string key) where TAsyncEvent : IEventBusAsyncEvent
        {
            var subject = _container.TryResolveKeyed<IAsyncEventSubject>(key);
            // Async events default to PriorityAsyncEventSubject, which awaits handlers one after
            // another.
            return subject ?? new PriorityAsyncEventSubject<TAsyncEvent>();
        }

        private static string GetKey<TEvent>()
        {
            // The key is Type.FullName, for example "BB.Foo.SavedEvent" for a type SavedEvent in
            // namespace BB.Foo. Container registrations must use this exact string.
            return typeof(TEvent).FullName;
        }
    }
}
