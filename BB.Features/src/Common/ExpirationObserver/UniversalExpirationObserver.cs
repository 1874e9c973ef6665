/*
 * Watches a set of expirable items with one countdown aimed at the earliest expiration time. Add
 * ignores items that have already expired or are already present, and retargets the countdown when
 * a new item expires sooner. When the countdown stops, every item whose time has passed is
 * removed, the countdown is aimed at the next earliest remaining item, and Expired is raised for
 * each removed item. A lock guards the list and the earliest-item field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Utils;
using Monosyne;
using XLog;

namespace BB.Features.Common.ExpirationObserver
{
    public sealed class UniversalExpirationObserver<T> : IExpirationObserver<T>, IDisposable
        where T : IExpirable 
    {
        // [Fields & Constants]
        // --------------------------------------------------
        private readonly List<T> _observableItems;
        private readonly Countdown _countdown;
        private readonly object _collectionLock;

        /// <summary>
        /// Meaningful only while the list is non-empty; it returns to default when everything
        /// expires.
        /// </summary>
        private T _closestExpireItem;

        //--------------------------------------------------
        public event Action<T> Expired = a => { };
        //--------------------------------------------------


        // -------------------------------------------------- 
        // [Constructors & Destructors]
        public UniversalExpirationObserver(IFramePulse framePulse)
        {
            _observableItems = new List<T>();

            _countdown = new Countdown(framePulse, 1000, 1000);
            _countdown.Stopped += OnCountdownStopped;

            _collectionLock = new object();
        }


        // [Methods - public] 
        // --------------------------------------------------
        public void Add(T item)
        {
            lock (_collectionLock)
            {
                if (item.ExpirationTime <= Time.Now || _observableItems.Contains(item))
                {
                    return;
                }

                _observableItems.Add(item);
                // The Count == 1 test comes first because _closestExpireItem is default when the
                // list was empty. For example, with one item due at 10:05, adding one due at 10:02
                // retargets the countdown to 10:02.
                if (_observableItems.Count == 1 || _closestExpireItem.ExpirationTime > item.ExpirationTime)
                {
                    _closestExpireItem = item;
                    RestartTimer(item.ExpirationTime);
                }
            }
        }
        
        public void Dispose()
        {
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
        }


        // [Event Handlers]
        // --------------------------------------------------
        private void OnCountdownStopped(TimeSpan a)
        {
            var expiredItems = new List<T>();
            lock (_collectionLock)
            {
                var now = Time.Now;
                foreach (var item in _observableItems)
                {
                    if (item.ExpirationTime <= now)
                    {
                        expiredItems.Add(item);
                    }
                }

                // Equal counts mean every item expired, which includes the empty case, so First
                // below runs only when at least one item remains.
                if (expiredItems.Count != _observableItems.Count)
                {
                    foreach (var expiredItem in expiredItems)
                    {
                        _observableItems.Remove(expiredItem);
                    }
                    
                    _closestExpireItem = _observableItems.First();
                    foreach (var item in _observableItems)
                    {
                        if (item.ExpirationTime < _closestExpireItem.ExpirationTime)
                        {
                            _closestExpireItem = item;
                        }
                    }

                    RestartTimer(_closestExpireItem.ExpirationTime);
                }
                else
                {
                    _observableItems.Clear();
                    _closestExpireItem = default(T);
                }
            }

            // Raised after leaving the lock, so handler code does not run while other callers of
            // Add wait on it.
            foreach (var item in expiredItems)
            {
                Expired(item);
            }
        }

        private void RestartTimer(DateTime zeroTime)
        {
            _countdown.Reset();
            _countdown.Start(zeroTime);
        }
    }
}
