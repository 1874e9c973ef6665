/*
 * A single reel on an animated reels engine, using SymbolModel for symbol views and the static and
 * animated render nodes for drawing. It tracks whether a spin may be stopped, switches blur on its
 * render system, and starts or stops the "anim" action on the symbol stopped at position (0, 0).
 * The engine calls the two create methods to get its animation and render systems. Each entity
 * gets an animation-info component at initialization, which the render system reads to choose
 * static or animated drawing.
 */
using System.Collections.Generic;
using BB.Features.Reels;
using BB.Features.Reels.Symbols;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class Reel : AnimatedReelsEngine<AnimationParams>
    {
        private readonly SymbolModel _symbolModel;
        private UpdateRenderSystem _updateRenderSystem;

        public Reel(
            Game game,
            SymbolModel symbolModel,
            SymbolRenderNode staticRender,
            AnimSymbolRenderNode animRender,
            IReelsConfig config,
            ISymbolEnumerator symbolEnumerator) : base(game, config, staticRender, animRender, symbolEnumerator)
        {
            _symbolModel = symbolModel;
        }

        /// <summary>
        /// Set by Start and cleared by Stop.
        /// </summary>
        public bool CanBeStopped { get; private set; }

        public override void Stop(int reelIndex, IEnumerable<int> winTapes)
        {
            CanBeStopped = false;
            base.Stop(reelIndex, winTapes);
        }

        public override void Start(int reelIndex, Vector2D velocity, float time)
        {
            CanBeStopped = true;
            base.Start(reelIndex, velocity, time);
        }

        public void StartAnimation()
        {
            // Only entity (0, 0) is used, which fits the one-by-one layout that ReelFactory
            // configures.
            var symbolEntity = GetStopedEntity(0, 0);
            if (symbolEntity != null)
            {
                // "anim" is the action name that SymbolModel merges into a repeating parallel
                // action on each animated view.
                StartAnimation(symbolEntity, new AnimationParams("anim"));
            }
        }

        public void StopAnimation()
        {
            var symbolEntity = GetStopedEntity(0, 0);
            if (symbolEntity != null)
            {
                StopAnimation(symbolEntity, new AnimationParams("anim"));
            }
        }

        public void StartBlur()
        {
            // The null check is needed because _updateRenderSystem exists only after the engine
            // calls CreateUpdateRenderSystem; blur calls made earlier are ignored.
            _updateRenderSystem?.SetBlurEnabled(true);
        }

        public void StopBlur()
        {
            _updateRenderSystem?.SetBlurEnabled(false);
        }

        protected override AbstractAnimationSystem<AnimationParams> CreateAnimationSystem()
        {
            // The animation system gets the same symbol model used for rendering.
            return new AnimationSystem(EntitiesEngine, _symbolModel);
        }

        protected override RenderSystemBase CreateUpdateRenderSystem()
        {
            // The instance is kept in a field so that StartBlur and StopBlur reach it.
            _updateRenderSystem = new UpdateRenderSystem(ReelConfig, InternalConfig,
                EntitiesEngine, _symbolModel, StaticRender, AnimRender);
            return _updateRenderSystem;
        }

        protected override void InitializeEntity(Entity entity, int reelIndex, int lineIndex, int enumIndex)
        {
            base.InitializeEntity(entity, reelIndex, lineIndex, enumIndex);
            // Every entity gets the EntityAnimationInfo component that UpdateRenderSystem reads; a
            // null Action there means the symbol is drawn statically.
            entity.AddComponent(ComponentNames.ProcessAnimation, new EntityAnimationInfo());
        }
    }
}
