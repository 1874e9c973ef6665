/*
 * Base node that draws a list of reel symbols in one pass. Update stores the game time and copies
 * the custom models. Draw then calls the subclass's DrawSymbols, which calls DrawSymbol for each
 * symbol. DrawSymbol fits the symbol into the configured size, positions it, updates it with the
 * stored models, draws it and restores its scale. Draw depends on Update having run first, because
 * it uses the stored time and models. The two structs are per-symbol records for animated and
 * static symbols.
 */
using System;
using System.Collections.Generic;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Graphics;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Reels.Render
{
    public abstract class AbstractSymbolRenderNode<T> : AbstractNode, ISymbolRenderNode<T> where T : struct, IDrawSymbolInfo
    {
        private readonly Vector2D _symbolSize;
        /// <summary>
        /// Reused every frame and reallocated only when the number of custom models changes.
        /// </summary>
        private AbstractModel[] _imageModels;
        private GameTime _gameTime;
        
        protected abstract void DrawSymbols(GameTime time, RenderContext renderContext);
        protected abstract void DeinitializeSymbol(T info);

        public List<T> DrawableSymbols { get; }

        protected AbstractSymbolRenderNode(Game game, Vector2D symbolSize) : base(game)
        {
            _symbolSize = symbolSize;
            DrawableSymbols = new List<T>();
        }
        
        public override void Draw(RenderContext renderContext)
        {
            // An empty or null symbol list skips drawing entirely and leaves the transform dirty
            // flags untouched.
            if (DrawableSymbols.IsNullOrEmpty())
                return;

            TransformModel.WorldDirty |= DirtyState.Mask;
            DrawSymbols(_gameTime, renderContext);
        }

        public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            if (_imageModels == null || _imageModels.Length != customModels.Length)
                _imageModels = new AbstractModel[customModels.Length];
            
            _gameTime = time;
            _imageModels.CopyFrom(customModels);
            base.Update(time, transformModel, customModels);
        }
        
        protected void DrawSymbol(AbstractNode symbol, Vector2D position, GameTime time, RenderContext renderContext)
        {
            var originalScale = symbol.TransformModel.Scale;
            if (_symbolSize != Vector2D.Zero && !symbol.BoundingRect.IsEmpty())
            {
                // Scaling keeps the aspect ratio. For a target size of 100x100 and bounds of
                // 200x50 at scale 1, the factor is min(100/200, 100/50) = 0.5, which gives scale
                // 0.5x0.5. A zero target size or empty bounds leaves the scale unchanged.
                float scaleFactor = MathF.Min(_symbolSize.X / (symbol.BoundingRect.Width * originalScale.X),
                    _symbolSize.Y / (symbol.BoundingRect.Height * originalScale.Y));
                symbol.TransformModel.Scale = new Vector2D(originalScale.X * scaleFactor, originalScale.Y * scaleFactor);
            }

            symbol.TransformModel.Position = position;
            
            symbol.Update(time, TransformModel, _imageModels);
            symbol.Draw(renderContext);

            // Restoring the original scale stops the fit from compounding when the same node is
            // drawn again.
            symbol.TransformModel.Scale = originalScale;
        }
    }
    
    public struct AnimSymbolInfo : IDrawSymbolInfo
    {
        public int Id { get; set; }
        public AbstractNode Symbol { get; set; }
        public float TimeScale;
        public float UpdateTime;
        public AbstractIntervalAction Action;
        public Vector2D Position { get; set; }
        public int SymbolRowSpan { get; set; }
        public bool IsStacked { get; set; }
        /// <summary>
        /// A symbol counts as long only when it spans more than one row and is not stacked. A span
        /// of 3 that is not stacked is long; a stacked span of 3 is not.
        /// </summary>
        public bool IsLong => SymbolRowSpan > 1 && !IsStacked;
    }
    
    public struct StaticSymbolInfo : IDrawSymbolInfo
    {
        public int Id { get; set; }
        public AbstractNode Symbol { get; set; }
        public Vector2D Position { get; set; }
    }
}
