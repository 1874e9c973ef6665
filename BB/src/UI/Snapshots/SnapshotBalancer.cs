/*
 * Splits a scene so everything drawn at or below a starting node can be rendered on its own, then
 * puts it back. Balance moves the root's children under a new balancing root, then climbs from the
 * starting node to that root, moving at each level the siblings that draw no later than the
 * current node into a copy of their parent. The copies nest into a parallel tree attached to the
 * real root and exposed as NodeForSnapshot. Every move and copy is recorded so Unbalance can undo
 * them newest first, and moved visible nodes are listed for hiding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets.Nodes;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;

namespace BB.UI.Snapshots
{
    class SnapshotBalancer
    {
        /// <summary>
        /// Id of the container that temporarily holds all of the root's original children.
        /// </summary>
        private const string BalancingRootId = "br";
        /// <summary>
        /// Prepended to a copy's Id so copies can be told apart from the nodes they mirror.
        /// </summary>
        private const string SnapshotIdPrefix = "_";

        private static readonly global::XLog.Logger Log = LogManager.Default.GetLogger("SnapshotBalancer");
        private readonly AbstractNode _startingNode;
        private readonly AbstractNode _relativeToNode;

        /// <summary>
        /// One entry per MoveChild; disposing it takes the child out of its new parent and disposes
        /// the handle from its first detach.
        /// </summary>
        private readonly List<IDisposable> _detachedNodeDisposables = new List<IDisposable>();
        /// <summary>
        /// Copies and the balancing root made by Balance, removed from their parents by Unbalance
        /// in reverse order of creation.
        /// </summary>
        private readonly List<AbstractNode> _nodesToDispose = new List<AbstractNode>();
        /// <summary>
        /// Only moved nodes that were visible at the time; toggled by HideNodesUnderSnapshot and
        /// ShowHiddenNodes.
        /// </summary>
        private readonly List<AbstractNode> _nodesToHide = new List<AbstractNode>();
        /// <summary>
        /// Children of the starting node at construction; these may be hidden even when their
        /// DrawOrder equals the reference node's, and Reset does not clear them.
        /// </summary>
        private readonly List<AbstractNode> _initialNeighbourNodes = new List<AbstractNode>();

        public SnapshotBalancer(AbstractNode startingNode, AbstractNode relativeToNode)
        {
            _startingNode = startingNode;
            _relativeToNode = relativeToNode;
            _initialNeighbourNodes.AddRange(_startingNode.Children);
        }

        /// <summary>
        /// Top of the copy tree built by Balance; null until Balance has run.
        /// </summary>
        public AbstractNode NodeForSnapshot { get; private set; }

        public void Balance()
        {
            Log.Info($"Balancing '{_startingNode.Id}'");
            var root = (ContainerNode) _startingNode.Root;
            var balancingRoot = CreateBalancingRoot(root);
            var node = _startingNode;
            var nodeParent = (ContainerNode) node.Parent;
            ContainerNode nodeRoot = null;
            // Before the climb, the starting node's lower children go into a copy placed beside
            // it; that copy shares the starting node's DrawOrder, so the first BalanceNode pass
            // moves it along with the other lower siblings.
            PrepareStartingNode(node, nodeParent);
            // The loop runs at least once and stops after the balancing root itself is copied;
            // with root > br > screen > start, pass one copies screen, pass two copies br and
            // nests the screen copy inside it.
            do
            {
                nodeParent = (ContainerNode) node.Parent;
                nodeRoot = BalanceNode(node, nodeParent, nodeRoot);
                node = nodeParent;
            } while (nodeParent != balancingRoot);
            // The finished copy tree is attached directly to the real root, beside the balancing
            // root.
            BalanceRoot(nodeRoot, balancingRoot, root);
            NodeForSnapshot = nodeRoot;
            Log.Info($"Balancing finished '{_startingNode.Id}'");
        }

        public void Unbalance ()
        {
            Log.Info($"Unbalancing '{_startingNode.Id}'");
            // Undoing moves newest first unwinds nested moves in the opposite order to how they
            // were made.
            for (var i = _detachedNodeDisposables.Count - 1; i >= 0; i--)
            {
                _detachedNodeDisposables[i].Dispose();
            }
            _detachedNodeDisposables.Clear();
            // Copies are removed only after every moved child has been taken back out of them.
            for (var i = _nodesToDispose.Count - 1; i >= 0; i--)
            {
                Log.Trace($"Disposing '{_nodesToDispose[i].Id}'");
                _nodesToDispose[i].RemoveFromParent(ComponentRemoveMode.Legacy);
            }
            _nodesToDispose.Clear();
        }

        public void HideNodesUnderSnapshot()
        {
            Log.Info($"Hiding nodes under snapshot for '{_startingNode.Id}'");
            // Because only nodes that were visible when moved are listed, ShowHiddenNodes never
            // reveals a node that was hidden beforehand.
            foreach (var node in _nodesToHide)
            {
                Log.Trace($"Hiding '{node.Id}'");
                node.Visible = false;
            }
        }

        public void ShowHiddenNodes()
        {
            Log.Info($"Showing hidden nodes under snapshot for '{_startingNode.Id}'");
            foreach (var node in _nodesToHide)
            {
                Log.Trace($"Making visible '{node.Id}'");
                node.Visible = true;
            }
        }

        public void Reset()
        {
            // Records are dropped without undoing anything, so a later Unbalance restores nothing
            // from the earlier Balance.
            _detachedNodeDisposables.Clear();
            _nodesToDispose.Clear();
            _nodesToHide.Clear();
        }

        private void PrepareStartingNode(AbstractNode node, ContainerNode parent)
        {
            try
            {
                var snapshotStartNode = CopyNode(node);
                _nodesToDispose.Add(snapshotStartNode);
                parent.AddChild(snapshotStartNode);
                // With a reference DrawOrder of 2 and children at 1, 2 and 4, the children at 1
                // and 2 move (never the reference itself) and 4 stays; the hide test then admits
                // the initial children or anything strictly below 2.
                MoveChildrenUnderSnapshot(
                    from: node,
                    to: snapshotStartNode,
                    shouldMoveFunc: child => child != _relativeToNode && !(child.DrawOrder > _relativeToNode.DrawOrder),
                    canHideFunc: child => _initialNeighbourNodes.Contains(child) || child.DrawOrder < _relativeToNode.DrawOrder
                );
            }
            catch (NullReferenceException)
            {
                // Logs which parent was involved, then rethrows so the caller still sees the
                // failure.
                Log.Info($"Exception in {nameof(PrepareStartingNode)}.  parent:{parent}. '{_startingNode.Id}'");
                throw;
            }
        }

        private ContainerNode CreateBalancingRoot(ContainerNode root)
        {
            var balancingRoot = new ContainerNode(_startingNode.Game) {Id = BalancingRootId};
            // The children are copied to a list first because MoveChild changes root.Children
            // while the loop runs.
            foreach (var child in root.Children.ToList())
            {
                MoveChild(child, root, balancingRoot);
            }
            root.AddChild(balancingRoot);
            // Registered for disposal, so Unbalance detaches it from root after its children have
            // been moved back out.
            _nodesToDispose.Add(balancingRoot);
            return balancingRoot;
        }

        private ContainerNode BalanceNode (AbstractNode node, AbstractNode nodeParent, AbstractNode nodeRoot)
        {
            // The copy mirrors the parent's render states, scaling, alignment or transform, so
            // moved children draw as they did under the original.
            var parentCopy = CopyNode(nodeParent);
            _nodesToDispose.Add(parentCopy);
            // Nests the copy made one level down, building the parallel tree bottom-up.
            parentCopy.AddChild(nodeRoot);
            // At ancestor levels every moved sibling may be hidden, since all of them draw no
            // later than the branch being climbed.
            MoveChildrenUnderSnapshot(
                from: nodeParent,
                to: parentCopy,
                shouldMoveFunc: child => child != node && !(child.DrawOrder > node.DrawOrder),
                canHideFunc: child => true
            );
            return parentCopy;
        }

        private static void BalanceRoot(ContainerNode snapshotRoot, ContainerNode balancingRoot, ContainerNode root)
        {
            // A balancing root at DrawOrder 0 gives the copy tree -1, placing it just below the
            // balancing root among root's children.
            snapshotRoot.DrawOrder = balancingRoot.DrawOrder - 1;
            root.AddChild(snapshotRoot);
        }

        private static ContainerNode CopyNode(GameComponent node)
        {
            ContainerNode newNode;
            // The first matching case wins, so the specific node types are tested before the
            // general AbstractNode case.
            switch (node)
            {
                case RenderStatesNode od:
                    newNode = new RenderStatesNode(od.Game)
                    {
                        RenderStates =
                        {
                            Effect = od.RenderStates.Effect,
                            BlendState = od.RenderStates.BlendState,
                            SamplerState = od.RenderStates.SamplerState
                        }
                    };
                    break;
                case ScalableNode scalableNode:
                    // The scalable copy is repositioned to the projection midpoint instead of
                    // taking the original's position.
                    newNode = new ScalableNode(scalableNode.Game, scalableNode.Scales, scalableNode.Ratios).PositionToProjectionMidpoint();
                    break;
                case ScreenAlignmentNode screenAlignmentNode:
                    newNode = new ScreenAlignmentNode(screenAlignmentNode.Game)
                    {
                        HAlignment = screenAlignmentNode.HAlignment,
                        VAlignment = screenAlignmentNode.VAlignment,
                        Padding = screenAlignmentNode.Padding,
                        IgnoreDefaultPadding = screenAlignmentNode.IgnoreDefaultPadding
                    };
                    break;
                case AbstractNode an:
                    // Any other scene node hands its TransformModel to the copy's constructor.
                    newNode = new ContainerNode(an.Game, an.TransformModel);
                    break;
                default:
                    // A component that is not a scene node gets a plain container with a default
                    // transform.
                    newNode = new ContainerNode(node.Game);
                    break;
            }

            // An original Id of "menu" becomes "_menu"; a null Id becomes "_".
            newNode.Id = node.Id == null ? SnapshotIdPrefix : $"{SnapshotIdPrefix}{node.Id}";
            // Keeps the copy's sort position among its siblings the same as the original's.
            newNode.DrawOrder = node.DrawOrder;
            return newNode;
        }

        private void MoveChildrenUnderSnapshot (AbstractNode from, ContainerNode to, Func<AbstractNode, bool> shouldMoveFunc, Func<AbstractNode, bool> canHideFunc)
        {
            // The filtered children are listed up front because each move changes from.Children.
            foreach (var child in from.Children.Where(shouldMoveFunc).ToList())
            {
                MoveChild(child, from, to);
                PrepareToHideIfRequired(child, canHideFunc);
            }
        }

        private void MoveChild(AbstractNode child, GameComponent from, ContainerNode to)
        {
            Log.Trace($"Moving '{child.Id}' from '{from.Id}' to '{to.Id}'");
            LogIfParentless(child, from);
            // The handle from this first detach is kept and disposed when the move is undone.
            var removedChildDisposable = child.RemoveFromParent();
            to.AddChild(child);

            var disableDisposable = new Disposable(
                action: () =>
                {
                    // The move is undone only while the child is still attached and not disposed;
                    // otherwise it only warns and the first handle stays undisposed.
                    if (child.HasParent() && !child.IsDisposed)
                    {
                        child.RemoveFromParent();
                        removedChildDisposable.Dispose();
                    }
                    else
                    {
                        Log.Warn("[SnapshotBalancer] Trying to remove a child which does not have a parent or has already been disposed");
                    }
                }
            );
            _detachedNodeDisposables.Add(disableDisposable);
        }

        private void PrepareToHideIfRequired(AbstractNode node, Func<AbstractNode, bool> canHideFunc)
        {
            if (!canHideFunc(node))
            {
                return;
            }

            if (node.Visible)
            {
                _nodesToHide.Add(node);
            }
            else
            {
                Log.Trace($"Node '{node.Id}' supposed to be hidden, but it is hidden already");
            }
        }

        /// <summary>
        /// Diagnostic only: logs the expected parent's and the child's active components when the
        /// child is already parentless, changing nothing.
        /// </summary>
        private static void LogIfParentless(AbstractNode child, GameComponent expectedParent)
        {
            if (!child.HasParent())
            {
                Log.Warn($"Parent is null. Node id: '{child.Id}'. Expected Parent id: '{expectedParent.Id}'");
                if (expectedParent is ContainerNode node)
                {
                    Log.Warn($"parentless node expected neighbors: [{string.Join(",", node.ActiveComponents.Collection.Where(c => c != null).Select(c => $"'{c.Id}'"))}]");
                }

                if (child is ContainerNode container)
                {
                    Log.Warn($"parentless node children: [{string.Join(",", container.ActiveComponents.Collection.Where(c => c != null).Select(c => $"'{c.Id}'"))}]");
                }
            }
        }
    }
}
