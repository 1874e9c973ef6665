/*
 * Disposable presenter for one balloon identified by its uuid. It launches the balloon into a
 * non-null placeholder and returns a task with a bool result, and it hides the balloon or its
 * pointer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.Round
{
    internal interface IBalloonPresenter : IDisposable
    {
        string BalloonUuid {get;}
        Task<bool> LaunchBalloonAsync([NotNull] ContainerNode placeholder, CancellationToken token);
        void HideBalloon();
        void HideBalloonPointer();
    }
}
