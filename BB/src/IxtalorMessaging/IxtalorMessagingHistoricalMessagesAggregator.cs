/*
 * Buffers messages of a type from the messaging listener while no handler here is subscribed to
 * that type, and hands them out later. StartRecordingMessages hooks the listener, and each
 * incoming message goes to the current subscribers of its type or is stored if there are none.
 * Subscribe registers handlers, and ReplayMessages drains the stored list into one handler. Both
 * stores are concurrent dictionaries of lists keyed by type, and each list is locked on itself
 * while it is read or changed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BB.Logging;
using BB.Utils;
using Core.Utils;
using XLog;
using Logger = XLog.Logger;

namespace BB.IxtalorMessaging
{
    public class IxtalorMessagingHistoricalMessagesAggregator : IIxtalorMessagingHistoricalMessagesAggregator
    {
        private readonly IIxtalorMessagingListener _listener;
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, List<object>> _messagesStore = new System.Collections.Concurrent.ConcurrentDictionary<string, List<object>>();
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, List<object>> _subscribersStore = new System.Collections.Concurrent.ConcurrentDictionary<string, List<object>>();

        public IxtalorMessagingHistoricalMessagesAggregator(IIxtalorMessagingListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// Disposing the result ends the listener subscription and drops any messages still stored
        /// for this type.
        /// </summary>
        public IDisposable StartRecordingMessages<T>(string type, IxtalorMessagingSubscriptionType subscriptionType)
        {
            var list = _messagesStore.GetOrAdd(type, new List<object>());
            var action = GetHandler<T>(type, subscriptionType, list);
            var subscription = _listener.Subscribe(type, action);

            return new Disposable(() =>
            {
                subscription.Dispose();
                _messagesStore.TryRemove(type, out var _);
            });
        }

        public IDisposable Subscribe<T>(string type, Action<T> action)
        {
            var list = _subscribersStore.GetOrAdd(type, new List<object>());

            lock (list)
            {
                list.Add(action);
            }

            // The type's list stays in the store after removal. An empty list makes dispatch
            // report the message as unhandled, so it is stored again.
            return new Disposable(() =>
            {
                lock (list)
                {
                    list.Remove(action);
                }
            });
        }

        public IDisposable SubscribeWithReplay<T>(string type, Action<T> action)
        {
            // Registering before replaying means a message that arrives once the action is in the
            // list goes straight to it instead of into the store.
            var subscription = Subscribe(type, action);
            ReplayMessages(type, action);
            return subscription;
        }

        /// <summary>
        /// Returns false when no recording exists for the type or nothing is stored. Otherwise it
        /// takes a snapshot and empties the store, so each message is replayed at most once, then
        /// runs the action outside the lock.
        /// </summary>
        public bool ReplayMessages<T>(string type, Action<T> action)
        {
            var hasMessages = _messagesStore.TryGetValue(type, out var messages);

            if (hasMessages)
            {
                object[] messagesSnapshot;
                lock (messages)
                {
                    messagesSnapshot = messages.ToArray();
                    messages.Clear();
                }

                if (messagesSnapshot.IsNullOrEmpty())
                {
                    return false;
                }

                ReplayMessagesWithAction(messagesSnapshot, action);
            }

            return hasMessages;
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorMessagingHistoricalMessagesAggregator), LogCategory.Ixtalor);

        private static void ReplayMessagesWithAction<T>(object[] messages, Action<T> action)
        {
            foreach (var message in messages)
            {
                if (message is T messageObj)
                {
                    Log.TraceFormat("Replaying message of type {0}.", typeof(T));
                    action.Invoke(messageObj);
                }
                else
                {
                    // A message that is not a T is logged and skipped. It has already been cleared
                    // from the store.
                    Log.Error($"Developer error. Message type mismatches with requested replay action type. Type {typeof(T)}.");
                }
            }
        }

        private static void DispatchMessageToSubscribers<T>(T message, object[] subscribers, IxtalorMessagingSubscriptionType subscriptionType)
        {
            // With LastSubscriberGetsMessage, only the most recently added subscriber in the
            // snapshot gets the message: with handlers A then B added, only B runs. Any other
            // subscription type reaches all of them in order.
            if (subscriptionType == IxtalorMessagingSubscriptionType.LastSubscriberGetsMessage)
            {
                var lastSubscriber = subscribers[subscribers.Length - 1];
                DispatchMessageToSubscriber(message, lastSubscriber);
                return;
            }

            foreach (var subscriber in subscribers)
            {
                DispatchMessageToSubscriber(message, subscriber);
            }
        }

        private static void DispatchMessageToSubscriber<T>(T message, object subscriber)
        {
            if (subscriber is Action<T> action)
            {
                Log.TraceFormat("Dispatching message of type {0}.", typeof(T));
                action.Invoke(message);
            }
            else
            {
                Log.Error($"Developer error. Subscription type mismatches with requested message type. Type {typeof(T)}.");
            }
        }

        private Action<T> GetHandler<T>(string type, IxtalorMessagingSubscriptionType subscriptionType, List<object> messagesList)
        {
            return message =>
            {
                // A message counts as handled only if the snapshot held at least one subscriber.
                // Otherwise it is appended to this type's store for later replay.
                var wasHandled = DispatchMessage(type, message, subscriptionType);

                if (!wasHandled)
                {
                    Log.TraceFormat("Store message of type {0}.", type);
                    lock (messagesList)
                    {
                        messagesList.Add(message);
                    }
                }
            };
        }

        private bool DispatchMessage<T>(string type, T message, IxtalorMessagingSubscriptionType subscriptionType)
        {
            var hasSubscribers = _subscribersStore.TryGetValue(type, out var subscribers);

            if (hasSubscribers)
            {
                object[] subscribersSnapshot;
                lock (subscribers)
                {
                    // Copying under the lock lets handlers run, subscribe or unsubscribe without
                    // holding it.
                    subscribersSnapshot = subscribers.ToArray();
                }

                if (subscribersSnapshot.IsNullOrEmpty())
                {
                    return false;
                }

                DispatchMessageToSubscribers(message, subscribersSnapshot, subscriptionType);
            }

            return hasSubscribers;
        }
    }
}
