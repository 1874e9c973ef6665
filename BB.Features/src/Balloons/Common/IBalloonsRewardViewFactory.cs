/*
 * Builds the balloons boost reward view at a Size given by the caller.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Balloons.Common
{
    public interface IBalloonsRewardViewFactory
    {
        IContentView CreateBalloonsBoostRewardView(Size size);
    }
}
