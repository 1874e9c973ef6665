using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Views
{
    /// <summary>
    /// Root view of the world screen: a container node whose only child is the islands canvas,
    /// which this view exposes and disposes.
    /// </summary>
    public class WorldView : ContentViewBase, IWorldView
    {
        private readonly ContainerNode _containerNode;

        public WorldView(Game game)
        {
            _containerNode = new ContainerNode(game, 1);
            IslandsCanvas = new ContainerNode(game, 0);
            
            _containerNode.AddChild(IslandsCanvas);
        }

        public override ContainerNode Content => _containerNode;

        public ContainerNode IslandsCanvas { get; }

        protected override void OnDispose()
        {
            // Removing with Dispose mode disposes the islands canvas. The outer container is not
            // disposed here.
            _containerNode.RemoveChild(IslandsCanvas, ComponentRemoveMode.Dispose);
        }
    }
}
