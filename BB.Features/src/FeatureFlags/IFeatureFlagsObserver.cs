/*
 * Declares an observer that filters flags by name and is told of changes.
 */
namespace BB.Features.FeatureFlags
{
    public interface IFeatureFlagsObserver
    {
        bool IsFeatureFlagObserved(string featureFlag);

        void OnFeatureFlagChanged(string featureFlag);
    }
}
