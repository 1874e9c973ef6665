/*
 * Balloon route view that is set up with a non-null item view and with pointer settings, and
 * raises Clicked. It launches its balloon over a flight time given in milliseconds and can blow it
 * up, both as non-null cancellable tasks, and it hides the balloon or its pointer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Balloons.Round.Views
{
    internal interface IBalloonsRouteView : IContentView
    {
        event Action Clicked;
        
        void SetupView([NotNull] IBalloonsItemView itemView);
        void SetupPointer(bool isPointerEnabled, float pointerShowAnimationValue, float pointerHideAnimationValue);
        [NotNull]
        Task LaunchBalloonAsync(int flyActionMs, CancellationToken token);
        [NotNull]
        Task BlowUpBalloonAsync(CancellationToken token);
        void HideBalloon();
        void HideBalloonPointer();
    }
}
