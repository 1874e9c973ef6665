/*
 * Builds a text dump of a scene node tree, one line per node with Id, type name, draw order and
 * visibility, recursing into children sorted ordinally by Id.
 */
using System;
using System.Linq;
using System.Text;
using Monosyne.Scene.V3;

namespace BB.Utils
{
    public static class SceneDumper
    {
        private const int ShiftSize = 4;
        private const int DepthSize = 5;
        
        public static string Dump(AbstractNode root)
        {
            var stringBuilder = new StringBuilder();
            DumpInternal(root, stringBuilder, 0);
            return stringBuilder.ToString();
        }

        private static void DumpInternal(AbstractNode node, StringBuilder sb, int depth)
        {
            // Each node starts a new line indented four spaces per level, so the dump opens with
            // an empty line; a node without Id prints its hash code.
            sb.AppendLine(string.Empty);
            sb.Append(new string(' ', (depth) * ShiftSize));
            sb.Append("Id=" + (node.Id ?? node.GetHashCode().ToString()));
            sb.Append(" Type=" + node.GetType().Name);
            sb.Append(string.Format(" DrawOrder={0}", node.DrawOrder));
            sb.Append(string.Format(" Visible={0}", node.Visible));

            // Nodes at depth 6 print but are not descended into, so at most seven levels appear.
            if (depth > DepthSize)
                return;
            
            foreach (var child in node.Children.OrderBy(c => c.Id, StringComparer.Ordinal))
            {
                DumpInternal(child, sb, depth + 1);
            }
        }
    }
}
