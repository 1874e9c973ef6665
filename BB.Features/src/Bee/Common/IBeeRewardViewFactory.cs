/*
 * Creates bee reward views: a life view for an amount, and a fast-mode boost view at a given size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Bee.Common
{
    public interface IBeeRewardViewFactory
    {
        IContentView CreateLifeView(long amount);
        IContentView CreateFastModeBoostView(Size size);
    }
}
