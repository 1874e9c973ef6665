/*
 * Mini game complete popup contract exposing only a rewards component.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameCompletePopupComponent
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
