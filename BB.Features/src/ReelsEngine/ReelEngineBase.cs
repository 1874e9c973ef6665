/*
 * Drives a set of slot reels on top of an entity engine: it builds one entity per reel line,
 * creates and orders the systems that move them, and turns per-reel commands into frame-based
 * ones. After the game component initializes, OnInitialize creates the internal config, the
 * systems and the entities, and Configure must then run once to wire events, register systems and
 * assign starting symbols. Start and Stop pass through the command system, and the systems report
 * back through the On* handlers. Bit masks in the base class track which reels are still moving,
 * and these raise the per-reel and all-reels events.
 */
using System;
using System.Collections.Generic;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Components;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Boolean = System.Boolean;

namespace BB.Features.ReelsEngine
{
    public class ReelEngineBase : GameComponent, IEntityCacheProvider
    {
        /// <summary>
        /// Each event starts with an empty handler, so the Invoke calls below never run on a null
        /// delegate.
        /// </summary>
        public event Action<int> ReelStoped = a => { };
        public event Action SlotsStoped = () => { };
        public event Action<int> ReelAccelerated = a => { };
        public event Action SlotsAccelerated = () => { };
        public event Action<Entity> EntityAccelerated = a => { };
        public event Action<Entity> EntityStoped = a => { };
        public event Action<int> ReelDirectionChange = a => { };
        public event Action<int> ReelStarting = a => { };

        private readonly FrameCounter _fpsCounter;
        private readonly IIconEnumerator _iconEnumerator;
        private readonly IReelsConfig _config;
        private InternalReelsConfig _internalConfig;
        /// <summary>
        /// One bit per reel, set by Start and StartEntity and cleared by OnReelStoped; reel indexes
        /// must stay below 32 for each reel to own a distinct bit.
        /// </summary>
        private int _reelStopMask;
        private int _reelAccelerateMask;
        /// <summary>
        /// Despite the name, this is a counter of direction-change calls, not a bit mask.
        /// </summary>
        private int _directionChangeMask;
        private bool _configured;

        protected CommandSystem commandSystem;
        protected AfterBrakingSystem afterBrakingSystem;
        protected BrakingSystem brakingSystem;
        protected AcceleratingSystem accelerationSystem;
        protected MovementSystem movementSystemSystem;
        protected PortalSystem portalSystem;
        protected SymbolPlacementSystem placmentSystem;
        protected BrakingCalculationSystem brakingCalculationSystem;
        protected EntityCacheMappingSystem entityCacheMappingSystem;

        public ReelEngineBase(Game game, IReelsConfig config, IIconEnumerator iconEnumerator,
            int entitiesCount = 21) : base(game)
        {
            _fpsCounter = new FrameCounter(10);
            EntitiesEngine = new Engine(game, entitiesCount);
            _config = config;
            _iconEnumerator = iconEnumerator;
            EntityCache = new DefaultEntityCache(config.ReelCount);
        }

        public InternalReelsConfig InternalConfig => _internalConfig;

        public IIconEnumerator IconEnumerator => _iconEnumerator;

        public IReelsConfig ReelConfig => _config;

        public Engine EntitiesEngine { get; set; }

        /// <summary>
        /// Milliseconds per frame scaled by game time scale; for example, TimeScale 1 and FPS 60
        /// give about 16.67.
        /// </summary>
        protected float FrameLength => EntitiesEngine.Game.TimeScale * 1000 / InternalConfig.FPS;

        public IEntityCache EntityCache { get; }

        public override void Update(GameTime time)
        {
            // EntitiesEngine has a public setter, so it may be null here.
            EntitiesEngine?.Update(time);
            _fpsCounter.Update(time);
        }

        public virtual void Configure()
        {
            // Guards against wiring the event handlers twice; systems are created in OnInitialize,
            // so Configure must come after initialization.
            if (_configured) return;

            ConfigureSystems();
            RegisterSystems();
            ConfigureEntities();
            
            _configured = true;
        }


