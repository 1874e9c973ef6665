/*
 * Exposes a scene node. The covariant type parameter lets a source of ContainerNode be used where
 * a source of AbstractNode is expected.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    public interface INodeSource<out TNode> where TNode : AbstractNode
    {
        TNode Node { get; }
    }
}
