using BB.Assets;

namespace BB.Features.Rewards.Views
{
    /// <summary>
    /// The icon of a reward, made from a scene of the reward's own type.
    /// </summary>
    public interface IRewardItemContentView : IContentView
    {
    }
}
