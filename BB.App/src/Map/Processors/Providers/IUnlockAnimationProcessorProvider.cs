/*
 * Returns an array of unlock animation processors for one city id.
 */
using BB.App.Map.Processors.Animation;

namespace BB.App.Map.Processors.Providers
{
    public interface IUnlockAnimationProcessorProvider
    {
        IUnlockAnimationProcessor[] Create(int cityId);
    }
}