        public virtual void Start(int reelIndex, Vector2D velocity, float time)
        {
            // Start sets both masks, while StartEntity sets only the stop mask, so entity starts
            // never lead to SlotsAccelerated.
            _reelStopMask |= 1 << reelIndex;
            _reelAccelerateMask |= 1 << reelIndex;
            // Duration is converted to a frame count; for example, 500 at a frame length of 16.67
            // gives 30 frames.
            commandSystem.Start(reelIndex, CalculateVelocityInFrames(velocity), time / FrameLength);
            OnReelStarting(reelIndex);
        }

        public virtual void ChangeVelocity(int reelIndex, Vector2D velocity, float time)
        {
            commandSystem.ChangeVelocity(reelIndex, CalculateVelocityInFrames(velocity), time / FrameLength);
        }

        public virtual void Stop(int reelIndex, IEnumerable<int> winTapes)
        {
            // The win tapes are handed to the enumerator before the stop command, so they are in
            // place when braking begins.
            IconEnumerator.SetWinTapes(reelIndex, winTapes);
            commandSystem.Stop(reelIndex);
        }

        public virtual void StartEntity(int reel, int line, Vector2D velocity, float time)
        {
            _reelStopMask |= 1 << reel;
            var framesVelocity = CalculateVelocityInFrames(velocity);
            // As in Start, time is converted to frames by dividing by FrameLength.
            commandSystem.StartEntity(reel, line, framesVelocity, time / FrameLength);
        }

        public virtual void StopEntity(int reel, int line, int winIndex)
        {
            IconEnumerator.SetWinIndex(reel, line, winIndex);
            commandSystem.StopEntity(reel, line);
        }

        /// <summary>
        /// Returns entity for which reels and line indexes are defined
        /// </summary>
        /// <param name="reelIndex">Index of reel</param>
        /// <param name="lineIndex">Index of line on reel</param>
        /// <returns>Entity of specified reels line</returns>
        public virtual Entity GetStopedEntity(int reelIndex, int lineIndex)
        {
            //mask bit stays set from start until the reel has stopped
            var notStopMask = (_reelStopMask & 1 << reelIndex) == 0;
            // A set bit means the reel is still running, so no settled entity is returned.
            if (notStopMask == false)
            {
                return null;
            }

            // Only the upper bounds are checked against the internal line and reel counts.
            if (reelIndex >= InternalConfig.ReelCount || lineIndex >= InternalConfig.LineCount)
            {
                return null;
            }

            return EntityCache[reelIndex, lineIndex];
        }

        public int GetStopedIconIndex(int reelIndex, int lineIndex)
        {
            var entity = GetStopedEntity(reelIndex, lineIndex);

            if (entity != null)
            {
                // The symbol shown on an entity is its DrawableIndex component; -1 below stands
                // for a reel still moving or an index out of range.
                var index = EntitiesEngine.GetComponentIndex(ComponentNames.DrawableIndex);
                return entity.Get<int>(index);
            }

            return -1;
        }


        protected override void OnInitialize()
        {
            EntitiesEngine.Initialize();

            // The internal config must exist before CreateSystems, because several systems take it
            // in their constructors.
            _internalConfig = CreateInternalConfig(_config);
            
            CreateSystems();
            // This runs after CreateSystems, because it hands placmentSystem and
            // entityCacheMappingSystem to the enumerator.
            InitializeIconEnumerator();
            InitializeEntities();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EntitiesEngine?.Dispose();
            }
        }

        protected virtual InternalReelsConfig CreateInternalConfig(IReelsConfig config)
        {
            return new InternalReelsConfig(_config);
        }
        
        protected virtual void InitializeIconEnumerator()
        {
            if (_iconEnumerator is ISymbolPlacementSystemAware)
            {
                ((ISymbolPlacementSystemAware)_iconEnumerator).SymbolPlacementSystem = placmentSystem;
            }

            if (_iconEnumerator is IEntityCacheSystemAware)
            {
                ((IEntityCacheSystemAware)_iconEnumerator).EntityCacheMappingSystem = entityCacheMappingSystem;
            }
        }

        protected Vector2D CalculateVelocityInFrames(Vector2D velocity)
        {
            // Converts velocity per 1000 time units into velocity per frame; for example, X 600 at
            // a frame length of 16.67 gives 10 per frame.
            var fl = FrameLength;
            return new Vector2D(velocity.X / 1000 * fl, velocity.Y / 1000 * fl);
        }

