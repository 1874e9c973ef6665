/*
 * Root world view that exposes the container node the islands are placed in.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Views
{
    public interface IWorldView : IContentView
    {
        ContainerNode IslandsCanvas { get; }
    }
}
