/*
 * Flying ticket view that exposes its fly duration in milliseconds and the interval action that
 * moves it.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpFlyingTicketView : IContentView, IDisposableOwner
    {
        float FlyDurationMs { get; }

        AbstractIntervalAction GetFlyAction();
    }
}
