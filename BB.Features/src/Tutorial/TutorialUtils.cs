/*
 * Extension helpers tutorial steps use to locate widgets. A two-level lookup finds a container by
 * canvas id and then a node by id inside it, and WaitForNodeAsync polls a lookup function on a
 * frame-pulse timer until it returns a node or the token is cancelled. The remaining overloads
 * adapt argument types and token names and forward to these two.
 */
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Tutorial
{
    public static class TutorialUtils
    {
        public static ButtonNode FindInCanvas(this ContainerNode node, string canvas, string id)
        {
            // If the canvas lookup returns null the result is null rather than an exception, which
            // suits it as a lookup for WaitForNodeAsync.
            return node.FindById<ContainerNode>(canvas)?.FindById<ButtonNode>(id);
        }

        /// <summary>
        /// Attempts to find given node.
        /// </summary>
        /// <param name="container">The root node.</param>
        /// <param name="lookup">A function to look up in root node.</param>
        public static async Task<OperationResult<TNode>> WaitForNodeAsync<TNode>(
            this ContainerNode container,
            IFramePulse framePulse,
            Func<ContainerNode, TNode> lookup,
            int interval = 16,
            CancellationToken token = default)
            where TNode : AbstractNode
        {
            // The first lookup happens before any wait, so a node already present is returned at
            // once.
            var node = lookup(container);
            while (node == null)
            {
                // Cancellation is checked only between polls and yields an empty result instead of
                // throwing. With interval 16, if each wait takes exactly the interval, a node that
                // appears at 40 is found by the lookup after the third wait, at 48.
                if (token.IsCancellationRequested)
                    return new OperationResult<TNode>();
                await GameTimer.Wait(interval, framePulse);
                node = lookup(container);
            }

            return new OperationResult<TNode>(node);
        }

        /// <summary>
        /// The map tutorials' forms: a node looked up from a scene's parent (an AbstractNode), the
        /// button's type named, the token named cancellationToken or stopToken.
        /// </summary>
        public static ButtonNode FindInCanvas(this AbstractNode node, string canvas, string id)
        {
            return FindInCanvas<ButtonNode>(node, canvas, id);
        }

        public static TNode FindInCanvas<TNode>(this AbstractNode node, string canvas, string id) where TNode : AbstractNode
        {
            return node.FindById<ContainerNode>(canvas)?.FindById<TNode>(id);
        }

        public static Task<OperationResult<TNode>> WaitForNodeAsync<TNode>(
            this AbstractNode container,
            IFramePulse framePulse,
            Func<ContainerNode, TNode> lookup,
            int interval = 16,
            CancellationToken cancellationToken = default)
            where TNode : AbstractNode
        {
            // The direct cast throws InvalidCastException when the node is not a ContainerNode.
            return WaitForNodeAsync((ContainerNode)container, framePulse, lookup, interval, cancellationToken);
        }

        public static Task<OperationResult<TNode>> WaitForNodeAsync<TNode>(
            this ContainerNode container,
            IFramePulse framePulse,
            Func<ContainerNode, TNode> lookup,
            CancellationToken stopToken)
            where TNode : AbstractNode
        {
            // Forwards with the interval fixed at 16, the same as the default.
            return WaitForNodeAsync(container, framePulse, lookup, 16, stopToken);
        }

        /// <summary>
        /// Completes when the bar's value reaches <paramref name="progress"/>.
        /// </summary>
        public static Task WaitForProgressAsync(ProgressBarNode progressBar, float progress)
        {
            return progressBar.WaitForProgressAsync(progress);
        }
    }
}