        protected virtual void OnReelStoped(int reel)
        {
            _reelStopMask &= ~(1 << reel);

            // Each notification goes through commandSystem.Execute rather than being invoked
            // directly.
            commandSystem.Execute(() => ReelStoped.Invoke(reel));

            // SlotsStoped fires only when this call clears the last running reel's bit.
            if (_reelStopMask == 0)
            {
                commandSystem.Execute(() => SlotsStoped.Invoke());
            }
        }

        protected void OnReelDirectionChange(int reel)
        {
            // The event fires once every LineCount calls, carrying the reel of the last call; with
            // LineCount 3, calls one and two are silent, and call three raises it and resets the
            // count.
            _directionChangeMask++;
            if (_directionChangeMask == _internalConfig.LineCount)
            {
                _directionChangeMask = 0;
                commandSystem.Execute(() => ReelDirectionChange.Invoke(reel));
            }
        }

        protected virtual void OnReelAccelerated(int reel)
        {
            _reelAccelerateMask &= ~(1 << reel);

            commandSystem.Execute(() => ReelAccelerated.Invoke(reel));

            if (_reelAccelerateMask == 0)
            {
                commandSystem.Execute(() => SlotsAccelerated.Invoke());
            }
        }

        protected virtual void OnEntityAccelerated(Entity entity)
        {
            commandSystem.Execute(() => EntityAccelerated.Invoke(entity));
        }

        protected virtual void OnEntityStoped(Entity entity)
        {
            commandSystem.Execute(() => EntityStoped.Invoke(entity));
        }

        protected virtual void OnReelStarting(int reel)
        {
            commandSystem.Execute(() => ReelStarting.Invoke(reel));
        }

        protected virtual void InitializeEntities()
        {
            for (var reelIndex = 0; reelIndex < InternalConfig.ReelCount; reelIndex++)
            {
                // Lines are created from the bottom enumeration index up, and each entity is
                // stored under the flipped view line; with LineCount 3, enumeration 2 maps to view
                // 0 and enumeration 0 to view 2.
                for (var lineIndex = InternalConfig.LineCount - 1; lineIndex >= 0; lineIndex--)
                {
                    var entity = new Entity(EntitiesEngine);
                    // The view line is computed from ReelConfig.LineCount, while the loop bound
                    // uses InternalConfig.LineCount.
                    var viewLineIndex = ReelConfig.LineCount - lineIndex - 1;
                    InitializeEntity(entity, reelIndex, viewLineIndex, lineIndex);
                    entity.Register();
                    EntityCache[reelIndex, viewLineIndex] = entity;
                }
            }
        }

        protected virtual void InitializeEntity(Entity entity, int reelIndex, int lineIndex, int enumIndex)
        {
            entity.AddComponent(ComponentNames.Position, CalculateEntityPosition(reelIndex, lineIndex));
            entity.AddComponent(ComponentNames.EnumerationIndex, (uint)enumIndex);
            entity.AddComponent(ComponentNames.ReelIndex, reelIndex);
            entity.AddComponent(ComponentNames.LineIndex, lineIndex);
            // Every entity starts on symbol 0 until ConfigureEntities assigns real symbols.
            entity.AddComponent(ComponentNames.DrawableIndex, 0);
            entity.AddComponent(ComponentNames.Visible, true);
        }

        protected virtual void ConfigureEntities()
        {
            //set correct win indexes to entities
            var enuIndex = EntitiesEngine.GetComponentIndex(ComponentNames.EnumerationIndex);

            var reelCount = _config.ReelCount;
            var lineCount = _config.LineCount;

            // Tells the enumerator which enumeration index sits at each view line of every reel.
            for (var reel = 0; reel < reelCount; reel++)
            {
                for (var line = 0; line < lineCount; line++)
                {
                    var ent = EntityCache[reel, line];
                    var enumIndex = ent.Get<uint>(enuIndex);
                    _iconEnumerator.SetMappedWinIndex(reel, line, enumIndex);
                }
            }

            //reset references
            entityCacheMappingSystem.ClearReferences();

            var drawIndex = EntitiesEngine.GetComponentIndex(ComponentNames.DrawableIndex);

            var comparer = new EntityEnumerationComparer(enuIndex);

            for (int reelIndex = 0; reelIndex < _internalConfig.ReelCount; reelIndex++)
            {
                var reelEntities = EntityCache[reelIndex];
                // Sorting puts the entities in ascending EnumerationIndex order.
                Array.Sort(reelEntities, comparer);

                foreach (var entForReel in reelEntities)
                {
                    var enumIndex = entForReel.Get<uint>(enuIndex);
                    entForReel.Set(drawIndex, _iconEnumerator.GetNext(reelIndex, enumIndex));
                }
            }
        }

