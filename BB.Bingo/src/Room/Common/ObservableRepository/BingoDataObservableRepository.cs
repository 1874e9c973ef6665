/*
 * Stores observable items under string keys and turns each item's PropertyChanged into a per-key
 * event that callers subscribe to by key. Three dictionaries share one lock: the items, the
 * per-key EventSource, and the handle that detaches each item's handler. Event sources are created
 * on first use and never removed, so a subscription works before its item is added and survives
 * the item's removal. Removing an item only detaches its handler, so later changes to that item no
 * longer reach the key's subscribers.
 */
using System;
using System.Collections.Generic;
using BB.Logging;
using BB.Utils;
using Core.Events;
using Monosyne.Utils;
using XLog;

namespace BB.Bingo.Room.Common.ObservableRepository
{
    /// <summary>
    /// Class works like dictionary of observable items where keys are strings.
    /// </summary>
    internal class BingoDataObservableRepository : IBingoDataObservableRepository
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BingoDataObservableRepository", LogCategory.Bingo);
        
        private readonly Dictionary<string, IObservableItem> _typeKeyValueMap;
        private readonly Dictionary<string, EventSource> _typeKeySubscriptionMap;
        /// <summary>
        /// Holds one handle per stored key, created in Add and disposed in Remove, so its keys
        /// match those of _typeKeyValueMap.
        /// </summary>
        private readonly Dictionary<string, IDisposable> _typeUnsubscribeMap;
        private readonly object _observableRepositorySyncRoot = new object();
        
        public BingoDataObservableRepository()
        {
            _typeKeyValueMap = new Dictionary<string, IObservableItem>();
            _typeKeySubscriptionMap = new Dictionary<string, EventSource>();
            _typeUnsubscribeMap = new Dictionary<string, IDisposable>();
        }

        public void Add<TValue>(string key, TValue value) where TValue : IObservableItem
        {
            lock (_observableRepositorySyncRoot)
            {
                // Dictionary.Add throws on a duplicate key, so a key must be removed before it can
                // be added again. The throw happens before any handler is attached.
                _typeKeyValueMap.Add(key, value);
                SubscribeOnValuePropertyChanged(key, value);
            }
            
            Log.Info($"Value was added by key '{key}'.");
        }

        public bool Remove(string key)
        {
            lock (_observableRepositorySyncRoot)
            {
                if (_typeKeyValueMap.Remove(key))
                {
                    // Disposing the handle detaches the item's PropertyChanged handler, while the
                    // key's EventSource and its subscribers stay in place.
                    _typeUnsubscribeMap[key].Dispose();
                    _typeUnsubscribeMap.Remove(key);
                    Log.Info($"Value was removed by key '{key}'.");
                    return true;
                }
            }

            Log.Info($"Removing value by key '{key}' failed (key not found).");
            return false;
        }

        public bool TryGetValue<TValue>(string key, out TValue value)
        {
            lock (_observableRepositorySyncRoot)
            {
                // A stored item of a different type counts as a miss: value becomes default, the
                // result is false, and the log reports a missing key.
                if (_typeKeyValueMap.TryGetValue(key, out IObservableItem result) && result is TValue tResult)
                {
                    value = tResult;
                    Log.Info($"Value was got by key '{key}'.");
                    return true;
                }
            }

            value = default(TValue);
            Log.Info($"Value wasn't got. '{key}' key not found.");
            return false;
        }

        public void Subscribe(string key, Action action)
        {
            GetEventSource(key).Subscribe(action);
        }
        
        public void Unsubscribe(string key, Action action)
        {
            GetEventSource(key).Unsubscribe(action);
        }

        private void SubscribeOnValuePropertyChanged<TValue>(string key, TValue value) where TValue : IObservableItem
        {
            // The handler looks up the EventSource on each raise instead of capturing it.
            // GetEventSource takes the lock and returns, so Raise and the subscribers run without
            // the lock held.
            Action onPropertyChanged = () => GetEventSource(key).Raise();
            value.PropertyChanged += onPropertyChanged;
            // Removing this same delegate instance later detaches exactly this handler.
            var unsubscribe = new DisposableSource(() => value.PropertyChanged -= onPropertyChanged);
            _typeUnsubscribeMap.Add(key, unsubscribe);
        }
        
        /// <summary>
        /// Creates the source on first use, so Subscribe, Unsubscribe and change notifications for
        /// a key all reach the same instance.
        /// </summary>
        private EventSource GetEventSource(string key)
        {
            lock (_observableRepositorySyncRoot)
            {
                if (_typeKeySubscriptionMap.TryGetValue(key, out EventSource eventSource) == false)
                {
                    eventSource = new EventSource();
                    _typeKeySubscriptionMap[key] = eventSource;
                }

                return eventSource;    
            }
        }
    }
}
