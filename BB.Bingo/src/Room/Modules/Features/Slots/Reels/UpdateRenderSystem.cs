/*
 * On each engine update, places every reel entity in the draw list of either the static or the
 * animated render node. Both lists are cleared at the start of the update. An entity whose
 * animation-info component has no action gets its static or blurred view from SymbolModel. Every
 * other entity gets its animated view, along with the action and last update time the renderer
 * replays. All positions are shifted by half the symbol size, and the blur flag that the reel
 * switches affects static entries only.
 */
using BB.Features.Reels.Render;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class UpdateRenderSystem : RenderSystemBase
    {
        private readonly Index _processAnimationIndex;
        private readonly SymbolModel _symbolModel;
        private readonly ISymbolRenderNode<StaticSymbolInfo> _staticRenderer;
        private readonly ISymbolRenderNode<AnimSymbolInfo> _animRenderer;
        /// <summary>
        /// Half the configured symbol size, added to every draw position; with a 200 by 100 symbol
        /// it is (100, 50), so a position of (0, 0) becomes (100, 50).
        /// </summary>
        private readonly Vector2D _symbolOffset;

        private bool _isBlurEnabled;

        public UpdateRenderSystem(IReelsConfig reelsConfig, InternalReelsConfig internalConfig, Engine entitiesEngine, SymbolModel symbolModel,
            ISymbolRenderNode<StaticSymbolInfo> staticRenderer, ISymbolRenderNode<AnimSymbolInfo> animRenderer)
            : base(entitiesEngine, internalConfig)
        {
            _symbolModel = symbolModel;
            _staticRenderer = staticRenderer;
            _animRenderer = animRenderer;
            _symbolOffset = new Vector2D(reelsConfig.SymbolSize.X * 0.5f, reelsConfig.SymbolSize.Y * 0.5f);
            // Looked up once so each OnUpdate reads EntityAnimationInfo by index instead of by
            // name.
            _processAnimationIndex = entitiesEngine.GetComponentIndex(ComponentNames.ProcessAnimation);
        }

        public void SetBlurEnabled(bool isBlurEnabled)
        {
            _isBlurEnabled = isBlurEnabled;
        }

        protected override void OnBeginUpdate()
        {
            // Clearing first keeps each update's lists limited to that update's entities; without
            // it, entries would build up across frames.
            _animRenderer.DrawableSymbols.Clear();
            _staticRenderer.DrawableSymbols.Clear();
        }

        protected override void OnUpdate(Entity entity, int reel, int id, Vector2D position)
        {
            // This relies on the component being present, which Reel.InitializeEntity ensures for
            // every entity.
            var entityAnimInfo = entity.Get<EntityAnimationInfo>(_processAnimationIndex);
            if (entityAnimInfo.Action == null)
            {
                var symbolInfo = GetSymbolInfo(id, position);
                _staticRenderer.DrawableSymbols.Add(symbolInfo);
            }
            else
            {
                var animSymbolInfo = GetAnimSymbolInfo(entityAnimInfo, id, position);
                _animRenderer.DrawableSymbols.Add(animSymbolInfo);
            }
        }

        private StaticSymbolInfo GetSymbolInfo(int drawId, Vector2D drawablePosition)
        {
            // isAnimated is false here, so the blur flag alone chooses between the blurred and
            // static views.
            var symbol = _symbolModel.GetSymbol(drawId, false, _isBlurEnabled);
            return new StaticSymbolInfo
            {
                Symbol = symbol,
                Id = drawId,
                Position = drawablePosition + _symbolOffset
            };
        }

        private AnimSymbolInfo GetAnimSymbolInfo(EntityAnimationInfo animInfo, int drawId, Vector2D drawablePosition)
        {
            // The animated view; AnimSymbolRenderNode steps this entry's action to UpdateTime
            // before drawing it.
            var symbol = _symbolModel.GetSymbol(drawId, true);
            return new AnimSymbolInfo
            {
                Symbol = symbol,
                Id = drawId,
                Position = drawablePosition + _symbolOffset,
                Action = animInfo.Action,
                UpdateTime = animInfo.LastUpdateTime
            };
        }
    }
}
