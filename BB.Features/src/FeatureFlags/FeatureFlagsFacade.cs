/*
 * Puts the feature-flag holder and the observer registrar behind one interface. Flag queries and
 * observer registration are passed straight through. Process turns a map of client feature states
 * into the enabled set, stores it in the holder, and notifies observers only about flags whose
 * state changed.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FeatureFlags
{
    internal class FeatureFlagsFacade : IFeatureFlagsFacade, IFeatureFlagsProcessor
    {
        private readonly IFeatureFlagsHolder _holder;
        private readonly IFeatureFlagsObserverRegistrar _registrar;

        public FeatureFlagsFacade(IFeatureFlagsHolder holder, IFeatureFlagsObserverRegistrar registrar)
        {
            _holder = holder;
            _registrar = registrar;
        }

        public bool IsFeatureEnabled(string featureFlag)
        {
            return _holder.HasFeatureFlag(featureFlag);
        }

        public void RegisterObserver(IFeatureFlagsObserver observer)
        {
            _registrar.Register(observer);
        }

        public void UnregisterObserver(IFeatureFlagsObserver observer)
        {
            _registrar.Unregister(observer);
        }

        /// <summary>
        /// Only keys mapped to true count as enabled, so a key mapped to false is treated like an
        /// absent one. For example, {A:true, B:false} stores [A]. If the stored set does not
        /// change, observers are not called.
        /// </summary>
        public void Process(IDictionary<string, bool> clientFeatureStates)
        {
            var enabledFeatureFlags = clientFeatureStates
                .Where(kvp => kvp.Value)  // enabled
                .Select(kvp => kvp.Key)  // feature code
                .ToArray();
            var changedFeatureFlags = _holder.SetFeatureFlags(enabledFeatureFlags);
            
            if(changedFeatureFlags.Count > 0)
            {
                _registrar.NotifyChanged(changedFeatureFlags);
            }
        }
        
    }
}
