/*
 * A rewards section that is also a content view, the medium kind; adds no members.
 */
using BB.Assets;

namespace BB.Features.Rewards.Views
{
    public interface IMediumRewardsSection : IRewardsSection, IContentView
    {
    }
}
