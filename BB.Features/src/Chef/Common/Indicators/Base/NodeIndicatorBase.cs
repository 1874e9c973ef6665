/*
 * Finds a node of type T by id under a root once, at construction, and throws AppException naming
 * the id if no such node exists, so subclasses can use Node without null checks.
 */
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators.Base
{
    public abstract class NodeIndicatorBase<T> where T : AbstractNode
    {
        protected readonly T Node;

        protected NodeIndicatorBase(AbstractNode rootNode, string nodeId)
        {
            var node = rootNode.FindById<T>(nodeId);
            Node = node ?? throw new AppException("Indicator node with Id=\"" + nodeId + "\" not found!");
        }
    }
}
