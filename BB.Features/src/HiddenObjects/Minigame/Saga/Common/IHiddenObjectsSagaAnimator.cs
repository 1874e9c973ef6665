/*
 * Animates a level's appearance on the saga popup for a level number and returns a BB.Utils async
 * disposable, which the caller disposes.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.HiddenObjects.Minigame.Saga.Views;
    using BB.Utils;

    internal interface IHiddenObjectsSagaAnimator
    {
        Task<IAsyncDisposable> AnimateLevelAppearanceAsync(IHiddenObjectsSagaPopupView sagaPopupView, int levelNumber, CancellationToken token);
    }
}
