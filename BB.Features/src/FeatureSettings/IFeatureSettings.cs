/*
 * Declares one read-only flag reporting whether a feature is active.
 */
namespace BB.Features.FeatureSettings
{
    public interface IFeatureSettings
    {
        bool IsFeatureActive { get; }

    }
}
