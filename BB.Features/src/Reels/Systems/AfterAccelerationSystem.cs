/*
 * Handles reel entities whose RelocatedFlag is non-zero. It stops each one and moves it to one
 * symbol height above the top offset, keeping its X. It then drops its acceleration interpolation
 * and raises EntityAccelerated. RelocatedFlag itself is left in place, so the same entity is
 * processed again on every Update while the flag stays non-zero.
 */
using System;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.Reels.Systems
{
    public class AfterAccelerationSystem : AbstractSystem
    {
        private readonly Index _relocatedFlagIndex;
        private readonly Index _positionIndex;
        private readonly Index _velocityIndex;

        private readonly IArrayHolder<Entity> _relocatable;

        private readonly IReelsConfig _config;

        /// <summary>
        /// Initialised with an empty handler so Invoke never meets a null delegate.
        /// </summary>
        public event Action<Entity> EntityAccelerated = a => { };

        public AfterAccelerationSystem(Engine entitiesEngine, IReelsConfig config) : base(entitiesEngine)
        {
            _config = config;
            _relocatedFlagIndex = entitiesEngine.GetComponentIndex(ComponentNames.RelocatedFlag);
            var filter = entitiesEngine.GetFilterByIndex(_relocatedFlagIndex);
            _positionIndex = entitiesEngine.GetComponentIndex(ComponentNames.Position);
            _velocityIndex = entitiesEngine.GetComponentIndex(ComponentNames.Velocity);
            _relocatable = entitiesEngine.GetEntities(filter);
        }


        public override void Update(GameTime time)
        {
            foreach (var entity in _relocatable.Array)
            {
                if (entity.Get<int>(_relocatedFlagIndex) != 0)
                {
                    entity.Set(_velocityIndex, new Monosyne.Vector2D(0, 0));
                    var pos = entity.Get<Monosyne.Vector2D>(_positionIndex);
                    // For example, Offset.Y 20 and symbol height 120 put the entity at Y = -100.
                    pos.Y = _config.Offset.Y - _config.SymbolSize.Y;
                    entity.Set(_positionIndex, pos);
                    entity.RemoveComponent(ComponentNames.AccelerationInterpolate);
                    EntityAccelerated.Invoke(entity);
                }
            }
        }
    }
}
