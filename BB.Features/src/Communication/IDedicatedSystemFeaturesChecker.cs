/*
 * Reports as a bool whether only system features are in effect.
 */
namespace BB.Features.Communication
{
    public interface IDedicatedSystemFeaturesChecker
    {
        bool AreSystemFeaturesOnly();
    }
}
