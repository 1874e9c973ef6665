/*
 * Extension methods that attach input behaviors to a text editor node. One behavior is built
 * around a touch translator, the other around a parent node and an optional upper area. Each
 * method registers its behavior on the editor node with AddOwnership, so the node holds it from
 * then on.
 */
using BB.Assets;
using Monosyne.Components;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.UI.ModelView
{
	public static class AbstractTextEditorNodeExtensions
	{
		public static void AddHideInputBehavior<TCursor, TGlyphProvider>(this AbstractTextEditorNode<TCursor, TGlyphProvider> textEditorNode, AbstractTouchTranslator touchTranslator)
			where TCursor : AbstractVisualCursor<TGlyphProvider>, new()
			where TGlyphProvider : BaseGlyphProvider
		{
			var hideInputBehavior = new HideInputBehavior<TCursor, TGlyphProvider>(touchTranslator, textEditorNode);
			textEditorNode.AddOwnership(hideInputBehavior);
		}

		/// <summary>
		/// upArea may be omitted, in which case null is passed on to the behavior.
		/// </summary>
		public static void AddSoftInputAlignmentBehavior<TCursor, TGlyphProvider>(this AbstractTextEditorNode<TCursor, TGlyphProvider> textEditorNode, AbstractNode parent, AbstractNode upArea = null)
			where TCursor : AbstractVisualCursor<TGlyphProvider>, new()
			where TGlyphProvider : BaseGlyphProvider
		{
			var behavior = new SoftInputAlignmentBehavior<TCursor, TGlyphProvider>(textEditorNode, parent, upArea);
			textEditorNode.AddOwnership(behavior);
		}
	}
}
