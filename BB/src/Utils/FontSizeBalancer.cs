/*
 * Rescales a group of text nodes to match the glyph scale of one chosen node: the one with the
 * smallest font size for ToLower, the largest for ToUpper. Balance divides the target's glyph line
 * scale by each other node's glyph scale and transform scale. It then scales that node and sets
 * its vertical position from the target's.
 */
using System.Collections.Generic;
using System.Linq;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Utils
{
    public static class FontSizeBalancer
    {
        public static void ToLower(this IReadOnlyCollection<TextRendererNode> nodes)
        {
            // An empty group or a single node has nothing to match, so nothing changes.
            if (nodes.Count > 1)
            { 
                TextRendererNode node = nodes.OrderByDescending(n => n.TextLineRenderer.DecoratedText.FontSize).Last();
                Balance(nodes, node);
            }
        }

        public static void ToUpper(this IReadOnlyCollection<TextRendererNode> nodes)
        {
            if (nodes.Count > 1)
            {
                TextRendererNode node = nodes.OrderByDescending(n => n.TextLineRenderer.DecoratedText.FontSize).First();
                Balance(nodes, node);
            }
        }

        private static void Balance(this IReadOnlyCollection<TextRendererNode> nodes, TextRendererNode targetNode)
        {
            Monosyne.Glyph.RenderGlyphLine line = targetNode.TextLineRenderer.RenderGlyphLineProvider.GetRenderGlyphLine();
            foreach (TextRendererNode node in nodes)
            {
                if (node == targetNode)
                    continue;

                Monosyne.Vector2D nodeTextScale = node.TextLineRenderer.RenderGlyphLineProvider.GetRenderGlyphLine().Scale;
                // For example, a target scale X of 1.0, a node glyph scale X of 2 and a transform
                // ScaleX of 1 give 1.0 / (2 * 1) = 0.5.
                float curScaleX = line.Scale.X / (nodeTextScale.X * node.TransformModel.ScaleX);
                float curScaleY = line.Scale.Y / (nodeTextScale.Y * node.TransformModel.ScaleY);

                node.Scale(new Monosyne.Vector2D(curScaleX, curScaleY));
                node.TransformModel.PositionY = targetNode.TransformModel.PositionY + node.TextLineRenderer.Size.Height * nodeTextScale.Y * (nodeTextScale.Y - curScaleY) / 2;
            }
        }
    }
}
