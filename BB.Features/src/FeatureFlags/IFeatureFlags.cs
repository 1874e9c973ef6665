/*
 * Declares four feature flag contracts: a facade that answers flag queries and registers
 * observers, a holder that checks flags and sets any number of them at once, a registrar that
 * keeps observers and notifies them of changed flags, and a processor that takes a map from flag
 * name to bool.
 */
using System.Collections.Generic;

namespace BB.Features.FeatureFlags
{
    public interface IFeatureFlagsFacade
    {
        bool IsFeatureEnabled(string featureFlag);

        void RegisterObserver(IFeatureFlagsObserver observer);

        void UnregisterObserver(IFeatureFlagsObserver observer);
    }

    public interface IFeatureFlagsHolder
    {
        bool HasFeatureFlag(string featureFlag);

        IReadOnlyCollection<string> SetFeatureFlags(params string[] featureFlags);
    }

    public interface IFeatureFlagsObserverRegistrar
    {
        void Register(IFeatureFlagsObserver observer);

        void Unregister(IFeatureFlagsObserver observer);

        void NotifyChanged(IEnumerable<string> featureFlags);
    }

    public interface IFeatureFlagsProcessor
    {
        void Process(IDictionary<string, bool> featureFlags);
    }
}
