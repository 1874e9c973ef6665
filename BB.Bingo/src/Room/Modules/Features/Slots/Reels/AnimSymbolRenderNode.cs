/*
 * Draws reel symbols that are mid-animation. For each queued entry it begins the entry's action,
 * steps it to the stored update time, draws the node in that pose, then ends the action. This lets
 * one shared symbol node be drawn at different animation points in the same frame.
 */
using BB.Features.Reels.Render;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Graphics;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class AnimSymbolRenderNode : AbstractSymbolRenderNode<AnimSymbolInfo>
    {
        public AnimSymbolRenderNode(Game game) : base(game, Vector2D.Zero)
        {
        }

        protected override void DrawSymbols(GameTime time, RenderContext renderContext)
        {
            var count = DrawableSymbols.Count;
            for (var i = 0; i < count; i++)
            {
                var info = DrawableSymbols[i];
                var symbolNode = info.Symbol;
                var symbolAction = info.Action;

                if (symbolNode == null || symbolAction == null)
                {
                    continue;
                }

                // Begin, Step and End wrap each draw, so the pose applies to this entry only and
                // the next entry poses the node again.
                symbolAction.Begin();
                symbolAction.Step(info.UpdateTime);
                DrawSymbol(symbolNode, info.Position, time, renderContext);
                symbolAction.End();
            }
        }

        /// <summary>
        /// Nodes that are null or already disposed are skipped.
        /// </summary>
        protected override void DeinitializeSymbol(AnimSymbolInfo info)
        {
            var node = info.Symbol;
            if (node != null && !node.IsDisposed)
            {
                node.Deinitialize();
            }
        }
    }
}
