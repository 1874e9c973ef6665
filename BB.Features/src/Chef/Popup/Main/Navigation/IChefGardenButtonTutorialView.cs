/*
 * Declares a tutorial highlight on the garden button that returns an IDisposable the caller owns.
 */
using System;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IChefGardenButtonTutorialView
    {
        IDisposable HighlightButton(DedicatedRenderNode dedicatedRenderer);
    }
}
