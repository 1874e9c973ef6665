/*
 * Blast reward view that exposes its IRewardsComponent as RewardComponent.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal interface IBlastRewardView: IContentView
    {
        IRewardsComponent RewardComponent { get; }
    }
}
