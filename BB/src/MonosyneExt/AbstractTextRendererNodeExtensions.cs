/*
 * Helpers for text nodes. One checks whether a node's glyph map can draw a string. One switches
 * the font on three bitmap text node kinds, matched by type. One sets a sub-layer colour on two
 * layered node kinds.
 */
using Monosyne.Scene.V3;

namespace BB.MonosyneExt
{
	public static class AbstractTextRendererNodeExtensions
	{
		/// <summary>
		/// Returns false for a null node, and returns as soon as GetGlyphs yields a null glyph;
		/// otherwise returns true.
		/// </summary>
		public static bool CanShowText(this AbstractTextRendererNode textNode, string text)
		{
			if (textNode == null)
			{
				return false;
			}
			
			foreach (var glyph in textNode.TextRenderer.GlyphMap.GetGlyphs(text))
			{
				if (glyph == null)
				{
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Any other node type is left unchanged and false is returned; for the matched kinds,
		/// ReInitialize runs after the new name is set.
		/// </summary>
		public static bool TryChangeFont(this AbstractTextRendererNode node, string fontName)
		{
			switch (node)
			{
				case BitmapTextNode textNode:
					textNode.FontName = fontName;
					textNode.ReInitialize();
					return true;
				
				case BitmapTextNode2 textNode:
					textNode.FontName = fontName;
					textNode.ReInitialize();
					return true;
				
				case MultilineBitmapTextNode textNode:
					textNode.FontName = fontName;
					textNode.ReInitialize();
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// Nodes of any other type are ignored without error.
		/// </summary>
		public static void SetSubLayerColor(this AbstractTextRendererNode node, int layer, Monosyne.Color color)
		{
			switch (node)
			{
				case LayeredTextRendererNode textNode:
					textNode.SubLayersModel.SetSubLayerColor(layer, color);
					break;
				
				case LayeredTextBlockRendererNode textNode:
					textNode.SubLayersModel.SetSubLayerColor(layer, color);
					break;
			}
		}
	}
}
