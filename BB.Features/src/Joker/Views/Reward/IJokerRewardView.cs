using BB.Assets;

namespace BB.Features.Joker.Views.Reward
{
    /// <summary>
    /// The joker reward's view, loaded as a remote resource.
    /// </summary>
    internal interface IJokerRewardView : IContentView
    {
    }
}
