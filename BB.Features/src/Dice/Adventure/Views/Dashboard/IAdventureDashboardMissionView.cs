/*
 * Declares a dashboard mission view that holds a layout element, a rewards component and a goal
 * icon that can be replaced through its setter. It takes its state and goal instructions from
 * outside, and raises MapButtonClicked from a button that callers can switch on and off.
 */
using BB.Assets;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Layout;
using System;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
    internal interface IAdventureDashboardMissionView : IContentView, IDisposableOwner
    {
        event Action MapButtonClicked;

        BoundsLayoutElementNode LayoutItem { get; }

        IAdventureDashboardGoalIconView GoalIcon { get; set; }

        IRewardsComponent RewardsComponent { get; }

        void SetState(MissionState state);

        void SetInstructions(int goalId);

        void EnableMapButton();

        void DisableMapButton();
    }
}
