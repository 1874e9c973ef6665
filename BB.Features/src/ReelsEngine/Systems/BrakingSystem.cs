/*
 * Drives stopping reels. A stop request swaps an entity's acceleration for a
 * BrakingCalculationInfo seeded from its position and MaxVelocity. Once BrakingCalculationSystem
 * has attached a BrakingInterpolate, Update advances that curve one unit per call and writes the
 * result into Velocity. It raises DirectionChange with the reel index when velocity changes sign,
 * and flags finished entities with AfterBraking.
 */
using System;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
  // ReSharper disable once ClassNeverInstantiated.Global
  public class BrakingSystem : AbstractSystem
  {
    private readonly Index _velocityIndex;
    private readonly Index _positionIndex;
    private readonly Index _reelIndex;
    private readonly Index _lineIndex;
    private readonly Index _interpolateActionIndex;
    private readonly Index _maxVelocityIndex;

    private readonly Filter _interpolationFilter;
    private readonly Filter _movedFilter;
    private readonly IArrayHolder<Entity> _interpolations;
    private readonly IArrayHolder<Entity> _movables;

    public BrakingSystem(Engine engine) : base(engine)
    {
      _velocityIndex = engine.GetComponentIndex(ComponentNames.Velocity);
      _positionIndex = engine.GetComponentIndex(ComponentNames.Position);
      _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
      _lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
      _maxVelocityIndex = engine.GetComponentIndex(ComponentNames.MaxVelocity);
      _interpolateActionIndex = engine.GetComponentIndex(ComponentNames.BrakingInterpolate);
      _interpolationFilter = engine.GetFilterByIndex(_velocityIndex, _interpolateActionIndex);
      _interpolations = engine.GetEntities(_interpolationFilter);
      _movedFilter = engine.GetFilterByIndex(_velocityIndex, _positionIndex, _reelIndex);
      _movables = engine.GetEntities(_movedFilter);
    }

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event Action<int> DirectionChange = a => { };

    public override void Update(GameTime time)
    {
      foreach (var entity in _interpolations.Array)
      {
        VelocityInterpolation action = entity.Get<VelocityInterpolation>(_interpolateActionIndex);
        // Steps by 1 per Update regardless of GameTime, matching durations that
        // BrakingCalculationSystem computes in per-Update distances.
        if (!action.IsDone)
        {
          float prevVelocity = action.Value.Y;
          action.Step(1);
          entity.Set(_velocityIndex, action.Value);
          // A negative product means the sign flipped between the old and new value; a step
          // landing exactly on zero does not count.
          if (prevVelocity * action.Value.Y < 0)
          {
            DirectionChange(entity.Get<int>(_reelIndex));
          }
        }
        else
        {
          // Added again on every Update in which the finished curve is still attached.
          entity.AddComponent(ComponentNames.AfterBraking, true);
        }
      }
    }

    // ReSharper disable once UnusedMember.Global
    public void StopReel(int reel)
    {
      foreach (var entity in _movables.Array)
      {
        if (entity.Get<int>(_reelIndex) == reel)
        {
          StopEntity(entity);
        }
      }
    }

    public void StopEntity(int reel, int line)
    {
      foreach (var entity in _movables.Array)
      {
        if (entity.Get<int>(_reelIndex) == reel && entity.Get<int>(_lineIndex) == line)
        {
          StopEntity(entity);
        }
      }
    }

    protected virtual void StopEntity(Entity entity)
    {
      entity.RemoveComponent(ComponentNames.AccelerationInterpolate);
      var pos = entity.Get<Vector2D>(_positionIndex);
      var velocity = entity.Get<Vector2D>(_maxVelocityIndex);
      // Offset keeps its default, and MaxVelocity rather than the current Velocity seeds the
      // distance calculation.
      entity.AddComponent(ComponentNames.BrakingCalculationInfo, new BrakingCalculationInfo { Position = pos, Velocity = velocity });
    }
  }
}
