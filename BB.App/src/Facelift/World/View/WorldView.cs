/*
 * Root view of the world screen: a centered container holding the canvas the islands controller
 * draws into. Disposing removes and disposes that canvas along with its contents.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.View
{
    public class WorldView : ContentViewBase, IWorldView
    {
        private readonly ContainerNode _containerNode;

        public WorldView(Game game)
        {
            _containerNode = new ContainerNode(game, RenderAlignmentMode.Center);
            IslandsCanvas = new ContainerNode(game);
            _containerNode.AddChild(IslandsCanvas);
        }

        public override ContainerNode Content => _containerNode;

        public ContainerNode IslandsCanvas { get; }

        protected override void OnDispose()
        {
            _containerNode.RemoveChild(IslandsCanvas, ComponentRemoveMode.WithDispose);
        }
    }
}
