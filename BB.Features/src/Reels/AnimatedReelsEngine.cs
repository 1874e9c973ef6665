/*
 * Adds symbol animation, size mapping and late symbol updates to the base reel engine, with each
 * subclass supplying its animation and render systems. CreateSystems builds every system, then
 * ConfigureSystems sets their update orders, then RegisterSystems registers them. Each later step
 * dereferences fields set in CreateSystems, so that order must hold. The public animation and
 * visibility calls do not run at once: they queue lambdas on commandSystem. GetAnimationDuration
 * is the exception and queries the animation system directly.
 */
using BB.Features.Reels.Render;
using BB.Features.Reels.Symbols;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Reels
{
	public abstract class AnimatedReelsEngine<TAnimParams> : ReelEngineBase where TAnimParams : IAnimationParams
	{
        private static readonly Logger Log = LogManager.Default.GetLogger("AnimatedReelsEngine");

		/// <summary>
		/// Stored for subclasses together with AnimRender; nothing in this class reads either node.
		/// </summary>
		protected readonly ISymbolRenderNode<StaticSymbolInfo> StaticRender;
        protected readonly ISymbolRenderNode<AnimSymbolInfo> AnimRender;

        protected readonly ISymbolEnumerator SymbolEnumerator;

        /// <summary>
        /// Assigned only in CreateSystems, so every public animation method, including
        /// GetAnimationDuration, needs CreateSystems to have run first.
        /// </summary>
        protected AbstractAnimationSystem<TAnimParams> AnimationSystem;
        protected EntitySizeMappingSystem SizeMappingSystem;
        protected RenderSystemBase RenderSystem;
        protected LateSymbolUpdateSystem LateSymbolUpdateSystem;

		protected AnimatedReelsEngine(Game game, IReelsConfig config, ISymbolRenderNode<StaticSymbolInfo> staticRender,
            ISymbolRenderNode<AnimSymbolInfo> animRender, ISymbolEnumerator symbolEnumerator)
			: base(game, config, symbolEnumerator, 30)
		{
			StaticRender = staticRender;
            AnimRender = animRender;
            SymbolEnumerator = symbolEnumerator;
        }

        public float GetAnimationDuration(Entity entity, TAnimParams parameters)
        {
            // Not queued through commandSystem, so the value reflects the animation system's state
            // at the moment of the call.
            return AnimationSystem.GetAnimationDuration(entity, parameters);
        }

        public void StartAnimation(Entity entity, TAnimParams parameters)
        {
            // A null entity is rejected before anything is queued. It logs a warning and, only
            // when a debugger is attached, breaks at the caller; otherwise the call is simply
            // dropped.
            if (entity == null)
            {
                Log.Warn("Trying to start animation on empty entity!");
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                return;
            }

            // The lambda captures entity and parameters and runs later inside the command system.
            // The bool returned by StartAnimation is discarded, so callers cannot tell whether the
            // animation started.
            commandSystem.Execute(() => AnimationSystem.StartAnimation(entity, parameters));
        }

        public void StopAnimation(Entity entity, TAnimParams parameters)
        {
            if (entity == null)
            {
                Log.Warn("Trying to stop animation on empty entity!");
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                return;
            }

            commandSystem.Execute(() => AnimationSystem.StopAnimation(entity, parameters));
        }

        public void StopAllAnimations(TAnimParams parameters)
        {
            commandSystem.Execute(() => AnimationSystem.StopAllAnimations(parameters));
        }

        /// <summary>
        /// Queued like the animation calls, but the entity is passed to the render system without a
        /// null check.
        /// </summary>
        public void SetVisible(Entity entity, bool isVisible)
        {
            commandSystem.Execute(() => RenderSystem.SetVisible(entity, isVisible));
        }

        protected abstract AbstractAnimationSystem<TAnimParams> CreateAnimationSystem();

        protected abstract RenderSystemBase CreateUpdateRenderSystem();

        protected override InternalReelsConfig CreateInternalConfig(IReelsConfig config)
        {
            return new InternalReelsConfig(config, 1);
        }

        protected override void InitializeEntity(Entity entity, int reelIndex, int lineIndex, int enumIndex)
        {
            base.InitializeEntity(entity, reelIndex, lineIndex, enumIndex);

            // Every reel entity gets its own EntityAnimationInfo. This puts it in the
            // ProcessAnimation filter that AbstractAnimationSystem.Update scans, and means no
            // animation state is shared between entities.
            entity.AddComponent(ComponentNames.ProcessAnimation, new EntityAnimationInfo());
        }

        protected override void CreateSystems()
        {
            base.CreateSystems();
            // Replaces three systems created by the base with variants that share the symbol
            // enumerator and entity cache. The cache mapping replacement is
            // EmptyCacheMappingSystem, whose members do nothing.
            afterBrakingSystem = new MappedAfterBrakingSystem(EntitiesEngine, InternalConfig, SymbolEnumerator, EntityCache);
            entityCacheMappingSystem = new EmptyCacheMappingSystem(EntitiesEngine, EntityCache);
            placmentSystem = new MappedSymbolPlacementSystem(EntitiesEngine, SymbolEnumerator, InternalConfig);

            SizeMappingSystem = new EntitySizeMappingSystem(EntitiesEngine, EntityCache, SymbolEnumerator);
            LateSymbolUpdateSystem = new LateSymbolUpdateSystem(EntitiesEngine);

            // The subclass factories run last, so they can read SizeMappingSystem,
            // LateSymbolUpdateSystem and the replaced base systems.
            AnimationSystem = CreateAnimationSystem();
            RenderSystem = CreateUpdateRenderSystem();
        }

        protected override void ConfigureSystems()
        {
            base.ConfigureSystems();
            // Size mapping, render and animation get orders 900, 1000 and 10000, which fixes their
            // sequence relative to one another.
            SizeMappingSystem.UpdateOrder = 900;
            RenderSystem.UpdateOrder = 1000;
            AnimationSystem.UpdateOrder = 10000;

            // Derived from the render order (1000 - 1 = 999), so it stays just below RenderSystem
            // even if that order is changed.
            LateSymbolUpdateSystem.UpdateOrder = RenderSystem.UpdateOrder - 1;
        }

        protected override void RegisterSystems()
        {
            base.RegisterSystems();

            RenderSystem.Register();
            SizeMappingSystem.Register();
            AnimationSystem.Register();

            LateSymbolUpdateSystem.Register();
        }
    }
}
