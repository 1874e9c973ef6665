/*
 * Highlights nodes for as long as a returned IDisposable lives. It either adds a DirectDrawNode
 * that holds the nodes to a container, or registers one exclusion per node with a
 * DedicatedRenderNode. Disposing undoes what the call added.
 */
using System;
using BB.MonosyneExt.Scene.Renderers;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.MonosyneExt.Utils
{
    public static class RenderNodeUtils
    {
        public static IDisposable HighlightNodes(this ContainerNode container, params AbstractNode[] highlightNodes)
        {
            var directDrawNode = new DirectDrawNode(container.Game);
            directDrawNode.Nodes.AddRange(highlightNodes);
            container.AddChild(directDrawNode);

            return new DisposableSource(() =>
                {
                    directDrawNode.Nodes.Clear();
                    container.RemoveChild(directDrawNode, ComponentRemoveMode.SkipCallback);
                });
        }

        public static IDisposable Highlight(this DedicatedRenderNode dedicatedRenderer, params AbstractNode[] nodes)
        {
            // The same exclusions array is captured for removal, so disposing removes exactly the
            // instances added here.
            var exclusions = nodes.SelectArray<AbstractNode, IDedicatedRenderExclusion>(node => new RegularExclusion(node));
            dedicatedRenderer.AddExclusions(exclusions);

            return new DisposableSource(() => dedicatedRenderer.RemoveExclusions(exclusions));
        }

        public static IDisposable HighlightWidgets(this DedicatedRenderNode dedicatedRenderer, params WidgetNode[] widgetNodes)
        {
            // Widgets follow the same add-then-remove pattern as Highlight and differ only in the
            // exclusion type.
            var exclusions = widgetNodes.SelectArray<WidgetNode, IDedicatedRenderExclusion>(node => new WidgetsFromRegularExclusion(node, true));
            dedicatedRenderer.AddExclusions(exclusions);

            return new DisposableSource(() => dedicatedRenderer.RemoveExclusions(exclusions));
        }
    }
}
