/*
 * Holds the observers of feature-flag changes and sends each change only to observers that say
 * they watch that flag. Every access to the list locks on the list itself, and Dispose empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FeatureFlags
{
    internal class FeatureFlagsObserverRegistrar : IFeatureFlagsObserverRegistrar, IDisposable
    {
        private readonly List<IFeatureFlagsObserver> _observers;

        public FeatureFlagsObserverRegistrar()
        {
            _observers = new List<IFeatureFlagsObserver>();
        }
        
        public void Register(IFeatureFlagsObserver observer)
        {
            lock (_observers)
            {
                _observers.Add(observer);
            }
        }
        
        public void Unregister(IFeatureFlagsObserver observer)
        {
            lock (_observers)
            {
                _observers.Remove(observer);
            }
        }

        /// <summary>
        /// Notification runs over a copy of the list taken under the lock, and the observer
        /// callbacks run outside the lock. Because of this, an observer can register or unregister
        /// during a callback without disturbing the loop. Calls go flag by flag, and each flag is
        /// offered to every observer in registration order.
        /// </summary>
        public void NotifyChanged(IEnumerable<string> featureFlags)
        {
            IFeatureFlagsObserver[] observersSnapshot;
            lock (_observers)
            {
                observersSnapshot = _observers.ToArray();
            }
            
            if (observersSnapshot.Length == 0)
                return;

            foreach (var featureFlag in featureFlags)
            {
                foreach (var observer in observersSnapshot)
                {
                    if (observer.IsFeatureFlagObserved(featureFlag))
                    {
                        observer.OnFeatureFlagChanged(featureFlag);
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (_observers)
            {
                _observers.Clear();
            }
        }
    }
}
