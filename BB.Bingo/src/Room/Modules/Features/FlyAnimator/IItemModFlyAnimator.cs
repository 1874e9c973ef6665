/*
 * Disposable animator that plays a mod fly animation in a container node from its parameters,
 * cancellable by token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.FlyAnimator
{
    internal interface IItemModFlyAnimator : IDisposable
    {
        Task PlayModFlyAnimationAsync(ContainerNode animationNode, ItemModFlyAnimationParameters parameters, CancellationToken token);
    }
}
