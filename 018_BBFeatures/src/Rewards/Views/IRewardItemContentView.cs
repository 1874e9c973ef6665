using BB.Assets;

namespace BB.Features.Rewards.Views
{
    /// <summary>
    /// A reward's view made from its own scene (a reward item, a smiley, a free round per mode).
    /// </summary>
    public interface IRewardItemContentView : IContentView
    {
    }
}
