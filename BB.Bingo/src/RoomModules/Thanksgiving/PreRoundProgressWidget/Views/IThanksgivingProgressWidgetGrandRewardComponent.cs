/*
 * Exposes a grand reward component whose single member is its rewards component.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingProgressWidgetGrandRewardComponent
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
