/*
 * Extension methods that attach hide-input and soft-input alignment behaviors to a multi-line text
 * editor node. They bind the generic behaviors to the block cursor and glyph block provider types,
 * register each new behavior on the node through AddOwnership, and pass the optional upArea
 * through unchanged.
 */
using BB.Assets;
using Monosyne.Components;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.UI.ModelView
{
	public static class TextBlockEditorNodeExtensions
	{
		public static void AddHideInputBehavior (this TextBlockEditorNode editorNode, AbstractTouchTranslator touchTranslator)
		{
			var hideInputBehavior = new HideInputBehavior<VisualBlockCursor, GlyphBlockProvider> (touchTranslator, editorNode);
			editorNode.AddOwnership (hideInputBehavior);
		}

		public static void AddSoftInputAlignmentBehavior (this TextBlockEditorNode @this, AbstractNode parent, AbstractNode upArea = null)
		{
			var alignmentBehavior = new SoftInputAlignmentBehavior<VisualBlockCursor, GlyphBlockProvider> (@this, parent, upArea);
			@this.AddOwnership (alignmentBehavior);
		}
	}
}
