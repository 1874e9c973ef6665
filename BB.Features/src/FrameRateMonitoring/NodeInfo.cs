/*
 * Copies a scene subtree as a pruned tree of node ids. A node is kept when it has an id or some
 * kept descendant, so branches without ids disappear. Children stays null instead of empty when no
 * child is kept.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Features.FrameRateMonitoring
{
    internal class NodeInfo
    {
        public static NodeInfo CreateNodeInfo(AbstractNode node) => BuildNodeInfo(node);

        private NodeInfo(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public List<NodeInfo> Children { get; private set; }

        private static NodeInfo BuildNodeInfo(AbstractNode node)
        {
            var childrenCreated = false;
            var nodeInfo = new NodeInfo(node.Id);
            foreach (var child in node.Children)
            {
                var childNodeInfo = BuildNodeInfo(child);
                if (childNodeInfo == null)
                    continue;

                if (!childrenCreated)
                {
                    nodeInfo.Children = new List<NodeInfo>();
                    childrenCreated = true;
                }

                nodeInfo.Children.Add(childNodeInfo);
            }

            // An id-less node with no kept children returns null, so its parent skips it;
            // CreateNodeInfo can therefore return null for the root itself.
            return nodeInfo.Id == null && nodeInfo.Children == null ? null : nodeInfo;
        }
    }
}
