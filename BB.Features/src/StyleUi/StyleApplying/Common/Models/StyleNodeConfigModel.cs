/*
 * Immutable description of one styling request: the id used to find nodes, the node type that
 * picks the stylizer, and that stylizer's options.
 */
namespace BB.Features.StyleUi.StyleApplying.Common.Models
{
    public class StyleNodeConfigModel
    {
        public readonly string NodeId;
        public readonly NodeType NodeType;
        public readonly StyleNodeOptionsModelBase Options;

        public StyleNodeConfigModel(string nodeId, NodeType nodeType, StyleNodeOptionsModelBase options)
        {
            NodeId = nodeId;
            NodeType = nodeType;
            Options = options;
        }
    }
}
