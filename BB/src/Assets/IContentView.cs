using System;
using BB.MemoryTracking;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Assets
{
    /// <summary>
    /// A view over a scene node. Disposing the view disposes the node and what it owns.
    /// </summary>
    public interface IContentView : IDisposableOwner, IDisposable, IDisposed
    {
        ContainerNode Content { get; }
    }
}
