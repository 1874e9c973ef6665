using BB.Assets;

namespace BB.Features.Rewards.Views
{
    /// <summary>
    /// The turn-in bonus reward, whose tooltip opens on a tap.
    /// </summary>
    public interface ITurnInRewardView : IContentView
    {
    }
}
