/*
 * Applies an array of node configs to a scene tree. Each config finds every node with its id under
 * the root, resolves one stylizer for its node type and runs it on each match. Problems are
 * collected in one execution context and returned together as a single StyleUiOperation.
 */
namespace BB.Features.StyleUi.StyleApplying
{
    using System;
    using System.Diagnostics;

    using BB.Features.StyleUi.Common.ErrorReporter;

    using Common.Dto;
    using Common.Models;

    using Monosyne.Scene.V3;

    internal class StyleApplier : IStyleApplier
    {
        private readonly Common.IStylizerFactory _stylizerFactory;

        public StyleApplier(Common.IStylizerFactory stylizerFactory)
        {
            _stylizerFactory = stylizerFactory;
        }

        public StyleUiOperation ApplyStyle(
            AbstractNode rootNode,
            StyleNodeConfigModel[] nodeConfigs)
        {
            var context = new Common.StylizerExecutionContext();

            foreach (var nodeConfig in nodeConfigs)
            {
                var nodesToStylize = rootNode.FindAllById<AbstractNode>(nodeConfig.NodeId);
                // A missing id is recorded, and only that config is skipped.
                if (nodesToStylize.Count == 0)
                {
                    context.AddError(StyleUiErrorReason.NodeNotFound, $"Stylyzing node (id={nodeConfig.NodeId}) not found");
                    continue;    
                }

                Infra.IStylizer stylizer;
                try
                {
                    if (!_stylizerFactory.TryCreate(nodeConfig.NodeType, out stylizer))
                    {
                        context.AddError(StyleUiErrorReason.UnsupportedNodeType,
                            $"Unsupported node type {nodeConfig.NodeType}");
                        continue;
                    }
                }
                catch (ObjectDisposedException e)
                {
                    context.AddError(StyleUiErrorReason.ScopeDisposed, $"Scope Disposed. Node (id={nodeConfig.NodeId}, type {nodeConfig.NodeType})", e);
                    return context.CreateResult();
                }

                foreach (var nodeStyle in nodesToStylize)
                {
                    stylizer.Stylize(nodeStyle, nodeConfig.Options, context);
                }
            }

            return context.CreateResult();
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless DEV_BUILD is defined.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private static void ThrowIfDevBuild(Exception e)
        {
            throw e;
        }
    }
}
