/*
 * Single-line counterpart of the block editor extensions: binds the same behaviors to the line
 * cursor and glyph line provider types, registers each one through AddOwnership, and always gives
 * the alignment behavior a null up area.
 */
using BB.Assets;
using Monosyne.Components;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.UI.ModelView
{
	public static class TextLineEditorNodeExtensions
	{
		public static void AddHideInputBehavior (this TextLineEditorNode editorNode, AbstractTouchTranslator touchTranslator)
		{
			var hideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider> (touchTranslator, editorNode);
			editorNode.AddOwnership (hideInputBehavior);
		}

		public static void AddSoftInputAlignmentBehavior (this TextLineEditorNode @this, AbstractNode parent)
		{
			var alignmentBehavior = new SoftInputAlignmentBehavior<VisualLineCursor, GlyphLineProvider> (@this, parent, null);
			@this.AddOwnership (alignmentBehavior);
		}
	}
}
