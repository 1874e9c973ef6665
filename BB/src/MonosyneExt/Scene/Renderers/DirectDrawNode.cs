/*
 * Draws its children and then each node in Nodes, in list order, without adding those nodes as
 * children.
 */
using System.Collections.Generic;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene.Renderers
{
    public class DirectDrawNode : ContainerNode
    {
        public readonly List<AbstractNode> Nodes = new List<AbstractNode>();

        public DirectDrawNode(Game game) : base(game)
        {
        }

        public override void Draw(RenderContext renderContext)
        {
            // Children are drawn first, so the listed nodes appear over them.
            base.Draw(renderContext);

            foreach (var node in Nodes)
            {
                node.Draw(renderContext);
            }
        }
    }
}
