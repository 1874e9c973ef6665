/*
 * Watering tutorial view. Waiting for a water button click and highlighting nodes both take a
 * DedicatedRenderNode. HighlightNodes returns an IDisposable for the caller to dispose.
 */
namespace BB.Features.Chef.Popup.Garden.Watering
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.MonosyneExt.Scene.Renderers;

    internal interface IChefGardenWateringTutorialView
    {
        void BlinkWaterButton();

        Task WaitForClickOnWaterButtonAsync(DedicatedRenderNode dedicatedRender, CancellationToken token);

        IDisposable HighlightNodes(DedicatedRenderNode dedicatedRender);
    }
}
