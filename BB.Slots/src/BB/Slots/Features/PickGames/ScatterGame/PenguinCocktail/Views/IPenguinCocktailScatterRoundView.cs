/*
 * Extends the pick game round view with an intro button event, an instruction node and a read-only
 * map from pick action to prize node. It also adds an awaitable intro popup and background
 * blackout, popup setup from game state, and a pick sound per action.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views
{
    internal interface IPenguinCocktailScatterRoundView : IPickGameRoundView
    {
        event Action IntroButtonClicked;

        ControlNode Instruction { get; }
        IReadOnlyDictionary<PickAction, ControlNode> PrizeControls { get; }

        Task ShowIntroPopupAsync();
        void SetupPopup(GameStateModel state);
        Task BlackoutBackgroundAsync();
        void PlayPickSound(PickAction action);
    }
}
