/*
 * One lobby castle: an index, a price, a click event, its rewards and a not-enough-points tooltip.
 */
using BB.Features.Views.Components;
using System;

namespace BB.Features.PickCrab.Lobby.Resources.Components
{
    internal interface IPickCrabLobbyCastleComponent
    {
        event Action Clicked;

        int Index { get; }

        IRewardsComponent RewardsComponent { get; }

        ITooltipComponent NotEnoughPointsTooltipComponent { get; }

        void SetPrice(int price);
    }
}
