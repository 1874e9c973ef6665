/*
 * Moves every entity that has Position and Velocity by adding its velocity once per Update.
 * Velocities are therefore distances per update rather than per second, and GameTime is unused.
 */
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  public class MovementSystem : AbstractSystem
  {
    private readonly Index _positionIndex;
    private readonly Index _velocityIndex;
    private readonly Filter _speedFilter;
    private readonly IArrayHolder<Entity> _movable;

    public MovementSystem(Engine engine) : base(engine)
    {
      _positionIndex = engine.GetComponentIndex(ComponentNames.Position);
      _velocityIndex = engine.GetComponentIndex(ComponentNames.Velocity);
      _speedFilter = engine.GetFilterByIndex(_positionIndex, _velocityIndex);
      _movable = engine.GetEntities(_speedFilter);
    }

    public override void Update(GameTime time)
    {
      foreach (var entity in _movable.Array)
      {
        Vector2D pos = entity.Get<Vector2D>(_positionIndex);
        Vector2D velocity = entity.Get<Vector2D>(_velocityIndex);
        pos.X += velocity.X;
        pos.Y += velocity.Y;
        // The sum is stored back through Set so that later systems read the moved position.
        entity.Set(_positionIndex, pos);
      }
    }
  }
}
