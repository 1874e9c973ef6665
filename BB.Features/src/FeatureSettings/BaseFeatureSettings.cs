/*
 * Base class for feature settings; only subclasses can set the active state.
 */
namespace BB.Features.FeatureSettings
{
    public abstract class BaseFeatureSettings
    {
        public bool IsFeatureActive { get; protected set;}
    }
}
