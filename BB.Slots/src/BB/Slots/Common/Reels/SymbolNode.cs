/*
 * Scene node that remembers its most recently added child, and also keeps that child as the
 * actions holder when it is a control node. Removing any child clears the symbol holder, but the
 * actions holder is cleared only when that same node is removed.
 */
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
	public class SymbolNode : ReferenceModelNode
	{
		public AbstractNode SymbolHolder { get; private set; }
		public ControlNode ActionsHolder { get; private set; }

		public SymbolNode (Monosyne.Game game) : base (game, 1)
		{
		}

		protected override void OnChildAdded (AbstractNode node)
		{
			base.OnChildAdded (node);
			SymbolHolder = node;
			var controlHolder = node as ControlNode;
			if (controlHolder != null)
				ActionsHolder = controlHolder;
		}

		protected override void OnChildRemoved (AbstractNode node, ComponentRemoveMode mode)
		{
			base.OnChildRemoved (node, mode);
			SymbolHolder = null;
			if (node == ActionsHolder)
				ActionsHolder = null;
		}
	}
}
