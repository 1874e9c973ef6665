/*
 * Plans the stop of each reel entity that carries BrakingCalculationInfo. It finds how long a
 * deceleration along the reel's stop easing must last to cover the distance to line *
 * SymbolSize.Y, starting from the entity's current velocity. The resulting velocity interpolation
 * and the final position and enumeration index are attached as components. BrakingCalculationInfo
 * is then removed, so each entity is planned once.
 */
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;

namespace BB.Features.Reels.Systems
{
    public class FreeFallBrakingCalculationSystem : AbstractSystem
    {
        private const float IntegrationPrecision = 0.0001f;

        private readonly Index _brakingInfoIndex;
        private readonly Index _reelIndex;
        private readonly Index _enumerationIndex;
        private readonly Index _lineIndex;

        private readonly IArrayHolder<Entity> _stoppable;

        private readonly InternalReelsConfig _config;
        private readonly IIconEnumerator _iconEnumerator;

        private readonly IntegrationHelper _integrationHelper;
        private readonly float[] _integratedDest;
        /// <summary>
        /// Per-reel scratch for the braking duration. It is only written and read within the same
        /// loop pass, and is reallocated after any update that processed entities.
        /// </summary>
        private float[] _integratedTime;

        public FreeFallBrakingCalculationSystem(Engine engine, InternalReelsConfig config, IIconEnumerator iconEnumerator) : base(engine)
        {
            _config = config;
            _iconEnumerator = iconEnumerator;

            _integrationHelper = new IntegrationHelper();
            _integratedTime = new float[config.ReelCount];
            _integratedDest = new float[config.ReelCount];

            for (var i = 0; i < config.ReelCount; i++)
            {
                // The integral of a unit-length velocity curve falling from 1 to 0 under the
                // reel's stop easing. It is the share of the constant-speed distance that the
                // eased stop covers; for a linear easing it would be 0.5.
                var vi = new VelocityInterpolation()
                    .WithParameters(1, Monosyne.Vector2D.One, Monosyne.Vector2D.Zero, Monosyne.Vector2D.LinearInterpolation)
                    .WithTimeFunction(config.GetStopEasing(i));
                _integratedDest[i] = _integrationHelper.Integrate(vi, IntegrationPrecision);
            }

            _lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
            _brakingInfoIndex = engine.GetComponentIndex(ComponentNames.BrakingCalculationInfo);
            _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
            _enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);

            var filter = engine.GetFilterByIndex(_brakingInfoIndex, _reelIndex);
            _stoppable = engine.GetEntities(filter);
        }

        public override void Update(GameTime time)
        {
            var stoppable = _stoppable.Array;
            foreach (var entity in stoppable)
            {
                var reelIndex = entity.Get<int>(_reelIndex);
                var info = entity.Get<BrakingCalculationInfo>(_brakingInfoIndex);
                var currentPosition = info.Position.Y;

                // The entity's target is its line times the symbol height. The remaining distance
                // is measured from the Y recorded in the braking info.
                var stopDistance = entity.Get<int>(_lineIndex) * _config.SymbolSize.Y - currentPosition;

                var d = new Monosyne.Vector2D(0, stopDistance);
                // The time needed to cover the distance at the current constant speed. For
                // example, 240 units at 1.2 per millisecond gives 200.
                var currentTime = d.Y / System.Math.Abs(info.Velocity.Y);

                // Dividing by the precomputed integral stretches that time so the easing still
                // covers the full distance. With an integral of 0.5, 200 becomes 400.
                _integratedTime[reelIndex] = currentTime / _integratedDest[reelIndex];
                var vi = new VelocityInterpolation()
                    .WithParameters(1, Monosyne.Vector2D.One, Monosyne.Vector2D.Zero, Monosyne.Vector2D.LinearInterpolation)
                    .WithTimeFunction(_config.GetStopEasing(reelIndex));
                // The integral is recomputed with a step of 1 / duration (1/400 = 0.0025 in the
                // example). The final duration is the constant-speed time divided by this
                // integral.
                var integrated = _integrationHelper.Integrate(vi, 1 / _integratedTime[reelIndex]);
                _integratedTime[reelIndex] = currentTime / integrated;

                var brakingVelocity = new VelocityInterpolation()
                    .WithParameters(_integratedTime[reelIndex], new Monosyne.Vector2D(0, info.Velocity.Y),
                                    Monosyne.Vector2D.Zero, Monosyne.Vector2D.LinearInterpolation)
                    .WithTimeFunction(_config.GetStopEasing(reelIndex));

                var line = entity.Get<int>(_lineIndex);
                // The enumeration index after stopping is the current one advanced by the visible
                // line count; for example, index 7 with 3 lines gives 10.
                var step = entity.Get<uint>(_enumerationIndex) + (uint)_config.LineCount;
                // Lines above the visible area are negative, so only entities stopping on a
                // visible line register a win index with the enumerator.
                if (line >= 0)
                {
                    _iconEnumerator.SetMappedWinIndex(reelIndex, line, step);
                }
                
                entity.AddComponent(ComponentNames.PositionInReel, line);
                
                entity.AddComponent(ComponentNames.CalculationReadyFlag, true);
                // Stores the sign of the vertical velocity (-1, 0 or 1), which records the
                // direction of travel.
                entity.AddComponent(ComponentNames.RelocatedFlag, System.Math.Sign(info.Velocity.Y));
                entity.AddComponent(ComponentNames.BrakingInterpolate, brakingVelocity);
                entity.AddComponent(ComponentNames.FinalPosition, new Monosyne.Vector2D(info.Position.X, line * _config.SymbolSize.Y));
                entity.AddComponent(ComponentNames.FinalEnumerationIndex, step);
                // Removing the trigger component takes the entity out of this system's filter, so
                // it is not planned again next frame.
                entity.RemoveComponent(ComponentNames.BrakingCalculationInfo);
            }

            if (stoppable.Length > 0)
            {
                _integratedTime = new float[_config.ReelCount];
            }
        }
    }
}
