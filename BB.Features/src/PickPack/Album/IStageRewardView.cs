using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.PickPack.Album
{
    /// <summary>
    /// Rewards of one album stage, moved into the stage's reward placeholder.
    /// </summary>
    internal interface IStageRewardView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
