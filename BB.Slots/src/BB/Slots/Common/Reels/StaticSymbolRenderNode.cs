/*
 * Draws static reel symbols in the order set by an injected comparer. The drawable list is sorted
 * in place on every draw pass.
 */
using System.Collections.Generic;
using BB.Features.Reels.Render;
using Monosyne;
using Monosyne.Graphics;

namespace BB.Slots.Common.Reels
{
	public class StaticSymbolRenderNode : AbstractSymbolRenderNode<StaticSymbolInfo>
	{
		private readonly IComparer<StaticSymbolInfo> _comparer;

		public StaticSymbolRenderNode (Game game, Vector2D symbolSize, IComparer<StaticSymbolInfo> comparer) : base(game, symbolSize)
		{
			_comparer = comparer;
		}

		protected override void DrawSymbols (GameTime time, RenderContext renderContext)
		{
			DrawableSymbols.Sort(_comparer);

			int count = DrawableSymbols.Count;
			for (int i = 0; i < count; i++)
			{
				var info = DrawableSymbols[i];
				var node = info.Symbol;
				// Entries without a symbol node are skipped rather than drawn.
				if (node == null)
					continue;
				DrawSymbol(node, info.Position, time, renderContext);
			}
		}

		protected override void DeinitializeSymbol (StaticSymbolInfo info)
		{
			var node = info.Symbol;
			// Deinitialize is called only on a node that exists and has not already been disposed.
			if (node != null)
				if (!node.IsDisposed)
					node.Deinitialize();
		}
	}
}
