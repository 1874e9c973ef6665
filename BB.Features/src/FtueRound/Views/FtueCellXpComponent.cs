/*
 * Writes a cell's XP prize into every node matched by the "xp_text" pattern. MarkDoubleXp switches
 * the "exp_text_states" control to "double".
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueCellXpComponent
    {
        private readonly ControlNode _rootNode;
        private readonly IEnumerable<AbstractTextRendererNode> _xpTextNodes;

        public FtueCellXpComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _xpTextNodes = rootNode.FindByIdPattern<AbstractTextRendererNode>("xp_text");
        }

        public void SetXpPrize(int cellXpPrize)
        {
            var xpPrize = cellXpPrize.ToString();
            // The prize is converted to text once and the same string is set on each matched node.
            _xpTextNodes.ForEach(x => x.SetText(xpPrize));
        }

        public void MarkDoubleXp()
        {
            // Unlike the other nodes, this control is looked up on every call rather than cached
            // in the constructor.
            _rootNode.FindById<IControlComponentHolder>("exp_text_states").ToState("double");
        }
    }
}
