/*
 * Tutorial view for the seeds menu. It highlights the menu through a dedicated render node and
 * returns a disposable, switches to a tutorial state, and can await a click on the plant button.
 */
namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.MonosyneExt.Scene.Renderers;

    internal interface IChefGardenSeedsMenuTutorialView
    {
        IDisposable HighlightMenu(DedicatedRenderNode dedicatedRenderNode);
        void ShowTutorialState();
        Task WaitForClickOnPlantButtonAsync(DedicatedRenderNode dedicatedRenderer, CancellationToken token);
    }
}
