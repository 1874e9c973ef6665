/*
 * A rewards section that is also a content view, the big kind; adds no members.
 */
using BB.Assets;

namespace BB.Features.Rewards.Views
{
    public interface IBigRewardsSection : IRewardsSection, IContentView
    {
    }
}
