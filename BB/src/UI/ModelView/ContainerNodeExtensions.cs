/*
 * Moves child nodes of a scene container out of their parent, either into a flat list for a scroll
 * item or into a destination container under a placeholder's transform. Each path returns an
 * IDisposable whose disposal runs the per-node undo steps it recorded. Children are picked by id
 * pattern and taken in ascending DrawOrder. FindIndexed turns numbered child ids into a lookup by
 * number. The debug text helpers add a centered red label, but only in DEV_BUILD builds while
 * debug info is on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Models;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.UI.ModelView
{
    public static class ContainerNodeExtensions
    {
        public const string DefaultLayerIdPattern = "layer_";

        /// <summary>
        /// Builds a number-to-node map from children whose whole id is the prefix followed by
        /// digits. With prefix "layer_", ids "layer_0" and "layer_12" give keys 0 and 12, while
        /// "layer_x" and "layer_3b" are skipped. The prefix is placed into the regex as pattern
        /// text.
        /// </summary>
        public static Dictionary<int, TNode> FindIndexed<TNode>(this ContainerNode thisNode, string prefix)
            where TNode : AbstractNode
        {
            var result = new Dictionary<int, TNode>();
            var childNodesWithIndexes = thisNode.FindByIdPatternEx<TNode>("^" + prefix + @"(?<id>\d+)$");
            foreach (var keyValuePair in childNodesWithIndexes)
            {
                var node = keyValuePair.Item1;
                // The group holds digits only, so parsing cannot fail on format, but an id larger
                // than int.MaxValue throws OverflowException.
                var id = int.Parse(keyValuePair.Item2.Groups["id"].Value);
                // Add throws on a repeated key; for example "layer_1" and "layer_01" both parse to
                // 1.
                result.Add(id, node);
            }

            return result;
        }

        public static IDisposable ExtractLayersForScrollItem(this ContainerNode node,
            out IReadOnlyList<AbstractNode> layerNodes)
        {
            return node.ExtractLayersForScrollItem(DefaultLayerIdPattern, out layerNodes);
        }

        public static IDisposable ExtractLayersForScrollItem(this ContainerNode node, string layerIdPattern,
            out IReadOnlyList<AbstractNode> layerNodes)
        {
            var childNodes = node.FindByIdPattern<AbstractNode>(layerIdPattern);

            return ExtractLayersForScrollItemInternal(node, childNodes, out layerNodes);
        }

        /// <summary>
        /// Draw orders are placeholdersCount * i + placeholderIndex, so several placeholders can
        /// interleave; with count 2 and index 1 the placeholder gets 1 and the layers get 3, 5, 7.
        /// </summary>
        /// <summary>
        /// BB.Bingo's Chef round summary names the layer id pattern prefix.
        /// </summary>
        public static IDisposable ExtractLayersTo(this ContainerNode node, ContainerNode destination,
            AbstractNode placeholder, string prefix) =>
            node.ExtractLayersTo(destination, placeholder, layerIdPattern: prefix);

        /// <summary>
        /// The source node itself goes first with draw order placeholderIndex, then each matching
        /// child, all parented to the placeholder's TransformModel and given one shared scale. With
        /// placeholdersCount 3 and placeholderIndex 2, the node gets 2 and three layers get 5, 8
        /// and 11, so layers from up to three placeholders interleave without clashing.
        /// </summary>
        public static IDisposable ExtractLayersTo(this ContainerNode node, ContainerNode destination,
            AbstractNode placeholder, int placeholderIndex = 0, int placeholdersCount = 1,
            string layerIdPattern = DefaultLayerIdPattern)
        {
            var childNodes = node.FindByIdPattern<AbstractNode>(layerIdPattern);
            var disposables = new List<IDisposable>();

            // Computed once from the node's full bounds, so every layer gets the same scale as the
            // node rather than a fit of its own bounds.
            var placeholderScale = CalculatePlaceholderScale(placeholder, node);

            // Place placeholder layer as a first column of the horizontal panel
            AddLayerWithPlaceholder(node, destination, placeholder.TransformModel, placeholderScale, disposables,
                placeholderIndex);

            // Starts at 1 because slot 0 of this placeholder's sequence belongs to the node
            // itself.
            var i = 1;
            // Place each node as a layer (as a column of horizontal panel)
            // Note: Sorted by DrawOrder to preserve ordering
            foreach (var n in childNodes.OrderBy(n => n.DrawOrder))
            {
                AddLayerWithPlaceholder(n, destination, placeholder.TransformModel, placeholderScale, disposables,
                    placeholdersCount * i + placeholderIndex);
                i++;
            }

            // Extracted layers are recovered from this disposable
            return new DisposableSource(() => { disposables.DisposeAll(); });
        }

        /// <summary>
        /// Compiled in only where DEV_BUILD is defined; elsewhere each call, including its argument
        /// expressions, is dropped.
        /// </summary>
        [Conditional("DEV_BUILD")]
        public static void AddDebugTextNode(this ContainerNode node, string message, IContentManager ctm,
            Vector2D position, int fontSize = 16)
        {
            AddDebugTextNode(node, message, ctm, position.X, position.Y, fontSize);
        }

        [Conditional("DEV_BUILD")]
        public static void AddDebugTextNode(this ContainerNode node, string message, IContentManager ctm,
            float xOffset = 0, float yOffset = 0, int fontSize = 16)
        {
            // Even in DEV_BUILD the label appears only while this runtime flag is set.
            if (DebugInfoFlags.DebugInfoEnabled)
            {
                var debugTextNode = new TtfTextNode2(node.Game, ctm);
                debugTextNode.TtfGlyphMapComponent.FontName = "AvenirLTStd-Black.ttf";
                debugTextNode.TtfGlyphMapComponent.Context.Size = fontSize;
                debugTextNode.TransformModel.Color = Color.Red;
                debugTextNode.SetText(message);
                debugTextNode.TransformModel.Position = new Vector2D(xOffset, yOffset);
                debugTextNode.TextRenderer.VerticalAlignment = VAlignment.Middle;
                debugTextNode.TextRenderer.HorizontalAlignment = HAlignment.Center;
                node.AddChild(debugTextNode);
            }
        }

        /// <summary>
        /// Returns the container itself followed by its matching children in ascending DrawOrder;
        /// LINQ OrderBy is stable, so ties keep find order. Only the children are detached, so
        /// layerNodes[0] is the container and stays attached. Disposing the result disposes each
        /// detach handle.
        /// </summary>
        private static IDisposable ExtractLayersForScrollItemInternal(ContainerNode node,
            IEnumerable<AbstractNode> nodes, out IReadOnlyList<AbstractNode> layerNodes)
        {
            var nodesList = new List<AbstractNode>();
            var disposableLayersList = new List<IDisposable>();

            nodesList.Add(node);
            foreach (var n in nodes.OrderBy(n => n.DrawOrder))
            {
                nodesList.Add(n);
                var disposableLayer = n.RemoveFromParentSavingPosition();
                disposableLayersList.Add(disposableLayer);
            }

            layerNodes = nodesList;
            return new DisposableSource(disposableLayersList.DisposeAll);
        }

        /// <summary>
        /// The target size is the placeholder's bounds multiplied by its own scale; for example,
        /// 100x50 at scale (2, 1) gives 200x50. The source is the original's unscaled bounds, and
        /// Stretch fits the source inside the target in both directions.
        /// </summary>
        private static Vector2D CalculatePlaceholderScale(AbstractNode placeholder, AbstractNode original)
        {
            var ph = new SizeF(placeholder.BoundingRect.Size().Width * placeholder.TransformModel.ScaleX,
                placeholder.BoundingRect.Size().Height * placeholder.TransformModel.ScaleY);
            var sourceSize = new SizeF(original.BoundingRect.Size());

            return Stretch.CalculateScale(StretchMode.Inside, StretchDirection.Both, ref ph, ref sourceSize);
        }

        /// <summary>
        /// Records removal from the destination first, then the handle from detaching the node from
        /// its old parent, so each layer adds one or two disposables depending on whether it had a
        /// parent. Scale, parent transform and draw order are overwritten without being recorded,
        /// so disposing does not restore them from here.
        /// </summary>
        private static void AddLayerWithPlaceholder(AbstractNode layerNode, ContainerNode destination,
            TransformModel transformModel, Vector2D scale, List<IDisposable> disposables, int drawOrder)
        {
            var layerMetadata = new DisposableSource(() =>
            {
                destination.RemoveChild(layerNode, ComponentRemoveMode.DiscardComponentAndAllChildren);
            });
            disposables.Add(layerMetadata);

            if (layerNode.HasParent())
            {
                var storingAndRestoringScopeDuringScroll =
                    layerNode.RemoveFromParent(ComponentRemoveMode.DiscardComponentAndAllChildren);
                disposables.Add(storingAndRestoringScopeDuringScroll);
            }

            layerNode.TransformModel.Scale = scale;
            layerNode.ParentTransformModel = transformModel;
            layerNode.DrawOrder = drawOrder;
            destination.AddChild(layerNode);
        }
    }
}
