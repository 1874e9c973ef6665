/*
 * Builds a single-cell reel inside a given area. The reel is drawn in a rasterizer node clipped by
 * scissor to the area's bounds, which holds the static render node and, drawn after it, the
 * animated one. A symbol enumerator has one reel of the given strip and an initial symbol index of
 * 0. When no config is supplied, the sizes come from the area's bounding rectangle.
 */
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using System.Collections.Generic;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    internal class ReelFactory : IReelFactory
    {
        public Reel CreateReel(Game game, SymbolModel symbolModel, ContainerNode reelsArea, List<int> reelStrip, IReelsConfig reelsConfig = null)
        {
            var scissorCollection = new List<RasterizerNode>();

            // Scissor clipping to the area's bounding rectangle hides symbol pixels that scroll
            // outside the reel window.
            var rasterizerNode = new RasterizerNode(game, 1)
            {
                RenderStates =
                {
                    BlendState = game.RenderSupport.BlendStatesManager.AlphaBlend
                },
                RasterizerModel =
                {
                    ScissorEnable = true,
                    Scissor = reelsArea.BoundingRect
                }
            };

            reelsArea.AddChild(rasterizerNode);
            scissorCollection.Add(rasterizerNode);

            var staticRenderNode = new SymbolRenderNode(game)
            {
                DrawOrder = 1
            };
            rasterizerNode.AddChild(staticRenderNode);

            // DrawOrder 2 draws animated symbols after static ones, so they appear on top.
            var animatedRenderNode = new AnimSymbolRenderNode(game)
            {
                DrawOrder = 2
            };
            rasterizerNode.AddChild(animatedRenderNode);

            // One reel by one row. Spins run over reelStrip, and the first view shows symbol index
            // 0, which is the first entry of the SymbolModel's input array.
            var simpleSymbolEnumerator = new SimpleSymbolEnumerator(1, 1);
            simpleSymbolEnumerator.SetSpinedReels(new List<List<int>> { reelStrip });
            simpleSymbolEnumerator.SetInitialReels(new List<List<int>> { new List<int> { 0 } });

            return new Reel(game, symbolModel, staticRenderNode, animatedRenderNode,
                reelsConfig ?? GetDefaultReelsConfig(reelsArea), simpleSymbolEnumerator);
        }

        /// <summary>
        /// Both size vectors come from the area's bounding rectangle, one through Size() and one
        /// from Width and Height, and both counts are 1.
        /// </summary>
        private static IReelsConfig GetDefaultReelsConfig(ContainerNode reelsArea)
        {
            return new DefaultReelsConfig(
                new Vector2D(reelsArea.BoundingRect.Size().Width, reelsArea.BoundingRect.Size().Height),
                new Vector2D(reelsArea.BoundingRect.Width, reelsArea.BoundingRect.Height),
                1,
                1);
        }
    }
}
