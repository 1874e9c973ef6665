/*
 * Extends the animated reels engine with nudging, late symbol updates, a long-animation renderer
 * and a braking correction pass. It supplies its own animation and render systems to the base
 * engine and adds five more systems. These are added through sealed Create, Configure and Register
 * overrides that run the base step first and then a virtual Internal hook. Braking correction sits
 * on both sides of the base braking calculation: the prepare system is ordered just before it and
 * the apply system just after.
 */
using System;
using System.Collections.Generic;
using BB.Features.Reels;
using BB.Features.Reels.Render;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using BB.Slots.Common.Reels.Nudge;
using Monosyne;
using Monosyne.Entities;
using BB.Features.Reels.Symbols;

namespace BB.Slots.Common.Reels
{
    /// <summary>
    /// Gathers the ReelsEngine constructor inputs in one object, with one field per constructor
    /// dependency except the game.
    /// </summary>
    public class ReelsEngineParams
    {
        public ISymbolModel SymbolModel;
        public ISymbolRenderNode<StaticSymbolInfo> StaticRender;
        public ISymbolRenderNode<AnimSymbolInfo> AnimRender;
        public ISymbolRenderNode<AnimSymbolInfo> LongAnimRender;
        public IReelsConfig Config;
        public ISymbolEnumerator Enumerator;
    }

    public class ReelsEngine : AnimatedReelsEngine<AnimationParams>
    {
        protected readonly ISymbolRenderNode<AnimSymbolInfo> LongAnimRender;
        protected readonly ISymbolModel SymbolModel;
        
        protected StickyEntitySystem AntiAccelerationSystem;
        protected StickyEntitySystem AntiBrakingSystem;
        protected NudgeReelSystem NudgeSystem;
        protected BrakingCorrectionSystem BrakingCorrectionSystem;
        protected BrakingPrepareCorrectionSystem BrakingPrepareCorrectionSystem;

        public ReelsEngine(Game game, 
            ISymbolModel symbolModel,
            ISymbolRenderNode<StaticSymbolInfo> staticRenderer,
            ISymbolRenderNode<AnimSymbolInfo> animRenderer,
            ISymbolRenderNode<AnimSymbolInfo> longAnimRender,
            IReelsConfig config,
            ISymbolEnumerator symbolEnumerator) 
            : base(game, config, staticRenderer, animRenderer, symbolEnumerator)
        {
            LongAnimRender = longAnimRender;
            SymbolModel = symbolModel;
        }

        public void NudgeReel(int reel, uint offset, IEnumerable<int> winTape, Vector2D velocity)
        {
            // The nudge is wrapped in a job and handed to the command system. The velocity is
            // converted by CalculateVelocityInFrames inside the job, so the conversion happens
            // when the job runs.
            Action job = () =>
            {
                NudgeSystem.NugdeReel(reel, offset, winTape, CalculateVelocityInFrames(velocity));
            };
            
            commandSystem.Execute(job);
        }

        public void SymbolLateUpdate(int reel, int line, SymbolUpdateInfo info)
        {
            // If no entity is found for the cell, the null-conditional call drops the update
            // without any error.
            var entity = this.GetNonCachedEntity(reel, line);
            entity?.AddComponent("LateSymbolUpdate", info);
        }

        protected override AbstractAnimationSystem<AnimationParams> CreateAnimationSystem()
        {
            return new AnimationSystem(EntitiesEngine, SymbolModel);
        }

        protected override RenderSystemBase CreateUpdateRenderSystem()
        {
            return new UpdateRenderSystem(EntitiesEngine, SymbolModel, StaticRender, AnimRender, LongAnimRender, InternalConfig, ReelConfig);
        }

        /// <summary>
        /// Sealed so that derived engines extend this step through CreateSystemsInternal. The base
        /// systems, including brakingCalculationSystem, therefore exist before the extra systems
        /// are built.
        /// </summary>
        protected sealed override void CreateSystems()
        {
            base.CreateSystems();
            CreateSystemsInternal();
        }

        protected virtual void CreateSystemsInternal()
        {
            AntiAccelerationSystem = new StickyEntitySystem(EntitiesEngine, ComponentNames.AccelerationInterpolate);
            AntiBrakingSystem = new StickyEntitySystem(EntitiesEngine, ComponentNames.BrakingCalculationInfo);
            // The nudge and prepare systems use the same symbol enumerator that was passed to the
            // base engine.
            NudgeSystem = new NudgeReelSystem(EntitiesEngine, InternalConfig, SymbolEnumerator);
            BrakingCorrectionSystem = new BrakingCorrectionSystem(EntitiesEngine, InternalConfig);
            BrakingPrepareCorrectionSystem = new BrakingPrepareCorrectionSystem(EntitiesEngine, InternalConfig, SymbolEnumerator);
        }

        protected sealed override void ConfigureSystems()
        {
            base.ConfigureSystems();
            ConfigureSystemsInternal();
        }

        protected virtual void ConfigureSystemsInternal()
        {
            AntiAccelerationSystem.UpdateOrder = 101;
            AntiBrakingSystem.UpdateOrder = 101;
            NudgeSystem.UpdateOrder = 350;
            // Orders derive from brakingCalculationSystem, which base.ConfigureSystems has already
            // configured. Prepare sits one below it and correction one above, so both stay next to
            // it if its order changes.
            BrakingPrepareCorrectionSystem.UpdateOrder = brakingCalculationSystem.UpdateOrder - 1;
            BrakingCorrectionSystem.UpdateOrder = brakingCalculationSystem.UpdateOrder + 1;
        }

        protected sealed override void RegisterSystems()
        {
            base.RegisterSystems();
            RegisterSystemsInternal();
        }

        protected virtual void RegisterSystemsInternal()
        {
            AntiAccelerationSystem.Register();
            AntiBrakingSystem.Register();
            NudgeSystem.Register();
            BrakingCorrectionSystem.Register();
            BrakingPrepareCorrectionSystem.Register();
        }
    }
}
