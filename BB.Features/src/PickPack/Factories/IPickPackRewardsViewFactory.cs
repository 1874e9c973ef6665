/*
 * Synchronously creates a points reward view for a theme at a given size.
 */
using BB.Features.Models.Rewards;
using BB.Assets;
using Monosyne;

namespace BB.Features.PickPack.Factories
{
    public interface IPickPackRewardsViewFactory
    {
        IContentView CreatePointsRewardView(string themeName, Size size);
    }
}
