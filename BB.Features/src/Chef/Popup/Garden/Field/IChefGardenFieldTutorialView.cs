/*
 * Tutorial view for the garden field. It highlights the first spot through a dedicated render node
 * and returns a disposable, and it can await a click on that spot or the end of the watering
 * animation.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.MonosyneExt.Scene.Renderers;

    internal interface IChefGardenFieldTutorialView
    {
        IDisposable HighlightFirstSpot(DedicatedRenderNode dedicatedRenderer);
        Task WaitForClickOnFirstSpotAsync(DedicatedRenderNode dedicatedRenderer, CancellationToken token);
        Task WaitForWateringAnimationFinishedAsync();
    }
}
