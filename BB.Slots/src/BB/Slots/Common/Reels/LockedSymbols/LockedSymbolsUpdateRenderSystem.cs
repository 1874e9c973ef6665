/*
 * Sorts each reel symbol entity, frame by frame, into one of four renderer lists. An entity with a
 * running animation goes to the long or short animation renderer. An idle sticky entity goes to
 * the locked renderer, drawn with a node from the locked-node provider. Any other entity goes to
 * the static renderer. The base UpdateRenderSystem gets the static and animation renderers and
 * calls OnBeginUpdate once per frame, then OnUpdate for each entity. The locked renderer exists
 * only in this subclass, so it is cleared here.
 */
using BB.Features.Reels.Render;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using Monosyne.Entities;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    internal class LockedSymbolsUpdateRenderSystem : UpdateRenderSystem
    {
        readonly ISymbolModel _symbolModel;
        readonly ILockedNodeProvider _lockedNodeProvider;
        readonly ISymbolRenderNode<StaticSymbolInfo> _staticRenderer;
        readonly ISymbolRenderNode<AnimSymbolInfo> _animRenderer;
        readonly ISymbolRenderNode<StaticSymbolInfo> _lockedRenderer;
        readonly ISymbolRenderNode<AnimSymbolInfo> _longAnimRenderer;
        /// <summary>
        /// The component index for the sticky flag is looked up once at construction and reused for
        /// every entity read in OnUpdate.
        /// </summary>
        readonly Monosyne.Entities.Index _stickyIndex;

        public LockedSymbolsUpdateRenderSystem(Monosyne.Entities.Engine entitiesEngine, ISymbolModel symbolModel,
                                               ILockedNodeProvider lockedNodeProvider,
                                               ISymbolRenderNode<StaticSymbolInfo> staticRenderer,
                                               ISymbolRenderNode<AnimSymbolInfo> animRenderer,
                                               ISymbolRenderNode<AnimSymbolInfo> longAnimRenderer,
                                               ISymbolRenderNode<StaticSymbolInfo> lockedRenderer,
                                               InternalReelsConfig internalConfig, IReelsConfig reelsConfig)
            :base(entitiesEngine, symbolModel, staticRenderer, animRenderer, longAnimRenderer, internalConfig, reelsConfig)
        {
            _symbolModel = symbolModel;
            _lockedNodeProvider = lockedNodeProvider;
            _staticRenderer = staticRenderer;
            _animRenderer = animRenderer;
            _lockedRenderer = lockedRenderer;
            _longAnimRenderer = longAnimRenderer;
            _stickyIndex = entitiesEngine.GetComponentIndex(ComponentNames.StickyFlag);
        }

        protected override void OnBeginUpdate()
        {
            base.OnBeginUpdate();
            // Only the locked list is cleared here; the base call resets the other renderers, so
            // removing it would leave last frame's symbols drawn.
            _lockedRenderer.DrawableSymbols.Clear();
        }

        protected override void OnUpdate(Entity entity, int reel, int id, Monosyne.Vector2D position)
        {

            // ProcessAnimationIndex comes from the base class; a null Action means no animation is
            // running for this entity.
            var animInfo = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);
            // An entity with a running animation is drawn by an animation renderer even when it is
            // sticky, so the locked look shows only while it is idle.
            if (animInfo.Action != null)
            {
                var info = GetAnimSymbolInfo(_symbolModel, animInfo, reel, id, position, true);
                // Long animations go to their own renderer so they can be drawn apart from the
                // short ones.
                if (info.IsLong)
                {
                    _longAnimRenderer.DrawableSymbols.Add(info);
                }
                else
                {
                    _animRenderer.DrawableSymbols.Add(info);
                }
            }
            else
            {
                // The sticky flag is read only for idle entities; for animated ones it has no
                // effect on which renderer is used.
                var sticky = entity.Get<bool>(_stickyIndex);
                if (sticky)
                {
                    // Unlike the static branch, the node comes from the locked-node provider by
                    // symbol id rather than from the symbol model. The position still goes through
                    // the base GetPosition.
                    var symbol = new StaticSymbolInfo
                    {
                        Id = id,
                        Position = GetPosition(position),
                        Symbol = _lockedNodeProvider.ById(id)
                    };
                    _lockedRenderer.DrawableSymbols.Add(symbol);
                }
                else
                {
                    // A non-sticky idle symbol is built by the base helper from the symbol model,
                    // as in the plain update system.
                    var symbol = GetSymbolInfo(_symbolModel, reel, id, position, false);
                    _staticRenderer.DrawableSymbols.Add(symbol);
                }
            }
        }
    }
}
