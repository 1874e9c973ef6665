/*
 * Creates the progress boost reward view at a given size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Thanksgiving.Common
{
    public interface IThanksgivingRewardViewFactory
    {
        IContentView CreateProgressBoostView(Size size);
    }
}
