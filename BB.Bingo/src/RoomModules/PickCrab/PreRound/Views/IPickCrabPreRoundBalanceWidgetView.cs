/*
 * Balance widget contract: a click event, a countdown timer component, a setter for the shown
 * balance, and disposal.
 */
using BB.Bingo.RoomModules.PickCrab.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.PreRound.Views
{
    internal interface IPickCrabPreRoundBalanceWidgetView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable
    {
        event System.Action Clicked;
        Features.Views.Components.ITimerCountdownComponent TimerComponent { get; }
        void SetBalance(int balance);
    }
}
