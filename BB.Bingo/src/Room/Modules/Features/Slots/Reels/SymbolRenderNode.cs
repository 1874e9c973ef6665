/*
 * Draws reel symbols that are not animating. Each queued entry's node is drawn at its position,
 * and entries with no node are skipped. On teardown, nodes are deinitialized unless they are null
 * or already disposed.
 */
using BB.Features.Reels.Render;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class SymbolRenderNode : AbstractSymbolRenderNode<StaticSymbolInfo>
    {
        public SymbolRenderNode(Game game) : base(game, Vector2D.Zero)
        {
        }

        protected override void DrawSymbols(GameTime time, RenderContext renderContext)
        {
            var count = DrawableSymbols.Count;
            for (var i = 0; i < count; i++)
            {
                var info = DrawableSymbols[i];
                var symbolNode = info.Symbol;

                // SymbolModel.GetSymbol returns null for ids it does not know, so those cells draw
                // nothing.
                if (symbolNode == null)
                {
                    continue;
                }

                DrawSymbol(symbolNode, info.Position, time, renderContext);
            }
        }

        protected override void DeinitializeSymbol(StaticSymbolInfo info)
        {
            var node = info.Symbol;
            if (node != null && !node.IsDisposed)
            {
                node.Deinitialize();
            }
        }
    }
}
