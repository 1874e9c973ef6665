/*
 * Wraps one pickable crab: SetupView binds a crab view, Model holds its settable item data,
 * CrabNumber identifies it, and Clicked fires as an event. Reveal and hide animations come back as
 * actions, with separate start-game variants, while the teaser runs as a task under a token.
 */
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal interface IPickCrabItemComponent
    {
        event Action Clicked;

        int CrabNumber { get; }

        PickCrabItemModel Model { get; set; }

        IRewardsComponent RewardsComponent { get; }

        Vector2D[] RewardFlyPositions { get; }

        bool BlockEvents { get; set; }

        void SetupView(IPickCrabGameCrabView itemView);

        AbstractAction GetStartGameOpenRewardsAction();

        AbstractAction GetStartGameHideRewardsAction();

        AbstractAction GetOpenRewardsAction();

        AbstractAction GetHideRewardsAction();

        Task ShowTeaserAsync(CancellationToken token);
    }
}
