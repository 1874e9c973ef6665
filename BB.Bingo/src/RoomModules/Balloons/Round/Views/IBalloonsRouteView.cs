/*
 * Contract for a balloon route view: set up its item and pointer, fly and blow up the balloon
 * asynchronously, hide it, and report clicks through Clicked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Balloons.Round.Views
{
    internal interface IBalloonsRouteView : IContentView, IDisposable
    {
        event Action Clicked;

        void SetupView(IBalloonsItemView itemView);

        void SetupPointer(bool isPointerEnabled, float pointerShowAnimationValue, float pointerHideAnimationValue);

        Task LaunchBalloonAsync(int flyDurationMs, CancellationToken token);

        Task BlowUpBalloonAsync(CancellationToken token);

        void HideBalloon();

        void HideBalloonPointer();
    }
}
