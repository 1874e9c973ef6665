/*
 * Wraps moving entities around the slot area on each axis. An entity that passes the edge in its
 * direction of travel moves back one span of SlotSize plus SymbolSize. The wrap direction is
 * recorded in RelocatedFlag for SymbolPlacementSystem.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  public class PortalSystem : AbstractSystem
  {
    private readonly Index _relocatedFlagIndex;
    private readonly Index _positionIndex;
    private readonly Index _velocityIndex;
    private readonly Filter _movableFilter;
    private readonly IArrayHolder<Entity> _movable;
    private readonly InternalReelsConfig _config;

    public PortalSystem(Engine entitiesEngine, InternalReelsConfig config) : base(entitiesEngine)
    {
      _config = config;
      _relocatedFlagIndex = entitiesEngine.GetComponentIndex(ComponentNames.RelocatedFlag);
      _positionIndex = entitiesEngine.GetComponentIndex(ComponentNames.Position);
      _velocityIndex = entitiesEngine.GetComponentIndex(ComponentNames.Velocity);
      _movableFilter = entitiesEngine.GetFilterByIndex(_positionIndex, _velocityIndex);
      _movable = entitiesEngine.GetEntities(_movableFilter);
    }

    public override void Update(GameTime time)
    {
      foreach (var entity in _movable.Array)
      {
        var velocity = entity.Get<Vector2D>(_velocityIndex);
        var pos = entity.Get<Vector2D>(_positionIndex);
        var relocate = 0;
        if (velocity.X > 0 && pos.X > _config.SlotSize.X)
        {
          pos.X -= _config.SlotSize.X + _config.SymbolSize.X;
          relocate = 1;
        }
        else if (velocity.X < 0 && pos.X < -_config.SymbolSize.X)
        {
          pos.X += _config.SlotSize.X + _config.SymbolSize.X;
          relocate = -1;
        }

        // With SlotSize.Y 300, SymbolSize.Y 100 and Offset.Y 0, an entity with positive velocity
        // at Y 305 moves to -95, and one with negative velocity at -105 moves to 295.
        if (velocity.Y > 0 && pos.Y > _config.SlotSize.Y + _config.Offset.Y)
        {
          pos.Y -= _config.SlotSize.Y + _config.SymbolSize.Y;
          // The Y result overwrites the X one when both axes wrap in the same frame.
          relocate = 1;
        }
        else if (velocity.Y < 0 && pos.Y < -_config.SymbolSize.Y + _config.Offset.Y)
        {
          pos.Y += _config.SlotSize.Y + _config.SymbolSize.Y;
          relocate = -1;
        }

        // Written every frame, so the flag returns to 0 on the next Update unless another wrap
        // occurs.
        entity.Set(_relocatedFlagIndex, relocate);
        entity.Set(_positionIndex, pos);
      }
    }
  }
}
