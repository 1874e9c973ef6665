/*
 * Builds compact text descriptions of the visible scene graph for frame rate reports. It
 * subscribes to asset creation events and remembers each created view's content node with its
 * content manager tag until that node is disposed. GetScene walks the tree and prints the tracked
 * nodes with minified paths, while GetControlNodesStates prints control nodes with their active
 * states, nested in braces. Dispose removes the event subscription.
 */
using System;
using System.Linq;
using System.Text;
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.FrameRateMonitoring
{
    public class FrameRateSceneInfoProvider : IFrameRateSceneInfoProvider, IDisposable
    {
        /// <summary>
        /// Maps each tracked content node to the tag of the content manager that produced it. An
        /// entry is removed when the node disposes its owned objects.
        /// </summary>
        private readonly Core.Utils.ConcurrentDictionary<AbstractNode, string> _trackableScreens = new Core.Utils.ConcurrentDictionary<AbstractNode, string>();

        private readonly IFrameRateDropDetectorEventNotifier _eventNotifier;

        private const int DepthSize = 10;

        private const int ControlNodesDepthSize = 15;

        public FrameRateSceneInfoProvider(IFrameRateDropDetectorEventNotifier eventNotifier)
        {
            _eventNotifier = eventNotifier;
            _eventNotifier.AssetCreation += AppendAssetInfo;
        }

        public void Dispose()
        {
            _eventNotifier.AssetCreation -= AppendAssetInfo;
        }

        public string GetScene(AbstractNode root)
        {
            var buffer = new StringBuilder();
            DumpNode(root, buffer, 0);
            return buffer.ToString();
        }

        public string GetControlNodesStates(AbstractNode root)
        {
            var buffer = new StringBuilder();
            DumpControlNodes(root, buffer, 0);
            return buffer.ToString();
        }

        private void AppendAssetInfo(string assetPath, IContentView contentView)
        {
            var containerNode = contentView.Content;

            // A node that is already tracked keeps its first tag and gets no second removal
            // callback.
            if (!_trackableScreens.TryAdd(containerNode, ContentManagerTag(contentView)))
                return;

            // Tying removal to the node's lifetime keeps disposed nodes out of the map.
            containerNode.AddOwnership(new DisposableSource(() =>
            {
                _trackableScreens.TryRemove(containerNode, out _);
            }));
        }

        private void DumpNode(AbstractNode node, StringBuilder sb, int depth)
        {
            // An invisible node hides its whole subtree from the dump.
            if (node == null || !node.Visible)
                return;

            if (_trackableScreens.TryGetValue(node, out var path))
            {
                // Tracked nodes at depths 0 to 2 are walked but never printed.
                if (depth > 2 && ShouldReportId(node.Id))
                {
                    sb.Append($"[Id={node.Id ?? node.GetHashCode().ToString()}");
                    sb.Append($", Path={FrameRateUtils.MinifyPath(path)}]");
                }
            }

            // A node at depth 10 still visits its children; a node at depth 11 prints itself and
            // stops, so output never goes below depth 11.
            if (depth > DepthSize)
                return;

            foreach (var childNode in node.Children)
                DumpNode(childNode, sb, depth + 1);
        }

        /// <summary>
        /// Returns whether this node or any descendant produced text. Children are written into
        /// their own buffer first, so branches with nothing to show add no text. For example, A
        /// with state Idle at depth 3 and child B with state Open gives {A/Idle{{B/Open}}}.
        /// </summary>
        private static bool DumpControlNodes(AbstractNode node, StringBuilder sb, int depth)
        {
            if (node == null || !node.Visible)
                return false;

            bool hasStateMachine = false;

            if (!node.Id.IsNullOrEmpty() && node is ControlNode controlNode && controlNode.StateMachine != null)
            {
                if (depth > 2 && ShouldReportId(node.Id))
                {
                    sb.Append($"{{{node.Id ?? node.GetHashCode().ToString()}");
                    sb.Append("/" + String.Join(",", controlNode.StateMachine.GetActiveStates().Select(s => s.Id)));
                    hasStateMachine = true;
                }
            }

            // The same cut-off rule as in DumpNode applies, with a limit of 15, so depth 16 is the
            // deepest level printed.
            if (depth > ControlNodesDepthSize)
                return hasStateMachine;

            bool hasChildrenOrStateMachine = false;
            var childrenBuffer = new StringBuilder();
            foreach (var childNode in node.Children)
                hasChildrenOrStateMachine |= DumpControlNodes(childNode, childrenBuffer, depth + 1);

            if (hasChildrenOrStateMachine)
            {
                if (hasStateMachine) sb.Append("{");
                sb.Append(childrenBuffer);
                if (hasStateMachine) sb.Append("}");
            }
            if (hasStateMachine) sb.Append("}");

            return hasStateMachine || hasChildrenOrStateMachine;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a null id is always reported. Other ids are
        /// dropped when they contain placeholder or OpenMenuPanelButtonView.
        /// </summary>
        private static bool ShouldReportId(string nodeId)
        {
            return nodeId == null || !nodeId.Contains("placeholder")
                && !nodeId.Contains("OpenMenuPanelButtonView");
        }

        /// <summary>
        /// UI controls and remote resource views use the Tag of their content manager; any other
        /// view falls back to its ToString.
        /// </summary>
        private static string ContentManagerTag(IContentView view)
        {
            switch (view)
            {
                case UiControl control: return (string)control.ContentManager.Tag;
                case RemoteResourceContentView remote: return (string)remote.ContentManager.Tag;
                default: return view.ToString();
            }
        }
    }
}
