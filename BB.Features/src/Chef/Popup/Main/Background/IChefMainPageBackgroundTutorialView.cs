/*
 * Tutorial hook that highlights nodes with a dedicated render node and returns a disposable.
 */
using System;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal interface IChefMainPageBackgroundTutorialView
    {
        IDisposable HighlightNodes(DedicatedRenderNode dedicatedRenderer);
    }
}
