/*
 * View contract for the world view. It exposes IslandsCanvas as a container node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.View
{
    public interface IWorldView : IContentView, IDisposableOwner
    {
        ContainerNode IslandsCanvas { get; }
    }
}