        protected virtual Vector2D CalculateEntityPosition(int reelIndex, int line)
        {
            return new Vector2D((float)Math.Ceiling(reelIndex * InternalConfig.SymbolSize.X +
                                                    InternalConfig.Offset.X),
                                line * InternalConfig.SymbolSize.Y);
        }

        protected virtual void CreateSystems()
        {
            brakingSystem = new BrakingSystem(EntitiesEngine);
            accelerationSystem = new AcceleratingSystem(EntitiesEngine, _internalConfig);
            movementSystemSystem = new MovementSystem(EntitiesEngine);
            portalSystem = new PortalSystem(EntitiesEngine, _internalConfig);
            placmentSystem = new SymbolPlacementSystem(EntitiesEngine, _iconEnumerator, _internalConfig);
            commandSystem = new CommandSystem(EntitiesEngine);
            brakingCalculationSystem =
                new BrakingCalculationSystem(EntitiesEngine, _config, _internalConfig, _iconEnumerator);
            afterBrakingSystem = new AfterBrakingSystem(EntitiesEngine, _internalConfig, _iconEnumerator, EntityCache);
            entityCacheMappingSystem = new EntityCacheMappingSystem(EntitiesEngine, EntityCache);
        }

        protected virtual void ConfigureSystems()
        {
            commandSystem.BrakingSystem = brakingSystem;
            commandSystem.AcceleratingSystem = accelerationSystem;

            // These subscriptions happen once, because Configure runs ConfigureSystems only on its
            // first call.
            afterBrakingSystem.ReelStoped += OnReelStoped;
            afterBrakingSystem.EntityStoped += OnEntityStoped;

            accelerationSystem.ReelAccelerated += OnReelAccelerated;
            accelerationSystem.EntityAccelerated += OnEntityAccelerated;

            brakingSystem.DirectionChange += OnReelDirectionChange;

            //set update order
            commandSystem.UpdateOrder = 100;
            accelerationSystem.UpdateOrder = 200;
            brakingCalculationSystem.UpdateOrder = 300;
            brakingSystem.UpdateOrder = 400;
            afterBrakingSystem.UpdateOrder = 500;
            movementSystemSystem.UpdateOrder = 600;
            portalSystem.UpdateOrder = 700;
            placmentSystem.UpdateOrder = 800;
            entityCacheMappingSystem.UpdateOrder = 1000;
        }

        protected virtual void RegisterSystems()
        {
            commandSystem.Register();
            accelerationSystem.Register();
            brakingCalculationSystem.Register();
            brakingSystem.Register();
            afterBrakingSystem.Register();
            movementSystemSystem.Register();
            portalSystem.Register();
            placmentSystem.Register();
            entityCacheMappingSystem.Register();
        }

        private class EntityEnumerationComparer : IComparer<Entity>
        {
            private readonly Index _enumerationIndex;

            public EntityEnumerationComparer(Index enumerationIndex)
            {
                _enumerationIndex = enumerationIndex;
            }

            /// <summary>
            /// Orders entities by ascending EnumerationIndex, using explicit comparisons of the
            /// unsigned values.
            /// </summary>
            public int Compare(Entity x, Entity y)
            {
                var enm1 = x.Get<uint>(_enumerationIndex);
                var enm2 = y.Get<uint>(_enumerationIndex);

                if (enm1 > enm2) return 1;
                if (enm1 < enm2) return -1;
                return 0;
            }
        }
    }
}
