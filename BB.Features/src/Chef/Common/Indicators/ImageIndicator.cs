/*
 * Loads a remote image into a container node. The constructor creates a remote resource node with
 * the container's bounding rectangle and adds it as a child. SetPath then changes which resource
 * that child shows.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators.Base;
using BB.Features.Resources.Remote;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class ImageIndicator : NodeIndicatorBase<ContainerNode>
    {
        protected readonly RemoteResourceNode<RemoteResourceContentView> RemoteResourceNode;

        public ImageIndicator(AbstractNode rootNode, string nodeId, IRemoteResourceLoader loader) : base(rootNode, nodeId)
        {
            RemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(rootNode.Game, loader, true)
            {
                BoundingRect = Node.BoundingRect
            };
            Node.AddChild(RemoteResourceNode);
        }

        public void SetPath(string imagePath)
        {
            RemoteResourceNode.Path = imagePath;
        }
    }
}
