/*
 * Disposable holder whose HighlightScene takes target nodes and returns its own separate
 * IDisposable.
 */
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal interface IHighlightedSceneHolder : IDisposable
    {
        IDisposable HighlightScene(AbstractNode[] highlightTargets);
    }
}
