/*
 * Turns each BrakingCalculationInfo left by a stop request into a braking plan. The plan is a
 * BrakingInterpolate curve that eases velocity to zero, a FinalPosition snapped to a symbol row,
 * the row index and the final enumeration index. The duration is solved per reel so that the eased
 * velocity curve covers the distance to the next aligned stop. Every entity of one reel handled in
 * the same Update shares that duration. After a non-empty batch the durations are cleared, so the
 * next stop is solved afresh.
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
  public class BrakingCalculationSystem : AbstractSystem
  {
    private const float IntegrationPrecision = 0.0001f;
    private readonly Index _brakingInfoIndex;
    private readonly Index _reelIndex;
    private readonly Index _enumerationIndex;
    private readonly Filter _brakingInfoFilter;
    private readonly IArrayHolder<Entity> _stoppable;
    private readonly InternalReelsConfig _config;
    private readonly IReelsConfig _extConfig;
    private readonly IIconEnumerator _iconEnumerator;
    private readonly IntegrationHelper _integrationHelper;
    private readonly float[] _integratedDest;
    /// <summary>
    /// Per-reel braking duration in Update steps; 0 means it has not yet been solved in the current
    /// batch.
    /// </summary>
    private float[] _integratedTime;

    public BrakingCalculationSystem(Engine engine, IReelsConfig externalConfig, InternalReelsConfig config, IIconEnumerator iconEnumerator)
      : base(engine)
    {
      _extConfig = externalConfig;
      _config = config;
      _iconEnumerator = iconEnumerator;
      _integrationHelper = new IntegrationHelper();
      _integratedTime = new float[config.ReelCount];
      _integratedDest = new float[config.ReelCount];
      for (var i = 0; i < config.ReelCount; i++)
      {
        var interpolation = new VelocityInterpolation().WithParameters(1.0f, Vector2D.One, Vector2D.Zero, Vector2D.LinearInterpolation).WithTimeFunction(config.GetStopEasing(i));
        // Result of Integrate for a unit-duration curve from One to Zero under this reel's stop
        // easing at the fine step, used to scale the first duration estimate.
        _integratedDest[i] = _integrationHelper.Integrate(interpolation, IntegrationPrecision);
      }

      _brakingInfoIndex = engine.GetComponentIndex(ComponentNames.BrakingCalculationInfo);
      _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
      _enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
      _brakingInfoFilter = engine.GetFilterByIndex(_brakingInfoIndex, _reelIndex);
      _stoppable = engine.GetEntities(_brakingInfoFilter);
    }

    public override void Update(GameTime time)
    {
      var entities = _stoppable.Array;
      for (var index = 0; index < entities.Length; index++)
      {
        var entity = entities[index];
        var reel = entity.Get<int>(_reelIndex);
        var info = entity.Get<BrakingCalculationInfo>(_brakingInfoIndex);
        if (_integratedTime[reel] == 0)
        {
          var position = info.Position.Y;
          // Distance already travelled into the current symbol plus the offset: SymbolSize.Y 100,
          // Position.Y 250 and Offset.Y 0 give 250 - 200 = 50.
          var remains = position - (float)Math.Floor(position / _config.SymbolSize.Y) * _config.SymbolSize.Y + info.Offset.Y;
          // Travel to the stop row. With positive velocity and SlotSize.Y 300 this is 300 + 100 -
          // 50 = 350; with negative velocity the remainder is added instead.
          var distance = new Vector2D(0, _config.SlotSize.Y + _config.SymbolSize.Y - Math.Sign(info.Velocity.Y) * remains).Y;
          var velocity = info.Velocity.Y;
          // The first estimate is distance over speed divided by the reference integral. The curve
          // is then integrated again with a step of 1 / estimate, and the duration is recomputed
          // from that result.
          _integratedTime[reel] = distance / Math.Abs(velocity) / _integratedDest[reel];
          var calcInt = new VelocityInterpolation().WithParameters(1.0f, Vector2D.One, Vector2D.Zero, Vector2D.LinearInterpolationDelegate)
                                                   .WithTimeFunction(_config.GetStopEasing(reel));
          var result = _integrationHelper.Integrate(calcInt, 1.0f / _integratedTime[reel]);
          _integratedTime[reel] = distance / Math.Abs(velocity) / result;
        }

        var interpolate = new VelocityInterpolation().WithParameters(_integratedTime[reel], new Vector2D(0, info.Velocity.Y), Vector2D.Zero,
                                                                      Vector2D.LinearInterpolationDelegate)
                                                     .WithTimeFunction(_config.GetStopEasing(reel));
        var line = (int)Math.Floor(info.Position.Y / _config.SymbolSize.Y);
        var enumerationIndex = entity.Get<uint>(_enumerationIndex);
        // Casting LineCount times -1 to uint wraps, so the addition subtracts LineCount for
        // negative velocity. Rows outside the external line count get no mapped win index.
        if (line >= 0 && line < _extConfig.LineCount) _iconEnumerator.SetMappedWinIndex(reel, line, enumerationIndex + (uint)(_config.LineCount * Math.Sign(info.Velocity.Y)));
        entity.AddComponent(ComponentNames.PositionInReel, line);
        entity.AddComponent(ComponentNames.CalculationReadyFlag, true);
        entity.AddComponent(ComponentNames.BrakingInterpolate, interpolate);
        entity.AddComponent(ComponentNames.FinalPosition, new Vector2D(info.Position.X, line * _config.SymbolSize.Y - info.Offset.Y));
        entity.AddComponent(ComponentNames.FinalEnumerationIndex, enumerationIndex + (uint)(_config.LineCount * Math.Sign(info.Velocity.Y)));
        entity.RemoveComponent(ComponentNames.BrakingCalculationInfo);
      }

      if (entities.Length != 0)
      {
        _integratedTime = new float[_config.ReelCount];
      }
    }
  }
}
