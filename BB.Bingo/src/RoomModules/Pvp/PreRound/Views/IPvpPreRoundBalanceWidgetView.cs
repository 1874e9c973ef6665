/*
 * The Pvp pre-round balance widget shows a balance and a countdown timer, shows the highest
 * available arena by id or hides it, and raises Clicked.
 */
using BB.Assets;
using BB.Features.Views.Components;

using ContentSystem.Scenes;

using System;

namespace BB.Bingo.RoomModules.Pvp.PreRound.Views
{
    internal interface IPvpPreRoundBalanceWidgetView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        ITimerCountdownComponent TimerComponent { get; }

        void SetBalance(int balance);
        void ShowMaxAvailableArena(int arenaId);
        void HideAvailableArena();
    }
}
