/*
 * A disposable balance widget that raises Clicked, exposes a countdown timer component and shows
 * an integer balance.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.PickCrab.PreRound.Views {
    internal interface IPickCrabPreRoundBalanceWidgetView : IContentView, IDisposableOwner, IDisposable {
        event Action Clicked;
        ITimerCountdownComponent TimerComponent { get; }
        void SetBalance(int balance);
    }
}
