/*
 * Reels engine for tumbling reels. It builds a TumbleReelConfig and replaces the inherited braking
 * calculation system with a free-fall braking system plus an after-acceleration system. Hide and
 * move operations on symbol entities go through TumbleEntityHelper. The helper exists only after
 * OnInitialize, so HideEntity and MoveEntityTo need that to have run.
 */
using BB.Features.Reels.Render;
using BB.Features.Reels.Symbols;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using Monosyne;

namespace BB.Slots.Common.Reels.Tumble
{
    public class TumbleReelsEngine : ReelsEngine
    {
        protected AfterAccelerationSystem AfterAccelerationSystem;
        protected FreeFallBrakingCalculationSystem FreeFallBrakingCalculationSystem;

        private TumbleEntityHelper _entityHelper;

        public TumbleReelsEngine(Game game, ISymbolModel symbolModel, ISymbolRenderNode<StaticSymbolInfo> staticRenderer, ISymbolRenderNode<AnimSymbolInfo> animRenderer, ISymbolRenderNode<AnimSymbolInfo> longSymbolsAnimRenderer, IReelsConfig config, ISymbolEnumerator symbolEnumerator) : base(game, symbolModel, staticRenderer, animRenderer, longSymbolsAnimRenderer, config, symbolEnumerator)
        {
        }

        public void HideEntity(Monosyne.Entities.Entity entity)
        {
            _entityHelper.HideEntity(entity);
        }

        public void MoveEntityTo(Monosyne.Entities.Entity entity, int toLine, Vector2D velocity)
        {
            // The velocity is passed through CalculateVelocityInFrames before the helper stores
            // it.
            _entityHelper.MoveEntityTo(entity, toLine, CalculateVelocityInFrames(velocity));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _entityHelper = new TumbleEntityHelper(EntitiesEngine, InternalConfig);
        }

        protected override void CreateSystemsInternal()
        {
            base.CreateSystemsInternal();

            AfterAccelerationSystem = new AfterAccelerationSystem(EntitiesEngine, InternalConfig);
            // Unlike the after-acceleration system, this one also receives IconEnumerator.
            FreeFallBrakingCalculationSystem =
                new FreeFallBrakingCalculationSystem(EntitiesEngine, InternalConfig, IconEnumerator);
        }

        protected override void RegisterSystemsInternal()
        {
            base.RegisterSystemsInternal();

            // Registers the systems made in CreateSystemsInternal, so that must run first;
            // brakingCalculationSystem is unregistered and the free-fall system takes its place.
            brakingCalculationSystem.Unregister();
            AfterAccelerationSystem.Register();
            FreeFallBrakingCalculationSystem.Register();
        }
        
        protected override InternalReelsConfig CreateInternalConfig(IReelsConfig config)
        {
            return new TumbleReelConfig(config);
        }
    }
}
