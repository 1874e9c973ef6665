/*
 * Declares the map popup, which has a unit result and can be cancelled. It exposes an array of
 * rewards components and is told the index of the current mission.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Dice.Common.Views.Popups
{
    internal interface IDiceMapPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        IRewardsComponent[] RewardsComponents { get; }

        void SetCurrentMission(int currentMissionIndex);
    }
}
