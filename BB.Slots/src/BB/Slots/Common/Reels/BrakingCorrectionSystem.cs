/*
 * Applies a per-reel stopping correction that was computed earlier in the frame. For every entity
 * that carries a BrakingCorrection count and a reel index, it shifts the final position up by that
 * many symbol heights. It then moves the final enumeration index by the same count in the
 * direction of travel and removes the BrakingCorrection marker.
 */
using System;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Slots.Common.Reels
{
    public class BrakingCorrectionSystem : AbstractSystem
    {
        private readonly InternalReelsConfig _config;
        
        private readonly Index _finalEnumerationIndex;
        private readonly Index _velocityIndex;
        private readonly Index _brakingCorrection;
        private readonly Index _finalPositionIndex;

        private readonly IArrayHolder<Entity> _stoppable;

        public BrakingCorrectionSystem(Engine engine, InternalReelsConfig config) : base(engine)
        {
            _config = config;
            _finalEnumerationIndex = engine.GetComponentIndex(ComponentNames.FinalEnumerationIndex);
            _velocityIndex = engine.GetComponentIndex(ComponentNames.Velocity);
            _finalPositionIndex = engine.GetComponentIndex(ComponentNames.FinalPosition);
            _brakingCorrection = engine.GetComponentIndex("BrakingCorrection");
            var reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
            var filter = engine.GetFilterByIndex(_brakingCorrection, reelIndex);
            _stoppable = engine.GetEntities(filter);
        }

        public override void Update(GameTime time)
        {
            foreach (var entity in _stoppable.Array)
            {
                var correction = entity.Get<int>(_brakingCorrection);

                var oldPosition = entity.Get<Vector2D>(_finalPositionIndex);
                // Example: a correction of 2 with a symbol height of 100 moves a final Y of 500 to
                // 300.
                var desiredPosition = new Vector2D(oldPosition.X, oldPosition.Y - correction * _config.SymbolSize.Y);
                entity.AddComponent(ComponentNames.FinalPosition, desiredPosition);
                var enumerationIndex = entity.Get<uint>(_finalEnumerationIndex);
                var velocity = entity.Get<Vector2D>(_velocityIndex);
                // The count takes the sign of the vertical velocity. With a correction of 2 and a
                // negative velocity Y, the cast gives a huge uint, and the addition wraps around
                // so the index decreases by 2.
                entity.AddComponent(ComponentNames.FinalEnumerationIndex, enumerationIndex + (uint) (correction * Math.Sign(velocity.Y)));
                // Removing the marker drops the entity out of the filter, so the shift is not
                // applied again in the next frame.
                entity.RemoveComponent("BrakingCorrection");
            }
        }
    }
}
