/*
 * Jackpot wheel preloader: a cancellable content view with a Unit result. It has async play and
 * stop, attached fireworks views, and handlers for an upward animation event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    interface IJackpotWheelPreloaderView : IContentViewWithResult<Unit>, ICancallable
    {
        Task PlayAsync(CancellationToken token);
        Task StopAsync(CancellationToken token);
        void AddFireworks(IJackpotWheelFireworksView fireworksView);
        void AddUpwardAnimationHandler(Action<Event> handler);
    }
}
