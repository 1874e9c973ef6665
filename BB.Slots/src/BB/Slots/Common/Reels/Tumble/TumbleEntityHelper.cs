/*
 * Moves reel symbol entities for a tumble by adding components and setting position and line
 * index, using component indexes resolved once from the engine.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;

namespace BB.Slots.Common.Reels.Tumble
{
    public class TumbleEntityHelper
    {
        private readonly BB.Features.ReelsEngine.InternalReelsConfig _config;
        private readonly Index _lineIndex;
        private readonly Index _positionIndex;

        public TumbleEntityHelper(Engine engine, BB.Features.ReelsEngine.InternalReelsConfig config)
        {
            _config = config;
            _lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
            _positionIndex = engine.GetComponentIndex(ComponentNames.Position);
        }

        public void HideEntity(Entity entity)
        {
            // Parks the entity one symbol height above the reel offset with zero velocity and line
            // -1, flagged as relocated.
            entity.AddComponent(ComponentNames.Velocity, Vector2D.Zero);
            entity.AddComponent(ComponentNames.RelocatedFlag, 1);

            var position = entity.Get<Vector2D>(_positionIndex);
            position.Y = _config.Offset.Y - _config.SymbolSize.Y;
            entity.Set(_positionIndex, position);
            entity.Set(_lineIndex, -1);
        }

        public void MoveEntityTo(Entity entity, int toLine, Vector2D velocity)
        {
            // Sets up a move to toLine: current velocity starts at zero, the given velocity
            // becomes the cap, and the start position and velocity are stored for the braking
            // calculation.
            var position = entity.Get<Vector2D>(_positionIndex);
            entity.AddComponent(ComponentNames.MaxVelocity, velocity);
            entity.AddComponent(ComponentNames.Velocity, Vector2D.Zero);
            entity.Set(_lineIndex, toLine);
            entity.AddComponent(ComponentNames.BrakingCalculationInfo, new BrakingCalculationInfo { Position = position, Velocity = velocity });
        }
    }
}
