/*
 * Tutorial view that highlights the tiers button in a dedicated render node and returns a
 * disposable.
 */
namespace BB.Features.Chef.Popup.Main.TiersButton
{
    using System;
    using BB.MonosyneExt.Scene.Renderers;

    internal interface IChefTiersButtonTutorialView
    {
        IDisposable HighlightButton(DedicatedRenderNode dedicatedRenderer);
    }
}
