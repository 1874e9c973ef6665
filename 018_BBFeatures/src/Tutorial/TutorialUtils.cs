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
        /// <summary>
        /// Returns null when either the canvas or the button is missing.
        /// </summary>
        public static ButtonNode FindInCanvas(this ContainerNode node, string canvas, string id)
        {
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
            var node = lookup(container);
            while (node == null)
            {
                if (token.IsCancellationRequested)
                    return new OperationResult<TNode>();
                await GameTimer.Wait(interval, framePulse);
                node = lookup(container);
            }

            return new OperationResult<TNode>(node);
        }
    }
}
