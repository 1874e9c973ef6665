/*
 * Exposes the rewards component of the compact pre-round widget's grand reward.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundWidgetGrandRewardComponent
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
