/*
 * Per-tier reward component in the pre-round widget: a click event, a rewards component, a tooltip
 * placeholder and a credits value text. Its three state setters carry the same names as
 * HorseRaceTierState's members.
 */
using Monosyne.Actions;
using Monosyne.Scene.V3;
using BB.Features.Views.Components;
using System;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundTierRewardComponent
    {
        event Action Clicked;
        IRewardsComponent RewardsComponent { get; }
        ContainerNode TooltipPlaceholder { get; }
        void SetCreditsRewardValue(string value);
        void SetStateActive();
        void SetStateLocked();
        void SetStateCompleted();
    }
}
