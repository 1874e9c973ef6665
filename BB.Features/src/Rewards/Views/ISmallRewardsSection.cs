/*
 * A rewards section that is also a content view, the small kind; adds no members.
 */
using BB.Assets;

namespace BB.Features.Rewards.Views
{
    public interface ISmallRewardsSection : IRewardsSection, IContentView
    {
    }
}
