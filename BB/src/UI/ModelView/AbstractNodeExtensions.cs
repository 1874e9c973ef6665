/*
 * Builds a hide-input behavior from a touch translator and the node, then hands ownership of it to
 * that node.
 */
using BB.Assets;
using Monosyne.Components;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.UI.ModelView
{
	public static class AbstractNodeExtensions
	{
		public static void AddHideInputBehavior(this AbstractNode node, AbstractTouchTranslator touchTranslator)
		{
			var hideInputBehavior = new AbstractNodeHideInputBehavior(touchTranslator, node);
			node.AddOwnership(hideInputBehavior);
		}
	}
}
