/*
 * A wrapper node that records its most recently added child as SymbolHolder and, when that child
 * is a ControlNode, as ActionsHolder, whose Actions SymbolModel reads. Removing any child clears
 * SymbolHolder, but ActionsHolder is cleared only when the removed child is the one recorded.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class SymbolNode : ReferenceModelNode
    {
        public SymbolNode(Game game) : base(game)
        {
        }

        public AbstractNode SymbolHolder { get; private set; }

        public ControlNode ActionsHolder { get; private set; }

        protected override void OnChildAdded(AbstractNode node)
        {
            base.OnChildAdded(node);
            SymbolHolder = node;
            // A child that is not a ControlNode leaves any earlier ActionsHolder in place.
            if (node is ControlNode control)
            {
                ActionsHolder = control;
            }
        }

        protected override void OnChildRemoved(AbstractNode node, ComponentRemoveMode mode)
        {
            base.OnChildRemoved(node, mode);
            SymbolHolder = null;
            if (node == ActionsHolder)
            {
                ActionsHolder = null;
            }
        }
    }
}
